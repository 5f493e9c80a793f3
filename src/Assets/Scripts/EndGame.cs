/*
 * Shows the end-of-round screen: with globals.wonGame set it plays the alive results page with
 * random point digits, otherwise a coin toss over a turning spiral decides whether the player
 * lives or dies. Motion comes from iTween value tweens started by tweenomatic, whose callbacks
 * write the tween*Value fields that OnGUI reads on each call to place, scale, turn and fade
 * textures. On the lose path the coin arriving starts the spin chain, spinAgain lengthens spins
 * until the coin stops, and an alive result flips wonGame so OnGUI switches to the alive page.
 * Choosing play or menu runs fade-out tweens that end in startGame, which loads the next scene.
 */
using UnityEngine;
using System.Collections;

public class EndGame : MonoBehaviour {

	/// <summary>
	/// Copy of globals.wonGame taken in Start; Update and OnGUI branch on it, and tweenComplete
	/// sets it true when the coin lands alive, which switches this same scene over to the alive
	/// page.
	/// </summary>
	private bool wonGame;

	private bool contPressed;
	private bool backPressed;
	private bool restPressed;

	private bool tutFadeStarted;

	// bobbing variables
	private float continueBobAngle;
	private float continueBobSpeed;
	private float continueBobAmplitude;
	private float menuBobAngle;
	private float menuBobSpeed;
	private float menuBobAmplitude;
	private float restartBobAngle;
	private float restartBobSpeed;
	private float restartBobAmplitude;
	private AsyncOperation async;

	// skin!
	public GUISkin skin;
	public Texture2D black;
	public Texture2D white;

	//not live or die
	public Texture2D bg;
	public Texture2D spiral;
	public Texture2D spotlight;

	//alive
	public Texture2D aliveBG;
	public Texture2D aliveBottom;
	public Texture2D aliveDown;
	public Texture2D aliveTop;
	public Texture2D aliveUp;
	public Texture2D aliveErwin;
	public Texture2D aliveTitle;
	public Texture2D aliveTitleBack;
	public Texture2D aliveTitleWord;
	public Texture2D aliveButtonPlay;
	public Texture2D aliveButtonMenu;
	public Texture2D aliveButtonNew;
	public Texture2D aliveButtonStart;
	public Texture2D aliveButtonAgain;
	public Texture2D aliveButtonNewOn;
	public Texture2D aliveButtonStartOn;
	public Texture2D aliveButtonAgainOn;
	public Texture2D aliveSun1;
	public Texture2D aliveSun2;
	public Texture2D aliveAdBorder;
	public Texture2D aliveAd;
	public Texture2D aliveText1;
	public Texture2D aliveLightFront;
	public Texture2D aliveLightBack;

	/// <summary>
	/// Digit textures picked in OnGUI from the aliveUNum, aliveDNum, aliveTNum and aliveBNum
	/// arrays, using the point indices rolled in Start.
	/// </summary>
	private Texture2D aliveQU;
	private Texture2D aliveQD;
	private Texture2D aliveQT;
	private Texture2D aliveQB;
	public Texture2D[] aliveBNum;
	public Texture2D[] aliveDNum;
	public Texture2D[] aliveTNum;
	public Texture2D[] aliveUNum;

	/// <summary>
	/// Indices into the digit arrays, rolled once in Start; each array needs more entries than the
	/// largest index that can be rolled.
	/// </summary>
	private int aliveQUpoints;
	private int aliveQDpoints;
	private int aliveQTpoints;
	private int aliveQBpoints;

	//not live or not dies
	public Texture2D coinAlive;
	public Texture2D coinBack;
	public Texture2D coinBoth;
	public Texture2D coinCenter;
	public Texture2D coinDead;

	public Texture2D deadEquation;
	public Texture2D deadEquation2;
	public Texture2D deadFate;
	public Texture2D deadYour;

	public Texture2D deadFinalBG;
	public Texture2D deadFinalLight;
	public Texture2D deadCatDown;
	public Texture2D deadCatUp;

	private Vector2[] shakePos = new Vector2[11]{new Vector2(10,5),new Vector2(-9,-2.5f),new Vector2(3,8),new Vector2(-7,3.5f),new Vector2(6,-2.5f),new Vector2(1,5),new Vector2(4,-2.5f),new Vector2(-1.5f,-3),new Vector2(-2,1),new Vector2(1,0.5f),new Vector2(0,0)};
	private int shakeIndex = 0;

	/// <summary>
	/// Positions below are in art-canvas pixels (globals.artW by globals.artH); placeImageAtCenter
	/// multiplies them by globals.getArtRatio() when drawing.
	/// </summary>
	private Vector2 screenCenter = new Vector2(1024,768);
	private Vector2 yourPos = new Vector2(1024,320);
	private Vector2 fatePos = new Vector2(1024,1216);
	private Vector2 coinPos = new Vector2(1024,768);

	private Vector2 aliveTitlePos = new Vector2(1024,212);
	private Vector2 aliveErwinPos = new Vector2(512,1280);
	private Vector2 aliveSunPos = new Vector2(330,1270);
	private Vector2 aliveTextPos = new Vector2(470,700);
	private Vector2 aliveMenuPos = new Vector2(1280,1350);
	private Vector2 alivePlayPos = new Vector2(1650,1350);
	private Vector2 aliveImagePos = new Vector2(1500,680);
	private Vector2 alivePointQUPos = new Vector2(235,635);
	private Vector2 alivePointQDPos = new Vector2(410,635);
	private Vector2 alivePointQTPos = new Vector2(585,635);
	private Vector2 alivePointQBPos = new Vector2(760,635);

	private Vector2 deadLightPos = new Vector2(1024,512);
	private Vector2 deadCatDownPos = new Vector2(1040,300);
	private Vector2 deadCatUpPos = new Vector2(1040,300);

	private bool buttonsEnabled;
	private float fadeLength = 1;
	private float deathStartTime = 0.5f;

	private bool menuHover;
	private bool menuPressed;
	private bool playHover;
	private bool playPressed;

	private float fadeTime;
	private float fadeAlpha;

