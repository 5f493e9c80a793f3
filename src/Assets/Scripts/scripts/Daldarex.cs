/*
 * Runs the caged character's dialogue and reacts to the Woson parked next to him. Start configures
 * the ConvoHandler on the same object and builds a table of 31 conversation bundles from segment
 * scripts. It then finds the nearby Woson and picks a first return bundle from the global task
 * flags. Each frame, Update reads those flags and the Woson's state to re-arm convoReturn,
 * tapToTalk and scRange. It then answers whichever request the handler has raised: a specific
 * bundle index, the next bundle in sequence, or the choice list for the current bundle.
 * convoIndex, convoReturn and convoDone carry the state between these steps.
 */
using UnityEngine;

public class Daldarex : MonoBehaviour {
	
	/// <summary>
	/// Sprite animator on this object. Start fills it in and shares it with the handler, and starts
	/// the daldarex_balloon clip on it directly when the played-twice flag is set.
	/// </summary>
	public tk2dAnimatedSprite myAnim;
	
	/// <summary>
	/// Dialogue driver that must sit on the same GameObject. Start configures it, and Update trades
	/// requests with it through its requestNextConvoIndex, requestNextConvo and requestNextChoices
	/// fields.
	/// </summary>
	private ConvoHandler myHandler;
	/// <summary>
	/// Conversation table. Positions matter: choice lists, convoReturn values, trailing follow-on
	/// numbers and the handler's skip indices all refer to bundles by position. The last three
	/// entries must stay skip-yes, skip-no and SKIP, because Update finds them by counting back
	/// from Length.
	/// </summary>
	public ConvoBundle[] convoBundles;
	/// <summary>
	/// Position of the bundle currently loaded into the handler. -1 means none has played yet, and
	/// the first plain request then picks 0.
	/// </summary>
	public int convoIndex = -1;
	/// <summary>
	/// One-shot override for the next plain request: when it is not -1 it becomes the next index
	/// and is reset to -1. Update re-sets it every frame while a world condition holds, so in those
	/// phases it only stays cleared until the next frame.
	/// </summary>
	public int convoReturn = -1;
	/// <summary>
	/// Played flags, parallel to convoBundles. A choice whose bundle is flagged is left out of the
	/// offered list. Every flag is cleared when the SKIP bundle is requested.
	/// </summary>
	public bool[] convoDone;
	/// <summary>
	/// Bundle count, taken from the table length in Start.
	/// </summary>
	public int convoMax;
	
	
	/// <summary>
	/// Woson found within range by findDaldarexWoson. It stays null when none is found, and it
	/// compares equal to null once Unity destroys it, which the before-freed phase of Update treats
	/// as the way being clear.
	/// </summary>
	private GameObject DaldarexsWoson;
	/// <summary>
	/// Cached animator of that Woson. Update tests it for null before touching wipt, so it doubles
	/// as the marker that the Woson was found.
	/// </summary>
	private tk2dAnimatedSprite wanim;
	/// <summary>
	/// Cached script of that Woson. Update reads its nextState and isKicking, and toggles its
	/// animationOverrideForDaldarex flag.
	/// </summary>
	private WosonScript wipt;
	
	/// <summary>
	/// Becomes true once the freed state has been handled, so the freed phase in Update sets
	/// convoReturn and tapToTalk only once. Start sets it directly when the freed flag is already
	/// on at load.
	/// </summary>
	private bool doorOpen = false;
	
	// Use this for initialization
	void Start () {
		// Every later line in Start and Update dereferences this handler, so a missing
		// ConvoHandler component stops the whole script.
		myHandler = gameObject.GetComponent<ConvoHandler>();
		myHandler.prefix = "daldarex_";
		myHandler.soundFolder = "daldarex";
		
		
		
		//new : Setup states
		myHandler.currentState = "f";
		// Current, next and reset states all begin at 'f'. That is the source state in transitions
		// such as ftoside and ftoup, and the target of sidetof.
		myHandler.nextState = "f";
		myHandler.resetState = "f";
		// Matches the single entry in myIdles below. The played-twice branch drops it to 0 when it
		// switches to the balloon state.
		myHandler.idles = 1;
		myHandler.myColor = new Color(1f, 0.9f, 0.75f, 1f);
		// This value is overwritten near the end of Start with the table's last position (30),
		// once the table exists.
		myHandler.convoSkipIndex = 9;
		myHandler.setupBobAndWeave(false);
		
		// Animation names grouped by role for the handler: base states, idle clips, talk clips and
		// state-to-state transitions.
		myHandler.myAnimations = new string[]{"f","side","sidepoint","up"};
		myHandler.myIdles = new string[] {"idle1"};
		myHandler.myTalks = new string[] {"talk",			"talkside",	"talkpoint",	"talksidepoint",	"talkup",	"talkyell"};
		myHandler.myTransitions = new string[] { "ftopoint", "ftoside", "ftoup", "sidetopoint", "sidetof" };
		
		
		//association
		myAnim = GetComponent<tk2dAnimatedSprite>();
		// Gives the handler the same animator, so the handler and this script drive one sprite.
		myHandler.myAnim = myAnim;
		
		
		//new stuff
		myHandler.scRange = 400;
		
		// Thirty-one segment scripts, each an ordered list played by the handler and ending in a
		// DONE segment. Segments built with convoPrefix are Daldarex's and those built with
		// convoOpPrefix belong to the other speaker. Script numbers match table positions only up
		// to 22: scripts 23 to 31 sit at positions 30, 28, 29, 22, 23, 24, 25, 26 and 27.
		ConvoSegment[] workingSegment1;
		ConvoSegment[] workingSegment2;
		ConvoSegment[] workingSegment3;
		ConvoSegment[] workingSegment4;
		ConvoSegment[] workingSegment5;
		ConvoSegment[] workingSegment6;
		ConvoSegment[] workingSegment7;
		ConvoSegment[] workingSegment8;
		ConvoSegment[] workingSegment9;
		ConvoSegment[] workingSegment10;
		ConvoSegment[] workingSegment11;
		ConvoSegment[] workingSegment12;
		ConvoSegment[] workingSegment13;
		ConvoSegment[] workingSegment14;
		ConvoSegment[] workingSegment15;
		ConvoSegment[] workingSegment16;
		ConvoSegment[] workingSegment17;
		ConvoSegment[] workingSegment18;
		ConvoSegment[] workingSegment19;
		ConvoSegment[] workingSegment20;
		ConvoSegment[] workingSegment21;
		ConvoSegment[] workingSegment22;
		ConvoSegment[] workingSegment23;
		ConvoSegment[] workingSegment24;
		ConvoSegment[] workingSegment25;
		ConvoSegment[] workingSegment26;
		ConvoSegment[] workingSegment27;
		ConvoSegment[] workingSegment28;
		ConvoSegment[] workingSegment29;
		ConvoSegment[] workingSegment30;
		ConvoSegment[] workingSegment31;

		
		string convoPrefix = "daldarex_";
		string convoOpPrefix = "sc_r_";
		

		// Opening scene at position 0. WALK, FACE and SPOT steps pass their distances as strings
		// ('300', '-100'), and the exchanges alternate between the two speakers.
		workingSegment1 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talksidesad",false,"EN3903","GUYS? This isn’t FUNNY anymore!"),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoOpPrefix, "WALK","walk",false,"300",null),
			new ConvoSegment(convoOpPrefix, "FACE","right",false,null,null),
			new ConvoSegment(convoOpPrefix, "SPOT",null,true,"-100",null),
			
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talksidesad",false,"EN3904","I'm, uh, kinda starting to FREAK OUT a little here!"),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(convoOpPrefix, "TALK","talkfaceeww",false,"SC3901","Whoa..."),
			
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talksidesad",false,"EN3907","Hey! Dude! You gotta help me out here!"),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(convoOpPrefix, "ANIM","talktothink",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talkthink",false,"SC3902","Never appreciated how big those guys were until right now."),
			new ConvoSegment(convoOpPrefix, "ANIM","thinktotalk",true,null,null),
			
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkupsad",false,"EN3908","Pfft, yeah man, like 80-Gigaelectron-Volts big. You should see him from this side."),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
	
