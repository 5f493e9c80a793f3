/*
 * Drives a foot sprite and feeds four scripted conversations to the ConvoHandler on the same
 * object. The foot stays at its start position until the "higgs_closedtoopen" clip plays. It then
 * rises 256 units over about three seconds and stays up. Start sets up the handler, builds the
 * conversation bundles and picks a starting bundle from the earlier-play task flags. Each Update
 * moves the foot, checks the "Character" object's height to force a conversation, then answers the
 * handler's request flags by writing convo, convoLength and choice arrays back into it.
 */
using UnityEngine;

public class HiggsFoot : MonoBehaviour
{
    public tk2dAnimatedSprite myAnim;
    /// <summary>
    /// Taken from this GameObject in Start; Update reads and writes its public request fields every
    /// frame, so Start must have run first.
    /// </summary>
    ConvoHandler myHandler;

    /// <summary>
    /// Position in this array is the conversation number used by requestNextConvoIndex, convoReturn
    /// and each bundle's next value.
    /// </summary>
    public ConvoBundle[] convoBundles;
    //current convo Type
    public int convoIndex = -1;
    //for externals to set and the cat to read
    public int convoReturn = -1;
    /// <summary>
    /// Parallel to convoBundles; an entry turns true once its bundle is handed to the handler, and
    /// the choice builder skips done entries.
    /// </summary>
    public bool[] convoDone;

    public int convoMax;

    /// <summary>
    /// Both the rise distance and the speed: the foot climbs FootMax/3 units per second, so 256
    /// units take about 3 seconds.
    /// </summary>
    float FootMax = 256;

    /// <summary>
    /// footIsUp is the final resting state, footIsGoingUp the rising phase, and FootHeight the
    /// offset gained so far.
    /// </summary>
    bool footIsUp;
    bool footIsGoingUp;
    float FootHeight;

    /// <summary>
    /// FootDown is captured in Start, FootUp lies FootMax above it, and FootPos is written to the
    /// transform every frame.
    /// </summary>
    Vector3 FootDown;
    Vector3 FootUp;
    Vector3 FootPos;

