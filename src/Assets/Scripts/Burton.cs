/*
 * Sets up the ConvoHandler on the same GameObject with this character's animation names, idle and
 * talk clips, and text colour. It then builds every dialogue script as a ConvoSegment array and
 * links them in a ConvoBundle table, whose choice and next fields form the conversation graph.
 * Start also reads globals.taskArray to pick where a returning player resumes, which pose the
 * character starts in, and whether to spawn the BurtonGluon prefab. After that, Update answers the
 * handler's request flags each frame, either by loading a segment array into myHandler.convo and
 * convoLength or by filling the choice menu arrays. convoIndex and convoDone are the state shared
 * across those requests: the first names the bundle now playing, and the second hides menu options
 * already played.
 */
using UnityEngine;

public class Burton : MonoBehaviour {

	/// <summary>
	/// Fetched from this same GameObject in Start. All setup and every answer in Update goes
	/// through it, so the object must also carry a ConvoHandler component.
	/// </summary>
	ConvoHandler myHandler;	
	/// <summary>
	/// Public, but Start overwrites it with the tk2dAnimatedSprite found on this object, so any
	/// value set in the inspector is replaced.
	/// </summary>
	public tk2dAnimatedSprite myAnim;

	/// <summary>
	/// Start assigns this only when newStart stays true, meaning the saved flags show neither a
	/// played-once route nor a spoken-to or charm task. Otherwise it is left as it was.
	/// </summary>
	public GameObject burtonGluon;

	/// <summary>
	/// Index into convoBundles of the bundle now playing. -1 means nothing has been loaded yet, and
	/// Update turns that into 0 on the first plain requestNextConvo.
	/// </summary>
	public int convoIndex = -1;

	/// <summary>
	/// Filled in Start. Positions matter: Update treats the last three entries as the skip bundle,
	/// the skip-no bundle and the skip-yes bundle.
	/// </summary>
	public ConvoBundle[] convoBundles;

	/// <summary>
	/// One flag per bundle, set whenever that bundle is loaded. Update leaves flagged bundles out
	/// of choice menus, and clears every flag when the skip bundle is requested.
	/// </summary>
	public bool[] convoDone;
	/// <summary>
	/// Set in Start to the number of bundles, which is 29 with the table as written.
	/// </summary>
	public int convoMax;
	
	/// <summary>
	/// One-shot override for the next plain requestNextConvo. When it is not -1, that bundle plays
	/// instead of the current bundle's next, and the value is then reset to -1. Start sets it from
	/// the saved task flags so a returning player resumes mid-story.
	/// </summary>
	public int convoReturn = -1;

	/// <summary>
	/// Set true in Start when the saved flags show the player has already spoken to this character
	/// or has a gluon charm task.
	/// </summary>
	public bool leftQuarks = false;


