/*
 * Runs one character's dialogue by filling a ConvoHandler on the same GameObject with settings and
 * a fixed table of conversation bundles, then choosing each frame which bundle the handler plays.
 * Start builds the segment arrays, wraps them in an indexed ConvoBundle table and, from saved task
 * flags, picks a one-shot starting bundle. Update answers three requests raised on the handler: a
 * specific bundle index, the next bundle in sequence, or the list of questions to offer. It also
 * forces a scripted scene the first time the character passes a set x position. Choice lists,
 * return indices, the hard-coded indices in Update and the skip logic all name bundles by their
 * position in the table, so reordering the table changes what each of those numbers points at.
 */
using UnityEngine;

public class Guard : MonoBehaviour {

	/// <summary>
	/// Taken from this GameObject in Start and passed to the handler, so the handler animates the
	/// guard through this sprite.
	/// </summary>
	public tk2dAnimatedSprite myAnim;
	/// <summary>
	/// Must be present on the same GameObject before Start runs, because every setting in Start is
	/// written through it.
	/// </summary>
	private ConvoHandler myHandler;

	//segment for each question and choices, see which have/haven't been asked

	//set the choice array with a -1 to skip the choices.

	public ConvoBundle[] convoBundles;
	/// <summary>
	/// Holds one flag per bundle, at the same positions as convoBundles. A flag is set whenever its
	/// bundle is loaded, and a bundle that is marked done is left out of later choice lists. Every
	/// flag is cleared when the skip-reaction bundle is requested.
	/// </summary>
	public bool[] convoDone;
	/// <summary>
	/// Position in convoBundles of the bundle now playing. While it is -1 nothing has played yet,
	/// so the next sequential request starts at bundle 0 unless convoReturn is set.
	/// </summary>
	public int convoIndex = -1;
	/// <summary>
	/// Set to the bundle count in Start, which is 24 with the current table.
	/// </summary>
	public int convoMax;
	/// <summary>
	/// Overrides the next sequential request once. When it is not -1, its value is used in place of
	/// the current bundle's next link and is then reset to -1. Start fills it from saved task
	/// flags.
	/// </summary>
	public int convoReturn = -1; //temporary return to convoindex


	/// <summary>
	/// True while the ARCH_BosonF sprite is hidden. Update therefore searches for that object only
	/// when conversation state flips, not on every frame.
	/// </summary>
	bool archHack; //hack to make bphoton disappear when in conversation

	bool skipped; //whether the conversation was skipped at all?

