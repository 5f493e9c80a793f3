/*
 * Supplies the ConvoHandler on the same GameObject with a two-bundle conversation table and
 * answers its request flags. Start sets the handler's prefix, color, animation names and range,
 * then builds the segment arrays and wraps them in ConvoBundle entries. Update runs every frame
 * and loads a bundle into the handler by explicit index, by convoReturn, or by following the
 * current bundle's next link. A distance check against the object named Character forces bundle 1
 * once bundle 0 has been handed over. convoDone records the bundles handed over and filters the
 * choices offered.
 */
using UnityEngine;

//
//  conversations
//

public class TauonEnd : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start and passed to the handler, so both refer to the same sprite component.
    /// </summary>
    public tk2dAnimatedSprite myAnim = null;
    /// <summary>
    /// Resolved in Start, which Unity runs before the first Update; every step in Update reads or
    /// writes this handler's flags.
    /// </summary>
    private ConvoHandler myHandler = null;
        
    /// <summary>
    /// Code refers to bundles by 0-based position, so the // 1 and // 2 labels below are bundles 0
    /// and 1.
    /// </summary>
    public ConvoBundle[] convoBundles = null;
    public bool[] convoDone = null;
    public int convoMax = 0;
    /// <summary>
    /// -1 means no bundle has been loaded yet, which makes the first requestNextConvo pick bundle
    /// 0.
    /// </summary>
    public int convoIndex = -1;
    /// <summary>
    /// When not -1, the next requestNextConvo loads this bundle instead of following next, then
    /// resets it to -1.
    /// </summary>
    public int convoReturn = -1;

    void Start()
    {
        myHandler = gameObject.GetComponent <ConvoHandler>();

        myHandler.prefix = "higgs_";
	myHandler.soundFolder = "higgs_";

	myHandler.currentState = "f";
	myHandler.nextState = "f";
	myHandler.resetState = "f";
	myHandler.idles = 0;
	myHandler.myColor = new Color (0.8f, 0.95f, 1.0f, 1.0f);

	myHandler.convoSkipIndex = -1;
	myHandler.convoSkipTwiceIndex = -1;
	
	myHandler.setupBobAndWeave (false);
	
	myHandler.myAnimations = new string[] { "f" };
	myHandler.myIdles = new string[] { };
	myHandler.myTalks = new string[] { "f" };
	myHandler.myTransitions = new string[] { };
   	
	myAnim = GetComponent <tk2dAnimatedSprite>();
	myHandler.myAnim = myAnim;
	
        myHandler.scRange = 300.0f;

	string pre = "higgs_";
	string resc = "sc_r_";

        // Bundle 0, loaded by the first requestNextConvo because convoIndex starts at -1.
        ConvoSegment[] tauonConvo = {
	    new ConvoSegment (null, "HACK", "CantSkip", true, null, null),
            new ConvoSegment (null, "HACK", "StopRunning", true, null, null),
            new ConvoSegment (null, "HACK", "TauonRoar", true, null, null),
            new ConvoSegment (resc, "ANIM", "water", true , "Animal/Muon3", null),
            new ConvoSegment (null, "HACK", "Shake", true, null, null),
            new ConvoSegment (resc, "WAIT", "1", true, "1", null),
            new ConvoSegment (resc, "TALK", "talkkick", true, "SC0619", "Shame they don’t give out Nobel Prizes for Awesomeness, because I'd definitely be shortlisted."),
            new ConvoSegment (null, "HACK", "NiceMusic", true, null, null),
            new ConvoSegment (null, "DONE", null, true, null, null)
        };

        ConvoSegment[] nbConvo = {
            new ConvoSegment (resc, "FACE", "right", false, null, null),
            new ConvoSegment (resc, "TALK", "shout", true, "SC3502", "Go on! Beat it! Scram!"),
            new ConvoSegment (null, "HACK", "TauonRoar", true, null, null),
            new ConvoSegment (resc, "ANIM", "water", true , "Animal/Muon", null),
            new ConvoSegment (null, "HACK", "Shake", true, null, null),
            new ConvoSegment (resc, "WAIT", "1", true, "1", null),
            new ConvoSegment (resc, "FACE", "right", true, null, null),
            new ConvoSegment (resc, "WALK", "walk", true, "-300", null),
            new ConvoSegment (resc, "FACE", "right", false, null, null),
            new ConvoSegment (null, "DONE", null, true, null, null)
        };

        // Each choice list is {-1}, so the choice step offers nothing. Both next links are 1, so
        // after bundle 0 the automatic path keeps reloading bundle 1.
        convoBundles = new ConvoBundle[] {
            //  1
            new ConvoBundle ("NEW", tauonConvo, new int[]{ -1 }, 1),

            //  2
            new ConvoBundle ("NEW", nbConvo, new int[]{ -1 }, 1),
        };

        // A new bool array starts all false, one flag per reachable bundle index.
        convoDone = new bool[convoBundles.Length];
        convoMax = convoBundles.Length;
	convoIndex = -1;

	myHandler.skipping = true;

    }

	void Update ()
	{

		// Example: x 1000 against Character at 400 gives 600 > 512, forcing bundle 1. This re-runs
		// on every frame the condition holds. Clearing convoDone[1] has no lasting effect because
		// the branch below sets it true again in the same frame.
		if ( transform.position.x - GameObject.Find ("Character").transform.position.x > 512 && convoDone [0] == true) {
			convoIndex = 1;
			myHandler.requestNextConvoIndex = 1;
	                 convoDone [1] = false;
		}

        // An explicit index takes priority over requestNextConvo in the same frame. This branch
        // never resets requestNextConvoIndex, so it is re-applied on every frame the flag stays
        // set.
        if (myHandler.requestNextConvoIndex != -1)
        {
            if (convoIndex >= convoBundles.Length)
                Debug.Log("Invalid Conversation");
            else
                convoIndex = myHandler.requestNextConvoIndex;

            // The handler is given the segments and their count together, so both are replaced in
            // the same step.
            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;

            convoDone[convoIndex] = true;
        }
        else if (myHandler.requestNextConvo)
        {
            // Example: from -1 the first request loads bundle 0. The next request follows next=1,
            // and every later one reloads bundle 1.
            if (convoReturn != -1)
            {
                convoIndex = convoReturn;
                convoReturn = -1;
            }
            else if (convoIndex == -1)
                convoIndex = 0;
            else
                convoIndex = convoBundles[convoIndex].next;

            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;

            myHandler.requestNextConvo = false;
            convoDone[convoIndex] = true;
        }

        // A null choice list, or one starting with -1, yields nextChoiceIndex {-1} and null text.
        // Otherwise each listed bundle that is not done gets its question and index in the
        // matching slot.
        if (myHandler.requestNextChoices)
        {
            if (convoBundles[convoIndex].choice != null)
            {
                //  show valid choices
                if (convoBundles[convoIndex].choice[0] != -1)
                {
                    myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
                    myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];

                    for (int i = 0; i < convoBundles[convoIndex].choice.Length; i++)
                        if (!convoDone[convoBundles[convoIndex].choice[i]])
                        {
                            myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
                            myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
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

            // Cleared so the choice step runs once per request.
            myHandler.requestNextChoices = false;
        }
    }
}
