// The game scenes: LQ_SCENE (a zone of the LQ game, built by the "Level" object) and BOX_SCENE (the box mode's level).
using System.Linq;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		[Scene("LQ_SCENE")]
		static void LqScene()
		{
			// If another SteamManager is still the instance, this new one's Awake destroys its own
			// object, so at most one survives.
			Obj("SteamManager", null, typeof(SteamManager));
			GameScene();
		}

		/// <summary>
		/// BOX_SCENE is GameScene alone; unlike LQ_SCENE it adds no SteamManager.
		/// </summary>
		[Scene("BOX_SCENE")]
		static void BoxScene()
		{
			GameScene();
		}

		// The objects the game scripts find by name, with the fields the editor wires.
		static void GameScene()
		{
			Obj("Level", null, typeof(TileCreationScript));

			GameObject character = Obj("Character", null, typeof(RaycastCharacterController), typeof(MobileInput), typeof(MeshRenderer));
			// With no sprite pack's bounds, Renderer.bounds is this box scaled. With Character at
			// the origin and scale one it is centred at (0,48,0) and spans x -40..40, y 0..96, z
			// -32..32.
			character.GetComponent<MeshRenderer>().meshCenter = new Vector3(0, 48, 0);
			character.GetComponent<MeshRenderer>().meshSize = new Vector3(80, 96, 64);
			GameObject cat = Obj("S-CatCC", character.transform, typeof(QuarkCommander), typeof(NewAnimScript), typeof(tk2dAnimatedSprite), typeof(BoxCollider), typeof(Rigidbody), typeof(ConvoHandler), typeof(SCDialogue));
			// Wire fills each still-empty public or [SerializeField] asset field with a blank one.
			// Component, GameObject and array fields stay null and must be set by hand.
			Wire(cat.GetComponent<ConvoHandler>());
			cat.tag = "Player";
			// The cat has a 64 by 128 trigger box on a kinematic body with gravity off, so physics
			// forces don't move it; it rides with the Character parent.
			cat.GetComponent<BoxCollider>().size = new Vector3(64, 128, 10);
			cat.GetComponent<BoxCollider>().isTrigger = true;
			cat.GetComponent<Rigidbody>().isKinematic = true;
			cat.GetComponent<Rigidbody>().useGravity = false;
			// the cat's attack loops are one-shot clips: NewAnimScript plays them again each time one ends
			cat.AddComponent<tk2dSpriteAnimation>().clips = Enumerable.Range(1, 5).Select(i => new tk2dSpriteAnimationClip { name = "sc_r_attack" + i + "_loop", frames = new tk2dSpriteAnimationFrame[8] }).ToArray();
			// ComboEffect is not passed to Wire, so its only asset is this array of nine blank
			// materials.
			Obj("ComboEffect", cat.transform, typeof(ComboEffect)).GetComponent<ComboEffect>().effect = Arts<Material>(9);
			Obj("ComboVignette", cat.transform, typeof(tk2dSprite), typeof(VignetteScript));

			GameObject gui = Obj("GUI", null, typeof(QuarkComboTracker), typeof(UIQuarkCount));
			// The tracker is wired first, then its two spin-quark sprites are set by hand, because
			// Wire skips component fields.
			QuarkComboTracker qct = Wire(gui.GetComponent<QuarkComboTracker>());
			qct.spinQuark1 = Obj("SpinQuark1", gui.transform, typeof(tk2dAnimatedSprite)).GetComponent<tk2dAnimatedSprite>();
			qct.spinQuark2 = Obj("SpinQuark2", gui.transform, typeof(tk2dAnimatedSprite)).GetComponent<tk2dAnimatedSprite>();
			UIQuarkCount uiqc = Wire(gui.GetComponent<UIQuarkCount>());
			uiqc.SC = cat;
			// Arrays are not UnityEngine.Object, so Wire leaves them null; each one is sized here
			// with blank textures.
			uiqc.HealthTex = Arts<Texture2D>(10);
			uiqc.charmIcon = Arts<Texture2D>(4);
			uiqc.U_NUMBERS = Arts<Texture2D>(11);
			uiqc.D_NUMBERS = Arts<Texture2D>(11);
			uiqc.T_NUMBERS = Arts<Texture2D>(11);
			uiqc.B_NUMBERS = Arts<Texture2D>(11);
			uiqc.C_NUMBERS = Arts<Texture2D>(11);

			// MobileInput and QuarkComboTracker point at each other, and the cat's animation
			// script points at both. All four links are made here.
			MobileInput mi = character.GetComponent<MobileInput>();
			mi.pcJumpForce = 1000;
			mi.hurtJumpForce = new Vector3(300, 600, 0);
			mi.bounceJumpForce = new Vector3(300, 500, 0);
			// The controller starts at the default terminal velocity kept in globals.
			character.GetComponent<RaycastCharacterController>().movement.terminalVelocity = globals.sCatTerminalVelocityDefault;
			NewAnimScript anim = cat.GetComponent<NewAnimScript>();
			anim.mi = mi;
			anim.qct = qct;
			mi.qct = qct;
			qct.mi = mi;

			// the camera rides with the cat: CameraController keeps its localPosition an offset from it
			GameObject camera = Obj("Camera", character.transform, typeof(Camera), typeof(tk2dCamera), typeof(CameraController));
			// The tag lets Camera.main pick this camera ahead of any untagged one.
			camera.tag = "MainCamera";
			// This is set after parenting, so the position setter turns the world point into a
			// local one through Character's transform. With Character at the origin and scale one,
			// the local position is (0,0,-10).
			camera.transform.position = new Vector3(0, 0, -10);
			camera.GetComponent<CameraController>().scObject = character;

			Obj("CloudObject", null, typeof(CloudObjectScript));
			Obj("FXPlayer", null, typeof(AudioSource));
			Obj("VoicePlayer", null, typeof(AudioSource));
			Obj("MusicPlayer", null, typeof(AudioSource));

			GameObject timer = Obj("TimerObject", null, typeof(TimerScript));
			TimerScript ts = timer.GetComponent<TimerScript>();
			ts.TimerTens = Obj("TimerTens", timer.transform, typeof(tk2dAnimatedSprite)).GetComponent<tk2dAnimatedSprite>();
			ts.TimerOnes = Obj("TimerOnes", timer.transform, typeof(tk2dAnimatedSprite)).GetComponent<tk2dAnimatedSprite>();
			ts.TimerSingle = Obj("TimerSingle", timer.transform, typeof(tk2dAnimatedSprite)).GetComponent<tk2dAnimatedSprite>();
			ts.MinutesLeft = Obj("MinutesLeft", timer.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			// The timer, like Lock below, gets the Character object rather than the cat child,
			// plus the camera object.
			ts.scObject = character;
			ts.camera = camera;

			Obj("TutorialSprite", null, typeof(tk2dAnimatedSprite));

			GameObject lockObject = Obj("Lock", null, typeof(Lock));
			Lock lockScript = lockObject.GetComponent<Lock>();
			lockScript.camera = camera;
			lockScript.scObject = character;
			lockScript.LockTens = Obj("LockTens", lockObject.transform, typeof(tk2dAnimatedSprite)).GetComponent<tk2dAnimatedSprite>();
			lockScript.LockOnes = Obj("LockOnes", lockObject.transform, typeof(tk2dAnimatedSprite)).GetComponent<tk2dAnimatedSprite>();
			lockScript.LockBase = Obj("LockBase", lockObject.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			lockScript.LockReds = Obj("LockReds", lockObject.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			lockScript.LockGreens = Obj("LockGreens", lockObject.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			lockScript.LockLightGreenLeft = Obj("LockLightGreenLeft", lockObject.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			lockScript.LockLightRedLeft = Obj("LockLightRedLeft", lockObject.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			lockScript.LockLightGreenRight = Obj("LockLightGreenRight", lockObject.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			lockScript.LockLightRedRight = Obj("LockLightRedRight", lockObject.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			lockScript.LockShine = Obj("LockShine", lockObject.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			lockScript.LockVignette = Obj("LockVignette", lockObject.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			Obj("ARCH_BosonF", null, typeof(tk2dSprite));
		}
	}
}
