/*
 * Sets up the crowd as a speaker on the ConvoHandler attached to the same object and feeds that
 * handler its one scripted exchange. Start fills in the handler's look, sound folder, animation
 * lists and segment list, then wraps the segments in a single bundle. Update polls the handler's
 * request flags each frame: a request by index or a plain next request loads a bundle's segments
 * into the handler and marks it done, and a choices request turns a bundle's choice list into
 * question text and indices for the handler. Once convoDone[0] is set, plain next requests load
 * nothing more.
 */
using UnityEngine;

public class Crowd : MonoBehaviour
{
	public tk2dAnimatedSprite myAnim;

	private ConvoHandler myHandler;

	/// <summary>
	/// Stays -1 until the first conversation is loaded; afterwards it is the index of the bundle
	/// whose segments the handler holds.
	/// </summary>
	public int convoIndex = -1;

	public ConvoBundle[] convoBundles;

	/// <summary>
	/// One flag per bundle, set when its segments are handed to the handler; bundles already played
	/// are left out of choice lists.
	/// </summary>
	public bool[] convoDone;

	public int convoMax;

	/// <summary>
	/// When not -1, the next plain request jumps to this bundle instead of following the current
	/// bundle's next link, and is reset to -1 on use.
	/// </summary>
	public int convoReturn = -1;

	private void Start()
	{
		myHandler = gameObject.GetComponent<ConvoHandler>();
		myHandler.prefix = "crowd_";
		myHandler.soundFolder = "crowd";
		myHandler.currentState = (myHandler.nextState = (myHandler.resetState = "crazyeyes"));
		myHandler.idles = 0;
		myHandler.myColor = new Color(0.8f, 0.95f, 1f, 1f);
		myHandler.convoSkipIndex = -1;
		myHandler.convoSkipTwiceIndex = -1;
		// The sprite starts fully transparent, so the crowd shows nothing until its color is
		// changed elsewhere.
		gameObject.GetComponent<tk2dAnimatedSprite>().color = Color.clear;
		myHandler.setupBobAndWeave(bobber: true);
		myHandler.myAnimations = new string[1] { "crazyeyes" };
		myHandler.myIdles = new string[0];
		myHandler.myTalks = new string[1] { "crazyeyes" };
		myHandler.myTransitions = new string[0];
		myAnim = GetComponent<tk2dAnimatedSprite>();
		myHandler.myAnim = myAnim;
		myHandler.scRange = 800f;
		string crowdPrefix = "crowd_";
		string catPrefix = "sc_r_";
		// Played in order: HACK entries from Crowd1 to CrowdOff alternate with the crowd_ shouts
		// and the cat's sc_r_ reactions around them, and the DONE entry ends the run.
		ConvoSegment[] segmentArray = new ConvoSegment[31]
		{
			new ConvoSegment(null, "HACK", "CantSkip", resetAfter_: true, null, null),
			new ConvoSegment(null, "HACK", "SCFall", resetAfter_: true, null, null),
			new ConvoSegment(catPrefix, "ANIM", "talktothink", resetAfter_: false, null, null),
			new ConvoSegment(catPrefix, "TALK", "talkthink", resetAfter_: false, "SC0201", "Huh. The Particle Zoo, eh? Sounds like a great day out..."),
			new ConvoSegment(null, "HACK", "Crowd1", resetAfter_: true, "Crowd1", null),
			new ConvoSegment(catPrefix, "ANIM", "thinktotalk", resetAfter_: true, null, null),
			new ConvoSegment(catPrefix, "ANIM", "talktoscared", resetAfter_: false, null, null),
			new ConvoSegment(crowdPrefix, "TALK", "crazyeyes", resetAfter_: false, "CR6001", "IT'S HORRIBLE!"),
			new ConvoSegment(catPrefix, "ANIM", "scaredtotalk", resetAfter_: false, null, null),
			new ConvoSegment(crowdPrefix, "ANIM", "soccer", resetAfter_: false, null, null),
			new ConvoSegment(null, "HACK", "Crowd2", resetAfter_: true, "Crowd2", null),
			new ConvoSegment(catPrefix, "ANIM", "ftocrouch", resetAfter_: false, null, null),
			new ConvoSegment(catPrefix, "ANIM", "crouch", resetAfter_: false, null, null),
			new ConvoSegment(crowdPrefix, "TALK", "soccer", resetAfter_: false, "CR6002", "IT'S BEDLAM!"),
			new ConvoSegment(crowdPrefix, "ANIM", "triangle", resetAfter_: false, null, null),
			new ConvoSegment(null, "HACK", "Crowd3", resetAfter_: true, "Crowd3", null),
			new ConvoSegment(catPrefix, "ANIM", "crouchtof", resetAfter_: false, null, null),
			new ConvoSegment(catPrefix, "ANIM", "talktonervous", resetAfter_: false, null, null),
			new ConvoSegment(crowdPrefix, "TALK", "triangle", resetAfter_: false, "CR6003", "IT'S ILLOGICAL!!"),
			new ConvoSegment(catPrefix, "ANIM", "nervoustotalk", resetAfter_: false, null, null),
			new ConvoSegment(crowdPrefix, "ANIM", "purse", resetAfter_: false, null, null),
			new ConvoSegment(null, "HACK", "Crowd4", resetAfter_: true, "Crowd4", null),
			new ConvoSegment(catPrefix, "ANIM", "talkfaceeww", resetAfter_: false, null, null),
			new ConvoSegment(crowdPrefix, "TALK", "purse", resetAfter_: false, "CR6005", "IT'S FLAMING YELLOW LEPTOMONIUM!!!"),
			new ConvoSegment(catPrefix, "ANIM", "idle1", resetAfter_: true, null, null),
			new ConvoSegment(null, "HACK", "CrowdOff", resetAfter_: true, "CrowdOff", null),
			new ConvoSegment(catPrefix, "ANIM", "talktosplay", resetAfter_: false, null, null),
			new ConvoSegment(catPrefix, "TALK", "talksplay", resetAfter_: false, "SC0301", "Like I said, a great day out."),
			new ConvoSegment(catPrefix, "ANIM", "splaytotalk", resetAfter_: true, null, null),
			new ConvoSegment(null, "HACK", "promptAD", resetAfter_: true, "promptAD", null),
			new ConvoSegment(null, "DONE", null, resetAfter_: true, null, null)
		};
		convoBundles = new ConvoBundle[1]
		{
			new ConvoBundle("NEW", segmentArray, new int[1] { -1 }, 0)
		};
		// With a single bundle, convoDone and convoMax both come out at length 1.
		convoDone = new bool[convoBundles.Length];
		convoMax = convoBundles.Length;
		convoIndex = -1;
		myHandler.skipping = true;
		// Either flag leads to the same settings: no pending return and tap-to-talk turned on in
		// the handler.
		if (globals.taskArray[globals.TASKplayedOnceBefore])
		{
			convoReturn = -1;
			myHandler.tapToTalk = true;
		}
		if (globals.taskArray[globals.TASKplayedTwiceBefore])
		{
			convoReturn = -1;
			myHandler.tapToTalk = true;
		}
	}

