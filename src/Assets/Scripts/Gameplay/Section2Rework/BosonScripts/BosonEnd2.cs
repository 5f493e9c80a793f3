/*
 * Runs the same conversation loop as BosonEnd with different bundles: bundle 0 links to itself,
 * and so does bundle 1. Start sets up the ConvoHandler on this GameObject and builds the bundles.
 * Update answers the handler's explicit-index, next-conversation and choice requests in that order
 * and marks the bundles it hands out in convoDone. Update has no position check, so only the
 * handler's flags decide which bundle plays.
 */
using UnityEngine;

public class BosonEnd2 : MonoBehaviour
{
	public tk2dAnimatedSprite myAnim;
	public tk2dSprite shine;
	public tk2dSprite hair;
	float shineAngle = 0;
	ConvoHandler myHandler;
	
	public int convoIndex = -1; // current conversation
	public int convoReturn = -1;
	public int convoMax;
	public ConvoBundle[] convoBundles;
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
		
		ConvoSegment[] lateConvo1 = {
			new ConvoSegment ( scPre, "FACE", "right", true,  null, null ),
			new ConvoSegment ( scPre, "TALK", "shout", true,  "SC4807", "Thanks Higgsy! " ),
			new ConvoSegment ( scPre, "TALK", "shout", true,  "SC4808", "Not just for this, but also for mass!" ),
			new ConvoSegment ( scPre, "FACE", "right", false,  null, null ),
			new ConvoSegment ( scPre, "WALK", "walk", true, "-360", null),
			new ConvoSegment ( null, "DONE", null, true,  null, null ), };
		
		ConvoSegment[] zipy = {
			new ConvoSegment ( null, "HACK", "CantSkip", true, null, null),
			new ConvoSegment ( scPre, "ANIM", "ftopickup", true, null, null),
			new ConvoSegment ( scPre, "ANIM", "pickuptof", true, null, null),
			new ConvoSegment ( hPre, "TALK", "f", true, "HI4605", "Higgs be with you."),
			new ConvoSegment ( null, "DONE", null, true,  null, null ), };

		
		// conversation bundles
		// each conversation has an array of questions... questions array can consist of just "-1"
		// each conversation goes to the index listed in next
		convoBundles = new ConvoBundle[] {
			new ConvoBundle ( "NEW", lateConvo1, new int[] { -1 }, 0),
			new ConvoBundle ( "NEW", zipy, new int[] { -1 }, 1)
			};
			
		// With convoIndex at -1, the first plain request picks bundle 0 unless convoReturn is set
		// just below.
		convoDone = new bool[convoBundles.Length];
		convoMax = convoBundles.Length;	
		convoIndex = -1;
		// When this task flag is true, convoReturn makes the first plain request play bundle 1
		// instead of bundle 0, and bundle 1's self-link keeps it there. Without the flag, bundle 0
		// plays and repeats.
		if ( globals.taskArray[globals.TASKplayedOnceBefore] ) convoReturn = 1;
	}
	
	void Update () {
		// An explicit index request takes priority over requestNextConvo, but unlike that branch
		// it does not clear its own request field here.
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
				
			// Without convoReturn the path is: the first request gives 0, then bundle 0's next is
			// 0, so every later request hands back the same segments.
			myHandler.convo  = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			myHandler.requestNextConvo = false;	
			convoDone[convoIndex] = true;	
				
		}
		
		if ( myHandler.requestNextChoices ) 
		{
			if ( convoBundles[convoIndex].choice != null)
			{
				// Both bundles here start their choice array with -1, so this yields
				// nextChoiceIndex {-1} and null text.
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
			
			// Cleared so the list is rebuilt only when the handler asks again.
			myHandler.requestNextChoices = false;
		}
		
		
	}
	
}