	private bool aliveStarted;
	private bool deathStarted;
	/// <summary>
	/// Which face the coin shows; tweenSpin flips it once per spin, so its value when spinning ends
	/// is the outcome.
	/// </summary>
	private bool coinIsAlive = true;
	private bool coinIsIn;
	private bool fateDecided;
	private bool coinFlyAway;

	/// <summary>
	/// True until the first flip, so the coin shows the two-faced coinBoth texture before it has
	/// turned over.
	/// </summary>
	private bool firstTime = true;
	private bool coinSpinning;
	/// <summary>
	/// Current spin tween value from -1 to 1; reset to -1 before each spin so tweenSpin can spot
	/// the moment it crosses above zero.
	/// </summary>
	private float coinSpinAngle = -1;
	private float coinScale = 1;
	/// <summary>
	/// Spinning stops once a doubled spin duration reaches this many seconds.
	/// </summary>
	private float coinMax = 3;
	/// <summary>
	/// Short spins left before durations start doubling; startSpin sets it to 5 to 19.
	/// </summary>
	private float coinRandom;
	private float coinTime;
	/// <summary>
	/// Random multipliers of 0.75 to 1.25 applied to the screen center, giving the coin's entry and
	/// exit rotation an off-center pivot.
	/// </summary>
	private float coinOriginX = 1;
	private float coinOriginY = 1;
	private float coinOffset;
	/// <summary>
	/// Starts at 30; after spinning stops OnGUI takes one off per call and uses it as the jitter
	/// range in art pixels and for the white flash alpha (30/100*2 = 0.6 at first).
	/// </summary>
	private float coinShakeLevel = 30;

	/// <summary>
	/// Total seconds of spinning left once durations start doubling; the equation images fade in
	/// over that span, counted from startEqFadeTime.
	/// </summary>
	private float equationAlpha = 0;
	private float startEqFadeTime = 0;

	/// <summary>
	/// Spiral rotation in degrees and scale, advanced by a fixed step per Update frame while on the
	/// lose screen.
	/// </summary>
	private float spiralAngle = 0;
	private float spiralScale = 1;
	private float spiralAngleChange = 0.25f;
	private float spiralScaleChange = 0.001f;

	private float minButtonScale = 0.96f;
	private float maxButtonScale = 1.0f;
	private float midButtonScale = 0.98f;
	private float buttonScaleRate = 0.005f;
	private float scaleEnter = 0.96f;
	private Vector2 buttonScalePivot = new Vector2(1480,1530);

	/// <summary>
	/// Corner codes for placeImageAtCorner; any value other than NW, NE or SW is drawn as SE.
	/// </summary>
	private int NW = 0;
	private int NE = 1;
	private int SW = 2;
	private int SE = 3;

	/// <summary>
	/// Scene names for loadLevel; the chosen one is stored in globals.loadNextScene, while the
	/// scene loaded directly is BOX_LOADING.
	/// </summary>
	private string menuScene = "BOX_MENU";
	private string gameScene = "BOX_SCENE";
	private string sizeScene = "BOX_SIZE";

	/// <summary>
	/// Set by startGame so the load coroutine starts only once; while set, OnGUI disables the
	/// controls it draws.
	/// </summary>
	private bool loading;
	public bool done;
	public bool activationallowed;
	public bool isasync;
	public float howdone;

	void Start () {
		// Puts time back to normal speed in case an earlier scene changed it.
		Time.timeScale = 1;
		wonGame = globals.wonGame;
		coinOriginX = UnityEngine.Random.Range(0.75f,1.25f);
		coinOriginY = UnityEngine.Random.Range(0.75f,1.25f);
		int min;
		int max;
		// Winners get 1 to 9 points per digit and losers 0 to 3, since the int overload of
		// Random.Range never returns its max.
		if(wonGame){
			min = 1;
			max = 10;
		} else{
			min = 0;
			max = 4;
		}
		aliveQUpoints = UnityEngine.Random.Range(min,max);
		aliveQDpoints = UnityEngine.Random.Range(min,max);
		aliveQTpoints = UnityEngine.Random.Range(min,max);
		aliveQBpoints = UnityEngine.Random.Range(min,max);

		// Picks one of Ad_0 to Ad_5 from Resources; OnGUI falls back to Ad_1 if this load returned
		// null.
		aliveAd = (Texture2D)Resources.Load("Tutorial/Ad_" + Random.Range(0,6));
	}

	/// <summary>
	/// Starts an iTween ValueTo on this object that runs 0 to 1 when up is true and 1 to 0
	/// otherwise, calling the method named tweenName with each value, so every name passed here
	/// must match one of the float setters below. Bounce selects easeOutElastic, else
	/// easeInOutQuint. The settings travel as oncompleteparams so tweenComplete can repeat the
	/// tween or react to its name.
	/// </summary>
	private void tweenomatic(string tweenName,float tweenTime,float tweenDelay,bool shouldRepeat,bool up,bool bounce){
		Hashtable args = new Hashtable ();
		args.Add ("name", tweenName);
		args.Add ("time", tweenTime);
		args.Add ("repeat", shouldRepeat);
		args.Add ("up", up);
		args.Add ("bounce", bounce);

		float from = 0.0f;
		float to = 1.0f;
		if (!up) {
						from = 1.0f;
						to = 0.0f;
				}
		string easeMethod = "easeInOutQuint";
		if (bounce) {
			easeMethod = "easeOutElastic";
		}

		Hashtable ht = new Hashtable ();
		ht.Add ("name", tweenName);
		ht.Add ("from", from);
		ht.Add ("to", to);
		ht.Add ("time", tweenTime);
		ht.Add ("delay", tweenDelay);
		ht.Add ("onupdate", tweenName);
		ht.Add ("easetype", easeMethod);
		ht.Add ("oncomplete", "tweenComplete");
		ht.Add ("oncompleteparams", args);
		
		iTween.ValueTo (gameObject, ht);
	}

