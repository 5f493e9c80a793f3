/*
 * Drives the player character's spoken reactions: Start fills the shared ConvoHandler with this
 * speaker's settings and registers eighteen bundles of dialogue segments. Each frame, Update turns
 * a request string in globals.scDialogue, or entry into certain zones, into a bundle index.
 * sayRandomPhrase hands the handler one segment picked at random and leaves the player free to
 * move. stopAndSayAll hands over a whole bundle, freezes movement and marks a conversation as
 * running. Both clear globals.scDialogue so that a request is handled only once.
 */
using UnityEngine;

/// <summary>
/// Needs a ConvoHandler on the same GameObject; every method reads or writes it through myHandler,
/// which Start sets.
/// </summary>
public class SCDialogue : MonoBehaviour {
	ConvoHandler myHandler;
	/// <summary>
	/// Start sets this to -1 and nothing else in this class changes it; bundles are chosen by the
	/// fixed indices in Update.
	/// </summary>
	public int convoIndex = -1;
	public ConvoBundle[] convoBundles;
	/// <summary>
	/// One flag per bundle, sized in Start; this class never sets any of them.
	/// </summary>
	public bool[] convoDone;
	public int convoMax;

	/// <summary>
	/// Bos2Hack, Bos3Hack and Bos4Hack each latch after their zone line plays, so each plays once
	/// for the life of this component.
	/// </summary>
	bool Bos2Hack, Bos2ExitHack, Bos3Hack, Bos4Hack;

	/// <summary>
	/// The segment last picked from each bundle by sayRandomPhrase, used to avoid repeating it;
	/// every entry starts at 0.
	/// </summary>
	int[] randomIndex;