		//intro
		
		workingSegment2 = new ConvoSegment[]{	//leteme question
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC3903","I’m looking for the Higgs Boson."),
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkupsad",false,"EN4001","Oh, for cryin’ out loud, not another one! Man, it’s all I hear around this place:"),
			new ConvoSegment(convoPrefix, "ANIM","uptof",false,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4002","'Where’s the Higgs Boson? Where’s the Higgs Boson?'"),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfacescowl",false,null,null),
			
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talksidesad",false,"EN4003","Tell me this, hot shot: How come no one ever comes looking for the DALDAREX Boson?"),
			new ConvoSegment(convoPrefix, "ANIM","side",false,null,null),
			
			new ConvoSegment(convoOpPrefix, "ANIM","talktosplay",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talksplay",false,"SC4001","What the heck's the Daldarex Boson?"),
			
			
			new ConvoSegment(convoOpPrefix, "ANIM","talkfaceeww",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkyell",false,"EN4004","ME, MAN!! I’M DALDAREX! DALDAREX BOSON! "),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",false,null,null),
			
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkupsad",false,"EN4005","Madre di Magnesio, I’ve been stuck here for like, a NANOCENTURY, man!"),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Position 2. It is offered from the first two bundles, and afterwards its choices {5,4,3}
		// offer grass, distraction and force.
		workingSegment3 = new ConvoSegment[]{	//whats is daldarex boson
			new ConvoSegment(convoOpPrefix, "ANIM","talktothink",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talkthink",false,"SC4002","This guy isn’t the Higgs Boson, is he?"),
			new ConvoSegment(convoOpPrefix, "ANIM","thinktotalk",true,null,null),
			
			new ConvoSegment(convoPrefix, "ANIM","ftopoint",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkpoint",false,"EN4006","This guy? Pff. Nah, this is just a straight up Woson, man."),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4007","He’s after my Zosons, see?"),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			
			new ConvoSegment(convoOpPrefix, "ANIM","talktosplay",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talksplay",false,"SC4003","Not exactly, I’m new here. What’s the best way to make him shuffle on? "),
			new ConvoSegment(convoOpPrefix, "ANIM","splaytotalk",true,null,null),
			
			
			
			
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Positions 3, 4 and 5 (force, distraction, grass) all close on the same two lines, EN4012
		// and EN4013, so each option reaches the same Boson rule before the shared choice list
		// {9,8,7,6} comes up.
		workingSegment4 = new ConvoSegment[]{	//phys force
			
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4004","By physical force?"),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4008","Well, you could try kicking him..."),
			new ConvoSegment(convoPrefix, "ANIM","side",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talkkick",false,"SC4005","Yeah!"),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",false,"EN4009","...but it wouldn’t end well for you."),
			new ConvoSegment(convoOpPrefix, "TALK","ftotired",false,"SC4006","Oh."),
			new ConvoSegment(convoOpPrefix, "ANIM","tiredtof",true,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4012","Only way to get rid of a Boson is with another Boson."),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4013","For this guy, either’s fine. A Zoson would work, but a Woson’s better."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		workingSegment5 = new ConvoSegment[]{	//distraction
			
			new ConvoSegment(convoOpPrefix, "TALK","talk",false,"SC4007","A distraction?"),
			new ConvoSegment(convoOpPrefix, "TALK","dance2",false,"SC4008","Doo dat doot dat dee da-doo dah..."),
			new ConvoSegment(convoOpPrefix, "FACE","right",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","dance2",false,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4010","Look, no, stop dancing man, that's just weird man... Stop dancing, that’s not helping."),
			new ConvoSegment(convoOpPrefix, "FACE","right",false,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfaceaw",false,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talk",false,"EN4012","Only way to get rid of a Boson is with another Boson."),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4013","For this guy, either’s fine. A Zoson would work, but a Woson’s better."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		workingSegment6 = new ConvoSegment[]{	//grass
			
			new ConvoSegment(convoOpPrefix, "TALK","talk",false,"SC4009","Some grass? "),
			new ConvoSegment(convoOpPrefix, "TALK","talk",false,"SC4010","Where does he get the grass anyway?"),
			new ConvoSegment(convoOpPrefix, "FACE","right",true,null,null),
			
			new ConvoSegment(convoOpPrefix, "TALK","talkthink",false,"SC4011","I keep seeing these guys chewing grass but I don’t see any around..."),
			new ConvoSegment(convoOpPrefix, "FACE","right",false,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","ftocrouch",false,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","crouch",false,null,null),
			
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4011","No, that won’t help."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","crouchtof",true,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talk",false,"EN4012","Only way to get rid of a Boson is with another Boson."),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4013","For this guy, either’s fine. A Zoson would work, but a Woson’s better."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Position 6, the Woson explanation. Like its siblings at 3 to 8, its follow-on number is
		// 5 and it offers {9,8,7,6}.
		workingSegment7 = new ConvoSegment[]{	//woson questions

			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4012","What are Wosons?"),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4014","I can tell by looking at you you’re not very bright. Try to keep up."),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfacescowl",false,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talksidepoint",false,"EN4015","This bundle of rage here’s a Woson. "),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfaceaw",false,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talksidepoint",false,"EN4016","Wosons are the dudes, man. They’re solitary, stubborn and stupido."),
			new ConvoSegment(convoPrefix, "ANIM","pointtof",true,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4016b","And I mean seven-zero ST00-00-00PID0."),
			
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4017","StooOOooOOpid, man. They are VERY stupid."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4013","Right."),
			new ConvoSegment(convoPrefix, "TALK","talk",false,"EN4101","Fiercely territorial too, man. Get two Wosons in a room and BAM!"),
			new ConvoSegment(convoPrefix, "ANIM","ftopoint",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkpoint",false,"EN4102","Nah, man... only thing big enough to take out a Woson? Is another Woson."),
			new ConvoSegment(convoPrefix, "ANIM","pointtof",true,null,null),
			
			
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Position 7, the Zoson explanation. It states the rule that a Woson follows a Zoson,
		// which the clear check in Update later measures as the Woson moving past Daldarex.
		workingSegment8 = new ConvoSegment[]{	//zoson questions
			
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4101","What are Zosons?"),
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4103","Right, see this balloon?"),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4104","That's a Zoson, more or less. Zosons are the chicas. "),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4105","Like the Wosons, they’re solitary, stubborn and stupid too."),
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4102","Gotcha."),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4106","But they’re not nearly as solid or aggressive as the Wosons."),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4107","You can push them around a little. Not much, but a little."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4108","Anyway, basic Boson rules apply: "),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4109","Get two Zosons together, and you’ll be eating Zos-burgers for a while."),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4110","However – and here’s a useful point man - "),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",true,"EN4110b","A Woson will blissfully follow a lady Zoson off a cliff."),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4103","Really?"),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",true,"EN4112","Heh, I know, right? Told you they were stupid."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			
			
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Position 8. Its WAIT segments pass '1' in both the animation slot and the parameter
		// slot.
		workingSegment9 = new ConvoSegment[]{	//higgs
			
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4104","And the Higgs?"),
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4113","Higgs is supposedly back in there somewhere. Elusive fella. Huge too, apparently."),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4105","You’ve seen him?"),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4114","Oh, pfft, yeah sure, course I’ve seen him."),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4115","Me and Higgs? Total BFFs."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4116","I mean, been working here like forever, maybe seen him, like—"),
			new ConvoSegment(convoPrefix, "WAIT","1",false,"1",null),
				
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4117","...uuuuh..."),
			new ConvoSegment(convoPrefix, "WAIT","1",false,"1",null),
				
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4118","Hey listen, think you might be able to get me out of here?"),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Position 9, the exit from the question round. Its TASK segment passes the spoken-to
		// flag's index as text. Start reads that flag on a later load and points convoReturn at
		// bundle 18.
		workingSegment10 = new ConvoSegment[]{
			new ConvoSegment(convoOpPrefix, "TALK","talkaction",true,"SC4106","Right, so I need to get in and you need to get out."),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4120","Get me out SAFELY while you're at it, don't forget that part."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(convoOpPrefix, "ANIM","talktothink",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talkthink",false,"SC4107","So from what you’ve told me, I need to go find a real Zoson..."),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfacethink",false,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4121","..or a real Woson..."),
			new ConvoSegment(convoOpPrefix, "TALK","talkthink",false,"SC4109","...and bring her..."),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfacethink",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4122","...or him."),
			new ConvoSegment(convoOpPrefix, "TALK","talkthink",false,"SC4110","...back here."),
			new ConvoSegment(convoOpPrefix, "ANIM","thinktotalk",false,null,null),
			
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4123","Maaan, if you can do that, I’ll write one of my awesome poems about you."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(convoOpPrefix, "ANIM","talktosplay",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talksplay",false,"SC4111","And maybe help me find the Higgs Boson?"),
			new ConvoSegment(convoOpPrefix, "ANIM","splaytotalk",false,null,null),
			
			new ConvoSegment(convoOpPrefix, "ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4124","Maybe."),
			new ConvoSegment(null,"TASK",globals.TASKspokenToDaldarex.ToString(),true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
			
		};
		
		// Position 10, loaded through convoReturn 10 once the Woson is out of the way. The other
		// speaker walks and turns, the door sound path rides in the parameter slot, and the TASK
		// segment raises the freed flag that moves Update into its last phase.
		workingSegment11 = new ConvoSegment[]{
			//freed me
			new ConvoSegment(convoOpPrefix, "WALK","walk",false,"-200",null),
			new ConvoSegment(convoOpPrefix, "FACE","right",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talktogive",false,"Sound/DoorClang",null),
			new ConvoSegment(null,"TASK",globals.TASKfreeDaldarex.ToString(),true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","givetotalk",true,null,null),
			
			new ConvoSegment(null,"SPOT",null,true,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4201","Dude, how can I ever thank you?"),
			new ConvoSegment(convoOpPrefix, "ANIM","talktonervous",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talknervous",false,"SC4201","Well, as I mentioned, I really need to find the Higgs Boson—"),
			new ConvoSegment(convoOpPrefix, "ANIM","nervoustotalk",true,null,null),
			new ConvoSegment(convoPrefix, "ANIM","ftopoint",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkpoint",false,"EN4202","Wa-hey whoa whoa hold on. You’ve got the Daldarex Boson, that’s not too shabby, eh?"),
			new ConvoSegment(convoPrefix, "ANIM","talkpointsmile",false,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talktothink",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talkthink",false,"SC4202","Depends. Can you pry open the door to the Nucleus with your chest hair?"),
			new ConvoSegment(convoOpPrefix, "ANIM","thinktotalk",true,null,null),
			new ConvoSegment(convoPrefix, "ANIM","pointtof",true,null,null),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4203","Huh? Uh, no. No, you’ll be wanting the Higgs for that, man."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talk",false,"SC4203","That’s what I thought. So if you could just lead the way..."),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfaceyay",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",false,"EN4204","Huh? You’re joking, right?"),
			new ConvoSegment(convoPrefix, "ANIM","ftopoint",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkpoint",false,"EN4205","In THERE? Dressed like THIS? Noooo way man."),
			new ConvoSegment(convoPrefix, "ANIM","pointtof",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkyell",true,"EN4206","I mean, did you even SEE that guy, man?! There’s like fifty more behind that door!"),
			new ConvoSegment(convoOpPrefix, "ANIM","talktosplay",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talksplay",false,"SC4204","But you said—"),
			new ConvoSegment(convoOpPrefix, "ANIM","splaytotalk",true,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",false,"EN4207","I said I’d write you an epic poem, and I’m a man of my word."),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4208","Ahem."),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4209","What exactly are you, anyway, man?"),
			new ConvoSegment(convoOpPrefix, "TALK","talksad",true,"SC4205","I’m a cat."),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(convoPrefix, "WAIT","1",true,"1",null),
				
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4210","Cat?"),
			new ConvoSegment(convoPrefix, "WAIT","1",true,"1",null),
				
			new ConvoSegment(convoOpPrefix, "ANIM","talkfaceaw",false,null,null),
			new ConvoSegment(convoPrefix, "ANIM","idle1",true,null,null),
			
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4211","Cat... cat cat cat... Dang, what rhymes with cat?"),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Position 11, reached as the follow-on of positions 9, 24, 28 and 29. Its own follow-on,
		// 18, leads into the escalating greeting lines.
		workingSegment12 = new ConvoSegment[]{
			new ConvoSegment(convoOpPrefix, "FACE","right",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC5621","Is there a faster way to get the Zosons to move?"),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN5622","Well, I mentioned they were pretty stupido, right? "),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC5623","Yeah, you did say that."),
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN5624","Well, I’ve seen these Zoson balloons make the chicas go a little loco."),
			new ConvoSegment(convoPrefix, "TALK","talkpoint",false,"EN5625","I’d give you one, but, well, you see my problem with the cage."),
			new ConvoSegment(convoPrefix, "ANIM","pointtof",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talktothink",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talkthink",false,"SC5626","Hey, I wonder if my little friends could make something like that..."),
			new ConvoSegment(convoOpPrefix, "ANIM","thinktotalk",true,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC5627","Sorry, how rude of me! Allow me to introduce you to my little friends!"),
			
			new ConvoSegment(convoOpPrefix, "FACE","right",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talktocoo",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talkcoo",false,"SC5628","Little friends, this is Daldarex. Daldarex, would you like to say hello to my little friends?"),
			new ConvoSegment(convoOpPrefix, "ANIM","coototalk",true,null,null),
			new ConvoSegment(convoOpPrefix, "FACE","right",false,null,null),
			
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN5629b","If you don’t mind I don’t really want to say hello to your little friends.  "),
			new ConvoSegment(convoOpPrefix, "ANIM","talkfaceaw",false,null,null),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talksad",true,"SC4006","Oh."),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Positions 12 to 14 are one-line calls. Their follow-on numbers cycle 12→13→14→12, and
		// convoReturn 14 enters the cycle while the Woson still blocks the way.
		workingSegment13 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "TALK","talkyell",true,"EN3902","Hellooooooo?"),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		workingSegment14 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "TALK","talkyell",true,"EN3905","ANYBODY?! PLEASE?!"),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		workingSegment15 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "TALK","talkyell",true,"EN3906","Could we maybe hurry this along?"),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Positions 15 to 17 are poem attempts after the rescue, cycling 15→16→17→15. convoReturn
		// 15 enters the cycle both in Start and in the freed phase of Update.
		workingSegment16 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4208","Ahem."),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4212","Roses are red, violets are... blat? Nah."),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		workingSegment17 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4213","I do not like them with a Woson, I do not like them with a Zoson... Hey, that's not bad."),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		workingSegment18 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "ANIM","ftopoint",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkpoint",false,"EN4214","There once was a cat named... hey, what's your name?"),
			new ConvoSegment(convoPrefix, "ANIM","pointtof",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talktonervous",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talknervous",false,"SC4206","Um, you won't like it."),
			new ConvoSegment(convoOpPrefix, "ANIM","nervoustotalk",true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Positions 18 to 21 escalate one greeting, and position 21 hands off to the call loop at
		// 12. Start's convoReturn 18 enters here when the spoken-to flag is set at load.
		workingSegment19 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN5629d","Hello. My name is Daldarex Boson. You killed my father. Prepare to die."),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		workingSegment20 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN5629da","Hello! My name is Daldarex Boson! You killed my father! Prepare to die."),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		workingSegment21 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN5629db","HELLO! My name is Daldarex Boson! You killed my father! Prepare to die!"),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		workingSegment22 = new ConvoSegment[]{
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN5629dc","HELLO! MY NAME IS DALDAREX BOSON! You killed my father. Prepare to die."),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Empty script for the SKIP bundle at position 30. It plays only DONE, so its role is to
		// offer choices {28,29}.
		workingSegment23 = new ConvoSegment[]{
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Skip-yes script at position 28. It raises the spoken-to flag before any dialogue, then
		// condenses the rule from positions 3 to 5 and the plan from position 9 into one exchange.
		workingSegment24 = new ConvoSegment[]{	//skipping
			new ConvoSegment(null,"HACK","CantSkip",true,null,null),
			new ConvoSegment(null,"TASK",globals.TASKspokenToDaldarex.ToString(),true,null,null),
			
			new ConvoSegment(convoOpPrefix, "TALK","talkaction",true,"SC4106","Right, so I need to get in and you need to get out."),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4012","Only way to get rid of a Boson is with another Boson."),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4013","For this guy, either’s fine. A Zoson would work, but a Woson’s better."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(convoOpPrefix, "ANIM","talktothink",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talkthink",false,"SC4107","So from what you’ve told me, I need to go find a real Zoson..."),
			new ConvoSegment(convoOpPrefix, "ANIM","thinktotalk",true,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4121","..or a real Woson..."),
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC0622","Riiight..."),
			
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4123","Maaan, if you can do that, I’ll write one of my awesome poems about you."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			
			new ConvoSegment(convoOpPrefix, "ANIM","talktosplay",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talksplay",false,"SC4111","And maybe help me find the Higgs Boson?"),
			new ConvoSegment(convoOpPrefix, "ANIM","splaytotalk",false,null,null),
			
			new ConvoSegment(convoOpPrefix, "ANIM","talkfacescowl",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4124","Maybe."),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Skip-no script at position 29. Update copies the interrupted bundle's choices onto this
		// bundle, so declining the skip brings back the question list that was showing.
		workingSegment25 = new ConvoSegment[]{	//skipping choice 2
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC5630","Right, where were we?"),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Position 22, the return bundle when the played-once flag is set. It offers 24 and 23 and
		// its follow-on is itself, and its TASK segment raises the spoken-to flag.
		workingSegment26 = new ConvoSegment[]{	//daldarex after 2 freedoms
			new ConvoSegment(convoOpPrefix, "ANIM","talktosplay",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talksplay",false,"SC4605","Daldarex? Aw, not again?"),
			new ConvoSegment(convoOpPrefix, "ANIM","splaytotalk",true,null,null),
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4601","AUGH! How does the same thing happen to the same guy twice?"),
			new ConvoSegment(convoPrefix, "ANIM","uptof",true,null,null),
			new ConvoSegment(null,"TASK",globals.TASKspokenToDaldarex.ToString(),true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Position 23, offered from 22 and from itself. Once it has played, convoDone hides it, so
		// the list can shrink to 24 alone.
		workingSegment27 = new ConvoSegment[]{	//woson zoson question
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4611","Could you just go over Wosons and Zosons one more time?"),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4609","I can tell by looking at you you’re not very bright. Try to keep up."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",false,"EN4610","I like to remember Boson Interaction Rules with this handy mnemonic poem:"),
			new ConvoSegment(convoPrefix, "ANIM","ftoup",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4611","Wosons like Zosons and Zosons like Wosons"),
			new ConvoSegment(convoPrefix, "TALK","talkup",false,"EN4701","but Wosons hate Wosons like Zosons hate Zosons."),
			new ConvoSegment(convoPrefix, "ANIM","uptof",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4702","See? Easy."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talktothink",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talkthink",false,"SC4701","Nice. Rhymes. Not exactly mnemonic though."),
			new ConvoSegment(convoOpPrefix, "ANIM","thinktotalk",true,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4703","Yeah, I just like saying 'mnemonic'."),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Position 24, which leaves the played-once conversation and continues to position 11.
		workingSegment28 = new ConvoSegment[]{	//secondlater
			new ConvoSegment(convoOpPrefix, "TALK","talkaction",true,"SC4606","No worries. I’m off to find a friend for this foe."),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4602","I await your return with epic breath."),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		// Position 25, the rescue variant loaded through convoReturn 25 when the played-once flag
		// is set. It has the same walk, door and TASK opening as position 10, and its follow-on is
		// 14, the call loop.
		workingSegment29 = new ConvoSegment[]{	//freedme after 2 freedoms
			new ConvoSegment(convoOpPrefix, "WALK","walk",false,"-200",null),
			new ConvoSegment(convoOpPrefix, "FACE","right",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talktogive",false,"Sound/DoorClang",null),
			new ConvoSegment(null,"TASK",globals.TASKfreeDaldarex.ToString(),true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","givetotalk",true,null,null),
			
			new ConvoSegment(null,"SPOT",null,true,null,null),
			
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4603","Whew. Thanks again, cat man."),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4604","Hey, remember I said I’d write an epic poem about you? Well, I did! You wanna hear it?"),
			new ConvoSegment(convoOpPrefix, "ANIM","talktonervous",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talknervous",false,"SC4607","Love to, but I’m on a really tight schedule."),
			new ConvoSegment(convoOpPrefix, "ANIM","nervoustotalk",true,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4605","You sure? It’s really good."),
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4608","Is it long?"),
			new ConvoSegment(convoPrefix, "ANIM","ftoside",false,null,null),
			new ConvoSegment(convoPrefix, "TALK","talkside",false,"EN4606","Epic poems usually are, man."),
			new ConvoSegment(convoPrefix, "ANIM","sidetof",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talktosplay",false,null,null),
			new ConvoSegment(convoOpPrefix, "TALK","talksplay",false,"SC4609","Some other time then?"),
			new ConvoSegment(convoOpPrefix, "ANIM","splaytotalk",true,null,null),
			new ConvoSegment(convoPrefix, "TALK","talk",true,"EN4607","No probs. I’m going to work on Chapter Two."),
			new ConvoSegment(null,"DONE",null,true,null,null)	
		};
		
		// Position 26, the return bundle when the played-twice flag is set. Its follow-on is
		// itself, so each later plain request replays it.
		workingSegment30 = new ConvoSegment[]{	//answer zoson question
			new ConvoSegment(convoOpPrefix, "TALK","talk",true,"SC4713","Ha, well played, Daldarex."),
			new ConvoSegment(null,"TASK",globals.TASKspokenToDaldarex.ToString(),true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)	
		};
		
		// Position 27, loaded through convoReturn 27 when the played-twice flag is set. It
		// contains only the rescue steps and the freed TASK, and it continues to 26.
		workingSegment31 = new ConvoSegment[]{	//freed silently
			new ConvoSegment(convoOpPrefix, "WALK","walk",false,"-200",null),
			new ConvoSegment(convoOpPrefix, "FACE","right",true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","talktogive",false,"Sound/DoorClang",null),
			new ConvoSegment(null,"TASK",globals.TASKfreeDaldarex.ToString(),true,null,null),
			new ConvoSegment(convoOpPrefix, "ANIM","givetotalk",true,null,null),
			new ConvoSegment(null,"DONE",null,true,null,null)
		};
		
		
		
		
		// Each bundle receives, in this order, a question key, its script, the bundle positions
		// offered as choices ({-1} for none) and the position of its follow-on. Example: bundle 0
		// offers 2 and 1, and with no pending return a plain request after it loads 1.
		convoBundles = new ConvoBundle[]{
			new ConvoBundle("NEW", workingSegment1, new int[]{2,1}, 1),
			new ConvoBundle("EN_HIGGSBOSON", workingSegment2, new int[]{2,1}, 2),
				
			new ConvoBundle("EN_THISBOSON", workingSegment3, new int[]{5,4,3}, 3),
			new ConvoBundle("EN_FORCE", workingSegment4, new int[]{9,8,7,6}, 5),
			new ConvoBundle("EN_DISTRACTION", workingSegment5, new int[]{9,8,7,6}, 5),
			new ConvoBundle("EN_GRASS", workingSegment6, new int[]{9,8,7,6}, 5),
			new ConvoBundle("EN_WOSONS", workingSegment7, new int[]{9,8,7,6}, 5),
			new ConvoBundle("EN_ZOSONS", workingSegment8, new int[]{9,8,7,6}, 5),
			new ConvoBundle("EN_HIGGS", workingSegment9, new int[]{9,8,7,6}, 5),
			new ConvoBundle("EN_GETYOUOUT", workingSegment10, new int[]{-1}, 11),
			
			new ConvoBundle("NEW", workingSegment11, new int[]{-1}, 15),
			new ConvoBundle("NEW", workingSegment12, new int[]{-1}, 18),
			
			new ConvoBundle("NEW", workingSegment13, new int[]{-1}, 13),
			new ConvoBundle("NEW", workingSegment14, new int[]{-1}, 14),
			new ConvoBundle("NEW", workingSegment15, new int[]{-1}, 12),
			new ConvoBundle("NEW", workingSegment16, new int[]{-1}, 16),
			new ConvoBundle("NEW", workingSegment17, new int[]{-1}, 17),
			new ConvoBundle("NEW", workingSegment18, new int[]{-1}, 15),
			new ConvoBundle("NEW", workingSegment19, new int[]{-1}, 19),
			new ConvoBundle("NEW", workingSegment20, new int[]{-1}, 20),
			new ConvoBundle("NEW", workingSegment21, new int[]{-1}, 21),
			new ConvoBundle("NEW", workingSegment22, new int[]{-1}, 12),
			
			new ConvoBundle("NEW", workingSegment26, new int[]{24,23}, 22),
			new ConvoBundle("EN_WOSONZOSON", workingSegment27, new int[]{24,23}, 22),
			new ConvoBundle("EN_SECONDLATER", workingSegment28, new int[]{-1}, 11),
			new ConvoBundle("NEW", workingSegment29, new int[]{-1}, 14),
			new ConvoBundle("NEW", workingSegment30, new int[]{-1}, 26),
			new ConvoBundle("NEW", workingSegment31, new int[]{-1}, 26),
			new ConvoBundle("EN_SKIPYES", workingSegment24, new int[]{-1},11),
			new ConvoBundle("EN_SKIPNO", workingSegment25, new int[]{-1}, 11),
			new ConvoBundle("SKIP", workingSegment23, new int[]{28,29},11)
			
		};
		
		// One played flag per bundle, all false to start.
		convoDone = new bool[convoBundles.Length];
		
		convoMax = convoBundles.Length;
		
		// Reset so the first plain request starts from bundle 0, unless a task check below sets
		// convoReturn.
		convoIndex = -1;
		
		// Skip targets are derived from the length: 30 is SKIP and 28 is skip-yes. Update uses the
		// same Length-1, Length-2 and Length-3 offsets, so new bundles must go before these last
		// three.
		myHandler.convoSkipIndex = convoBundles.Length-1;
		myHandler.convoSkipTwiceIndex = convoBundles.Length-3;
	
	// Must run before the freed branch below moves Daldarex 400 units, because the search looks
	// for a Woson within 500 units of his current position.
	findDaldarexWoson();
	
	
	// Task checks run in this order, and each later match overwrites convoReturn: played-once
	// gives 22, spoken-to 18, freed 15 and played-twice 26. Example: spoken-to and freed both set
	// gives 15. Skip indices stay at -1 when only the played-once flag disabled them.
	if (globals.taskArray[globals.TASKplayedOnceBefore]){
		convoReturn = 22;
		
		//no skip for second run
		myHandler.convoSkipIndex = -1;
		
		//No skip at all on second run
		
		myHandler.convoSkipTwiceIndex = -1;
		
		
	}
	
	if (globals.taskArray[globals.TASKspokenToDaldarex]){
		myHandler.tapToTalk = true;
		
		convoReturn = 18;
		
	}
	
	//guy is freed
	if (globals.taskArray[globals.TASKfreeDaldarex]){
		// Setting doorOpen here keeps the freed phase of Update from setting convoReturn and
		// tapToTalk a second time. The moves below then shift Daldarex 400 and his Woson 1024
		// along x.
		doorOpen = true;
		
		myHandler.tapToTalk = true;
		
		convoReturn = 15;
		
		//back up a lot
		transform.position += new Vector3(400,0,0);
		
		//dont forget to move the woson after you as well
		if (DaldarexsWoson != null){
			// The Woson's offset from Daldarex grows by 624 along x. It started less than 500
			// away, so it ends at least 124 units to his right.
			DaldarexsWoson.transform.position += new Vector3(1024,0,0);
		}
	}
	
	//if done twice, do 26 meta secret
	if (globals.taskArray[globals.TASKplayedTwiceBefore]){
		//some convo index for meta secret
		convoReturn = 26;
		
		//artifical balloon animations
		myAnim.Play("daldarex_balloon");
		// All three state fields switch to 'balloon' together, matching the clip started just
		// above, in place of the 'f' set at the top of Start.
		myHandler.currentState = "balloon";
		myHandler.nextState = "balloon";
		myHandler.resetState = "balloon";
		myHandler.idles = 0;
		
		//don't skip skips
		myHandler.convoSkipIndex = -1;
		// Both skip indices are cleared here too, so runs with this flag set never offer the skip
		// bundles.
		myHandler.convoSkipTwiceIndex = -1;
		
		//set the balloon behind me. He is in a balloon pit after all
		//kinda lifted. looks better
		transform.position += new Vector3(0,0,-0.1f);
	}
	
	}
	
	/// <summary>
	/// Scans the global Woson list for a non-null Woson within 500 units of Daldarex, measured in
	/// 3D with z included; if several qualify, the last in array order wins. DaldarexsWoson is not
	/// cleared first, so an earlier find survives a scan that finds nothing. On a find it caches
	/// the animator and script and sets the override flag, which Update clears after the Woson has
	/// been led away.
	/// </summary>
	void findDaldarexWoson(){
		for (int i = 0; i<globals.totalNumberOfWosons;i++){
			GameObject thisWoson = globals.wosonArray[i];
			
			//ignore dead wosons
			if (thisWoson != null){
				if ( (thisWoson.transform.position - transform.position).magnitude < 500){
					DaldarexsWoson = thisWoson;
				}
			}
		}
		
		if (DaldarexsWoson != null){
			Debug.Log("-------------DaldarexsWoson Is Found!");
			wanim = DaldarexsWoson.GetComponent<tk2dAnimatedSprite>();
			wipt = DaldarexsWoson.GetComponent<WosonScript>();
			
			// Update sets this back to false in the same frame that the Woson passes more than 200
			// units beyond Daldarex.
			wipt.animationOverrideForDaldarex = true;
		}
		else{
			Debug.Log("-------------Could not find DaldarexsWoson!");
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		//keep an eye out for the clear
		
		//if the clear task is not done
		if (globals.taskArray[globals.TASKclearDaldarexBoson] == false){
			
			//clear called
			if (wanim != null){
				//intermediate stuff for interruptions and transition. ignore it
				if (wipt.nextState.Equals("attack") || wipt.nextState.Equals("walk") || wipt.nextState.Equals("zoson")){
					// Update picks one of three phases from the task flags: before clear, before
					// freed, and freed. In the first phase, while the Woson's next state is
					// attack, walk or zoson, the scene is blocked: scRange 0, tap to talk, and
					// convoReturn re-armed to 14 (the call loop) every frame.
					myHandler.scRange = 0;
					myHandler.tapToTalk = true;
					
					convoReturn = 14;
					
					// The clear needs the Woson's x to exceed Daldarex's x by more than 200.
					// Example: with Daldarex at 1000, a Woson at 1250 clears and one at 1150 does
					// not.
					if (DaldarexsWoson.transform.position.x > transform.position.x + 200){
					
					// Both flags are set here, so spoken-to becomes true even if its conversation
					// never ran. From the next frame Update runs the before-freed phase.
					globals.taskArray[globals.TASKclearDaldarexBoson] = true;
					globals.taskArray[globals.TASKspokenToDaldarex] = true;
					
					//let daldarex go
					wipt.animationOverrideForDaldarex = false;
					
					
					
					
					// Return choice uses one priority, also used in the before-freed phase: 10,
					// then 25 with played-once, then 27 with played-twice, the last match winning.
					// The Level object's TileCreationScript is then asked to refresh task details.
					convoReturn = 10;
					
					myHandler.tapToTalk = false;
					myHandler.scRange = 20;
					
					if (globals.taskArray[globals.TASKplayedOnceBefore]){
						convoReturn = 25;
					}
					
					//really if we cleared, played once, and played twice have been set
					//obviously we've played twice, not playedonce
					if (globals.taskArray[globals.TASKplayedTwiceBefore]){
						convoReturn = 27;
					}
					
					
					//do task updates
					GameObject.Find("Level").GetComponent<TileCreationScript>().updateTaskDetails();
					
					}
				}
				else{
					// Outside those three states the Woson is held on won_scared unless it is
					// kicking. The IsPlaying test keeps the clip from restarting every frame.
					if ( (wipt.isKicking == false) && ( !wanim.IsPlaying("won_scared") )){
						//display scared
						wanim.Play("won_scared");
					}
				}
			}
			else{
				//wanim not here? search again!
				findDaldarexWoson();
			}
			
		}
		//free me isn't done and he is near
		else if (globals.taskArray[globals.TASKfreeDaldarex] == false){
			// The Character object is looked up by name every frame, and only used when the Woson
			// still exists. The way counts as clear when the Woson is gone, inactive, or left of
			// Character on x. Otherwise the blocked settings with return 14 apply.
			GameObject MrBoson = GameObject.Find("Character");
			
			//is his woson destroyed? then let him do it
			bool destroyed = false;
			if (DaldarexsWoson == null){
				destroyed = true;
			}
			//whoa playedonce has happened and the woson despawned, let him do it
			else if (MrBoson.transform.position.x < DaldarexsWoson.transform.position.x || !DaldarexsWoson.activeSelf){
				destroyed = true;
			}
			
			if (destroyed){
				// convoReturn is re-armed every frame in both outcomes, until a TASK segment
				// raises the freed flag and moves Update into its last phase.
				myHandler.scRange = 100;
				myHandler.tapToTalk = false;
				
				convoReturn = 10;
				
				if (globals.taskArray[globals.TASKplayedOnceBefore]){
					convoReturn = 25;
				}
				
				//really if we cleared, played once, and played twice have been set
				//obviously we've played twice, not playedonce
				if (globals.taskArray[globals.TASKplayedTwiceBefore]){
					convoReturn = 27;
				}
			}
			else{
				myHandler.scRange = 0;
				myHandler.tapToTalk = true;
				
				convoReturn = 14;
			}
		}
		else{
			//do this test once
			if (doorOpen == false){
				// Runs once, on the first frame after the freed flag turns on during play. It
				// points the next plain request at the poem loop at 15.
				convoReturn = 15;
				myHandler.tapToTalk = true;
				doorOpen = true;
			}
		}
		
		//new : catch a request
		if ((myHandler.requestNextConvoIndex) != -1){
			
			
			
			// A request for the last position (SKIP) first copies the current bundle's choices
			// onto skip-no, the second to last, so declining re-offers the interrupted list. It
			// then clears every played flag so all options show again.
			if (myHandler.requestNextConvoIndex == convoBundles.Length-1){
				//set skip end's choice to be the same as the last talk segment
				convoBundles[convoBundles.Length-2].choice = convoBundles[convoIndex].choice;

				for (int i = 0; i < convoBundles.Length; i++){
					convoDone[i] = false;
				}
			}
			
			// Positions 28 to 30 (skip-yes, skip-no and SKIP) run with the handler's skipping flag
			// on. Any lower requested index turns it off.
			if (myHandler.requestNextConvoIndex >= convoBundles.Length-3){
				myHandler.skipping = true;
			}
			else{
				myHandler.skipping = false;
			}
		
			// Only the current convoIndex is range-checked. When it is in range the requested
			// index is adopted, and otherwise a log line is written and convoIndex is kept.
			if (convoIndex >= convoBundles.Length){
				Debug.Log("Invalid Conversation");
			}
			else{
				convoIndex = myHandler.requestNextConvoIndex;
			}
			
			// Loads the chosen bundle's script and length into the handler and marks that bundle
			// as played.
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			convoDone[convoIndex] = true;
		}
		else if (myHandler.requestNextConvo){
			
			//check to see if return needed, aka return has something that isnt -1
			if (convoReturn != -1){
				// Priority: a pending convoReturn first, then index 0 for the very first
				// conversation, then the current bundle's follow-on. Example: after bundle 2 with
				// no return pending, its follow-on 3 loads bundle 3.
				convoIndex = convoReturn;
				//just do it once
				convoReturn = -1;
			}
			else if (convoIndex == -1){
				convoIndex = 0;
			}
			else{
				convoIndex = convoBundles[convoIndex].next;
			}
			
			// No follow-on in the table and no convoReturn value set in this class is 0, so this
			// runs only when the first conversation is chosen from -1.
			if (convoIndex == 0){
				//successful run if back to the deadly zero
				myHandler.noSkipAchievement = true;
			}
			
			
			myHandler.convo = convoBundles[convoIndex].segmentArray;
			myHandler.convoLength = myHandler.convo.Length;
			// Clearing the flag makes each raised request load exactly one bundle.
			myHandler.requestNextConvo = false;
			
			convoDone[convoIndex] = true;
		}
		
		
		//"nextchoice" will still be null if choice is null
		if (myHandler.requestNextChoices){
			
			//if there was a request for nextchoices then the list for the next choices is null
			if (convoBundles[convoIndex].choice != null){
				// Builds the offered list from the choice positions and skips bundles already
				// played; skipped slots keep their array defaults of null text and index 0.
				// Example: at bundle 3 with choices {9,8,7,6}, after bundle 6 has played, slot 3
				// stays null and 0 while slots 0 to 2 carry the question keys of bundles 9, 8 and
				// 7.
				if (convoBundles[convoIndex].choice[0] != -1){
					myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
					myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];
					
					for (int i = 0; i < convoBundles[convoIndex].choice.Length; i++){
						if (convoDone[convoBundles[convoIndex].choice[i]] == false){
							// The offered text is the target bundle's question key, such as
							// EN_WOSONS, not a string from the current bundle.
							myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
							
							myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
						}
						
						
					}
				}
				else{
					//default reply -1
					myHandler.nextChoiceIndex = new int[]{-1};
					
					// A {-1} list gives the same reply as a null choice array: index {-1} with no
					// text, so no question list follows this bundle.
					myHandler.nextChoiceText = null;
				}
			}
			else{
				//default reply -1
				myHandler.nextChoiceIndex = new int[]{-1};
				
				// Same reply as the {-1} case above, for a bundle whose choice array is null.
				myHandler.nextChoiceText = null;
			}
			
			
			// Cleared after every answer, so the list is rebuilt only when the handler asks again.
			myHandler.requestNextChoices = false;
		}
	}
}
