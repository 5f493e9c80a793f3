/*
 * Drives a large talking eye and its conversations. Each frame it reads the name of the clip
 * playing on the animated sprite and sets the lid, eyeball, pupil and shine sprites to match. A
 * steady clip snaps the eye to a fixed pose, and any other clip eases from a start pose to a
 * target pose. It also feeds a ConvoHandler on the same object. Start records rest positions,
 * configures the handler, builds sixteen conversation bundles and picks a resume conversation from
 * global task flags. Update then answers the handler's request flags: a request for a specific
 * index (a choice or a skip), for the next conversation in sequence, or for a list of choices,
 * which it filters with a per-bundle done flag.
 */
using UnityEngine;

public class HiggsEye : MonoBehaviour {
	
		/// <summary>
		/// Start overwrites this with the tk2dAnimatedSprite on this object, so any value set from
		/// outside is replaced. Its CurrentClip name selects the pose in handleAnimations.
		/// </summary>
		public tk2dAnimatedSprite myAnim;
	
		/// <summary>
		/// Found on the same GameObject in Start. It is the only channel to the conversation
		/// system: Update reads its request flags and writes back the segment array, the choices
		/// and the skip indices.
		/// </summary>
		private ConvoHandler myHandler;
	
		/// <summary>
		/// A bundle's position in this array is the index that the handler requests and that choice
		/// lists and next fields refer to. Start's skip indices and Update's Length-1, Length-2 and
		/// Length-3 checks assume the SKIP, HI_SKIPNO and HI_SKIPYES bundles stay in the last three
		/// slots.
		/// </summary>
		public ConvoBundle[] convoBundles;
		/// <summary>
		/// Parallel to convoBundles and the same length. An entry is set true when its bundle
		/// starts, which hides it from later choice lists. All entries are cleared together when
		/// the last (SKIP) bundle is requested.
		/// </summary>
		public bool[] convoDone;
		/// <summary>
		/// Stays -1 until the first conversation is chosen. After that it holds the index of the
		/// bundle last handed to the handler, whose choice and next fields Update reads.
		/// </summary>
		public int convoIndex = -1;
		/// <summary>
		/// One-shot override for the next sequential request. When it is not -1, that request jumps
		/// here and the field is reset to -1. Start sets it to 9, 11 or 12 depending on saved task
		/// flags.
		/// </summary>
		public int convoReturn = -1;
		/// <summary>
		/// Equals convoBundles.Length once Start has run.
		/// </summary>
		public int convoMax;
		
		/// <summary>
		/// The closed lid pose is whatever the scene places the lids at when Start runs. Open, wide
		/// and squint are fixed local coordinates, and each lid keeps the same z in all three so
		/// poses only move it in x and y.
		/// </summary>
		private Vector3 LowerLidClosed, UpperLidClosed, LowerLidOpen, UpperLidOpen, LowerLidWide, UpperLidWide, 
				LowerLidSquint, UpperLidSquint, EyeballCenter, EyeballLeft, EyeballRight;
		/// <summary>
		/// Angles are in degrees about the z axis and are applied through Quaternion.AngleAxis. The
		/// shine rotations accumulate across frames, while the eyeball angle is rebuilt each frame
		/// from the chosen pose.
		/// </summary>
		private float EyeballCenterRot, EyeballLeftRot, EyeballRightRot, EyeballRot,
				Shine1Rotation, Shine2Rotation, Shine1Scale, Shine2Scale, 
				PupilScaleNormal, PupilScaleSmall, PupilScaleBig;
				
		/// <summary>
		/// Working values for the current frame. handleAnimations fills them in and writes them to
		/// the sprite transforms at its end.
		/// </summary>
		private Vector3 LowerLidPos, UpperLidPos, EyeballPos, IrisPos, PupilPos;
		/// <summary>
		/// ShineAlpha drives the alpha of both shines and of the Black sprite, so 0 hides all three
		/// together.
		/// </summary>
		private float PupilScale, ShineAlpha;
				
		/// <summary>
		/// These must be assigned before Start, which reads the lid and eyeball positions.
		/// handleAnimations then moves the lids and eyeball, scales the pupil, rotates both shines
		/// and tints the shines and Black.
		/// </summary>
		public tk2dSprite LowerLid, UpperLid, Eyeball, Iris, Pupil, Black, Shine1, Shine2;
	
