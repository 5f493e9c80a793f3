/*
 * Spins a shine sprite and feeds five scripted conversations to the ConvoHandler on the same
 * object. Start gives the handler a single "f" animation and a "talk" talk clip, builds the
 * bundles, and picks the starting bundle from task flags. It picks 3 if the hair was taken, else 2
 * after two plays, 1 after one, and 0 otherwise. Each Update advances the shine angle, then
 * answers the handler's requestNextConvoIndex, requestNextConvo and requestNextChoices flags by
 * writing convo, convoLength and choice arrays into it.
 */
using UnityEngine;

public class HiggsHair : MonoBehaviour
{
    public tk2dAnimatedSprite myAnim;
    public tk2dSprite shine;
    public tk2dSprite hair;
    /// <summary>
    /// Grows by 10 degrees per second and is never wrapped; Quaternion.AngleAxis accepts any size
    /// of angle.
    /// </summary>
    float shineAngle;
    /// <summary>
    /// Fetched from this GameObject in Start; Update depends on it every frame.
    /// </summary>
    ConvoHandler myHandler;

    /// <summary>
    /// Position in this array is the conversation number; every bundle's next value is 4.
    /// </summary>
    public ConvoBundle[] convoBundles;
    //current convo Type
    public int convoIndex = -1;
    //for externals to set and the cat to read
    public int convoReturn = -1;
    /// <summary>
    /// Parallel to convoBundles; an entry turns true when that bundle is handed to the handler.
    /// </summary>
    public bool[] convoDone;

