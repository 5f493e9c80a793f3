/*
 * Runs one door-guard character's dialogue by building a fixed table of conversation bundles in
 * Start and handing them, one at a time, to the ConvoHandler on the same GameObject. Start sets up
 * the handler's prefixes, animation names and tint, builds the table, then reads progress flags in
 * globals.taskArray to choose a one-shot starting bundle, the skip targets and the character's
 * position. Each frame, Update answers three kinds of handler request: load a specific bundle,
 * advance to the next bundle, or build the choice menu for the current bundle. convoIndex,
 * convoReturn and convoDone hold the shared state between those requests, and Start must have run
 * before Update reads them.
 */
using UnityEngine;

/// <summary>
/// Needs a ConvoHandler and a tk2dAnimatedSprite on the same GameObject, because Start fetches both
/// with GetComponent and writes to them at once. The class holds no dialogue logic of its own
/// beyond choosing which bundle the handler plays next and which choices it offers.
/// </summary>
public class GellmannNucleus : MonoBehaviour {
	
	/* Variables:
	 * myAnim - Animation Sprite
	 * myHandler - ConvoHandler
	 * convoBundles - Array for Bundles of ConvoSegments, Questions, Choices, and Next Index
	 * convoIndex - What convo in convoBundles gets played next (Bundle Convo, Index of ConvoSegment in Bundle)
	 * convoMax - Max amount of Conversations Bundled up (Array Length) 
	 * convoReturn - What convo in convoBundles gets played next when set, -1 when unused (Convo)
	 * convoDone - Array for the ever checking availability of certain convos/choices (Convo)
	 */

    public tk2dAnimatedSprite myAnim;
    /// <summary>
    /// Set only in Start. Every exchange with the handler goes through its public fields: convo and
    /// convoLength carry segments out, requestNextConvo, requestNextConvoIndex and
    /// requestNextChoices come back in, and nextChoiceText and nextChoiceIndex carry the menu out.
    /// </summary>
    private ConvoHandler myHandler;
    /// <summary>
    /// convoIndex of -1 means no bundle has been loaded yet; on the first advance Update turns it
    /// into 0 unless a convoReturn is pending. convoReturn of -1 means no override; any other value
    /// is used once, on the next advance, and then set back to -1.
    /// </summary>
    public int convoIndex = -1, convoReturn = -1;
    /// <summary>
    /// The position of a bundle in this array is its id everywhere: in choice lists, next values,
    /// convoReturn, the skip indices and the literal numbers in Update (4, 5, 18, 29, 34, 35, 36,
    /// 53). Reordering or inserting entries changes what all of these point at.
    /// </summary>
    public ConvoBundle[] convoBundles;
    /// <summary>
    /// Runs parallel to convoBundles and is sized in Start. A true entry hides that bundle from
    /// every choice menu built in Update; only the explicit-index load path sets entries to true,
    /// and the skip prompt clears them all.
    /// </summary>
    public bool[] convoDone;
    public int convoMax;
	bool spokenToZweigEnd = false;
	bool clearedBosons = false;
	
	
	