	/// <summary>
	/// Called by iTween when a tweenomatic tween ends. A repeating tween restarts with up flipped,
	/// so it plays back and forth, and bounce flips too, alternating the ease on each pass. The
	/// name checks chain the sequence: the coin arriving starts the spin, the coin leaving while
	/// alive switches to the alive page, and the second fade-out finishing starts the scene load.
	/// </summary>
	private void tweenComplete(object valTable){
		Hashtable vals = (Hashtable)valTable;
		string name = (string)vals ["name"];
		float time = (float)vals ["time"];
		bool shouldRepeat = (bool)vals ["repeat"];
		bool up = !(bool)vals ["up"];
		bool bounce = !(bool)vals ["bounce"];

		if (shouldRepeat) {
			tweenomatic(name,time,0,shouldRepeat,up,bounce);
			}

		if (name == "tweenCoinIn") {
						coinIsIn = true;
						startSpin ();
				} 
		if (name == "tweenCoinOut" && coinIsAlive) {
						wonGame = true;
				}
		if (name == "tweenAliveFadeOut2") {
						startGame();
				}
	}

	/// <summary>
	/// Draws img centered on an art-space point, scaling position and size by the art ratio; a
	/// 200-pixel-wide image at x 1024 with ratio 0.5 starts at (1024-100)*0.5 = 462 and is 100
	/// wide. Coordinates are relative to any open GUI group and the current GUI.matrix.
	/// </summary>
	private void placeImageAtCenter(Texture2D img,Vector2 offset){
		float ratio = globals.getArtRatio();
		GUI.DrawTexture (new Rect ((offset.x-img.width/2)*ratio, (offset.y-img.height/2)*ratio, img.width*ratio, img.height*ratio),img);
	}

	/// <summary>
	/// Draws img flush with one corner of the art area, scaled by the art ratio; right and bottom
	/// placements use globals.artW and artH minus the image size.
	/// </summary>
	private void placeImageAtCorner(Texture2D img,int alignment){
		float ratio = globals.getArtRatio();

		float xLoc = 0;
		float yLoc = 0;
		if (alignment == NW) {
						xLoc = 0;
						yLoc = 0;
				} else if (alignment == NE) {
						xLoc = (globals.artW-img.width)*ratio;
						yLoc = 0;
				} else if (alignment == SW) {
						xLoc = 0;
						yLoc = (globals.artH-img.height)*ratio;
				} else {
						xLoc = (globals.artW-img.width)*ratio;
						yLoc = (globals.artH-img.height)*ratio;
				}
		GUI.DrawTexture (new Rect (xLoc, yLoc, img.width*ratio, img.height*ratio),img);
	}

	void Update () {
		// Spiral steps are per frame and not scaled by Time.deltaTime, so the spiral's speed
		// follows the frame rate.
		if (!wonGame) {
						spiralAngle += spiralAngleChange;
						spiralScale += spiralScaleChange;
				}
		// Seconds since the scene started; the equation fade and the sun rotation read it.
		fadeTime += Time.deltaTime;

		// These shortcuts work on both pages and at any point in the coin sequence, as long as
		// neither choice has been made. Space mirrors the play button: a half-second first
		// fade-out, then the second fade-out after one second, whose completion calls startGame.
		// Escape mirrors menu and runs only the second fade-out, right away.
		if (!playPressed && !menuPressed) {
						if (Input.GetKeyDown (KeyCode.Space)) {
								menuPressed = false;
								playPressed = true;
								tweenomatic ("tweenAliveFadeOut1", 0.5f, 0.0f, false, true, false);
								tweenomatic ("tweenAliveFadeOut2", 1.0f, 1.0f, false, true, false);
						}

						if (Input.GetKeyDown (KeyCode.Escape)) {
								menuPressed = true;
								playPressed = false;
								tweenomatic ("tweenAliveFadeOut2", 1.0f, 0.0f, false, true, false);
						}
				}
	}

	/// <summary>
	/// Runs one spin as a tween of coinSpinAngle from its current value (callers reset it to -1) to
	/// 1 over ct seconds, sending each value to tweenSpin and calling spinAgain when done. The
	/// local coinTime hides the field of the same name.
	/// </summary>
	public void spinningCoin(float ct){
		float coinAngle1 = coinSpinAngle;
		float coinAngle2 = 1;
		float coinTime = ct;
		string callBacky = "tweenSpin";
		string easeType = "easeInOutQuad";
		string coinCompleted = "spinAgain";

		Hashtable ht = new Hashtable ();
		ht.Add ("from", coinAngle1);
		ht.Add ("to", coinAngle2);
		ht.Add ("time", coinTime);
		ht.Add ("onupdate", callBacky);
		ht.Add ("easetype", easeType);
		ht.Add ("oncomplete", coinCompleted);
		iTween.ValueTo (gameObject, ht);
	}

	/// <summary>
	/// Turns the spin value into a squash and slide of the coin halves: scale is the size of val
	/// and the offset grows toward half the coin width as val nears 0. With a 400-pixel coin, val
	/// -0.5 gives scale 0.5 and offset -100, and val 0.5 gives scale 0.5 and offset 100. The first
	/// positive value of a spin, seen while coinSpinAngle is still negative, flips coinIsAlive once
	/// and clears firstTime.
	/// </summary>
	public void tweenSpin(float val){
		if (val > 0) {
			coinOffset = (1-val)*(coinCenter.width/2);
			coinScale = val;
			if(coinSpinAngle < 0){
				firstTime = false;
				coinIsAlive = !coinIsAlive;
			}
		}
		else {
		  	coinOffset = -(1+val)*(coinCenter.width/2);
			coinScale = -val;
		}
		coinSpinAngle = val;
	}
	public void spinAgain(){
		// While coinRandom lasts, each spin is 0.005 s longer; afterwards each spin doubles. On
		// the first doubling the loop sums the durations still to come below coinMax, so the
		// equation fades in just as spinning ends. Example: 0.05 s plus ten steps is 0.1, doubled
		// to 0.2, and 0.2+0.4+0.8+1.6 = 3.0 s; the next doubling gives 3.2, past coinMax, so
		// spinning stops and liveOrDie runs.
		if (coinRandom > 0) {
						coinRandom--;
						coinTime += 0.005f;
				} else {
						coinTime *= 2;
						if (equationAlpha <= 0) {
								startEqFadeTime = fadeTime;
								for (float a = coinTime; a < coinMax; a *= 2) {
										equationAlpha += a;
								}
						}
				}
		if (coinTime < coinMax) {		
			coinSpinAngle = -1;
			spinningCoin(coinTime);
		} else {
			coinSpinning = false;
			liveOrDie();
		}
	}
	/// <summary>
	/// Called once the coin has flown in. Rolls 5 to 19 short spins and a first spin of 0.04 to
	/// 0.06 s, starts tweenEq for five seconds after a one-second delay, and begins the spin chain.
	/// </summary>
	public void startSpin(){
		coinRandom = UnityEngine.Random.Range(5,20);
		coinSpinning = true;
		coinTime = UnityEngine.Random.Range(0.04f,0.06f);
		coinSpinAngle = -1;


		tweenomatic("tweenEq",5,1,false,true,false);
		spinningCoin (coinTime);
	}