		void Start () {
			
			// The lids must sit in their closed position in the scene. Their local positions at
			// this moment become the closed pose used by the closed, f, opentoclosed and other
			// closing clips.
			LowerLidClosed	= LowerLid.gameObject.transform.localPosition;
			UpperLidClosed = UpperLid.gameObject.transform.localPosition;
			
			// Open pose for the lids. handleAnimations uses it as the default start and target for
			// every transition, so most transitions go to or from this pose.
			LowerLidOpen 	= new Vector3(1981, -770, -0.04f);
			UpperLidOpen 	= new Vector3(-1710, -739, -0.03f);
			
			// Wide moves each lid 200 units further out in x than open (1981 to 2181, and -1710 to
			// -1910) and a few units lower in y.
			LowerLidWide 	= new Vector3(2181, -775, -0.04f);
			UpperLidWide	= new Vector3(-1910, -745, -0.03f);
				
			// Squint brings each lid inward in x (1293 against 1981 for the lower lid), narrowing
			// the opening.
			LowerLidSquint 	= new Vector3(1293, -704, -0.04f);
			UpperLidSquint 	= new Vector3(-1087, -666, -0.03f);
			
			// Uniform x and y scale factors for the pupil. The small factor is used by the wide
			// and squint poses; the big factor is not chosen by any branch of handleAnimations.
			PupilScaleNormal = 1.0f;
			PupilScaleSmall = 0.75f;
			PupilScaleBig = 1.4f;
			
			// The eyeball's scene position counts as looking straight ahead, with zero tilt.
			EyeballCenter 	= Eyeball.gameObject.transform.localPosition;
			EyeballCenterRot = 0;
			
			// Looking left moves the eyeball to this spot and tilts it by +2 degrees; looking
			// right uses -3 degrees.
			EyeballLeft		= new Vector3(-68, -625, -0.01f);
			EyeballLeftRot	= 2;
			
			EyeballRight	= new Vector3(585, -640, -0.01f);
			EyeballRightRot	= -3;
			
			PupilScale		= PupilScaleNormal;
			
			// This value only lasts until the first handleAnimations call, which sets ShineAlpha
			// again before drawing.
			ShineAlpha = 0;
				
			// A ConvoHandler must be on the same GameObject. Otherwise GetComponent returns null
			// and the next line throws a NullReferenceException.
			myHandler = gameObject.GetComponent<ConvoHandler>();
			// Every clip name that handleAnimations tests begins with this prefix. For example,
			// the state "f" becomes the clip "higgs_f" played below.
			myHandler.prefix = "higgs_";
			myHandler.soundFolder = "higgs";
			// handleAnimations treats higgs_f exactly like higgs_closed, so the starting state
			// shows closed lids with no shine.
			myHandler.currentState = "f";
			myHandler.nextState = "f";
			myHandler.resetState = "f";
			myHandler.idles = 0;
			myHandler.myColor = new Color(0.95f, 0.95f, 0.6f, 1);
			myHandler.setupBobAndWeave(false);
			// Higgs segments in the conversations below also use squint, left and right names and
			// their transitions. handleAnimations has cases for those clips as well.
			myHandler.myAnimations = new string[]{"f", "open", "closed", "pupil", "wide", "squint"};
			myHandler.myIdles = new string[]{"idle1"};
			myHandler.myTalks = new string[]{"open"};
			myHandler.myTransitions = new string[]{"opentoclosed", "closedtoopen", 
								   "opentopupil", "pupiltoopen",
							   	   "opentowide", "widetoopen",
							       "opentoleft", "lefttoopen",
							       "opentoright", "righttoopen"};
			
			// Start assigns myAnim here, after the handler setup above, and before this line
			// myAnim has not been read. From here on, the handler and this script drive the same
			// sprite.
			myAnim = GetComponent<tk2dAnimatedSprite>();
			myHandler.myAnim = myAnim;
			myHandler.scRange = 600;
			// Starts in the closed pose. On the first frame handleAnimations sees higgs_f, snaps
			// the lids closed and hides the shines.
			myAnim.Play("higgs_f");
			
			
			
			// C O N V O  B U N D L E S 
			
			string higgsPrefix = "higgs_";
			// In the segment arrays below, Higgs lines use higgsPrefix with animation names that
			// all have a matching higgs_ case in handleAnimations. Adding a new Higgs pose name
			// needs a new case there, or the eye holds the open pose during that clip. Every array
			// ends with a DONE segment. The TASK segments carry TASKspokenToHiggs as a string, the
			// same flag that Start and Update test.
			string catPrefix = "sc_r_";
			
			// TALK TO HIGGS
				ConvoSegment[] convo0 = {
					new ConvoSegment(null, 	"SPOT",	null,			true, null, null),
					new ConvoSegment(catPrefix,	"ANIM",	"talktoscared",		false, null, null),
					new ConvoSegment(higgsPrefix,	"TALK",	"closed",			true, "HI4301", "Hello, Schrödinger’s Cat."),
					new ConvoSegment(catPrefix,	"WALK",	"roll",				true, "-550", null),
					new ConvoSegment(catPrefix, "FACE",		"right",	false, null, null),
					new ConvoSegment(catPrefix,	"TALK",	"talknervous",		false, "SC4312", "Who... who said that?"),
					new ConvoSegment(catPrefix, "FACE",		"right",	true, null, null),
					new ConvoSegment(catPrefix,	"TALK",	"talk",				true, "SC4313", "Are you... is this... the Higgs Boson?"),
					new ConvoSegment(catPrefix, "FACE",		"right",	false, null, null),
					new ConvoSegment(catPrefix,	"ANIM",	"talkfaceeww",		false, null, null),
					new ConvoSegment(higgsPrefix, "TALK",	"closed",		true, "HI4302", "I did, I am, and this is."),
					new ConvoSegment(catPrefix,	"ANIM",	"talktothink",		false, null, null),
					new ConvoSegment(catPrefix,	"TALK",	"talkthink",		false, "SC4314", "But... I can’t see you."),
					new ConvoSegment(catPrefix,	"ANIM",	"thinktotalk",		true, null, null),
					new ConvoSegment(catPrefix,	"ANIM",	"ftocrouch",			false, null, null),
					new ConvoSegment(catPrefix,	"ANIM",	"crouch",			false, null, null),
					new ConvoSegment(higgsPrefix,	"TALK",	"closed",			true, "HI4303", "Though one may not see the Higgs Boson, one may still believe in the Higgs Boson."),
					new ConvoSegment(catPrefix,	"ANIM",	"crouchtof",			true, null, null),
					new ConvoSegment(catPrefix, "FACE",		"right",	true, null, null),
					new ConvoSegment(catPrefix,	"ANIM",	"talktocoo",		false, null, null),
					new ConvoSegment(catPrefix,	"TALK",	"talkcoo",			false, "SC4315", "Are you... everywhere?"),
					new ConvoSegment(catPrefix,	"ANIM",	"coo",				false, null, null),
					new ConvoSegment(higgsPrefix,	"TALK",	"closed",			true, "HI4304", "What? No, silly. I’m just really super big. Hang on a tick."),
					new ConvoSegment(higgsPrefix, "ANIM",	"closedtoopen",		true, "Sound/Bwah", null),
					new ConvoSegment(null, "HACK",	"ChoralMusic",		true, null, null),
					new ConvoSegment(null, 	"SPOT",	null,			false, null, null),
				
					new ConvoSegment(catPrefix,	"ANIM",	"talktoscared",		false, null, null),
					new ConvoSegment(catPrefix,	"TALK",	"talkscared",		false, "SC4316", "Gah! Was not expecting that."),
					new ConvoSegment(catPrefix,	"ANIM",	"scaredtotalk",		true, null, null),
					new ConvoSegment(catPrefix,	"TALK",	"talk",				true, "SC4317", "No disrespect."),
					new ConvoSegment(higgsPrefix,	"ANIM",	"opentoleft",		true, null, null),
					new ConvoSegment(higgsPrefix,	"TALK",	"left",				true, "HI4305", "None taken. Thou art not the first to ‘gah’ in my presence."),
					new ConvoSegment(higgsPrefix,	"ANIM",	"lefttoopen",		true, null, null),
					new ConvoSegment(null, "DONE",	null, true, null, null)
				};
				
			// ASK FOR OTHER CONVO
				ConvoSegment[] convo1 = {
					new ConvoSegment(catPrefix,	"ANIM",	"talktosplay",		false, null, null),
					new ConvoSegment(catPrefix,	"TALK",	"talksplay",		false, "SC4318", "How did you know who I was?"),
					new ConvoSegment(catPrefix,	"ANIM",	"splaytotalk",		true, null, null),
					new ConvoSegment(higgsPrefix,	"TALK",	"open",				true, "HI4306", "Isn’t it obvious? I’m the God Particle."),
					new ConvoSegment(higgsPrefix,	"ANIM",	"opentowide",		true, null, null),
					new ConvoSegment(catPrefix,	"ANIM",	"talktonervous",	false, null, null),
					new ConvoSegment(catPrefix,	"TALK",	"talknervous",		false, "SC4319", "Wowww..."),
					new ConvoSegment(catPrefix,	"ANIM",	"talkfacenervous",	false, null, null),
					new ConvoSegment(higgsPrefix,	"ANIM",	"opentoright",		true, null, null),
					new ConvoSegment(higgsPrefix,	"TALK",	"right",			true, "HI4307", "Also, I heard you talking to Gellmann. My ear is down the other end of the park, see."),
					new ConvoSegment(catPrefix,	"ANIM",	"nervoustotalk",	true, null, null),
					new ConvoSegment(catPrefix,	"ANIM",	"talkfacescowl",	false, null, null),
					new ConvoSegment(higgsPrefix,	"ANIM",	"righttoopen",		true, null, null),
					new ConvoSegment(null, "DONE",	null, true, null, null)
				};
				
			// ASK WHY HIGGS IS HERE
				ConvoSegment[] convo2 = {
					new ConvoSegment(catPrefix, "TALK", "talk", true, "SC4401", "Do you know why I have come?"),
					new ConvoSegment(higgsPrefix, "ANIM", "opentowide", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "wide", true, "HI4401", "Yes."),
					new ConvoSegment(higgsPrefix, "ANIM", "widetoopen", true, null, null),
					
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4402", "A great evil has descended upon the Zoo. "),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4403", "Nay, worse than evil..."),
					new ConvoSegment(higgsPrefix, "ANIM", "opentosquint", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "squint", true, "HI4404", "An Anti-Good."),
					
					new ConvoSegment(catPrefix, "ANIM", "talktonervous", false, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talkfacenervous", false, null, null),
					new ConvoSegment(null, "HACK", "Shake", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "squinttoopen", true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talknervous", false, "SC4402", "Ooh, I just got chills."),
					new ConvoSegment(catPrefix, "ANIM", "nervoustotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4405", "You, Schrödinger’s Cat, have been saddled with the task of uncovering the anti-known Anti-Good,"),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4406", "and putting right what is anti-right, thus anti-anti-righting the anti-right of the Anti-Good."),
					new ConvoSegment(higgsPrefix, "ANIM", "lefttoopen", true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4403", "Your words are anti-false yet anti-anti-confusing."),
					
					new ConvoSegment(higgsPrefix, "ANIM", "opentowide", true, null, null),
					new ConvoSegment(null, "HACK", "Shake", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "wide", true, "HI4407", "DARE YOU MOCK ME?"),
					new ConvoSegment(higgsPrefix, "ANIM", "widetoopen", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktosplay", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksplay", false, "SC4404", "No no! Anti-mock! Anti-mock!"),
					new ConvoSegment(catPrefix, "ANIM", "splaytotalk", false, null, null),
					new ConvoSegment(null, "DONE",	null, true, null, null)
				};
				
			// ASK WHAT SC NEEDS HIGGS FOR
				ConvoSegment[] convo3 = {
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4405", "Oh great and powerful Higgs, whose very might and size are incomprehensibly vast and unknown..."),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4406", "and yet the existence of whom has been double-blind observed to a CMS significance of 4.9-Sigma..."),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", false, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktosplay", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksplay", false, "SC4407", "I come to beseech your assistance and generosity."),
					new ConvoSegment(catPrefix, "ANIM", "splaytotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4408", "What is it you seek, young mote?"),
					new ConvoSegment(catPrefix, "TALK", "talk", true, "SC4408", "I seek..."),
					new ConvoSegment(catPrefix, "ANIM", "talktonervous", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talknervous", false, "SC4409", "...aw man, now that I’m here this sounds really stupid..."),
					new ConvoSegment(catPrefix, "ANIM", "talkfacenervous", false, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4409", "Is it not written: there is no such thing as a stupid question?"),
					new ConvoSegment(higgsPrefix, "ANIM", "lefttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4410", "Ask, my dichromatic disciple."),
					
					new ConvoSegment(null, "DONE",	null, true, null, null)
				};
				
			// HI_CHESTHAIR
				ConvoSegment[] convo4 = {
					new ConvoSegment(null, "HACK", "CantSkip", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "nervoustotalk", false, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktosplay", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksplay", false, "SC4410", "Okay, uh...is it possible that I could, uh, you know, if it’s not too much trouble..."),
					new ConvoSegment(catPrefix, "ANIM", "talktoscared", false, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentowide", true, null, null),
					new ConvoSegment(null, "HACK", "Shake", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "wide", true, "HI4411", "ASK!"),
					new ConvoSegment(higgsPrefix, "ANIM", "widetoopen", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktosplay", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksplay", false, "SC4411", "Could I have one of your chest hairs?"),
					new ConvoSegment(catPrefix, "ANIM", "splaytotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentosquint", true, null,null),
					new ConvoSegment(higgsPrefix, "TALK", "squint", true, "HI4412", "What are you, a fanboy or something?"),
					new ConvoSegment(catPrefix, "ANIM", "talktoangry", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talkangry", false, "SC4412", "What? NO!"),
					new ConvoSegment(catPrefix, "TALK", "talkangry", false, "SC4413", "I need it to pry open the door to the Nucleus! "),
					new ConvoSegment(catPrefix, "ANIM", "angrytotalk", false, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "squinttoopen", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktothink", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talkthink", false, "SC4414", "Man, that sounded even dumber out loud."),
					new ConvoSegment(catPrefix, "ANIM", "thinktotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4413", "Be ye worthy of such a divine honour as the abdominal androgen follicles of the Mighty Higgs?"),
					new ConvoSegment(catPrefix, "ANIM", "talktonervous", false, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "lefttoopen", true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talknervous", false, "SC4415", "I... yeah, probably."),
					new ConvoSegment(catPrefix, "ANIM", "nervoustotalk", true, null, null), 
					new ConvoSegment(higgsPrefix, "ANIM", "opentosquint", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "squint", true, "HI4414", "Hmmm... I shall consider your request, and while I do, you may PROVE THY WORTHINESS!"),
					new ConvoSegment(higgsPrefix, "ANIM", "squinttoopen", true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4416", "Aw man..."),
					new ConvoSegment(null, "DONE",	null, true, null, null)
				};
				
				// HI_QUESTION
				ConvoSegment[] convo5 = {		
					new ConvoSegment(null, "HACK", "CantSkip", true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4417", "A question?"),
					new ConvoSegment(catPrefix, "TALK", "talk", true, "SC4418", "My favourite colour is purple, and the capital of Assyria is Nineveh."),
					new ConvoSegment(higgsPrefix, "ANIM", "opentowide", true, null, null),
					new ConvoSegment(null, "HACK", "Shake", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "wide", true, "HI4501b", "NAY!"),
					new ConvoSegment(catPrefix, "ANIM", "talktothink", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talkthink", false, "SC4418b", "Sorry, did you just say 'Ni'?"),
					new ConvoSegment(catPrefix, "ANIM", "thinktotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "widetoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4501", "NAY! I was thinking more along the lines of an exchange of services."),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4502", "You scratch my back?"),
					new ConvoSegment(null, "DONE",	null, true, null, null)		
				};
				
				// HI_QUEST
				ConvoSegment[] convo6 = {		
					new ConvoSegment(null, "HACK", "CantSkip", true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4506", "A quest?"),
					new ConvoSegment(catPrefix, "ANIM", "talktosplay", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksplay", false, "SC4507", "The Holy Grail wrapped in the Golden Fleece wrapped in a tortilla, perhaps?"),
					new ConvoSegment(catPrefix, "ANIM", "splaytotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentosquint", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "squint", true, "HI4509", "Sounds delightful, but..."),
					new ConvoSegment(higgsPrefix, "ANIM", "squinttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4501", "NAY! I was thinking more along the lines of an exchange of services."),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4502", "You scratch my back?"),
					new ConvoSegment(null, "DONE",	null, true, null, null)		
				};
				
				// HI_WAFFLE
				ConvoSegment[] convo7 = {		
					new ConvoSegment(null, "HACK", "CantSkip", true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4508", "A waffle cone?"),
					new ConvoSegment(higgsPrefix, "ANIM", "opentosquint", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "squint", true, "HI4509", "Sounds delightful, but..."),
					new ConvoSegment(higgsPrefix, "ANIM", "squinttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4501", "NAY! I was thinking more along the lines of an exchange of services."),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4502", "You scratch my back?"),
					new ConvoSegment(null, "DONE",	null, true, null, null)		
				};
				
				// TRIAL OF DISCOMFORT
				ConvoSegment[] convo8 = {		
					new ConvoSegment(null, "HACK", "CantSkip", true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4510", "A trial of discomfort?"),
					new ConvoSegment(catPrefix, "TALK", "talk", true, "SC4511", "Shall I eat a spider in your name? One of those hairy ones?"),
					new ConvoSegment(higgsPrefix, "ANIM", "opentosquint", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "squint", true, "HI4509", "Sounds delightful, but..."),
					new ConvoSegment(higgsPrefix, "ANIM", "squinttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4501", "NAY! I was thinking more along the lines of an exchange of services."),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4502", "You scratch my back?"),
					new ConvoSegment(null, "DONE",	null, true, null, null)		
				};
				
				// HI_SCRATCH
				ConvoSegment[] convo9 = {
					new ConvoSegment(null, "HACK", "CantSkip", true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4501", "Right, gotcha. What is it you would have me do?"),
					new ConvoSegment(higgsPrefix, "ANIM", "lefttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4503", "Uh no, I mean could you ACTUALLY scratch my back?"),
					new ConvoSegment(null, "TASK", globals.TASKspokenToHiggs.ToString(), true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktonervous", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talknervous", false, "SC4502", "Oh RIIIIGHT. Sure. Uh... "),
					new ConvoSegment(catPrefix, "ANIM", "nervoustotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoright", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "right", true, "HI4504", "It’s that way. It’s seriously itching something fierce back there."),
					new ConvoSegment(higgsPrefix, "ANIM", "righttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4505", "Do this, and I shall rain chest hair upon you like spun gold."),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4503", "Eww."),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4506", "What was that?"),
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4504", "I said ‘Yewww got it, Higgsatron!’"),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", false, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "lefttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4507", "I shall be with you every step of the way. "),
					new ConvoSegment(null, "HACK", "NiceMusic",	true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoclosed", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktothink", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talkthink", true, "SC4505", "Literally or spiritually?"),
					new ConvoSegment(catPrefix, "ANIM", "thinktotalk", false, null, null),
					new ConvoSegment(null, "HACK", "ChoralMusic",	true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "closedtosquint", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "squint", true, "HI4513", "Yes. Now get out of my eye."),
					new ConvoSegment(null, "HACK", "NiceMusic", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "squinttoclosed", true, null, null),
					new ConvoSegment(catPrefix, "WAIT", null, true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talk", true, "SC4512", "Weirdest day ever."),
					new ConvoSegment(null, "DONE",	null, true, null, null)		
				};
				
				// Higgs repeated to himself
				ConvoSegment[] convo10 = {		
					new ConvoSegment(catPrefix, "TALK", "talk", true, "SC4702", "Higgs?"),
					new ConvoSegment(catPrefix, "WAIT", null, true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4703", "Higgsy?!"),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", false, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktosplay", false, null, null),
					new ConvoSegment(catPrefix, "ANIM", "splaytotalk", true, null, null),
					new ConvoSegment(null, "DONE",	null, true, null, null)		
				};
				
				// Higgs first to conversation
				ConvoSegment[] convo11 = {		
					new ConvoSegment(catPrefix, "FACE", "right", false, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4302", "HIIIIIIIGGS!"),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", false, null, null),
					new ConvoSegment(catPrefix, "FACE", "right", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", true, "SC4301", "HELLOOOO?"),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", false, null, null),
					new ConvoSegment(catPrefix, "ANIM", "idle1", false, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktosplay", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksplay", true, "SC4704", "Meh."),
					new ConvoSegment(catPrefix, "ANIM", "splaytotalk", true, null, null),
					new ConvoSegment(null, "DONE",	null, true, null, null)		
				};
				
				// SKIP
				ConvoSegment[] convo12 = {
					new ConvoSegment(null, "DONE", null, true, null, null)
				};
				
				// HI_SKIPNO
				ConvoSegment[] convo13 = {
					new ConvoSegment(null, "DONE", null, true, null, null)
				};
				
				// HI_SKIPYES
				ConvoSegment[] convo14 = {
					new ConvoSegment(catPrefix, "HACK", "CantSkip", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktosplay", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksplay", false, "SC4411", "Could I have one of your chest hairs?"),
					new ConvoSegment(catPrefix, "ANIM", "splaytotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentosquint", true, null,null),
					new ConvoSegment(higgsPrefix, "TALK", "squint", true, "HI4414", "Hmmm... I shall consider your request, and while I do, you may PROVE THY WORTHINESS!"),
					new ConvoSegment(higgsPrefix, "ANIM", "squinttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4502", "You scratch my back?"),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4501", "Right, gotcha. What is it you would have me do?"),
					
					new ConvoSegment(null, "TASK", globals.TASKspokenToHiggs.ToString(), true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "lefttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4503", "Uh no, I mean could you ACTUALLY scratch my back?"),
					new ConvoSegment(catPrefix, "ANIM", "talktonervous", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talknervous", false, "SC4502", "Oh RIIIIGHT. Sure. Uh... "),
					new ConvoSegment(catPrefix, "ANIM", "nervoustotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoright", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "right", true, "HI4504", "It’s that way. It’s seriously itching something fierce back there."),
					new ConvoSegment(higgsPrefix, "ANIM", "righttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4505", "Do this, and I shall rain chest hair upon you like spun gold."),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4503", "Eww."),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4506", "What was that?"),
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4504", "I said ‘Yewww got it, Higgsatron!’"),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", false, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoclosed", true, null, null),
					new ConvoSegment(catPrefix, "WAIT", null, true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talk", true, "SC4512", "Weirdest day ever."),
					new ConvoSegment(null, "DONE",	null, true, null, null)		
				};
				
			// HI_SAVESkIPNO2
				ConvoSegment[] convo15 = {
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4705", "Hiiiiggs?"),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4706", "Hey, it’s me, Schrödinger's Cat!"),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "closedtoopen", true, null, null),
					new ConvoSegment(null, "SPOT", null, false, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4701", "Hello, Schrödinger’s Cat..."),
					new ConvoSegment(catPrefix, "ANIM", "talktosplay", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksplay", false, "SC4707", "I hate to ask, but I need another chest hair!"),
					new ConvoSegment(catPrefix, "ANIM", "splaytotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentosquint", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "squint", true, "HI4702", "What did you do with the one I gave you?"),
					new ConvoSegment(catPrefix, "ANIM", "talktonervous", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talknervous", false, "SC4708", "Uhhh..."),
					new ConvoSegment(catPrefix, "ANIM", "nervoustotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "squinttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4703", "Listen... hate to bring it up,"),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoright", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "right", true, "HI4704", "...but remember that itching and burning sensation I had last time you were here?"),
					new ConvoSegment(higgsPrefix, "ANIM", "righttoopen", true, null, null),
					new ConvoSegment(catPrefix, "TALK", "talksad", true, "SC4709", "Is it back?"),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4705", "Uh... yeah. "),
					new ConvoSegment(catPrefix, "TALK", "talk", true, "SC4710", "I’ll take care of it. Least I could do."),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4706", "Aw, bless thee."),
					new ConvoSegment(higgsPrefix, "ANIM", "lefttoopen", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoclosed", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "closed", true, "HI4605", "Higgs be with you."),
					new ConvoSegment(null, "DONE", null, true, null, null)
				};
			
			
			// CONVO 16 --- HI_SAVESkIPNO3
				ConvoSegment[] convo16 = {
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4801", "Higgs?"),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "closedtoopen", true, null, null),
					new ConvoSegment(null, "SPOT", null, false, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4801", "Hello once again, Schrödinger’s Cat."),
					new ConvoSegment(higgsPrefix, "TALK", "open", true, "HI4802", "My God-particle-like powers tell me you’re here for another one of my divine chest hairs. Yes."),
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4802", "And because I like you! Don’t forget that part! "),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoleft", true, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "left", true, "HI4803", "Well, if you like me so much, you know what to do."),
					new ConvoSegment(higgsPrefix, "ANIM", "lefttoopen", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4803", "Eurgh, YEAH NO PROBLEM! "),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", true, null, null),
					new ConvoSegment(higgsPrefix, "ANIM", "opentoclosed", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktonervous", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "talknervous", false, "SC4804", "Should have brought him some cream or something."),
					new ConvoSegment(higgsPrefix, "ANIM", "closedtosquint", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktoscared", false, null, null),
					new ConvoSegment(higgsPrefix, "TALK", "squint", true, "HI4506", "What was that?"),
					new ConvoSegment(catPrefix, "ANIM", "scaredtotalk", false, null, null),
					new ConvoSegment(catPrefix, "ANIM", "talktoshout", false, null, null),
					new ConvoSegment(catPrefix, "TALK", "shout", false, "SC4805", "NOTHING!"),
					new ConvoSegment(higgsPrefix, "ANIM", "squinttoclosed", true, null, null),
					new ConvoSegment(catPrefix, "ANIM", "shouttotalk", true, null, null),
					new ConvoSegment(null, "DONE",	null, true, null, null)
				};
			
			// ASSIGN THEM ALL TO THE SYSTEM
				convoBundles = new ConvoBundle[]{
						new ConvoBundle("NEW", convo0, new int[]{3,2,1}, 0), //0
						new ConvoBundle("HI_WHOIAM", convo1, new int[]{3,2,1}, 0), //1
						new ConvoBundle("HI_WHYIMHERE", convo2, new int[]{3,2,1}, 0), //2
						new ConvoBundle("HI_WHATINEED", convo3, new int[]{4}, 3), //3
						new ConvoBundle("HI_CHESTHAIR", convo4, new int[]{7,6,5}, 4), //4
						new ConvoBundle("HI_QUESTION", convo5, new int[]{8}, 8), //5
						new ConvoBundle("HI_QUEST", convo6, new int[]{8}, 8), //6
						new ConvoBundle("HI_WAFFLE", convo7, new int[]{8}, 8), //7
						new ConvoBundle("HI_SCRATCH", convo9, new int[]{-1}, 9), //8
						new ConvoBundle("NEW", convo10, new int[]{-1}, 10), //9
						
						new ConvoBundle("NEW", convo11, new int[]{-1}, 9), //10
						new ConvoBundle("NEW", convo15, new int[]{-1}, 9), //11
						new ConvoBundle("NEW", convo16, new int[]{-1}, 9), //12
						new ConvoBundle("HI_SKIPYES", convo14, new int[]{-1}, 9), //13
						new ConvoBundle("HI_SKIPNO", convo13, new int[]{-1}, 9), //14
						new ConvoBundle("SKIP", convo12, new int[]{13,14}, 9) //15
				};
				
				// Both arrays are sized from the bundle table, so adding or removing a bundle
				// keeps convoDone in step. It does, however, shift the skip indices computed
				// below.
				convoDone = new bool[convoBundles.Length];
				convoMax = convoBundles.Length;
				convoIndex = -1;
				// Length-1 is index 15, the SKIP bundle, and Length-3 is index 13, HI_SKIPYES.
				// Both depend on the order of the last entries in the table above.
				myHandler.convoSkipIndex = convoBundles.Length - 1;
				myHandler.convoSkipTwiceIndex = convoBundles.Length - 3;
				
				// This picks where a returning player resumes. With no flags set, convoReturn
				// stays -1 and the first request starts at bundle 0. Played twice is checked
				// before played once, so it wins when both are set (bundle 12 rather than 11).
				// Having already spoken to Higgs overrides both, turns on tap-to-talk and resumes
				// at bundle 9.
				if(!globals.taskArray[globals.TASKspokenToHiggs]) {	
					if(globals.taskArray[globals.TASKplayedTwiceBefore]) {
						convoReturn = 12;
					} else if(globals.taskArray[globals.TASKplayedOnceBefore]) {
						convoReturn = 11; // second resume
					}
				} else {  // they spoke to higgs before, so set it to tap to talk
						myHandler.tapToTalk = true;
						convoReturn = 9;
				
				}
		}
		
		/// <summary>
		/// Runs every frame. It poses the eye first and then serves at most one conversation
		/// request (an index request wins over a sequential one), followed by any pending choice
		/// request.
		/// </summary>
		void Update () {
			
				handleAnimations();
			
				// While this flag is set, both skip indices are forced to -1 every frame,
				// overriding the values Start gave them.
				if(globals.taskArray[globals.TASKspokenToHiggs]) {
					myHandler.convoSkipIndex = -1;
					myHandler.convoSkipTwiceIndex = -1;
				}
			
				// This branch does not clear requestNextConvoIndex, so it runs on every frame the
				// handler leaves the value set.
				if(myHandler.requestNextConvoIndex != -1) {
					
					// Requesting the SKIP bundle copies the current bundle's choices into the
					// bundle just before it (HI_SKIPNO), so declining the skip offers the same
					// choices again. It reads convoBundles[convoIndex], so this only works after a
					// conversation has already started (convoIndex not -1).
					if(myHandler.requestNextConvoIndex == convoBundles.Length - 1) {
						convoBundles[convoBundles.Length-2].choice = convoBundles[convoIndex].choice;
						
						// Clearing every done flag brings back all choices after a skip prompt.
						// The SKIP bundle itself is marked done again a few lines below.
						for(int i = 0; i < convoBundles.Length; i++) {
							convoDone[i] = false;	
						}
					}
					
					// True for indices 13, 14 and 15 (HI_SKIPYES, HI_SKIPNO, SKIP) and false for
					// every ordinary conversation.
					if(myHandler.requestNextConvoIndex >= convoBundles.Length-3) {
						myHandler.skipping = true;	
					} else {
						myHandler.skipping = false;	
					}
					
					if(convoIndex >= convoBundles.Length) {
						Debug.Log("Invalid Conversation");
					} else {
						convoIndex = myHandler.requestNextConvoIndex;
					}
					
					// The handler gets both the segment array and its length, so the two must be
					// updated together.
					myHandler.convo = convoBundles[convoIndex].segmentArray;
					myHandler.convoLength = myHandler.convo.Length;
					
					// Marking the bundle done keeps it out of later choice lists until a skip
					// request clears the flags.
					convoDone[convoIndex] = true;
					
				} else if(myHandler.requestNextConvo) {
				
					// Order matters here. A pending resume index wins first, then a brand-new
					// session starts at 0, and otherwise the current bundle's next field decides.
					if(convoReturn != -1) {
						convoIndex = convoReturn;
						convoReturn = -1;
					} else if(convoIndex == -1) {
						convoIndex = 0;
					} else {
						convoIndex = convoBundles[convoIndex].next;
					}
					
					
					// Bundle 0 is the only one that sets this flag, and nothing in this class
					// clears it.
					if(convoIndex == 0) {
						myHandler.noSkipAchievement = true;	
					}
					
					myHandler.convo = convoBundles[convoIndex].segmentArray;
					myHandler.convoLength = myHandler.convo.Length;
					// Cleared here so that one request advances exactly one bundle.
					myHandler.requestNextConvo = false;
					
					convoDone[convoIndex] = true;
				} 
			
				
				if(myHandler.requestNextChoices) { // for higgs, the bundle is the same as the convo index, so can directly reference
					// A null choice array and one whose first entry is -1 both produce the same
					// result: a single -1 index and no text.
					if(convoBundles[convoIndex].choice != null) {
						// Only the first entry is compared with -1. Any later entry is used
						// directly as an index into convoDone and convoBundles, so it must be a
						// valid bundle index.
						if(convoBundles[convoIndex].choice[0] != -1) {
							// Both arrays take the full choice length, and done choices are
							// skipped without compacting. For example, choices {7,6,5} with bundle
							// 6 done give text [q7, null, q5] and indices [7, 0, 5].
							myHandler.nextChoiceText = new string[convoBundles[convoIndex].choice.Length];
							myHandler.nextChoiceIndex = new int[convoBundles[convoIndex].choice.Length];	
							
							for(int i = 0; i < convoBundles[convoIndex].choice.Length; i++) {
								if(!convoDone[convoBundles[convoIndex].choice[i]]) {
									// The choice text is the question string of the target bundle,
									// not of the current one.
									myHandler.nextChoiceText[i] = convoBundles[convoBundles[convoIndex].choice[i]].question;
									myHandler.nextChoiceIndex[i] = convoBundles[convoIndex].choice[i];
								}
							} 
						} else {
							myHandler.nextChoiceIndex = new int[]{-1};
							myHandler.nextChoiceText = null;
						}
					} else {
						myHandler.nextChoiceIndex = new int[]{-1};
						myHandler.nextChoiceText = null;
					}
					
					// One-shot flag. The choices are rebuilt only when the handler asks again.
					myHandler.requestNextChoices = false;
				}
			
						
		}
		
		
		/// <summary>
		/// Computes the eye pose from the current clip name every frame. A steady clip snaps to its
		/// pose. Any other clip counts as a transition that eases from a start pose to a target
		/// pose over one third of a second. The result is written to the sprite transforms and
		/// colors, and the handler's resetState is set to the pose being reached.
		/// </summary>
		void handleAnimations() {
					
			// Defaults to open, centred and fully shining. These values are only kept if neither
			// branch below replaces them.
			LowerLidPos = LowerLidOpen;
			UpperLidPos = UpperLidOpen;
			EyeballPos = EyeballCenter;
			
			ShineAlpha = 1.0f;
			
			// Scaled by frame time, so the speed is 50 and -30 degrees per second whatever the
			// frame rate.
			Shine1Rotation += 50 * Time.deltaTime;
			Shine2Rotation -= 30 * Time.deltaTime;
			
			// Wraps the angle back into one turn. For example, 359 plus 2 degrees gives 361, which
			// becomes 1.
			if(Shine1Rotation > 360) {
				Shine1Rotation -= 360;	
			}
			if(Shine2Rotation > 360) {
				Shine2Rotation -= 360;	
			}
			
			// For our safety, always assume it goes from open
			Vector3 LowerLidNext = LowerLidOpen;
			Vector3 UpperLidNext = UpperLidOpen;
			Vector3 EyeballNextLoc = EyeballCenter;
			float EyeballNextRot = EyeballCenterRot;
			float ShineAlphaNext = 1.0f;
			float PupilScaleNext = PupilScaleNormal;
			
			// Start copies the defaults. A transition that only sets its targets therefore begins
			// from open, and one that only sets its starts ends at open.
			Vector3 LowerLidStart = LowerLidNext;
			Vector3 UpperLidStart = UpperLidNext;
			Vector3 EyeballStartLoc = EyeballNextLoc;
			float EyeballStartRot = EyeballNextRot;
			float ShineAlphaStart = ShineAlphaNext;
			float PupilScaleStart = PupilScaleNext;
			
			// These seven clip names are the steady poses. Any other clip name, including unlisted
			// ones, takes the transition branch.
			if(myAnim.CurrentClip.name.Equals("higgs_open")
				|| myAnim.CurrentClip.name.Equals("higgs_closed")
				|| myAnim.CurrentClip.name.Equals("higgs_f")
				|| myAnim.CurrentClip.name.Equals("higgs_wide")
				|| myAnim.CurrentClip.name.Equals("higgs_squint")
				|| myAnim.CurrentClip.name.Equals("higgs_left")
				|| myAnim.CurrentClip.name.Equals("higgs_right")) {
				
				if(myAnim.CurrentClip.name.Equals("higgs_open")) {
					myHandler.resetState = "open";	
				}
				else if(myAnim.CurrentClip.name.Equals("higgs_closed") || myAnim.CurrentClip.name.Equals("higgs_f")) {
					// higgs_f shares the closed pose. Shine alpha 0 also blacks out the Black
					// sprite.
					myHandler.resetState = "closed";
					LowerLidNext = LowerLidClosed;
					UpperLidNext = UpperLidClosed;
					ShineAlphaNext = 0;
				}
				else if(myAnim.CurrentClip.name.Equals("higgs_wide")) {
					myHandler.resetState = "wide";
					LowerLidNext = LowerLidWide;
					UpperLidNext = UpperLidWide;
					PupilScaleNext = PupilScaleSmall;
				}
				else if(myAnim.CurrentClip.name.Equals("higgs_squint")) {
					myHandler.resetState = "squint";
					LowerLidNext = LowerLidSquint;
					UpperLidNext = UpperLidSquint;
					PupilScaleNext = PupilScaleSmall;
				}
				else if(myAnim.CurrentClip.name.Equals("higgs_left")) {
					// Looking left pairs the open lower lid with the wide upper lid and moves and
					// tilts the eyeball to the left spot.
					myHandler.resetState = "left";
					LowerLidNext = LowerLidOpen;
					UpperLidNext = UpperLidWide;
					EyeballNextLoc = EyeballLeft;
					EyeballNextRot = EyeballLeftRot;
				}
				else if(myAnim.CurrentClip.name.Equals("higgs_right")) {
					// Looking right pairs the wide lower lid with the squint upper lid and uses
					// the right eyeball spot and -3 degree tilt.
					myHandler.resetState = "right";
					LowerLidNext = LowerLidWide;
					UpperLidNext = UpperLidSquint;
					EyeballNextLoc = EyeballRight;
					EyeballNextRot = EyeballRightRot;
				}
							
				
				// Steady poses apply at once with no easing, so entering one after a transition
				// that ended elsewhere jumps in a single frame.
				LowerLidPos = LowerLidNext;
				UpperLidPos = UpperLidNext;
				EyeballPos = EyeballNextLoc;
				EyeballRot = EyeballNextRot;
				
				ShineAlpha = ShineAlphaNext;
				
				
				PupilScale = PupilScaleNext;
				
			} else {
				// IT'S A TRANSITION
				Debug.Log("-- TRANSITION --");
				// A transition name not matched below leaves both start and target at open, so the
				// eye holds the open pose and resetState keeps its previous value. The log line
				// above runs on every frame of a transition.
				if(myAnim.CurrentClip.name.Equals("higgs_opentoclosed")) {
					myHandler.resetState = "closed";
					LowerLidNext = LowerLidClosed;
					UpperLidNext = UpperLidClosed;
					ShineAlphaNext = 0;
				} else if(myAnim.CurrentClip.name.Equals("higgs_closedtoopen")) {
					// Only the start side changes here. The lids ease from closed to open while
					// the shine alpha rises from 0 to 1.
					myHandler.resetState = "open";
					LowerLidStart = LowerLidClosed;
					UpperLidStart = UpperLidClosed;
					ShineAlphaStart = 0;
				} else if(myAnim.CurrentClip.name.Equals("higgs_opentowide")) {
					// Opening wide also shrinks the pupil from the normal to the small scale over
					// the same easing.
					myHandler.resetState = "wide";
					LowerLidNext = LowerLidWide;
					UpperLidNext = UpperLidWide;
					PupilScaleNext = PupilScaleSmall;
				} else if(myAnim.CurrentClip.name.Equals("higgs_widetoopen")) {
					myHandler.resetState = "open";
					LowerLidStart = LowerLidWide;
					UpperLidStart = UpperLidWide;
					PupilScaleStart = PupilScaleSmall;
				} else if(myAnim.CurrentClip.name.Equals("higgs_opentosquint")) {
					myHandler.resetState = "squint";
					LowerLidNext = LowerLidSquint;
					UpperLidNext = UpperLidSquint;
					PupilScaleNext = PupilScaleSmall;
				} else if(myAnim.CurrentClip.name.Equals("higgs_squinttoopen")) {
					myHandler.resetState = "open";
					LowerLidStart = LowerLidSquint;
					UpperLidStart = UpperLidSquint;
					PupilScaleStart = PupilScaleSmall;
				} else if(myAnim.CurrentClip.name.Equals("higgs_opentoleft")) {
					myHandler.resetState = "left";
					LowerLidNext = LowerLidOpen;
					UpperLidNext = UpperLidWide;
					EyeballNextLoc = EyeballLeft;
					EyeballNextRot = EyeballLeftRot;
				} else if(myAnim.CurrentClip.name.Equals("higgs_lefttoopen")) {
					myHandler.resetState = "open";
					LowerLidStart = LowerLidSquint;
					UpperLidStart = UpperLidWide;
					EyeballStartLoc = EyeballLeft;
					EyeballStartRot = EyeballLeftRot;
				} else if(myAnim.CurrentClip.name.Equals("higgs_opentoright")) {
					myHandler.resetState = "right";
					LowerLidNext = LowerLidWide;
					UpperLidNext = UpperLidSquint;
					EyeballNextLoc = EyeballRight;
					EyeballNextRot = EyeballRightRot;
				} else if(myAnim.CurrentClip.name.Equals("higgs_righttoopen")) {
					myHandler.resetState = "open";
					LowerLidStart = LowerLidWide;
					UpperLidStart = UpperLidSquint;
					EyeballStartLoc = EyeballRight;
					EyeballStartRot = EyeballRightRot;
				} else if(myAnim.CurrentClip.name.Equals("higgs_closedtosquint")) {
					// This transition and squinttoclosed set both ends, because neither end is the
					// open pose.
					LowerLidStart = LowerLidClosed;
					UpperLidStart = UpperLidClosed;
					ShineAlphaStart = 0;
					myHandler.resetState = "squint";
					LowerLidNext = LowerLidSquint;
					UpperLidNext = UpperLidSquint;
					PupilScaleNext = PupilScaleSmall;
				} else if(myAnim.CurrentClip.name.Equals("higgs_squinttoclosed")) {
					LowerLidStart = LowerLidSquint;
					UpperLidStart = UpperLidSquint;
					PupilScaleStart = PupilScaleSmall;
					myHandler.resetState = "closed";
					LowerLidNext = LowerLidClosed;
					UpperLidNext = UpperLidClosed;
					ShineAlphaNext = 0;
				}
				
				
				// The duration is fixed at one third of a second, whatever the clip's own length.
				// For example, a clip time of 0.25 s gives a progress of 0.75.
				float trnTime = 1.0f/3.0f;
				float elapsed = myAnim.ClipTimeSeconds / trnTime;
				
				if(elapsed < 1) {
					if(elapsed < 0.5f) {
						// First half is a cubic ease-in, 4t³. For example, t = 0.25 gives 0.5³ ×
						// 0.5 = 0.0625.
						elapsed = elapsed * 2 * elapsed * 2 * elapsed * 2 * 0.5f;	
					} else {
						// Second half mirrors the first. For example, t = 0.75 gives 1 - 0.0625 =
						// 0.9375, and t = 0.5 gives 0.5 from either formula, so the curve joins
						// without a step.
						elapsed = 1 - (1-elapsed) * 2 * ((1-elapsed) * 2) * ((1-elapsed) * 2) * 0.5f;	
					}
					
					
					// At a clip time of exactly zero, the pose is placed 1% of the way along
					// instead of exactly at the start.
					if(elapsed == 0) {
						elapsed = 0.01f;	
					}
					
					// Linear blend using the eased weight. For example, in opentowide at t = 0.75
					// (weight 0.9375) the lower lid x is 1981 + 200 × 0.9375 = 2168.5 and y is
					// -770 - 5 × 0.9375 = -774.6875.
					LowerLidPos = (LowerLidNext - LowerLidStart) * elapsed + LowerLidStart;
					UpperLidPos = (UpperLidNext - UpperLidStart) * elapsed + UpperLidStart;
					ShineAlpha = (ShineAlphaNext - ShineAlphaStart) * elapsed + ShineAlphaStart;
					PupilScale = (PupilScaleNext - PupilScaleStart) * elapsed + PupilScaleStart;
					
					EyeballPos = (EyeballNextLoc - EyeballStartLoc) * elapsed + EyeballStartLoc;
					// The angle is blended as a plain number of degrees. Going from left (+2) to
					// open (0) at weight 0.5 gives +1.
					EyeballRot = (EyeballNextRot - EyeballStartRot) * elapsed + EyeballStartRot;
					
				} else {
					// Once a third of a second has passed, the target pose is held until the clip
					// changes.
					LowerLidPos = LowerLidNext;
					UpperLidPos = UpperLidNext;
					EyeballPos = EyeballNextLoc;
					EyeballRot = EyeballNextRot;
					ShineAlpha = ShineAlphaNext;
					PupilScale = PupilScaleNext;
				}
			}
			
			
			// Positions are local, so the whole eye can be moved by moving its parent.
			LowerLid.gameObject.transform.localPosition = LowerLidPos;
			UpperLid.gameObject.transform.localPosition = UpperLidPos;
			Eyeball.gameObject.transform.localPosition = EyeballPos;
			
			// Only x and y are scaled; z stays 1.
			Pupil.gameObject.transform.localScale = new Vector3(PupilScale, PupilScale, 1);
			
			// Rotation is in degrees about the z axis, which tilts the sprite in the screen plane.
			Eyeball.gameObject.transform.localRotation = Quaternion.AngleAxis(EyeballRot, Vector3.forward);
			Shine1.gameObject.transform.localRotation = Quaternion.AngleAxis(Shine1Rotation, Vector3.forward);
			Shine2.gameObject.transform.localRotation = Quaternion.AngleAxis(Shine2Rotation, Vector3.forward);
			
			// Shine2 is tinted yellow and Shine1 white. All three sprites share ShineAlpha, so the
			// closed poses (alpha 0) hide the shines and the Black sprite together.
			Shine1.color = new Color(1,1,1, ShineAlpha);
			Shine2.color = new Color(1,1,0, ShineAlpha);
			Black.color = new Color(1,1,1, ShineAlpha);
		}
}