    // Use this for initialization
    void Start() {

        // Every line below writes into this handler, so a ConvoHandler must sit on the same
        // GameObject; GetComponent returns null when none is present, and the next line would then
        // throw. Start fills in the handler's configuration first, then the bundle table, then the
        // progress-based starting point, and Update relies on all three being in place before the
        // handler makes its first request.
        myHandler = gameObject.GetComponent<ConvoHandler>();

        // The gn prefix built further down repeats this same text, so segments tagged gn carry the
        // handler's own prefix, while sc segments carry the other speaker's prefix.
        myHandler.prefix = "gellmann_";
        myHandler.soundFolder = "gellmann";
        // Current, next and reset state all start on the front pose "f", which is also the first
        // name in myAnimations, so the handler begins on one known pose whichever of the three it
        // reads first.
        myHandler.currentState = "f";
        myHandler.nextState = "f";
        myHandler.resetState = "f";

        // idles is set to 1 while myIdles below lists three names; these are separate fields, so
        // changing the list does not change this count and the reverse holds too.
        myHandler.idles = 1;

        // Unity Color channels run from 0 to 1, so this is red 0.8, green 0.95, blue 1 and full
        // alpha, a pale blue tint.
        myHandler.myColor = new Color(0.8f, 0.95f, 1, 1);
        myHandler.setupBobAndWeave(false);
        // The segments in the table also name clips that appear in none of these lists, such as
        // ftoside, sidetof, salute, talkangry and point, so these lists do not cover everything
        // the segments request.
        myHandler.myAnimations = new string[]{
            "f",
            "tusk",
            "strain",
            "grunt",
            "relaxed_f",
            "relaxed_side",
            "relaxed_sideblink"
        };

        myHandler.myIdles = new string[]
        {
             "idle1",
             "relaxed_idle1",
             "relaxed_sideblink"
        };

        myHandler.myTalks = new string[]
        {
             "talk",
             "talkgrunt",
             "relaxed_talk",
             "relaxed_talkside"
        };

        myHandler.myTransitions = new string[]
        {
             "relaxed_ftoside",
             "relaxed_sidetof"
        };
		
        myHandler.turnAnimation = "turn";

        // myAnim is public, but it is overwritten here from the sprite component, so any value set
        // in the Inspector is replaced. The handler then holds the same sprite reference, and the
        // FlipX call in the fallback branch of the progress chain acts on this same object.
        myAnim = GetComponent<tk2dAnimatedSprite>();
        myHandler.myAnim = myAnim;
        myHandler.scRange = 350;
		
		// These are passed as the first ConvoSegment argument: gn marks this character's lines and
		// moves, sc the other speaker's. Segments such as HACK, TASK, DONE and some WAIT use null
		// instead.
		string gn= "gellmann_", sc = "sc_r_";
		
		// Reached on the very first advance, when convoIndex is still -1 and no convoReturn is
		// pending, so a new play-through starts here. The WALK, SPOT and FACE segments place the
		// sc speaker before the first line. Like every array in this table it ends with a DONE
		// segment. The trailing number on each array names the convoBundles slot or slots that use
		// it, so it has to change whenever bundles move.
		ConvoSegment[] nuclDoor1 = { // 0

            new ConvoSegment(sc, "WALK", "walk", false, "300"),   //(colourPrefix, action, state, pass, var) 
            new ConvoSegment(sc, "SPOT"),
            new ConvoSegment(sc, "FACE", "right"),
			
            new ConvoSegment(sc, "TALK", "talk", true, "SC1501", "Hey there, Gellmann! How’d you get here so fast?"),
            new ConvoSegment(gn, "FACE", "left"),
            new ConvoSegment(sc, "ANIM", "talktoscared"),
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE1501", "Oh for the love of... I’m ZWEIG! Why can’t anyone get that right?"),
            new ConvoSegment(sc, "ANIM", "scaredtotalk"),
            new ConvoSegment(sc, "ANIM", "talkfaceeww"),
            new ConvoSegment(gn, "ANIM", "ftoside"),
			
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1502", "It’s real simple: He’s CORNFLOWER, I’m AZURE! That’s not hard, is it?"),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC1502", "Sorry, I'm new here. I’ll know for next time."),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(sc, "ANIM", "talkfaceeww"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1503", "See that you do."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(null, "DONE")
        };

        // Used by slot 50, which is listed in the choice arrays of slots 0, 1 and 50 itself. Once
        // it is picked, convoDone[50] becomes true, so menus built from 0, 1 or 50 stop offering
        // it and leave 2 and 1.
        ConvoSegment[] nuclDoor2 = { // 50
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", true, "SC2808", "You and Gellmann look a lot alike."),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),
			
            new ConvoSegment(sc, "TALK", "talk", true, "SC2809", "Is there some easy way to tell you apart?"),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC2810", "I mean, besides the really obvious cornflower/azure thing."),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2722", "Well, one of us always tells the truth..."),
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", true, "SC2811", "Uh huh..."),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),
			
            new ConvoSegment(sc, "ANIM", "talkfaceeww"),
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE2723", "And the other one gets REALLY ANGRY when you forget his name."),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(sc, "ANIM", "talktonervous"),
            new ConvoSegment(sc, "TALK", "talkfacenervous", false, "SC2812", "Ah."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
            new ConvoSegment(sc, "ANIM", "nervoustotalk", true), 
			
            new ConvoSegment(null, "DONE")
        };

        // Its bundle carries the same choice list {2,1,50} as the opening bundle, so the
        // introduction and the lookalike talk can be taken in either order before moving on to the
        // Nucleus question.
        ConvoSegment[] nuclDoor3 = { // 1
            new ConvoSegment(sc, "TALK", "talk", true, "SC1503", "I was told to report to the Nucleus. Is this the Nucleus?"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1505", "Negative sir. It’s the door to the Nucleus."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "TALK", "talkfaceaw", true, "SC1504", "Sigh."),
            new ConvoSegment(sc, "TALK", "talksad", true, "SC1505", "To rephrase the question: If I were to go through that door, would I be at the Nucleus?"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1506", "Negative."),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1507", "You would be in the hallway that leads to the Nucleus."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC1506", "You’re messing with me, aren’t you?"),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1508", "Just pedantically logical, sir."),
			
            new ConvoSegment(gn, "ANIM", "salute", true),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Its bundle offers only slot 3, so picking this question always leads into the Strange
		// Quark talk. It opens with a CantSkip HACK segment, as several later arrays do.
		ConvoSegment[] nuclDoor4 = { // 2
            new ConvoSegment(null, "HACK", "CantSkip", true),
			
            new ConvoSegment(sc, "TALK", "talk", true, "SC1507", "What is the Nucleus, exactly?"),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1509", "The Nucleus serves two purposes:"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1510", "One: The Nucleus is the central command area of the Particle Zoo. Everything in the Zoo is controlled from there."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1511", "Two: The Nucleus houses the most dangerous particle ever discovered..."),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1512", "The Strange Quark."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(null, "DONE")
        };

        // The same voice keys, GE1513 through GE1601, are played again by nuclSecondNucleus, so
        // any change to the text here should be made in both arrays.
        ConvoSegment[] nuclStrangeQuark1 = { // 3
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC1508", "Ha ha! Oh please... How could one of these little quarks possibly be dangerous?"),
			
            new ConvoSegment(sc, "FACE", "right", true),
			
            new ConvoSegment(sc, "ANIM", "talktocoo"),
            new ConvoSegment(sc, "TALK", "talkcoo", false, "SC1509", "Dangerously adorable, maybe."),
            new ConvoSegment(sc, "ANIM", "coo"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1513", "If the Strange Quark escaped and came in contact with anything,"),
			
            new ConvoSegment(sc, "ANIM", "coototalk"),
            new ConvoSegment(sc, "ANIM", "talkfaceaw"),
			
            new ConvoSegment(gn, "TALK", "talkside", true, "GE1514", "...it would kick off a catastrophic chain reaction that would convert all existing matter into strange matter..."),
			
            new ConvoSegment(sc, "FACE", "right"),
            new ConvoSegment(sc, "ANIM", "talkfaceaw"),
			
            new ConvoSegment(gn, "TALK", "talkside", true, "GE1515", "...and life as we know it would be swallowed up in its all-consuming wake of goo!"),
			
            new ConvoSegment(sc, "TALK", "talkfaceeww", false, "SC1510", "Yikes."),
            new ConvoSegment(sc, "ANIM", "talkfaceaw"),
			
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1601", "So they tell me. I just guard the door."),
			
            new ConvoSegment(null, "DONE")
        };

        // Its bundle starts with the choices {5,4}. Update replaces that with {6,4} once bundle 5
        // has been loaded, so a later visit to this bundle can offer the Charm talk.
        ConvoSegment[] nuclLetMeIn = { // 4
			new ConvoSegment(sc, "ANIM", "talktoangry"),
            new ConvoSegment(sc, "TALK", "talkangry", true, "SC1601", "I need you to let me through this door."),
            new ConvoSegment(sc, "ANIM", "angrytotalk", true),
            new ConvoSegment(sc, "ANIM", "talkfacescowl", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1602", "I’m afraid that’s just not gonna happen. "),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC1602", "But... but I’m the expert! The hero! "),
            new ConvoSegment(sc, "ANIM", "splaytotalk"),
            new ConvoSegment(sc, "ANIM", "talkfacescowl"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1603", "No can do."),
			
            new ConvoSegment(sc, "ANIM", "water"),
            new ConvoSegment(sc, "TALK", "talkangry", false, "SC1603", "You summoned me!"),
            new ConvoSegment(sc, "ANIM", "angrytotalk", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1604", "Sorry, can’t help you. Nobody gets in or out."),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC1604", "Why not?"),
			
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC1605", "Do I need to complete some kind of contrived personal favour?"),
			
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC1606", "Get you a waffle cone, or a fake work order, or glue a mustache to my face?"),
			
            new ConvoSegment(sc, "ANIM", "splaytotalk"),
            new ConvoSegment(sc, "ANIM", "talkfacescowl"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1605", "Negative. None of those would be the least bit helpful in this situation. "),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1606", "Not unless these little orange heebies like waffle cones, that is."),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1607", "P.S. They don't. I've tried."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(null, "DONE")
		};
		
        // Loading this bundle triggers the rewrite in Update that changes bundle 4's choices to
        // {6,4}; its own choices are {6,4} as well.
        ConvoSegment[] nuclOrangeGuys = { // 5
            new ConvoSegment(sc, "TALK", "talk", true, "SC1607", "What are these little orange heebies anyway?"),

            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", true, "GE1608", "Haven’t a clue. But they’re keeping me out as much as you.  "),
            new ConvoSegment(gn, "ANIM", "sidetof", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1609", "Can’t get around them. Can’t get through them. Don’t even know what they are."),

            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC1608", "Really? I thought they were just a part of your average everyday run of the mill subatomic security system.  "),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1610", "Nope. I am as baffled as you."),

            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1611", "However, I was never that clever to begin with, which is why I’m guarding a door."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),

            new ConvoSegment(null, "DONE")
        };
		
		// The charm demonstration runs as HACK segments SCCharm, SCCharmAttackSlow and
		// SCCharmGone, placed between the give animations and the reaction lines. The TASK segment
		// near the end names TASKspokenToZweigQuarks; once that flag is set in globals.taskArray
		// and no later flag is, Start's chain makes bundle 10 the first bundle on the next load.
		// The only choice offered afterwards is slot 7.
		ConvoSegment[] nuclCharmLike = { // 6
            new ConvoSegment(null, "HACK", "CantSkip", true),
			
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC1609", "They remind me of something I've seen before..."),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1612", "Yeah, they look sort of like Charm Quarks..."),

            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1613", "...which are pretty rare themselves I might add..."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1614", "...but at the same time, these guys are the least charming quarks I've ever met."),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1615", "They're so uncharming it's like they suck all the charm out of the room."),

            new ConvoSegment(sc, "TALK", "talk", true, "SC1610", "Charm quark? Heh, you must be talking about this guy..."),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(null, "HACK", "SCCharmAttackSlow", true),

            new ConvoSegment(gn, "TALK", "talkside", false, "GE1616", "That’s the guy! See what I mean though? These ones are... hey what the?"),
            new ConvoSegment(gn, "ANIM", "sidetof", true),

            new ConvoSegment(null, "HACK", "SCCharmGone", true),


            new ConvoSegment(sc, "ANIM", "talktoscared"),
            new ConvoSegment(null, "WAIT", "1", true, "1"),
            new ConvoSegment(sc, "ANIM", "scaredtotalk", true),

            new ConvoSegment(sc, "TALK", "talk", true, "SC1611", "Hey what the indeed! Is that normal?"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1617", "That's the first time for me."),
		
            new ConvoSegment(null, "TASK", globals.TASKspokenToZweigQuarks.ToString(), true), // TASK: "Talk to Zweig about the Charm Quarks"

            new ConvoSegment(null, "DONE")
        };
		
		// When this bundle is current, convoIndex falls inside the 7-to-12 range that Update
		// checks, so the skip offer is withdrawn from here on. Its next is 8.
		ConvoSegment[] nuclBucketOfCharm = { // 7
            new ConvoSegment(sc, "TALK", "talk", true, "SC1701", "Alright, so, if either one of us wants to get in here anytime soon, "),
            new ConvoSegment(sc, "TALK", "talkaction", true, "SC1702", "...we’re going to need, like, a bucket of Charm Quarks to counteract... whatever these are."),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1701", "Couldn’t have put it better myself."),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talk", false, "GE1702", "Hey, you know who you should talk to? Burton."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1703", "Burton's way smarter than me, knows moles about the Charm Quark."),

            new ConvoSegment(null, "DONE")
        };
		
		// Its bundle shares the choices {9,8} with bundle 7 and has 9 as its next, so both paths
		// end at the final-thought talk.
		ConvoSegment[] nuclBurton = { // 8
            new ConvoSegment(sc, "TALK", "talk", true, "SC1703", "Where can I find Burton?"),
			
            new ConvoSegment(gn, "FACE", "right", true),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1704", "Usually eats his breakfast and reads the paper over by the LaGloons."),
            new ConvoSegment(gn, "FACE", "right"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1705", "By the way, don’t call him old timer; he hates it."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "TALK", "talk", true, "SC1704", "Got it."),
			
            new ConvoSegment(null, "DONE")
        };
		
        // Its bundle has no choices and a next of 10, so advancing past it enters the post-talk
        // chain 10, 11, 12, 13, which then loops between 12 and 13. The two back-to-back gn idle1
        // animations and the bare WAIT make the silent pause before the reply.
        ConvoSegment[] nuclFinalThought = { // 9
            new ConvoSegment(sc, "ANIM", "talktothink"),

            new ConvoSegment(sc, "TALK", "talkthink", false, "SC1705", "Hold on a tick... I just had a terrifying thought."),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC1706", "So, you’ve said the Nucleus commands everything in the Zoo?"),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1706", "Correct."),
            new ConvoSegment(sc, "ANIM", "talktonervous"),

            new ConvoSegment(sc, "TALK", "talknervous", false, "SC1707", "But the only door to it has been sealed."),
            new ConvoSegment(sc, "ANIM", "nervoustotalk", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1707", "Yup. Nobody can get in."),

            new ConvoSegment(sc, "TALK", "talksad", true, "SC1708", "Not even you, because your way has been blocked by creatures you’ve never seen before."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1708", "Affirmative."),
            new ConvoSegment(sc, "ANIM", "talktoangry"),
            new ConvoSegment(sc, "TALK", "talkangry", false, "SC1709", "You, who works at a Zoo that claims to house every particle in the known universe?"),
            new ConvoSegment(sc, "ANIM", "angrytotalk", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1709", "Right again."),

            new ConvoSegment(sc, "TALK", "talksad", true, "SC1710", "Including one capable of consuming all matter in existence... WHICH YOU KEEP BEHIND THIS SAME DOOR?"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1710", "Also correct."),

            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC1711", "And this doesn’t seem... I don’t know... sinister to you? "),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),

            new ConvoSegment(gn, "ANIM", "idle1", true),

            new ConvoSegment(sc, "ANIM", "talktosplay"), 
            new ConvoSegment(gn, "ANIM", "idle1", true),
            new ConvoSegment(gn, "WAIT"),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1712", "You’d better go find Burton."),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),
            new ConvoSegment(sc, "TALK", "talk", true, "SC1712", "Yeah."),
            new ConvoSegment(gn, "FACE", "right"),

            new ConvoSegment(null, "DONE")
        };
		
		// Sits at slot 54, which is Length-3, the default convoSkipTwiceIndex, so requesting it
		// also sets the handler's skipping flag. It packs the lines of bundles 6 to 8 into one
		// talk and reuses their voice keys, raises the same TASKspokenToZweigQuarks flag as bundle
		// 6, and has 10 as its next, so a skip joins the same post-talk chain.
		ConvoSegment[] nuclSecondYes = // 54
				{
            new ConvoSegment(null, "HACK", "CantSkip", true),
            new ConvoSegment(sc, "FACE", "right"),
            new ConvoSegment(sc, "ANIM", "talktonervous"),
            new ConvoSegment(sc, "TALK", "talknervous", false, "SC1903", "I... should really get going."),
            new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
            new ConvoSegment(sc, "ANIM", "talkfacescowl"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1602", "I’m afraid that’s just not gonna happen. "),
			
            new ConvoSegment(sc, "TALK", "talksad", true, "SC2706", "Really?"),
            new ConvoSegment(sc, "ANIM", "talkfacescowl"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1603b", "Not until we've talked about these little orange heebies, that is."),
			
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC1607", "What are these little orange heebies anyway?"),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1612", "Yeah, they look sort of like Charm Quarks..."),

            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1614", "...but at the same time, these guys are the least charming quarks I've ever met."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),

           new ConvoSegment(sc, "TALK", "talk", true, "SC1610", "Charm quark? Heh, you must be talking about this guy..."),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(null, "HACK", "SCCharmAttackSlow", true),

            new ConvoSegment(gn, "TALK", "talkside", false, "GE1616", "That’s the guy! See what I mean though? These ones are... hey what the?"),
            new ConvoSegment(gn, "ANIM", "sidetof", true),

            new ConvoSegment(null, "HACK", "SCCharmGone", true),


            new ConvoSegment(sc, "ANIM", "talktoscared"),
            new ConvoSegment(null, "WAIT", "1", true, "1"),
            new ConvoSegment(sc, "ANIM", "scaredtotalk", true),

            new ConvoSegment(sc, "TALK", "talk", true, "SC1611", "Hey what the indeed! Is that normal?"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1617", "That's the first time for me."),

            new ConvoSegment(sc, "TALK", "talk", true, "SC1701", "Alright, so, if either one of us wants to get in here anytime soon, "),
            new ConvoSegment(sc, "TALK", "talkaction", true, "SC1702", "...we’re going to need, like, a bucket of Charm Quarks to counteract... whatever these are."),

            new ConvoSegment(gn, "TALK", "talk", false, "GE1702", "Hey, you know who you should talk to? Burton."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1703", "Burton's way smarter than me, knows moles about the Charm Quark."),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1704", "Usually eats his breakfast and reads the paper over by the LaGloons."),
			
            new ConvoSegment(sc, "TALK", "talkaction", true, "SC1115_nevermind", "Let's do this like... never mind."),
			
            new ConvoSegment(null, "TASK", globals.TASKspokenToZweigQuarks.ToString(), true), // TASK: "Talk to Zweig about the Charm Quarks"
            new ConvoSegment(gn, "ANIM", "salute", true),
            new ConvoSegment(gn, "FACE", "right"),

            new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn when TASKspokenToZweigQuarks is the furthest flag set, and as the
		// next of bundles 9, 38, 41, 47 and 54. It leads to 11.
		ConvoSegment[] nuclSecondYesDone = // 10
				{
			new ConvoSegment(gn, "TALK", "talk", true, "GE1713", "Burton’s probably down by the Gluons."),
            new ConvoSegment(gn, "ANIM", "point", true),
            new ConvoSegment(null, "DONE")
        };
		
		// A single line with a point animation. Its next is 12, after which the 12 and 13 pair
		// repeat.
		ConvoSegment[] nuclSecondYesFindBurton = // 11
				{
			new ConvoSegment(gn, "TALK", "talk", true, "GE1714", "Go find Burton, he’ll sort y'out good. "),
            new ConvoSegment(gn, "ANIM", "point", true),
            new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn when TASKspokenToBurton is the furthest flag. With slot 13 it forms
		// a two-bundle loop (12 leads to 13 and 13 leads to 12), so repeated advances alternate
		// between these two lines.
		ConvoSegment[] nuclSecondLookout = // 12
				{
			new ConvoSegment(gn, "TALK", "talk", true, "GE1716", "Keep a lookout for those orange fellers. Never know where they might turn up."),
            new ConvoSegment(null, "DONE")
        };
		
		// The other half of the 12 and 13 loop; bundles 18 and 45 also have 13 as their next.
		ConvoSegment[] nuclSecondGuarding = // 13
				{
			new ConvoSegment(gn, "TALK", "talk", true, "GE1715", "Off you go, I’ll keep thinking... and guarding this door."),
            new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn on a first Gluon visit (TASKcharmGLUany set, no earlier play), where
		// Start also sets both skip indices to 18. It raises TASKspokenToZweigGluons in its second
		// segment. The two WALK "-300" segments, then FACE and SPOT, bring the sc speaker in
		// before the first line. Its bundle offers {18,17,16,15} and has 15 as its next.
		ConvoSegment[] nuclSecondGo = // 14
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(null, "TASK", globals.TASKspokenToZweigGluons.ToString(), true), // TASK: "Talk to Zweig about Gluons"
            new ConvoSegment(gn, "ANIM", "ftostrain"),
			new ConvoSegment(gn, "ANIM", "talkgrunt"),
			new ConvoSegment(sc, "WALK", "walk", false, "-300"), 
			new ConvoSegment(sc, "WALK", "walk", false, "-300"), 
			new ConvoSegment(sc, "FACE", "right", true),
			new ConvoSegment(sc, "SPOT"),
            new ConvoSegment(sc, "TALK", "talk", true, "SC2602", "Sir!"),
            new ConvoSegment(gn, "ANIM", "straintof", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE2601", "Cat approaching! Approach permission granted! Report!"),

            new ConvoSegment(sc, "TALK", "talk", true, "SC2603", "I’m back, and I’m loaded up with charm! "),

            new ConvoSegment(gn, "FACE", "right"),
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE2602", "PREPARE TO RELEASE THE CHARM!"),

            new ConvoSegment(sc, "ANIM", "talktoshout"),
            new ConvoSegment(sc, "TALK", "shout", false, "SC2604", "PREPARING TO RELEASE CHARM!"),
            new ConvoSegment(sc, "ANIM", "shouttotalk", true),
			
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE2603", "PERMISSION TO RELEASE THE CHARM!"),
            new ConvoSegment(sc, "ANIM", "talktoshout"),
            new ConvoSegment(sc, "TALK", "shout", false, "SC2605", "RELEASING CHARM!"),
            new ConvoSegment(sc, "ANIM", "shouttotalk", true),
			
            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),
			
            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),
			
            new ConvoSegment(null, "HACK", "SCCharmGone", true),

            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(sc, "ANIM", "talktoshout"),
            new ConvoSegment(sc, "TALK", "shout", false, "SC2606", "CHARM RELEASED!"),
            new ConvoSegment(sc, "ANIM", "shouttotalk", true),

            new ConvoSegment(gn, "TALK", "talkangry", true, "GE2604", "ASSESS CHARM RELEASE!"),
            new ConvoSegment(sc, "ANIM", "talktoshout"),
            new ConvoSegment(sc, "TALK", "shout", false, "SC2607", "CHARM RELEASE SUCCESSFUL!"),
            new ConvoSegment(sc, "ANIM", "shouttotalk", true),

            new ConvoSegment(gn, "TALK", "talkangry", true, "GE2605", "MISSION ACCOMPLISHED!"),

            new ConvoSegment(sc, "ANIM", "talktosplay"), 
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC2608", "What? This mission isn’t anywhere near accomplished!"),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),

            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2606", "Meh, just something you say when something’s half done, I’ve heard."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Bundles 14 to 17 share the choice list {18,17,16,15}. Each one picked is marked done and
		// drops out of the menu, so with 16 already played the menu built here lists 18, 17 and
		// 15, plus an empty slot where 16 was.
		ConvoSegment[] nuclSecondGluUpdate = // 15
				{
			new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC2609", "Hmm, still looks like we’ve got a lot of Charm to go."),
            new ConvoSegment(sc, "ANIM", "thinktotalk"),

            new ConvoSegment(gn, "TALK", "talk", true, "GE2607", "Just remember the three P’s and we shall succeed!"),
            new ConvoSegment(gn, "ANIM", "salute", true),

            new ConvoSegment(sc, "TALK", "talk", true, "SC2610", "The three P’s?"),
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE2608", "Perseverance!"),
            new ConvoSegment(gn, "WAIT", "1", true, "1"),
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE2609", "Persistance!"),

            new ConvoSegment(gn, "WAIT", "1", true, "1"),

            new ConvoSegment(gn, "TALK", "talk", true, "GE2610", "and..."),

            new ConvoSegment(gn, "WAIT", "1", true, "1"), 
            new ConvoSegment(gn, "ANIM", "idle1", true),
            new ConvoSegment(gn, "TALK", "talk", true, "GE2611", "uh..."),
            new ConvoSegment(gn, "ANIM", "idle1", true),

            new ConvoSegment(gn, "WAIT", "1", true, "2"),

            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2612", "Oh Higgs, we’re doomed."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),

            new ConvoSegment(null, "DONE")
        };
		
		// Its next is 17, so advancing without a choice walks through the Gluon talks in order
		// from 15 to 18.
		ConvoSegment[] gluGoneYes = // 16
				{
			new ConvoSegment(sc, "TALK", "talk", true, "SC2611", "How’s the rogue particle clean up effort going?"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2613", "MISSION ACCOMPLISHED!"),
			
            new ConvoSegment(sc, "ANIM", "talktonervous"),
            new ConvoSegment(sc, "TALK", "talknervous", false, "SC2701", "Ah, that bad huh?"),
			
            new ConvoSegment(sc, "ANIM", "talkfacenervous"),
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", true, "GE2701", "Afraid so."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
            new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
			
            new ConvoSegment(null, "DONE")
        };
		
		// GE2703 and GE2712 to GE2714 come back in nuclSecondOrange, which gives a shorter version
		// of this naming exchange.
		ConvoSegment[] gluGoneBurton = // 17
				{
			new ConvoSegment(sc, "TALK", "talk", true, "SC2702", "Did Burton connect with you?"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2702", "He did. He came to the same conclusion:"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2703", "These guys are some form of OPPOSITE quarks."),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2704", "If quarks come in contact with their opposite, they both just..."),
			
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2611", "uh..."),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", true, "SC2703", "Bloop?"),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),

            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2705", "Exactly."),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2706", "He even coined a name for them too. Let me see..."),
			
            new ConvoSegment(gn, "ANIM", "sidetof", true), 
            new ConvoSegment(gn, "TALK", "talk", true, "GE2707", "UnQuarks?"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2708", "No, that’s not it."),
            new ConvoSegment(gn, "ANIM", "idle1"),
            new ConvoSegment(gn, "ANIM", "sidetof"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2709", "CounterQuarks?"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2710", "No no, that's not it either."),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2711", "Ah, now I remember: "),
			
            new ConvoSegment(gn, "ANIM", "sidetof", true),
            new ConvoSegment(gn, "TALK", "talk", true, "GE2712", "'Uncle Quarks'."),
			
            new ConvoSegment(gn, "WAIT", "1", true, "1"), 
            new ConvoSegment(sc, "ANIM", "talktothink"),
			
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC2704", "You sure you don’t mean... Antiquarks?"),
            new ConvoSegment(sc, "ANIM", "thinktotalk"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2713", "Pretty sure it was Uncle..."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2714", "No no, wait, you’re right. It was Antiquarks. Yeah, that makes much more sense."),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Slot 18 is the skip target on a first Gluon visit, and requesting 18 sets skipping in
		// Update. It offers no choices and has 13 as its next, so the talk falls back into the 12
		// and 13 loop.
		ConvoSegment[] gluGoneBye = // 18
				{
			new ConvoSegment(sc, "TALK", "talk", true, "SC2705", "Well, best get back at it."),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2715", "Hey, listen, before you go, I just wanted to warn you..."),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2716", "Remember what you said about 'sinister' earlier?"),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(gn, "FACE", "left"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2717", "I’ve been looking at this door, and I think someone’s messed with it from the inside."),
			
            new ConvoSegment(sc, "TALK", "talksad", true, "SC2706", "Really?"),
            new ConvoSegment(sc, "ANIM", "talkfaceaw"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2718", "I’ll know more when we can clear more of these away,"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE2719", "but I think it’s going to take more than a bit of Charm to get this bad boy open."),
			
            new ConvoSegment(sc, "TALK", "talk", true, "SC2707", "Noted."),
            new ConvoSegment(gn, "ANIM", "salute", true),
			
            new ConvoSegment(sc, "TALK", "talkaction", true, "SC2708", "Until then, I think I’ll be preparing some knuckle sandwiches for a Lepton pity party."),
			
            new ConvoSegment(gn, "FACE", "left", true),
            new ConvoSegment(gn, "TALK", "talk", true, "GE2720", "You sure? Most Leptons I’ve dealt with don’t stop at the knuckles."),
			
            new ConvoSegment(sc, "TALK", "talksad", true, "SC2709", "You know what I mean."),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn on a first Lepton visit (TASKcharmLEPany set, no earlier play),
		// where Start also sets both skip indices to 29. It raises TASKspokenToZweigLeptons, and
		// while slot 19 is current, Update checks that flag for the boson-block step. Its next is
		// 19 itself, so an advance without a choice replays it. Its menu is {21,20}.
		ConvoSegment[] nuclLogoThird = // 19
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(null, "TASK", globals.TASKspokenToZweigLeptons.ToString(), true),
			new ConvoSegment(gn, "ANIM", "ftostrain"), 
			new ConvoSegment(gn, "ANIM", "talkgrunt"),
			new ConvoSegment(sc, "WALK", "walk", false, "-300"), 
			new ConvoSegment(sc, "FACE", "right", true),
			new ConvoSegment(sc, "SPOT"),
			
			new ConvoSegment(sc, "TALK", "talk", true, "SC3503", "How goes it, sport?"),
			
			new ConvoSegment(gn, "ANIM", "straintof", true),
			new ConvoSegment(gn, "FACE", "right"),
			new ConvoSegment(gn, "TALK", "talkangry", true, "GE3501", "Have you taken to calling me chirpy nicknames because you can’t tell if I’m Gellmann or Zweig?"),
			
			new ConvoSegment(sc, "ANIM", "talktosplay"),
			new ConvoSegment(sc, "TALK", "talksplay", false, "SC3504", "No, of course not... buddy."),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),

            new ConvoSegment(sc, "TALK", "talk", true, "SC3505", "How about a few more Charm Quarks to brighten your day?"),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),

            new ConvoSegment(null, "HACK", "SCCharmGone", true),

            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE3502", "Nice work, SC."),
            new ConvoSegment(sc, "TALK", "talk", true, "SC3506", "You too... champ."),
			
            new ConvoSegment(sc, "ANIM", "talktonervous"),
            new ConvoSegment(gn, "TALK", "ftoside", false, "GE3503", "Hmmmm..."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
            new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
			
            new ConvoSegment(null, "DONE")
        };

        // The SPOT with "-400" followed later by a bare SPOT moves the view off and back around
        // the colour line. Its bundle's next is 20 itself.
        ConvoSegment[] nuclLogoThirdYes = // 20
				{
			new ConvoSegment(sc, "TALK", "talk", true, "SC3507", "How’s progress on the particle harvest?"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE3504", "See for yourself..."),
			
			new ConvoSegment(sc, "SPOT", null, true, "-400"),
            new ConvoSegment(sc, "ANIM", "talktonervous"),
			new ConvoSegment(sc, "WAIT", "1", true, "1"),
            new ConvoSegment(sc, "TALK", "talknervous", false, "SC3511", "Say, that's looking, uh, amber-ish."),
            new ConvoSegment(sc, "ANIM", "talkfacenervous"),
			
			new ConvoSegment(sc, "SPOT"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE3505", "Once again confirming you’re not that great with colours."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC3509", "I’m a cat. It’s not my fault I don’t have a fovea centralis."),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Its bundle offers slots 22 to 25, and all four play nuclLogoThirdNoInside. Whichever
		// question is picked, the same lines follow; only the picked slot is marked done, and the
		// other three stay in later menus.
		ConvoSegment[] nuclLogoThirdNo = // 21
				{
			new ConvoSegment(sc, "TALK", "talk", true, "SC3512", "Any news?"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE3506", "Yeah, we’ve got another problem. "),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC3513", "Aw man, a THIRD problem?"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC3514", "Rogue particles, charm quarks... why do problems always come in threes?"),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE3507", "I believe it’s known as Schafer’s Immutable Law of Conservation of Adventure Tasks."),
			
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC3515", "I thought you said you weren’t very clever."),
            new ConvoSegment(sc, "ANIM", "thinktotalk"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", true, "GE3508", "No, that was probably the other guy. Anyway, see this door?"),
			
            new ConvoSegment(sc, "SPOT", null, true, "200"),
            new ConvoSegment(gn, "FACE", "right", true),
            new ConvoSegment(sc, "TALK", "talksad", true, "SC3516", "What’s wrong with it?"),
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE3601", "You see this dent?"), 
            new ConvoSegment(gn, "ANIM", "ftopoint"),
            new ConvoSegment(sc, "ANIM", "ftocrouch"),
            new ConvoSegment(sc, "ANIM", "crouchtof"),
            new ConvoSegment(sc, "TALK", "talksad", true, "SC3601", "I see a... bump?"),
            new ConvoSegment(sc, "ANIM", "talkfacescowl"),
            new ConvoSegment(gn, "ANIM", "pointtof"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE3602", "Someone caused this major structural damage to the door... from the inside."),
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC3602", "That bump is 'major structural damage?' It'll buff out."),
            new ConvoSegment(sc, "ANIM", "splaytotalk"),
			
            new ConvoSegment(gn, "FACE", "right"),
            new ConvoSegment(sc, "SPOT"),
            new ConvoSegment(sc, "ANIM", "talktoscared"),
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE3603", "YOU DON’T GET IT DO YOU?!"),
            new ConvoSegment(gn, "ANIM", "angryloop"),
            new ConvoSegment(sc, "TALK", "talkscared", false, "SC3603", "I guess I don’t."),
            new ConvoSegment(sc, "ANIM", "scaredtotalk", true),
            new ConvoSegment(gn, "TALK", "talkangry", false, "GE3604", "First: this door is calibrated to a zeptometer!"),
            new ConvoSegment(gn, "ANIM", "angryloop"),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC3604", "Wow, that’s... I don’t even know what that is."),
            new ConvoSegment(sc, "ANIM", "splaytotalk"),
			
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE3605", "ANY structural damage is MAJOR structural damage."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE3606", "Secondly, do you know what this door is made of?"),
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC0410", "Uh..."),
           new ConvoSegment(sc, "ANIM", "talkfacethink"),
		   
		   new ConvoSegment(null, "DONE")
        };
		
		// Shared by slots 22 to 25. Each offers {28,27,26} and has 28 as its next, so the
		// door-material talk always leads into the prybar questions.
		ConvoSegment[] nuclLogoThirdNoInside = // 22 - 25
				{
			new ConvoSegment(sc, "ANIM", "thinktotalk"),
			new ConvoSegment(gn, "TALK", "talk", true, "GE3607", "It’s inlaid with one of the strongest substances in the Quarkiverse..."),
			new ConvoSegment(gn, "TALK", "talk", true, "GE3608", "The chest hair of the mighty Boson."),
			
			new ConvoSegment(sc, "TALK", "talk", true, "SC3609", "Eww. I mean wow."),
			
			new ConvoSegment(gn, "TALK", "talk", true, "GE3609", "The amount of damage even to cause a dent like that would blow your tiny subatomic mind."),
			
			new ConvoSegment(sc, "TALK", "talkaction", true, "SC3610", "So that confirms it: someone inside is definitely trying to keep us out."),
			
			new ConvoSegment(gn, "TALK", "talk", true, "GE3610", "Agreed. So I’m afraid that even if we clear out these Uncle Charms—"),
			
			new ConvoSegment(sc, "TALK", "talk", true, "SC3611", "Anticharms."),

			new ConvoSegment(gn, "TALK", "talk", true, "GE3611", "—anticharms, this door is completely blocked."),
			new ConvoSegment(gn, "TALK", "talk", true, "GE3612", "It’s not going to open without one heck of a shove."),
			
			new ConvoSegment(sc, "TALK", "talk", true, "SC3612", "What kind of shove are we talking about...?"),
			
			new ConvoSegment(null, "DONE")
        };
		
		// Shared by slots 26 to 28, which all offer only 29 and have 29 as their next, so every
		// path ends at the Higgs assignment.
		ConvoSegment[] nuclLogoThirdNoOutside = // 26 - 28
				{
			new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE3613", "No, nothing like that. "),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE3614", "I said this door was inlaid with ONE of the strongest substances in the Quarkiverse..."),
			
            new ConvoSegment(gn, "ANIM", "fside"),
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC3616", "Yes, the chest hair of the Boson."),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),
			
            new ConvoSegment(sc, "ANIM", "talkfaceaw"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE3615", "To wedge it open, we’ll need a prybar made out of the ABSOLUTE strongest substance in the Quarkiverse..."),
			
            new ConvoSegment(gn, "ANIM", "fside"),
            new ConvoSegment(sc, "TALK", "talksad", false, "SC3617", "...oh boy, here it comes..."),
            new ConvoSegment(sc, "ANIM", "talkfacescowl"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE3616", "The chest hair of the Mighty... Higgs Boson."),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC3618", "Whaaaat?"),
            new ConvoSegment(sc, "ANIM", "splaytotalk"),
            new ConvoSegment(sc, "ANIM", "talkfacehuh"),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Slot 29 is the skip target on a first Lepton visit, and requesting it sets skipping in
		// Update. The last ANIM carries "Sound/Slap" in its fifth argument. Its bundle has no
		// choices and leads to 30.
		ConvoSegment[] nuclLogoDoorComplete = // 29
				{
			new ConvoSegment(sc, "TALK", "talksad", true, "SC3701", "Okay, so you’re telling me my final task is to..."),
			new ConvoSegment(sc, "TALK", "talksad", true, "SC3702", "(can’t believe I’m saying this)"),
			new ConvoSegment(sc, "ANIM", "talktoangry"),
			new ConvoSegment(sc, "TALK", "talkangry", false, "SC3703", "...find the Higgs Boson?"),
			new ConvoSegment(sc, "ANIM", "angrytotalk", true),
			new ConvoSegment(gn, "FACE", "right", true),

			new ConvoSegment(gn, "TALK", "talk", true, "GE3701", "It is written that The Mighty Higgs may be found in the Boson Bluffs."),
			new ConvoSegment(sc, "TALK", "talksad", true, "SC3704", "Where is this written?"),
			new ConvoSegment(gn, "FACE", "right"),
			new ConvoSegment(gn, "TALK", "talk", true, "GE3702", "In the Zoo Leaflet you get on the way in. "),
			new ConvoSegment(sc, "TALK", "talk", true, "SC3704b", "Ah, I came in the back."),
			
			new ConvoSegment(sc, "ANIM", "talktosplay"), 
			new ConvoSegment(sc, "TALK", "talksplay", false, "SC3705", "Anything else? The Holy Grail wrapped in the Golden Fleece wrapped in a tortilla, perhaps?"),
			new ConvoSegment(sc, "ANIM", "splaytotalk", true),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE3704", "Sounds tasty, but no. Chest Hair of the Gods should do the trick."),
            new ConvoSegment(gn, "ANIM", "sidetof", false),
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE3705", "YOU HAVE YOUR MISSION! DISMISSED!"),
            new ConvoSegment(gn, "ANIM", "salute", true),
            new ConvoSegment(sc, "ANIM", "slap", true, "Sound/Slap"),
			new ConvoSegment(null, "DONE")
        };
		
		// Its bundle has 30 as its next, so every later advance replays this same reminder.
		ConvoSegment[] nuclLogoDoorCompleteDone = // 30
				{
			new ConvoSegment(gn, "TALK", "talk", true, "GE4901", "Got that Higgs Hair yet?"),
			new ConvoSegment(sc, "TALK", "talk", true, "SC4901", "Still working on it."),
			new ConvoSegment(gn, "TALK", "talk", true, "GE4902", "Keep at it, and keep sending home those particles while you’re at it. "),
            new ConvoSegment(gn, "TALK", "talk", true, "GE4903", "The more you do now, the less we need to pay a consulting team to come in and debug the place for us later."),
			new ConvoSegment(sc, "TALK", "talksad", true, "SC4902", "I live to serve."),

			new ConvoSegment(null, "DONE")
        };
		
		// Starts with the same two voice keys as nuclLogoDoorCompleteDone without the closing
		// lines, and its bundle's next is 51 itself, so it repeats on each advance.
		ConvoSegment[] nuclLogoDoorCompleteNo = // 51
				{
			new ConvoSegment(gn, "TALK", "talk", true, "GE4901", "Got that Higgs Hair yet?"),
			new ConvoSegment(sc, "TALK", "talk", true, "SC4901", "Still working on it."),

			new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn when TASKgotHiggsHair is set but TASKcharmEnough is not. It ends by
		// raising TASKspokenToZweigBosons, and its bundle's next is 49, so a further advance plays
		// the Lepton charm hand-off and then the 12 and 13 loop.
		ConvoSegment[] nuclLogoCharmShort = // 31
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(gn, "ANIM", "ftostrain"),
			new ConvoSegment(gn, "ANIM", "talkgrunt"),
            new ConvoSegment(sc, "WALK", "walk", false, "-300"),
            new ConvoSegment(sc, "FACE", "right", true),
            new ConvoSegment(sc, "SPOT"),
			
			new ConvoSegment(sc, "TALK", "talk", true, "SC4908", "I’m back, and I bear gifts from the Mighty Higgs!"),
			
			new ConvoSegment(gn, "ANIM", "straintof"),
			new ConvoSegment(gn, "FACE", "right", false),
			
			new ConvoSegment(gn, "TALK", "talk", true, "GE4904", "Great work, soldier!"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE4905", "First we’ve gotta clear these charms, though. Can we do it? "),
            new ConvoSegment(sc, "TALK", "talk", true, "SC4909", "We can sure try..."),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),
			
            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),
			
            new ConvoSegment(null, "HACK", "SCCharmGone", true),
			
            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE4906", "Negative. Still short on charm. "),
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE4907", "Get your head in the game, slacker! Charm charm charm now now now get!"),
            new ConvoSegment(gn, "FACE", "right", true),
            new ConvoSegment(sc, "TALK", "talksad", true, "SC4911", "Okay, okay..."),
			
            new ConvoSegment(null, "TASK", globals.TASKspokenToZweigBosons.ToString(), true),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Its bundle's next is 52 itself, so only this scolding line repeats.
		ConvoSegment[] nuclLogoCharmShortDone = // 52
				{
            new ConvoSegment(gn, "FACE", "right"),
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE4907", "Get your head in the game, slacker! Charm charm charm now now now get!"),
            new ConvoSegment(gn, "FACE", "right", true),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn when TASKgotHiggsHair, TASKcharmEnough and TASKclearedAllRogues are
		// all set. QuarksAway runs right after CantSkip, OpenNucleus comes just before the
		// TASKnucleusDoorOpen segment, and JumpIntoDoor comes before the final TASKenteredNucleus.
		// Its bundle's next is 32 itself. On a later load, TASKnucleusDoorOpen makes Start choose
		// 53 or 36 instead.
		ConvoSegment[] nuclLogoLeptonComplete1 = // 32
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
            new ConvoSegment(null, "HACK", "QuarksAway", false),
			new ConvoSegment(gn, "ANIM", "ftostrain"),
			new ConvoSegment(gn, "ANIM", "talkgrunt"),
            new ConvoSegment(sc, "WALK", "walk", false, "-300"),
            new ConvoSegment(sc, "FACE", "right", true),
            new ConvoSegment(sc, "SPOT"),
			
			new ConvoSegment(sc, "TALK", "talk", true, "SC4908", "I’m back, and I bear gifts from the Mighty Higgs!"),
			
			new ConvoSegment(gn, "ANIM", "straintof"),
			new ConvoSegment(gn, "FACE", "right", false),
			
			new ConvoSegment(gn, "TALK", "talk", true, "GE4904", "Great work, soldier!"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE4905", "First we’ve gotta clear these charms, though. Can we do it? "),
            new ConvoSegment(sc, "TALK", "talk", true, "SC4909", "We can sure try..."),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),
			
            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),
			
            new ConvoSegment(null, "HACK", "SCCharmGone", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE4908", "Anticharm infestation eradicated!"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE4909", "Now, hand over the Prybar of the Gods!"),
			
            new ConvoSegment(gn, "ANIM", "sidetof", false),
            new ConvoSegment(gn, "FACE", "right", true),
			
            new ConvoSegment(sc, "WALK", "walk", false, "-100"),
            new ConvoSegment(sc, "ANIM", "ftopickup"),
            new ConvoSegment(gn, "ANIM", "tuskup"),
            new ConvoSegment(sc, "ANIM", "pickuptof", true),
            new ConvoSegment(sc, "ANIM", "talkfacescowl"),
            new ConvoSegment(gn, "TALK", "tuskstrain", false, "GE4910", "HRRRRUGHGHEGHM!!"),
            new ConvoSegment(sc, "WALK", "walksad", false, "300"),
            new ConvoSegment(sc, "FACE", "right", false),
			
            new ConvoSegment(sc, "ANIM", "ftolift"),
            new ConvoSegment(gn, "TALK", "tuskstrain", false, "GE_One", "One..."),
            new ConvoSegment(gn, "TALK", "tuskstrain", false, "GE_Two", "Two!"),
			
            new ConvoSegment(sc, "ANIM", "lift"),
			
            new ConvoSegment(gn, "TALK", "tuskstrain", false, "GE1203b", "HMURGMURGMURGLE!!!"),
            new ConvoSegment(sc, "TALK", "lift", false, "SC_Grunt", "HHHGNGHGNGH!!! GEH!!!"),
            new ConvoSegment(gn, "TALK", "tuskstrain", false, "GE1203c", "HHHHUUHUHUHDFFFLGLE!!!"),

            new ConvoSegment(null, "HACK", "OpenNucleus", true),
            new ConvoSegment(null, "TASK", globals.TASKnucleusDoorOpen.ToString(), true), // TASK: "Open the door to the Nucleus"
			
            new ConvoSegment(gn, "ANIM", "tusk", true),
			
            new ConvoSegment(sc, "TALK", "talkkick", true, "SC4913", "HAH! That’s done it!"),
            new ConvoSegment(sc, "ANIM", "bounce", false),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE5005", "It’s quiet in there."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(gn, "WAIT", null, false),
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE5006", "Too quiet."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "TALK", "talkaction", true, "SC5007", "Not once I’m in there! "),
            new ConvoSegment(sc, "TALK", "talkkick", true, "SC5008", "AAAAAAAAUUUUGGH!! TO THE NUCLEUS!!"),

            new ConvoSegment(null, "HACK", "JumpIntoDoor", false),
			
            new ConvoSegment(gn, "WAIT", null, false),
            new ConvoSegment(gn, "TALK", "talk", true, "GE5007", "That guy is so awesome."),
            new ConvoSegment(gn, "ANIM", "ftoside"),
			
            new ConvoSegment(sc, "TALK", "roll", true, "SC5005", "LET’S GOOOOOOOOOOOO!!!"),
            new ConvoSegment(gn, "ANIM", "idle1"),
            new ConvoSegment(gn, "ANIM", "sidetof"),
            new ConvoSegment(gn, "ANIM", "salute", true),
            new ConvoSegment(gn, "ANIM", "ftoside"),
			
            new ConvoSegment(null, "TASK", globals.TASKenteredNucleus.ToString(), true), // TASK: "Enter the Nucleus"
			
            new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn when the Higgs hair and enough charm are present but not every rogue
		// is cleared. It matches nuclLogoLeptonComplete1 up to the door opening and the "SC4913"
		// line, and it raises TASKnucleusDoorOpen but not TASKenteredNucleus. Its bundle then
		// offers {34,35}, and its next is 36.
		ConvoSegment[] nuclLogoLeptonComplete2 = // 33
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(null, "HACK", "QuarksAway", false),
			new ConvoSegment(gn, "ANIM", "ftostrain"),
			new ConvoSegment(gn, "ANIM", "talkgrunt"),
            new ConvoSegment(sc, "WALK", "walk", false, "-300"),
            new ConvoSegment(sc, "FACE", "right", true),
            new ConvoSegment(sc, "SPOT"),
			
			new ConvoSegment(sc, "TALK", "talk", true, "SC4908", "I’m back, and I bear gifts from the Mighty Higgs!"),
			
			new ConvoSegment(gn, "ANIM", "straintof"),
			new ConvoSegment(gn, "FACE", "right", false),
			
			new ConvoSegment(gn, "TALK", "talk", true, "GE4904", "Great work, soldier!"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE4905", "First we’ve gotta clear these charms, though. Can we do it? "),
            new ConvoSegment(sc, "TALK", "talk", true, "SC4909", "We can sure try..."),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),
			
            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),
			
            new ConvoSegment(null, "HACK", "SCCharmGone", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE4908", "Anticharm infestation eradicated!"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE4909", "Now, hand over the Prybar of the Gods!"),
			
            new ConvoSegment(gn, "ANIM", "sidetof", false),
            new ConvoSegment(gn, "FACE", "right", true),
			
            new ConvoSegment(sc, "WALK", "walk", false, "-100"),
            new ConvoSegment(sc, "ANIM", "ftopickup"),
            new ConvoSegment(gn, "ANIM", "tuskup"),
            new ConvoSegment(sc, "ANIM", "pickuptof", true),
            new ConvoSegment(sc, "ANIM", "talkfacescowl"),
            new ConvoSegment(gn, "TALK", "tuskstrain", false, "GE4910", "HRRRRUGHGHEGHM!!"),
            new ConvoSegment(sc, "WALK", "walksad", false, "300"),
            new ConvoSegment(sc, "FACE", "right", false),
			
            new ConvoSegment(sc, "ANIM", "ftolift"),
            new ConvoSegment(gn, "TALK", "tuskstrain", false, "GE_One", "One..."),
            new ConvoSegment(gn, "TALK", "tuskstrain", false, "GE_Two", "Two!"),
			
            new ConvoSegment(sc, "ANIM", "lift"),
			
            new ConvoSegment(gn, "TALK", "tuskstrain", false, "GE1203b", "HMURGMURGMURGLE!!!"),
            new ConvoSegment(sc, "TALK", "lift", false, "SC_Grunt", "HHHGNGHGNGH!!! GEH!!!"),
            new ConvoSegment(gn, "TALK", "tuskstrain", false, "GE1203c", "HHHHUUHUHUHDFFFLGLE!!!"),

            new ConvoSegment(null, "HACK", "OpenNucleus", true),
            new ConvoSegment(null, "TASK", globals.TASKnucleusDoorOpen.ToString(), true), // TASK: "Open the door to the Nucleus"
			
            new ConvoSegment(gn, "ANIM", "tusk", true),
			
            new ConvoSegment(sc, "TALK", "talkkick", true, "SC4913", "HAH! That’s done it!"),
			
            new ConvoSegment(sc, "ANIM", "talktoangry"), 
            new ConvoSegment(sc, "TALK", "talkangry", false, "SC4914", "Alright you baddies! Let’s dance..."),
            new ConvoSegment(sc, "ANIM", "angrytotalk", true), 
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE4912", "Hey, uh, not to be picky, but I notice there are still a few rogues kicking about."),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE5001", "You sure you wanna jump in there when you’re so close? You may never come out again..."),
            new ConvoSegment(gn, "ANIM", "sidetof"),
			
            new ConvoSegment(null, "DONE")
        };
		
		// The choice to go in anyway: it runs JumpIntoDoor and raises TASKenteredNucleus. Its
		// bundle has 36 as its next.
		ConvoSegment[] nuclLogoLeptonComplete3 = // 34
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
            new ConvoSegment(sc, "TALK", "talkaction", true, "SC5003", "You bet I do!"),
            new ConvoSegment(sc, "TALK", "talkaction", true, "SC5004", "Perfect is for sissies!  "),
            new ConvoSegment(sc, "TALK", "talkkick", true, "SC5008", "AAAAAAAAUUUUGGH!! TO THE NUCLEUS!!"),
			
            new ConvoSegment(null, "HACK", "JumpIntoDoor", false),
			
            new ConvoSegment(gn, "WAIT", null, false),
            new ConvoSegment(gn, "ANIM", "idle1"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE5003", "Huh, I expected better from a 'hero'."),
            new ConvoSegment(gn, "ANIM", "ftoside"),
			
            new ConvoSegment(sc, "TALK", "roll", false, "SC5005", "LET’S GOOOOOOOOOOOO!!!"),
            new ConvoSegment(gn, "ANIM", "sidetof"),
            new ConvoSegment(gn, "TALK", "talk", false, "GE5004", "I’ll just keep guarding this door."),
            new ConvoSegment(gn, "ANIM", "salute", true),
            new ConvoSegment(gn, "ANIM", "sidetof"),
			
            new ConvoSegment(null, "TASK", globals.TASKenteredNucleus.ToString(), true), // TASK: "Enter the Nucleus"
			
            new ConvoSegment(null, "DONE")
        };
		
		// The choice to wait: QuarksBack is the last segment before DONE, and the bundle's next is
		// 36, which offers the same two choices again.
		ConvoSegment[] nuclLogoRoguesReturn = // 35
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC5001", "Maybe you’re right."),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),

            new ConvoSegment(sc, "TALK", "talk", true, "SC5002", "I’ll be back when my conscience is clear. And your zoo. "),
            new ConvoSegment(gn, "TALK", "talk", true, "GE5002", "Good man. Er, cat."),
            new ConvoSegment(gn, "ANIM", "salute", true),
			
            new ConvoSegment(null, "HACK", "QuarksBack", false),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn when the door is open but rogues remain. It offers {34,35} again,
		// and because Update clears convoDone for 34, 35, 36 and 53 on every load, both choices
		// stay listed however often they have been picked.
		ConvoSegment[] nuclLogoRoguesFailWhatever = // 36
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
            new ConvoSegment(null, "HACK", "QuarksAway", false),
            new ConvoSegment(sc, "WALK", "walk", true, "300"),
            new ConvoSegment(sc, "FACE", "right", false),
			
            new ConvoSegment(sc, "TALK", "talkkick", true, "SC0403", "Go on, open up! Lemme at em..."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE5008", "You really want to go in?  But you still haven’t cleared all the rogue particles!"),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn when the door is open and every rogue is cleared. It repeats the
		// closing half of nuclLogoLeptonComplete1, including JumpIntoDoor and TASKenteredNucleus,
		// and its bundle's next is 53 itself.
		ConvoSegment[] nuclLogoRoguesFail = // 53
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
            new ConvoSegment(null, "HACK", "QuarksAway", false),
			new ConvoSegment(sc, "WALK", "walk", true, "300"),
            new ConvoSegment(sc, "FACE", "right"),
			
            new ConvoSegment(sc, "ANIM", "bounce", false),
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE5005", "It’s quiet in there."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(gn, "WAIT", null, false),
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE5006", "Too quiet."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "TALK", "talkaction", true, "SC5007", "Not once I’m in there! "),
            new ConvoSegment(sc, "TALK", "talkkick", true, "SC5008", "AAAAAAAAUUUUGGH!! TO THE NUCLEUS!!"),

            new ConvoSegment(null, "HACK", "JumpIntoDoor", false),
			
            new ConvoSegment(gn, "WAIT", null, false),
            new ConvoSegment(gn, "TALK", "talk", true, "GE5007", "That guy is so awesome."),
            new ConvoSegment(gn, "ANIM", "ftoside"),
			
            new ConvoSegment(sc, "TALK", "roll", true, "SC5005", "LET’S GOOOOOOOOOOOO!!!"),
            new ConvoSegment(gn, "ANIM", "idle1"),
            new ConvoSegment(gn, "ANIM", "sidetof"),
            new ConvoSegment(gn, "ANIM", "salute", true),
            new ConvoSegment(gn, "ANIM", "ftoside"),
			
            new ConvoSegment(null, "TASK", globals.TASKenteredNucleus.ToString(), true), // TASK: "Enter the Nucleus"
			
            new ConvoSegment(null, "DONE")
        };

        // Used as convoReturn in the fallback branch when only TASKplayedOnceBefore is set. It
        // offers {39,38}, and its next is 37 itself, so an advance without a choice replays it.
        ConvoSegment[] nuclSecondNoYes = // 37
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(gn, "ANIM", "ftostrain"),
			new ConvoSegment(gn, "ANIM", "talkgrunt"),
			new ConvoSegment(sc, "WALK", "walk", false, "300"),
			new ConvoSegment(sc, "WALK", "walk", false, "300"),
			new ConvoSegment(sc, "FACE", "right", false),
			new ConvoSegment(sc, "SPOT"),
			
			new ConvoSegment(sc, "TALK", "talk", true, "SC1801", "Hey there, uh... Gellmann?"),
			
			new ConvoSegment(gn, "ANIM", "straintof"),
            new ConvoSegment(gn, "FACE", "left"),
			new ConvoSegment(gn, "TALK", "talkangry", true, "GE1801", "Wrong again, genius. Zweig."),
			
			new ConvoSegment(sc, "ANIM", "talktosplay"),
			new ConvoSegment(sc, "TALK", "talksplay", false, "SC1802", "But... but I just saw you at the Quark Pond..."),
			new ConvoSegment(sc, "ANIM", "splaytotalk", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1802", "Well, if you took your time why should I have to suffer for it?"),
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE1803", "One word: Azure. Got that?"),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC1803", "Okay, honest mistake."),
			new ConvoSegment(sc, "ANIM", "splaytotalk"),
            new ConvoSegment(sc, "TALK", "talk", true, "SC1804", "So the little orange fellows are back, are they?"),			
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1804", "What, you mean the little VERMILLION fellows?"),
            new ConvoSegment(gn, "ANIM", "sidetof"),

            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC1805", "Uh... perhaps?"),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),
			
			
            new ConvoSegment(gn, "TALK", "talkangry", true, "GE1805", "You remember what to do? Or have you forgotten that too?"),

            new ConvoSegment(null, "DONE")
        };
		
		// Unlike bundle 6, this version raises no TASK flag. Its next is 10, so it joins the same
		// post-talk chain as the first play-through.
		ConvoSegment[] nuclSecondNoYes2 = // 38
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			
            new ConvoSegment(sc, "TALK", "talkaction", true, "SC1807", "Nope, it’s all still fresh."),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1808", "Copy that. Got any charm to spare?"),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),
			
            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),
			
            new ConvoSegment(null, "HACK", "SCCharmGone", true),

            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1809", "Atta boy. "),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1810", "I’ve already sent word for Burton, he’s on the look out for more Charms."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1811", "Otherwise, the best thing you can do is help him out, and rustle up any strays on the way."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1812", "Report back when you’ve got something."),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(sc, "ANIM", "talktoscared"),
            new ConvoSegment(gn, "TALK", "talkangry", false, "GE1813", "And for Higgs sake, man: don’t bother coming back until you’ve learned your periwinkles from your ceruleans."),
			
            new ConvoSegment(gn, "ANIM", "sidetof"),
            new ConvoSegment(gn, "ANIM", "salute", true),
            new ConvoSegment(sc, "ANIM", "scaredtotalk"),
            new ConvoSegment(gn, "FACE", "left", true),
			
            new ConvoSegment(null, "DONE")
        };

        // Offers {41,40} and has 37 as its next, so the player can take either recap question or
        // start this returning-player talk again.
        ConvoSegment[] nuclSecondNoNo = // 39
				{
            new ConvoSegment(sc, "TALK", "talk", true, "SC1806", "It’s all a bit hazy, to be honest."),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1806", "Well, it’s not like I’m doing anything right now. Shoot. "),
			
            new ConvoSegment(null, "DONE")
        };

		// Starts with the same lines as nuclDoor4 and then continues with the nuclStrangeQuark1
		// lines, all under the same voice keys. Its bundle offers {41,40} and has 37 as its next.
		ConvoSegment[] nuclSecondNucleus = // 40
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(sc, "TALK", "talk", true, "SC1507", "What is the Nucleus, exactly?"),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1509", "The Nucleus serves two purposes:"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1510", "One: The Nucleus is the central command area of the Particle Zoo. Everything in the Zoo is controlled from there."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1511", "Two: The Nucleus houses the most dangerous particle ever discovered..."),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1512", "The Strange Quark."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
			new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1513", "If the Strange Quark escaped and came in contact with anything,"),
			
            new ConvoSegment(sc, "ANIM", "coototalk"),
            new ConvoSegment(sc, "ANIM", "talkfaceaw"),
			
            new ConvoSegment(gn, "TALK", "talkside", true, "GE1514", "...it would kick off a catastrophic chain reaction that would convert all existing matter into strange matter..."),
			
            new ConvoSegment(sc, "FACE", "right"),
            new ConvoSegment(sc, "ANIM", "talkfaceaw"),
			
            new ConvoSegment(gn, "TALK", "talkside", true, "GE1515", "...and life as we know it would be swallowed up in its all-consuming wake of goo!"),
			
            new ConvoSegment(sc, "TALK", "talkfaceeww", false, "SC1510", "Yikes."),
            new ConvoSegment(sc, "ANIM", "talkfaceaw"),
			
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1601", "So they tell me. I just guard the door."),
			
            new ConvoSegment(null, "DONE")
		};

        // Packs the orange-guy, antiquark and charm demonstration lines into one talk. Its bundle
        // has no choices and has 10 as its next.
        ConvoSegment[] nuclSecondOrange = // 41
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(sc, "TALK", "talk", true, "SC1607", "What are these little orange heebies anyway?"),
			
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2703", "These guys are some form of OPPOSITE quarks."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2712", "'Uncle Quarks'."),
			
            new ConvoSegment(gn, "WAIT", "1", true, "1"),
            new ConvoSegment(sc, "ANIM", "talktothink"),
			
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC2704", "You sure you don’t mean... Antiquarks?"),
            new ConvoSegment(sc, "ANIM", "thinktotalk"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2713", "Pretty sure it was Uncle..."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2714", "No no, wait, you’re right. It was Antiquarks. Yeah, that makes much more sense."),
			
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC1609", "They remind me of something I've seen before..."),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),

            new ConvoSegment(gn, "TALK", "talk", true, "GE1612", "Yeah, they look sort of like Charm Quarks..."),

            new ConvoSegment(sc, "TALK", "talk", true, "SC1610", "Charm quarks? Heh, you must be talking about this guy..."),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),

            new ConvoSegment(null, "HACK", "SCCharmGone", true),

            new ConvoSegment(sc, "ANIM", "givetotalk", true),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1809", "Atta boy. "),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1810", "I’ve already sent word for Burton, he’s on the look out for more Charms."),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1704", "Usually eats his breakfast and reads the paper over by the LaGloons."),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1811", "Otherwise, the best thing you can do is help him out, and rustle up any strays on the way."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1812", "Report back when you’ve got something."),
            new ConvoSegment(gn, "ANIM", "salute", true),
			
            new ConvoSegment(gn, "FACE", "left", true),

            new ConvoSegment(null, "DONE")
		};
		
		// Used as convoReturn on a repeat Gluon visit, where Start sets both skip indices to -1.
		// Its bundle offers {44,43} and has 43 as its next. The last WALK, ANIM and WALK segments
		// play the high-two slap with "Sound/Slap", then step back.
		ConvoSegment[] nuclSecondGluReturn = // 42
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
            new ConvoSegment(gn, "ANIM", "ftostrain"),
            new ConvoSegment(gn, "ANIM", "talkgrunt"),
            new ConvoSegment(sc, "WALK", "walk", false, "-300"),
            new ConvoSegment(sc, "FACE", "right", true),
            new ConvoSegment(sc, "SPOT"),
            new ConvoSegment(gn, "ANIM", "straintof"),
            new ConvoSegment(gn, "FACE", "right", false),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2721", "He’s back. And I hope he brought some charm."),
            new ConvoSegment(sc, "TALK", "talk", true, "SC2710", "You know it! "),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),

            new ConvoSegment(null, "HACK", "SCCharmGone", true),

            new ConvoSegment(sc, "ANIM", "givetotalk", true),
			
            new ConvoSegment(sc, "TALK", "talk", true, "SC2711", "Yeah! High five!"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2724", "Uh, high nine?"),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
            new ConvoSegment(gn, "ANIM", "ftopoint"),
			
            new ConvoSegment(sc, "ANIM", "talktothink"),
            new ConvoSegment(sc, "TALK", "talkthink", false, "SC2712", "Come to think of it, best I can offer is a high two."),
            new ConvoSegment(sc, "ANIM", "thinktotalk", true),
			
            new ConvoSegment(sc, "WALK", "walk", false, "-200"),
            new ConvoSegment(sc, "ANIM", "attack5_end", true, "Sound/Slap"),
            new ConvoSegment(gn, "ANIM", "salute", true),
            new ConvoSegment(sc, "WALK", "walk", false, "-300"),
            new ConvoSegment(sc, "FACE", "right", true),

            new ConvoSegment(null, "DONE")
		};
		
		// Its bundle offers {44,43} and has 43 itself as its next, so the status report can be
		// heard again until the goodbye is picked.
		ConvoSegment[] nuclSecondGluStatus = // 43
				{
			new ConvoSegment(sc, "TALK", "talk", true, "SC2801", "Can I get an update?"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2801", "Charm count: high."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE2802", "Rogue particle count: high."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE2803", "Stress level: high."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE2804", "Chances of getting this door open: "),
            new ConvoSegment(gn, "ANIM", "idle1"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2805", "Let’s go with... medium."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC2803", "I can do medium."),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),
			
            new ConvoSegment(null, "DONE")
		};
		
		// Has no choices and has 12 as its next, so it leaves into the 12 and 13 loop.
		ConvoSegment[] nuclSecondGluBye = // 44
				{
			new ConvoSegment(sc, "TALK", "talk", true, "SC2804", "Time to bust a rhyme."),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE2806", "Keep at those charms, and keep sending home those particles while you’re at it. "),
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE2807", "The more you do now, the less we'll need to pay a consulting team to come in and debug the place for us later."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "TALK", "talksad", true, "SC2805", "I live to serve."),
			
            new ConvoSegment(null, "DONE")
		};
		
		// Used as convoReturn on a Lepton visit after exactly one earlier play. It raises
		// TASKspokenToZweigLeptons, and Update watches slot 45 for the boson-block step. It offers
		// no choices and has 13 as its next.
		ConvoSegment[] nuclSecondUpdateBurton = // 45
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(null, "TASK", globals.TASKspokenToZweigLeptons.ToString(), true),
            new ConvoSegment(gn, "ANIM", "ftostrain"),
            new ConvoSegment(gn, "ANIM", "talkgrunt"),
            new ConvoSegment(sc, "WALK", "walk", false, "-300"),
            new ConvoSegment(sc, "FACE", "right", true),
            new ConvoSegment(sc, "SPOT"),
            new ConvoSegment(gn, "ANIM", "straintof"),
            new ConvoSegment(gn, "FACE", "right", false),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE3707", "ATTEEEENTION!"),
            new ConvoSegment(gn, "ANIM", "salute", true),
            new ConvoSegment(gn, "TALK", "talk", true, "GE3708", "PRESEEEEENT... CHARMS!"),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),

            new ConvoSegment(null, "HACK", "SCCharmGone", true),

            new ConvoSegment(sc, "ANIM", "givetotalk", true),
			
            new ConvoSegment(sc, "TALK", "talk", true, "SC3503", "How goes it, sport?"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE3504", "See for yourself..."),
			
            new ConvoSegment(sc, "SPOT", null, true, "100"),
            new ConvoSegment(gn, "FACE", "right", true),
            new ConvoSegment(gn, "ANIM", "ftopoint"),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC3709", "Aw, man! The door again? Thought you were going to buff that out!"),
			
            new ConvoSegment(sc, "SPOT"),
            new ConvoSegment(sc, "ANIM", "splaytotalk"),
            new ConvoSegment(sc, "TALK", "talk", true, "SC3710", "Ah well, at least we already have that Chest Hair of the Higgs Boson from last time, right?"),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE3709", "Heh heh. Um..."),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "TALK", "talk", true, "SC3711", "What?"),
            new ConvoSegment(sc, "TALK", "talksad", true, "SC3712", "No..."),
            new ConvoSegment(sc, "ANIM", "talkfacescowl"),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE3710", "It’s, uh, in there."),
            new ConvoSegment(sc, "TALK", "slap", true, "SC3713", "Sigh."),
            new ConvoSegment(gn, "FACE", "right", false),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE3711", "What? We wanted it handy in case this happened again."),
            new ConvoSegment(sc, "TALK", "talksad", true, "SC3714", "Of course you did."),
            new ConvoSegment(sc, "TALK", "talkaction", true, "SC3715", "Well, not to worry, my nonopedal friend! I’ll be back with bows on!"),

            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE3712", "Bows on?"),
            new ConvoSegment(gn, "ANIM", "fside"),
			
            new ConvoSegment(sc, "TALK", "talk", true, "SC3716", "Yeah, HIGGS BOWS ON!"),
            new ConvoSegment(sc, "ANIM", "talkfaceyay"),
			
            new ConvoSegment(gn, "WAIT", "1", false, "1"),
            new ConvoSegment(gn, "ANIM", "idle1"),
            new ConvoSegment(gn, "ANIM", "ftostrain"),
			
            new ConvoSegment(gn, "TALK", "talklaugh", false, "GE3713a", "HEH HA HA HA!"),
			new ConvoSegment(gn, "ANIM", "straintof"),
			new ConvoSegment(gn, "ANIM", "ftostrain"),
			
			new ConvoSegment(sc, "ANIM", "talkfacesmile"),
            new ConvoSegment(gn, "TALK", "talklaugh", false, "GE3713b", "BWAAAA HEH HEH HEH HEH!"),
			new ConvoSegment(gn, "ANIM", "straintof"),
			new ConvoSegment(gn, "ANIM", "ftostrain"),
			
			new ConvoSegment(sc, "ANIM", "talkfaceaw"),
            new ConvoSegment(gn, "TALK", "talklaugh", false, "GE3713c", "HEH HAHAHA! AAAAH HEHEHEHA! HEEEEH HEHEHAHA!"),
			new ConvoSegment(gn, "ANIM", "straintof"),
			new ConvoSegment(gn, "ANIM", "ftostrain"),
			
			new ConvoSegment(sc, "ANIM", "talkfacescowl"),
            new ConvoSegment(gn, "TALK", "talklaugh", true, "GE3713d", "HUH HUH HA HA! HEH HEH HA! HUH HA HA HEH HA! BUH HA HA! HUH HUH HUH!"),
			
			new ConvoSegment(sc, "FACE", "right", false),
			new ConvoSegment(sc, "TALK", "talksad", true, "SC3717", "I'll see myself out."),
			new ConvoSegment(sc, "ANIM", "talkfacescowl"),
			new ConvoSegment(gn, "ANIM", "ftostrain"),
            new ConvoSegment(gn, "TALK", "talklaugh", true, "GE3713e", "BWEEEEEHARARARARARARARAAAAA..."),
			
			new ConvoSegment(gn, "ANIM", "straintof", true),
            new ConvoSegment(gn, "FACE", "right", true),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn in the fallback branch when TASKplayedTwiceBefore is set; that flag
		// is tested before TASKplayedOnceBefore, so a save with both set lands here. It offers
		// {48,47} and has 46 as its next.
		ConvoSegment[] nuclSecondUpdateBurtonDone = // 46
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
            new ConvoSegment(sc, "WALK", "walk", false, "300"),
            new ConvoSegment(sc, "WALK", "walk", false, "300"),
            new ConvoSegment(sc, "FACE", "right", false),
            new ConvoSegment(sc, "SPOT"),
            new ConvoSegment(sc, "TALK", "talk", true, "SC1809", "Hey there, uh... buddy! Good to see you again!"),
			
            new ConvoSegment(gn, "FACE", "right"),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1814", "'Buddy', huh? How long has it been?"),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC1810", "Ha ha, I know, right? Too long, chum. Too long."),
            new ConvoSegment(sc, "ANIM", "splaytotalk", true),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(sc, "ANIM", "talktonervous"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1815", "Hm, sure... 'chum'."),
            new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1816", "Got anything for this door, or have you forgotten that, along with my name?"),
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(null, "DONE")
		};
		
		// Its bundle has 10 as its next, so the third-play route joins the same post-talk chain as
		// the others.
		ConvoSegment[] nuclSecondUpdateBurtonDoneCharmYes = // 47
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
            new ConvoSegment(sc, "TALK", "talk", true, "SC1811", "I remember, I remember."),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE1901", "Well?"),
            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),

            new ConvoSegment(null, "HACK", "SCCharmGone", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),
			
            new ConvoSegment(gn, "ANIM", "ftoside"),
            new ConvoSegment(gn, "TALK", "talkside", false, "GE1902", "Haven’t seen Burton today, but if you’re heading to the LaGloons you’ll probably catch him yourself."),
			
            new ConvoSegment(gn, "ANIM", "sidetof", true),
			
            new ConvoSegment(sc, "TALK", "talk", true, "SC1901", "Will do, skip. As you were!"),
			
            new ConvoSegment(gn, "TALK", "talkangry", false, "GE1903", "Did you just say... 'azure' to me?"),
            new ConvoSegment(gn, "ANIM", "angryloop"),
			
            new ConvoSegment(sc, "ANIM", "talktosplay"),
            new ConvoSegment(sc, "TALK", "talksplay", false, "SC1902", "AS YOU WERE! AS YOU WERE!"),
            new ConvoSegment(sc, "ANIM", "splaytotalk", false),
			
            new ConvoSegment(gn, "TALK", "angryloop", false, "GE0901", "HHHGGNNGAAAAGAGAGA!!!"),
            new ConvoSegment(sc, "ANIM", "talktonervous"),
            new ConvoSegment(sc, "TALK", "talknervous", false, "SC1903", "I... should really get going."),
            new ConvoSegment(sc, "ANIM", "nervoustotalk", true),
            new ConvoSegment(gn, "FACE", "right", true),

            new ConvoSegment(null, "DONE")
		};
		
