/*
 * Feeds a one-bundle exit conversation to the ConvoHandler on the same GameObject. Start sets the
 * handler's prefix, color, bob-and-weave setting (enabled here) and animation names, then builds
 * the single bundle. Update answers the handler's request flags each frame. The bundle's next link
 * is 0 and its choice list starts with -1. As a result, automatic requests reload bundle 0 unless
 * convoReturn is set, and the choice step reports no choices.
 */
using UnityEngine;

//
//  conversations
//

public class Tut1Exit : MonoBehaviour
{
    public tk2dAnimatedSprite myAnim = null;
    /// <summary>
    /// Looked up in Start; Update writes its convo, convoLength and choice fields.
    /// </summary>
    private ConvoHandler myHandler = null;

    public ConvoBundle[] convoBundles = null;
    public bool[] convoDone = null;
    public int convoMax = 0;
    public int convoIndex = -1;
    /// <summary>
    /// A public override for the next automatic request, consumed and reset to -1 when used.
    /// </summary>
    public int convoReturn = -1;

    void Start()
    {
        myHandler = gameObject.GetComponent <ConvoHandler>();

        myHandler.prefix = "higgs_";
	myHandler.soundFolder = "higgs";

	myHandler.currentState = "f";
	myHandler.nextState = "f";
	myHandler.resetState = "f";
	myHandler.idles = 0;
	myHandler.myColor = new Color (0.95f, 0.95f, 0.6f, 1.0f);

	myHandler.setupBobAndWeave (true);
	
	myHandler.myAnimations = new string[] { "f" };
	myHandler.myIdles = new string[] { "none" };
	myHandler.myTalks = new string[] { "talk" };
	myHandler.myTransitions = new string[] { "none" };
   	
	// If no tk2dAnimatedSprite is present, this field and the handler's copy are both null.
	myAnim = GetComponent <tk2dAnimatedSprite>();
	myHandler.myAnim = myAnim;
	
        myHandler.scRange = 300.0f;

	string pre = "higgs_";
	string resc = "sc_r_";

        ConvoSegment[] higgsConvo = {
            new ConvoSegment (resc, "FACE", "right", false, null, null),
            new ConvoSegment (resc, "TALK", "talk", true, "SC0710", "Huh. That wasn’t so bad."),
            new ConvoSegment (resc, "FACE", "right", true, null, null),
            new ConvoSegment (resc, "ANIM", "talktonervous", false, null, null),
            new ConvoSegment (resc, "TALK", "talknervous", false, "SC0711", "Mind you, technically I’m still not even inside the zoo yet."),
            new ConvoSegment (resc, "ANIM", "nervoustotalk", true, null, null),
            new ConvoSegment (resc, "WALK", "walksad", false, null, null),
            new ConvoSegment (null, "DONE", null, true, null, null)
        };

        // The only bundle; next 0 points back to itself, so this is the only conversation
        // reachable.
        convoBundles = new ConvoBundle[] {
            // 1
            new ConvoBundle ("NEW", higgsConvo, new int[]{ -1 }, 0)
        };

        // Length 1, so only index 0 is valid for convoDone and convoBundles.
        convoDone = new bool[convoBundles.Length];
        convoMax = convoBundles.Length;
	convoIndex = -1;
    }

	void Update ()
	{
        // The requested index must be 0; any other value indexes past the single-element arrays
        // below.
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
            // With one bundle, a fresh start and the next link both resolve to index 0.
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

            // Cleared so the handler must raise the flag again to reload the bundle.
            myHandler.requestNextConvo = false;
            convoDone[convoIndex] = true;
        }

        // The choice list is {-1}, so this step sets nextChoiceIndex to {-1} and nextChoiceText to
        // null.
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

            // Reset so the choice step runs once per handler request.
            myHandler.requestNextChoices = false;
        }
    }
}