	/// <summary>
	/// Only logs the result; the outcome is already held in coinIsAlive, which OnGUI reads to play
	/// the matching ending.
	/// </summary>
	public void liveOrDie(){
		if(coinIsAlive){
			Debug.Log("You live!");
		} else {
			Debug.Log ("You die!");
		}
	}

	/// <summary>
	/// iTween calls these setters with each tween value; each name must match the tweenName given
	/// to tweenomatic, and each writes the like-named field that OnGUI reads.
	/// </summary>
	public void tweenFadeIn(float val){
		tweenFadeInValue = val;
	}

	public void tweenCoinIn(float val){
		tweenCoinInValue = val;
	}

	public void tweenYourFateIn(float val){
		tweenYourFateInValue = val;
	}

	public void tweenEq(float val){
		tweenEqValue = val;
	}

	public void tweenCoinBounce(float val){
		tweenCoinBounceValue = val;
	}

	public void tweenCoinOut(float val){
		tweenCoinOutValue = val;
	}
	public void tweenFinalIn(float val){
		tweenFinalInValue = val;
	}
	public void tweenAliveFadeIn(float val){
		tweenAliveFadeInValue = val;
	}
	public void tweenAliveSlideIn1(float val){
		tweenAliveSlideIn1Value = val;
	}
	public void tweenAliveSlideIn2(float val){
		tweenAliveSlideIn2Value = val;
	}
	public void tweenAliveSlideIn3(float val){
		tweenAliveSlideIn3Value = val;
	}
	public void tweenAliveSlideIn4(float val){
		tweenAliveSlideIn4Value = val;
	}

	public void tweenPoints1(float val){
		tweenPoints1Value = val;
	}
	public void tweenPoints2(float val){
		tweenPoints2Value = val;
	}
	public void tweenPoints3(float val){
		tweenPoints3Value = val;
	}
	public void tweenPoints4(float val){
		tweenPoints4Value = val;
	}
	public void tweenAliveFadeOut1(float val){
		tweenAliveFadeOut1Value = val;
	}
	public void tweenAliveFadeOut2(float val){
		tweenAliveFadeOut2Value = val;
	}

	/// <summary>
	/// Starting values match each tween's first value: tweens run with up false start at 1, so the
	/// frames before a delayed tween begins already show its start state.
	/// </summary>
	private float tweenFadeInValue = 1;
	private float tweenCoinInValue = 0;
	private float tweenYourFateInValue = 1;
	private float tweenEqValue = 0;
	private float tweenCoinBounceValue = 0;
	private float tweenCoinOutValue = 0;
	private float tweenFinalInValue = 0;
	private float tweenAliveFadeInValue = 1;
	private float tweenAliveSlideIn1Value = 1;
	private float tweenAliveSlideIn2Value = 1;
	private float tweenAliveSlideIn3Value = 1;
	private float tweenAliveSlideIn4Value = 1;
	private float tweenPoints1Value = 0;
	private float tweenPoints2Value = 0;
	private float tweenPoints3Value = 0;
	private float tweenPoints4Value = 0;
	private float tweenAliveFadeOut1Value = 0;
	private float tweenAliveFadeOut2Value = 0;

