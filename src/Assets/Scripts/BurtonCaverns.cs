/*
 * Sets up the ConvoHandler on the same GameObject for one character and feeds it conversations,
 * one bundle at a time. Start fills in the handler's sound prefix, animation names, colour and
 * idle settings, then builds seven ConvoBundles whose segment arrays hold the lines. Each frame,
 * Update answers the handler's request flags: a requested index loads that bundle, a plain next
 * request follows the current bundle's next link, and a choices request fills the handler's choice
 * arrays. convoIndex and convoDone are the state these steps share, so a bundle must be loaded
 * before choices are requested.
 */
using UnityEngine;

public class BurtonCaverns : MonoBehaviour {

	/// <summary>
	/// Found on this GameObject in Start and handed to the handler, so both drive the same sprite.
	/// </summary>
	public tk2dAnimatedSprite myAnim;

	private ConvoHandler myHandler;
	
	public ConvoBundle[] convoBundles;
	/// <summary>
	/// Runs parallel to convoBundles; an entry turns true once its bundle has been loaded into the
	/// handler, and the choice step uses it to skip bundles already heard.
	/// </summary>
	public bool[] convoDone;
	
	/// <summary>
	/// Set to the bundle count at the end of Start.
	/// </summary>
	public int convoMax;
	/// <summary>
	/// -1 means no bundle has been loaded yet; the first plain next request turns it into 0.
	/// </summary>
	public int convoIndex = -1;
	