    /// <summary>
    /// Latches so each height trigger in Update fires at most once per instance.
    /// </summary>
    bool seenLeptons;
    bool clearedLeptons;
    // Use this for initialization
    void Start()
    {
        // Must be captured before the first handleAnimations call, because every frame overwrites
        // transform.position with a value built from it.
        FootDown = gameObject.transform.position;
        FootUp = FootDown + new Vector3(0, FootMax, 0);
        FootPos = FootDown;

        myHandler = gameObject.GetComponent<ConvoHandler>();
        myHandler.prefix = "higgs_";
        myHandler.soundFolder = "higgs";
        myHandler.currentState = "f";
        myHandler.nextState = "f";
        myHandler.resetState = "f";
        myHandler.idles = 0;
        myHandler.myColor = new Color(0.95f, 0.95f, 0.6f, 1);
        myHandler.setupBobAndWeave(false);

        myHandler.myAnimations = new string[] { "f", "open", "closed", "pupil", "wide", "squint" };
        myHandler.myIdles = new string[] { "idle1" };
        myHandler.myTalks = new string[] { "open"  };
        // "closedtoopen" is the transition that handleAnimations watches for, as
        // "higgs_closedtoopen", to start lifting the foot.
        myHandler.myTransitions = new string[] { "opentoclosed", "closedtoopen", "opentopupil", "pupiltoopen", "opentowide", "widetoopen" , "opentoleft", "lefttoopen", "opentoright", "righttoopen" };
        myAnim = GetComponent<tk2dAnimatedSprite>();
        myHandler.myAnim = myAnim;
        myHandler.scRange = 300;
        // Playing a clip now gives CurrentClip a value before handleAnimations reads its name.
        myAnim.Play("higgs_f");

        // Speaker prefixes passed to each segment; DONE and HACK segments use null instead.
        string HI = "higgs_";
        string SC = "sc_r_";

        //conversation 1
        ConvoSegment[] convoHiggsK9String1 = new ConvoSegment[8];
        // Bundle 0, forced by the first height trigger in Update.
        convoHiggsK9String1[0] = new ConvoSegment(SC, "ANIM", "talktoshout", false);
        convoHiggsK9String1[1] = new ConvoSegment(SC, "TALK", "shout", false,"SC4513", "HIGGS?! I THINK I SEE THE PROBLEM!");
        convoHiggsK9String1[2] = new ConvoSegment(SC, "ANIM", "shouttotalk", true);
        convoHiggsK9String1[3] = new ConvoSegment(SC, "ANIM", "ftocrouch", false);
        convoHiggsK9String1[4] = new ConvoSegment(SC, "ANIM", "crouch", false);
        convoHiggsK9String1[5] = new ConvoSegment(null, "HACK", "PanDown", true);
        convoHiggsK9String1[6] = new ConvoSegment(SC, "ANIM", "crouchtof", true);
        convoHiggsK9String1[7] = new ConvoSegment(null, "DONE", null, true);

        // Bundle 1, chosen on the clear trigger when neither played-before flag is set.
        ConvoSegment[] convoHiggsString1 = new ConvoSegment[14];
        convoHiggsString1[0] = new ConvoSegment(HI, "TALK", "closed", true, "HI4601", "Oh, thank you sooooo much.");
        convoHiggsString1[1] = new ConvoSegment(SC, "FACE", "right", false);
        convoHiggsString1[2] = new ConvoSegment(SC, "ANIM", "talktoshout", false);
        convoHiggsString1[3] = new ConvoSegment(SC, "TALK", "shout", false, "SC4601", "All in a day’s work for your friendly neighbourhood superhero backscratching cat.");
        convoHiggsString1[4] = new ConvoSegment(SC, "ANIM", "shouttotalk", true);
        convoHiggsString1[5] = new ConvoSegment(HI, "TALK", "closed", true, "HI4602", "I owe you big time.");
        convoHiggsString1[6] = new ConvoSegment(SC, "ANIM", "talktoshout", false);
        convoHiggsString1[7] = new ConvoSegment(SC, "TALK", "shout", false, "SC4602", "A single chest hair is all I ask, and I shall trouble thee no more.");
        convoHiggsString1[8] = new ConvoSegment(SC, "ANIM", "shouttotalk", true);
        convoHiggsString1[9] = new ConvoSegment(HI, "TALK", "closed", true, "HI4603", "Sure thing. ");
        // This closedtoopen animation is what sets the foot rising in handleAnimations.
        convoHiggsString1[10] = new ConvoSegment(HI, "ANIM", "closedtoopen", true, "Animal/Muon3_noZap");
        convoHiggsString1[11] = new ConvoSegment(SC, "WAIT", null, true);
        convoHiggsString1[12] = new ConvoSegment(SC, "WAIT", null, true);
        convoHiggsString1[13] = new ConvoSegment(null, "DONE", null, true);

        // Bundle 2, the played-once path; it also ends by opening and lifting the foot.
        ConvoSegment[] convoHiggsString2 = new ConvoSegment[8];
        convoHiggsString2[0] = new ConvoSegment(SC, "ANIM", "talktoshout", false);
        convoHiggsString2[1] = new ConvoSegment(SC, "TALK", "shout", false, "SC4711", "THAT'S ALL OF THEM!");
        convoHiggsString2[2] = new ConvoSegment(SC, "ANIM", "shouttotalk", true);
        convoHiggsString2[3] = new ConvoSegment(HI, "TALK", "closed", true, "HI4707","Thou has pleased the Higgs. ");
        convoHiggsString2[4] = new ConvoSegment(HI, "ANIM", "closedtoopen", true, "HiggsFoot");
        convoHiggsString2[5] = new ConvoSegment(SC, "WAIT", null, true);
        convoHiggsString2[6] = new ConvoSegment(SC, "WAIT", null, true);
        convoHiggsString2[7] = new ConvoSegment(null, "DONE", null, true);

        // Bundle 3, the played-twice path; the foot lifts at segment 3, before the cat's closing
        // lines.
        ConvoSegment[] convoHiggsString3 = new ConvoSegment[11];
        convoHiggsString3[0] = new ConvoSegment(SC, "ANIM", "talktoshout", false);
        convoHiggsString3[1] = new ConvoSegment(SC, "TALK", "shout", false, "SC4806", "ALL DONE!");
        convoHiggsString3[2] = new ConvoSegment(SC, "ANIM", "shouttotalk", true);
        convoHiggsString3[3] = new ConvoSegment(HI, "ANIM", "closedtoopen", true, "HiggsFoot");
        convoHiggsString3[4] = new ConvoSegment(SC, "WAIT", null, true);
        convoHiggsString3[5] = new ConvoSegment(SC, "WAIT", null, true);
        convoHiggsString3[6] = new ConvoSegment(SC, "ANIM", "talktoshout", false);
        convoHiggsString3[7] = new ConvoSegment(SC, "TALK", "shout", false, "SC4807", "Thanks Higgsy! ");
        convoHiggsString3[8] = new ConvoSegment(SC, "TALK", "shout", false, "SC4808", "Not just for this, but also for mass!");
        convoHiggsString3[9] = new ConvoSegment(SC, "ANIM", "shouttotalk", true);
        convoHiggsString3[10] = new ConvoSegment(null, "DONE", null, true);
        // Each bundle takes the question "NEW", its segments, the choice list {-1} and a next
        // index. The choice list {-1} is the no-choices marker that Update tests. The next index
        // equals the bundle's own position, so a later requestNextConvo replays the same bundle;
        // for example, bundle 2 has next 2.
        convoBundles = new ConvoBundle[] { new ConvoBundle("NEW", convoHiggsK9String1, new int[] { -1 },0), new ConvoBundle("NEW", convoHiggsString1, new int[] { -1 }, 1), new ConvoBundle("NEW", convoHiggsString2, new int[] { -1 },2), new ConvoBundle("NEW", convoHiggsString3, new int[] { -1 },3) };
        convoDone = new bool[convoBundles.Length];
        convoMax = convoBundles.Length;
        convoIndex = -1;
        // Makes the first requestNextConvo start at bundle 2 or 1 instead of 0; the played-twice
        // flag is tested first, so it wins if both flags are set.
        if (globals.taskArray[globals.TASKplayedTwiceBefore])
        {
            convoReturn = 2;
        }
        else if (globals.taskArray[globals.TASKplayedOnceBefore])
        {
            convoReturn = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the conversation logic, so the foot position is settled regardless of which
        // branch follows.
        handleAnimations();
        // When the character first drops below y -7500, this forces bundle 0 and turns off
        // tap-to-talk for that frame.
        if (!seenLeptons && GameObject.Find("Character").transform.position.y < -7500)
        {
            seenLeptons = true;
            myHandler.tapToTalk = false;
            myHandler.requestNextConvoIndex = 0;
        }
        else if (globals.taskArray[globals.TASKclearHiggsLeptons] && !clearedLeptons && GameObject.Find("Character").transform.position.y < -9000)
        {
            myHandler.tapToTalk = false;
            clearedLeptons = true;
            Debug.Log("ACHIEVEMENT Theoretically speaking");
            Achievements.Unlock(Achievements.EAchievement.TheoreticallySpeaking);
            // Picks bundle 3, 2 or 1 by play count. This is one higher than the convoReturn values
            // set in Start, and played-twice takes priority.
            if (globals.taskArray[globals.TASKplayedTwiceBefore])
            {
                myHandler.requestNextConvoIndex = 3;
            }
            else if (globals.taskArray[globals.TASKplayedOnceBefore])
            {
                myHandler.requestNextConvoIndex = 2;
            }
            else
            {
                myHandler.requestNextConvoIndex = 1;
            }
        }
        else
        {
            // Any frame without a trigger turns tap-to-talk back on, so the false value lasts only
            // for the frame a trigger fires.
            myHandler.tapToTalk = true;
        }
        // -1 means no forced conversation; any other value is used as a bundle index.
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
            // convoLength is kept in step with the array just assigned.
            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;
            convoDone[convoIndex] = true;
        }
        else if (myHandler.requestNextConvo)
        {

            // The pending convoReturn from Start is used once and then reset to -1. Otherwise -1
            // starts at bundle 0, and later requests follow next. Example: after playing once, the
            // first request gives 1, and later requests stay on 1.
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
            // Clearing the flag answers the handler's request exactly once.
            myHandler.requestNextConvo = false;
            convoDone[convoIndex] = true;
        }

        if (myHandler.requestNextChoices)
        {
            if (convoBundles[convoIndex].choice != null)
            {
                // A first entry of -1 is the no-choices marker; every bundle here uses {-1}, so
                // each takes the else branch.
                if (convoBundles[convoIndex].choice[0] != -1)
                {
                    myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
                    myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
                    // Copies the question and index for each choice not yet done; slots for done
                    // choices keep null text and index 0.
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
                    // The no-choice reply is a single -1 index with null text, the same as for a
                    // null choice list below.
                    myHandler.nextChoiceIndex = new int[] { -1 };
                    myHandler.nextChoiceText = null;
                }
            }
            else
            {
                myHandler.nextChoiceIndex = new int[] { -1 };
                myHandler.nextChoiceText = null;
            }

            // Cleared so the choices are built once per request.
            myHandler.requestNextChoices = false;
        }
    }
    /// <summary>
    /// Runs three states. When up, the foot holds at FootUp. When rising, it adds FootMax/3 per
    /// second while shaking the camera and centering the conversation camera at (0, -9300). When
    /// down, it sits at FootDown and waits for the opening clip. At 60 fps the step is about 1.42
    /// units, so the rise takes about 180 frames.
    /// </summary>
    void handleAnimations()
    {
        if (footIsUp)
        {
            FootPos = FootUp;
        }
        else if (footIsGoingUp)
        {
            if (FootHeight < FootMax)
            {
                FootHeight += Time.deltaTime * FootMax / 3;
                globals.cameraShake3 = true;
                globals.convoCameraCenter = new Vector2(0, -9300);
            }
            else
            {
                // Clamping removes the overshoot from the last step, and the conversation camera
                // center goes back to zero once the foot is up.
                FootHeight = FootMax;
                footIsUp = true;
                globals.convoCameraCenter = Vector2.zero;
            }
            FootPos = new Vector3(FootDown.x, FootDown.y + FootHeight, FootDown.z);
        }
        else
        {
            // Once footIsGoingUp is set, this branch no longer runs, so the foot never returns to
            // FootDown.
            if (myAnim.CurrentClip.name.Equals("higgs_closedtoopen"))
            {
                footIsGoingUp = true;
            }
            FootPos = FootDown;
        }

        // Written every frame, so any other movement of this transform is overwritten.
        gameObject.transform.position = FootPos;
    }
}