		// Its bundle offers {41,40}, the same recap questions as bundle 39, and has 46 as its
		// next.
		ConvoSegment[] nuclSecondUpdateBurtonDoneNo = // 48
				{
			new ConvoSegment(sc, "TALK", "talk", true, "SC1806", "It’s all a bit hazy, to be honest."),
            new ConvoSegment(gn, "TALK", "talk", true, "GE1904", "Sigh."),
            new ConvoSegment(gn, "TALK", "talkside", true, "GE1806", "Well, it’s not like I’m doing anything right now. Shoot. "),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Used as convoReturn on a Lepton visit after two earlier plays, and it is also the next
		// of bundle 31. It raises TASKspokenToZweigLeptons and is the third slot Update watches
		// for the boson-block step. Its next is 12.
		ConvoSegment[] nuclSecondUpdateBurtonDoneLepton = // 49
				{
			new ConvoSegment(null, "HACK", "CantSkip", true),
			new ConvoSegment(null, "TASK", globals.TASKspokenToZweigLeptons.ToString(), true),
            new ConvoSegment(gn, "ANIM", "ftostrain"),
            new ConvoSegment(gn, "ANIM", "talkgrunt"),
            new ConvoSegment(sc, "WALK", "walk", false, "-300"),
            new ConvoSegment(sc, "FACE", "right", true),
            new ConvoSegment(sc, "SPOT"),
            new ConvoSegment(sc, "TALK", "talk", true, "SC3706", "Guess who's back?"),
            new ConvoSegment(gn, "ANIM", "straintof"),
            new ConvoSegment(gn, "FACE", "right", false),
			
            new ConvoSegment(gn, "TALK", "talk", true, "GE3706", "Please tell me you’re about to open a can of charm on these punks."),
            new ConvoSegment(sc, "TALK", "talk", true, "SC3707", "It’s what I do best..."),

            new ConvoSegment(sc, "ANIM", "talktogive"),
            new ConvoSegment(null, "HACK", "SCCharm", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(null, "HACK", "SCCharmAttackFast", true),
            new ConvoSegment(null, "WAIT", "1", true, "1"),

            new ConvoSegment(null, "HACK", "SCCharmGone", true),
            new ConvoSegment(sc, "ANIM", "givetotalk", true),

            new ConvoSegment(sc, "TALK", "talkaction", true, "SC3708", "Bosons all the way down, then!"),
            new ConvoSegment(gn, "ANIM", "salute"),
            new ConvoSegment(gn, "FACE", "right", false),
			
            new ConvoSegment(null, "DONE")
        };
		
		// Sits at Length-2. When the skip prompt is requested, Update copies the interrupted
		// bundle's choice array onto this bundle, so this one line hands back the menu the player
		// left. Its own next is 0.
		ConvoSegment[] nuclSkipNo = // 55
				{
			new ConvoSegment(sc, "TALK", "talk", true, "SC5630", "Right, where were we?"),
            new ConvoSegment(null, "DONE")
        };
		
		// Sits at Length-1, the default convoSkipIndex. Its choices {54,55} lead either into the
		// recap at 54 or back to the interrupted menu through 55.
		ConvoSegment[] nuclSkipPrompt = // 56
				{
			new ConvoSegment(sc, "ANIM", "talkidle1"),
            new ConvoSegment(sc, "ANIM", "nervoustotalk"),
            new ConvoSegment(null, "DONE")
        };
		
        // Each entry takes a question string, its segment array, the bundle indices offered as
        // choices ({-1} for none) and the bundle played next when the handler advances without a
        // choice, in the order the header lists. A next equal to the entry's own index makes it
        // repeat; 12 and 13 point at each other. Adding or removing an entry changes Length, which
        // moves the default skip indices and the Length-based tests in Update.
        convoBundles = new ConvoBundle[] {
			new ConvoBundle ("NEW", nuclDoor1, new int[] {2,1,50}, 0), // 0
			new ConvoBundle ("GN_INTRODUCE", nuclDoor3, new int[] {2,1,50}, 0),
			new ConvoBundle ("GN_NUCLEUS", nuclDoor4, new int[] {3}, 0),
			new ConvoBundle ("GN_STRANGEQUARK", nuclStrangeQuark1, new int[] {5,4}, 0),
			new ConvoBundle ("GN_LETMEIN", nuclLetMeIn, new int[] {5,4}, 0),
			new ConvoBundle ("GN_ORANGEGUYS", nuclOrangeGuys, new int[] {6,4}, 0), // 5
			new ConvoBundle ("GN_CHARMLIKE", nuclCharmLike, new int[] {7}, 0),
			new ConvoBundle ("GN_BUCKETOFCHARM", nuclBucketOfCharm, new int[] {9,8}, 8),
			new ConvoBundle ("GN_BURTON", nuclBurton, new int[] {9,8}, 9),
			new ConvoBundle ("GN_FINALTHOUGHT", nuclFinalThought, new int[] {-1}, 10),
			
			new ConvoBundle ("NEW", nuclSecondYesDone, new int[] {-1}, 11), // 10
			new ConvoBundle ("NEW", nuclSecondYesFindBurton, new int[] {-1}, 12),
			new ConvoBundle ("NEW", nuclSecondLookout, new int[] {-1}, 13),
			new ConvoBundle ("NEW", nuclSecondGuarding, new int[] {-1}, 12),
			
			new ConvoBundle ("NEW", nuclSecondGo, new int[] {18,17,16,15}, 15),
			new ConvoBundle ("GN_GLUONCHARMS", nuclSecondGluUpdate, new int[] {18,17,16,15}, 16), // 15
			new ConvoBundle ("GN_GLUONROGUES", gluGoneYes, new int[] {18,17,16,15}, 17),
			new ConvoBundle ("GN_GLUONBURTON", gluGoneBurton, new int[] {18,17,16,15}, 18),
			new ConvoBundle ("GN_GLUONBYE", gluGoneBye, new int[] {-1}, 13),
			
			new ConvoBundle ("NEW", nuclLogoThird, new int[] {21,20}, 19),
			new ConvoBundle ("GN_LEPTONSPARTICLES", nuclLogoThirdYes, new int[] {21,20}, 20), // 20
			new ConvoBundle ("GN_LEPTONSDOOR", nuclLogoThirdNo, new int[] {25,24,23,22}, 25),
			new ConvoBundle ("GN_LEPTONSDOORCHOICE1", nuclLogoThirdNoInside, new int[] {28,27,26}, 28),
			new ConvoBundle ("GN_LEPTONSDOORCHOICE2", nuclLogoThirdNoInside, new int[] {28,27,26}, 28),
			new ConvoBundle ("GN_LEPTONSDOORCHOICE3", nuclLogoThirdNoInside, new int[] {28,27,26}, 28),
			new ConvoBundle ("GN_LEPTONSDOORCHOICE4", nuclLogoThirdNoInside, new int[] {28,27,26}, 28), // 25
			new ConvoBundle ("GN_LEPTONSPRYBARCHOICE1", nuclLogoThirdNoOutside, new int[] {29}, 29),
			new ConvoBundle ("GN_LEPTONSPRYBARCHOICE2", nuclLogoThirdNoOutside, new int[] {29}, 29),
			new ConvoBundle ("GN_LEPTONSPRYBARCHOICE3", nuclLogoThirdNoOutside, new int[] {29}, 29),
			new ConvoBundle ("GN_LEPTONHIGGS", nuclLogoDoorComplete, new int[] {-1}, 30),
			
			new ConvoBundle ("NEW", nuclLogoDoorCompleteDone, new int[] {-1}, 30), // 30
			new ConvoBundle ("NEW", nuclLogoCharmShort, new int[] {-1}, 49),
			new ConvoBundle ("NEW", nuclLogoLeptonComplete1, new int[] {-1}, 32),
			new ConvoBundle ("NEW", nuclLogoLeptonComplete2, new int[] {34,35}, 36),
			new ConvoBundle ("GN_ROGUESENTER", nuclLogoLeptonComplete3, new int[] {-1}, 36),
			new ConvoBundle ("GN_ROGUESRETURN", nuclLogoRoguesReturn, new int[] {-1}, 36), // 35
			new ConvoBundle ("NEW", nuclLogoRoguesFailWhatever, new int[] {34,35}, 36),
			
			new ConvoBundle ("NEW", nuclSecondNoYes, new int[] {39,38}, 37),
			new ConvoBundle ("GN_SECONDYES", nuclSecondNoYes2, new int[] {-1}, 10),
			new ConvoBundle ("GN_SECONDNO", nuclSecondNoNo, new int[] {41,40}, 37),
			new ConvoBundle ("GN_SECONDNUCLEUS", nuclSecondNucleus, new int[] {41,40}, 37), // 40
			new ConvoBundle ("GN_SECONDORANGE", nuclSecondOrange, new int[] {-1}, 10),
			
			new ConvoBundle ("NEW", nuclSecondGluReturn, new int[] {44,43}, 43),
			new ConvoBundle ("GN_SECONDGLUUPDATE", nuclSecondGluStatus, new int[] {44,43}, 43),
			new ConvoBundle ("GN_SECONDGLUBYE", nuclSecondGluBye, new int[] {-1}, 12),
			
			new ConvoBundle ("NEW", nuclSecondUpdateBurton, new int[] {-1}, 13), // 45
			new ConvoBundle ("NEW", nuclSecondUpdateBurtonDone, new int[] {48,47}, 46),
			new ConvoBundle ("GN_THIRDYES", nuclSecondUpdateBurtonDoneCharmYes, new int[] {-1}, 10),
			new ConvoBundle ("GN_THIRDNO", nuclSecondUpdateBurtonDoneNo, new int[] {41,40}, 46),
			new ConvoBundle ("NEW.", nuclSecondUpdateBurtonDoneLepton, new int[] {-1}, 12),
			
			new ConvoBundle ("GN_LOOKALIKE", nuclDoor2, new int[] {2,1,50}, 0), // 50
			new ConvoBundle ("NEW", nuclLogoDoorCompleteNo, new int[] {-1}, 51),
			new ConvoBundle ("NEW", nuclLogoCharmShortDone, new int[] {-1}, 52),
			new ConvoBundle ("NEW", nuclLogoRoguesFail, new int[] {-1}, 53),
			new ConvoBundle ("GN_SKIPYES1", nuclSecondYes, new int[] {-1}, 10),
			new ConvoBundle ("GN_SKIPNO", nuclSkipNo, new int[] {-1}, 0), // 55
			new ConvoBundle ("NEW", nuclSkipPrompt, new int[] {54,55}, 0)
        };
        // Sized to the table so that every choice index can be looked up; all entries start false,
        // so every choice is offered until it has been loaded through an explicit request.
        convoDone = new bool[convoBundles.Length];
        convoMax = convoBundles.Length;
        // Resets any Inspector value, so a new load always starts in the "nothing loaded" state
        // that Update maps to bundle 0 when no convoReturn is set.
        convoIndex = -1;
        // The defaults count back from the end of the table: with 57 bundles, convoSkipIndex is
        // 56, the skip prompt, and convoSkipTwiceIndex is 54, the recap. The fallback branch and
        // the TASKspokenToBurton and TASKspokenToZweigQuarks branches keep these defaults; the
        // other branches replace them with -1 or a fixed slot.
        myHandler.convoSkipIndex = convoBundles.Length - 1;
        myHandler.convoSkipTwiceIndex = convoBundles.Length - 3;
        // Flags are tested from the furthest progress to the earliest, so only the most advanced
        // flag that is set decides. For example, a save with both TASKspokenToBurton and
        // TASKcharmGLUany set takes the TASKcharmGLUany branch. Each branch stores a one-shot
        // convoReturn that Update plays on the handler's first advance in place of bundle 0.
        if (globals.taskArray[globals.TASKnucleusDoorOpen]) {
			myHandler.convoSkipIndex = -1;
			myHandler.convoSkipTwiceIndex = -1;
			// Door already open: with every rogue cleared the first talk is 53, which goes in at
			// once; otherwise it is 36, which offers the go-in or wait choice.
			if (globals.taskArray[globals.TASKclearedAllRogues]) {
				convoReturn = 53;
			} else {
            	convoReturn = 36;
			}
			// Only the two branches past the Higgs hair turn tapToTalk off and move the character
			// by 100 in x and 0.5 in z. The Gluon and Lepton branches also turn tapToTalk off but
			// move 200 in x, and the two early-progress branches turn it on.
			myHandler.tapToTalk = false;
			transform.position += new Vector3(100, 0, 0.5f);
			
        } else if (globals.taskArray[globals.TASKgotHiggsHair]) {
			myHandler.convoSkipIndex = -1;
			myHandler.convoSkipTwiceIndex = -1;
			// With TASKcharmEnough true and TASKclearedAllRogues false, this picks 33: the door
			// opens, but the player is asked whether to go in while rogues remain. Without enough
			// charm the pick is 31, which sends the player back out.
			if (globals.taskArray[globals.TASKcharmEnough]) {
				if (globals.taskArray[globals.TASKclearedAllRogues]) {
					convoReturn = 32;
				} else {
					convoReturn = 33;
				}
			} else {
				convoReturn = 31;
			}
			myHandler.tapToTalk = false;
			transform.position += new Vector3(100, 0, 0.5f);
			
		} else if (globals.taskArray[globals.TASKcharmLEPany]) {
            // Two earlier plays are checked before one, so a save with both flags gets 49. Only a
            // first play-through gets the full Lepton talk at 19 along with a skip target.
            if (globals.taskArray[globals.TASKplayedTwiceBefore]) {
				convoReturn = 49;
				myHandler.convoSkipIndex = -1;
				myHandler.convoSkipTwiceIndex = -1;
			} else if (globals.taskArray[globals.TASKplayedOnceBefore]) {
				convoReturn = 45;
				myHandler.convoSkipIndex = -1;
				myHandler.convoSkipTwiceIndex = -1;
			} else {
				convoReturn = 19;
				// Both skip indices point at 29, the Higgs assignment, and requesting 29 sets
				// skipping in Update, so a skip on this visit jumps to the end of the door talk.
				myHandler.convoSkipIndex = 29;
				myHandler.convoSkipTwiceIndex = 29;
			}
            myHandler.tapToTalk = false;
            transform.position += new Vector3(200, 0, 0);
        } else if (globals.taskArray[globals.TASKcharmGLUany]) {
            // Any earlier play goes to the short return talk at 42 with skipping off. A first
            // play-through gets 14, with 18, the Gluon goodbye, as the skip target.
            if (globals.taskArray[globals.TASKplayedOnceBefore]|| globals.taskArray[globals.TASKplayedTwiceBefore]) {
				convoReturn = 42;
				myHandler.convoSkipIndex = -1;
				myHandler.convoSkipTwiceIndex = -1;
			} else {
				convoReturn = 14;
				myHandler.convoSkipIndex = 18;
				myHandler.convoSkipTwiceIndex = 18;
			}
			myHandler.tapToTalk = false;
			transform.position += new Vector3(200, 0, 0);
		} else if (globals.taskArray[globals.TASKspokenToBurton]) {
			// Neither of these two branches touches the skip indices, so the defaults 56 and 54
			// set above still apply here.
			convoReturn = 12;
			myHandler.tapToTalk = true;
			transform.position += new Vector3(200, 0, 0);
        } else if (globals.taskArray[globals.TASKspokenToZweigQuarks]) {
			convoReturn = 10;
			myHandler.tapToTalk = true;
			transform.position += new Vector3(200, 0, 0);
        } else {
            // The fallback when no progress flag is set, and the only branch that mirrors the
            // sprite. On a first play-through convoReturn stays -1, so the first advance plays
            // bundle 0; after earlier plays it is 37 or, when TASKplayedTwiceBefore is set, 46.
            myAnim.FlipX();
            transform.position += new Vector3(200, 0, 0);
            if (globals.taskArray[globals.TASKplayedTwiceBefore]) {
                convoReturn = 46;
            } else if (globals.taskArray[globals.TASKplayedOnceBefore]) {
                convoReturn = 37;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
		
		// While the current bundle is anywhere from 7 to 12, convoSkipIndex is cleared on every
		// frame. The recap at 54 leads to 10, so a skip also ends up in this range and loses the
		// offer. convoSkipTwiceIndex is left unchanged here, and the log line prints on every
		// frame while the range holds.
		if ((convoIndex > 6) && (convoIndex < 13)) {
			Debug.Log("GOT THROUGH IMPORTANT PARTS OF GELLMANN CONVO, convoIndex = " + convoIndex);
			 myHandler.convoSkipIndex = -1;
		}
		// Bundles 19, 45 and 49 all raise TASKspokenToZweigLeptons. While one of them is current,
		// this polls each frame for that flag together with TASKtunnelerToWeinberg. Setting
		// TASKclearBosonBlock before the refresh makes the inner test fail on later frames, so
		// updateTaskDetails runs once. GameObject.Find looks up by name, so an object named
		// "Level" with a TileCreationScript on itself or a child must exist when this runs.
		if ((convoIndex == 19)|| (convoIndex == 45) || (convoIndex == 49)) {
			if (!clearedBosons) {	if ((globals.taskArray[globals.TASKspokenToZweigLeptons]) && (!clearedBosons)) {
					if ((globals.taskArray[globals.TASKtunnelerToWeinberg]) && (!globals.taskArray[globals.TASKclearBosonBlock])) {
							globals.taskArray[globals.TASKclearBosonBlock] = true;
							GameObject.Find("Level").GetComponentInChildren<TileCreationScript>().updateTaskDetails();
							Debug.Log ("Did the Convo 19 thing");
						}
			}}
		}
		
		// A value other than -1 asks for one specific bundle. This path takes precedence over
		// requestNextConvo in the same frame, and it is the only path that sets a convoDone entry
		// to true.
		if (myHandler.requestNextConvoIndex != -1) {
			// Requesting the skip prompt copies the current bundle's choice array reference onto
			// slot 55 (Length-2), so answering no returns the player to the menu they left. For
			// example, interrupting bundle 21 gives 55 the choices {25,24,23,22}. This reads
			// convoBundles[convoIndex], so a bundle must already be current.
			if (myHandler.requestNextConvoIndex == convoBundles.Length - 1) {
	            convoBundles[convoBundles.Length-2].choice = convoBundles[convoIndex].choice;
	            // Every done flag is cleared, so the restored menu, and each menu after it, lists
	            // again even the options picked before the skip.
	            for (int i=0; i<convoBundles.Length; i++) {
					convoDone[i] = false;
	                Debug.Log ("Set ConvoDone[i] to false");
	            }
			}
			// skipping is true for requests 54, 55 and 56 (Length-3 and above) and for 18 and 29,
			// the skip targets Start sets on first Gluon and Lepton visits; any other request sets
			// it to false.
			if ((myHandler.requestNextConvoIndex >=  convoBundles.Length - 3) || (myHandler.requestNextConvoIndex == 18) || (myHandler.requestNextConvoIndex == 29)) {
						myHandler.skipping = true;
						Debug.Log ("skipping = true");
			} else {
						myHandler.skipping = false;
						Debug.Log ("skipping = false");
			}
			if (convoIndex >= convoBundles.Length) {
				Debug.Log ("Invalid Conversation");
	        } else {
				// From here on convoIndex names the requested bundle, so the segment load, the
				// done mark and this frame's choice build all use it.
				convoIndex = myHandler.requestNextConvoIndex; // retrieves the convo specifed
				Debug.Log ("conversation " + convoIndex + " is valid");
			}
			// The handler receives the bundle's segment array directly, and convoLength always
			// matches that array's length, including the closing DONE segment.
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			// Marking the bundle done keeps it out of every later menu until the skip prompt
			// clears the flags.
			convoDone[convoIndex] = true;
			// Slots 34, 35, 36 and 53 are un-marked on every load, on this path and on the advance
			// path below. As a result 34 and 35, the go-in and wait answers offered by 33 and 36,
			// always show in the menu however often they were picked.
			convoDone[36] = false;
			convoDone[35] = false;
			convoDone[34] = false;
			convoDone[53] = false;
			// After bundle 5 loads, bundle 4's menu changes from {5,4} to {6,4}. Trace: once 5 has
			// played, a visit to 4 would list 5 and 4, both already done, and leave nothing to
			// pick; after the rewrite, 4 offers 6, the Charm talk. The new array replaces the one
			// set in Start for the rest of this object's life.
			if (convoIndex == 5) {
				convoBundles[4].choice = new int[] {6,4};
			}
		} else {
			// Advancing without a chosen index repeats the same un-marking and bundle-4 rewrite as
			// the path above, but does not set convoDone for the bundle it loads.
			if (myHandler.requestNextConvo) {
				convoDone[36] = false;
				convoDone[35] = false;
				convoDone[34] = false;
				convoDone[53] = false;
				if (convoIndex == 5) {
					convoBundles[4].choice = new int[] {6,4};
				}
				// A pending convoReturn is used once and then cleared, so the progress-based start
				// from Start plays a single time. For example, with TASKspokenToBurton set, the
				// first advance plays 12, the next one 13, then 12 again.
				if (convoReturn != -1) {
					convoIndex = convoReturn;
					convoReturn = -1;
					Debug.Log("Convo Return != -1");
				} else {
					// The first advance of a fresh load becomes bundle 0 only when Start left no
					// convoReturn.
					if (convoIndex == -1) { // for the very first conversation
						convoIndex = 0;
					} else {
						// Otherwise this follows the current bundle's next value. Bundles whose
						// next is their own index (19, 20, 30, 32, 37, 43, 46, 51, 52, 53) replay,
						// and 0 through 6, 55 and 56 all lead back to 0.
						convoIndex = convoBundles[convoIndex].next; // retrieves the next convo specified according to convoNum
					}
					Debug.Log("Convo Return != -1");
				}
				// noSkipAchievement is set whenever the advance path lands on bundle 0, including
				// when bundles 1 to 6 or 55 and 56 chain back into it; the explicit-index path
				// never sets it.
				if (convoIndex == 0) {
					myHandler.noSkipAchievement = true;
				}
				// The segments load the same way as on the explicit path. requestNextConvo is
				// cleared here so that one request causes one advance.
				myHandler.convo = convoBundles[convoIndex].segmentArray;
				myHandler.convoLength = myHandler.convo.Length;
				myHandler.requestNextConvo = false;
	        }
		}
        // Runs after any load above, so a load and a choice request in the same frame build the
        // menu from the new bundle. Both arrays take the full length of the choice list; a slot
        // whose target is already done keeps the default null text and index 0. Trace: at bundle
        // 14 after 16 has played, {18,17,16,15} gives the texts [q18, q17, null, q15] and the
        // indices [18, 17, 0, 15].
        if (myHandler.requestNextChoices) {
            // A null choice array and a {-1} marker produce the same result: nextChoiceIndex of
            // {-1} and null text.
            if (convoBundles[convoIndex].choice != null) {
                // Only the first entry is checked for the -1 marker, so a list such as {5,4} never
                // holds -1 beyond that position.
                if (convoBundles[convoIndex].choice[0] != -1) { // array size bigger than zero if more options
                    myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
                    myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
                    for (int i=0; i<convoBundles[convoIndex].choice.Length; i++) {
                        // The done flag is looked up by the target bundle's index, so every choice
                        // value in the table has to lie between 0 and Length-1.
                        if (convoDone[convoBundles[convoIndex].choice[i]] == false) {
                            // The menu text is the target bundle's question string, such as
                            // "GN_LETMEIN", not any text from its segments.
                            myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
                            myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
                        }
                    }
                } else { // for the rest
                    // Matches the {-1} "no choices" marker used in the bundle table, and the null
                    // text leaves no menu entries.
                    myHandler.nextChoiceIndex = new int[] {-1};
                    myHandler.nextChoiceText = null;
                }
            } else { // null for the rest
                myHandler.nextChoiceIndex = new int[] {-1};
                myHandler.nextChoiceText = null;
            }
            // The request is cleared so the menu is built once for each request and not again on
            // every frame.
            myHandler.requestNextChoices = false;
        }
    }
}