    public int convoMax;
	// Use this for initialization
	void Start () {
        // Must run before Update, which reads the handler's request fields each frame.
        myHandler = gameObject.GetComponent<ConvoHandler>();
        myHandler.prefix = "higgs_";
        myHandler.soundFolder = "higgs";
        myHandler.currentState = "f";
        myHandler.nextState = "f";
        myHandler.resetState = "f";
        myHandler.idles = 0;
        myHandler.myColor = new Color(0.95f, 0.95f, 0.6f, 1);
        myHandler.setupBobAndWeave(true);
        myHandler.myAnimations = new string[] { "f" };
        myHandler.myIdles = new string[] { "none"  };
        myHandler.myTalks = new string[] { "talk"  };
        myHandler.myTransitions = new string[] { "none"  };
        myAnim = GetComponent<tk2dAnimatedSprite>();
        myHandler.myAnim = myAnim;
        myHandler.scRange = 600;

        string HI = "higgs_";
        // Speaker prefixes passed to each segment; HACK, TASK and DONE segments use null.
        string SC = "sc_r_";

        //conversation 1
        ConvoSegment[] convoHiggsString1 = new ConvoSegment[24];
        // Bundle 0 is the full first-play sequence. The cat walks in, picks up the item, and runs
        // a TASK segment carrying the TASKgotHiggsHair index as text. Repeated Shake hacks follow
        // before SpeedRun.
        convoHiggsString1[0] = new ConvoSegment(null, "HACK", "CantSkip", true, null);
        convoHiggsString1[1] = new ConvoSegment(SC, "WALK", "walk", true, "150");
        convoHiggsString1[2] = new ConvoSegment(SC, "FACE", "right", false);
        convoHiggsString1[3] = new ConvoSegment(SC, "TALK", "talk", true, "SC4603", "Wow. Impressive.");
        convoHiggsString1[4] = new ConvoSegment(SC, "ANIM", "ftopickup", false);
        // The task index is passed as a string because ConvoSegment fields are strings; Start
        // tests the same index when choosing the opening bundle.
        convoHiggsString1[5] = new ConvoSegment(null, "TASK", globals.TASKgotHiggsHair.ToString(), true);
        convoHiggsString1[6] = new ConvoSegment(SC, "ANIM", "pickuptof", true,"Sound/Elevator");
        convoHiggsString1[7] = new ConvoSegment(HI, "TALK", "f", true,"HI4605", "Higgs be with you.");
        convoHiggsString1[8] = new ConvoSegment(SC, "TALK", "talk", true,"SC4604", "With this gift, so ye shall be.");
        convoHiggsString1[9] = new ConvoSegment(HI, "TALK", "f", true,"HI4709", "For though the very hairs of my chest are numbered, fear not: ye art of more value than spinach.");
        convoHiggsString1[10] = new ConvoSegment(SC, "TALK", "talk", true,"SC4712", "I... okay.");
        convoHiggsString1[11] = new ConvoSegment(SC, "ANIM", "water", true, "Animal/WosonFight1");
        convoHiggsString1[12] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString1[13] = new ConvoSegment(SC, "TALK", "talknervous", true, "SC3711", "What?");
        convoHiggsString1[14] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString1[15] = new ConvoSegment(SC, "FACE", "right", true);
        convoHiggsString1[16] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString1[17] = new ConvoSegment(SC, "TALK", "talkangry", true, "cutscene_150", "Oh, COME ON!");
        convoHiggsString1[18] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString1[19] = new ConvoSegment(SC, "FACE", "right", false);
        convoHiggsString1[20] = new ConvoSegment(SC, "FACE", "right", false);
        convoHiggsString1[21] = new ConvoSegment(SC, "ANIM", "run", false);
        convoHiggsString1[22] = new ConvoSegment(null, "HACK", "SpeedRun", true, null);
        convoHiggsString1[23] = new ConvoSegment(null, "DONE", null, true, null);

        // Stored at bundle index 3 and chosen once TASKgotHiggsHair is set; it skips the pickup
        // and TASK segments and goes straight to the shaking and running.
        ConvoSegment[] convoHiggsString2 = new ConvoSegment[12];
        convoHiggsString2[0] = new ConvoSegment(null, "HACK", "CantSkip", true, null);
        convoHiggsString2[1] = new ConvoSegment(SC, "ANIM", "water", true, "Animal/WosonFight1");
        convoHiggsString2[2] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString2[3] = new ConvoSegment(SC, "FACE", "right", true);
        convoHiggsString2[4] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString2[5] = new ConvoSegment(SC, "TALK", "talkangry", true, "cutscene_150", "Oh, COME ON!");
        convoHiggsString2[6] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString2[7] = new ConvoSegment(SC, "FACE", "right", false);
        convoHiggsString2[8] = new ConvoSegment(SC, "FACE", "right", false);
        convoHiggsString2[9] = new ConvoSegment(SC, "ANIM", "run", false);
        convoHiggsString2[10] = new ConvoSegment(null, "HACK", "SpeedRun", true, null);
        convoHiggsString2[11] = new ConvoSegment(null, "DONE", null, true, null);

        // Stored at bundle index 1, the played-once path; it includes the pickup and the TASK
        // segment.
        ConvoSegment[] convoHiggsString2B = new ConvoSegment[16];
        convoHiggsString2B[0] = new ConvoSegment(null, "HACK", "CantSkip", true, null);
        convoHiggsString2B[1] = new ConvoSegment(SC, "ANIM", "ftopickup", true);
        convoHiggsString2B[2] = new ConvoSegment(null, "TASK", globals.TASKgotHiggsHair.ToString(), true);
        convoHiggsString2B[3] = new ConvoSegment(SC, "ANIM", "pickuptof", true,"Sound/Elevator");
        convoHiggsString2B[4] = new ConvoSegment(SC, "TALK", "talk", true,"SC4807", "Thanks Higgsy! ");
        convoHiggsString2B[5] = new ConvoSegment(SC, "ANIM", "water", true, "Animal/WosonFight1");
        convoHiggsString2B[6] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString2B[7] = new ConvoSegment(SC, "TALK", "talknervous", true,"SC3711", "What?");
        convoHiggsString2B[8] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString2B[9] = new ConvoSegment(SC, "FACE", "right", true);
        convoHiggsString2B[10] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString2B[11] = new ConvoSegment(SC, "TALK", "talkangry", true,"SC3712", "No...");
        convoHiggsString2B[12] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString2B[13] = new ConvoSegment(SC, "FACE", "right", false);
        convoHiggsString2B[14] = new ConvoSegment(null, "HACK", "SpeedRun", true, null);
        convoHiggsString2B[15] = new ConvoSegment(null, "DONE", null, true, null);

        // Stored at bundle index 2, the played-twice path, and the shortest version that still
        // includes the pickup.
        ConvoSegment[] convoHiggsString3 = new ConvoSegment[10];
        convoHiggsString3[0] = new ConvoSegment(null, "HACK", "CantSkip", true, null);
        convoHiggsString3[1] = new ConvoSegment(SC, "ANIM", "ftopickup", false);
        convoHiggsString3[2] = new ConvoSegment(null, "TASK", globals.TASKgotHiggsHair.ToString(), true);
        convoHiggsString3[3] = new ConvoSegment(SC, "ANIM", "pickuptof", true, "Sound/Elevator");
        convoHiggsString3[4] = new ConvoSegment(HI, "TALK", "f", true,"HI4605", "Higgs be with you.");
        convoHiggsString3[5] = new ConvoSegment(SC, "ANIM", "water", true, "Animal/WosonFight1");
        convoHiggsString3[6] = new ConvoSegment(null, "HACK", "Shake", true, null);
        convoHiggsString3[7] = new ConvoSegment(SC, "FACE", "right", false);
        convoHiggsString3[8] = new ConvoSegment(null, "HACK", "SpeedRun", true, null);
        convoHiggsString3[9] = new ConvoSegment(null, "DONE", null, true, null);

        // Bundle 4 holds only DONE. Because every bundle's next is 4, any later requestNextConvo
        // after a bundle yields this empty conversation.
        ConvoSegment[] convoHiggsString4 = new ConvoSegment[1];
        convoHiggsString4[0] = new ConvoSegment(null, "DONE", null, true, null);

        // Order sets the indices: 0 first play, 1 played once, 2 played twice, 3 hair already
        // taken, 4 empty; each bundle uses {-1} for no choices and 4 as next.
        convoBundles = new ConvoBundle[] { new ConvoBundle("NEW", convoHiggsString1, new int[] { -1 },4), new ConvoBundle("NEW", convoHiggsString2B, new int[] { -1 },4), new ConvoBundle("NEW", convoHiggsString3, new int[] { -1 },4), new ConvoBundle("NEW", convoHiggsString2, new int[] { -1 },4), new ConvoBundle("NEW", convoHiggsString4, new int[] { -1 },4) };
        convoDone = new bool[convoBundles.Length];
        convoMax = convoBundles.Length;
        convoIndex = -1;
        // The hair flag is tested first, so it overrides the play-count flags. Example: played
        // twice with the hair taken gives 3, the short convoHiggsString2.
        if (globals.taskArray[globals.TASKgotHiggsHair])
        {
            convoReturn = 3;
        }
        else if (globals.taskArray[globals.TASKplayedTwiceBefore])
        {
            convoReturn = 2;
        }
        else if (globals.taskArray[globals.TASKplayedOnceBefore])
        {
            convoReturn = 1;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // At 10 degrees per second, the shine turns once every 36 seconds.
        shineAngle += Time.deltaTime * 10;

        // Rotates about the local z axis, relative to the shine's parent.
        shine.gameObject.transform.localRotation = Quaternion.AngleAxis(shineAngle, Vector3.forward);

        // -1 means no forced conversation; any other value is taken as a bundle index.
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
            // convoLength is kept matching the array just assigned.
            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;
            convoDone[convoIndex] = true;
        }
        else if (myHandler.requestNextConvo)
        {

            // The convoReturn from Start is consumed once and reset. Otherwise -1 starts at bundle
            // 0, and later requests follow next, which is 4 for every bundle.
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
            // Clearing the flag answers the handler's request once.
            myHandler.requestNextConvo = false;
            convoDone[convoIndex] = true;
        }

        if (myHandler.requestNextChoices)
        {
            if (convoBundles[convoIndex].choice != null)
            {
                // A first entry of -1 marks no choices; all five bundles use {-1}, so this branch
                // is skipped for each.
                if (convoBundles[convoIndex].choice[0] != -1)
                {
                    myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
                    myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
                    // Fills slots only for choices whose bundle is not done; other slots keep null
                    // text and index 0.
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
                    // The no-choice reply is a single -1 index with null text, identical to the
                    // null-list case below.
                    myHandler.nextChoiceIndex = new int[] { -1 };
                    myHandler.nextChoiceText = null;
                }
            }
            else
            {
                myHandler.nextChoiceIndex = new int[] { -1 };
                myHandler.nextChoiceText = null;
            }

            // Cleared so choices are rebuilt only on the next request.
            myHandler.requestNextChoices = false;
        }
    }
}