	void OnGUI () {
		// While the next scene is loading, every button drawn below is disabled.
		if (loading) {
						GUI.enabled = false;
				}

		float ratio = globals.getArtRatio ();
		// On the first call a one-second fade from black starts; on that same call the lose path
		// also starts a three-second tweenFadeIn.
		if (!tutFadeStarted) {
			tweenomatic("tweenFadeIn",1.0f,0,false,false,false);
			tutFadeStarted = true;
		}

		if (!wonGame) {
			// Lose background: a black fill, then the spiral scaled and rotated around the screen
			// center, then the spotlight; the matrix is reset before the spotlight so only the
			// spiral turns.
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height),black, ScaleMode.ScaleAndCrop);
			GUIUtility.ScaleAroundPivot(new Vector2(spiralScale,spiralScale),new Vector2(Screen.width/2,Screen.height/2));
			GUIUtility.RotateAroundPivot (spiralAngle, new Vector2(Screen.width/2,Screen.height/2));
			GUI.DrawTexture (new Rect (0, Screen.height/2-Screen.width/2, Screen.width, Screen.width), spiral,ScaleMode.ScaleToFit);
			GUI.matrix = Matrix4x4.identity;
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height),spotlight, ScaleMode.ScaleAndCrop);

			// Black cover whose alpha follows tweenFadeInValue as it falls from 1 to 0.
			GUI.color = new Color(0,0,0,tweenFadeInValue);
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height),black, ScaleMode.ScaleAndCrop);

			// After spinning stops, a white flash fades as coinShakeLevel counts down.
			if(coinIsIn && !coinSpinning){
				GUI.color = new Color(1,1,1,coinShakeLevel/100*2);
				GUI.Box (new Rect (0, 0, Screen.width, Screen.height), white);
				GUI.color = new Color(1,1,1,1);
			}
		} else {
			// Win background; the black layer fades in with the first fade-out once play is
			// chosen.
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height),white, ScaleMode.ScaleAndCrop);
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height),aliveBG, ScaleMode.ScaleAndCrop);
			GUI.color = new Color(1,1,1,tweenAliveFadeOut1Value);
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),black,ScaleMode.ScaleAndCrop);
			GUI.color = new Color(1,1,1,1);
		}

		// The group spans the art area centered horizontally, so art coordinates up to EndGroup
		// are offset into that centered column.
		GUI.BeginGroup (new Rect (Screen.width/2-globals.artW*ratio/2, 0, globals.artW*ratio, globals.artH*ratio));
		if (!wonGame) {

			//DEADY DEADDERS
			if (!deathStarted) {
						// Lose intro timing: three seconds of fade, the coin arriving from 3 to 5
						// s, and Your Fate sliding in from 4.35 s; the end of tweenCoinIn starts
						// the spin.
						tweenomatic("tweenFadeIn",3.0f,0.0f,false,false,false);
						tweenomatic("tweenCoinIn",2.0f,3.0f,false,true,false);
						tweenomatic("tweenYourFateIn",0.35f,4.35f,false,false,false);
						deathStarted = true;
				}
			if(!coinIsIn){
				if (tweenCoinInValue > 0) {
						// Fakes a flip while the coin arrives: ccv runs from -1 to 3 and is
						// wrapped into -1..1, so the horizontal scale passes through zero and
						// turns negative. At value 0.3 ccv is 0.2; at 0.6 it is 1.4, wrapped to
						// -0.6. The coin also grows, brightens from black and unwinds 200 degrees
						// around the offset pivot.
						float ccv = tweenCoinInValue*4-1;
						if(ccv>=1){
							ccv-=2;
						}
						GUI.color = new Color(tweenCoinInValue,tweenCoinInValue,tweenCoinInValue,1);
						GUIUtility.ScaleAroundPivot(new Vector2(ccv*tweenCoinInValue,tweenCoinInValue),new Vector2(screenCenter.x*ratio,screenCenter.y*ratio));
						GUIUtility.RotateAroundPivot ((1-tweenCoinInValue)*200, new Vector2(screenCenter.x*coinOriginX*ratio,screenCenter.y*coinOriginY*ratio));
						placeImageAtCenter(coinBoth,screenCenter);
						GUI.matrix = Matrix4x4.identity;
						// Your and Fate slide in from 2000 art pixels on opposite sides as their
						// tween falls from 1 to 0, fading in at the same rate.
						GUI.color = new Color(1,1,1,1-tweenYourFateInValue);
						placeImageAtCenter(deadYour,new Vector2(yourPos.x+2000*tweenYourFateInValue,yourPos.y));
						placeImageAtCenter(deadFate,new Vector2(fatePos.x-2000*tweenYourFateInValue,fatePos.y));
						GUI.color = new Color(1,1,1,1);
					}
				}else if(coinIsIn && !fateDecided){
					// Face to show: coinBoth before the first flip, then alive or dead according
					// to coinIsAlive.
					Texture2D currentTex = coinAlive;
					if(!coinIsAlive){
						currentTex = coinDead;
					}
					if(firstTime){
						currentTex = coinBoth;
					}
					if(coinSpinning){
						float eqAlpha = 0;
						// equationAlpha stays 0 until the spins start doubling, which keeps the
						// equations hidden until then; after that eqAlpha rises from 0 to about 1
						// as spinning ends.
						if(equationAlpha != 0){
							eqAlpha = (fadeTime-startEqFadeTime)/equationAlpha;
						}
						GUI.color = new Color(1,1,1,eqAlpha);
						if(eqAlpha != 0){
							// The two equation layers turn in opposite directions by (1-a)^2*5
							// degrees and meet at 0 as they become opaque.
							GUIUtility.RotateAroundPivot((1-eqAlpha)*(1-eqAlpha)*5, new Vector2(screenCenter.x*ratio,screenCenter.y*ratio));
							placeImageAtCenter(deadEquation,new Vector2(screenCenter.x,screenCenter.y));
							GUI.matrix = Matrix4x4.identity;
							GUIUtility.RotateAroundPivot(-(1-eqAlpha)*(1-eqAlpha)*5, new Vector2(screenCenter.x*ratio,screenCenter.y*ratio));
							placeImageAtCenter(deadEquation2,new Vector2(screenCenter.x,screenCenter.y));
							GUI.matrix = Matrix4x4.identity;
						}
					

						GUI.color = new Color(1,1,1,1);
						// The coin edge is drawn unscaled, then the back and face are squashed
						// horizontally by coinScale around the center. Their offsets are divided
						// by that same scale so on screen they sit coinOffset from center; the
						// added 0.001 keeps the scale from reaching zero.
						placeImageAtCenter(coinCenter,screenCenter);
						GUIUtility.ScaleAroundPivot(new Vector2(coinScale+0.001f,1),new Vector2(screenCenter.x*ratio,screenCenter.y*ratio));
						placeImageAtCenter(coinBack,new Vector2(screenCenter.x + coinOffset/(coinScale+0.001f),screenCenter.y));
						placeImageAtCenter(currentTex,new Vector2(screenCenter.x - coinOffset/(coinScale+0.001f),screenCenter.y));
						GUI.matrix = Matrix4x4.identity;
						placeImageAtCenter(deadYour,new Vector2(yourPos.x,yourPos.y));
						placeImageAtCenter(deadFate,new Vector2(fatePos.x,fatePos.y));
					} else if(coinShakeLevel > 0){
						// Shake after spinning: the jitter range shrinks by one per OnGUI call
						// until it reaches zero.
						coinShakeLevel--;
						placeImageAtCenter(currentTex,new Vector2(screenCenter.x+UnityEngine.Random.Range(-coinShakeLevel,coinShakeLevel),screenCenter.y));
						placeImageAtCenter(deadYour,new Vector2(yourPos.x+UnityEngine.Random.Range(-coinShakeLevel,coinShakeLevel),yourPos.y));
						placeImageAtCenter(deadFate,new Vector2(fatePos.x+UnityEngine.Random.Range(-coinShakeLevel,coinShakeLevel),fatePos.y));
					}else{
						placeImageAtCenter(currentTex,screenCenter);
						placeImageAtCenter(deadYour,new Vector2(yourPos.x,yourPos.y));
						placeImageAtCenter(deadFate,new Vector2(fatePos.x,fatePos.y));
						// Outcome tweens start only once, guarded by fateDecided. Alive: a short
						// bounce and a half-second zoom whose end sets wonGame. Dead: a two-second
						// fall-away, then the final scene brought in over one second from 3.2 s.
						if(coinIsAlive){
							tweenomatic("tweenCoinBounce",0.2f,1.0f,false,true,false);
							tweenomatic("tweenCoinOut",0.5f,1.2f,false,true,false);
						}else{
							tweenomatic("tweenCoinBounce",0.2f,1.0f,false,true,false);
							tweenomatic("tweenCoinOut",2.0f,1.2f,false,true,false);
							tweenomatic("tweenFinalIn",1.0f,3.2f,false,true,false);
						}
						fateDecided = true;
					}
				}else if(fateDecided){

						if(coinIsAlive){
							// Zoom factor: (50-bounce)/50 runs from 1 to 0.98, times 1 to 5 from
							// tweenCoinOut; at bounce 1 and out 0.5 it is 0.98*3 = 2.94. The words
							// move apart by (factor-1)*400 as the coin grows.
							float dayTweenValue = (50-tweenCoinBounceValue)/50*(tweenCoinOutValue*4+1);
							placeImageAtCenter(deadYour,new Vector2(yourPos.x,yourPos.y-(dayTweenValue-1)*400));
							placeImageAtCenter(deadFate,new Vector2(fatePos.x,fatePos.y+(dayTweenValue-1)*400));		
							GUIUtility.ScaleAroundPivot(new Vector2(dayTweenValue,dayTweenValue),new Vector2(screenCenter.x*ratio,screenCenter.y*ratio));
							placeImageAtCenter(coinAlive,screenCenter);
							GUI.matrix = Matrix4x4.identity;
					} else if(tweenCoinOutValue < 1){
						// tempRot is 1-4v, wrapped once by +2 so it stays within -1..1 and the
						// coin keeps flipping while it shrinks; at v 0.75 it is -2, wrapped to 0
						// and then nudged to 0.001, as tempSize is, so no scale is ever zero.
						float tempRot = (1-tweenCoinOutValue*4);
						float tempSize = (1-tweenCoinOutValue);
						if(tempRot<=-1){
							tempRot+=2;
						}
						if(tempRot==0){
							tempRot = 0.001f;
						}
						if(tempSize==0){
							tempSize = 0.001f;
						}
						placeImageAtCenter(deadYour,new Vector2(yourPos.x,yourPos.y-tweenCoinOutValue*1000));
						placeImageAtCenter(deadFate,new Vector2(fatePos.x,fatePos.y+tweenCoinOutValue*1000));
						GUIUtility.ScaleAroundPivot(new Vector2(tempRot*tempSize,tempSize),new Vector2(screenCenter.x*ratio,screenCenter.y*ratio));
						GUIUtility.RotateAroundPivot (tweenCoinOutValue*200, new Vector2(screenCenter.x*coinOriginX*ratio,screenCenter.y*coinOriginY*ratio));
						GUI.color = new Color(tempSize,tempSize,tempSize,1);
						placeImageAtCenter(coinDead,screenCenter);
						GUI.matrix = Matrix4x4.identity;
					}else{
						// tempCatDownValue starts from the cat's y and is added to that y again,
						// so with the final tween done and no fade-out the cat sits at 300+300 =
						// 600, and 2100 higher before that. tempCatUpValue starts 200 lower and
						// rises 1200 as the second fade-out runs.
						float tempPlayY = tweenAliveFadeOut1Value*2;
						float tempCatDownValue = deadCatDownPos.y;
						tempCatDownValue -= (1-tweenFinalInValue)*2100;
						tempCatDownValue -= tweenAliveFadeOut1Value*200;
						tempCatDownValue += tweenAliveFadeOut2Value*200;
						float tempCatUpValue = deadCatDownPos.y;
						tempCatUpValue += (1-tweenAliveFadeOut1Value)*200;
						tempCatUpValue -= tweenAliveFadeOut2Value*1200;
						// Past the halfway point of the first fade-out after play, the scene
						// switches to the lit cat on black.
						if(playPressed && tweenAliveFadeOut1Value > 0.5f){
							placeImageAtCenter(black,screenCenter);
							placeImageAtCenter(deadFinalLight,deadLightPos);
							
							placeImageAtCenter(deadCatUp,deadCatDownPos+new Vector2(0,tempCatUpValue));
							tempPlayY = (1-tweenAliveFadeOut1Value)*2;
						}else{
							placeImageAtCenter(deadFinalBG,screenCenter);
							//concealing the border
							GUI.DrawTexture (new Rect (0, (spotlight.height/2-spotlight.width/2)*ratio, spotlight.width*ratio, spotlight.width*ratio), spotlight, ScaleMode.StretchToFill);
							placeImageAtCenter(deadCatDown,deadCatDownPos+new Vector2(0,tempCatDownValue));
						}
					
					
						// Invisible click areas (GUI.color alpha 0) over the top and bottom of the
						// final art: the top one plays and the bottom one returns to the menu,
						// matching Space and Escape in Update.
						if(!playPressed && !menuPressed){
							GUI.color = new Color(0,0,0,0);
							if(GUI.Button (new Rect (790*ratio, 60*ratio, 500*ratio, 200*ratio), black)) {
								menuPressed = false;
								playPressed = true;
								tweenomatic("tweenAliveFadeOut1",0.5f,0.0f,false,true,false);
								tweenomatic("tweenAliveFadeOut2",1.0f,1.0f,false,true,false);
							}
							if(GUI.Button (new Rect (900*ratio, 1150*ratio, 300*ratio, 200*ratio), black)) {
								menuPressed = true;
								playPressed = false;
								tweenomatic("tweenAliveFadeOut2",1.0f,0.0f,false,true,false);
							}
						}
					}
			}
		} else {
			// The alive page fades out with the first fade-out tween; the color is reset before
			// the play button, so the button and its light stay opaque.
			GUI.color = new Color(1,1,1,1-tweenAliveFadeOut1Value);
			if(!aliveStarted){
				// Staggered entrance: the page fades in over 2 s, four groups slide in from 0.1 to
				// 0.4 s, and the four point digits pop with an elastic ease from 1.1 to 1.4 s.
				tweenomatic("tweenAliveFadeIn",2,0,false,false,false);
				tweenomatic("tweenAliveSlideIn1",0.5f,0.1f,false,false,false);
				tweenomatic("tweenAliveSlideIn2",0.6f,0.2f,false,false,false);
				tweenomatic("tweenAliveSlideIn3",0.7f,0.3f,false,false,false);
				tweenomatic("tweenAliveSlideIn4",0.8f,0.4f,false,false,false);
				tweenomatic("tweenPoints1",0.8f,1.1f,false,true,true);
				tweenomatic("tweenPoints2",0.8f,1.2f,false,true,true);
				tweenomatic("tweenPoints3",0.8f,1.3f,false,true,true);
				tweenomatic("tweenPoints4",0.8f,1.4f,false,true,true);
					aliveStarted = true;
				}

			// Two copies of aliveSun1 turn in opposite directions at 40 degrees per second of
			// fadeTime around the same pivot, and slide up with the second slide-in.
			GUIUtility.RotateAroundPivot(fadeTime*40, new Vector2(aliveSunPos.x*ratio,aliveSunPos.y*ratio));
			placeImageAtCenter(aliveSun1,new Vector2(aliveSunPos.x,aliveSunPos.y+500*tweenAliveSlideIn2Value));
			GUI.matrix = Matrix4x4.identity;
			GUIUtility.RotateAroundPivot(-fadeTime*40, new Vector2(aliveSunPos.x*ratio,aliveSunPos.y*ratio));
			placeImageAtCenter(aliveSun1,new Vector2(aliveSunPos.x,aliveSunPos.y+500*tweenAliveSlideIn2Value));
			GUI.matrix = Matrix4x4.identity;

			placeImageAtCenter(aliveErwin,new Vector2(aliveErwinPos.x,aliveErwinPos.y+500*tweenAliveSlideIn2Value));

				// The point indices were rolled in Start from globals.wonGame, so reaching this
				// page through the coin keeps the 0 to 3 range.
				aliveQU = aliveUNum[aliveQUpoints];
				aliveQD = aliveDNum[aliveQDpoints];
				aliveQT = aliveTNum[aliveQTpoints];
				aliveQB = aliveBNum[aliveQBpoints];
				
				// Each digit is drawn only once its tween is above zero, and scales to 1.5 times
				// its size around its own position, overshooting with the elastic ease.
				if(tweenPoints1Value > 0){
						GUIUtility.ScaleAroundPivot(new Vector2(1.5f*tweenPoints1Value,1.5f*tweenPoints1Value),new Vector2(alivePointQUPos.x*ratio,alivePointQUPos.y*ratio));
						placeImageAtCenter(aliveQU,alivePointQUPos);
						GUI.matrix = Matrix4x4.identity;
				}
				
				if(tweenPoints2Value > 0){
						GUIUtility.ScaleAroundPivot(new Vector2(1.5f*tweenPoints2Value,1.5f*tweenPoints2Value),new Vector2(alivePointQDPos.x*ratio,alivePointQDPos.y*ratio));
						placeImageAtCenter(aliveQD,alivePointQDPos);
						GUI.matrix = Matrix4x4.identity;
				}
				
				if(tweenPoints3Value > 0){
						GUIUtility.ScaleAroundPivot(new Vector2(1.5f*tweenPoints3Value,1.5f*tweenPoints3Value),new Vector2(alivePointQTPos.x*ratio,alivePointQTPos.y*ratio));
						placeImageAtCenter(aliveQT,alivePointQTPos);
						GUI.matrix = Matrix4x4.identity;
				}
				
				if(tweenPoints4Value > 0){
						GUIUtility.ScaleAroundPivot(new Vector2(1.5f*tweenPoints4Value,1.5f*tweenPoints4Value),new Vector2(alivePointQBPos.x*ratio,alivePointQBPos.y*ratio));
						placeImageAtCenter(aliveQB,alivePointQBPos);
						GUI.matrix = Matrix4x4.identity;
				}
			
			placeImageAtCenter(aliveText1,new Vector2(aliveTextPos.x-500*tweenAliveSlideIn2Value,aliveTextPos.y));
				// Falls back to Ad_1 when the randomly chosen ad failed to load.
				if(aliveAd == null){
						aliveAd = (Texture2D)Resources.Load("Tutorial/Ad_1");
				}
				placeImageAtCenter(aliveAd,new Vector2(aliveImagePos.x+500*tweenAliveSlideIn3Value,aliveTextPos.y+80));
				placeImageAtCenter(aliveAdBorder,new Vector2(aliveImagePos.x+500*tweenAliveSlideIn3Value,aliveTextPos.y+80));
			// After menu is chosen, the lit button is drawn at 0.98 scale; otherwise the plain
			// button slides up with the fourth slide-in.
			if (menuPressed) {
				GUIUtility.ScaleAroundPivot(new Vector2(midButtonScale,midButtonScale),new Vector2(alivePlayPos.x*ratio,alivePlayPos.y*ratio));
				placeImageAtCenter(aliveButtonStartOn,new Vector2(aliveMenuPos.x,aliveMenuPos.y+500*tweenAliveSlideIn4Value));
				GUI.matrix = Matrix4x4.identity;
			} else {
				placeImageAtCenter(aliveButtonStart,new Vector2(aliveMenuPos.x,aliveMenuPos.y+500*tweenAliveSlideIn4Value));
			}
			

			placeImageAtCenter(aliveTitle,new Vector2(aliveTitlePos.x,aliveTitlePos.y-500*tweenAliveSlideIn1Value));
					GUI.color = new Color(1,1,1,1);

			if(playPressed){
				// After play, light beams stretch vertically around a point 256 art pixels below
				// the button, up to 3 times height as the first fade-out runs, drawn behind and in
				// front of the pressed button; the 0.001 avoids a zero scale at the start.
				GUIUtility.ScaleAroundPivot(new Vector2(1,tweenAliveFadeOut1Value*3+0.001f),new Vector2(alivePlayPos.x*ratio,(alivePlayPos.y+256)*ratio));
				placeImageAtCenter(aliveLightBack,alivePlayPos);
				
				GUI.matrix = Matrix4x4.identity;
				GUIUtility.ScaleAroundPivot(new Vector2(midButtonScale,midButtonScale),new Vector2(alivePlayPos.x*ratio,alivePlayPos.y*ratio));
				placeImageAtCenter(aliveButtonNewOn,alivePlayPos);
				GUI.matrix = Matrix4x4.identity;
				GUIUtility.ScaleAroundPivot(new Vector2(1,tweenAliveFadeOut1Value*3+0.001f),new Vector2(alivePlayPos.x*ratio,(alivePlayPos.y+256)*ratio));
				placeImageAtCenter(aliveLightFront,alivePlayPos);
				GUI.matrix = Matrix4x4.identity;
			}else{
				placeImageAtCenter(aliveButtonNew,new Vector2(alivePlayPos.x,alivePlayPos.y+500*tweenAliveSlideIn3Value));
			}
			
			// Invisible buttons sized from the play and menu textures; play here uses a one-second
			// first fade-out instead of the half-second used on the lose page and by Space.
			if(!playPressed && !menuPressed){
				GUI.color = new Color(0,0,0,0);
				if(GUI.Button (new Rect ((alivePlayPos.x-aliveButtonPlay.width/2)*ratio, (alivePlayPos.y-aliveButtonPlay.height/2)*ratio, aliveButtonPlay.width*ratio, aliveButtonPlay.height*ratio), black)) {
					playPressed = true;
					menuPressed = false;
					tweenomatic("tweenAliveFadeOut1",1.0f,0.0f,false,true,false);
					tweenomatic("tweenAliveFadeOut2",1.0f,1.0f,false,true,false);
				}
				if(GUI.Button (new Rect ((aliveMenuPos.x-aliveButtonMenu.width/2)*ratio, (aliveMenuPos.y-aliveButtonMenu.height/2)*ratio, aliveButtonMenu.width*ratio, aliveButtonMenu.height*ratio), black)) {
					menuPressed = true;
					playPressed = false;
					tweenomatic("tweenAliveFadeOut2",1.0f,0.0f,false,true,false);
				}
				GUI.color = new Color(1,1,1,1);
			}
		}
		GUI.EndGroup ();
		// Full-screen overlays are drawn outside the group so they cover the whole screen and not
		// just the art column.
		GUI.matrix = Matrix4x4.identity;
		if (!wonGame) {
						if (fateDecided) {
								// Alive ending: white rises with the zoom and is opaque when
								// tweenCoinOut ends and wonGame flips.
								if (coinIsAlive) {
										GUI.color = new Color (1, 1, 1, tweenCoinOutValue);
										GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), white, ScaleMode.ScaleAndCrop);
										GUI.color = new Color (1, 1, 1, 1);
								} else if (tweenCoinOutValue < 1) {
										GUI.color = new Color (1, 1, 1, tweenCoinOutValue);
										GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), black, ScaleMode.ScaleAndCrop);
										GUI.color = new Color (1, 1, 1, 1);
								} else {
										// Final scene: tempAlpha peaks at 1 when the first
										// fade-out is half done, and the white flash uses half of
										// it; at 0.25 that is 0.5/2 = 0.25. Black covers the scene
										// until the final tween brings it in, and returns as the
										// second fade-out runs.
										float tempAlpha = 0;
										if (tweenAliveFadeOut1Value < 0.5f) {
												tempAlpha = 2 * tweenAliveFadeOut1Value;
										} else {
												tempAlpha = 2 * (1 - tweenAliveFadeOut1Value);
										}
										GUI.color = new Color (1, 1, 1, tempAlpha / 2);
										GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), white, ScaleMode.ScaleAndCrop);
										GUI.color = new Color (1, 1, 1, 1 - tweenFinalInValue + tweenAliveFadeOut2Value);
										GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), black, ScaleMode.ScaleAndCrop);
										GUI.color = new Color (1, 1, 1, 1);
								}
						}
				} else {			
						// White starts opaque and is gone halfway through the two-second alive
						// fade-in, where a value of 0.5 gives alpha 0; black rises with the second
						// fade-out before the load.
						GUI.color = new Color(1,1,1,tweenAliveFadeInValue*2-1);
						GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height),white, ScaleMode.ScaleAndCrop);
						GUI.color = new Color(1,1,1,tweenAliveFadeOut2Value);
						GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),black,ScaleMode.ScaleAndCrop);
						GUI.color = new Color(1,1,1,1);
				}
	}

	private void startGame(){
		// Guard so that repeated calls start the load coroutine only once.
		if (!loading) {
			loading = true;
			StartCoroutine("loadLevel");
		}
	}

	private IEnumerator loadLevel(){
		// Clears the box state and the win flag, then stores the next scene in
		// globals.loadNextScene: the menu if menu or back was chosen, else the size scene at
		// tutorial index 10 on the tutorial difficulty, else the game scene. A restart first steps
		// tutorialIndex back by one. BOX_LOADING is then loaded asynchronously and the coroutine
		// waits for it.
		globals.resetBoxValues ();
		globals.wonGame = false;
		if (menuPressed || backPressed) {
			globals.loadNextScene = menuScene;
		} else {
			if (restPressed) {
				globals.tutorialIndex--;
			}
			if (globals.currentMapDifficulty == globals.diffTutorial && globals.tutorialIndex == 10){
				globals.loadNextScene = sizeScene;
			} else {
				globals.loadNextScene = gameScene;
			}
		}
		async = Application.LoadLevelAsync("BOX_LOADING");
		yield return async;
		async.allowSceneActivation = true;
	}

}