	// Use this for initialization
	void Start () {
		// Everything below writes into this handler, so it must exist before Start's first use of
		// myHandler.
		myHandler = gameObject.GetComponent<ConvoHandler>();
		
		myHandler.prefix = "sc_r_";
		myHandler.soundFolder = "sc";
		
		myHandler.currentState = "f";
		myHandler.nextState = "f";
		myHandler.resetState = "f";
		
		myHandler.idles = 0;

		// Opaque white.
		myHandler.myColor = new Color(1.0F, 1.0F, 1.0F, 1.0F);
		
		myHandler.setupBobAndWeave(false);

		// One animation, idle, talk and transition name each.
		myHandler.myAnimations = new string[]{"f"};
		myHandler.myIdles = new string[]{"idle1"};
		myHandler.myTalks = new string[]{"talk"};
		myHandler.myTransitions = new string[]{"ftorun"};
		myHandler.myAnim = GetComponent<tk2dAnimatedSprite>();

		// Three slots; scPositions gets three values to match.
		myHandler.myPositions = new float[3];
		myHandler.scPositions = new float[]{-500, 500, 200};

		myHandler.tapToTalk = true;

		// Same prefix as myHandler.prefix, passed as the first argument of every segment built
		// here.
		string p = "sc_r_";
		// Success, CloseCall and Fail are pools for sayRandomPhrase, which plays one segment from
		// them per request, never the whole array.
		ConvoSegment[] Success =
		{
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0508", "Nice!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0601", "Coola Boola!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0602", "Combinatorical!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0603", "Quarktacular!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0604", "Science-eriffic!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0605", "Phystastic!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0606", "Permutastic!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0607", "Wasn't that tough."),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0608", "Sweet!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0609", "Yeah!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0610", "Slabam!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0611", "Nailed it!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0612", "Crisis averted."),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0613", "Problem solved."),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0614", "Ergo: I rock."),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0616", "I should tweet about that."),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0617", "They should name a constant after me."),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0618", "Easy as 3.1415926...uh...5?"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0620", "I win, therefore I rock.")
		};
		ConvoSegment[] CloseCall =
		{
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0621", "Uh huh..."),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0622", "Riiight..."),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0623", "Okee dokee..."),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0624", "We can go with that..."),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0626", "That was a bit weak, to be honest."),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0630", "Aw."),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0631", "That motion was pretty Brownian."),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0632", "Derp.")
		};
		ConvoSegment[] Fail =
		{
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0628", "Holy Higgs!"),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0629", "Combo fail."),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0627", "Miss."),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0630", "Aw."),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0631", "That motion was pretty Brownian."),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0632", "Derp."),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0633", "Just to put a positive spin on it, let’s give this one an F+."),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0634", "Missed it by... that much."),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0701", "That last attempt was spectacular... times zero."),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0702", "Death-tacular!"),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC2212", "Aw, whaaaat? "),
			new ConvoSegment(p, "TALK", "talkfaceeww", true, "SC2308", "Swell."),
			new ConvoSegment(p, "TALK", "talk", true, "SC2506", "Sigh.")
		};
		// Shorter failure pool, registered below as "Surprise" and played for the SURPRISEATTACK
		// request.
		ConvoSegment[] Fail2 =
		{
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0630", "Aw."),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC0632", "Derp."),
			new ConvoSegment(p, "TALK", "talksplay", true, "SC2212", "Aw, whaaaat? "),
			new ConvoSegment(p, "TALK", "talkfaceeww", true, "SC2308", "Swell."),
			new ConvoSegment(p, "TALK", "talk", true, "SC2506", "Sigh.")
		};


		// A scripted sequence rather than a pool: stopAndSayAll plays it in order. It opens with a
		// TASK segment naming TASKfirstPoison, and Update starts it only while that task's flag is
		// false.
		ConvoSegment[] First_Death =
		{
			new ConvoSegment(null, "TASK", globals.TASKfirstPoison.ToString(), true, null, null),
			new ConvoSegment(p, "TALK", "talknervous", false, "SC0704", "Ugh, what is this stuff?"),
			new ConvoSegment(null, "HACK", "DeathPrompt", true, null, null),
			new ConvoSegment(p, "FACE", "right", false, null, null),
			new ConvoSegment(p, "ANIM", "water", false, null, null),
			new ConvoSegment(p, "FACE", "right", true, null, null),
			new ConvoSegment(p, "TALK", "talksad", false, "SC0705", "Feels like that jelly they put in tins of cheap cat food, but more likely it’s dark energy or underdense plasma or something."),
			new ConvoSegment(p, "ANIM", "idle2", false, null, null),
			new ConvoSegment(p, "ANIM", "talktoangry", false, null, null),
			new ConvoSegment(null, "HACK", "DeathPromptOff", true, null, null),
			new ConvoSegment(p, "TALK", "talkangry", false, "SC0706", "Whatever it is, it’s getting in my fur, and I will not be touching it again if I can help it."),
			new ConvoSegment(p, "ANIM", "angrytotalk", false, null, null),
			new ConvoSegment(p, "FACE", "right", false, null, null),
			new ConvoSegment(p, "FACE", "right", true, null, null),
			new ConvoSegment(p, "ANIM", "idle2", true, null, null)
			
		};
		ConvoSegment[] Enemy =
		{
			new ConvoSegment(p, "TALK", "talkscared", true, "SC0707", "What the...?"),
			new ConvoSegment(p, "TALK", "talkangry", true, "SC0708", "Jeepers, not this guy again."),
			new ConvoSegment(p, "TALK", "talkaction", true, "SC0709", "Alright, you negative little beastie...")
		};
		ConvoSegment[] EndTutorial =
		{
			new ConvoSegment(p, "TALK", "talk", true, "SC0710", "Huh. That wasn’t so bad."),
			new ConvoSegment(p, "TALK", "talk", true, "SC0711", "Mind you, technically I’m still not even inside the zoo yet.")
		};

		ConvoSegment[] AnotherGuy =
		{
			new ConvoSegment(p, "TALK", "talk", true, "SC0713", "Hey, who's this guy?")
		};

		ConvoSegment[] FirstGuy =
		{
			new ConvoSegment(p, "TALK", "talk", true, "SC0712", "Hey, who's this charming fellow?")
		};

		ConvoSegment[] orangeGuy = 
		{
			new ConvoSegment(p, "TALK", "talkcoo", true, "SC2401", "Ah! There you are..."),
			new ConvoSegment(p, "TALK", "talkthink", true, "SC2402", "They really are quite charming."),
			new ConvoSegment(p, "TALK", "talkaction", true, "SC2403", "That's another one for the charm bucket."),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0608", "Sweet!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0609", "Yeah!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0508", "Nice!")
		};

		// Mixes FACE, ANIM, WAIT and WALK segments with one line of speech; played whole for
		// LEPTONJUNGLE.
		ConvoSegment[] WoofBuilding =
		{
			new ConvoSegment(p, "FACE", "right", true, null, null),
			new ConvoSegment(p, "ANIM", "talktothink", false, null, null),
			new ConvoSegment(p, "TALK", "talkthink", false, "SC3310", "One does not simply... walk... into the Lepton Jungle."),
			new ConvoSegment(p, "ANIM", "talktothink", true, null, null),
			new ConvoSegment(p, "WAIT", null, true, "1", null),
			new ConvoSegment(p, "ANIM", "talktonervous", false, null, null),
			new ConvoSegment(p, "ANIM", "talkfacenervous", false, null, null),
			new ConvoSegment(p, "ANIM", "nervoustotalk", false, null, null),
			new ConvoSegment(p, "ANIM", "talktosplay", false, null, null),
			new ConvoSegment(p, "ANIM", "splaytotalk", true, null, null),
			new ConvoSegment(p, "FACE", "right", false, null, null),
			new ConvoSegment(p, "WALK", "walksad", false, "-100", null)
		};

		ConvoSegment[] WoofHike =
		{
			new ConvoSegment(p, "ANIM", "talktonervous", false, null, null),
			new ConvoSegment(p, "TALK", "talknervous", false, "SC4309", "Woof. Talk about a hike."),
			new ConvoSegment(p, "ANIM", "nervoustotalk", true, null, null)
		};

		ConvoSegment[] BigBuilding =
		{
			new ConvoSegment(p, "ANIM", "talktothink", false, null, null),
			new ConvoSegment(p, "ANIM", "thinktotalk", true, null, null)
		};

		ConvoSegment[] Levels =
		{
			new ConvoSegment(p, "ANIM", "idle2", false, null, null),
			new ConvoSegment(p, "TALK", "talk", true, "SC4310", "Ah, good, it’s leveling off."),
			new ConvoSegment(p, "ANIM", "talktothink", false, null, null),
			new ConvoSegment(p, "TALK", "talkthink", false, "SC4308", "I keep wondering how these big fellas get up so high."),
			new ConvoSegment(p, "ANIM", "thinktotalk", true, null, null)
		};

		ConvoSegment[] Yoctometers =
		{
			new ConvoSegment(p, "ANIM", "talktonervous", false, null, null),
			new ConvoSegment(p, "TALK", "talknervous", false, "SC4311", "I don’t like heights much. Not a good fear when you’re only a couple of yoctometers tall. "),
			new ConvoSegment(p, "ANIM", "nervoustotalk", true, null, null)
		};

		// Played one line at a time for the HIGGS request.
		ConvoSegment[] nonSpecificZoo =
		{
			new ConvoSegment(p, "TALK", "talk", true, "SC4307", "Man, how tall is this place?"),
			new ConvoSegment(p, "TALK", "talk", true, "SC4308", "I keep wondering how these big fellas get up so high."),
			new ConvoSegment(p, "TALK", "talk", true, "SC4309", "Woof. Talk about a hike."),
			new ConvoSegment(p, "TALK", "talk", true, "SC4310", "Ah, good, it’s leveling off."),
			new ConvoSegment(p, "TALK", "talk", true, "SC4311", "I don’t like heights much. Not a good fear when you’re only a couple of yoctometers tall. "),
		};

		ConvoSegment[] Checkpoint =
		{
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0508", "Nice!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0601", "Coola Boola!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0602", "Combinatorical!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0603", "Quarktacular!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0604", "Science-eriffic!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0605", "Phystastic!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0606", "Permutastic!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0608", "Sweet!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0609", "Yeah!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0610", "Slabam!"),
			new ConvoSegment(p, "TALK", "talkkick", true, "SC0611", "Nailed it!")
		};

		// Pool for the TUTINFO request; it reuses lines from other pools.
		ConvoSegment[] Instructions =
		{
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0621", "Uh huh..."),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0713", "Hey, who's this guy?"),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0622", "Riiight..."),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0623", "Okee dokee..."),
			new ConvoSegment(p, "TALK", "talkscared", true, "SC0707", "What the...?"),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0608", "Sweet!"),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0602", "Combinatorical!"),
			new ConvoSegment(p, "TALK", "talknervous", true, "SC0603", "Quarktacular!")

		};

		// Update refers to bundles by position, so reordering this array changes which lines each
		// request plays. In each entry the last argument equals that position, and {-1} means the
		// bundle has no choices.
		convoBundles = new ConvoBundle[]
		{
			new ConvoBundle("Success!", Success, new int[]{-1}, 0),
			new ConvoBundle("Close Call!", CloseCall, new int[]{-1}, 1),
			new ConvoBundle("Fail!", Fail, new int[]{-1}, 2),
			new ConvoBundle("Goo?", First_Death, new int[]{-1}, 3),
			new ConvoBundle("Enemy", Enemy, new int[]{-1}, 4),
			new ConvoBundle("EndTutorial", EndTutorial, new int[]{-1}, 5),
			new ConvoBundle("FirstDown", AnotherGuy, new int[]{-1}, 6),
			new ConvoBundle("FirstCharm", FirstGuy, new int[]{-1}, 7),
			new ConvoBundle("AnotherCharm", orangeGuy, new int[]{-1}, 8),
			new ConvoBundle("LeptonJungle", WoofBuilding, new int[]{-1}, 9),
			new ConvoBundle("Higgs", nonSpecificZoo, new int[]{-1}, 10),
			new ConvoBundle("Surprise", Fail2, new int[]{-1}, 11),
			new ConvoBundle("Checkpoint", Checkpoint, new int[]{-1}, 12),
			new ConvoBundle("Tutorial", Instructions, new int[]{-1}, 13),
			new ConvoBundle("WoofHike", WoofHike, new int[]{-1}, 14),
			new ConvoBundle("BigFellas", BigBuilding, new int[]{-1}, 15),
			new ConvoBundle("Leveling", Levels, new int[]{-1}, 16),
			new ConvoBundle("Yoctometers", Yoctometers, new int[]{-1}, 17)

		};

		// Per-bundle arrays are sized from the bundle count, so adding a bundle needs no other
		// size change.
		convoDone = new bool[convoBundles.Length];

		randomIndex = new int[convoBundles.Length];

		convoMax = convoBundles.Length;
		convoIndex = -1;
	
	}
	
	// Update is called once per frame
	void Update () {

		// Entering BOS2, BOS3 or BOS4 plays WoofHike, Leveling or Yoctometers in full, once each.
		if(globals.currentZone.Equals("BOS2")&&(!Bos2Hack)){
			stopAndSayAll(14);
			Bos2Hack = true;
		}

		if(globals.currentZone.Equals("BOS3")&&(!Bos3Hack)){
			stopAndSayAll(16);
			Bos3Hack = true;
		}

		if(globals.currentZone.Equals("BOS4")&&(!Bos4Hack)){
			stopAndSayAll(17);
			Bos4Hack = true;
		}

		// An empty string means no request; strings not matched below are left in place unhandled.
		if(globals.scDialogue != string.Empty){

			if(globals.scDialogue.Equals("SUCCESS")){

				sayRandomPhrase(0);

			}else if(globals.scDialogue.Equals("CLOSECALL")){

				sayRandomPhrase(1);

			}else if(globals.scDialogue.Equals("FAIL")){

				sayRandomPhrase(2);
			
			}else if(globals.scDialogue.Equals("POISON")){
			
				// Plays the goo sequence only while the first-poison task flag is still false.
				if(!globals.taskArray[globals.TASKfirstPoison]){
					stopAndSayAll(3);
				}
			
			}else if(globals.scDialogue.Equals("ENEMY")){
			
				stopAndSayAll(4);
			
			}else if(globals.scDialogue.Equals("ENDTUTORIAL")){
			
				stopAndSayAll(5);
			
			}else if(globals.scDialogue.Equals("FIRSTDOWN")){
			
				sayRandomPhrase(6);
			
			}else if(globals.scDialogue.Equals("FIRSTCHARM")){
			
				sayRandomPhrase(7);
			
			}else if(globals.scDialogue.Equals("ANOTHERCHARM")){
			
				sayRandomPhrase(8);
			
			}else if(globals.scDialogue.Equals("LEPTONJUNGLE")){
			
				stopAndSayAll(9);

			}else if(globals.scDialogue.Equals("HIGGS")){
			
				sayRandomPhrase(10);

			}else if(globals.scDialogue.Equals("SURPRISEATTACK")){
			
				sayRandomPhrase(11);

			}else if(globals.scDialogue.Equals("EXIT")){
			
				// EXIT and CHECKPOINT both draw from the Checkpoint pool at index 12.
				sayRandomPhrase(12);

			}else if(globals.scDialogue.Equals("CHECKPOINT")){

				sayRandomPhrase(12);

			}else if(globals.scDialogue.Equals("TUTINFO")){

				sayRandomPhrase(13);

			}

		}

	}

	/// <summary>
	/// Plays one random segment from the bundle. If a conversation of more than one segment is
	/// running it returns at once and leaves globals.scDialogue set, so the request is tried again
	/// on later frames.
	/// </summary>
	void sayRandomPhrase(int bundleIndex){

		if(myHandler.convoLength > 1){
			return;
		}

		ConvoBundle bundle = convoBundles[bundleIndex];
		int sL = bundle.segmentArray.Length;
		// Random.Range with int bounds excludes the upper bound, so i ranges from 0 to sL-1.
		int i = Random.Range(0, sL);
		// A repeat of the last pick moves on one place and wraps around. With sL = 8 and a last
		// pick of 7, a roll of 7 becomes 8 and then 0. Because randomIndex starts at 0, the first
		// roll of 0 becomes 1. With sL = 1 the bump wraps back to 0, so the only segment still
		// plays.
		if(i == randomIndex[bundleIndex]){
			i++;
			if(i >= sL){
				i = 0;
			}
		}
		randomIndex[bundleIndex] = i;
		// The handler gets a one-element array, so convoLength 1 matches it and the guard above
		// lets the next random line replace it.
		ConvoSegment[] rs = new ConvoSegment[] {bundle.segmentArray[i]};
		myHandler.convoLength = 1;
		myHandler.convo = rs;
		// Clearing the request here keeps Update from picking another phrase on the next frame.
		globals.scDialogue = string.Empty;

		myHandler.requestNextChoices = false;
		myHandler.requestNextConvo = false;
		
		// Random phrases don't count as a conversation; this method never changes globals.canMove.
		globals.inConversation = false;

	}

	/// <summary>
	/// Blocks movement, marks a conversation, clears the request, then delegates the pick to
	/// sayRandomPhrase.
	/// </summary>
	void stopAndSayRandom(int bundleIndex){

		globals.canMove = false;
		globals.inConversation = true;
		globals.scDialogue = string.Empty;
		sayRandomPhrase(bundleIndex);

	}

	/// <summary>
	/// Gives the handler the bundle's full segment array with no length guard, so it replaces
	/// whatever is playing. It then stops the player and marks a conversation as running.
	/// </summary>
	void stopAndSayAll(int bundleIndex){

		ConvoBundle bundle = convoBundles[bundleIndex];
		myHandler.convo = bundle.segmentArray;
		myHandler.convoLength = bundle.segmentArray.Length;

		myHandler.requestNextChoices = false;
		myHandler.requestNextConvo = false;
		
		globals.canMove = false;
		globals.inConversation = true;
		globals.scDialogue = string.Empty;
		
	}

}