	void Start () {
        myHandler = gameObject.GetComponent<ConvoHandler>();
	
		myHandler.prefix = "murray_";
		myHandler.soundFolder = "murray";
		
		myHandler.currentState = "f";
		myHandler.nextState = "f";
		myHandler.resetState = "f";

        myHandler.idles = 1;
		
		myHandler.myColor = new Color(0.9f, 0.8f, 0.9f, 1.0f);
        myHandler.setupBobAndWeave(false);
        
		myHandler.myAnimations = new string[] { "f", "fclosed", "fpaper", "getkey",  "losekey", "grunt1", "grunt2", "grunt3"};
		myHandler.myIdles = new string[] { "fpaper_idle1" };
		myHandler.myTalks = new string[] { "talk", "talkclosed", "talkfist"};
		myHandler.myTransitions = new string[] { "closedtoopen", "opentoclosed", "closedtopaper", "papertoclosed", "keytofist"};
		
		// Fetched here rather than earlier so it can be passed straight to the handler on the next
		// line.
		myAnim = GetComponent<tk2dAnimatedSprite>();
		myHandler.myAnim = myAnim;
		
		myHandler.scRange = 500.0f;

		// M matches the handler prefix and S is the other speaker's prefix; each is the first
		// argument of a ConvoSegment.
		string M = "murray_";
		string S = "sc_r_";
		
	//--murray in caves

		ConvoSegment[] b0_01 = {
			new ConvoSegment(S, "TALK", "talk", true, "SC2041", "Ah, there you are."), 
		    new ConvoSegment(S, "TALK", "talk", true, "SC2402", "They really are quite charming."), 
			new ConvoSegment(null, "DONE", null, true, null, null)
		};
		
		ConvoSegment[] b1_01 = {
		    new ConvoSegment(S, "TALK", "talk", true, "SC2413", "Sheldon? Burton?"), 
		    new ConvoSegment(M, "TALK", "talk", true, "SH2402", "Howdy!"), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2404", "Howdy!"), 
		    new ConvoSegment(S, "TALK", "talk", true, "SC2414", "You okay?"), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2405", "Yep. Just looking for my lunch. Found this while I was in there. You want it?"), 
		    new ConvoSegment(S, "TALK", "talk", true, "SC2415", "Yes, please!"), 
		    new ConvoSegment(M, "TALK", "talk", true, null, "- bloop -"), 
		    new ConvoSegment(S, "TALK", "talk", true, "SC2501", "Anything I can do to help?"), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2501", "Nah, we're good. I’ll be along soon enough. "), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2502", "You would not believe the stuff in here!"), 
		    new ConvoSegment(S, "TALK", "talk", true, "SC2502", "That I would not. "), 
		    new ConvoSegment(S, "TALK", "talk", true, "SC2503", "Thanks guys!"), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2403", "Don’t be a stranger!"), 
		    new ConvoSegment(M, "TALK", "talk", true, "SH2501", "Burton, don’t use words like that!"), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2404", "Sorry. I meant don't be an odder!"), 
			new ConvoSegment(null, "DONE", null, true, null, null)
		};
		
		ConvoSegment[] b2_01 = {
		    new ConvoSegment(S, "TALK", "talk", true, "SC2507", "Hey Burton! Hey Sheldon!"), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2508", "Hey old friend! You’ll never believe what happened!"), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2509", "They made me their king!"), 
		    new ConvoSegment(M, "TALK", "talk", true, "SH2502", "Us! They made US their king!"), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2510", "Yes, that’s what I meant, us."), 
		    new ConvoSegment(S, "TALK", "talk", true, "SC2508", "Nice! Hey, Got any charm for me?"), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2511", "Charm? But I thought... oh, fer Rutherford’s sake..."), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2512", "I TOLD you to wait at the GATE!"), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2513", "Sorry."), 
		    new ConvoSegment(S, "TALK", "talk", true, "SC2509", "No biggie."), 
		    new ConvoSegment(S, "TALK", "talk", true, "SC2601", "You are a wise and gracious king! Long may you reign over... all this."), 
		    new ConvoSegment(M, "TALK", "talk", true, "BU2601", "Go in peace, noble cat!"), 
			new ConvoSegment(null, "DONE", null, true, null, null)	
	    };
		
		ConvoSegment[] b3_01 = {
		    new ConvoSegment(M, "TALK", "talk", true, "BU2505", "Don't let us keep you."), 
			new ConvoSegment(null, "DONE", null, true, null, null)
		};
		
		ConvoSegment[] b4_01 = {
		    new ConvoSegment(M, "TALK", "talk", true, "BU2506", "I’m sure you got places to be."),  
			new ConvoSegment(null, "DONE", null, true, null, null)
		};
		
		ConvoSegment[] b5_01 = {
		    new ConvoSegment(M, "TALK", "talk", true, "BU2507", "What in Rutherford’s name am I sitting on?"), 
			new ConvoSegment(null, "DONE", null, true, null, null)
		};
		
		ConvoSegment[] b6_01 = {
		    new ConvoSegment(S, "TALK", "talk", true, "SC2403", "That's another one for the charm bucket."), 
		    new ConvoSegment(null, "DONE", null, true, null, null)
		};

		// Every choice array here is {-1}, so flow runs only through the next links. Traced from
		// the start: bundle 0 goes to 6, and 6 points to itself, so later plain requests repeat
		// bundle 6. Bundles 1 to 5 are reached only through a requested index; from 1 the chain
		// runs 1, 5, 3, 4, 3, 4 and so on.
		convoBundles = new ConvoBundle[] {
			new ConvoBundle("NEW", b0_01, new int[]{-1}, 6),
			new ConvoBundle("NEW", b1_01, new int[]{-1}, 5),
			new ConvoBundle("NEW", b2_01, new int[]{-1}, 3),
			new ConvoBundle("NEW", b3_01, new int[]{-1}, 4),
			new ConvoBundle("NEW", b4_01, new int[]{-1}, 3),
			new ConvoBundle("NEW", b5_01, new int[]{-1}, 3),
			new ConvoBundle("NEW", b6_01, new int[]{-1}, 6)
		};
		
		// Sized after the bundle list so every bundle index has a flag, all false at first.
		convoDone = new bool[convoBundles.Length];
		
		convoMax = convoBundles.Length;
		convoIndex = -1;
	}
	
	void Update () {
		// A requested index takes priority over a plain next request in the same frame.
		if (myHandler.requestNextConvoIndex != -1)
		{
			if (convoIndex >= convoBundles.Length)
			{
				Debug.Log("Invalid Conversation");
			}
			else
			{
				convoIndex = myHandler.requestNextConvoIndex;
			}
			// The handler receives the bundle's whole segment array along with its length, so the
			// two stay in step.
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			convoDone[convoIndex] = true;
		}
		else if (myHandler.requestNextConvo)
		{	
			if (convoIndex == -1)
			{
				convoIndex = 0;
			}
			else
			{	
				// Follows the current bundle's next link; for example, from index 1 this loads
				// bundle 5.
				convoIndex = convoBundles[convoIndex].next;
			}
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			// Cleared only on this path, so each request loads exactly one bundle.
			myHandler.requestNextConvo = false;
			convoDone[convoIndex] = true;
		}
		
		
		//--handle next choices
		if (myHandler.requestNextChoices)
		{	
			// Indexes with convoIndex, so a bundle must already be loaded; at -1 the array access
			// throws.
			if (convoBundles[convoIndex].choice != null)
			{
				if (convoBundles[convoIndex].choice[0] != -1)
				{
					myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
					myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
					

					// Slots for bundles already done are left unfilled, so they keep their default
					// null text and index 0.
					for (int i = 0; i < convoBundles[convoIndex].choice.Length; i++)
					{
						if (!convoDone[convoBundles[convoIndex].choice[i]])
						{
							myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
							myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
						}
					}
				}
				else
				{
					// A single -1 with null text is what the handler is given when there are no
					// choices to offer.
					myHandler.nextChoiceIndex = new int[] {-1};
					myHandler.nextChoiceText = null;
				}
			}
			else
			{
				myHandler.nextChoiceIndex = new int[] {-1};
				myHandler.nextChoiceText = null;
			}
	
			// Cleared on every path, so the choice arrays are rebuilt only when the handler asks
			// again.
			myHandler.requestNextChoices = false;
		}
	}
}

#region custom classes
			
//--This is a class designed specifically to bundle multiple conversation segments
//--together as one single conversation step, while also providing flow control.
public class ConvoBundle : Component
{
	public string question;							//--What this says in conversation choice menu
	public ConvoSegment[] segmentArray;				//--The array of segments we will pass to the handler as one set
	public int next;								//--ID of which bundle comes next
	public int[] choice;							//--ID of optional other bundle we can jump to
	
	public bool onceOnly;							//--This conversation can only be heard once
	public bool heardIt;							//--This is set true after it's been heard
	
	/// <summary>
	/// Every bundle starts as hearable once and not yet heard; only the question text can change
	/// after assignment.
	/// </summary>
	public ConvoBundle(string question_, ConvoSegment[] array_, int[] choice_, int next_)
	{
		question = question_;
		segmentArray = array_;
		choice = choice_;
		next = next_;
		onceOnly = true;
		heardIt = false;
		
		// A null question stays null, "NEW" is kept as written, and any other text is replaced by
		// its Localization.Translate result.
		if (question != null) {
			if (!question.Equals("NEW"))
			{
	            question = Localization.Translate(question);
	        }
	    }
	}
}

#endregion
