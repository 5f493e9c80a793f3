/*
 * Runs one character's scripted dialogue. Start builds a fixed table of conversations, each a
 * ConvoSegment array wrapped in a ConvoBundle, and sets up the ConvoHandler on the same
 * GameObject. Update then answers the handler's request flags every frame. The two components talk
 * only through handler fields: the handler raises requestNextConvo, requestNextConvoIndex or
 * requestNextChoices, and this script picks a bundle by its position in the table, writes
 * convo/convoLength or nextChoiceText/nextChoiceIndex, and records the bundle in convoDone. Task
 * flags in globals.taskArray decide at Start whether the object is destroyed and where the
 * dialogue resumes, and the usedNet task and the grenade field force jumps to fixed bundles during
 * play.
 */
using UnityEngine;

/// <summary>
/// Needs a ConvoHandler and a tk2dAnimatedSprite on the same GameObject, because Start fetches both
/// with GetComponent and uses them straight away. Every routing decision depends on hard-coded
/// positions in convoBundles. Inserting, removing or reordering a bundle shifts the literal indices
/// 5, 12, 14, 18 and 21, the choice lists and the Length-1/Length-3 offsets all at once.
/// </summary>
public class GellmannBoson : MonoBehaviour {

    /// <summary>
    /// Public, but Start overwrites it with GetComponent, so any sprite assigned in the Inspector
    /// is replaced by the one on this GameObject.
    /// </summary>
    public tk2dAnimatedSprite myAnim;
    /// <summary>
    /// Null until Start runs; Update reads and writes its fields every frame, and Unity runs Start
    /// before the first Update.
    /// </summary>
    ConvoHandler myHandler;

    /// <summary>
    /// Position in convoBundles of the conversation last handed to the handler. -1 means nothing
    /// has started yet, so the first plain request begins at bundle 0. Update also assigns it
    /// directly (12 and 21) when it forces a jump.
    /// </summary>
    public int convoIndex = -1;
    /// <summary>
    /// One-shot starting point for the next plain request. Start sets it from task flags (8, 14 or
    /// 18); Update consumes it once and puts it back to -1, after which normal next-chaining
    /// resumes.
    /// </summary>
    public int convoReturn = -1;
    /// <summary>
    /// The conversation table, built in Start. An entry's array position is its identity:
    /// convoReturn, requestNextConvoIndex, the choice lists and the next links all refer to entries
    /// by that index.
    /// </summary>
    public ConvoBundle[] convoBundles;
    /// <summary>
    /// Parallel to convoBundles and sized in Start. An entry becomes true when its bundle is handed
    /// out, and choice building skips any target already true. The whole array is cleared when the
    /// last bundle is requested.
    /// </summary>
    public bool[] convoDone;
    /// <summary>
    /// Set in Start to the number of bundles, 25 with the current table.
    /// </summary>
    public int convoMax;

    /// <summary>
    /// Latch for the Stasis Net jump. Once TASKusedNet is seen set, it keeps Update from forcing
    /// bundle 12 again on later frames.
    /// </summary>
    public bool usedNet;
    public bool skipped;
    /// <summary>
    /// Nothing in this class sets it true. When it is true, Update forces bundle 21 in the same
    /// frame and clears it again, so each set triggers the jump once.
    /// </summary>
    public bool grenade;


    /// <summary>
    /// Configures the handler, builds every segment table and bundle, then reads the task flags to
    /// decide whether this object stays and where its first conversation starts. The handler fields
    /// set here are all in place before Update first reads them.
    /// </summary>
    void Start ( ) {
        // Without a ConvoHandler on this GameObject this is null, and the next line throws a
        // NullReferenceException.
        myHandler = gameObject.GetComponent<ConvoHandler>();

        // The same string as the GN speaker tag used in the tables below for this character's
        // rows.
        myHandler.prefix = "gellmann_";
        myHandler.soundFolder = "gellmann";

        // All three states start on "f", the first entry of myAnimations set below.
        myHandler.currentState = "f";
        myHandler.nextState = "f";
        myHandler.resetState = "f";
        myHandler.idles = 1;
        // Red is given on the 0-255 scale as 204/255, which is 0.8. Green is 0.95 and blue and
        // alpha are 1.
        myHandler.myColor = new Color(204.0f / 255.0f, 0.95f, 1.0f, 1.0f);
        myHandler.setupBobAndWeave(false);

        // These lists are not a full catalogue of what segments request. GN rows below also use
        // names such as straintof, ftoside, salute and talkangry, which none of these arrays
        // contains.
        myHandler.myAnimations = new string[] { "f", "tusk", "strain", "grunt", "relaxed_f", "relaxed_side", "relaxed_sideblink" };
        myHandler.myIdles = new string[] { "idle1", "relaxed_idle1", "relaxed_sideblink" };
        myHandler.myTalks = new string[] { "talk", "talkgrunt", "relaxed_talk", "relaxed_talkside" };
        myHandler.myTransitions = new string[] { "relaxed_ftoside", "relaxed_sidetof" };
        myHandler.turnAnimation = "turn";

        // The same sprite component goes to the handler on the next line, so both act on a single
        // tk2dAnimatedSprite.
        myAnim = GetComponent<tk2dAnimatedSprite>();
        myHandler.myAnim = myAnim;
        // Default for a first visit. The task checks at the end of Start lower it to 350 for
        // returning players, and the grenade jump in Update raises it to 1024.
        myHandler.scRange = 768.0f;

        // Flipped once here at startup. FACE segments and turnAnimation run later, through the
        // handler.
        myAnim.FlipX();

        // Speaker tag for this character's segments. Rows with a null speaker carry HACK, TASK,
        // some SPOT and every DONE action.
        string GN = "gellmann_";
        
        // Speaker tag for the other character. Every table below ends with a null-speaker DONE
        // row. The first table is bundle 0, which a first plain request starts; it opens with a
        // CantSkip HACK and ends with GN back in its strain pose.
        string SC = "sc_r_";

        // SEGMENTS
        // Action Words: "TALK", "ANIM", "WALK", "FACE", "WAIT", "SPOT", "HACK", "TASK", "DONE"
        // 0: Speaker, 1: Action, 2: String
        ConvoSegment[] NEW_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "HACK", "CantSkip",         true,       null,                   null),

