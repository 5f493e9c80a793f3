/*
 * Drives the in-level quark combo display, the large animated swipe words, the tutorial cards, the
 * pause screen and the end-of-level fade for one scene. Quarks arrive through addQuarkToCombo,
 * which fills a three-slot array and takes each quark out of the QuarkCommander cloud. On the
 * third quark it names the combo and asks the commander to execute it. Each visual is a float
 * animated by iTween chains built in createSwipeUI, where each oncomplete name calls the next
 * stage method, and OnGUI reads those floats every frame to place and fade textures. Update runs
 * the combo timers, pause time scaling and keyboard navigation, while endGame and its coroutines
 * save state and load the next scene through a loading scene.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;

public class QuarkComboTracker : MonoBehaviour {
	
	AsyncOperation async; //Used to check if the loading is complete
	
	public MobileInput mi;
	
	/// <summary>
	/// Four effect sources, created in Start and used round robin by playSting through CFXIndex, so
	/// up to four stings can overlap before the oldest source is reused.
	/// </summary>
	public AudioSource[] CFXPlayer;
	private int CFXIndex;
	private float CFXVolume = .5f;
	
	public GUISkin skin;
	
	public AudioSource music;
	private bool musicStarted;
	
	public Texture2D WhiteBG;
	
	public Texture2D ComboHead;
	public Texture2D ComboHandLeft;
	public Texture2D ComboHandRight;
	
	public Texture2D ComboHeadHD;
	public Texture2D ComboHandLeftHD;
	public Texture2D ComboHandRightHD;
	
	public Texture2D ComboClapLeft;
	public Texture2D ComboClapRight;
	
	public Texture2D ComboCancel;
	
	public Texture2D ComboTitle;
	
	public Texture2D ComboCircle;
	public Texture2D ComboClapShine;
	public Texture2D ComboShine1;
	public Texture2D ComboShine2;
	
	/// <summary>
	/// Values animated by iTween through the tween* setters. Each rises from 0 to 1 while its
	/// visual grows in, holds just above 1, then climbs to SwipeScaleMax while OnGUI turns the part
	/// above 1 into a falling alpha. SwipeCombineScale is not zeroed by its StageEnd callback, only
	/// by resetRects and resetQCTValues.
	/// </summary>
	public float SwipeOneScale = 0;
	public float SwipeTwoScale = 0;
	public float SwipeThreeScale = 0;
	public float SwipeCombineScale = 0;
	public float SwipeXScale = 0;

	public float SwipeDropScale = 0;
	public float SwipeTutScale = 0;
	
	/// <summary>
	/// Top of every fade-out tween. With the default 4, a value v above 1 maps to alpha
	/// (4-1-(v-1))/3, so 2.5 gives 0.5 and 4 gives 0.
	/// </summary>
	public float SwipeScaleMax = 4;
	
	public Texture2D ComboUp;
	public Texture2D ComboDown;
	public Texture2D ComboTop;
	public Texture2D ComboBottom;
	public Texture2D ComboBlank;
	
	public Texture2D SWIPE_PIC_U;
	public Texture2D SWIPE_PIC_D;
	public Texture2D SWIPE_PIC_T;
	public Texture2D SWIPE_PIC_B;
	public Texture2D SWIPE_PIC_X;
	public Texture2D SWIPE_PIC_ARROWS;
	public Texture2D SWIPE_PIC_CIRCLE;
	public Texture2D SWIPE_PIC_READY;
	public Texture2D SWIPE_PIC_GO;
	public Texture2D SWIPE_PIC_PAUSE;
	public Texture2D SWIPE_PIC_ALIVE;
	public Texture2D SWIPE_PIC_LOCKED;
	public Texture2D SWIPE_PIC_UNLOCKED;
	public Texture2D SWIPE_PIC_CHECKPOINT;
	public Texture2D SWIPE_PIC_CLEAR;
	public Texture2D SWIPE_PIC_LEPTONS;
	public Texture2D SWIPE_PIC_GLUONS;
	public Texture2D SWIPE_PIC_BOSONS;
	public Texture2D SWIPE_BIGWORD;
	
	public Texture2D NAME_BBB;
	public Texture2D NAME_BBD;
	public Texture2D NAME_BBT;
	public Texture2D NAME_BBU;
	public Texture2D NAME_DDD;
	public Texture2D NAME_DDT;
	public Texture2D NAME_DDU;
	public Texture2D NAME_BDT;
	public Texture2D NAME_TTT;
	public Texture2D NAME_TTU;
	public Texture2D NAME_BDU;
	public Texture2D NAME_DTU;
	public Texture2D NAME_BTU;
	public Texture2D NAME_UUU;
	
	public Texture2D TUT_TEXTURE;

	public Texture2D PAUSE_CONTINUE;
	public Texture2D PAUSE_CONTINUE_ON;
	public Texture2D PAUSE_CONTINUE_WORD;
	public Texture2D PAUSE_CONTINUE_WORD_ON;
	public Texture2D PAUSE_MENU;
	public Texture2D PAUSE_MENU_ON;
	public Texture2D PAUSE_RESTART;
	public Texture2D PAUSE_RESTART_ON;
	public Texture2D PAUSE_RESET;
	public Texture2D PAUSE_RESET_ON;

	public Texture2D QUARK_BG;
	public Texture2D QUARK_HEADER;
	public Texture2D QUARK_FOOTER;
	public Texture2D QUARK_TIPIMAGE;
	public Texture2D QUARK_SELECTED;
	public Texture2D QUARK_COMBO1;
	public Texture2D QUARK_COMBO2;
	public Texture2D QUARK_COMBO3;
	
	/// <summary>
	/// Texture of the last named combo, set by getNameOfCombo and drawn during the combine fade; it
	/// keeps its previous value when no name matches.
	/// </summary>
	private Texture2D ComboNameTexture;
	
    /// <summary>
    /// Alignment codes compared by placeImageAtCorner; any value other than NW, NE or SW is treated
    /// as the bottom-right corner.
    /// </summary>
    private int NW = 0;
    private int NE = 1;
    private int SW = 2;
    private int SE = 3;

	/// <summary>
	/// Per-button bob values randomised in resetQCTValues: angle 0 to 359, speed 0.5 to 3,
	/// amplitude 3 to 6.
	/// </summary>
	public float continueBobAngle;
	public float continueBobSpeed;
	public float continueBobAmplitude;
	
	public float menuBobAngle;
	public float menuBobSpeed;
	public float menuBobAmplitude;
	
	public float restartBobAngle;
	public float restartBobSpeed;
	public float restartBobAmplitude;
	
	public float factBobAngle;
	public float factBobSpeed;
	public float factBobAmplitude;
	
	/// <summary>
	/// Countdowns decremented in Update while the combo window is up. The cancel delay restarts at
	/// its maximum on every accepted quark and doubles on the third; the name delay restarts on the
	/// third and, once it runs out with no combo in use, the box drops.
	/// </summary>
	public float comboNameDelay;
	public float comboCancelDelay;
	
	public float maxComboNameDelay = 1.5f;
	public float maxComboCancelDelay = 5.0f;
	
	/// <summary>
	/// Cleared when the third quark lands, so more quarks only bring up the X word. Update sets it
	/// again while a combo is in use or the name delay still runs, and resetCombo restores it.
	/// </summary>
	public bool canAddQuark = true;
	
	/// <summary>
	/// Copy of the pause or tutorial scale that Update uses to pick the time scale; 0 when not
	/// paused.
	/// </summary>
	private float pauseTimer;
	private float exitTimer;
	
	private bool alreadyReset;
	
	public GameObject tutObject;
	public float smallTutFadeOut = 1f;
	
	/// <summary>
	/// Sprites showing the first and second held quarks spinning; showSpin fades their alpha and
	/// scale together.
	/// </summary>
	public tk2dAnimatedSprite spinQuark1;
	public tk2dAnimatedSprite spinQuark2;
	public float spinQuark1Alpha;
	public float spinQuark2Alpha;
	
	public bool tutGotCharm;
	
	public bool tutHintStart;
	public bool tutHintDone;
	/// <summary>
	/// Both true means no tutorial card is open. makeTutLQ sets dismissed false when a card opens,
	/// inputReceived sets displayed false when it starts closing, and resetTutSwipe sets both back.
	/// bigWord hides its word while either is false, and pauseScreen draws nothing until dismissed
	/// is true.
	/// </summary>
	public bool tutMessageDisplayed = true;
	public bool tutMessageDismissed = true;
	
	/// <summary>
	/// Set when the first quark is added and cleared by resetRects; OnGUI draws slots and the
	/// rising box only while it is set.
	/// </summary>
	public bool startedCombo;
	
	public bool showSpinQuark1;
	public bool showSpinQuark2;
	
	public bool swipeXOn;
	public bool swipeOneOn;
	public bool swipeTwoOn;
	public bool swipeThreeOn;
	public bool swipeCombineOn;
	public bool swipeDropOn;
	public bool swipeTutOn;
	
	/// <summary>
	/// Guards so each slot's animation starts once per combo; resetRects clears them.
	/// startedSwipeDropStageOne also tells OnGUI to place the box from the drop scale.
	/// </summary>
	public bool startedSwipeXStageOne;
	public bool startedSwipeOneStageOne;
	public bool startedSwipeTwoStageOne;
	public bool startedSwipeThreeStageOne;
	public bool startedSwipeCombineStageOne;
	public bool startedSwipeDropStageOne;
	public bool startedSwipeTutStageOne;
	
	/// <summary>
	/// startSwipeXStageEnd marks a started step as finished; restartLevel and loadNextLevel clear
	/// all four.
	/// </summary>
	public bool startedReady;
	public bool startedGo;
	
	public bool finishedReady;
	public bool finishedGo;
	
	public bool triedCombo;
	
	/// <summary>
	/// Sorted three-letter name of the completed combo built by getNameOfCombo. Both become null
	/// when the slots form no listed name, and comboName is what QuarkCommander.executeCombo
	/// receives.
	/// </summary>
	public string comboName = "";
	public string realComboName = "";
	
	/// <summary>
	/// Set by OnGUI once the first quark's rise finishes; while true, Update runs the cancel and
	/// name timers and decides when the box drops back down.
	/// </summary>
	public bool comboWindowUp;
	public bool dropAfterDelay;
	
	/// <summary>
	/// Word queued by cleared. Update counts clearTimer down from one second and then shows the
	/// word.
	/// </summary>
	private string clearDisplay = null;
	private float clearTimer = 0;
	
	/// <summary>
	/// Pause choices set by the invisible buttons or Space in pauseScreen and read by OnGUI and
	/// endGame to pick the exit path; a full panel rebuild clears the first three. endedGame is set
	/// once endGame has started a scene load.
	/// </summary>
	public bool contPressed;
	public bool menuPressed;
	public bool restPressed;
	public bool endedGame;
	
	private string pauseTipTitle;
	private string pauseTipTip;
	
	private string pauseContinueText;
	private string pauseResetText;
	private string pauseRestartText;
	private string pauseMenuText;

	/// <summary>
	/// Codes of the fourteen combos in pause grid order. Index i pairs with
	/// pauseSelectPositions[i], pauseImages[i], pauseRects[i], comboNames[i] and the task flag
	/// globals.TASKUUU+i that marks the combo unlocked.
	/// </summary>
	private string[] pauseStrings = {"UUU","DDD","TTT","BBB","DDU","TTU","BBU","DDT","BBD","BBT","DTU","BDU","BTU","BDT"};
	private bool[] pauseSelectable = new bool[14];
	/// <summary>
	/// Selected grid cell: -1 before the panel is first built, -2 when nothing is unlocked,
	/// otherwise 0 to 13.
	/// </summary>
	private int pauseComboIndex = -1;
	private string pauseButtonSelected = "CONTINUE";
	private Texture2D[] pauseImages = new Texture2D[14];
	private Rect[] pauseRects = new Rect[14];
	private string[] comboNames = new string[14];
	
	/// <summary>
	/// Cell centres in QUARK_BG art units, in rows of four, three, three and four;
	/// placeImageAtCenter multiplies them by the art ratio.
	/// </summary>
	private Vector2[] pauseSelectPositions = 
		{new Vector2(144,278),new Vector2(314,278),new Vector2(484,278),new Vector2(644,278),
			new Vector2(175,530),new Vector2(400,530),new Vector2(625,530),
			new Vector2(175,738),new Vector2(400,738),new Vector2(625,738),
			new Vector2(153,960),new Vector2(315,960),new Vector2(483,960),new Vector2(648,960)};

	private Color pauseTitleColor;
	
	/// <summary>
	/// Held quarks in the order added, three slots padded with globals.NoQ. quarkComboCount is how
	/// many are filled and is also the index of the next free slot.
	/// </summary>
	public int[] quarkCombo;
	public int quarkComboCount;

	private QuarkCommander qc;
	
	private int comboDelayCount;
	private int internalComboDelay;
	private float tutorialTimer;
	
	/// <summary>
	/// Alpha of the full-screen end fade drawn last in OnGUI; values above 1 are clamped there.
	/// </summary>
	private float fadeOut;
	
	/// <summary>
	/// Resets per-level state first, so the commander and combo array exist before the first OnGUI,
	/// then loads the language textures. The four effect sources are added to this GameObject,
	/// separate from the music source found by name.
	/// </summary>
	void Start () {
		resetQCTValues ();
		setupLanguageTextures();
		music = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
		CFXPlayer = new AudioSource[4];
		CFXPlayer[0] = gameObject.AddComponent<AudioSource>();
		CFXPlayer[1] = gameObject.AddComponent<AudioSource>();
		CFXPlayer[2] = gameObject.AddComponent<AudioSource>();
		CFXPlayer[3] = gameObject.AddComponent<AudioSource>();
		CFXIndex = 0;
	}
	
	/// <summary>
	/// Loads every localised texture from Resources under UI/&lt;language&gt;/, so a change to
	/// globals.language only shows after this runs again. The X, arrows and circle art are shared
	/// by all languages and load from UI/ directly.
	/// </summary>
	void setupLanguageTextures(){
		ComboCancel   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/CUI_CANCEL");

		SWIPE_PIC_U   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_U");
        SWIPE_PIC_D   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_D");
        SWIPE_PIC_T   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_T");
        SWIPE_PIC_B   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_B");
        SWIPE_PIC_X   = (Texture2D) Resources.Load("UI/SWIPE_X");
		SWIPE_PIC_ARROWS = (Texture2D) Resources.Load("UI/BigArrows");
        SWIPE_PIC_CIRCLE = (Texture2D) Resources.Load("UI/SWIPE_CIRCLE");
        SWIPE_PIC_READY   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_READY");
        SWIPE_PIC_GO   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_GO");
		SWIPE_PIC_PAUSE   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_PAUSE");
		SWIPE_PIC_ALIVE   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_ALIVE");
		
		SWIPE_PIC_LOCKED   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_LOCKED");
		SWIPE_PIC_UNLOCKED   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_UNLOCKED");
		SWIPE_PIC_CHECKPOINT   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_CHECKPOINT");
		SWIPE_PIC_CLEAR   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_CLEAR_SDW");
		SWIPE_PIC_LEPTONS   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_LEPTONS_SDW");
		SWIPE_PIC_GLUONS   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_GLUONS_SDW");
		SWIPE_PIC_BOSONS   = (Texture2D) Resources.Load("UI/"+globals.language+"/SWIPES/SWIPE_BOSONS_SDW");
		
		//This sets the default textures
        SWIPE_BIGWORD = SWIPE_PIC_GO;
		
		//Name Textures
		NAME_BBB   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_BBB");
		NAME_BBD   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_BBD");
		NAME_BBT   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_BBT");
		NAME_BBU   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_BBU");
		NAME_DDD   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_DDD");
		NAME_DDT   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_DDT");
		NAME_DDU   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_DDU");
		NAME_BDT   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_BDT");
		NAME_TTT   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_TTT");
		NAME_TTU   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_TTU");
		NAME_BDU   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_BDU");
		NAME_DTU   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_DTU");
		NAME_BTU   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_BTU");
		NAME_UUU   = (Texture2D) Resources.Load("UI/"+globals.language+"/COMBO/EQ_UUU");
		
		QUARK_HEADER   = (Texture2D) Resources.Load("UI/"+globals.language+"/MENU/QUARK_HEADER");
		QUARK_FOOTER   = (Texture2D) Resources.Load("UI/"+globals.language+"/MENU/QUARK_FOOTER");
	}
	
	/// <summary>
	/// Puts this tracker and the global game flags back to a fresh-level state: unpaused, time
	/// scale 1, empty combo, all swipe scales and stage flags cleared, spin sprites hidden and
	/// stopped, and both combo delays at their maximums.
	/// </summary>
	void resetQCTValues(){
		Debug.Log("-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=- Resetting QuarkComboTracker resetQCTValues");
		Time.timeScale = 1;
		
		globals.gameOver = false;
		globals.levelOver = false;
		globals.paused = false;
		
		resetQuarkCombo();
		// The QuarkCommander on the character is found by path; cancelCombo, addQuarkToCombo and
		// the cancel button all call into it.
		qc = GameObject.Find("Character/S-CatCC").GetComponent<QuarkCommander>();
		
		fadeOut = 0f;
		
		SwipeOneScale = 0;
		SwipeTwoScale = 0;
		SwipeThreeScale = 0;
		SwipeCombineScale = 0;
		SwipeXScale = 0;
		
		SwipeDropScale = 0;
		SwipeTutScale = 0;
		
		startedSwipeOneStageOne = false;
		swipeOneOn = false;
		
		startedSwipeTwoStageOne = false;
		swipeTwoOn = false;
		
		startedSwipeThreeStageOne = false;
		swipeThreeOn = false;
		
		startedSwipeXStageOne = false;
		swipeXOn = false;
		
		startedCombo = false;
		comboWindowUp = false;
		
		comboNameDelay = maxComboNameDelay;
		comboCancelDelay = maxComboCancelDelay;
		
		startedReady = false;
		startedGo = false;
		
		finishedReady = false;
		finishedGo = false;
		
		tutMessageDisplayed = true;
		tutMessageDismissed = true;
		
		
		if( globals.currentMapDifficulty == globals.diffTutorial){
			tutObject = GameObject.Find("TutorialSprite");
			if(globals.isPC){
				tutObject.GetComponent<tk2dAnimatedSprite>().anim.GetClipByName("SmallTutFramesPC");
			} else {
				tutObject.GetComponent<tk2dAnimatedSprite>().anim.GetClipByName("SmallTutFrames");
			}
			tutorialTimer = 0;
		}
		
		spinQuark1.color = new Color(1,1,1,0);
		spinQuark2.color = new Color(1,1,1,0);
		showSpinQuark1 = false;
		showSpinQuark2 = false;
		
		spinQuark1.Stop();
		spinQuark2.Stop();
		
		float minFactor = .5f;
		float maxFactor = 3;
		
		float minBob = 3;
		float maxBob = 6;
		
		restartBobAngle = UnityEngine.Random.Range(0,360);
		restartBobSpeed = UnityEngine.Random.Range(minFactor,maxFactor);
		restartBobAmplitude = UnityEngine.Random.Range(minBob,maxBob);
		
		menuBobAngle = UnityEngine.Random.Range(0,360);
		menuBobSpeed = UnityEngine.Random.Range(minFactor,maxFactor);
		menuBobAmplitude = UnityEngine.Random.Range(minBob,maxBob);
		
		factBobAngle = UnityEngine.Random.Range(0,360);
		factBobSpeed = UnityEngine.Random.Range(minFactor,maxFactor);
		factBobAmplitude = UnityEngine.Random.Range(minBob,maxBob);
		
		continueBobAngle = UnityEngine.Random.Range(0,360);
		continueBobSpeed = UnityEngine.Random.Range(minFactor,maxFactor);
		continueBobAmplitude = UnityEngine.Random.Range(minBob,maxBob);
		
		endedGame = false;
	}
	
	/// <summary>
	/// Plays a bongo hit for the pitch-th quark of a combo, at a semitone ratio of 1.05946 raised
	/// to a randomised power. With integer bounds Random.Range excludes the maximum (except when
	/// both are equal), so pitch 1 uses exponent 2, pitch 2 uses 4 or 5, and pitch 3 uses 6 to 11.
	/// The loop sets and plays the same source on each pass and the index advances only afterwards.
	/// </summary>
	void playSting(int pitch){
		
		for( int i = 1; i <= pitch; i++ ){
			CFXPlayer[CFXIndex].clip = (AudioClip) Resources.Load("Sound/Effects/Sound/BongoHit_1");
			CFXPlayer[CFXIndex].pitch = Mathf.Pow(1.05946f,pitch+UnityEngine.Random.Range(pitch,pitch*pitch));
			CFXPlayer[CFXIndex].volume = globals.soundLevel*.25f;
			CFXPlayer[CFXIndex].Play();
		}
		
		CFXIndex++;
		if(CFXIndex >= CFXPlayer.Length){ CFXIndex = 0;	}
		
		// The third quark also plays a second drum on the next source at twice the volume, 0 to 6
		// semitones up.
		if(pitch == 3){
			CFXPlayer[CFXIndex].clip = (AudioClip) Resources.Load("Sound/Effects/Sound/Bongo_0");
			CFXPlayer[CFXIndex].pitch = Mathf.Pow(1.05946f,UnityEngine.Random.Range(0,7));
			CFXPlayer[CFXIndex].volume = globals.soundLevel*.5f;
			CFXPlayer[CFXIndex].Play();
			
			CFXIndex++;
			if(CFXIndex >= CFXPlayer.Length){
				CFXIndex = 0;
			}
		}
	}
	
	/// <summary>
	/// Queues a big word to appear after one second, counted down in Update, which then also sets
	/// globals.scDialogue to CHECKPOINT. A second call before the delay ends replaces the word and
	/// restarts the delay.
	/// </summary>
	public void cleared(string what){
		clearTimer = 1.0f;
		clearDisplay = what;
	}
	
	/// <summary>
	/// Starts one stage of a scale animation and chains the next. swipeNum picks the value and its
	/// setter: 1 to 3 for the quark slots, 4 combine, 5 drop, 6 big word. The oncomplete name is
	/// built as start + value + stage, so stage 1 of swipe 2 ends by calling startSwipeTwoStageTwo.
	/// Stage 1 grows to 1 over half of globals.TotalTimeForSwipe, stage 2 briefly holds just above
	/// 1, and stage 3 rises to SwipeScaleMax and ends in the StageEnd method.
	/// </summary>
	public void createSwipeUI(int swipeNum,int stageNum){
		
		float valFrom = SwipeOneScale;
		float valTo = 1;
		float timeToTakeToAchieveValueTo = globals.TotalTimeForSwipe/2.0f;
		
		string whichValue = "";
		string whichEasetype = "easeInOutQuad";
		string whichCallBack = "start";
		
		if(swipeNum == 1){
			valFrom = SwipeOneScale;
			whichValue = "tweenSwipeOneScale";
			
			whichCallBack += "SwipeOne";
		} else if(swipeNum == 2){
			valFrom = SwipeTwoScale;
			whichValue = "tweenSwipeTwoScale";
			
			whichCallBack += "SwipeTwo";
		} else if(swipeNum == 3){
			valFrom = SwipeThreeScale;
			whichValue = "tweenSwipeThreeScale";
			
			whichCallBack += "SwipeThree";
		} else if(swipeNum == 4){
			valFrom = SwipeCombineScale ;
			whichValue = "tweenSwipeCombineScale";
			// Halves the grow and fade durations of the combine; stage 2 sets its own time anyway.
			timeToTakeToAchieveValueTo *= 0.5f;
			
			whichCallBack += "SwipeCombine";
		} else if(swipeNum == 6){
			valFrom = SwipeXScale;
			whichValue = "tweenSwipeXScale";
			
			// Win, checkpoint, lock, clear and particle words keep the full half-swipe duration,
			// while other words such as X, pause, ready and go use half of it.
			if((globals.gameOver && globals.wonGame) || SWIPE_BIGWORD.Equals(SWIPE_PIC_CHECKPOINT) || SWIPE_BIGWORD.Equals(SWIPE_PIC_LOCKED) || SWIPE_BIGWORD.Equals(SWIPE_PIC_UNLOCKED) || SWIPE_BIGWORD.Equals(SWIPE_PIC_CLEAR) || SWIPE_BIGWORD.Equals(SWIPE_PIC_BOSONS) || SWIPE_BIGWORD.Equals(SWIPE_PIC_LEPTONS) || SWIPE_BIGWORD.Equals(SWIPE_PIC_GLUONS)){
				timeToTakeToAchieveValueTo *= 1f;
			} else {
				timeToTakeToAchieveValueTo *= 0.5f;
			}
			
			whichCallBack += "SwipeX";
		} else if(swipeNum == 5){
			valFrom = SwipeDropScale;
			whichValue = "tweenSwipeDropScale";
			
			// The drop has a single stage: its callback name is complete here and stage 0 appends
			// nothing, so one tween to 1 ends in startSwipeDropStageEnd.
			whichCallBack = "startSwipeDropStageEnd";
		} 
		
		if(stageNum == 1){
			valTo = 1;
			whichCallBack += "StageTwo";
		} else if(stageNum == 2){
			// Stage 2 is a hold: a tiny step above 1 keeps the value at 1 for the tween's duration
			// while still firing oncomplete. Ready and go hold for 0.1 s, everything else for 0.01
			// s.
			if (SWIPE_BIGWORD.Equals(SWIPE_PIC_READY) || SWIPE_BIGWORD.Equals(SWIPE_PIC_GO)) {
				valTo = 1.000001f;
				timeToTakeToAchieveValueTo = .1f;
			} else {
				valTo = 1.01f;
				timeToTakeToAchieveValueTo = .01f;
			}
			whichCallBack += "StageThree";
		} else if(stageNum == 3){
			valTo = SwipeScaleMax;
			whichCallBack += "StageEnd";
		} 
		
		// iTween calls the onupdate method by name with each interpolated value and the oncomplete
		// method when done, both on this GameObject, which is what drives the stage chain.
		Hashtable args = new Hashtable();
		args.Add("from", valFrom);
		args.Add("to", valTo);
		args.Add("time", timeToTakeToAchieveValueTo);
		args.Add("onupdate", whichValue);
		args.Add("easetype", whichEasetype);
		args.Add("oncomplete", whichCallBack);
		iTween.ValueTo(gameObject, args);
	}
	
	/// <summary>
	/// Starts the first slot's rise from the current drop scale rather than 0; when no drop is
	/// running that value is 0.
	/// </summary>
	public void startSwipeOneStageOne(){
		SwipeOneScale = SwipeDropScale;
		createSwipeUI(1,1);
	}
	public void startSwipeOneStageTwo()
	{
		createSwipeUI(1,2);
	}
	public void startSwipeOneStageThree(){
		createSwipeUI(1,3);
	}
	public void tweenSwipeOneScale(float val ){
		SwipeOneScale = val;
	}
	
	public void startSwipeOneStageEnd(){
		swipeOneOn = false;
		SwipeOneScale = 0;
	}
	
	public void startSwipeTwoStageOne(){
		SwipeTwoScale = 0;
		createSwipeUI(2,1);
	}
	public void startSwipeTwoStageTwo()
	{
		createSwipeUI(2,2);
	}
	public void startSwipeTwoStageThree(){
		createSwipeUI(2,3);
	}
	public void tweenSwipeTwoScale( float val ){
		SwipeTwoScale = val;
	}
	
	public void startSwipeTwoStageEnd(){
		swipeTwoOn = false;
		SwipeTwoScale = 0;
	}
	
	public void startSwipeThreeStageOne(){
		SwipeThreeScale = 0;
		createSwipeUI(3,1);
	}
	public void startSwipeThreeStageTwo(){
		createSwipeUI(3,2);
	}
	/// <summary>
	/// The third quark's hold starts the combine animation, once per combo.
	/// startedSwipeCombineStageOne stays set until resetRects, and while set OnGUI hides the hands
	/// and the cancel label.
	/// </summary>
	public void startSwipeThreeStageThree(){
		if(!startedSwipeCombineStageOne){
			startSwipeCombineStageOne();
			startedSwipeCombineStageOne = true;
		}
		createSwipeUI(3,3);
	}
	public void tweenSwipeThreeScale( float val ){
		SwipeThreeScale = val;
	}
	
	public void startSwipeThreeStageEnd(){
		swipeThreeOn = false;
		SwipeThreeScale = 0;
	}
	
	public void startSwipeCombineStageOne(){
		createSwipeUI(4,1);
	}
	public void startSwipeCombineStageTwo(){
		createSwipeUI(4,2);
	}
	public void startSwipeCombineStageThree(){
		createSwipeUI(4,3);
	}
	public void tweenSwipeCombineScale( float val ){
		SwipeCombineScale = val;
	}
	
	/// <summary>
	/// Clears only the flag; SwipeCombineScale keeps its final value until resetRects.
	/// </summary>
	public void startSwipeCombineStageEnd(){
		swipeCombineOn = false;
	}
	
	public void startSwipeXStageOne(){
		SwipeXScale = 0;
		createSwipeUI(6,1);
	}
	public void startSwipeXStageTwo()
	{
		createSwipeUI(6,2);
	}
	public void startSwipeXStageThree(){
		createSwipeUI(6,3);
	}
	public void tweenSwipeXScale( float val ){
		SwipeXScale = val;
	}
	
	/// <summary>
	/// Ends a big word. A boson, lepton or gluon word is followed at once by the clear word, and
	/// the first word to finish after ready or go started marks that step finished.
	/// </summary>
	public void startSwipeXStageEnd(){
		SwipeXScale = 0;
		startedSwipeXStageOne = false;
		swipeXOn = false;
		
		if(SWIPE_BIGWORD.Equals(SWIPE_PIC_BOSONS) || SWIPE_BIGWORD.Equals(SWIPE_PIC_LEPTONS) || SWIPE_BIGWORD.Equals(SWIPE_PIC_GLUONS) ){
			makeBigWord("clear");
		}
		
		if(!finishedReady && startedReady){
			finishedReady = true;
		}
		if(!finishedGo && startedGo){
			finishedGo = true;
		}
	}
	
	public void startSwipeDrop(){
		createSwipeUI(5,0);
	}
	public void tweenSwipeDropScale( float val ){
		SwipeDropScale = val;
	}
	
	public void startSwipeDropStageEnd(){
		resetDrop();
	}
	
	/// <summary>
	/// Aborts the combo in progress. Held quarks go back to the cloud only when no combo is in use
	/// and either fewer than three were collected or a full combo is still queued. The first held
	/// quark equal to stolen is skipped once: holding U, U, D with stolen U returns one U and the
	/// D. The commander's combos are then cancelled and the slots cleared.
	/// </summary>
	public void cancelCombo(bool makeBurst, int stolen){
		
		// makeBurst is stored in globals.uiButtonPressed; the cancel button passes true and the
		// timeouts pass false.
		globals.uiButtonPressed = makeBurst;
		bool addToCloud = false;
		if( globals.comboInUse == null ){
			if( quarkComboCount < 3 || globals.comboInQueue ){
				addToCloud = true;
			}
		} 
		
		int stolenToCheck = stolen;
		
		if( addToCloud && quarkComboCount > 0 ){
			for( int i = 0; i < quarkComboCount; i++ ){
				if( quarkCombo[i] != globals.NoQ ){
					if( stolenToCheck != globals.NoQ ){
						if( quarkCombo[i] == stolenToCheck ){
							stolenToCheck = globals.NoQ;
						} else {
							// Each returned quark appears 20 to 39 units above the character and
							// up to 20 units to either side; integer Random.Range excludes the top
							// value.
							qc.addQuarkToCloud(quarkCombo[i],GameObject.Find("Character").transform.position+new Vector3(UnityEngine.Random.Range(-20,20),UnityEngine.Random.Range(20,40),0));	
						}
					} else {
						qc.addQuarkToCloud(quarkCombo[i],GameObject.Find("Character").transform.position+new Vector3(UnityEngine.Random.Range(-20,20),UnityEngine.Random.Range(20,40),0));	
					}
				}
			}
		}
		qc.cancelAllCombos();
		resetCombo();
	}
	
	/// <summary>
	/// Empty slots hold NoQ, which OnGUI draws as ComboBlank and bigWord treats as a request for
	/// the big word.
	/// </summary>
	private void resetQuarkCombo(){
		quarkCombo = new int[]{globals.NoQ,globals.NoQ,globals.NoQ};
		quarkComboCount = 0;
	}
	
	/// <summary>
	/// Clears the slots and stage flags and reopens the combo for new quarks; a running drop
	/// animation is left alone.
	/// </summary>
	public void resetCombo(){
		resetRects();
		canAddQuark = true;
	}
	private void resetRects(){
		resetQuarkCombo();
		startedCombo = false;
		startedSwipeOneStageOne = false;
		startedSwipeTwoStageOne = false;
		startedSwipeThreeStageOne = false;
		startedSwipeCombineStageOne = false;
		
		swipeOneOn = false;
		swipeTwoOn = false;
		swipeThreeOn = false;
		swipeCombineOn = false;
		
		SwipeCombineScale = 0;
		
		spinQuark1.Stop();
		spinQuark2.Stop();
	}
	
	private void resetDrop(){
		startedSwipeDropStageOne = false;
		swipeDropOn = false;
		SwipeDropScale = 0;
	}
	
	/// <summary>
	/// Letter suffix of a quark's spin clip name; any other id, NoQ included, gives an empty
	/// string.
	/// </summary>
	private string quarkNumberToString(int num){
		
		if( num == globals.BottomQ ){
			return "B";
		}
		if( num == globals.DownQ ){
			return "D";
		}
		if( num == globals.TopQ ){
			return "T";
		}
		if( num == globals.UpQ ){
			return "U";
		}
		return "";
	}
	
	/// <summary>
	/// Adds a collected quark to the next free slot. It is refused with the X word when adding is
	/// closed, when the id is NoQ, or when globals.quarkCount shows none of it. A fourth quark only
	/// arrives after Update reopened adding; it then clears the old combo and any drop and starts a
	/// new one. Each slot's quark leaves the commander's cloud and its rise starts once; the third
	/// also names and executes the combo.
	/// </summary>
	public void addQuarkToCombo( int quarkAdded ){
		if( canAddQuark ){
			if( quarkAdded != globals.NoQ ){
				if( globals.quarkCount[quarkAdded] > 0 ){
					if(quarkComboCount == 3){
						if(swipeDropOn){
							resetDrop();
						}
						resetCombo();
					}
					quarkCombo[quarkComboCount] = quarkAdded ; 
					quarkComboCount++;
					
					// Every accepted quark restarts the cancel countdown, so a combo only times
					// out after a gap in input.
					comboCancelDelay = maxComboCancelDelay;
					
					if( quarkComboCount == 1 ){
						playSting( quarkComboCount );
						startedCombo = true;
						if(!startedSwipeOneStageOne){
							qc.removeQuarkFromCloud(quarkCombo[0]);
							comboName = "";
							realComboName = "";
							swipeOneOn = true;
							triedCombo = false;
							startedSwipeOneStageOne = true;
							startSwipeOneStageOne();
						}
					} else if( quarkComboCount == 2 ){
						playSting( quarkComboCount );
						if(!startedSwipeTwoStageOne){
							qc.removeQuarkFromCloud(quarkCombo[1]);
							swipeTwoOn = true;
							startedSwipeTwoStageOne = true;
							startSwipeTwoStageOne();
						}
					} else if( quarkComboCount == 3 ){
						playSting( quarkComboCount );
						// A full combo gets double the cancel time, 10 s with the default 5, and
						// blocks further quarks while globals.comboInQueue is set.
						comboCancelDelay = maxComboCancelDelay*2;
						canAddQuark = false;
						comboNameDelay = maxComboNameDelay;
						globals.comboInQueue = true;
						
						if(!startedSwipeThreeStageOne){
								qc.removeQuarkFromCloud(quarkCombo[2]);
								swipeThreeOn = true;
								startedSwipeThreeStageOne = true;
								startSwipeThreeStageOne();
							
								getNameOfCombo();
							// triedCombo is cleared when the first slot starts, so each combo is
							// executed at most once.
							if(!triedCombo){
								qc.executeCombo(comboName);
								triedCombo = true;
							}
							
						}
					}
				} else{
					makeX();
				}
			} else{
				makeX();
			}
		} else {
			Debug.Log("Combo is queued up ");
			makeX();
		}
	}
	
	/// <summary>
	/// Runs every frame from Update. While one or two quarks are held, the matching spin clips play
	/// and alpha rises by five per second, reaching 1 in about 0.2 s; with none or three held, both
	/// fade out and stop at 0. Alpha doubles as scale, so the sprites grow and shrink with it.
	/// </summary>
	void showSpin(){
		float speed = 5;
		
		if(quarkComboCount == 1 || quarkComboCount ==2){
			String quarkNum = "SpinQ"+quarkNumberToString(quarkCombo[0]);
			if(!spinQuark1.IsPlaying(quarkNum)){
				spinQuark1.Play(quarkNum);
			}
			
			if(spinQuark1Alpha < 1){
				spinQuark1Alpha += speed * Time.deltaTime;
			}
			
			if(quarkComboCount == 2){
				quarkNum = "SpinQ"+quarkNumberToString(quarkCombo[1]);
				if(!spinQuark2.IsPlaying(quarkNum)){
					spinQuark2.Play(quarkNum);
				}
				
				if(spinQuark2Alpha < 1){
					spinQuark2Alpha += speed * Time.deltaTime;
				}
			}
			
		} else {
			
			if( spinQuark1Alpha > 0){
				spinQuark1Alpha -= speed * Time.deltaTime;
			} else {
				spinQuark1Alpha = 0;
				spinQuark1.Stop();
			}
			
			if(spinQuark2Alpha > 0){
				spinQuark2Alpha -= speed * Time.deltaTime;
			} else {
				spinQuark2Alpha = 0;
				spinQuark2.Stop();
			}
			
		}
		
		spinQuark1.color = new Color(1,1,1,spinQuark1Alpha);
		spinQuark2.color = new Color(1,1,1,spinQuark2Alpha);
		
		spinQuark1.transform.localScale = new Vector3(spinQuark1Alpha,spinQuark1Alpha,1);
		spinQuark2.transform.localScale = new Vector3(spinQuark2Alpha,spinQuark2Alpha,1);
		
	}
	
	public void makeX(){
		makeBigWord("X");
	}
	
	/// <summary>
	/// Picks the big word texture; any unknown word, X included, falls back to the X texture. The
	/// animation starts only if none is running, so a word set mid-animation swaps the texture of
	/// the one already playing.
	/// </summary>
	public void makeBigWord(string word){
		if(word.Equals("ready")){
			SWIPE_BIGWORD = SWIPE_PIC_READY;
		} else if (word.Equals("go")){
			SWIPE_BIGWORD = SWIPE_PIC_GO;
		} else if (word.Equals("pause")){
			SWIPE_BIGWORD = SWIPE_PIC_PAUSE;
		} else if (word.Equals("alive")){
			SWIPE_BIGWORD = SWIPE_PIC_ALIVE;
		} else if (word.Equals("locked")){
			SWIPE_BIGWORD = SWIPE_PIC_LOCKED;
		} else if (word.Equals("unlocked")){
			SWIPE_BIGWORD = SWIPE_PIC_UNLOCKED;
		} else if (word.Equals("checkpoint")){
			SWIPE_BIGWORD = SWIPE_PIC_CHECKPOINT;
		} else if (word.Equals("gluons")){
			SWIPE_BIGWORD = SWIPE_PIC_GLUONS;
		} else if (word.Equals("leptons")){
			SWIPE_BIGWORD = SWIPE_PIC_LEPTONS;
		} else if (word.Equals("bosons")){
			SWIPE_BIGWORD = SWIPE_PIC_BOSONS;
		} else if (word.Equals("clear")){
			SWIPE_BIGWORD = SWIPE_PIC_CLEAR;
		} else {
			SWIPE_BIGWORD = SWIPE_PIC_X;
		}
		
		if(!swipeXOn){
			swipeXOn = true;
			startedSwipeXStageOne = true;
			startSwipeXStageOne();
		} 
	}
	
	/// <summary>
	/// Builds a sorted name from counts: quark ids 0 to 3 are tallied and written out as B, D, T, U
	/// in that index order, so collection order does not matter. Slots 3, 0, 3 give counts 1, 0, 0,
	/// 2 and the name BUU, drawn with NAME_BBU. Names with one of a letter and two of another reuse
	/// the texture of the reverse pair.
	/// </summary>
	private void getNameOfCombo( ){
		float[] quarkArray = new float[4];

		for(int i =0;i < quarkCombo.Length ; ++i){
			// Ids outside 0 to 3 are not counted; a name with fewer than three letters matches
			// nothing below, and both names become null.
			if( quarkCombo[i] < 4 && quarkCombo[i] >= 0 ){
				quarkArray[quarkCombo[i]]++;
			}
		}
		
		string tempName  = "";
		
		for( int i = 0 ; i < quarkArray[0]; i++ ){
			tempName += "B";
		}
		for( int i = 0 ; i < quarkArray[1]; i++ ){
			tempName += "D";
		}
		for( int i = 0 ; i < quarkArray[2]; i++ ){
			tempName += "T";
		}
		for( int i = 0 ; i < quarkArray[3]; i++ ){
			tempName += "U";
		}
		
		realComboName = tempName;
		
			 if( tempName.Equals ("BBB"  )){comboName="BBB";ComboNameTexture = NAME_BBB;}
		else if( tempName.Equals ("BBD"  )){comboName="BBD";ComboNameTexture = NAME_BBD;}
		else if( tempName.Equals ("BBT"  )){comboName="BBT";ComboNameTexture = NAME_BBT;}
		else if( tempName.Equals ("BBU"  )){comboName="BBU";ComboNameTexture = NAME_BBU;}
		else if( tempName.Equals ("BDD"  )){comboName="BDD";ComboNameTexture = NAME_BBD;}
		else if( tempName.Equals ("BDT"  )){comboName="BDT";ComboNameTexture = NAME_BDT;}
		else if( tempName.Equals ("BDU"  )){comboName="BDU";ComboNameTexture = NAME_BDU;}
		else if( tempName.Equals ("BTT"  )){comboName="BTT";ComboNameTexture = NAME_BBT;}
		else if( tempName.Equals ("BTU"  )){comboName="BTU";ComboNameTexture = NAME_BTU;}
		else if( tempName.Equals ("BUU"  )){comboName="BUU";ComboNameTexture = NAME_BBU;}
		else if( tempName.Equals ("DDD"  )){comboName="DDD";ComboNameTexture = NAME_DDD;}
		else if( tempName.Equals ("DDT"  )){comboName="DDT";ComboNameTexture = NAME_DDT;}
		else if( tempName.Equals ("DDU"  )){comboName="DDU";ComboNameTexture = NAME_DDU;}
		else if( tempName.Equals ("DTT"  )){comboName="DTT";ComboNameTexture = NAME_DDT;}
		else if( tempName.Equals ("DTU"  )){comboName="DTU";ComboNameTexture = NAME_DTU;}
		else if( tempName.Equals ("DUU"  )){comboName="DUU";ComboNameTexture = NAME_DDU;}
		else if( tempName.Equals ("TTT"  )){comboName="TTT";ComboNameTexture = NAME_TTT;}
		else if( tempName.Equals ("TTU"  )){comboName="TTU";ComboNameTexture = NAME_TTU;}
		else if( tempName.Equals ("TUU"  )){comboName="TUU";ComboNameTexture = NAME_TTU;}
		else if( tempName.Equals ("UUU"  )){comboName="UUU";ComboNameTexture = NAME_UUU;}
		else { comboName=null;realComboName=null;}
		
	}
	
    /// <summary>
    /// Per-frame control: spin sprites, death cancelling an active combo, game start, the delayed
    /// clear word, one-time music start, the combo window timers, and while paused the time scale
    /// and keyboard navigation of the pause panel.
    /// </summary>
    void Update( ) {
		showSpin();
		
		if(globals.isDead && globals.comboInUse != null){
			cancelCombo(false, globals.NoQ);
		}
		
		// Until the level reports the character was found, the game stays unstarted; then the
		// tutorial card state is cleared and movement is enabled.
		if(!globals.gameStarted){
			if( globals.foundCatAtStart ){
				tutMessageDisplayed = true;
				tutMessageDismissed = true;
				globals.gameStarted = true;
				globals.canMove = true;
			}
		} else {
			
			if(clearDisplay != null){
				if(clearTimer > 0){
					clearTimer -= Time.deltaTime;	
				} else {
					makeBigWord(clearDisplay);
					clearDisplay = null;
					clearTimer = 0;
					globals.scDialogue = "CHECKPOINT";
				}
			}
			
			// The level's music clip is named by its map storage info and loaded once per scene.
			if(!musicStarted){
				
				Debug.Log("PLAYING MUSIC "+globals.mapStorageInfos[globals.currentMapStorageInfoIndex].music);
				
				music.volume = globals.musicLevel;
				music.clip = (AudioClip) Resources.Load("Sound/Music/"+globals.mapStorageInfos[globals.currentMapStorageInfoIndex].music);
				music.Play();
				musicStarted = true;
			}
			// With fewer than three quarks: a reset combo starts the drop, otherwise the combo is
			// cancelled when the cancel delay runs out. With three: a queued combo also times out
			// on the cancel delay; once it is in use more quarks are allowed, and when none is in
			// use the box stays open until the name delay expires, then drops.
			if(comboWindowUp){
				
				if(comboCancelDelay >= 0){
					comboCancelDelay -= Time.deltaTime;
				}
				
				if(comboNameDelay >= 0){
					comboNameDelay -= Time.deltaTime;
				}
				
				if(quarkComboCount < 3){
					if(!startedCombo){
						if(!startedSwipeDropStageOne){
							startedSwipeDropStageOne = true;
							startSwipeDrop();
							
							comboWindowUp = false;
							// Setting the name delay to -1 stops its countdown, since it is only
							// decremented while 0 or more.
							comboNameDelay = -1;
							
							resetCombo();
							
						}
					} else {
						if(comboCancelDelay <= 0){
							cancelCombo(false, globals.NoQ);
							
							comboNameDelay = -1;
						}
					}
				} else {
					if(globals.comboInQueue){
						if(comboCancelDelay <= 0){
							cancelCombo(false, globals.NoQ);
							comboNameDelay = -1;
						}
					} else {
						if( globals.comboInUse != null){
							canAddQuark = true;
						} else {
							if(comboNameDelay > 0){
								canAddQuark = true;
							} else {
								if(!startedSwipeDropStageOne){
									startedSwipeDropStageOne = true;
									startSwipeDrop();
									
									comboWindowUp = false;
									comboNameDelay = -1;
									
									resetCombo();
								}
							}
						}
					}
				}
			}
		}	
		
		// While paused, the time scale follows the pause or tutorial animation. A scale s below 1
		// gives 1 - 0.8 s, so 0.5 runs the game at 0.6 speed; from 1 on time stops unless the game
		// or level is over.
		if(globals.paused){
			pauseTimer = 1;
			if( swipeTutOn ){
				pauseTimer = SwipeTutScale;
			} else if( swipeXOn ){
				pauseTimer = SwipeXScale;
			}
			
			if( pauseTimer < 1 ){
				Time.timeScale = 1-pauseTimer*.8f;
			} else {
				
				if(globals.gameOver || endedGame || globals.levelOver){
					Time.timeScale = 1;
				} else {
					Time.timeScale = 0;
					pauseTimer = 1;
				}			
			}
			
			// W and S jump to continue and restart; A and D step between reset, restart and menu,
			// and A skips reset during a conversation.
			if(Input.GetKeyDown(KeyCode.W)){
				pauseButtonSelected = "CONTINUE";
			} else if(Input.GetKeyDown(KeyCode.S)){
				pauseButtonSelected = "RESTART";
			} else if(Input.GetKeyDown(KeyCode.A)){
				if(pauseButtonSelected.Equals("MENU")){
					pauseButtonSelected = "RESTART";
				} else if(!globals.inConversation){
					pauseButtonSelected = "RESET";
				}
			} else if(Input.GetKeyDown(KeyCode.D)){
				if(pauseButtonSelected.Equals("RESET")){
					pauseButtonSelected = "RESTART";
				} else if(!pauseButtonSelected.Equals("MENU")) {
					pauseButtonSelected = "MENU";
				}
			}
			
			// Arrow keys move through the combo grid, skipping locked cells. The do-while stops at
			// either end, so when every cell beyond the current one is locked the last one tried
			// is locked and the selection stays put.
			int tempIndex = pauseComboIndex;
			if(pauseComboIndex >= 0){
				if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown (KeyCode.LeftArrow)){
					if(tempIndex > 0){
						do{
							tempIndex--;
						}while(!pauseSelectable[tempIndex] && tempIndex > 0);
					}
					if(pauseSelectable[tempIndex]){ updatePauseTextures(tempIndex); }
				} else if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown (KeyCode.RightArrow)){
					if(tempIndex < 13){
						do{
							tempIndex++;
						}while(!pauseSelectable[tempIndex] && tempIndex < 13);
					}
					if(pauseSelectable[tempIndex]){ updatePauseTextures(tempIndex); }
				}
			}
			
			
		} else {
			Time.timeScale = 1;
			pauseTimer = 0;
		}
    }

    /// <summary>
    /// Draws, in order, the combo box at the bottom of the screen, the big words and tutorial card,
    /// the game-over handling and the final fade. In tutorial step 3 the big words are drawn first
    /// so the box covers them; below tutorial step 2 the box is not drawn.
    /// </summary>
    void OnGUI() {
		GUI.skin = skin;
		
		bool doMainGUIBelow = true;
		
		if(globals.currentMapDifficulty == globals.diffTutorial && globals.tutorialIndex == 3){
			if( swipeOneOn ){
				bigWord(SwipeOneScale,quarkCombo[0]);
			}
			if( swipeTwoOn ){
				bigWord(SwipeTwoScale,quarkCombo[1]);
			}
			if( swipeThreeOn ){
				bigWord(SwipeThreeScale,quarkCombo[2]);
			}
			if( swipeXOn ){
				bigWord(SwipeXScale,globals.NoQ);
			}
			if( swipeTutOn ){
				tutorialScreen(SwipeTutScale );
			}
			doMainGUIBelow = false;
		}
		
		if( globals.currentMapDifficulty == globals.diffTutorial && globals.tutorialIndex < 2){
			
		} else {
			// Each slot shows its quark's icon, or ComboBlank when empty.
			Texture2D ch0;
			if( quarkCombo[0] == globals.UpQ){
				ch0 = ComboUp;
			}	else if( quarkCombo[0] == globals.DownQ){
				ch0 = ComboDown;
			}	else if( quarkCombo[0] == globals.BottomQ){
				ch0 = ComboBottom;
			}	else if( quarkCombo[0] == globals.TopQ){
				ch0 = ComboTop;
			}	else {
				ch0 = ComboBlank;
			}
			
			Texture2D ch1;
			if( quarkCombo[1] == globals.UpQ){
				ch1 = ComboUp;
			}	else if( quarkCombo[1] == globals.DownQ){
				ch1 = ComboDown;
			}	else if( quarkCombo[1] == globals.BottomQ){
				ch1 = ComboBottom;
			}	else if( quarkCombo[1] == globals.TopQ){
				ch1 = ComboTop;
			}	else {
				ch1 = ComboBlank;
			}
			
			Texture2D ch2;
			if( quarkCombo[2] == globals.UpQ){
				ch2 = ComboUp;
			}	else if( quarkCombo[2] == globals.DownQ){
				ch2 = ComboDown;
			}	else if( quarkCombo[2] == globals.BottomQ){
				ch2 = ComboBottom;
			}	else if( quarkCombo[2] == globals.TopQ){
				ch2 = ComboTop;
			}	else {
				ch2 = ComboBlank;
			}
			
			float localWidth = 360;
			float localHeight = 226;
			
			float ch0Offset = 95;
			float ch1Offset = 108;
			float ch2Offset = 135;
			
			// The box slides between two heights 40 units apart, its position measured from the
			// screen bottom: at -95 it shows 95 units, at -135 it shows 135. While the first slot
			// rises, c0move shrinks from 40 to 0 as SwipeOneScale goes from 0 to 1, moving the box
			// from -95 to -135; the drop reverses this.
			float distanceToMove = ch2Offset-ch0Offset;
			
			float c0move = distanceToMove*(1-SwipeOneScale);
			float c1move = distanceToMove*(1-SwipeTwoScale);
			float c2move = distanceToMove*(1-SwipeThreeScale);
			
			float comboBoxPositionX = Screen.width/2-localWidth/2;
			float comboBoxPositionY = -ch0Offset; // moved to the right place
			
			float shineSize = 100;
			
			if( startedCombo){
				if( swipeOneOn && SwipeOneScale < 1 && !comboWindowUp){
					comboBoxPositionY = -ch2Offset+c0move;
					shineSize = (1-SwipeOneScale)*(100);
					
					
				} else {
					// Once the first rise is done, the box is held at full height and the window
					// opens for Update's timers.
					comboWindowUp = true;
					comboBoxPositionY = -ch2Offset;
					shineSize = 0;
				}
			}
			
			if( startedSwipeDropStageOne ){
				float distanceDelta = distanceToMove * SwipeDropScale;
				comboBoxPositionY = -ch2Offset + distanceDelta;
				shineSize = SwipeDropScale * 100;
			}
			
			if(globals.currentMapDifficulty == globals.diffTutorial && globals.tutorialIndex == 3){
				comboBoxPositionY = -ch2Offset;
				shineSize = 0;
			}
			
			// The box is scaled about its own centre by the art ratio, never below 1; with that
			// centre placed as below, the visible height stays the offset times the ratio,
			// anchored to the bottom edge.
			float artRatio = globals.OverrideRatio();
			if(artRatio < 1){
				artRatio = 1;
			}
			
			float middleX = Screen.width/2;
			float middleY = Screen.height+(comboBoxPositionY+localHeight/2)*artRatio;
			
			GUIUtility.ScaleAroundPivot(new Vector2(artRatio,artRatio),new Vector2(middleX,middleY));
			
			GUI.BeginGroup(new Rect(middleX-localWidth/2, middleY-localHeight/2, localWidth, localHeight));
			placeImageOffset(ComboHead,localWidth/2-ComboHead.width/2,65);
			placeImageOffset(ComboTitle,localWidth/2-ComboTitle.width/2,55+shineSize);
			//Do not show hands if swipecombine is on
			if(!startedSwipeCombineStageOne){
				placeImageOffset(ComboHandLeft,0,80);
				placeImageOffset(ComboHandRight,localWidth-ComboHandRight.width,80);
			}
			
			// The cancel button is an invisible hit area twice the cancel texture's size centred
			// in the box; the visible label is drawn separately. It does nothing while paused.
			GUI.color = new Color(0,0,0,0);
			if(GUI.Button(new Rect(localWidth/2-ComboCancel.width,localHeight/2-ComboCancel.height,ComboCancel.width*2,ComboCancel.height*2),ComboCancel)){
				if(!globals.paused){	
					cancelCombo(true, globals.NoQ);
					
					qc.cancelAutoCombos(globals.NoQ);
				}
			}
			GUI.color = new Color(1,1,1,1);
			
			if(startedCombo){
				//Do not show cancel label if swipecombine is on
				if(!startedSwipeCombineStageOne){
					GUI.DrawTexture(new Rect(localWidth/2-ComboCancel.width/2, 97, ComboCancel.width, ComboCancel.height), ComboCancel);
					
					if(startedSwipeOneStageOne){
						if(swipeOneOn && SwipeOneScale < 1){
							placeImageWithCenter(ch0, ch0Offset, ch1Offset+c0move);
						} else {
							placeImageWithCenter(ch0, ch0Offset, ch1Offset);
						}
					}
					if(startedSwipeTwoStageOne){
						if(swipeTwoOn && SwipeTwoScale < 1){
							placeImageWithCenter(ch1, localWidth-ch0Offset, ch1Offset+c1move);
						} else {
							placeImageWithCenter(ch1, localWidth-ch0Offset, ch1Offset);
						}
					}
					if(startedSwipeThreeStageOne){
						if(swipeThreeOn && SwipeThreeScale < 1){
							placeImageWithCenter(ch2, localWidth/2, ch1Offset+c2move);
						} else {
							placeImageWithCenter(ch2, localWidth/2, ch1Offset);
						}
					}
				} else {
					// During the combine, values above 1 become a fade from 1 down to 0. Up to 1
					// the first two quarks slide toward the centre; past it they are hidden and
					// the shines, circle and name take over. Above 0.4 the hands show as clapping,
					// otherwise as open hands sliding in.
					float tempSwipeCombineScale = SwipeCombineScale;
					Vector2 tempOffsets = new Vector2(localWidth/2,ch1Offset);
					
					if(SwipeCombineScale > 1){
						tempSwipeCombineScale = (SwipeScaleMax-1-(SwipeCombineScale-1)) / (SwipeScaleMax-1);
					} else {
						placeImageWithCenter(ch0, ch0Offset+(localWidth/2-ch0Offset)*tempSwipeCombineScale , ch1Offset);
						placeImageWithCenter(ch1, localWidth-ch0Offset-(localWidth/2-ch0Offset)*tempSwipeCombineScale, ch1Offset);
						placeImageWithCenter(ch2, localWidth/2, ch1Offset);
					}
					
					//the three quarks come together perfectly
					if(tempSwipeCombineScale > .4f){
						placeImageWithCenter(ComboClapLeft, ch0Offset/2+(localWidth/2-ch0Offset)*tempSwipeCombineScale, ch1Offset+12-tempSwipeCombineScale*10);
						placeImageWithCenter(ComboClapRight, localWidth-ch0Offset/2-(localWidth/2-ch0Offset)*tempSwipeCombineScale, ch1Offset+12 - tempSwipeCombineScale*10);
					} else {
						placeImageWithCenter(ComboHandLeft, ComboHandLeft.width/2+(localWidth/2-ch0Offset)*tempSwipeCombineScale, 80+ComboHandLeft.height/2);
						placeImageWithCenter(ComboHandRight, localWidth-ComboHandRight.width/2-(localWidth/2-ch0Offset)*tempSwipeCombineScale, 80+ComboHandRight.height/2);
					}
					
					GUI.color = new Color(1,1,1,tempSwipeCombineScale);
					// The name widens as the fade goes on: its width factor is 1 - t + 0.001,
					// about half size at t = 0.5 and full size at t = 0. The 0.001 keeps every
					// width above zero.
					if(SwipeCombineScale > 1 && ComboNameTexture != null){
						GUI.color = new Color(1,1,1,1);
						GUI.DrawTexture(new Rect(localWidth/2-(1-tempSwipeCombineScale+.001f) * ComboNameTexture.width/2, ch1Offset-ComboNameTexture.height/2,(1-tempSwipeCombineScale+.001f) * ComboNameTexture.width,  ComboNameTexture.height),ComboNameTexture, ScaleMode.StretchToFill);
					}
					
					GUI.DrawTexture(new Rect(localWidth/2-(tempSwipeCombineScale+.001f) * ComboShine1.width/2,  ch1Offset-(tempSwipeCombineScale+.001f) * ComboShine1.height/2 ,(tempSwipeCombineScale+.001f) * ComboShine1.width ,  (tempSwipeCombineScale+.001f) * ComboShine1.height),ComboShine1, ScaleMode.StretchToFill);
					GUI.DrawTexture(new Rect(localWidth/2-(tempSwipeCombineScale+.001f) * ComboShine2.width/2,  ch1Offset-(tempSwipeCombineScale+.001f) * ComboShine2.height/2 ,(tempSwipeCombineScale+.001f) * ComboShine2.width ,  (tempSwipeCombineScale+.001f) * ComboShine2.height),ComboShine2, ScaleMode.StretchToFill);
					
					GUI.color = new Color(1,1,1,tempSwipeCombineScale);
					GUI.DrawTexture(new Rect(localWidth/2-(tempSwipeCombineScale+.001f) * ComboClapShine.width/2,  ch1Offset-(tempSwipeCombineScale+.001f) * ComboClapShine.height/2 ,(tempSwipeCombineScale+.001f) * ComboClapShine.width ,  (tempSwipeCombineScale+.001f) * ComboClapShine.height),ComboClapShine, ScaleMode.StretchToFill);
					GUI.DrawTexture(new Rect(localWidth/2-(tempSwipeCombineScale+.001f) * ComboCircle.width/2,  ch1Offset-(tempSwipeCombineScale+.001f) * ComboCircle.height/2 ,(tempSwipeCombineScale+.001f) * ComboCircle.width ,  (tempSwipeCombineScale+.001f) * ComboCircle.height),ComboCircle, ScaleMode.StretchToFill);
				}
			} else {
				GUI.DrawTexture(new Rect(localWidth/2-ComboCancel.width/2, 97, ComboCancel.width, ComboCancel.height), ComboCancel);
			}
			
			GUI.EndGroup();
			
			GUI.matrix = Matrix4x4.identity;
		}
		
		if(doMainGUIBelow){
			if( swipeOneOn ){
				bigWord(SwipeOneScale,quarkCombo[0]);
			}
			if( swipeTwoOn ){
				bigWord(SwipeTwoScale,quarkCombo[1]);
			}
			if( swipeThreeOn ){
				bigWord(SwipeThreeScale,quarkCombo[2]);
			}
			if( swipeXOn ){
				bigWord(SwipeXScale,globals.NoQ);
			}
			if( swipeTutOn ){
				tutorialScreen(SwipeTutScale );
			}
		}
		
		// After game over or level end. With menu or restart chosen, a chase level ends at once on
		// menu; otherwise the screen fades and the music drops as the X word goes from 1 to
		// SwipeScaleMax, with fader (v-1)/(SwipeScaleMax-1), 0.5 at 2.5 with the default 4. With
		// no choice yet, the game is paused, alive shows on a win, and endGame runs when the word
		// reaches full size.
		if(globals.gameOver || endedGame || globals.levelOver){
			if(menuPressed || restPressed){
				
				Debug.Log("menupressed || restpressed");
				if(globals.chaseLevel){
					if(menuPressed){
						Time.timeScale = 1;
						globals.levelOver = true;
						mi.forceRunAtStart = false;
						endGame();
					}
				}else {
					Time.timeScale = 1;
					backFadeScreen(1);
					float fader;
					if(SwipeXScale >= 1) {
						fader = (SwipeScaleMax-1-(SwipeScaleMax-SwipeXScale)) / (SwipeScaleMax-1);
					} else { 
						fader = 1;
						endGame();
					}
					music.volume = globals.musicLevel*(1-fader);
					fadeOut = fader;
				}
			} else {
				if(!globals.paused){
					pauseGame();
					if(globals.wonGame){
						makeBigWord("alive");
					}
				}
				fadeOut = SwipeXScale;
				
				if( SwipeXScale >= 1 ){
					SwipeXScale = 1;
					
					if(!endedGame){
						endGame();
					}
				}
			}
		}
		
		// Full-screen fade drawn after everything else: white after a win, black otherwise, fully
		// opaque once endGame has run; the big word is drawn on top.
		if(fadeOut > 0 || endedGame){
			float col = 1;
			if(!globals.wonGame){
				col = 0;
			}
			if(fadeOut > 1 || endedGame){
				fadeOut = 1;
			}
			GUI.color = new Color(col,col,col,fadeOut);
			GUI.DrawTexture(new Rect(-5,-5,Screen.width+10,Screen.height+10), WhiteBG, ScaleMode.StretchToFill);
			GUI.color = new Color(1,1,1,1);
			
			bigWord(SwipeXScale,globals.NoQ);
		}
    }
	
	/// <summary>
	/// Draws a texture at its native size at an offset inside the current group, fitted with
	/// ScaleToFit.
	/// </summary>
	void placeImageOffset(Texture2D img,float offsetX,float offsetY){
		// This version is HD compatible
		float artRatio = 1;
		
		Texture2D texture = img;
		if(img.Equals("ComboHead")){
			texture = ComboHeadHD;
		}
		if(img.Equals("ComboHandRight")){
			texture = ComboHandRightHD;
		}
		if(img.Equals("ComboHandLeft")){
			texture = ComboHandLeftHD;
		}
		
        GUI.DrawTexture(new Rect(offsetX*artRatio,offsetY*artRatio,img.width*artRatio,img.height*artRatio), texture, ScaleMode.ScaleToFit);
	}
	
	/// <summary>
	/// Draws a texture at native size centred on the given point.
	/// </summary>
	void placeImageWithCenter(Texture2D img,float offsetX,float offsetY){
		GUI.DrawTexture(new Rect(offsetX-img.width/2,offsetY-img.height/2,img.width,img.height), img, ScaleMode.ScaleToFit);
	}
	
	/// <summary>
	/// Draws one big word or quark swipe cue. A scale below 1 is the alpha directly; above 1 it
	/// maps to a fade from 1 to 0 through (SwipeScaleMax-1-(s-1))/(SwipeScaleMax-1). For a quark,
	/// three arrow layers are drawn rotated to its swipe direction at 0.66, 1 and 0.33 of that
	/// alpha, and the word grows with the raw scale. The X word is sized by the faded value
	/// instead, so it shrinks as it fades.
	/// </summary>
	void bigWord(float swipeScale, int qName){
		
		float newShake = 0;
		float sRotate = 0;
		
		float swipeScaleLocal = 0;
		Texture2D img = SWIPE_PIC_U;
		
		if( swipeScale < 1){
			swipeScaleLocal = swipeScale;
			// The arrows slide from minus half the arrow width to zero while appearing, then from
			// zero to plus half while fading.
			newShake = (swipeScaleLocal-1)*(SWIPE_PIC_ARROWS.width/2);
		} else {
			swipeScaleLocal = (SwipeScaleMax-1-(swipeScale-1)) / (SwipeScaleMax-1);
			newShake = (1-swipeScaleLocal)*(SWIPE_PIC_ARROWS.width/2);
		}
		
		float offsetY = 0;
		
		if( qName == globals.UpQ){
			sRotate = 180;
			img = SWIPE_PIC_U;
			offsetY = 0;
		}	else if( qName == globals.DownQ){
			sRotate = 0;
			img = SWIPE_PIC_D;
			offsetY = 0;
		}	else if( qName == globals.BottomQ){
			sRotate = 270;
			img = SWIPE_PIC_B;
			offsetY = -Screen.height*.5f;
		}	else if( qName == globals.TopQ){
			sRotate = 90;
			img = SWIPE_PIC_T;
			offsetY = -Screen.height*.75f;
		}	else if( qName == globals.NoQ){
			img = SWIPE_BIGWORD;
		}
		
		
		float newWidth ;
		float newHeight ;
		float newPosX ;
		float newPosY ;
		
		Vector2 pivotForImage = new Vector2(SWIPE_PIC_ARROWS.width/2,SWIPE_PIC_ARROWS.height/2 );
		
		if(!img.Equals(SWIPE_PIC_X)){
			newWidth = SWIPE_PIC_U.width*swipeScale;
			newHeight = SWIPE_PIC_U.height*swipeScale;
			
			newPosX = Screen.width/2 -newWidth/2;
			newPosY = Screen.height/2-newHeight/2;
			
			if(qName != globals.NoQ){
			GUI.color = new Color(1f,1f,1f, swipeScaleLocal*.66f);
			GUIUtility.RotateAroundPivot(sRotate,pivotForImage);
			GUI.DrawTexture(new Rect(offsetY ,newShake, SWIPE_PIC_ARROWS.width,SWIPE_PIC_ARROWS.height), SWIPE_PIC_ARROWS, ScaleMode.ScaleToFit,true,0);
			
			GUIUtility.ScaleAroundPivot(new Vector2(2,2),pivotForImage);
			GUI.color = new Color(1f,1f,1f, swipeScaleLocal);
			GUI.DrawTexture(new Rect(offsetY ,newShake*2, SWIPE_PIC_ARROWS.width,SWIPE_PIC_ARROWS.height), SWIPE_PIC_ARROWS, ScaleMode.ScaleToFit,true,0);
			
			GUIUtility.ScaleAroundPivot(new Vector2(.25f,.25f),pivotForImage);
			GUI.color = new Color(1f,1f,1f, swipeScaleLocal*.33f);
			GUI.DrawTexture(new Rect(offsetY ,newShake/2, SWIPE_PIC_ARROWS.width,SWIPE_PIC_ARROWS.height), SWIPE_PIC_ARROWS, ScaleMode.ScaleToFit,true,0);
			
			GUI.matrix = Matrix4x4.identity;
			}
		} else {
			newWidth = SWIPE_PIC_U.width*swipeScaleLocal;
			newHeight = SWIPE_PIC_U.height*swipeScaleLocal;
			
			newPosX = Screen.width/2 -newWidth/2;
			newPosY = Screen.height/2-newHeight/2;
		}
		
		// The pause backdrop and panel are drawn from here, so they follow the pause word's scale.
		if(globals.paused && !globals.gameOver && !endedGame && !globals.levelOver){
			backFadeScreen(swipeScale);
			pauseScreen(swipeScale);
		}
		
		// Alive appears as pulses: the faded value peaks at 0.5, so 0.25 and 0.75 both give alpha
		// 0.5 and 0 or 1 give 0. Tutorial maps hide it.
		if(SWIPE_BIGWORD != null && SWIPE_BIGWORD.Equals(SWIPE_PIC_ALIVE)){
			if(swipeScaleLocal < .5f){
				swipeScaleLocal *= 2;
			} else {
				swipeScaleLocal = 1-2*(swipeScaleLocal-.5f);
			}
			
			if(globals.currentMapDifficulty == globals.diffTutorial){
				swipeScaleLocal = 0;
			}
		}
		
		// The word itself is hidden while the level is over, the character is dead, the game is
		// paused or a tutorial card is open; the arrows and pause panel drawn above are not
		// affected.
		if(globals.levelOver){
			swipeScaleLocal = 0;
		}
		
		if(globals.isDead){
			swipeScaleLocal = 0;
		}
		
		if(globals.paused){
			swipeScaleLocal = 0;
		}
		
		if(!tutMessageDismissed || !tutMessageDisplayed){
			swipeScaleLocal = 0;
		}
		
        GUI.color = new Color(1f, 1f, 1f, swipeScaleLocal );
		
		GUI.DrawTexture(new Rect(newPosX, newPosY, newWidth, newHeight), img, ScaleMode.ScaleToFit,true,0);
		
		GUI.color = new Color(1f, 1f, 1f, 1f );
	}
	
	/// <summary>
	/// Tweens the tutorial card value from where it is; makeTutLQ tweens to 1 to show a card and
	/// inputReceived to 2 to dismiss it.
	/// </summary>
	void tutorialTweenValue(float tweenTime, float tweenFinalValue, string onComplete){
		Hashtable args = new Hashtable();
		args.Add("from", SwipeTutScale);
		args.Add("to", tweenFinalValue);
		args.Add("time", tweenTime);
		args.Add("onupdate", "tweenSwipeTutScale");
		args.Add("easetype", "easeInOutQuad");
		args.Add("oncomplete", onComplete);
		iTween.ValueTo(gameObject, args);
	}
	
	/// <summary>
	/// Opens a tutorial card for a task by loading its localised image and pausing the game. Tasks
	/// without a card are ignored, as is any call while a card is showing. The first time a task's
	/// card opens, its task flag is set and the level's task details refreshed.
	/// </summary>
	public void makeTutLQ(int task){
		bool called =  true;
		string filepath = "UI/"+globals.language+"/TUT/";
		
		if(task == globals.TASKtutUp){
			filepath += "Tut1_Up";
		} else if(task == globals.TASKtutDown) {
			filepath += "Tut1_Down";
		} else if(task == globals.TASKtutUpDown) {
			filepath += "Tut1_UpDown";
		} else if(task == globals.TASKtutGluon) {
			filepath += "Tut1_Gluon";
		} else if(task == globals.TASKtutTop) {
			filepath += "Tut2_Top";
		} else if(task == globals.TASKtutBottom) {
			filepath += "Tut2_Bottom";
		} else if(task == globals.TASKtutCombos) {
			filepath += "Tut2_Combos";
		} else if(task == globals.TASKtutMathtacular) {
			filepath += "Tut2_Mathtacular";
		} else if(task == globals.TASKtutEnemyCombo) {
			filepath += "Tut_Charm";
		} else if(task == globals.TASKcharmQPOND) {
			filepath += "Tut_Charm";
		}
		else {
			called = false;
		}
		
		if(called && !swipeTutOn){
			tutMessageDisplayed = true;
			tutMessageDismissed = false;
			
			// Paused is set directly, not through pauseGame, so no pause word or panel rebuild
			// happens.
			globals.paused = true;
			
			if(!globals.taskArray[task]){
				globals.taskArray[task] = true;
				GameObject.Find("Level").GetComponentInChildren<TileCreationScript>().updateTaskDetails();
			}
			TUT_TEXTURE = (Texture2D) Resources.Load(filepath);
			if(!swipeTutOn){
				swipeTutOn = true;
				tutorialTweenValue( .25f,1, "tutWaitForInput" );
			}
			
		}
	}
	public void tutWaitForInput(){
		Debug.Log("Tut wait for input");
	}
	public void tweenSwipeTutScale( float val ){
		SwipeTutScale = val;
	}
	
	/// <summary>
	/// Oncomplete of the dismiss tween: hides the card and, once dismissal has begun, marks the
	/// card state clear.
	/// </summary>
	public void resetTutSwipe(){
		SwipeTutScale = 0;
		swipeTutOn= false;
		TUT_TEXTURE = null;
		if(!tutMessageDisplayed){
			tutMessageDismissed = true;
			tutMessageDisplayed = true;
		}
	}
	
	/// <summary>
	/// Any key first closes an open card: it tweens from 1 to 2 and fades out, and pauseGame
	/// unpauses, because makeTutLQ had set paused. With no card open, only Pause toggles the pause
	/// screen.
	/// </summary>
	public void inputReceived( string keyPress ){

		Debug.Log("QCT received keypress "+keyPress);
		
		if(!tutMessageDismissed){
			Debug.Log("tut on screen "+keyPress);
			

			tutorialTweenValue( .25f,2,"resetTutSwipe" );
			tutMessageDisplayed = false;
			pauseGame();
			
		} else {
			Debug.Log("no tut on screen "+keyPress);
			
			
			if( keyPress.Equals("Pause")){
				pauseGame();
				Debug.Log("pausing input received");
			}
		}
		
		
	}
	
	/// <summary>
	/// Draws the tutorial card over a dimmed background. It fades in as the value goes 0 to 1 and
	/// out from 1 to 2, and for steps with a direction also slides 500 pixels: at 0.5 an up card
	/// sits 250 below its place, at 1.5 it is 250 above.
	/// </summary>
	void tutorialScreen(float swipeScale ){
		
		Texture2D img = TUT_TEXTURE;		// bg
		
		float positionX = 0;
		float positionY = 0;
		float positionA = 0;
		float distanceForTut = 500; // dictates how far it moves
		
		// this is to get rid of the last image
		if( swipeScale < 1){
			positionA = swipeScale;
		} else {
			positionA = 2 - swipeScale;
		}
		
		string direction = "any";
		
		if( globals.tutorialIndex == 1 ){
			direction = "any";
		}
		if( globals.tutorialIndex == 2 ){
			direction = "up";
		}
		if( globals.tutorialIndex == 3 ){
			direction = "up";
		}
		if( globals.tutorialIndex == 4 ){
			direction = "down";
		}
		if( globals.tutorialIndex == 5 ){
			direction = "any";
		}
		if( globals.tutorialIndex == 6 ){
			direction = "left";
		}
		if( globals.tutorialIndex == 7 ){
			direction = "right";
		}
		if( globals.tutorialIndex == 8 ){
			direction = "any";
		}
		if( globals.tutorialIndex == 9 ){
			direction = "any";
		}
		if( globals.tutorialIndex == 10 ){
			direction = "any";
		}
		
		if(direction.Equals("up")){
			positionX = 0;
			positionY = (1-swipeScale)*distanceForTut;
		} else if(direction.Equals("down")){
			positionX = 0;
			positionY = (swipeScale-1)*distanceForTut;
		} else if(direction.Equals("right")){
			positionX = (swipeScale-1)*distanceForTut;
			positionY = 0;
		} else if(direction.Equals("left")){
			positionX = (1-swipeScale)*distanceForTut;
			positionY = 0;
		} else {
			positionX = 0;
			positionY = 0;
		}
		
		backFadeScreen(swipeScale);
		
        GUI.color = new Color(1f, 1f, 1f, positionA );
		
		GUI.DrawTexture(new Rect(positionX, positionY, Screen.width,Screen.height), TUT_TEXTURE, ScaleMode.ScaleToFit,true,0);
		
		GUI.color = new Color(1f, 1f, 1f, 1 );
	}
	
	/// <summary>
	/// Dims the whole screen to at most 75 percent black. Alpha rises with the value up to 1 and
	/// falls back by 2, so 0.5 and 1.5 both give 0.375. The rect reaches 5 pixels past each edge.
	/// </summary>
	void backFadeScreen(float swipeScale){
		
		float fadeToBlack = 0;
		// this is for fade to black
		if( swipeScale < 1){
			fadeToBlack = swipeScale;
		} else {
			fadeToBlack = 2 - swipeScale;
		}
		
		GUI.color = new Color(0f, 0f, 0f, fadeToBlack*.75f );			//opactiy on bg
		GUI.DrawTexture(new Rect(-5,-5,Screen.width+10,Screen.height+10), WhiteBG, ScaleMode.StretchToFill,true,0);
        GUI.color = new Color(1f, 1f, 1f, 1f );
	}
	
	/// <summary>
	/// Draws a texture centred on a point in art units, with position and size multiplied by
	/// globals.getArtRatio(). Because sTime is fixed at 1 the bob term is (sin(bobFactor)+1) times
	/// amplitude, and every call here passes zeros. Null textures are skipped.
	/// </summary>
	void placeImageAtCenter(Texture2D img,Vector2 offset,float bobFactor, float bobAmplitude){
		float artRatio = globals.getArtRatio();
		float sTime = 1.0f;
		
		if(img != null){
        GUI.DrawTexture(new Rect((offset.x-img.width/2)*artRatio,(offset.y-img.height/2)*artRatio+((Mathf.Sin(sTime*bobFactor)+1)*bobAmplitude),img.width*artRatio,img.height*artRatio), img, ScaleMode.StretchToFill);
		}
	}
	
	/// <summary>
	/// Draws a texture flush with a screen corner at art-ratio size; NW, NE and SW pick those
	/// corners and any other value the bottom-right.
	/// </summary>
	void placeImageAtCorner(Texture2D img,int alignment,float bobFactor, float bobAmplitude){
		float artRatio = globals.getArtRatio();
		float newX = 0;
		float newY = 0;
		float sTime = 1.0f;
		
		if(alignment == NW ){
			newX = 0;
			newY = 0;
		}
		else if(alignment == NE ){
			newX = Screen.width-img.width*artRatio;
			newY = 0;
		}
		else if(alignment == SW ){
			newX = 0;
			newY = Screen.height-img.height*artRatio;
		} else {
			newX = Screen.width-img.width*artRatio;
			newY = Screen.height-img.height*artRatio;
		}
		if(img != null){
        GUI.DrawTexture(new Rect(newX,newY+((Mathf.Sin(sTime*bobFactor)+1)*bobAmplitude),img.width*artRatio,img.height*artRatio), img, ScaleMode.StretchToFill);
		}
	}
	
	/// <summary>
	/// Once any tutorial card is dismissed, draws the button column on the left, the tip for the
	/// selected combo below it, and the combo grid on the right. All three slide by hiddenOffset =
	/// (1-s)*600, 300 pixels out at s = 0.5, and keep moving past their places as s goes above 1.
	/// Buttons are invisible hit areas, with highlighted art and labels drawn separately, and the
	/// chosen action runs at the end of the same call.
	/// </summary>
	void pauseScreen(float swipeScale ){
		
		if(globals.isPC){
			Screen.showCursor = true;
		}
		
		float pauseAlpha = 0;
		// this is for fade to black
		if( swipeScale < 1){
			pauseAlpha = swipeScale;
		} else {
			pauseAlpha = 2 - swipeScale;
		}
		
		float artRatio = globals.getArtRatio();
		
		float hiddenOffset = (1-swipeScale)*600;
		
		
		
		if( tutMessageDismissed ){
			
			// leftSideMaxX is half the space left of the grid panel in art units; it is the group
			// width and the buttons' centre line.
			GUI.BeginGroup(new Rect(0, -hiddenOffset, (Screen.width - QUARK_BG.width*artRatio)/2/artRatio, Screen.height/2));
			float leftSideMaxX = (Screen.width - QUARK_BG.width*artRatio)/2/artRatio;
			
			bool resetPressed = false;
			
			if(GUI.enabled){
				GUI.color = Color.clear;
				
				// The else-if chain takes at most one clicked button per frame.
				if(GUI.Button(new Rect((leftSideMaxX-PAUSE_CONTINUE.width/2)*artRatio,(300-PAUSE_CONTINUE.height/2)*artRatio,PAUSE_CONTINUE.width*artRatio,PAUSE_CONTINUE.height*artRatio), "CONTINUE")){
					pauseButtonSelected = "CONTINUE";
					contPressed = true;
				} else if(GUI.Button(new Rect((leftSideMaxX-300-PAUSE_RESET.width/2)*artRatio,(550-PAUSE_RESET.height/2)*artRatio,PAUSE_RESET.width*artRatio,PAUSE_RESET.height*artRatio), "RESET")){
					if(!globals.inConversation){
						pauseButtonSelected = "RESET";
						resetPressed = true;
					}
				} else if(GUI.Button(new Rect((leftSideMaxX-PAUSE_RESTART.width/2)*artRatio,(550-PAUSE_RESTART.height/2)*artRatio,PAUSE_RESTART.width*artRatio,PAUSE_RESTART.height*artRatio), "RESTART")){
					pauseButtonSelected = "RESTART";
					restPressed = true;
					exitTimer = 1;
				} else if(GUI.Button(new Rect((leftSideMaxX+300-PAUSE_MENU.width/2)*artRatio,(550-PAUSE_MENU.height/2)*artRatio,PAUSE_MENU.width*artRatio,PAUSE_MENU.height*artRatio), "RESET")){
					pauseButtonSelected = "MENU";
					menuPressed = true;
					exitTimer = 1;
				}
			}
			GUI.color = Color.white;
			
			Color colorDark = new Color(.7764706f,.61960787f,1,1);
			Color colorDarkHover = new Color(.8784314f,.78431374f,1,1);
			Color colorDarkSelect = new Color(1,1,.29411766f,1);
			
			Color colorForText = Color.white;
			
			
			string resetText = pauseResetText;
			// During a conversation the reset button is greyed, its label emptied, and clicking it
			// does not select it.
			if(globals.inConversation){
				colorForText = new Color(.5f,.5f,.5f,1);
				resetText = "";
			}
			
			
			// Four near-identical branches draw the selected button with its highlighted art and
			// colour and the other three plain; Space confirms the selected one.
			if(pauseButtonSelected.Equals("CONTINUE")){
				
				placeImageAtCenter(PAUSE_CONTINUE_ON,new Vector2(leftSideMaxX,300),0,0);
				
				makeLabel(pauseContinueText,new Rect((leftSideMaxX-300)*artRatio,200*artRatio,600*artRatio,200*artRatio),90*artRatio,false,false,colorDarkSelect,false);
				makeLabel(pauseContinueText,new Rect((leftSideMaxX-302)*artRatio,198*artRatio,600*artRatio,200*artRatio),90*artRatio,false,false,new Color(0,0,0,.5f),false);
					
				if(Input.GetKeyDown(KeyCode.Space) && GUI.enabled){
					contPressed = true;
				}
				
				GUI.color = colorForText;
				
				placeImageAtCenter(PAUSE_RESET,new Vector2(leftSideMaxX-300,550),0,0);
				makeLabel(resetText,new Rect((leftSideMaxX-450)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDark,false);
				
				GUI.color = Color.white;
				
				placeImageAtCenter(PAUSE_RESTART,new Vector2(leftSideMaxX,550),0,0);				
				makeLabel(pauseRestartText,new Rect((leftSideMaxX-150)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDark,false);
				
				placeImageAtCenter(PAUSE_MENU,new Vector2(leftSideMaxX+300,550),0,0);
				makeLabel(pauseMenuText,new Rect((leftSideMaxX+150)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDark,false);
				
			}
			else if(pauseButtonSelected.Equals("RESET")){
				
				GUI.color = colorForText;
				
				placeImageAtCenter(PAUSE_RESET_ON,new Vector2(leftSideMaxX-300,550),0,0);
				makeLabel(resetText,new Rect((leftSideMaxX-450)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDarkHover,false);
				
				GUI.color = Color.white;
				
				if(Input.GetKeyDown(KeyCode.Space) && GUI.enabled){
					resetPressed = true;
				}
				
				placeImageAtCenter(PAUSE_CONTINUE,new Vector2(leftSideMaxX,300),0,0);
				
				makeLabel(pauseContinueText,new Rect((leftSideMaxX-300)*artRatio,200*artRatio,600*artRatio,200*artRatio),90*artRatio,false,false,Color.yellow,false);
				makeLabel(pauseContinueText,new Rect((leftSideMaxX-302)*artRatio,198*artRatio,600*artRatio,200*artRatio),90*artRatio,false,false,new Color(0,0,0,.2f),false);
				
				placeImageAtCenter(PAUSE_RESTART,new Vector2(leftSideMaxX,550),0,0);				
				makeLabel(pauseRestartText,new Rect((leftSideMaxX-150)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDark,false);
				
				placeImageAtCenter(PAUSE_MENU,new Vector2(leftSideMaxX+300,550),0,0);
				makeLabel(pauseMenuText,new Rect((leftSideMaxX+150)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDark,false);
				
			}
			else if(pauseButtonSelected.Equals("RESTART")){
				
				placeImageAtCenter(PAUSE_RESTART_ON,new Vector2(leftSideMaxX,550),0,0);
				makeLabel(pauseRestartText,new Rect((leftSideMaxX-150)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDarkHover,false);
				
				if(Input.GetKeyDown(KeyCode.Space) && GUI.enabled){
					restPressed = true;
				}
				
				placeImageAtCenter(PAUSE_CONTINUE,new Vector2(leftSideMaxX,300),0,0);
				
				makeLabel(pauseContinueText,new Rect((leftSideMaxX-300)*artRatio,200*artRatio,600*artRatio,200*artRatio),90*artRatio,false,false,Color.yellow,false);
				makeLabel(pauseContinueText,new Rect((leftSideMaxX-302)*artRatio,198*artRatio,600*artRatio,200*artRatio),90*artRatio,false,false,new Color(0,0,0,.2f),false);
				
				
				GUI.color = colorForText;
				
				placeImageAtCenter(PAUSE_RESET,new Vector2(leftSideMaxX-300,550),0,0);
				makeLabel(resetText,new Rect((leftSideMaxX-450)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDark,false);
				
				GUI.color = Color.white;
				placeImageAtCenter(PAUSE_MENU,new Vector2(leftSideMaxX+300,550),0,0);
				makeLabel(pauseMenuText,new Rect((leftSideMaxX+150)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDark,false);
				
			}
			else if(pauseButtonSelected.Equals("MENU")){
				
				placeImageAtCenter(PAUSE_MENU_ON,new Vector2(leftSideMaxX+300,550),0,0);
				makeLabel(pauseMenuText,new Rect((leftSideMaxX+150)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDarkHover,false);
			
				if(Input.GetKeyDown(KeyCode.Space) && GUI.enabled){
					menuPressed = true;
				}
				
				placeImageAtCenter(PAUSE_CONTINUE,new Vector2(leftSideMaxX,300),0,0);
				
				makeLabel(pauseContinueText,new Rect((leftSideMaxX-300)*artRatio,200*artRatio,600*artRatio,200*artRatio),90*artRatio,false,false,Color.yellow,false);
				makeLabel(pauseContinueText,new Rect((leftSideMaxX-302)*artRatio,198*artRatio,600*artRatio,200*artRatio),90*artRatio,false,false,new Color(0,0,0,.2f),false);
				
				
				GUI.color = colorForText;
				
				placeImageAtCenter(PAUSE_RESET,new Vector2(leftSideMaxX-300,550),0,0);
				makeLabel(resetText,new Rect((leftSideMaxX-450)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDark,false);
				
				GUI.color = Color.white;
				
				placeImageAtCenter(PAUSE_RESTART,new Vector2(leftSideMaxX,550),0,0);				
				makeLabel(pauseRestartText,new Rect((leftSideMaxX-150)*artRatio,630*artRatio,300*artRatio,100*artRatio),50*artRatio,false,true,colorDark,false);
				
						
			}
			
			GUI.EndGroup();
			
			GUI.BeginGroup(new Rect(0, Screen.height/2+hiddenOffset, Screen.width, Screen.height/2));
			
			// -2 means no combo is unlocked, so the tip and the selection frame are skipped.
			if(pauseComboIndex != -2){
			placeImageAtCenter(QUARK_TIPIMAGE,new Vector2(leftSideMaxX-150,350),0,0);
			
			// Cells 4 to 9 leave QUARK_COMBO1 null and are shown as six icons alternating the
			// second and third letters' art; other cells show their three letter icons.
			if( QUARK_COMBO1 == null ){
				placeImageAtCenter(QUARK_COMBO2,new Vector2(leftSideMaxX+120,175),0,0);
				placeImageAtCenter(QUARK_COMBO3,new Vector2(leftSideMaxX+190,175),0,0);
				
				placeImageAtCenter(QUARK_COMBO2,new Vector2(leftSideMaxX+260,175),0,0);
				
				placeImageAtCenter(QUARK_COMBO3,new Vector2(leftSideMaxX+420,175),0,0);
				placeImageAtCenter(QUARK_COMBO2,new Vector2(leftSideMaxX+490,175),0,0);
				placeImageAtCenter(QUARK_COMBO3,new Vector2(leftSideMaxX+560,175),0,0);
			} else {
				
				placeImageAtCenter(QUARK_COMBO1,new Vector2(leftSideMaxX+120,175),0,0);
				placeImageAtCenter(QUARK_COMBO2,new Vector2(leftSideMaxX+190,175),0,0);
				placeImageAtCenter(QUARK_COMBO3,new Vector2(leftSideMaxX+260,175),0,0);
				
			}
			int articleStartingFontSize = 120;
			
			// Long titles shrink by 12 percent per character beyond four: an 8-character title
			// gets 120 × 0.88^4, about 71 points.
			if(pauseTipTitle.Length > 4){
				float percent = Mathf.Pow(.88f,(float)(pauseTipTitle.Length-4));
				
				articleStartingFontSize = (int)((float)articleStartingFontSize*percent);	
			}
			
			
			makeLabel(pauseTipTitle,new Rect((leftSideMaxX+100)*artRatio,200*artRatio,450*artRatio,100*artRatio),articleStartingFontSize*artRatio,true,false,pauseTitleColor,true);
			makeLabel(pauseTipTip,new Rect((leftSideMaxX+100)*artRatio,250*artRatio,450*artRatio,400*artRatio),50*artRatio,true,true,Color.white,false);
			}
			GUI.EndGroup();
			
			GUI.BeginGroup(new Rect(Screen.width-(QUARK_BG.width+50)*artRatio+hiddenOffset,150*artRatio,QUARK_BG.width*artRatio,QUARK_BG.height*artRatio));
			placeImageAtCenter(QUARK_BG,new Vector2(384,700),0,0);
			
			if(pauseComboIndex != -2){
				placeImageAtCenter(QUARK_SELECTED,pauseSelectPositions[pauseComboIndex],0,0);
			}
			
			// Every cell is drawn; only unlocked ones get a button, and clicking one selects it.
			for(int i = 0; i < 14; i++){
				if(i == pauseComboIndex){
					GUI.color = new Color(1,1,1,.5f);
					placeImageAtCenter(QUARK_SELECTED,pauseSelectPositions[i],0,0);
					GUI.color = Color.white;
				}
				placeImageAtCenter(pauseImages[i],pauseSelectPositions[i],0,0);
				
                makeLabel(comboNames[i],pauseRects[i],40f*artRatio,false,true,Color.black,false);
				
				if(pauseSelectable[i]){
					GUI.color = Color.clear;
					if(GUI.Button(new Rect((pauseSelectPositions[i].x-pauseImages[i].width/2)*artRatio,(pauseSelectPositions[i].y-pauseImages[i].height/2)*artRatio,pauseImages[i].width*artRatio,pauseImages[i].height*artRatio), comboNames[i]))
					{
						updatePauseTextures(i);
					}
					GUI.color = Color.white;
				}
			}
			
			placeImageAtCenter(QUARK_HEADER,new Vector2(384,80),0,0);
			placeImageAtCenter(QUARK_FOOTER,new Vector2(384,1250),0,0);
			
			GUI.EndGroup();
			
			// Continue unpauses and sets mi.spaceDoesntCount. Reset calls globals.hurtSC(10)
			// outside conversations and unpauses, or acts as restart when mi.disableReset is set.
			// Restart and menu mark the level over and end the game.
			if(contPressed){
				pauseGame();
				mi.spaceDoesntCount = true;
			} else if(resetPressed){
				
				if(mi.disableReset){
					resetPressed = false;
					restPressed = true;
					globals.levelOver = true;
					endGame();
				} else {
					
					if(!globals.inConversation){
						globals.hurtSC(10);
					}
					pauseGame();
				}
			} else if(restPressed){
				globals.levelOver = true;
				endGame();
			} else if(menuPressed){
				globals.levelOver = true;
				endGame();
			}
			
			
			
		}
		

	}
	
	/// <summary>
	/// Draws text with a fresh style on each call: the League_Gothic resource with word wrap when
	/// leagueFont is set, otherwise XENOBROD without wrap, aligned middle-left or centred. With
	/// outline, four black copies offset 2 pixels diagonally are drawn first so the coloured text
	/// sits on a black edge.
	/// </summary>
	void makeLabel(string textString, Rect textBox, float fontSize, bool leftAlign, bool leagueFont, Color textColor, bool outline )
	{
		GUIStyle myStyle = new GUIStyle();
		
		if(leftAlign){
			myStyle.alignment = TextAnchor.MiddleLeft;
		} else {
			myStyle.alignment = TextAnchor.MiddleCenter;
		}
		if(leagueFont){
			myStyle.font = (Font) Resources.Load("Fonts/League_Gothic-webfont");
		} else {
			myStyle.font = (Font) Resources.Load("Fonts/XENOBROD");
		}
		myStyle.fontSize = (int)fontSize;
		myStyle.wordWrap = leagueFont;
		
		if(outline){
			myStyle.normal.textColor = Color.black;
			GUI.Label(new Rect(textBox.x + 2, textBox.y + 2, textBox.width, textBox.height), textString, myStyle);
			GUI.Label(new Rect(textBox.x - 2, textBox.y + 2, textBox.width, textBox.height), textString, myStyle);
			GUI.Label(new Rect(textBox.x + 2, textBox.y - 2, textBox.width, textBox.height), textString, myStyle);
			GUI.Label(new Rect(textBox.x - 2, textBox.y - 2, textBox.width, textBox.height), textString, myStyle);
		}
		
		myStyle.normal.textColor = textColor;
		
		GUI.Label(textBox, textString, myStyle);
	}
	
	/// <summary>
	/// With -1, rebuilds the whole panel: clears the pressed flags, loads locked or unlocked art
	/// and names for all 14 cells from the combo task flags, reloads the button texts and picks a
	/// random unlocked cell. Any other value selects that cell if it is in range and unlocked, else
	/// -2. For a valid selection it then sets the title colour and loads that combo's tip art and
	/// texts.
	/// </summary>
	private void updatePauseTextures(int selected){
		
		float artRatio = globals.getArtRatio();
		
		bool resetFromGlobal = false;
		
		if(selected == -1){
			
			pauseButtonSelected = "CONTINUE";
			
			
			menuPressed = false;
			restPressed = false;
			contPressed = false;
			
			int sCount = 0;
			for(int i = 0; i < 14; i++){
				if(globals.taskArray[globals.TASKUUU+i]){
					pauseImages[i] = (Texture2D) Resources.Load("Menu/QUARK_"+pauseStrings[i]+"_UNLOCKED");
					// Unlocked labels sit near the bottom of their cell, 15 units up for the first
					// ten cells and 30 for the last four; locked labels are centred on the cell.
					float offset = 30;
					if(i < 10){
						offset = 15;
					}
					pauseRects[i] = new Rect((pauseSelectPositions[i].x-pauseImages[i].width/2)*artRatio,(pauseSelectPositions[i].y+pauseImages[i].height/2-offset)*artRatio,pauseImages[i].width*artRatio,30*artRatio);
					comboNames[i] = Localization.Translate("combo_"+pauseStrings[i]);
					
					pauseSelectable[i] = true;
					sCount++;
				} else {
					pauseImages[i] = (Texture2D) Resources.Load("Menu/QUARK_"+pauseStrings[i]+"_LOCKED");
					pauseRects[i] = new Rect((pauseSelectPositions[i].x-pauseImages[i].width/2)*artRatio,(pauseSelectPositions[i].y-15)*artRatio,pauseImages[i].width*artRatio,30*artRatio);
					comboNames[i] = "";
					pauseSelectable[i] = false;
				}
			}

			pauseContinueText = Localization.Translate("pause_continue", out resetFromGlobal);
			pauseResetText= Localization.Translate("pause_reset", out resetFromGlobal);
			pauseRestartText= Localization.Translate("pause_restart", out resetFromGlobal);
			pauseMenuText= Localization.Translate("pause_menu", out resetFromGlobal);
			
			// Random.Range picks the k-th unlocked cell counting from 0, and the loop walks to it.
			// With cells 2, 5 and 9 unlocked and k = 1, the count starts at 2 and reaches 0 at
			// cell 5.
			if(sCount == 0){
				selected = -2;
			} else {
				selected = UnityEngine.Random.Range(0,sCount);
				
				sCount = selected+1;
				for(int i = 0; i < 14; i++){
					if(pauseSelectable[i]){
						sCount--;
						if(sCount == 0){
							selected = i;
							break;
						}
						
					}
				}
			}

			pauseComboIndex = selected;

		} else {
			
			if(selected >= 0 && selected <= 13){
				if(!pauseSelectable[selected]){
					selected = -2;
				}
			} else {
				selected = -2;
			}
			
			pauseComboIndex = selected;
		}
		
		if(selected != -2){	
			Color colorGold = new Color(1f,1f,.29411766f,1);
			Color colorBlue = new Color(.57254905f,.7254902f,1,1);
			Color colorGreen = new Color(.6392157f,1,.07058824f,1);
			Color colorRed = new Color(.9411765f,.30588236f,.27450982f,1);
			
			string tempStrin = pauseStrings[selected];
			
			if(selected == 0 || selected == 5 || selected == 12 ){
				pauseTitleColor = colorGold;
			}
			if(selected == 1 || selected == 4 || selected == 8 || selected == 10 ){
				pauseTitleColor = colorBlue;
			}
			if(selected == 2 || selected == 7 || selected == 9 || selected == 13 ){
				pauseTitleColor = colorGreen;
			}
			if(selected == 3 || selected == 6 || selected == 11 ){
				pauseTitleColor = colorRed;
			}
			
			
			
			// Cells 4 to 9 skip the first icon; icon textures are named from the letters of the
			// combo code, so DTU loads COMBO_D, COMBO_T and COMBO_U.
			if(selected > 3 && selected < 10){
				QUARK_COMBO1 = null;
			} else {
				QUARK_COMBO1 = (Texture2D) Resources.Load("Menu/COMBO_"+tempStrin[0]);
			}
			
			QUARK_COMBO2 = (Texture2D) Resources.Load("Menu/COMBO_"+tempStrin[1]);
			QUARK_COMBO3 = (Texture2D) Resources.Load("Menu/COMBO_"+tempStrin[2]);
			QUARK_TIPIMAGE = (Texture2D) Resources.Load("Menu/PAUSE_COMBO_"+tempStrin);
			QUARK_SELECTED = (Texture2D) Resources.Load("Menu/QUARK_"+tempStrin+"_SQUARE_ON");
			
			pauseTipTitle = Localization.Translate("combo_"+tempStrin, out resetFromGlobal);
			pauseTipTip = Localization.Translate("tip_"+tempStrin, out resetFromGlobal);
			
	
		}
		
	}
	
	/// <summary>
	/// Toggles the pause. Opening needs no pause and no big word running: it shows the pause word,
	/// rebuilds the panel and sets paused, and Update then slows and stops time as the word grows.
	/// Otherwise it hides the cursor, restores time and clears paused and the continue flag;
	/// continue, reset and tutorial dismissal all unpause this way.
	/// </summary>
	public void pauseGame(){
		if(!globals.paused && !swipeXOn){
			makeBigWord("pause");
			updatePauseTextures(-1);
			globals.paused = true;
		} else {
			Screen.showCursor = false;
			Time.timeScale = 1;
			globals.paused = false;
			contPressed = false;
		}
	}
	
	/// <summary>
	/// Starts the exit for the current state once; later calls only add the frame time to fadeOut.
	/// On level over it loads the menu, restarts, or loads the next level. When the character is
	/// dead and neither button was pressed it returns without marking the game ended, so each later
	/// call reaches this branch again. Before level over, menu and restart behave alike, otherwise
	/// the end menu loads. Each load is a coroutine started by name.
	/// </summary>
	public void endGame(){
		if(!endedGame){
			fadeOut = 0;
			Debug.Log("-----------------------------END GAME--------");
			if(globals.levelOver){
				
				Debug.Log("-----------------------------LEVEL OVER--------");
				
				if(menuPressed ){
					Debug.Log("-----------------------------END GAME MENU PRESSED--------");
					
					globals.isDead = false;
					
					StartCoroutine("loadMenu");
				} else if(restPressed ){
					Debug.Log("-----------------------------END GAME REST PRESSED--------");
					tutMessageDisplayed = true;
					tutMessageDismissed = true;
					
					globals.isDead = false;
					
					StartCoroutine("restartLevel");
				} else {
 					Debug.Log("-----------------------------END GAME LOAD NEXT--------");
					if(globals.isDead ){
						endedGame = false;
						fadeOut += Time.deltaTime;
						return;
					} else {
						globals.isDead = false;
						StartCoroutine("loadNextLevel");
					}
					
				}
			} else {
				
				Debug.Log("-----------------------------END GAME LEVEL NOT OVER--------");
				if(menuPressed ){
					globals.isDead = false;
					StartCoroutine("loadMenu");
				} else if(restPressed ){
					
					globals.isDead = false;
					tutMessageDisplayed = true;
					tutMessageDismissed = true;
					StartCoroutine("restartLevel");
				} else {
					globals.isDead = false;
					StartCoroutine("endMenu");
				}
			}
			endedGame = true;
		}
		fadeOut += Time.deltaTime;
	}
	
	
	/// <summary>
	/// Restores the level's tiles and enemies from globals.mCache and reloads the player's data;
	/// loadMenu runs it before saveMap.
	/// </summary>
	void resetMapToLastCheckpoint( ){
		TileMap map = GameObject.Find("Level").GetComponent<TileCreationScript>().map;
		
		globals.mCache.resetMap(map);
		
		globals.mCache.resetEnemies(map);
		globals.player.loadData();
	
	}
	
	/// <summary>
	/// Saves the player position and this map's storage info. When leaving for another zone the
	/// position comes from the exit whose destination is the next zone, the last match winning; if
	/// none matches, or it is exactly zero, the character's current position is used. The info is
	/// written as XML to persistentDataPath as MS plus the map index, for example MS2.xml.
	/// </summary>
	private void saveMap(){
		Debug.Log("-----------------------------SAVE MAP--------");
		Vector2 catPos = Vector2.zero;
		if(globals.nextZone != globals.currentZone){
			for(int i = 0; i < globals.exitArray.Length; i++){
				if(globals.exitArray[i] != null && globals.exitArray[i].GetComponent<ExitScript>() != null && globals.exitArray[i].GetComponent<ExitScript>().destination.Equals( globals.nextZone ) ){
					catPos = new Vector2(globals.exitArray[i].GetComponent<ExitScript>().catPosition.x,
					                     globals.exitArray[i].GetComponent<ExitScript>().catPosition.y);
				}
			}
			if(globals.nextZone.Equals("NUC3")){
				globals.currentZone = "NUC3"; // fixes Castle Bug
			}
		} 
		
		if(catPos == Vector2.zero){
			catPos = new Vector2(GameObject.Find("Character").transform.position.x,GameObject.Find("Character").transform.position.y);
			Debug.Log("COULD NOT FIND EXIT "+globals.nextZone+" position = "+catPos);
		}
		
		globals.player.saveOnExit(catPos);
		
		string mapData = SaveFunctions.SerializeObject<MapStorageInfo>(globals.mapStorageInfos[globals.currentMapStorageInfoIndex]);
		SaveFunctions.CreateFile(mapData, Application.persistentDataPath, "MS"+globals.currentMapStorageInfoIndex+".xml");
	}
	
	/// <summary>
	/// Each loader waits one second of scaled time, sets globals.loadNextScene, then loads
	/// LQ_LOADING asynchronously and allows activation once it completes.
	/// </summary>
	IEnumerator loadMenu() {
        yield return new WaitForSeconds(1);
		Debug.Log("-----------------------------LOAD MENU--------");
		resetMapToLastCheckpoint();
		saveMap();
		
		globals.loadNextScene = "LQ_MENU";
		async = Application.LoadLevelAsync("LQ_LOADING");  //Start Asynchronous loading of "Game Level"
		yield return async;
        async.allowSceneActivation = true;
    }
	
	/// <summary>
	/// Reloads the scene with globals.retryLevel set and the ready and go flags cleared; the zones
	/// shift so nextZone becomes the current zone and currentZone goes back to lastZone.
	/// </summary>
	IEnumerator restartLevel() {
        yield return new WaitForSeconds(1);
		Debug.Log("-----------------------------RESTARTING LEVEL--------");
		globals.retryLevel = true;
		finishedGo = false;
		startedGo = false;
		finishedReady = false;
		startedReady = false;
		
		globals.nextZone = globals.currentZone;
		globals.currentZone = globals.lastZone;
		
		globals.loadNextScene = "LQ_SCENE";
		async = Application.LoadLevelAsync("LQ_LOADING");  //Start Asynchronous loading of "Game Level"
		yield return async;
        async.allowSceneActivation = true;
    }
	
	IEnumerator endMenu() {
        yield return new WaitForSeconds(1);
        
		globals.loadNextScene = "LQ_MENU";
		async = Application.LoadLevelAsync("LQ_LOADING");  //Start Asynchronous loading of "Game Level"
		yield return async;
        async.allowSceneActivation = true;
    }
	
	/// <summary>
	/// Saves the map after the wait and clears the ready, go and tutorial card flags before
	/// loading.
	/// </summary>
	IEnumerator loadNextLevel(){
		Debug.Log("-----------------------------LOAD NEXT LEVEL--------");
		yield return new WaitForSeconds(1);
		saveMap();
		globals.loadNextScene = "LQ_SCENE";
		finishedGo = false;
		startedGo = false;
		finishedReady = false;
		startedReady = false;
		tutMessageDisplayed = true;
		tutMessageDismissed = true;
		async = Application.LoadLevelAsync("LQ_LOADING");  //Start Asynchronous loading of "Game Level"
		yield return async;
        async.allowSceneActivation = true;
	}
}