	void Start () {

		// Every assignment below dereferences this handler, so a missing ConvoHandler component
		// stops Start here.
		myHandler = this.gameObject.GetComponent<ConvoHandler> ();

		//graphics stuff
		myHandler.prefix = "guard_";
		myHandler.soundFolder = "guard";
		// All three states begin at "f", the pose that the transition names below start from and
		// return to (ftopoint and pointtof, ftoshrug and shrugtof, and so on).
		myHandler.currentState = "f";
		myHandler.nextState = "f";
		myHandler.resetState = "f";
		myHandler.idles = 3;
		myHandler.myColor = new Color (.80f, .95f, 1, 1);
		// These two values are replaced near the end of Start with indices computed from the table
		// length.
		myHandler.convoSkipIndex = 20;
		myHandler.convoSkipTwiceIndex = 22;	
		myHandler.setupBobAndWeave (true);
		//sprite setup
		myHandler.myAnimations = new string[] {"f","fsad","point","shrug","thumb","throw","turn"};
		// Three idle names, matching the idles count set above.
		myHandler.myIdles = new string[] {"idle1", "idle2", "idle3"};
		myHandler.myTalks = new string[] {"talk","sad","hooray", "thumb", "turn", "point"};
		myHandler.myTransitions = new string[] {"ftopoint", "ftoshrug", "ftothumb", "ftothrow", "ftoturn",
			"pointtof", "shrugtof", "thumbtof", "throwtof", "turntof"};

		// Needs a tk2dAnimatedSprite on this GameObject; the handler gets the same reference on
		// the next line.
		myAnim = gameObject.GetComponent<tk2dAnimatedSprite> ();
		myHandler.myAnim = myAnim;

		//sound stuff
		myHandler.scRange = 400;
		//convo array

		string guardPre = "guard_";
		// Cat lines use this prefix and guard lines use guardPre. Segments with a null prefix
		// (DONE, TASK, HACK) are control steps rather than lines spoken by either character.
		string catPre = "sc_r_";



		//run into guard for first time
		ConvoSegment[] first = new ConvoSegment[] {
			new ConvoSegment (catPre ,"WALK", "walk", true, "-128",null),
			new ConvoSegment(catPre,"WALK", "walk", true, "-128",null),
			new ConvoSegment (catPre, "FACE","right", true,null,null),
			new ConvoSegment(catPre,"SPOT",null,true, null,null),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(catPre,"TALK", "talk", true, "SC0305","Ah, here we are..."),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0301","Heh? Oh! Hooray! We're saved! Schrödinger's Cat is here!"),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0302","About time too, eh?"),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		//whatiszoo
		ConvoSegment[] second = new ConvoSegment[] {
			new ConvoSegment (catPre,"ANIM","talktosplay",false,null,null),
			new ConvoSegment(catPre,"TALK", "talksplay", false, "SC0306","So... what is this Particle Zoo anyway?"),
			new ConvoSegment (catPre,"ANIM","splaytotalk",true,null,null),
			new ConvoSegment(guardPre,"ANIM","ftopoint",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkpoint", false, "GU0303","Why, behind these doors we've got every elementary particle known to humankind!"),

			new ConvoSegment (catPre,"ANIM","thinktotalk",true,null,null),
			new ConvoSegment(guardPre,"ANIM","ftothumb",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkthumb", false, "GU0304","Plus some other ones humankind ain't worked out yet. Heh."),
			new ConvoSegment(guardPre,"ANIM","thumbtof",true,null,null),

			new ConvoSegment(catPre,"TALK", "talk", false, "SC0307","Neat! Always wanted to see a neutrino up close..."),
			new ConvoSegment(catPre,"ANIM","talkfaceyay",false,null,null),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturn", false, "GU0305","Uh... we don't have any neutrinos..."),
			new ConvoSegment(guardPre,"ANIM","talkturnum",false,null,null),
			new ConvoSegment(catPre,"ANIM","talkfaceaw",false,null,null),

			new ConvoSegment(catPre,"TALK", "ftotired", false, "SC0308","Aw."),
			new ConvoSegment(guardPre,"ANIM","turntof",true,null,null),
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0306","But they pass through here all the time! Heh heh!"),
			new ConvoSegment(catPre,"ANIM","tiredtof",true,null,null),
			new ConvoSegment(catPre,"ANIM","slap",true,"Sound/Slap",null),

			new ConvoSegment(guardPre,"ANIM","ftoshrug",false,null,null),
			new ConvoSegment(guardPre,"ANIM","shrugtof",true,null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		//whatishappened
		ConvoSegment[] third = new ConvoSegment[] {
			new ConvoSegment (catPre,"ANIM","talktothink",false,null,null),
			new ConvoSegment(catPre,"TALK", "talkthink", false, "SC0309","Can you fill me in on what happened here?"),
			new ConvoSegment (catPre,"ANIM","thinktotalk",true,null,null),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(guardPre,"ANIM","ftothumb",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkthumb", false, "GU0307","No official word from the Nucleus yet, but lemme tell you what I've heard..."),
			new ConvoSegment(guardPre,"ANIM","thumbtof",false,null,null),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0308","First, there was a hullaballoo!"),
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0309","...then, there was some sort of kerfuffle!"),
			new ConvoSegment(catPre,"ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0310","An-an-and just when you though it was over, there was a brouhaha!"),
			new ConvoSegment(catPre,"TALK", "talksad", true, "SC0401","Wow, that's... great intel."),
			new ConvoSegment(catPre,"ANIM","talkfacehuh",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0401","Now, there's a whole mole of nasties running amok back there..."),
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0402","PROPER CHAOS!"),
			new ConvoSegment(catPre,"TALK", "talkaction", true, "SC0402","Ha! I eat chaos for breakfast."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0403","Well, better get your bib on, bub."),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		//howtogetin
		ConvoSegment[] fourth = new ConvoSegment[] {
			new ConvoSegment(catPre,"TALK", "talkkick", true, "SC0403","Go on, open up, lemme at 'em..."),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturnum", false, "GU0404","Uh..."),
			new ConvoSegment(guardPre,"ANIM","talkturnum",false,null,null),
			new ConvoSegment(catPre,"ANIM","talktosplay",false,null,null),
			new ConvoSegment(catPre,"TALK", "talksplay", true, "SC0404","What? Come on!"),
			new ConvoSegment(catPre,"ANIM","splaytotalk",false,null,null),
			new ConvoSegment(catPre,"ANIM","bounce",false,null,null),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0405","See, Zoo's on automatic lockdown. Security thingo. "),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0406","No one gets in or out this way until someone shows up and sorts out this mess."),
			new ConvoSegment(catPre,"ANIM","talktosplay",false,null,null),
			new ConvoSegment(catPre,"TALK", "talksplay", true, "SC0405","But... I'm here to... uh... "),
			new ConvoSegment(catPre,"ANIM","splaytotalk",false,null,null),
			new ConvoSegment(catPre,"ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0407","I know, eh? Bit of a design flaw. Heh heh."),
			new ConvoSegment(guardPre,"ANIM","ftoshrug",false,null,null),
			new ConvoSegment(guardPre,"ANIM","shrugtof",false,null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		//Quark pond
		ConvoSegment[] fifth = new ConvoSegment[] {
			new ConvoSegment (catPre,"ANIM","talktosplay",false,null,null),
			new ConvoSegment(catPre,"TALK", "talksplay", false, "SC0406","Soooo... how do I get in?"),
			new ConvoSegment (catPre,"ANIM","splaytotalk",true,null,null),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturnum", false, "GU0408","Ummm..."),
			new ConvoSegment(catPre,"ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0409","OOH!"),
			new ConvoSegment(guardPre,"ANIM","ftothumb",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkthumb", false, "GU0410","There's a maintenance hatch around the back of this here wall..."),
			new ConvoSegment(catPre,"ANIM","talkfaceaw",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkthumb", false, "GU0411","Bit of a hike, but it should pop you through to the Quark Pond. "),
			new ConvoSegment(guardPre,"ANIM","ftopoint",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkpoint", false, "GU0412","From there it's a straight shot to the Nucleus, more or less."),
			new ConvoSegment(guardPre,"ANIM","pointtof",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0413","Best I can do."),
			new ConvoSegment(guardPre,"ANIM","ftoshrug",false,null,null),
			new ConvoSegment(guardPre,"ANIM","shrugtof",true,null,null),
			new ConvoSegment(null,"TASK",globals.TASKspokenToGuard.ToString(), true, null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		//Nucleus quark
		ConvoSegment[] sixth = new ConvoSegment[] {
			new ConvoSegment(catPre,"ANIM","talktonervous",false,null,null),
			new ConvoSegment(catPre,"TALK", "talknervous", true, "SC0408","Gulp...Quark pond?"),
			new ConvoSegment (catPre,"ANIM","nervoustotalk",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0414","Ooooh, the scaaariest place in the Zoooo..."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0415","Heh, for babies, that is."),
			new ConvoSegment(guardPre,"ANIM","ftopoint",false,null,null),
			new ConvoSegment(catPre,"ANIM","talkfaceaw",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkpoint", false, "GU0416","You're not a baby, are you?"),
			new ConvoSegment(catPre,"ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(guardPre,"ANIM","pointtof",false,null,null),
			new ConvoSegment(catPre,"ANIM","talktoangry",false,null,null),
			new ConvoSegment(catPre,"TALK", "talkangry",false, "SC0409","I'm not a baby!"),
			new ConvoSegment (catPre,"ANIM","angrytotalk",false,null,null),
			new ConvoSegment(catPre,"ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0417","Yeah? I'm 13.8 billion years old. You?"),
			new ConvoSegment(catPre,"TALK", "talkfaceeww", true, "SC0410","Uh..."),
			new ConvoSegment(catPre,"ANIM","talktonervous",false,null,null),
			new ConvoSegment(catPre,"ANIM","talkfacenervous",false,null,null),
			new ConvoSegment(guardPre,"ANIM","ftopoint",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkpoint", false, "GU0418","Baby."),
			new ConvoSegment(guardPre,"ANIM","pointtof",false,null,null),
			new ConvoSegment (catPre,"ANIM","nervoustotalk",false,null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		//whatis nucleus
		ConvoSegment[] seventh = new ConvoSegment[] {
			new ConvoSegment(catPre,"TALK", "talk", true, "SC1507","What is the Nucleus, exactly?"),
			new ConvoSegment(guardPre,"ANIM","ftopoint",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkpoint", true, "GU0419","That's our central command. They'll sort you out."),
			new ConvoSegment(guardPre,"ANIM","pointtof",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0420","Wouldn't want you stumbling around blindly having to work things out for yourself!"),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};

		//Thanks (to exit convo)
		ConvoSegment[] thanks = new ConvoSegment[] {
			new ConvoSegment(catPre,"TALK", "talkaction", true, "SC0412","Perfect. Should be easy. Thanks buddy."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0421","No sweat. Watch out for the leptons, eh? "),
			new ConvoSegment(catPre,"TALK", "idle1", true, "SC0413","Huh?"),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),		
			new ConvoSegment(guardPre,"TALK", "talkturn", true, "GU0422","Heh, nothin'."),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};

		//leave
		ConvoSegment[] leave = new ConvoSegment[] {
			new ConvoSegment(guardPre,"ANIM","ftothumb",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkthumb", false, "GU0501","Off ya go, then."),
			new ConvoSegment(guardPre,"ANIM","thumbtof",false,null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};

		// Bundle at table position 9, a short reminder pointing the way. It closes with a DONE
		// segment, as every segment array in this table does.
		ConvoSegment[] gotbb = new ConvoSegment[] {
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturn", false, "GU0502","Thataway."),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		// Bundle at table position 10, another reminder, which repeats the directions from bundle
		// 4 in a single line.
		ConvoSegment[] gotbrouhaha = new ConvoSegment[] {
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturn", false, "GU0503","Like I said, round the back."),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		// Bundle at table position 11, the scene Update forces the first time the character passes
		// x 7900. It opens with a HACK "CantSkip" step and a TASK step carrying TASKgotFirstUp.
		// That is the same flag Update sets so the trigger fires only once.
		ConvoSegment[] quark = new ConvoSegment[] {
			new ConvoSegment(null,"HACK","CantSkip", true,null,null),
			new ConvoSegment(null,"TASK",globals.TASKgotFirstUp.ToString(),true,null,null),
			new ConvoSegment (catPre,"FACE","right", true,null,null),
			new ConvoSegment(catPre,"SPOT",null,true, null,null),
			new ConvoSegment (catPre,"TALK", "scared", false, "SC0501","GAAAAAH!"),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturn",true ,"GU0504","What? Him? He ain't nothin' to worry about..."),
			new ConvoSegment (catPre,"TALK", "talksad", false, "SC0502","What is it?"),
			new ConvoSegment (catPre,"ANIM","ftocrouch",false,null,null),
			new ConvoSegment (catPre,"ANIM","crouch",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturn", false, "GU0505","Just a quark. They're harmless... mostly."),
			new ConvoSegment(guardPre,"TALK", "talkturn", false, "GU0506","Well, THAT one is..."),
			new ConvoSegment(guardPre,"TALK", "talkturn", true, "GU0507","That there's an up quark."),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment (catPre,"ANIM","crouchtof",false,null,null),
			new ConvoSegment (catPre,"ANIM","talktocoo",false,null,null),
			new ConvoSegment (catPre,"TALK", "talkcoo", false, "SC0504","Hey little guy..."),
			new ConvoSegment (catPre,"ANIM","coo",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0508","They like to lift things and move it around and that. Kinda helpful, actually."),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment (catPre,"ANIM","coototalk",false,null,null),
			new ConvoSegment (catPre,"ANIM","ftocrouch",false,null,null),
			new ConvoSegment (catPre,"WALK","crawl",false,"500",null),
			new ConvoSegment (catPre,"ANIM","crouchtof",false,null,null),
			new ConvoSegment (catPre, "FACE","right", false,null,null),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"ANIM","talkturnum",false,null,null),
			new ConvoSegment (catPre, "FACE","right", true,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturn", false, "GU0509","Hey, he likes you."),
			new ConvoSegment(guardPre,"ANIM","talkturnum",false,null,null),
			new ConvoSegment (catPre,"TALK", "talksplay", true, "SC0507","Hey, uh, heh heh... he's following me?"),
			new ConvoSegment (catPre, "FACE","right", false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturn", true ,"GU0514","They do that!"),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0513","Anyway, like I said, keep following this wall, entrance is around the back."),
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0506","Gotcha."),
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0505","Thanks, dude."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0512","Meh."),
			new ConvoSegment(guardPre,"ANIM","ftoshrug",false,null,null),	
			new ConvoSegment(guardPre,"ANIM","shrugtof",false,null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};

		// Bundle at table position 12. It replays the closing exchange of the quark scene using
		// the same sound ids (SC0505, GU0512, GU0513, SC0506).
		ConvoSegment[] gotquarkLBrouhaha = new ConvoSegment[] {
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0505","Thanks, dude."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0512","Meh."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0513","Anyway, like I said, keep following this wall, entrance is around the back."),
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0506","Gotcha."),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		// Bundle at table position 13. It replays the "following me" exchange from the quark scene
		// with sound ids SC0507 and GU0514.
		ConvoSegment[] gotquarkLGotbb = new ConvoSegment[] {
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0507","Hey, uh, heh heh... he's following me?"),
			new ConvoSegment(guardPre,"TALK", "talk", true ,"GU0514","They do that!"),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		//nexttime
		ConvoSegment[] nexttime = new ConvoSegment[] {
			new ConvoSegment(null,"HACK","CantSkip", true,null,null),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0701","Hey, Schrödinger's Cat! Welcome back!"),
			new ConvoSegment(catPre,"TALK", "talk", true, "SC0714","Hey Charlie. Keeping well?"),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0702","Enh, can't complain. Well, except for all the escaped whatsits and folks getting eaten and that."),
			new ConvoSegment(catPre,"TALK", "talk", true, "SC0715","Ah. So, same as last time."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0703","Yep."),
			new ConvoSegment(catPre,"TALK", "talk", true, "SC0801","Do I have to go round the back to get in again?"),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0801","Eh? Oh, no we fixed that! "),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0802","I mean, you can go round that way if you need a bit of a refresh, or I could just let you in the front here."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0803","This way pops you straight through to the Quarks, more or less."),
			new ConvoSegment(null,"TASK",globals.TASKspokenToGuard.ToString(), true, null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};

		//yes

		ConvoSegment[] backdoorfront = new ConvoSegment[] {
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0802","Hey, great! See you around, man."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0804","You know it."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0805","Oh, hey, by the way, we've changed the layout of the entire place."),
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0803","Huh?"),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0806","Yeah, we moved this over there, that over here, like a big old shuffle."),
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0804","Why?"),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0807","Meh. Gotta keep things fresh. Have a good one!"),
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0805","You too."),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};

		//yes2

		ConvoSegment[] backdoorback = new ConvoSegment[] {
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0806","Think I'll go round the back to the access hatch again. Couldn't hurt to brush up a little on my combo reflexes."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0808","Suit yourself."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0809","Anything else you might have forgotten?"),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		// Bundle at table position 17. It appears in the choice list of bundle 16 and offers no
		// further choices.
		ConvoSegment[] nothanks = new ConvoSegment[] {
			new ConvoSegment (catPre,"TALK", "talk", true, "SC0807","Nope, ready to roll."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0810","Okee dokee!"),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		// Bundle at table position 18. Its middle TALK step has no sound id and carries "toss" as
		// its text.
		ConvoSegment[] toss = new ConvoSegment[] {
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0811","Oh hey, almost forgot! "),
			new ConvoSegment(guardPre,"TALK", "talk", true, null, "toss"),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0812","Ah, nuts."),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		// Bundle at table position 19, which Start uses as the opening for a third or later play.
		// Its choice list {15,16} offers the front-door and back-door bundles.
		ConvoSegment[] comeback = new ConvoSegment[] {
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0813","Back for more? "),
			new ConvoSegment (catPre,"TALK", "talkaction", true, "SC0808","You know it."),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0814","Okee dokee. In the front or round the back?"),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};

		//skip?
		ConvoSegment[] nextnext = new ConvoSegment[] {
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0901","Ah, well, look at Mister Speedypants!"),
			new ConvoSegment(guardPre,"TALK", "talkhooray", true, "GU0902","Seems we got ourselves a dialogue skipper!"),
			new ConvoSegment (catPre,"ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0903","You in a hurry or something?"),
			new ConvoSegment (catPre,"ANIM","talktonervous",false,null,null),
			new ConvoSegment (catPre,"ANIM","talkfacenervous",false,null,null),
			new ConvoSegment(guardPre,"ANIM","ftopoint",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkpoint", false, "GU0904","You a speed reader? Is that it?"),
			new ConvoSegment(guardPre,"ANIM","pointtof",true,null,null),
			new ConvoSegment (catPre,"ANIM","nervoustotalk",true,null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		//excuse me
		ConvoSegment[] nextnextnext = new ConvoSegment[] {
			new ConvoSegment (catPre,"ANIM","talktosplay",false,null,null),
			new ConvoSegment(catPre,"TALK", "talksplay", false, "SC0901","No, sorry, didn't mean to be rude. You were saying?"),
			new ConvoSegment (catPre,"ANIM","splaytotalk",true,null,null),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturn", true, "GU0906","Hmph, don't even remember your question now."),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		//canyouhurryup
		ConvoSegment[] cohurryup = new ConvoSegment[] {
			new ConvoSegment(catPre,"TALK", "talksad", true, "SC0902","Look, I'd kinda like to get on with things if it's all the same to you."),
			new ConvoSegment(guardPre,"ANIM","ftoturn",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkturn", true,"GU0907" ,"Hmph, fine. Best of luck with that attitude."),
			new ConvoSegment(guardPre,"ANIM","turntof",false,null,null),
			new ConvoSegment(guardPre,"ANIM","ftothumb",false,null,null),
			new ConvoSegment(guardPre,"TALK", "talkthumb", true, "GU0410","There's a maintenance hatch around the back of this here wall."),
			new ConvoSegment(guardPre,"TALK", "talkthumb", false,"GU0501","Off ya go, then." ),
			new ConvoSegment(guardPre,"ANIM","thumbtof",false,null,null),
			new ConvoSegment(null,"TASK",globals.TASKspokenToGuard.ToString(), true, null,null),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};
		//how are you 
		ConvoSegment[] nextnextnextnext = new ConvoSegment[] {
			new ConvoSegment(catPre,"ANIM","idle3",true,null,null),
			new ConvoSegment(guardPre,"TALK", "talk", true, "GU0908","Well, look who's back. My hero."),
			new ConvoSegment(null, "DONE",null,true, null,null)
		};

		// Positions in this table: 0–7 are first-visit questions, 8–13 are reminders and the quark
		// scene, 14–19 are return visits, 20 is the greeting once the guard has already been
		// spoken to, and 21–23 are the skip branch. A choice array whose first entry is -1 offers
		// nothing. As an example, bundle 0 offers {3,2,1}, so the player can pick bundle 3, 2 or 1
		// next. After bundle 3, Update rewrites the lists of bundles 1 and 2.
		convoBundles = new ConvoBundle[] {
			new ConvoBundle ("GU_FIRSTGAME",
				first,
				new int[]{3,2,1},
				9),
			new ConvoBundle ("GU_WHATISZOO",
				second,
				new int[]{3,2,1},
				9),
			new ConvoBundle ("GU_WHATHAPPENED",
				third,
				new int[]{3,2,1},
				9),
			new ConvoBundle ("GU_LEMMEATEM",
				fourth,
				new int[]{4,2,1},
				9),
			new ConvoBundle ("GU_HOWTOGETIN",
				fifth,
				new int[]{7,6,5},
				9),
			new ConvoBundle ("GU_QUARKPOND",
				sixth,
				new int[]{7,6,5},
				9),
			new ConvoBundle ("GU_NUCLEUS",
				seventh,
				new int[]{7,6,5},
				9),
			new ConvoBundle ("GU_THANKS",
				thanks,
				new int[]{-1},
				9),

			new ConvoBundle ("NEW",
				leave,
				new int[]{-1},
				9),
			new ConvoBundle ("NEW",
				gotbb,
				new int[]{-1},
				10),
			new ConvoBundle ("NEW",
				gotbrouhaha,
				new int[]{-1},
				8),
			new ConvoBundle ("NEW",
				quark,
				new int[]{-1},
				9),
			//gotquark

			new ConvoBundle ("NEW",
				gotquarkLBrouhaha,
				new int[] {-1},
				9),
			new ConvoBundle ("NEW",
				gotquarkLGotbb,
				new int[] {-1},
				9),

			new ConvoBundle ("NEW",
				nexttime,
				new int[]{15,16},
				8),
			new ConvoBundle ("GU_SECONDGAMEFRONTDOOR",
				backdoorfront,
				new int[] {-1},
				8),
			new ConvoBundle ("GU_SECONDGAMEBACKDOOR",
				backdoorback,
				new int[]{17,6,2,1},
				9),
			new ConvoBundle ("Nope.",
				nothanks,
				new int[]{-1},
				9),

			new ConvoBundle ("NEW",
				toss,
				new int[]{-1},
				9),
			new ConvoBundle ("NEW",
				comeback,
				new int[]{15,16},
				8),
			new ConvoBundle ("NEW",
				nextnextnextnext,
				new int[] {-1},
				9),
			new ConvoBundle ("GU_SKIPYES",
				cohurryup,
				new int[] {-1},
				8),
			new ConvoBundle ("GU_SKIPNO",
				nextnextnext,
				new int[] {3,2,1},
				8),
			new ConvoBundle ("NEW",
				nextnext,
				new int[] {22,21},
				8)

		};

		// With 24 bundles, the skip index becomes 23 (the "Mister Speedypants" reaction) and the
		// skip-twice index becomes 21 (the hurry-up reply). Update's skip checks use the same
		// Length-based positions, so bundles appended after these three would shift all of them.
		myHandler.convoSkipIndex = convoBundles.Length-1;
		myHandler.convoSkipTwiceIndex = convoBundles.Length-3;

		// Sized only after the table exists, so there is one flag per bundle and all start false.
		// Setting convoIndex to -1 makes the first sequential request begin at bundle 0 unless
		// convoReturn is set below.
		convoDone = new bool[convoBundles.Length];
		convoMax = convoBundles.Length;
		convoIndex = -1;

		// Later checks overwrite earlier ones, so precedence runs: spoken to guard (20) over
		// played twice (19) over played once (14). For example, a player who has played once and
		// already spoken to the guard starts at bundle 20. For repeat players, tapToTalk is
		// switched off.
		if (globals.taskArray[globals.TASKplayedOnceBefore]) {
				convoReturn = 14;
				myHandler.tapToTalk = false;
		}
		if (globals.taskArray[globals.TASKplayedTwiceBefore]) {
				convoReturn = 19;
				myHandler.tapToTalk = false;
		}

		// Bundles 4, 14 and 21 each contain a TASK step carrying TASKspokenToGuard. Once that flag
		// is saved, the short greeting bundle replaces the longer openings. This branch leaves
		// tapToTalk as it was.
		if (globals.taskArray[globals.TASKspokenToGuard]) {
			    convoReturn = 20;
		}

	}

	
	// Update is called once per frame
	void Update () {

		//bphoton hide
		if (globals.inConversation) {
			// The sprite is made fully transparent with Color.clear rather than disabled, and only
			// on the first frame of a conversation.
			if(!archHack) {
				GameObject.Find("ARCH_BosonF").GetComponent<tk2dSprite>().color = Color.clear;
				archHack = true;
			}
		} else if (archHack) {
			// Restores full white once the conversation ends, and clears the flag so the next
			// conversation can hide the sprite again.
			GameObject.Find("ARCH_BosonF").GetComponent<tk2dSprite>().color = Color.white;
			archHack = false;
		}

		
		// Applies only on a first play, when neither replay flag is saved. In that case the quark
		// scene is forced by position rather than offered as a choice.
		if (!globals.taskArray [globals.TASKplayedOnceBefore] && !globals.taskArray [globals.TASKplayedTwiceBefore]) {
			// Looks up "Character" by name every frame until TASKgotFirstUp is set, and compares
			// its world x against 7900.
			if (GameObject.Find ("Character").transform.position.x > 7900 
			    && !globals.taskArray[globals.TASKgotFirstUp]) {
				// Sets both the current index and the handler's request to 11. The request block
				// below therefore loads bundle 11 in the same frame, and setting TASKgotFirstUp
				// keeps this branch from firing again.
				convoIndex = 11;
				myHandler.requestNextConvoIndex = 11;
				globals.taskArray [globals.TASKgotFirstUp] = true;
				myHandler.tapToTalk = false;
			}
		}



		//Cat is asking him a new question
		//handle queries vs skipping

		if (myHandler.requestNextConvoIndex != -1 ) {
						int x;

			// A request for the last bundle (23, the skip reaction) first copies the current
			// bundle's choice list onto bundle 22, the "sorry, you were saying?" reply, so
			// answering it offers the same questions again. It then clears every done flag so that
			// all questions become available again. The choice list is read from convoIndex before
			// convoIndex changes to the request.
			if (myHandler.requestNextConvoIndex == convoBundles.Length-1) {
				convoBundles [convoBundles.Length-2].choice = convoBundles [convoIndex].choice;

				for(x=0;x<convoBundles.Length;x++) {
					convoDone[x] = false;
				}
			}

			// Positions 21, 22 and 23 form the skip branch. Any request at or above 21 sets
			// skipping, and any lower request clears it.
			if (myHandler.requestNextConvoIndex >= convoBundles.Length-3 ) {
				myHandler.skipping = true;
			} else {
				myHandler.skipping = false;
			}

			if (convoIndex >= convoBundles.Length ) {
				Debug.Log ("Invalid Conversation");
			} else {
				// The requested index becomes current. Its segments and their count go to the
				// handler, and its done flag is set so it drops out of later choice lists.
				convoIndex = myHandler.requestNextConvoIndex;
			}
			myHandler.convo = convoBundles [convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			
			convoDone[convoIndex] = true;
			
		} else if (myHandler.requestNextConvo) {

			//set up the next convo	

			//first check if return index is set.
			if (convoReturn != -1) {
					// The return index is consumed once. After it has been used, sequential
					// requests follow the next links again.
					convoIndex = convoReturn;
					convoReturn = -1;
			} else if (convoIndex == -1) {
				// With nothing played and no return index, the sequence starts at the
				// first-meeting bundle.
				convoIndex = 0;
			} else { 
				// Follows the next link stored on the bundle that has just played.
				convoIndex = convoBundles [convoIndex].next;
			}

			// Starting at bundle 0 turns on the handler's noSkipAchievement flag. Nothing in this
			// class turns it off.
			if (convoIndex == 0) {
				myHandler.noSkipAchievement = true;
			}

			//convoindex now set
			myHandler.convo = convoBundles [convoIndex].segmentArray;

			myHandler.convoLength = myHandler.convo.Length;

			// Cleared so the sequence advances only once per request. The done flag below marks
			// the bundle as asked.
			myHandler.requestNextConvo = false;
			convoDone[convoIndex] = true;
			
		}

		// Builds the question list for the bundle now current, translating its choice positions
		// into question text and bundle indices for the handler.
		if (myHandler.requestNextChoices) {

			//set up the possible choices given the current index.
			if (convoIndex == 3) {
				// After bundle 3 has played, bundles 1 and 2 that have not been asked yet get the
				// choice list {4,2,1}. Asking them later then offers bundle 4 in place of the
				// already used bundle 3. A bundle that has already played keeps its original list.
				if (!convoDone[1]) {
					convoBundles[1].choice = new int[]{4,2,1};
				}
				if (!convoDone[2]) {
					convoBundles[2].choice = new int[]{4,2,1};
				}
			}


			// A null choice list is treated the same as one starting with -1: the handler receives
			// {-1} and no text.
			if (convoBundles[convoIndex].choice != null) {

				if (convoBundles[convoIndex].choice[0] != -1) { //-1  is no choice
					// Both arrays are sized to the full choice list. Entries for bundles already
					// done keep null text and index 0. For example, bundle 4 offers {7,6,5}; if 6
					// has been asked, the texts are [question of 7, null, question of 5] and the
					// indices are [7, 0, 5].
					myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
					myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
					for (int t = 0; t < convoBundles[convoIndex].choice.Length; t++) {
						if (convoDone[convoBundles[convoIndex].choice[t]] != true) {
							myHandler.nextChoiceText [t] = convoBundles [convoBundles [convoIndex].choice [t]].question;
							// The index stored is the table position of the offered bundle, which
							// the handler can later return through requestNextConvoIndex.
							myHandler.nextChoiceIndex [t] = convoBundles [convoIndex].choice [t];
						}
					}
				} else {
					// A single -1 with null text tells the handler there is nothing to offer. This
					// is the same marker the table uses for bundles without questions.
					myHandler.nextChoiceIndex = new int[]{-1};
					myHandler.nextChoiceText = null;
				}
			} else {
				myHandler.nextChoiceIndex = new int[]{-1};
				myHandler.nextChoiceText = null;
			}

			// Cleared so that the list is rebuilt only when the handler asks again.
			myHandler.requestNextChoices = false;
			
		}


	}
}
