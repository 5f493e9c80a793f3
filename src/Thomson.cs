/*
 * Serves the ConvoHandler on this GameObject four conversation bundles, using the same
 * request-flag protocol as the other conversation scripts. Start fills in the handler's settings
 * and the bundle table. Update answers requestNextConvoIndex, requestNextConvo and
 * requestNextChoices each frame. Bundles 0 to 2 contain a TASK segment carrying
 * globals.TASKgotTunneler as text. All four next links are 3, so automatic requests go from bundle
 * 0 to bundle 3 and then stay there. Bundles 1 and 2 are reached only through an explicit index
 * from the handler.
 */
using UnityEngine;

//
//  conversations
//

public class Thomson : MonoBehaviour
{
    public tk2dAnimatedSprite myAnim = null;
    /// <summary>
    /// Obtained in Start, so Update depends on Start having run first.
    /// </summary>
    private ConvoHandler myHandler = null;
        
    public ConvoBundle[] convoBundles = null;
    public bool[] convoDone = null;
    public int convoMax = 0;
    public int convoIndex = -1;
    /// <summary>
    /// A pending return target that overrides next once, then resets to -1.
    /// </summary>
    public int convoReturn = -1;

    void Start()
    {
        myHandler = gameObject.GetComponent <ConvoHandler>();

        myHandler.prefix = "thomson_";
	myHandler.soundFolder = "sc";

	myHandler.currentState = "f";
	myHandler.nextState = "f";
	myHandler.resetState = "f";
	myHandler.idles = 0;
	myHandler.myColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);

	myHandler.setupBobAndWeave (false);
	
	myHandler.myAnimations = new string[] { "f" };
	myHandler.myIdles = new string[] { "none" };
	myHandler.myTalks = new string[] { "none" };
	myHandler.myTransitions = new string[] { "none" };
   	
	myAnim = GetComponent <tk2dAnimatedSprite>();
	myHandler.myAnim = myAnim;
	
        myHandler.scRange = 200.0f;

	string pre = "thomson_";
	string resc = "sc_r_";

        // Bundle 0, picked first because convoIndex starts at -1.
        ConvoSegment[] tauonConvo = {
            new ConvoSegment (resc, "TALK", "talk", false, "SC3312", "Huh. He was right. They DID get Thomson."),
            new ConvoSegment (resc, "ANIM", "ftopickup", false, null, null),
            new ConvoSegment (null, "TASK", globals.TASKgotTunneler.ToString(), true, null, null),
            new ConvoSegment (resc, "ANIM", "pickuptof", true , "Sound/Elevator", null),
            new ConvoSegment (null, "DONE", null, true, null, null)
        };

        // Bundles 1 and 2 repeat bundle 0's pickup, task and closing steps and differ only in
        // their opening lines. Nothing in this class selects them.
        ConvoSegment[] nhConvo = {
            new ConvoSegment (resc, "TALK", "talk", false, "SC3406", "Rest well, brave Thomsons."),
            new ConvoSegment (resc, "ANIM", "ftopickup", false, null, null),
            new ConvoSegment (null, "TASK", globals.TASKgotTunneler.ToString(), true, null, null),
            new ConvoSegment (resc, "ANIM", "pickuptof", true , "Sound/Elevator", null),
            new ConvoSegment (null, "DONE", null, true, null, null)
        };

        ConvoSegment[] nbConvo = {
            new ConvoSegment (resc, "TALK", "talk", false, "SC3501", "What the... Gluons?"),
            new ConvoSegment (resc, "TALK", "talk", false, "SC3502", "Go on, BEAT IT! SCRAM!"),
            new ConvoSegment (resc, "ANIM", "ftopickup", false, null, null),
            new ConvoSegment (null, "TASK", globals.TASKgotTunneler.ToString(), true, null, null),
            new ConvoSegment (resc, "ANIM", "pickuptof", true , "Sound/Elevator", null),
            new ConvoSegment (null, "DONE", null, true, null, null)
        };

        // Bundle 3 holds one line and DONE. Its own next is 3, so it replays on each later
        // automatic request.
        ConvoSegment[] tauon2Convo = {
            new ConvoSegment (resc, "TALK", "talk", false, "SC3311", "Huh. They got Thomson, alright."),
            new ConvoSegment (null, "DONE", null, true, null, null)
        };

        // Example path: -1, then 0, then 3, then 3 again. Each choice list is {-1}, so no choices
        // are offered.
        convoBundles = new ConvoBundle[] {
            //  1
            new ConvoBundle ("NEW", tauonConvo, new int[]{ -1 }, 3),

            //  2
            new ConvoBundle ("NEW", nhConvo, new int[]{ -1 }, 3),

            //  3
            new ConvoBundle ("NEW", nbConvo, new int[]{ -1 }, 3),

            //  4
            new ConvoBundle ("NEW", tauon2Convo, new int[]{ -1 }, 3),

        };

        // All flags start false. One flag exists per bundle, so any in-range index can be marked.
        convoDone = new bool[convoBundles.Length];
        convoMax = convoBundles.Length;
	convoIndex = -1;
    }

	void Update ()
	{
        // Loading a bundle marks it done even if it was already done; the requested index must be
        // 0 to 3.
        if (myHandler.requestNextConvoIndex != -1)
        {
            if (convoIndex >= convoBundles.Length)
                Debug.Log("Invalid Conversation");
            else
                convoIndex = myHandler.requestNextConvoIndex;

            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;
            convoDone[convoIndex] = true;
        }
        else if (myHandler.requestNextConvo)
        {
            // The order is a pending convoReturn first, then bundle 0 for a fresh start, then the
            // current bundle's next link.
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

            // Reset so the same request is not served again on the next frame.
            myHandler.requestNextConvo = false;
            convoDone[convoIndex] = true;
        }

        if (myHandler.requestNextChoices)
        {
            if (convoBundles[convoIndex].choice != null)
            {
                //  show valid choices
                if (convoBundles[convoIndex].choice[0] != -1)
                {
                    myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
                    myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];

                    // Bundles already done are skipped, not removed, so their slots keep null text
                    // and index 0.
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

            // Cleared so the choices are rebuilt only when the handler asks again.
            myHandler.requestNextChoices = false;
        }
    }
}
