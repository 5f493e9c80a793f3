/*
 * Drives a character's dialogue by setting up the ConvoHandler on the same GameObject and then
 * answering its requests each frame. Start sets the handler's prefix, sound folder, states, colour
 * and animation lists, then builds two bundles: bundle 0 links to 1, and bundle 1 links to itself.
 * Update checks the handler's explicit-index request, then its next-conversation request, then its
 * choice request, and writes the chosen segment array and length back. convoDone records which
 * bundles have been handed out.
 */
using UnityEngine;

public class BosonEnd : MonoBehaviour
{
	public tk2dAnimatedSprite myAnim;
	public tk2dSprite shine;
	public tk2dSprite hair;
	float shineAngle = 0;
	ConvoHandler myHandler;
	
	public int convoIndex = -1; // current conversation
	/// <summary>
	/// When not -1, the next plain request jumps to this index once and resets it to -1, ahead of
	/// the first-time and next rules.
	/// </summary>
	public int convoReturn = -1;
	public int convoMax;
	public ConvoBundle[] convoBundles;
	/// <summary>
	/// One flag per bundle, set when that bundle's segments go to the handler; it gates the forced
	/// switch in Update and hides finished bundles from choice lists.
	/// </summary>
	public bool [] convoDone;
	
	void Start () {
		myHandler = gameObject.GetComponent<ConvoHandler>();
		myHandler.prefix = "higgs_";
		myHandler.soundFolder = "higgs";
		myHandler.currentState = "f";
		myHandler.nextState = "f";
		myHandler.resetState = "f";
		myHandler.idles = 0;
		myHandler.myColor = new Color (.95f,.95f,.6f,1);
		
		myHandler.setupBobAndWeave(true);
		myHandler.myAnimations = new string[]  {"f" };
		myHandler.myIdles = new string[]  {"none" };
		myHandler.myTalks = new string[] { "talk" };
		myHandler.myTransitions = new string[] { "none" };
		
		myAnim = GetComponent<tk2dAnimatedSprite>();
		myHandler.myAnim = myAnim;
		myHandler.scRange = 200;
		
		string hPre = "higgs_";
		string scPre = "sc_r_";
		
		ConvoSegment[] firstConvo = {
			new ConvoSegment ( null, "HACK", "CantSkip", true, null,  null ),
			new ConvoSegment ( null, "HACK", "StopRunning", true, null,  null ),
			new ConvoSegment ( scPre, "ANIM", "ftopickup", true, null,  null ),
			new ConvoSegment ( scPre, "ANIM", "pickuptof", true, null,  null ),
			new ConvoSegment ( scPre, "TALK", "talkkick", true, "SC0615", "If someone were to write a book about that last bit, it would be called 'A Brief History of Awesome.'" ),
			new ConvoSegment ( null, "HACK", "NiceMusic", true, null,  null ),
			new ConvoSegment ( null, "DONE", null, true, null,  null )
		};
			
		ConvoSegment[] lastMad = {
			new ConvoSegment(scPre,"FACE", "right", true, null, null),
			new ConvoSegment(scPre,"TALK", "shout", false, "SC5608","Hey, what's the matter, guys?"),
			new ConvoSegment(null,"HACK","Shake", true, null, null),
			new ConvoSegment(scPre,"ANIM", "water", true, "Animal/WosonFight1", null),
			new ConvoSegment(null,"HACK","Shake", true, null, null),
			new ConvoSegment(scPre,"WAIT", "1", true,"1",null),
			new ConvoSegment(scPre,"FACE", "right", false, null, null),
			new ConvoSegment(scPre,"WALK", "walk", true, "300", null),
			new ConvoSegment ( null, "DONE", null, true, null,  null )
		};
		
		
		// conversation bundles
		// each conversation has an array of questions... questions array can consist of just "-1"
		// each conversation goes to the index listed in next
		convoBundles = new ConvoBundle[] {
			new ConvoBundle ( "NEW", firstConvo, new int[] { -1 }, 1), 				// 0
			new ConvoBundle ( "NEW", lastMad, new int[] { -1 }, 1)		// 1
			};
			
		// Both are sized from convoBundles, and convoIndex -1 marks that nothing has played yet.
		convoDone = new bool[convoBundles.Length];
		convoMax = convoBundles.Length;	
		convoIndex = -1;
		
	}
	
	void Update () {
		// True once Character is more than 512 units to the right after bundle 0 has played. For
		// example, this object at x 0 and Character at x 600 gives 0 - 600 = -600 < -512. It then
		// forces bundle 1 and clears its done flag. The Find lookup runs every frame.
		if (transform.position.x - GameObject.Find("Character").transform.position.x < -512 && convoDone[0])
			{
			convoIndex = 1;
			myHandler.requestNextConvoIndex = 1;
			convoDone[1] = false;
			}
		if (myHandler.requestNextConvoIndex != -1) // requests for a specific convo
		{ 
			if (convoIndex >= convoBundles.Length)
			 {
				Debug.Log ( "Invalid Conversation");
				
			} else {
				convoIndex = myHandler.requestNextConvoIndex;
			}
			
			myHandler.convo  = convoBundles[convoIndex]. segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			convoDone[convoIndex] = true;
			
		}
		else if (myHandler.requestNextConvo)
		{
			// are we returning from some other place first?
			if ( convoReturn != -1 ) // ugly hack, should be its own int, but whatever
			{
				convoIndex = convoReturn;
				convoReturn = -1;
			}
			else if (convoIndex == -1) // first time?
				convoIndex = 0;
			else
				convoIndex = convoBundles[convoIndex].next;
				
			// Following next links, the first request gives 0 and the second gives bundle 0's
			// next, which is 1. Later requests stay on 1 because bundle 1 links to itself.
			myHandler.convo  = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			myHandler.requestNextConvo = false;	
			convoDone[convoIndex] = true;	
				
		}
		
		if ( myHandler.requestNextChoices ) 
		{
			if ( convoBundles[convoIndex].choice != null)
			{
				// A first choice entry of -1 means no choices, so the handler gets {-1} and null
				// text.
				if ( convoBundles[convoIndex].choice[0] != -1 )
				{
					myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
					myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
					
					for ( int i = 0; i < convoBundles[convoIndex].choice.Length; i ++)
					{
						// Targets already done are skipped, which leaves null text and index 0 in
						// that slot.
						if ( !convoDone[convoBundles[convoIndex].choice[i]] )
						{
							myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
							myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
						}
						
					}
				}
				else
				{
					myHandler.nextChoiceIndex = new int[] { -1 };
					myHandler.nextChoiceText = null;
				}
			}
			else
			{
				myHandler.nextChoiceIndex = new int[] { -1 };
				myHandler.nextChoiceText = null;
			}
			
			myHandler.requestNextChoices = false;
		}
		
		
	}
	
}