	// Use this for initialization
	void Start () {
		// The handler must exist on this object. If it is missing, GetComponent returns null and
		// the assignments below throw.
		myHandler = gameObject.GetComponent<ConvoHandler>();
		// Matches the mp prefix used in the segment arrays below, so segments tagged with mp
		// address this character's own clips.
		myHandler.prefix = "murray_";
		myHandler.soundFolder = "burton";
		// The current, next and reset states all start on the paper pose, so a finished talk
		// animation falls back to the same pose. They are all replaced with bench when returnStart
		// is set.
		myHandler.currentState = "fpaper";  //starting state (Looking downward)
		myHandler.nextState = "fpaper";
		myHandler.resetState = "fpaper";
		// Agrees with the single entry in myIdles. The bench start later sets this to 0.
		myHandler.idles = 1;
		// Unity Color components run from 0 to 1, and an alpha of 1 is fully opaque.
		myHandler.myColor = new Color(0.9f,0.8f,0.9f,1f);
		// This 26 only holds until the table is built. Further down it is replaced by
		// convoBundles.Length - 1, which is 28.
		myHandler.convoSkipIndex = 26;

		myHandler.setupBobAndWeave(false);
		
		/* 
		Use the following in your animations to indicate when to show text, talk anims, idle anims, or return to start state.
		Otherwise, they'll loop forever and skip your dialogue.  You can decide whether or not you want to include this info in the segment.

		{
		"events": [
		  {
			"triggerType": "clip",
			"trigger": "talk"
		  }
		],
		"eventActions": [
		  {
			"action": "SendNotification",
			"eventDelay": 0.0,
			"parameter": "talk"
		  }
		],
		"byLocalPosition": false
		}
		*/

		myHandler.myAnimations = new string[]{
			"f",  //hold
			"fclosed",  //hold
			"fpaper",  //hold
			"getkey",  //1shot
			"losekey",  //1shot
			"fsad",  //hold
			"losekey",  //1shot
			"lookteeth",  //1shot
			"look",  //hold,
			"grunt1",
			"grunt2",
			"grunt3"
		};
		
		myHandler.myIdles = new string[]{"fpaper_idle1"};  //they need to have a talkStop call (see above)
		
		//They should close their mouth during the stop call.
		//The stop call should come after sendTalkStop function
		//Make sure they always return to the start state on stop or it will show the wrong animation when the talk anim ends
		myHandler.myTalks = new string[]{"talk","talkclosed","talkfist"};
		
		// These transition names reappear as ANIM segment clip names in the scripts below, such as
		// closedtoopen and opentolook. The segments chain them so that each clip starts in the
		// pose the previous one ended in.
		myHandler.myTransitions = new string[]{"closedtoopen","opentoclosed","closedtopaper","papertoclosed","opentolook","looktoopen","keytofist"};
		
		// The same sprite is handed to the handler, so both drive one animation. myAnim is also
		// used below to play the bench pose directly.
		myAnim = this.GetComponent<tk2dAnimatedSprite>();
		myHandler.myAnim = myAnim;


		
		myHandler.scRange = 300f;

		// mp equals the handler prefix and marks this character's lines and clips. sc marks
		// segments played by the visiting speaker, whose clips use their own prefix.
		string mp = "murray_";
		string sc = "sc_r_";

		{ 
			// Each ConvoSegment takes a prefix, a command, a clip name, a flag, a parameter and
			// subtitle text. The parameter changes meaning with the command: a voice line id for
			// TALK, a sound path for ANIM, a signed offset for WALK, a number for WAIT. Every
			// array in this method ends with a DONE segment, and that segment is counted in
			// convoLength. This array is bundle 0, which is played the first time Update answers
			// requestNextConvo with convoIndex at -1.
			ConvoSegment[] convo = new ConvoSegment[]{
				
				new ConvoSegment(sc,"WALK","walk",true,"-200", null),
				new ConvoSegment(sc,"SPOT",null,true,null, null),
				new ConvoSegment(sc,"FACE","right",true,null, null),
				new ConvoSegment(sc,"TALK","talk", true, "SC2001","Hey there!"),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(mp,"ANIM", "fpaper_idle1",true,"Sound/PageTurnAlt", null),
				
				new ConvoSegment(mp,"TALK","fpaper",true,"SH2001","Howdy."),
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2002","Are you Burton?"),

				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"SH2002","Nope."),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(sc,"TALK","talk",true,"SC2003","Any idea where I can find Burton?"),
				new ConvoSegment(mp,"ANIM", "fpaper_idle1",true,"Sound/PageTurn", null),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				new ConvoSegment(mp,"ANIM", "fpaper_idle1",true,"Sound/PageTurn", null),
				new ConvoSegment(mp,"TALK","fpaper",false, "SH2003","Yep. "),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(sc,"ANIM","slap",false, null, null),
				
				new ConvoSegment(sc,"TALK","talksad",false,"SC2004","Could you tell me? It’s kind of urgent."),
				
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				new ConvoSegment(mp,"ANIM", "papertoclosed",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(mp,"TALK","talkclosed",false,"SH2004","Sure. Hang on, I’ll get him."),				
				
				new ConvoSegment(mp,"TALK","talkclosed", false, "SH2005","Burton? Somebody’s a-lookin' fer yeh."),
				new ConvoSegment(mp,"ANIM","fclosed",false, null, null),
				new ConvoSegment(mp,"WAIT","null",true,"2", null),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(mp,"TALK","talk",false,"BU2001","You lookin' for Burton?"),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				
				new ConvoSegment(sc,"TALK","talksad",false, "SC2005","Yes."),

				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2002","Well, guess what?"),
				new ConvoSegment(mp,"ANIM","f",false, null, null),
				new ConvoSegment(mp,"WAIT","null",true,"2", null),
				new ConvoSegment(mp,"TALK","talk",false,"BU2003","You got him."),
				new ConvoSegment(mp,"ANIM","f",false, null, null),
				new ConvoSegment(sc,"ANIM","water",false, null, null),
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),

				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			
			// Bundle 1. Its next is 2, so playing it on through without choosing leads straight
			// into the charm request.
			ConvoSegment[] convoKnowCharm = new ConvoSegment[]{
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2006","Know anything about charm quarks?"),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2004","I should hope so. I discovered 'em."),
				
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"TALK","talkclosed",false,"SH2006","I helped!"),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2005","Uh huh. He sure did."),
				new ConvoSegment(mp,"ANIM","f",false, null, null),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 2. Its menu offers bundles 7, 6, 5 and 4, and its next is 4.
			ConvoSegment[] convoNeedCharm = new ConvoSegment[]{				

				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				new ConvoSegment(sc,"TALK","talkaction",true,"SC2007","I need as many charm quarks as you can muster! Stat!"),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2006","Whoa whoa whoa. Now hold on there, city boy...."),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2007","Why all this big hurry? Somethin’ happen?"),
				new ConvoSegment(mp,"ANIM","f",false, null, null),
				new ConvoSegment(sc,"TALK","talk",true,"SC2008","The whole zoo’s in chaos!"),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				new ConvoSegment(mp,"TALK","talk",false,"BU2008","Really?"),
				new ConvoSegment(mp,"ANIM","opentolook",false, null, null),
				new ConvoSegment(mp,"ANIM","look",false, null, null),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(mp,"ANIM","looktoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2009","I don’t see no chaos."),
				
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2101","You see any chaos, Sheldon?"),
				new ConvoSegment(mp,"ANIM","lookteeth",false, null, null),
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"TALK","talkclosed",false,"SH2101","I don’t see none neither, Burton."),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2102","We don’t see no chaos."),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"ANIM","closedtopaper",false,"Sound/PageTurn", null),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 3. It repeats the later part of bundle 2 from SC2008 onward, ending on the
			// alternate page-turn sound, so a player who skips the opening request still hears the
			// exchange.
			ConvoSegment[] convoUpToSpeed = new ConvoSegment[]{
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2008","The whole zoo’s in chaos!"),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				new ConvoSegment(mp,"TALK","talk",false,"BU2008","Really?"),
				new ConvoSegment(mp,"ANIM","opentolook",false, null, null),
				new ConvoSegment(mp,"ANIM","look",false, null, null),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(mp,"ANIM","looktoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2009","I don’t see no chaos."),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2101","You see any chaos, Sheldon?"),
				new ConvoSegment(mp,"ANIM","lookteeth",false, null, null),
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"TALK","talkclosed",false,"SH2101","I don’t see none neither, Burton."),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2102","We don’t see no chaos."),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"ANIM","closedtopaper",false,"Sound/PageTurnAlt", null),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 4. It is the shared next target of bundles 2 through 6, so picking none of
			// them lands here.
			ConvoSegment[] convoLockdown = new ConvoSegment[]{
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2102","The Zoo is on lockdown!"),
				
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"BU2103","Uh huh."),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 5. It offers the same four-way menu as bundles 2 to 6.
			ConvoSegment[] convoRogues = new ConvoSegment[]{
				
				new ConvoSegment(sc,"ANIM","talktonervous",false, null, null),
				new ConvoSegment(sc,"TALK","talknervous",false,"SC2103","Dangerous particles are loose everywhere!"),
				new ConvoSegment(sc,"ANIM","nervoustotalk",true, null, null),
				
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"BU2106","'Zat it?"),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 6. It reuses voice line BU2103 from bundle 4 with a trailing space in the
			// subtitle.
			ConvoSegment[] convoEaten = new ConvoSegment[]{
				
				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC2104","Everyone’s been either evacuated or eaten!"),
				new ConvoSegment(sc,"ANIM","splaytotalk",true, null, null),
				
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"BU2103","Uh huh. "),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 7. It ends on a question, and its menu offers bundles 9 and 8 as the answers.
			ConvoSegment[] convoStrangepocalypse = new ConvoSegment[]{
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2105","There's these strange little quarks blocking us from getting into the Nucleus..."),
				
				new ConvoSegment(mp,"ANIM","papertoclosed",false,"Sound/PageTurn", null),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2107","Hang on, what’d you say?"),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2106","The door’s blocked."),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2108","No no, by WHAT?!"),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC2107","All these strange little orange guys, dozens of them. "),
				new ConvoSegment(sc,"ANIM","splaytotalk",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2109","OH HELP US ALL!"),
				new ConvoSegment(sc,"ANIM","talkfaceaw",false, null, null),
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"TALK","talkooo",false,"SH2102","NOOOOOO!!!"),
				
				new ConvoSegment(sc,"ANIM","talkfaceeww",false, null, null),
				
				new ConvoSegment(mp,"TALK","talkclosed",false,"SH2103","THE STRANGEPOCALYPSE IS UPON US!!!"),
				
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2111","WE’RE ALL — wait, did you say orange?"),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				
				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC2108","Yeah. Orange-ish."),
				new ConvoSegment(sc,"ANIM","splaytotalk",true, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2112","Yes but okay, were they STRANGE strange? Or just 'that's odd' strange?"),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2113","THINK BOY! THINK!"),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Played by both bundle 8 and bundle 9, so either answer to the question in bundle 7
			// gives this same reply before moving to bundle 10.
			ConvoSegment[] convoStrangeOdd2 = new ConvoSegment[]{
				
				new ConvoSegment(sc,"ANIM","talktothink",false, null, null),
				new ConvoSegment(sc,"TALK","talkthink",false,"SC2109","No, just... odd, I think."),
				new ConvoSegment(sc,"ANIM","thinktotalk",true, null, null),
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"TALK","talkclosed",false,"SH2104","Auuuugh Don’t DO THAT!"),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2116","Okay, Whew!"),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2114","Well, ain’t THAT a relief!"),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2115","For Rutherford’s Sake, son, practically split myself."),
				new ConvoSegment(mp,"ANIM","f",false, null, null),

				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 10. Its menu offers bundles 13, 12 and 11, and its next is 11.
			ConvoSegment[] convoStrangeOdd3 = new ConvoSegment[]{
				
				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC2110","Strange, odd, what’s the difference?"),
				new ConvoSegment(sc,"ANIM","splaytotalk",true, null, null),
				
				new ConvoSegment(mp,"TALK","talk",true,"BU2118","Yer not from 'round here, are ya? "),
				new ConvoSegment(mp,"ANIM","f",false, null, null),
				
				new ConvoSegment(sc,"TALK","talksad",true,"SC2111","That obvious?"),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2119","Believe you me: Round here, 'strange' actually means something."),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2112","You're telling me..."),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2120","See, 'round these parts, just about everything's odd, or weird, or just plain wonky..."),
				
				new ConvoSegment(mp,"ANIM","opentolook",false, null, null),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(mp,"ANIM","looktoopen",false, null, null),
				new ConvoSegment(mp,"TALK","talk",false,"BU2201","But don’t you go bandying around a word like 'strange'..."),
				new ConvoSegment(mp,"TALK","talk",false,"BU2201b","There’s only one Strange, and we’d like to keep it that way."),
				new ConvoSegment(mp,"ANIM","f",false, null, null),

				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 11. It shares bundle 10's three-way menu, and its next is 12.
			ConvoSegment[] convoStrangeQuark = new ConvoSegment[]{
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2201","Can you tell me more about the Strange quark?"),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2202","They keep the Strange Quark deeeep down inside the Nucleus, don’t even let the public see it!"),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				
				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC2202","At the risk of slowing things down further... why?"),
				new ConvoSegment(sc,"ANIM","splaytotalk",false, null, null),
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2203","For Rutherford’s sake, son... Strange Matter! "),
				new ConvoSegment(sc,"ANIM","talkfaceaw",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2204","If the Strange Quark escaped and came in contact with anything,"),
				new ConvoSegment(mp,"TALK","talk",false,"BU2204b","...it would kick off a catastrophic chain reaction that would convert all existing matter into strange matter..."),
				new ConvoSegment(sc,"ANIM","talkfaceeww",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2204c","...and life as we know it would be swallowed up in its all-consuming wake of goo!"),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				
				new ConvoSegment(sc,"ANIM","talktothink",false, null, null),
				new ConvoSegment(sc,"TALK","talkthink",true,"SC2203","I think I’ve heard that somewhere..."),
				new ConvoSegment(sc,"ANIM","thinktotalk",false, null, null),
				new ConvoSegment(mp,"TALK","talk",false,"BU2205","Imagine if they put that little feller out on display!"),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC2204","Yeah, sure enough some kid would heave a hot dog at it..."),
				new ConvoSegment(sc,"ANIM","splaytotalk",true, null, null),
				new ConvoSegment(mp,"TALK","talk",false,"BU2206","Don’t even joke about that."),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				new ConvoSegment(sc,"ANIM","talkfaceeww",false, null, null),

				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 12. It shares the same menu, and its next is 13, where the charm handover
			// happens.
			ConvoSegment[] convoDoorCharms = new ConvoSegment[]{
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2206","There’s still the matter of the stra- uh, odd quarks around the Nucleus door..."),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2207","What can you tell me about 'em? "),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),
				new ConvoSegment(sc,"ANIM","talktothink",false, null, null),
				new ConvoSegment(sc,"TALK","talkthink",false,"SC2207","Well, Gellmann didn’t know what they were, said they looked like Charm quarks."),
				new ConvoSegment(sc,"ANIM","thinktotalk",false, null, null),
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2208","I had one with me, but when I held it up for comparison, one of the door quarks came over and... bloop!"),

				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2208","Bloop?"),
				new ConvoSegment(mp,"ANIM","f",false, null, null),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),

				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC2209","Bloop. Both vanished."),
				new ConvoSegment(sc,"ANIM","splaytotalk",true, null, null),
				
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(mp,"ANIM","opentolook",false, null, null),
				new ConvoSegment(mp,"ANIM","look",false, null, null),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(mp,"ANIM","looktoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2209","Sheldon, you thinking what I’m thinking?"),
				
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"TALK","talkclosed",false,"SH2201","I reckon so."),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2210","Me too."),
				new ConvoSegment(mp,"ANIM","fsad",false, null, null),

				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 13. The HACK segments BurtonCharm and GluonSteal fire partway through the
			// scene, so their position between the mouth and give animations sets when those
			// effects happen. The mp clips chain mouth to charm to fist and back to paper, so
			// removing one leaves the next starting from the wrong pose.
			ConvoSegment[] convoMoreCharms = new ConvoSegment[]{

				new ConvoSegment(sc,"TALK","talk",true,"SC2210","Do you know where I can find some charm quarks?"),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2211","Not specifically, but they’re all over the zoo."),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2212","Actually got one with me right now."),
				
				new ConvoSegment(mp,"ANIM","opentomouth",false,"Sound/PageTurn", null),
				new ConvoSegment(mp,"ANIM","mouthloop",false,"Sound/JunkPile", null),
				new ConvoSegment(null,"HACK","BurtonCharm", true, null, null),
				new ConvoSegment(mp,"ANIM","mouthtocharm",false, null, null),
				
				new ConvoSegment(sc,"ANIM","talkfaceyay",false, null, null),
				
				new ConvoSegment(sc,"TALK","talkaction",true,"SC2211","Great!"),

				new ConvoSegment(null,"HACK","GluonSteal", true, null, null),
				new ConvoSegment(sc,"ANIM","give",false, null, null),

				new ConvoSegment(sc,"ANIM","talktoscared",false, null, null),
				
				new ConvoSegment(mp,"ANIM","losecharm",false, null, null),
				new ConvoSegment(mp,"ANIM","charmtofist",false, null, null),
				new ConvoSegment(mp,"TALK","talkfist",false,"BU2213","HEY!"),
				new ConvoSegment(mp,"ANIM","fistloop",false, null, null),
				
				new ConvoSegment(sc,"ANIM","scaredtotalk",false, null, null),
				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",true,"SC2212","Aw, whaaaat? "),
				new ConvoSegment(sc,"ANIM","splaytotalk",false, null, null),
				
				new ConvoSegment(mp,"TALK","talkfist",false,"BU2214","Klepto-flamin’ gluons. You wouldn’t believe the number of times that’s happened."),
				
				new ConvoSegment(mp,"TALK","talkfist",false,"BU2215","MEDDLERS!"),
				new ConvoSegment(mp,"ANIM","fistloop",false, null, null),
				
				new ConvoSegment(sc,"ANIM","slap",false,"Sound/Slap", null),
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				new ConvoSegment(sc,"TALK","talksad",true,"SC2301","So is that it? Are we completely banjaxed now?"),
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				
				new ConvoSegment(mp,"ANIM","fisttocharm",false, null, null),
				new ConvoSegment(mp,"ANIM","charmtomouth",false, null, null),
				new ConvoSegment(mp,"ANIM","mouthtoopen",false,"Sound/PageTurnAlt", null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2301","What? Nah nah, nothing like that. It’s fine. "),
				new ConvoSegment(mp,"ANIM","f",false, null, null),

				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC2302","How is this ‘fine’?"),
				new ConvoSegment(sc,"ANIM","splaytotalk",true, null, null),
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2302","Well, the good news is, we know there’s at least one charm just over yonder fence!"),
				
				new ConvoSegment(mp,"ANIM","opentolook",false, null, null),
				new ConvoSegment(mp,"ANIM","look",false, null, null),
				new ConvoSegment(mp,"WAIT","null",true,"1", null),
				new ConvoSegment(mp,"ANIM","looktoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2303","Probably more... just gotta go in there and get it, is all. "),
				new ConvoSegment(sc,"ANIM","talkfaceaw",false, null, null),
				
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"ANIM","closedtopaper",false,"Sound/PageTurn", null),
				new ConvoSegment(mp,"ANIM","fpaper_idle1",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU2304","Go on, door’s probably already open if this place is as messed up as you say it is."),
				new ConvoSegment(mp,"ANIM","fpaper_idle1",false,"Sound/PageTurn", null),
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"SH2003","Yep. "),
				
				new ConvoSegment(sc,"ANIM","talktonervous",false, null, null),
				new ConvoSegment(sc,"ANIM","talkfacenervous",false, null, null),
				new ConvoSegment(sc,"ANIM","nervoustotalk",false, null, null),
				new ConvoSegment(sc,"ANIM","talkfaceaw",false, null, null),

				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 14. It replays the closing lines of bundle 13 without the animation steps.
			ConvoSegment[] convoScrewed = new ConvoSegment[]{				
				
				new ConvoSegment(sc,"TALK","talksad",true,"SC2301","So is that it? Are we completely banjaxed now?"),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2301","What? Nah nah, nothing like that. It’s fine. "),

				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",true,"SC2302","How is this ‘fine’?"),
				new ConvoSegment(sc,"ANIM","splaytotalk",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2302","Well, the good news is, we know there’s at least one charm just over yonder fence!"),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2303","Probably more... just gotta go in there and get it, is all. "),
				new ConvoSegment(mp,"TALK","talk",false,"BU2304","Go on, door’s probably already open if this place is as messed up as you say it is."),

				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 15. Its menu offers bundles 17, 16 and 15, which hides itself once played
			// because convoDone is set.
			ConvoSegment[] convoGluons = new ConvoSegment[]{
				
				new ConvoSegment(sc,"ANIM","talktonervous",false, null, null),
				new ConvoSegment(sc,"TALK","talknervous",false,"SC2303","What’s back there?"),
				new ConvoSegment(sc,"ANIM","nervoustotalk",true, null, null),
				
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"BU2306","Ah, nothin’ to worry about."),

				new ConvoSegment(sc,"TALK","talksad",true,"SC2305","Yeah? Then why the cage?"),

				new ConvoSegment(mp,"ANIM","papertoclosed",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),
				new ConvoSegment(mp,"ANIM","opentolook",false, null, null),
				new ConvoSegment(mp,"TALK","talkfist",false,"BU2305","Bah, Gluons... "),
				new ConvoSegment(mp,"ANIM","looktoopen",false, null, null),
				
				new ConvoSegment(mp,"TALK","talk",false,"BU2307","Nah, they ain't so bad. Just curious, really."),

				new ConvoSegment(mp,"TALK","talk",false,"BU2308","They don’t cause no damage or nothin’. They just take your stuff and look at it for a bit."),

				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"ANIM","closedtopaper",false,"Sound/PageTurnAlt", null),

				new ConvoSegment(mp,"TALK","fpaper",false,"BU2309","You just make sure you show ‘em who’s boss, they'll give it back."),
				new ConvoSegment(mp,"ANIM","fpaper_idle1",false,"Sound/PageTurn", null),
				new ConvoSegment(mp,"TALK","fpaper",false,"SH2301","Eventually."),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};

			
			// Bundle 16. Its next is 17, the thanks scene.
			ConvoSegment[] convoCaverns = new ConvoSegment[]{
				
				new ConvoSegment(sc,"TALK","talk",true,"SC2306","So how do I find it once I’m in there? Like, is it just over the fence or something?"),
				
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"BU2310","Well, you might stumble across some just lucky like..."),
				
				new ConvoSegment(mp,"ANIM","papertoclosed",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),

				new ConvoSegment(mp,"TALK","talk",false,"BU2311","See, Gluons are hoarders, the bunch of ‘em. "),

				new ConvoSegment(mp,"TALK","talk",false,"BU2312","Somewhere in there the gluons have got a cavity heaped high with trinkets and doodads..."),

				new ConvoSegment(mp,"TALK","talk",false,"BU2313","...stuff they’ve plucked off idiots who don’t know enough to hang onto what’s theirs."),
				
				new ConvoSegment(mp,"ANIM","f",false, null, null),
				new ConvoSegment(sc,"TALK","talk",true,"SC2307","Great. Any clue where?"),

				new ConvoSegment(mp,"TALK","talk",false,"BU2314","Yeah, way way down in the farthest, deepest, dankest, most treacherous corner of the LaGloons..."),

				new ConvoSegment(mp,"TALK","talk",false,"BU2315","a little place we keepers like to call..."),

				new ConvoSegment(mp,"TALK","talk",false,"BU2316","...the Caverns of Inconvenience."),
				
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"TALK","talkooo",false,"SH2302","OOoooOooOohh..."),
				new ConvoSegment(mp,"ANIM","closedtopaper",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(sc,"TALK","talkfaceeww",true,"SC2308","Swell."),

				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 17. Its choice list holds only -1, so no menu follows. It starts with the
			// CantSkip HACK. Its TASK segment passes TASKspokenToBurton as a string; Start reads
			// that flag on later loads and sends the player to bundle 19 or 23 instead of the
			// opening.
			ConvoSegment[] convoThanks = new ConvoSegment[]{

				new ConvoSegment(null,"HACK","CantSkip", true, null, null),

				new ConvoSegment(sc,"TALK","talk",true,"SC2309","Thanks, Burton. You too, Sheldon."),

				new ConvoSegment(mp,"ANIM","papertoclosed",false,"Sound/PageTurn", null),
				new ConvoSegment(mp,"ANIM","closedtoopen",false, null, null),
				new ConvoSegment(mp,"TALK","talk",false,"BU2317","No sweat. We’ll head over to the Nucleus for a second opinion."),
				new ConvoSegment(mp,"ANIM","opentoclosed",false, null, null),
				new ConvoSegment(mp,"ANIM","closedtopaper",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU2318","Soon's I finish my paper."),
				new ConvoSegment(mp,"ANIM","fpaper_idle1",false,"Sound/PageTurn", null),
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"BU2319","You go find yourself some charm. Heh."),


				 new ConvoSegment(sc,"SPOT",null,true,"-200", null),
				new ConvoSegment(sc,"FACE","right",false, null, null),
				new ConvoSegment(sc,"ANIM","talktocoo",false, null, null),
				new ConvoSegment(sc,"TALK","talkcoo",false,"SC5607","Let’s go, team! "),
				new ConvoSegment(sc,"ANIM","coototalk",true, null, null),
				
				new ConvoSegment(sc,"WALK","walksad",true,"-250", null),
				new ConvoSegment(sc,"FACE","right",false, null, null),
				new ConvoSegment(sc,"ANIM","talktogive",false,"Sound/DoorClang", null),

				
				new ConvoSegment(null,"TASK",globals.TASKspokenToBurton.ToString(), true, null, null),
				new ConvoSegment(null,"HACK","QuarksAway", false, null, null),


				new ConvoSegment(sc,"ANIM","givetotalk",false, null, null),
				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC5608","Hey, what's the matter, guys?"),
				new ConvoSegment(sc,"ANIM","splaytotalk",true, null, null),

				new ConvoSegment(mp,"ANIM","paperlook",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(sc,"SPOT",null,true,null, null),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU5609","Ha, they ain’t gonna follow you in there."),
				new ConvoSegment(sc,"FACE","right",true,null, null),
				new ConvoSegment(mp,"TALK","fpaper",false,"SH5610","No way no how."),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU5611","Not with all them Gluons about."),
				new ConvoSegment(sc,"TALK","talk",true,"SC5612","Aw, but I was just getting used to having an entourage..."),
				new ConvoSegment(sc,"ANIM","talkfaceaw",false, null, null),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU5613","Probably find some more in there, mind you."),
				new ConvoSegment(mp,"ANIM","fpaper_idle1",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"TALK","fpaper",false,"SH5614","Yep."),

				new ConvoSegment(sc,"FACE","right",false, null, null),
				new ConvoSegment(sc,"ANIM","talktoshout",false, null, null),
				new ConvoSegment(sc,"TALK","shout",false,"SC5615","It's okay, little entourage! You don’t have to go in there if you don’t want to!"),
				new ConvoSegment(sc,"TALK","shout",false,"SC5616","Stick around until I get back though, okay?"),

				new ConvoSegment(sc,"FACE","right",true,null, null),
				new ConvoSegment(sc,"TALK","talk",true,"SC5617","Burton, Sheldon, you’ll keep an eye on them, won’t you?"),
				new ConvoSegment(mp,"WAIT",null,false,null, null),
				new ConvoSegment(mp,"ANIM","fpaper_idle1",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU5618","Meh, no guarantees. "),

				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),

				 new ConvoSegment(sc,"SPOT",null,true,"-200", null),
				new ConvoSegment(sc,"FACE","right",false, null, null),
				new ConvoSegment(sc,"WALK","walksad",true,"-400", null),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 18. It is the first of four short lines that cycle 18, 19, 20, 21 and back to
			// 18 on repeated talks after the thanks scene.
			ConvoSegment[] convoSkipYes = new ConvoSegment[]{
				
				new ConvoSegment(mp,"ANIM","fpaper_idle1",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU2401","Run along now, them charms ain’t gonna find themselves."),

				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 19. It is also the resume point Start picks when only TASKspokenToBurton is
			// set.
			ConvoSegment[] convoSkipNo = new ConvoSegment[]{
				
				new ConvoSegment(mp,"ANIM","fpaper_idle1",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU2402","Charm’s a waitin’."),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			
			// Bundle 20. It is part of the post-thanks cycle and moves on to 21.
			ConvoSegment[] convoLeftTalkQuarks = new ConvoSegment[]{
				
				new ConvoSegment(mp,"ANIM","fpaper_idle1",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU2403","Is it too much to ask to finish my paper in peace?"),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 21. Its next points back to 18, which closes the cycle.
			ConvoSegment[] convoSkipThanks = new ConvoSegment[]{

				new ConvoSegment(mp,"TALK","fpaper",false,"SH2401","He’s a pushy one, ain’t he?"),
				new ConvoSegment(mp,"ANIM","fpaper_idle1",false,"Sound/PageTurnAlt", null),
				new ConvoSegment(mp,"TALK","fpaper",false,"SH2003","Yep. "),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 22. It is the resume point when TASKcharmGLUany is set, and its next is 23.
			ConvoSegment[] convoTalkQuarks = new ConvoSegment[]{

				new ConvoSegment(sc,"TALK","talk",true,"SC2404","Hey Burton! Found some charm!"),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 23. Its next is itself, so every later plain request replays this single
			// line.
			ConvoSegment[] convoTalkQuarks2 = new ConvoSegment[]{

				new ConvoSegment(sc,"TALK","talk",true,"SC2405","Burton?"),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 28, the skip bundle. It holds only DONE, so it plays nothing and goes
			// straight to its menu of bundles 26 and 27.
			ConvoSegment[] convoBurtonCharm = new ConvoSegment[]{
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 27, BU_SKIPNO. When the skip bundle is requested, Update copies the choices
			// of the bundle being left onto this entry, so after this line the player gets that
			// bundle's menu back.
			ConvoSegment[] convoSkip2 = new ConvoSegment[]{				
				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC0901","No, sorry, didn't mean to be rude. You were saying?"),
				new ConvoSegment(sc,"ANIM","splaytotalk",true, null, null),

				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 26, BU_SKIPYES. It is a condensed path to the ending, and like bundle 17 it
			// records TASKspokenToBurton, so later loads resume in the post-thanks lines.
			ConvoSegment[] convoSkip2No = new ConvoSegment[]{
				new ConvoSegment(sc,"ANIM","talktonervous",false, null, null),
				new ConvoSegment(sc,"TALK","talknervous",false,"SC1903","I... should really get going."),
				new ConvoSegment(sc,"ANIM","talkfacenervous",false, null, null),
				new ConvoSegment(mp,"ANIM","closedtopaper",false, null, null),
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"BU2103","Uh huh."),
				new ConvoSegment(sc,"ANIM","nervoustotalk",true, null, null),
				new ConvoSegment(sc,"TALK","talk",true,"SC2210","Do you know where I can find some charm quarks?"),
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"BU2302","Well, the good news is, we know there’s at least one charm just over yonder fence!"),
				new ConvoSegment(sc,"ANIM","talkfaceaw",false, null, null),

				new ConvoSegment(sc,"SPOT",null,true,"-200", null),
				new ConvoSegment(sc,"FACE","right",false, null, null),
				new ConvoSegment(sc,"ANIM","talktocoo",false, null, null),
				new ConvoSegment(sc,"TALK","talkcoo",false,"SC5607","Let’s go, team! "),
				new ConvoSegment(sc,"ANIM","coototalk",true, null, null),
				
				new ConvoSegment(sc,"WALK","walksad",true,"-250", null),
				new ConvoSegment(sc,"FACE","right",false, null, null),
				new ConvoSegment(sc,"ANIM","talktogive",false,"Sound/DoorClang", null),

				
				new ConvoSegment(null,"TASK",globals.TASKspokenToBurton.ToString(), true, null, null),
				new ConvoSegment(null,"HACK","QuarksAway", false, null, null),


				new ConvoSegment(sc,"ANIM","givetotalk",false, null, null),
				new ConvoSegment(sc,"ANIM","talktosplay",false, null, null),
				new ConvoSegment(sc,"TALK","talksplay",false,"SC5608","Hey, what's the matter, guys?"),
				new ConvoSegment(sc,"ANIM","splaytotalk",true, null, null),

				new ConvoSegment(mp,"ANIM","paperlook",false, null, null),
				new ConvoSegment(sc,"SPOT",null,true,null, null),
				new ConvoSegment(sc,"FACE","right",true,null, null),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU5609","Ha, they ain’t gonna follow you in there."),
				new ConvoSegment(mp,"TALK","fpaper",false,"BU5611","Not with all them Gluons about."),
				new ConvoSegment(sc,"TALK","talk",true,"SC5617","Burton, Sheldon, you’ll keep an eye on them, won’t you?"),
				new ConvoSegment(mp,"WAIT",null,false,null, null),
				new ConvoSegment(mp,"TALK","fpaper_idle1",false,"BU5618","Meh, no guarantees. "),

				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),

				new ConvoSegment(sc,"SPOT",null,true,"-200", null),
				new ConvoSegment(sc,"FACE","right",false, null, null),
				new ConvoSegment(sc,"TALK","shout",false,"SC5616","Stick around until I get back though, okay?"),
				new ConvoSegment(sc,"WALK","walksad",true,"-400", null),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
				
				
			};
			
			// Bundle 24. Start uses it as the resume point when TASKplayedOnceBefore is set. It
			// also records TASKspokenToBurton and then moves to 23.
			ConvoSegment[] convoPlayedOnce = new ConvoSegment[]{
				
				new ConvoSegment(sc,"WALK","walk",true,"-200", null),
				new ConvoSegment(sc,"SPOT",null,true,null, null),
				new ConvoSegment(sc,"FACE","right",true,null, null),
				new ConvoSegment(sc,"TALK","talk",false,"SC2407","Hey, where’s Burton? I was sure I’d find him here."),
				new ConvoSegment(sc,"TALK","talk",false,"SC2408","Hang on, there’s a note."),
				new ConvoSegment(sc,"WALK","walk",true,"-100", null),
				new ConvoSegment(sc,"ANIM","talktogive",false, null, null),
				new ConvoSegment(sc,"ANIM","givetotalk",false, null, null),
				new ConvoSegment(sc,"ANIM","talkidle1",false, null, null),
				new ConvoSegment(sc,"TALK","talk",false,"SC2409","'Gluons stole my lunch again. Gone looking for it. Back soon. -B.'"),
				new ConvoSegment(sc,"ANIM","talkidle1",false, null, null),
				new ConvoSegment(sc,"TALK","talk",false,"SC2410","'P.S. Sheldon is with me.'"),
				new ConvoSegment(sc,"TALK","talksad",false,"SC2411","Swell. "),
				new ConvoSegment(sc,"FACE","right",false, null, null),
				new ConvoSegment(sc,"TALK","talkkick",false,"SC2412","Alrighty. It's Glu-time!"),
				
				new ConvoSegment(sc,"WALK","walksad",true,"-250", null),
				new ConvoSegment(sc,"FACE","right",false, null, null),
				new ConvoSegment(sc,"ANIM","talktogive",false,"Sound/DoorClang", null),
				
				new ConvoSegment(null,"TASK",globals.TASKspokenToBurton.ToString(), true, null, null),
				new ConvoSegment(null,"HACK","QuarksAway", false, null, null),
				
				new ConvoSegment(sc,"ANIM","givetotalk",false, null, null),
				new ConvoSegment(sc,"WALK","walksad",true,"-400", null),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};
			
			// Bundle 25. It is the resume point when TASKplayedTwiceBefore is set. It includes the
			// GluonSteal HACK and the TASKspokenToBurton step, and its next is 23.
			ConvoSegment[] convoPlayedTwice = new ConvoSegment[]{
				
				new ConvoSegment(sc,"WALK","walk",true,"-200", null),
				new ConvoSegment(sc,"SPOT",null,true,null, null),
				new ConvoSegment(sc,"FACE","right",true,null, null),
				new ConvoSegment(sc,"ANIM","talkfaceyay",false, null, null),
				new ConvoSegment(sc,"WAIT","1",true,"1", null),
				new ConvoSegment(sc,"ANIM","talktocoo",false, null, null),
				new ConvoSegment(sc,"TALK","talkcoo",false,"SC0504","Hey little guy..."),
				new ConvoSegment(sc,"ANIM","coo",false, null, null),
				new ConvoSegment(sc,"ANIM","ftocrouch",false, null, null),
				new ConvoSegment(sc,"ANIM","crouch",false, null, null),
				new ConvoSegment(sc,"WAIT","1",false,"1", null),
				new ConvoSegment(sc,"WALK","crawl",false,"-150", null),
				new ConvoSegment(null,"HACK","GluonSteal", true, null, null),
				new ConvoSegment(sc,"ANIM","jumptof",false, null, null),
				new ConvoSegment(sc,"ANIM","talktoshout",false, null, null),
				new ConvoSegment(sc,"TALK","shout",false,"SC2505","Hey! Come back with that!"),
				new ConvoSegment(sc,"ANIM","shouttotalk",false, null, null),
				new ConvoSegment(sc,"ANIM","talkfacescowl",false, null, null),
				new ConvoSegment(sc,"WAIT","1",false,"1", null),
				new ConvoSegment(sc,"TALK","slap",false,"SC2506","Sigh."),
				
				new ConvoSegment(sc,"WALK","walksad",true,"-250", null),
				new ConvoSegment(sc,"FACE","right",false, null, null),
				new ConvoSegment(sc,"ANIM","talktogive",false,"Sound/DoorClang", null),
				
				new ConvoSegment(null,"TASK",globals.TASKspokenToBurton.ToString(), true, null, null),
				new ConvoSegment(null,"HACK","QuarksAway", false, null, null),
				
				new ConvoSegment(sc,"ANIM","givetotalk",false, null, null),
				new ConvoSegment(sc,"WALK","walksad",true,"-400", null),
				
				new ConvoSegment(null,"DONE",null,true,null,null)
			};

			// Each ConvoBundle takes a question, a segment array, a choice list and a next index.
			// The question is the menu text shown when another bundle lists this one as a choice.
			// A choice list beginning with -1 means no menu. next is followed on a plain
			// requestNextConvo, for example 13 to 14 to 15. Update addresses the last three
			// entries by offset from Length, so SKIP must stay last, with BU_SKIPNO before it and
			// BU_SKIPYES before that.
			convoBundles = new ConvoBundle[]{
				
				new ConvoBundle("NEW",convo,new int[]{3,2,1},1),//0
				new ConvoBundle("BU_KNOWCHARM",convoKnowCharm,new int[]{3,2,1},2),
				new ConvoBundle("BU_NEEDCHARM",convoNeedCharm,new int[]{7,6,5,4},4),
				new ConvoBundle("BU_UPTOSPEED",convoUpToSpeed,new int[]{7,6,5,4},4),
				new ConvoBundle("BU_LOCKDOWN",convoLockdown,new int[]{7,6,5,4},4),
				new ConvoBundle("BU_ROGUES",convoRogues,new int[]{7,6,5,4},4),//5
				new ConvoBundle("BU_EATEN",convoEaten,new int[]{7,6,5,4},4),
				new ConvoBundle("BU_STRANGEPOCALYPSE",convoStrangepocalypse,new int[]{9,8},8),
				new ConvoBundle("BU_ODD1",convoStrangeOdd2,new int[]{10},10),
				new ConvoBundle("BU_ODD2",convoStrangeOdd2,new int[]{10},10),
				new ConvoBundle("BU_STRANGEODD",convoStrangeOdd3,new int[]{13,12,11},11),
				new ConvoBundle("BU_STRANGEQUARK",convoStrangeQuark,new int[]{13,12,11},12),
				new ConvoBundle("BU_DOORCHARMS",convoDoorCharms,new int[]{13,12,11},13),
				new ConvoBundle("BU_MORECHARMS",convoMoreCharms,new int[]{17,16,15},14),
				new ConvoBundle("BU_SCREWED",convoScrewed,new int[]{17,16,15},15),
				new ConvoBundle("BU_GLUONS",convoGluons,new int[]{17,16,15},16),
				new ConvoBundle("BU_CAVERNS",convoCaverns,new int[]{17,16,15},17),
				new ConvoBundle("BU_THANKS",convoThanks,new int[]{-1},18),
				new ConvoBundle("NEW",convoSkipYes,new int[]{-1},19),//18
				new ConvoBundle("NEW",convoSkipNo,new int[]{-1},20),//19				
				new ConvoBundle("NEW",convoLeftTalkQuarks,new int[]{-1},21),
				new ConvoBundle("NEW",convoSkipThanks,new int[]{-1},18),
				new ConvoBundle("NEW",convoTalkQuarks,new int[]{-1},23),
				new ConvoBundle("NEW",convoTalkQuarks2,new int[]{-1},23),
				new ConvoBundle("NEW",convoPlayedOnce,new int[]{-1},23),//24
				new ConvoBundle("NEW",convoPlayedTwice,new int[]{-1},23),//25
				
				
				//other stuff we need     
				new ConvoBundle("BU_SKIPYES",convoSkip2No,new int[]{-1},23),//26
				new ConvoBundle("BU_SKIPNO",convoSkip2,new int[]{-1},23),//27
	
				new ConvoBundle("SKIP",convoBurtonCharm,new int[]{26,27},23)//28
			};
			

			// Sized from the table so every bundle index, including the skip entries, has a flag.
			convoDone = new bool[convoBundles.Length];
			convoMax = convoBundles.Length;
			// Reset so that, with no resume override, the first plain request starts at bundle 0.
			convoIndex = -1;
			
			
			
			// With 29 bundles this is 28, the SKIP entry. The returning-player branches below set
			// it to -1.
			myHandler.convoSkipIndex = convoBundles.Length -1;
			// With 29 bundles this is 26, the BU_SKIPYES entry.
			myHandler.convoSkipTwiceIndex = convoBundles.Length -3;
			
			
			//returns
			
			bool returnStart = false;
			// Starts true so a first visit spawns the gluon prefab. The branches below clear it
			// when the saved flags show an earlier visit.
			bool newStart = true;
			// Checked before the played-once flag, so when both are set the twice route and its
			// resume bundle 25 win. This branch leaves newStart true.
			if (globals.taskArray[globals.TASKplayedTwiceBefore]){
				convoReturn = 25;
				myHandler.convoSkipIndex = -1;
				myHandler.convoSkipTwiceIndex = -1;
				returnStart = true;
				myHandler.playBurtonCharm = true;
			}
			else if (globals.taskArray[globals.TASKplayedOnceBefore]){
				// Resumes at bundle 24. Unlike the twice branch, this one also clears newStart, so
				// no gluon prefab is spawned.
				convoReturn = 24;
				myHandler.convoSkipIndex = -1;
				myHandler.convoSkipTwiceIndex = -1;
				returnStart = true;
				newStart = false;
			}
			
			// Checked after the played-before flags, so it replaces their convoReturn. Without a
			// played-before flag the player resumes at 19, inside the post-thanks cycle.
			if (globals.taskArray[globals.TASKspokenToBurton]){
				//turned off talk quarks... ghosted, don't mark as gone!
				newStart = false;
				
				myHandler.tapToTalk = true;
				leftQuarks = true;
				convoReturn = 19;
				if (globals.taskArray[globals.TASKplayedTwiceBefore] || globals.taskArray[globals.TASKplayedOnceBefore]){
					// With a played-before flag as well, the player resumes at 23, the single
					// repeating line, instead of the cycle.
					convoReturn = 23;

				}
			}
			
			// Checked last, so when set it overrides any resume point chosen above with 22 and
			// also forces the bench start.
			if (globals.taskArray[globals.TASKcharmGLUany]){
				newStart = false;
				leftQuarks = true;
				myHandler.tapToTalk = true;
				convoReturn = 22;
				returnStart = true;
			}

			
			
			
			
			// Any returning route ends here. It switches the sprite and all three handler states
			// to the bench pose, sets idles to 0 so the paper idle no longer plays, and turns off
			// both skip indices again, whichever flag set returnStart.
			if (returnStart){
				myAnim.Play(mp+"bench");
				myHandler.currentState = "bench";
				myHandler.nextState = "bench";
				myHandler.resetState = "bench";
				myHandler.idles = 0;
				myHandler.convoSkipIndex = -1;
				myHandler.convoSkipTwiceIndex = -1;
			}		

			
			if (newStart){
				// Resources.Load finds the prefab by path under a Resources folder and the result
				// is cast to GameObject. The position is the world-space point where it appears
				// before Radical.SetParent is called with this object's transform.
				burtonGluon = (GameObject)GameObject.Instantiate(Resources.Load("NPCs/BurtonGluon"),new Vector3(128,5,0),Quaternion.identity);
				Radical.SetParent(burtonGluon.transform,transform);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		
		// -1 means no jump to a specific bundle was requested. This branch takes priority over
		// requestNextConvo in the same frame, and it does not reset requestNextConvoIndex itself.
		if (myHandler.requestNextConvoIndex != -1){
			// The last bundle is the SKIP entry, index 28 with the current table.
			if (myHandler.requestNextConvoIndex == convoBundles.Length - 1){//skip convo
				// Taking the skip clears this, and the next start of bundle 0 sets it again.
				myHandler.noSkipAchievement = false;
				// This reads convoIndex before it is replaced below, so BU_SKIPNO inherits the
				// menu of the bundle being left. For example, skipping out of bundle 2 gives
				// bundle 27 the choices 7, 6, 5, 4.
				convoBundles[convoBundles.Length-2].choice = convoBundles[convoIndex].choice;
				
				// Clearing every flag makes all options in the copied menu visible again. The SKIP
				// bundle itself is flagged again a few lines down, after this loop.
				for (int i = 0; i < convoBundles.Length; i++){
					convoDone[i] = false;
				}
			}
			// True for the last three entries, 26, 27 and 28, and false for any story bundle.
			if (myHandler.requestNextConvoIndex >= convoBundles.Length - 3){
				myHandler.skipping = true;
			}
			else {
				myHandler.skipping = false;
			}
			
			
			if (convoIndex >= convoBundles.Length){
				Debug.Log ("Invalid Conversation");
			}
			else {
				// The requested index is trusted as a table position. A value outside 0 to 28
				// makes the array lookups below throw.
				convoIndex = myHandler.requestNextConvoIndex;
			}
			
			
			// convoLength counts the trailing DONE segment as well.
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			convoDone[convoIndex] = true;			
		}
		else if (myHandler.requestNextConvo){
			// A pending resume point takes precedence over both the first-start and next rules,
			// and it is consumed so it applies only once.
			if (convoReturn != -1){
				convoIndex = convoReturn;
				
				convoReturn = -1;
			}
			else if (convoIndex == -1){
				// Reached only when nothing has played yet and there is no resume point.
				convoIndex = 0;
			}
			else {
				// Follows the current bundle's link. For example, bundle 21 goes back to 18, and
				// bundle 23 stays at 23.
				convoIndex = convoBundles[convoIndex].next;
			}
			
			
			// Every start of bundle 0 sets this flag. A later request for the skip bundle clears
			// it.
			if (convoIndex == 0){
				myHandler.noSkipAchievement = true;
			}
			
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			// Cleared here so the same request is not answered again next frame.
			myHandler.requestNextConvo = false;
			
			convoDone[convoIndex] = true;
		}
		
		
		// Reads convoIndex, so this assumes a bundle has already been loaded by one of the
		// branches above.
		if (myHandler.requestNextChoices){
			if (convoBundles[convoIndex].choice != null){
				// A choice list whose first entry is -1 marks a bundle with no menu, such as 17 to
				// 28 apart from the SKIP entry.
				if (convoBundles[convoIndex].choice[0] != -1){
					// Both arrays are sized to the full choice list. Slots for bundles already
					// flagged in convoDone are left at their defaults, null text and index 0. For
					// example, bundle 2 offers 7, 6, 5, 4; if bundle 5 has played, slot 2 stays
					// empty.
					myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
					myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
					for (int i = 0; i < convoBundles[convoIndex].choice.Length; i++){
						if (!convoDone[convoBundles[convoIndex].choice[i]]){
							// The menu text is the question string of the target bundle, not of
							// the current one.
							myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
							myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
						}
					}
				}
				else {
					// A single -1 with null text tells the handler there is no menu to show.
					myHandler.nextChoiceIndex = new int[]{-1};
					myHandler.nextChoiceText = null;
				}
			}
			else {
				myHandler.nextChoiceIndex = new int[]{-1};
				myHandler.nextChoiceText = null;
			}			
			// Cleared so the menu is built once per request.
			myHandler.requestNextChoices = false;
		}
		

	}
}