            new ConvoSegment(SC,    "FACE", "right",            false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktoscared",     false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkgrunt",        false,      "GE0901",               "HHHGGNNGAAAAGAGAGA!!!"),
            new ConvoSegment(SC,    "ANIM", "scaredtotalk",     false,      null,                   null),

            new ConvoSegment(SC,    "FACE", "right",            false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktothink",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talkthink",        true,       "SC0903",               "Man, that guy at the front gate wasn’t kidding..."),

            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        true,       "SC1002",               "Where in the name of Sheldon Glashow does this gargantuan bundle of subatomic bizzarity hail from?"),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      true,       null,                   null),
            new ConvoSegment(SC,    "ANIM", "talkfacescowl",    false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talkgrunt",        false,      "GE1002",               "HRRRRRBGGGNNUH!!!"),

            new ConvoSegment(SC,    "TALK", "talkaction",       true,       "SC1003",               "Alright, time to make the donuts..."),
            new ConvoSegment(SC,    "ANIM", "ftocrouch",        false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "crouch",           false,      null,                   null),
            new ConvoSegment(SC,    "WALK", "crawl",            false,      "340",                  null),
            new ConvoSegment(SC,    "SPOT", null,               true,       null,                   null),
            new ConvoSegment(SC,    "FACE", "right",            false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "crouchtojump",     false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "jumptof",          false,      null,                   null),

            new ConvoSegment(SC,    "ANIM", "talktoshout",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "shout",            false,      "SC1004",               "AVAST! WHAT SAY YE, FOUL CREATURE OF THE INFINITESIMAL REALM?"),
            new ConvoSegment(SC,    "ANIM", "shouttotalk",      false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "bounce",           false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkgrunt",        false,      "GE1203c",              "HRRRRHHGHGUHUHUH!!!"),
            new ConvoSegment(GN,    "ANIM", "straintof",        false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talk",             false,      "GE1003",               "HRMMM- Eh?"),

            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             false,      "GE1004",               "Name’s Gellmann. I work here."),
            new ConvoSegment(GN,    "ANIM", "salute",           false,      null,                   null),

            new ConvoSegment(SC,    "ANIM", "talktonervous",    false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talknervous",      false,      "SC1005",               "Oh, right. Sorry."),
            new ConvoSegment(SC,    "ANIM", "nervoustotalk",    true,       null,                   null),

            new ConvoSegment(GN,    "FACE", null,               true,       null,                   null),
            new ConvoSegment(GN,    "ANIM", "ftostrain",        false,      null,                   null),
            new ConvoSegment(GN,    "ANIM", "talkgrunt",        false,      null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 1 (GE_FINGERS), offered from the choice list {3, 2, 1} shared by bundles 0, 1 and
        // 2. Its last three GN rows (FACE right, ftostrain, talkgrunt) return the character to the
        // same straining pose the opening table ends in, before DONE.
        ConvoSegment[] NEW_fingers_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        false,      "SC1006",               "Are your fingers caught under that or something?"),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      true,       null,                   null),

            new ConvoSegment(GN,    "TALK", "talkstrain",       false,      "GE1005a",              "No, I’m trying to -"),
            new ConvoSegment(GN,    "TALK", "talkgrunt",        false,      "GE1005b",              "-HRRRRMMMMF-"),
            new ConvoSegment(GN,    "TALK", "talkstrain",       false,      "GE1005c",              "...shift this Boson back to its enclosure before it –"),
            new ConvoSegment(GN,    "TALK", "talkgrunt",        false,      "GE1005d",              "-GRRRRFFFLUFLFUF-"),
            new ConvoSegment(GN,    "TALK", "talkstrain",       false,      "GE1005e",              "...wakes up."),
            new ConvoSegment(GN,    "ANIM", "straintof",        false,      null,                   null),

            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1006",               "What about you, soldier? You here for the cleanup, or are you just here to look pretty? "),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1007",               "Don’t say both."),

            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1007",               "Wasn’t going to."),

            new ConvoSegment(GN,    "ANIM", "ftoside",          false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkside",         false,      "GE1008",               "Don’t lie..."),
            new ConvoSegment(GN,    "ANIM", "sidetof",          false,      null,                   null),

            new ConvoSegment(SC,    "ANIM", "talktonervous",    false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talknervous",      false,      "SC1008",               "Okay I was."),
            new ConvoSegment(SC,    "ANIM", "nervoustotalk",    false,      null,                   null),

            new ConvoSegment(GN,    "FACE", "right",            true,       null,                   null),
            new ConvoSegment(GN,    "ANIM", "ftostrain",        false,      null,                   null),
            new ConvoSegment(GN,    "ANIM", "talkgrunt",        false,      null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 2 (GE_INTRODUCE), the third option of that shared {3, 2, 1} list. Like bundle 1,
        // its next link points back to 0.
        ConvoSegment[] NEW_introduce_segmentArray = new ConvoSegment[] {    
            new ConvoSegment(SC,    "TALK", "talkaction",       true,       "SC1009",               "Name’s Schrödinger's Cat. I was told to report to the Nucleus. "),

            new ConvoSegment(GN,    "ANIM", "straintof",        false,      null,                   null),
            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1009",               "Reinforcements! Excellent."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1010",               "Zweig’s handling the Nucleus situation for the moment."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1011",               "In the meantime, all other zoo personnel are on rogue particle retrieval duty. "),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1012",               "That, or they’ve been eaten."),
            new ConvoSegment(GN,    "FACE", null,               true,       null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1013",               "When the rest of your team gets here, I suggest we split into three groups..."),

            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        true,       "SC1010",               "Uh... team?"),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      false,      null,                   null),

            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktonervous",    false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talkfacenervous",  false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1014",               "Seriously? You’re it?"),
            new ConvoSegment(SC,    "ANIM", "nervoustotalk",    false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1015",               "Holy Higgs, this is going to be a long day."),
            new ConvoSegment(GN,    "FACE", "right",            true,       null,                   null),
            new ConvoSegment(GN,    "ANIM", "ftostrain",        false,      null,                   null),
            new ConvoSegment(GN,    "ANIM", "talkgrunt",        false,      null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 3 (GE_SITUATION). Its only choice is 4, so finishing it leads to the rogues
        // conversation. Its TASK row carries the TASKspokenToGellmann index as text, the same flag
        // Start tests to resume a later visit at bundle 8.
        ConvoSegment[] NEW_situation_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "ANIM", "talktothink",      false,      null,                   null),
            new ConvoSegment(null,  "TASK", globals.TASKspokenToGellmann.ToString(),    true,   null,   null),

            new ConvoSegment(SC,    "TALK", "talkthink",        false,      "SC1011",               "Can you bring me up to speed on the situation?"),
            new ConvoSegment(SC,    "ANIM", "thinktotalk",      true,       null,                   null),

            new ConvoSegment(GN,    "ANIM", "straintof",        false,      null,                   null),
            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1016",               "Report! at O-point-O-O-O-O-O-O-800 hours, the entire Particle Zoo lost containment."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1017",               "Any and every creature in this Higgs-forsaken place took the liberty to run rampant and unchecked."),
            new ConvoSegment(GN,    "ANIM", "ftoside",          false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkside",         false,      "GE1018",               "Check that: not EVERY creature..."),
            new ConvoSegment(GN,    "TALK", "talkside",         false,      "GE1019",               "Strange is still safely inside the inner Nucleus, thank Higgs, with Charm Field in effect."),
            new ConvoSegment(GN,    "ANIM", "sidetof",          true,       null,                   null),

            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        false,      "SC1012",               "I have no idea what you just said."),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      true,       null,                   null),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1020",               "With Strange contained, immediate priority is to return all rogue particles to their respective enclosures to lift quarantine."),
            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1101",               "Hey, don’t you mean quarkantine? Hee heh!"),
            new ConvoSegment(SC,    "ANIM", "talkfaceyay",      false,      null,                   null),
            new ConvoSegment(GN,    "ANIM", "ftoside",          false,      null,                   null),

            new ConvoSegment(GN,    "WAIT", null,               false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talkfaceeww",      false,      null,                   null),

            new ConvoSegment(GN,    "WAIT", null,               false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktonervous",    false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talknervous",      false,      "SC1103",               "Sorry, these particle jokes are all new to me."),
            new ConvoSegment(SC,    "ANIM", "nervoustotalk",    true,       null,                   null),

            new ConvoSegment(GN,    "ANIM", "sidetof",          false,      null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 4 (GE_ROGUES). It has two SPOT rows with a null speaker: the first passes "350"
        // and the second passes null. Its choices are {7, 6, 5}.
        ConvoSegment[] NEW_rogues_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "WALK", "walk",             false,      "340",                  null),
            new ConvoSegment(SC,    "SPOT", null,               true,       null,                   null),
            new ConvoSegment(SC,    "FACE", "right",            false,      null,                   null),

            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1104",               "What can you tell me about these rogue particles?"),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1102",               "They’re sneaky, nasty, ravenous, curious, stubborn and dumb."),

            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        false,      "SC1105",               "Can you be more specific?"),
            new ConvoSegment(SC,    "ANIM", "talktoscared",     false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talkangry",        false,      "GE1103",               "Listen, soldier, I’ve only got nine hands. I don’t have time to hold yours when there’s an entire zoo gone AWOL."),
            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1104",               "You see those numbers behind you?"),

            new ConvoSegment(null,  "SPOT", "350",              true,       "350",                  null),
            new ConvoSegment(SC,    "ANIM", "scaredtotalk",     true,       null,                   null),
            new ConvoSegment(GN,    "ANIM", "point",            false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktonervous",    false,      null,                   null),

            new ConvoSegment(SC,    "TALK", "talknervous",      true,       "SC1106",               "Sure do."),
            new ConvoSegment(SC,    "ANIM", "talkfacenervous",  false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1105",               "That’s how many nasties are still loose out there."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1106",               "If you see one of them, you take them out any way you can, you hear me?"),
            new ConvoSegment(SC,    "ANIM", "nervoustotalk",    true,       null,                   null),
            
            new ConvoSegment(null,  "SPOT", null,               true,       null,                   null),

            new ConvoSegment(SC,    "TALK", "talkaction",       true,       "SC1107",               "Loud and clear."),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1107",               "Once they're out, you send them back to their respective enclosures."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1108",               "Numbers go down, lights turn green, and we all get to go home."),
            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1109",               "Now get to work."),

            new ConvoSegment(GN,    "ANIM", "salute",           false,      null,                   null),
            new ConvoSegment(GN,    "FACE", null,               true,       null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 5 (GE_TAKETHEMOUT). It opens with a CantSkip HACK and ends with a GellmannOff
        // HACK before DONE. Its choice list {7, 6, 5} includes itself, but choice building leaves
        // out bundles already marked done, so it is offered again only after convoDone is cleared.
        ConvoSegment[] NEW_takethemout_segmentArray = new ConvoSegment[] {
            new ConvoSegment(null,  "HACK", "CantSkip",         true,       null,                   null),

            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1108",               "How do I take them out?"),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1110",               "Skill, stealth, studying behavioural patterns, throw something at them, or a good swift kick to the chops."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1111",               "Take your pick, slick."),

            new ConvoSegment(null,  "HACK", "GellmannOff",      true,       null,                   null),
            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 6 (GE_SENDTHEMBACK), the longest of the question branches. Between dialogue rows
        // it issues GellmannOff twice and a GellmannResources HACK that carries a "Sound/ELEVATOR"
        // string.
        ConvoSegment[] NEW_sendthemback_segmentArray = new ConvoSegment[] {
            new ConvoSegment(null,  "HACK", "CantSkip",         true,       null,                   null),

            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1109",               "How do I send them back to their zones? "),

            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktoscared",     false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1112",               "HOLY HIGGS, MAN! Use your RESOURCES!"),
            new ConvoSegment(SC,    "ANIM", "scaredtotalk",     true,       null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1113",               "You’re going to need something PROTECTIVE, like an outer shell..."),
            new ConvoSegment(SC,    "TALK", "talkaction",       true,       "SC1110",               "Protective, check."),
            new ConvoSegment(GN,    "ANIM", "ftoside",          false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkside",         false,      "GE1114",               "...and you’re going to need to make the outer shell pretty SOLID..."),
            new ConvoSegment(GN,    "ANIM", "sidetof",          true,       null,                   null),
            new ConvoSegment(SC,    "TALK", "talkaction",       true,       "SC1111",               "Solid, gotcha."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1115",               "...then find a way to TRANSPORT it where it needs to go."),

            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        false,      "SC1112",               "So a solid, protective, mobile... thingamajig?"),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      true,       null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1116",               "That’s what I said."),

            new ConvoSegment(null,  "HACK", "GellmannOff",      true,       null,                   null),

            new ConvoSegment(SC,    "ANIM", "talktothink",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talkthink",        false,      "SC1113",               "I should be able to manage that with my... resources."),
            new ConvoSegment(SC,    "ANIM", "thinktotalk",      true,       null,                   null),

            new ConvoSegment(null,  "HACK", "GellmannResources", true,      "Sound/ELEVATOR",       null),
            new ConvoSegment(null,  "HACK", "GellmannOff",      true,       null,                   null),

            new ConvoSegment(GN,    "FACE", null,               true,       null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1117",               "I hope we understand each other."),
            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1114",               "I think we do."),
            new ConvoSegment(GN,    "ANIM", "ftoside",          false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkside",         false,      "GE1207",               "Why don’t you try to dispatch this big fella for me?"),
            new ConvoSegment(GN,    "ANIM", "sidetof",          false,      null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 7 (GE_LETSGO). Its choice list is {-1}, so no options follow it. Its next link is
        // 8, so the following plain request moves on to the second-yes table.
        ConvoSegment[] NEW_letsgo_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "TALK", "talkkick",         true,       "SC1115",               "Let’s do this like Brutus."),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1118",               "Who is Brutus?"),
            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        false,      "SC1116",               "Um... a man who did things, I guess."),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      true,       null,                   null),

            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1119",               "Remember: Take 'em out, then fly 'em home. Got it?"),

            new ConvoSegment(SC,    "TALK", "talkkick",         true,       "SC1117",               "Got it. It’s on like Donkey Kong."),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1201",               "What’s a Donkey Kong?"),

            new ConvoSegment(SC,    "TALK", "ftotired",         true,       "SC1201",               "Never mind."),
            new ConvoSegment(SC,    "ANIM", "tiredtof",         true,       null,                   null),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1202",               "Deeee-smissed!"),
            new ConvoSegment(GN,    "ANIM", "salute",           true,       null,                   null),
            new ConvoSegment(GN,    "FACE", null,               true,       null,                   null),
            new ConvoSegment(GN,    "ANIM", "ftostrain",        true,       null,                   null),
            new ConvoSegment(GN,    "ANIM", "talkgrunt",        false,      null,                   null),

            new ConvoSegment(SC,    "ANIM", "talkaction",       true,       null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 8, also the resume point Start chooses when TASKspokenToGellmann is set. Its next
        // link is 8 itself, so repeated plain requests replay this table. It issues the
        // GellmannSolid, GellmannMobile and GellmannProtective HACKs in that order, each with a
        // "Sound/ELEVATOR" string.
        ConvoSegment[] NEW_secondyes_segmentArray = new ConvoSegment[] {
            new ConvoSegment(null,  "HACK", "CantSkip",         true,       null,                   null),

            new ConvoSegment(SC,    "WALK", "walk",             false,      "340",                  null),
            new ConvoSegment(SC,    "WALK", "walk",             false,      "340",                  null),
            new ConvoSegment(SC,    "FACE", "right",            false,      null,                   null),
            new ConvoSegment(SC,    "SPOT", null,               true,       null,                   null),

            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1202",               "So how do I get rid of these rogues again?"),
            new ConvoSegment(GN,    "ANIM", "straintof",        false,      null,                   null),
            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1204",               "Listen, BOTTOM line, it’s got to be solid..."),
            new ConvoSegment(null,  "HACK", "GellmannSolid",    true,       "Sound/ELEVATOR",       null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1205",               "...UPwardly mobile..."),
            new ConvoSegment(null,  "HACK", "GellmannMobile",   true,       "Sound/ELEVATOR",       null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1206",               "...and TOP it off with a protective outer shell."),
            new ConvoSegment(null,  "HACK", "GellmannProtective", true,     "Sound/ELEVATOR",       null),

            new ConvoSegment(SC,    "ANIM", "talktothink",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talkthink",        false,      "SC1203",               "I got you. I think."),
            new ConvoSegment(SC,    "ANIM", "thinktotalk",      true,       null,                   null),

            new ConvoSegment(null,  "HACK", "GellmannOff",      true,       null,                   null),
            new ConvoSegment(GN,    "FACE", null,               true,       null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1207",               "Why don’t you try to dispatch this big fella for me?"),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // T-shirt Cannon
        ConvoSegment[] NEW_TShirtGun_segmentArray = new ConvoSegment[] {
            new ConvoSegment(GN,    "TALK", "talkstrain",       true,       "GE1203a",              "HRUHUHGHUHGUHAGHFHG!!!"),
            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 10. Bundles 9, 10 and 11 each hold one grunt line and chain in a cycle through
        // their next links: 9 to 10, 10 to 11, and 11 back to 9. Plain requests inside this group
        // keep rotating through the three grunts.
        ConvoSegment[] NEW_ACBCrystalGun_segmentArray = new ConvoSegment[] {
            new ConvoSegment(GN,    "TALK", "talkstrain",       true,       "GE1203b",              "HMURGMURGMURGLE!!!"),
            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 11, whose next link returns to 9 and closes the three-grunt cycle.
        ConvoSegment[] NEW_FlugPuggleGun_segmentArray = new ConvoSegment[] {
            new ConvoSegment(GN,    "TALK", "talkstrain",       true,       "GE1203c",              "HURFDERFDERFDERF!!!"),
            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 12, the target Update forces when TASKusedNet becomes set. Its TASK row carries
        // that same TASKusedNet index, and Start destroys the object whenever the flag is already
        // set. Its next link is 13.
        ConvoSegment[] NEW_nogluonsleft_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "WALK", "walk",             true,       "340",                  null),
            new ConvoSegment(SC,    "WALK", "walk",             true,       "340",                  null),
            new ConvoSegment(GN,    "WAIT", null,               false,      null,                   null),
            new ConvoSegment(GN,    "WAIT", null,               false,      null,                   null),

            new ConvoSegment(SC,    "FACE", "right",            false,      null,                   null),
            new ConvoSegment(GN,    "FACE", "right",            false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1208",               "Solid, Protective, Mobile. I like the way you think."),
            new ConvoSegment(SC,    "TALK", "talkaction",       true,       "SC1204",               "Ha, and thinking is one of my least developed qualities. "),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1209",               "Is that a fact?"),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1210",               "Listen, why don’t you take the rest of this section?"),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1211",               "Mostly gluons left around here anyhow. Basically harmless."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1211b",              "Heh, unless you're a quark."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1212",               "Deeee-smissed!"),

            new ConvoSegment(GN,    "ANIM", "salute",           true,       null,                   null),
            new ConvoSegment(GN,    "FACE", "right",            false,      null,                   null),

            new ConvoSegment(null,  "TASK", globals.TASKusedNet.ToString(),   true,   null,   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 13, a single dismissal line whose next link is 13, so further plain requests
        // repeat it. Bundles 12 and 17 also link here.
        ConvoSegment[] NEW_PhysXOnly_segmentArray = new ConvoSegment[] {
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1212",               "Deeee-smissed!"),
            new ConvoSegment(GN,    "ANIM", "salute",           true,       null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 14, where Start resumes when TASKplayedOnceBefore is set. It offers choices {16,
        // 15}, the yes and no replies, and its next link is 8.
        ConvoSegment[] NEW_generalchatter_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "SPOT", null,               true,       null,                   null),

            new ConvoSegment(GN,    "TALK", "talkgrunt",        false,      "GE1301",               "HRRRHRHRHR! HHRHRMMMMGHHG!! HHUHRHURHR!!!"),

            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1301",               "Hey there, Gellmann! "),

            new ConvoSegment(GN,    "ANIM", "straintof",        false,      null,                   null),
            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktoscared",     false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1302",               "HRRRM! How many times... It’s Zweig, for Higgs sake!"),

            new ConvoSegment(SC,    "ANIM", "scaredtotalk",     false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1303",               "Cornflower, remember?"),
            new ConvoSegment(SC,    "ANIM", "talktonervous",    false,      null,                   null),

            new ConvoSegment(SC,    "TALK", "talknervous",      true,       "SC1302",               "Oh, right. Cornflower. Sorry."),

            new ConvoSegment(SC,    "ANIM", "nervoustotalk",    false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1303",               "Need a hand with the heavy lifting again?"),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1304",               "Fall in, soldier. You remember how?"),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 15 (GE_SECONDYES). It has no choices ({-1}) and its next link is 8.
        ConvoSegment[] NEW_second_yes_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1304",               "Yep."),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1305",               "As you were, then. Higgsspeed!"),
            new ConvoSegment(GN,    "ANIM", "salute",           true,       null,                   null),
            new ConvoSegment(GN,    "FACE", null,               true,       null,                   null),
            new ConvoSegment(GN,    "ANIM", "ftostrain",        true,       null,                   null),
            new ConvoSegment(GN,    "ANIM", "talkgrunt",        true,       null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 16 (GE_SECONDNO). Its choices {7, 6, 5, 4} lead back into the first-visit
        // question branches, but any branch already marked done in convoDone is left out of the
        // list.
        ConvoSegment[] NEW_second_no_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1305",               "Not really."),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1306",               "What do you need to know?"),
            
            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 17. It ends with a GN WALK row carrying "-1024", and its next link is 13.
        ConvoSegment[] NEW_leaving_segmentArray = new ConvoSegment[] {
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1307",               "That’s one less Boson to worry about."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1308",               "I’m off to the Lepton Jungle. Or the coffee machine, if it’s on the way.  "),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1309",               "As you were!"),

            new ConvoSegment(GN,    "ANIM", "salute",           true,       null,                   null),
            new ConvoSegment(GN,    "WALK", "walk",             true,       "-1024",                null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 18, where Start resumes when TASKplayedTwiceBefore is set. It offers {20, 19},
        // the two name guesses labelled GE_ZWEIG and GE_GELLMANN.
        ConvoSegment[] NEW_gellmann_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "WALK", "walk",             true,       "340",                  null),
            new ConvoSegment(SC,    "WALK", "walk",             true,       "340",                  null),
            new ConvoSegment(GN,    "WAIT", null,               false,      null,                   null),
            new ConvoSegment(SC,    "FACE", "right",            false,      null,                   null),
            new ConvoSegment(SC,    "SPOT", null,               true,       null,                   null),

            new ConvoSegment(GN,    "TALK", "talkgrunt",        true,       "GE1310",               "HRRRHRHRHR! HMMMMRRURH!"),

            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1306",               "Hey there, uh..."),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 19, labelled GE_GELLMANN in the table. It ends on the same heavy-lifting exchange
        // as bundle 14 and offers the same {16, 15} reply choices.
        ConvoSegment[] NEW_zweig_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        false,      "SC1307",               "...Gellmann?"),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      true,       null,                   null),

            new ConvoSegment(GN,    "ANIM", "straintof",        false,      null,                   null),
            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktoscared",     false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1311",               "Oh, for Higgs sake! IT’S! ZWEEEEEIG-GUH!"),
            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1312",               "Do I look flippin' CORNFLOWER to you?"),

            new ConvoSegment(SC,    "ANIM", "scaredtotalk",     false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        true,       "SC1308",               "No, sorry, you’re right. You’re totally azure, should have seen it."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1313",               "Sheesh. Cornflower. As if."),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1309",               "Won’t happen again."),

            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1303",               "Need a hand with the heavy lifting again?"),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1304",               "Fall in, soldier. You remember how?"),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 20, labelled GE_ZWEIG. Like bundle 19, it finishes with the heavy-lifting
        // exchange and the {16, 15} choices.
        ConvoSegment[] NEW_zweigpart2_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        true,       "SC1311",               "...Zweig?"),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      false,      null,                   null),

            new ConvoSegment(GN,    "ANIM", "straintof",        false,      null,                   null),
            new ConvoSegment(GN,    "FACE", null,               false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktoscared",     false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1314",               "Oh, for Higgs sake! GELLMANNNNN-NUH!"),

            new ConvoSegment(SC,    "ANIM", "scaredtotalk",     false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        true,       "SC1312",               "Aw man, look, sorry..."),

            new ConvoSegment(GN,    "ANIM", "ftoside",          false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkside",         false,      "GE1315",               "Nah, just messin’ with yuh. It’s Zweig."),
            new ConvoSegment(GN,    "ANIM", "sidetof",          false,      null,                   null),

            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1313",               "Ahhh, thought there was a distinct azureness about you."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1316",               "You remembered!"),
            new ConvoSegment(SC,    "TALK", "talk",             true,       "SC1303",               "Need a hand with the heavy lifting again?"),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1304",               "Fall in, soldier. You remember how?"),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // Bundle 21, forced by the grenade field. Its choice list is {-1}, so no options follow,
        // and its next link is 8.
        ConvoSegment[] NEW_grenade_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "FACE", "right",            false,      null,                   null),
            new ConvoSegment(GN,    "ANIM", "straintof",        false,      null,                   null),
            new ConvoSegment(GN,    "FACE", "right",            false,      null,                   null),
            new ConvoSegment(GN,    "TALK", "talkangry",        false,      "GE1616b",              "HEY! What the...?!"),

            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        true,       "SC1312",               "Aw man, look, sorry..."),

            new ConvoSegment(GN,    "ANIM", "ftoside",          false,      null,                   null),
            new ConvoSegment(GN,    "FACE", "left",             true,       null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null)
        };

        // Bundle 24, the last entry and convoSkipIndex. It is nothing but a DONE row. Update
        // treats a request for it specially: it copies the current choices into bundle 23 and
        // clears convoDone. It offers {22, 23}, the skip yes and no options.
        ConvoSegment[] NEW_zero_segmentArray = new ConvoSegment[] {
            new ConvoSegment(null,  "DONE", null,               true,       null,                   null)
        };

        // Bundle 23 (GE_SKIPNO), one line and then DONE. Its choice list is replaced at run time
        // by the choices of whichever bundle was current when bundle 24 was requested.
        ConvoSegment[] NEW_joinin_segmentArray = new ConvoSegment[] {
            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        true,       "SC5630",               "Right, where were we?"),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      true,       null,                   null),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null)
        };
        
        // Bundle 22 (GE_SKIPYES) and convoSkipTwiceIndex. It sets the TASKspokenToGellmann task
        // row near its start, then condenses the rogues briefing. Its choices {7, 6, 5} lead into
        // the question branches.
        ConvoSegment[] NEW_skipyes_segmentArray = new ConvoSegment[] {
            new ConvoSegment(null,  "HACK", "CantSkip",         true,       null,                   null),
            new ConvoSegment(null,  "TASK", globals.TASKspokenToGellmann.ToString(),    true,   null,   null),

            new ConvoSegment(SC,    "WALK", "walk",             false,      "340",                  null),
            new ConvoSegment(SC,    "TALK", "talksad",          true,       "SC0902",               "Look, I'd kinda like to get on with things if it's all the same to you."),
            new ConvoSegment(GN,    "FACE", "right",            false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktoscared",     false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE3603",               "YOU DON’T GET IT DO YOU?!"),
            new ConvoSegment(GN,    "ANIM", "angryloop",        false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1104",               "You see those numbers behind you?"),

            new ConvoSegment(SC,    "ANIM", "scaredtotalk",     true,       null,                   null),
            new ConvoSegment(null,  "SPOT", "350",              true,       "350",                  null),
            new ConvoSegment(SC,    "ANIM", "scaredtotalk",     true,       null,                   null),
            new ConvoSegment(GN,    "ANIM", "point",            false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talktonervous",    false,      null,                   null),
            new ConvoSegment(SC,    "ANIM", "talkfacenervous",  false,      null,                   null),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1105",               "That’s how many nasties are still loose out there."),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1106",               "If you see one of them, you take them out any way you can, you hear me?"),
            new ConvoSegment(SC,    "ANIM", "nervoustotalk",    true,       null,                   null),
            
            new ConvoSegment(null,  "SPOT", null,               true,       null,                   null),

            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1107",               "Once they're out, you send them back to their respective enclosures."),
            new ConvoSegment(GN,    "TALK", "talkangry",        true,       "GE1109",               "Now get to work."),
            new ConvoSegment(SC,    "ANIM", "talktosplay",      false,      null,                   null),
            new ConvoSegment(SC,    "TALK", "talksplay",        false,      "SC4712",               "I... okay?"),
            new ConvoSegment(SC,    "ANIM", "splaytotalk",      true,       null,                   null),

            new ConvoSegment(GN,    "FACE", null,               true,       null,                   null),
            new ConvoSegment(GN,    "TALK", "talk",             true,       "GE1207",               "Why don’t you try to dispatch this big fella for me?"),

            new ConvoSegment(null,  "DONE", null,               true,       null,                   null),
        };

        // ConvoBundles
        convoBundles = new ConvoBundle[] {
            new ConvoBundle("NEW",              NEW_segmentArray,                   new int[] { 3, 2, 1 },      0),
            new ConvoBundle("GE_FINGERS",       NEW_fingers_segmentArray,           new int[] { 3, 2, 1 },      0),
            new ConvoBundle("GE_INTRODUCE",     NEW_introduce_segmentArray,         new int[] { 3, 2, 1 },      0),
            new ConvoBundle("GE_SITUATION",     NEW_situation_segmentArray,         new int[] { 4 },            4),
            new ConvoBundle("GE_ROGUES",        NEW_rogues_segmentArray,            new int[] { 7, 6, 5 },      4),
            new ConvoBundle("GE_TAKETHEMOUT",   NEW_takethemout_segmentArray,       new int[] { 7, 6, 5 },      4),
            new ConvoBundle("GE_SENDTHEMBACK",  NEW_sendthemback_segmentArray,      new int[] { 7, 6, 5 },      4),
            new ConvoBundle("GE_LETSGO",        NEW_letsgo_segmentArray,            new int[] { -1 },           8),
            new ConvoBundle("NEW",              NEW_secondyes_segmentArray,         new int[] { -1 },           8),

            new ConvoBundle("NEW",              NEW_TShirtGun_segmentArray,          new int[] { -1 },          10),
            new ConvoBundle("NEW",              NEW_ACBCrystalGun_segmentArray,     new int[] { -1 },           11),
            new ConvoBundle("NEW",              NEW_FlugPuggleGun_segmentArray,      new int[] { -1 },           9),

            new ConvoBundle("NEW",              NEW_nogluonsleft_segmentArray,      new int[] { -1 },           13),
            new ConvoBundle("NEW",              NEW_PhysXOnly_segmentArray,         new int[] { -1 },            13), 
            new ConvoBundle("NEW",              NEW_generalchatter_segmentArray,    new int[] { 16, 15 },       8),
            new ConvoBundle("GE_SECONDYES",     NEW_second_yes_segmentArray,        new int[] { -1 },           8),
            new ConvoBundle("GE_SECONDNO",      NEW_second_no_segmentArray,         new int[] { 7, 6, 5, 4 },   8),
            new ConvoBundle("NEW",              NEW_leaving_segmentArray,           new int[] { -1 },            13),
            new ConvoBundle("NEW",              NEW_gellmann_segmentArray,          new int[] { 20, 19 },       8),
            new ConvoBundle("GE_GELLMANN",      NEW_zweig_segmentArray,             new int[] { 16, 15 },       8),
            new ConvoBundle("GE_ZWEIG",         NEW_zweigpart2_segmentArray,        new int[] { 16, 15 },       8),
            new ConvoBundle("GRENADE",          NEW_grenade_segmentArray,           new int[] { -1 },           8),
            new ConvoBundle("GE_SKIPYES",       NEW_skipyes_segmentArray,           new int[] { 7, 6, 5 },      8),
            new ConvoBundle("GE_SKIPNO",        NEW_joinin_segmentArray,            new int[] { 22, 23 },       8),
            new ConvoBundle("NEW",              NEW_zero_segmentArray,              new int[] { 22, 23 },       8),
        };

        // With 25 bundles this is 24, the DONE-only entry. Update may later set it to -1 while the
        // flow is inside bundles 6 to 13.
        myHandler.convoSkipIndex = convoBundles.Length - 1;
        // With 25 bundles this is 22, GE_SKIPYES. The last three indices, 22 to 24, are the same
        // range Update treats as skipping, so the skip bundles must stay at the end of the table.
        myHandler.convoSkipTwiceIndex = convoBundles.Length - 3;

        // Sized from the finished table, with every entry starting false, so each conversation is
        // offerable as a choice until it has been played once.
        convoDone = new bool[convoBundles.Length];
        // Set from the finished table, so it is 25 with the current bundles.
        convoMax = convoBundles.Length;

        // Forces the "nothing started" state whatever value the Inspector held, so the first plain
        // request goes through convoReturn or bundle 0.
        convoIndex = -1;

        // A player who already used the net never meets this character again. The object is
        // destroyed before any resume point is chosen.
        if(globals.taskArray[globals.TASKusedNet]) {
            // Unity carries out Destroy at the end of the current frame. Until then the fields set
            // above remain on the component.
            Destroy(gameObject);
        }
        else {
            // The three flag checks run in order and each later one overwrites convoReturn. For
            // example, with spokenToGellmann and playedOnceBefore both set, convoReturn ends as 14
            // while tapToTalk stays true from this first block.
            if(globals.taskArray[globals.TASKspokenToGellmann]) {
                // The resume point is bundle 8, whose next link is 8, so this visit replays the
                // second-yes briefing instead of starting at bundle 0.
                convoReturn = 8;
                myHandler.tapToTalk = true;
            }

            // A returning player starts at bundle 14, and scRange drops from 768 to 350.
            if(globals.taskArray[globals.TASKplayedOnceBefore]) {
                myHandler.scRange = 350.0f;
                convoReturn = 14;
            }

            // Checked last, so it wins over both earlier flags. A player marked as having played
            // twice always starts at bundle 18.
            if(globals.taskArray[globals.TASKplayedTwiceBefore]) {
                myHandler.scRange = 350.0f;
                convoReturn = 18;
            }
        }
    }

    /// <summary>
    /// Runs the conversation state machine once per frame. First it handles the skip window, then
    /// the two forced jumps, then either an indexed request or a plain next request, and finally a
    /// choice request. The forced jumps write requestNextConvoIndex before the request block reads
    /// it, so a jump is served in the same frame it is triggered.
    /// </summary>
    void Update ( ) {
        // If New wasn't skipped or started with Gellmann skip disable skipping after that  IE: Index > 5 [Start at 6] && Index < 14 [Disable at 14]
        if(convoIndex > 5 && convoIndex < 14) {
            // Only Start sets convoSkipIndex back to a bundle index. Once convoIndex enters 6 to
            // 13, it stays -1 for the rest of this object's life.
            myHandler.convoSkipIndex = -1;
        }

        // If used the Stasis Net force flug jump
        if(globals.taskArray[globals.TASKusedNet] && !usedNet) {
            // Bundle 12 is the nogluonsleft scene. Because it lies inside 6 to 13, convoSkipIndex
            // is also cleared on the following frame.
            convoIndex = 12;
            myHandler.requestNextConvoIndex = 12;
            // Latches so this block fires once, even though the global flag stays true.
            usedNet = true;
            // Both handler skip flags are raised together, so the handler treats this forced jump
            // as past both skip prompts.
            myHandler.skipped = true;
            myHandler.skippedTwice = true;
        }

        // If used the Zweig Grenade
        if(grenade) {
            // Bundle 21 is the grenade reaction. It lies outside 6 to 13 and below 22, so the jump
            // neither clears convoSkipIndex nor counts as skipping.
            convoIndex = 21;
            myHandler.requestNextConvoIndex = 21;
            // Cleared at once so the jump happens once for each time the flag is set.
            grenade = false;
            myHandler.tapToTalk = false;
            // Widened from the 768 default, or from 350 for returning players, while the grenade
            // reaction plays.
            myHandler.scRange = 1024.0f;
        }
        
        // If we want a specific conversation by index
        if(myHandler.requestNextConvoIndex != -1) {

            // If the request index is the last one in the convoBundles array the answer was the last third option, so we set the last index choice to be what was previous
            // Note the last index in the list is never actually used and is just a holder for the previous index's choice
            if(myHandler.requestNextConvoIndex == convoBundles.Length - 1) {
                // Bundle 23, the "join back in" reply, takes over the choice list of the
                // conversation that was current when the skip was requested. For example, if
                // convoIndex is 4 (choices {7, 6, 5}) and 24 is requested, bundle 23 will later
                // offer 7, 6 and 5.
                convoBundles[convoBundles.Length - 2].choice = convoBundles[convoIndex].choice;

                // Every bundle becomes offerable again, so branches the player already heard show
                // up again in the restored choices.
                for(int i = 0; i < convoBundles.Length; i++) {
                    convoDone[i] = false;
                }
            }

            // Requests for one of the last three bundles count as skipping
            if(myHandler.requestNextConvoIndex >= convoBundles.Length - 3) {
                // Requests for 22, 23 or 24, for example 22 with the current 25-bundle table, set
                // the handler's skipping flag. Any lower index clears it, so the flag always
                // describes the latest indexed request.
                myHandler.skipping = true;
            }
            else {
                myHandler.skipping = false;
            }

            // If convoIndex is wrong
            if(convoIndex >= convoBundles.Length) {
                Debug.Log("Invalid Conversation");
            }
            else {
                // The requested bundle becomes current. Everything below reads this index.
                convoIndex = myHandler.requestNextConvoIndex;
            }
            
            // The handler receives the bundle's segment array and its length together, and replays
            // segments from that array.
            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;

            // Marking the bundle done keeps it out of every later choice list until convoDone is
            // cleared.
            convoDone[convoIndex] = true;
        }
        else if(myHandler.requestNextConvo) {
            // If convoIndex is -1 [Starting Conversation] we start at 0, otherwise we get the next conversation
            if(convoReturn != -1) {
                // The one-shot resume point from Start takes priority over both the first-start
                // case and the next link. Resetting it to -1 makes later plain requests follow the
                // next links again.
                convoIndex = convoReturn;
                convoReturn = -1;
            }
            else if(convoIndex == -1) {
                // The very first plain conversation, when no resume point was set.
                convoIndex = 0;
            }
            else {
                // Follows the current bundle's next link. For example, from bundle 7 the next is
                // 8, and from 8 the next is 8 again, so the same briefing repeats.
                convoIndex = convoBundles[convoIndex].next;
            }

            // If we reached the beginning without skipping the no-skip achievement stays possible
            if(convoIndex == 0) {
                // Any plain request that lands on bundle 0 sets this. Bundles 1 and 2 link back to
                // 0, so returning from either of them sets it again.
                myHandler.noSkipAchievement = true;
            }

            // The same handover as in the indexed branch: the segment array and its length go to
            // the handler together.
            myHandler.convo = convoBundles[convoIndex].segmentArray;
            myHandler.convoLength = myHandler.convo.Length;

            // Cleared only here, so each plain request advances the conversation by exactly one
            // bundle.
            myHandler.requestNextConvo = false;

            // Marking the bundle done keeps it out of later choice lists, just as for indexed
            // requests.
            convoDone[convoIndex] = true;
        }

        // If a conversation wants choices after it's done it requests them, we set them up
        if(myHandler.requestNextChoices) {
            // A null list and a list starting with -1 both produce the same "no choices" signal
            // below.
            if(convoBundles[convoIndex].choice != null) {
                // In the table, -1 appears only as the single entry of a no-choice list, so
                // checking the first element is enough.
                if(convoBundles[convoIndex].choice[0] != -1) {
                    // Both arrays are sized to the full choice list even when some targets are
                    // already done. Skipped slots keep their defaults: null text and index 0.
                    myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
                    myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];

                    // Worked case: at bundle 0 with choices {3, 2, 1}, after bundle 1 has played,
                    // the loop fills slot 0 with GE_SITUATION/3 and slot 1 with GE_INTRODUCE/2,
                    // and leaves slot 2 as null/0.
                    for(int o = 0; o < convoBundles[convoIndex].choice.Length; o++) {
                        // The done check looks at the target bundle, not the current one, so only
                        // conversations the player has not heard are filled in.
                        if(!convoDone[convoBundles[convoIndex].choice[o]]) {
                            // The option text comes from the target bundle's question label. None
                            // of the bundles labelled "NEW" appears in any choice list.
                            myHandler.nextChoiceText[o] = convoBundles[convoBundles[convoIndex].choice[o]].question;
                            // Each index sits in the same slot as its text, so the handler can
                            // pair text and index by position.
                            myHandler.nextChoiceIndex[o] = convoBundles[convoIndex].choice[o];
                        }
                    }
                }
                else {
                    // A single -1 with null text is the "no choices" signal, used here for lists
                    // such as bundle 7's {-1}.
                    myHandler.nextChoiceIndex = new int[] { -1 };
                    myHandler.nextChoiceText = null;
                }
            }
            else {
                // The same signal for a bundle with no choice list at all.
                myHandler.nextChoiceIndex = new int[] { -1 };
                myHandler.nextChoiceText = null;
            }

            // Cleared so the choice list is built once per request; convoDone changes after this
            // point do not reach the handler until it asks again.
            myHandler.requestNextChoices = false;
        }

    }
}