	private void Update()
	{
		// A request for a specific bundle index takes priority over a plain next request in the
		// same frame.
		if (myHandler.requestNextConvoIndex != -1)
		{
			// Asking for the last bundle copies the current bundle's choices onto the one before
			// it and clears every done flag, so earlier bundles can be offered again.
			if (myHandler.requestNextConvoIndex == convoBundles.Length - 1)
			{
				convoBundles[convoBundles.Length - 2].choice = convoBundles[convoIndex].choice;
				for (int i = 0; i < convoBundles.Length; i++)
				{
					convoDone[i] = false;
				}
			}
			if (convoIndex >= convoBundles.Length)
			{
				Debug.Log("Invalid Conversation");
			}
			else
			{
				convoIndex = myHandler.requestNextConvoIndex;
			}
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			convoDone[convoIndex] = true;
		}
		else if (myHandler.requestNextConvo && !convoDone[0])
		{
			// Order matters: a pending return wins, then a first start picks bundle 0, otherwise
			// the next link is followed. For example, the first request with convoReturn -1 and
			// convoIndex -1 loads bundle 0.
			if (convoReturn != -1)
			{
				convoIndex = convoReturn;
				convoReturn = -1;
			}
			else if (convoIndex == -1)
			{
				convoIndex = 0;
			}
			else
			{
				convoIndex = convoBundles[convoIndex].next;
			}
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			myHandler.requestNextConvo = false;
			convoDone[convoIndex] = true;
		}
		// Choice lists are built only on the handler's request, and the flag is cleared at the end
		// so each request is answered once.
		if (!myHandler.requestNextChoices)
		{
			return;
		}
		if (convoIndex == 3)
		{
			if (!convoDone[1])
			{
				convoBundles[1].choice = new int[3] { 4, 2, 1 };
			}
			if (!convoDone[2])
			{
				convoBundles[2].choice = new int[3] { 4, 2, 1 };
			}
		}
		// A missing list or one starting with -1 both tell the handler there are no choices: index
		// {-1} and no text.
		if (convoBundles[convoIndex].choice == null)
		{
			myHandler.nextChoiceIndex = new int[1] { -1 };
			myHandler.nextChoiceText = null;
		}
		else if (convoBundles[convoIndex].choice[0] != -1)
		{
			myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
			myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
			// Slots for bundles already played are skipped, leaving null text and index 0 there,
			// so both arrays keep the choice list's length.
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
			myHandler.nextChoiceIndex = new int[1] { -1 };
			myHandler.nextChoiceText = null;
		}
		myHandler.requestNextChoices = false;
	}
}
