/*
 * Draws an animated title menu with Unity's immediate-mode GUI. When a menu choice is made, it
 * plays an exit animation and then loads the next scene asynchronously. Every animated quantity is
 * a 0-to-1 float field written by an iTween ValueTo tween, whose per-frame callback is the public
 * setter named after that tween. Update turns those floats into positions and scales, and OnGUI
 * reads them to draw art laid out in a 2048x1536 space scaled to the screen height. Buttons write
 * zone or level choices into the static globals class and call startGameSequence. That sequence's
 * last tween, tweenLid, finishes by calling startGame, which runs the loadLevel coroutine once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// iTween sends its onupdate and oncomplete messages to this component's GameObject, so the setters
/// and tweenComplete must stay on the same object that tweenomatic passes to iTween.ValueTo.
/// </summary>
public class LQMenu : MonoBehaviour {
	
	private AsyncOperation async = null; // When assigned, load is in progress.
	
	public GUISkin skin;
	/// <summary>
	/// Used as the full-screen fade layers, the doubled backdrop, and the face of the invisible
	/// hit-area buttons, which are drawn with alpha 0.
	/// </summary>
	public Texture2D black;
	public Texture2D bg;
	public Texture2D spiral;
	public Texture2D spotlight;
	
	public Texture2D ipLogo;
	public Texture2D b_BoxOn;
	public Texture2D b_EnterOn;
	public Texture2D b_HowOn;
	public Texture2D b_IpLogo;
	public Texture2D b_IpLogoOn;
	public Texture2D b_RaidersOn;
	public Texture2D beamBack;
	public Texture2D beamFront;
	public Texture2D erwin;
	public Texture2D lid;
	public Texture2D boxLight;
	public Texture2D sc;
	public Texture2D title;
	public Texture2D controls1;
	public Texture2D controls2;
	/// <summary>
	/// Each background is drawn in place at leftBGPosIn with an alpha from a tween, while its info
	/// texture slides between the left In and Out positions.
	/// </summary>
	public Texture2D demoBackground, demoInfo;
	public Texture2D ksBackground, ksInfo;
	public Texture2D aboutBackground, aboutInfo;
	public Texture2D raidersBackground, raidersInfo;
	public Texture2D ipBackground, ipInfo, ipInfo_KS;
	
	/// <summary>
	/// Decorative sprites, each bobbing vertically on its own repeating tween; OnGUI adds tween
	/// value times a per-sprite amplitude to the rest position.
	/// </summary>
	public Texture2D floatyTop1;
	public Texture2D floatyTop2;
	public Texture2D floatyTop3;
	public Texture2D floatyTop4;
	public Texture2D floatyTop5;
	public Texture2D floatyTop6;
	public Texture2D floatyTop7;
	public Texture2D floatyTop8;
	public Texture2D floatyTop9;
	public Texture2D floatyTop10;
	
	/// <summary>
	/// Every Vector2 position below is in art units of the 2048x1536 layout. placeImageAtCenter
	/// treats it as the image centre and multiplies by getArtRatio. screenCenter is the middle of
	/// that layout.
	/// </summary>
	private Vector2 screenCenter = new Vector2(1024,768);
	
	private Vector2 titlePos = new Vector2(1538,200);
	private Vector2 scPos = new Vector2(512,1216);
	
	private Vector2 bIpLogoPos = new Vector2(1808,1486);
	private Vector2 beamPos = new Vector2(1488,835);
	private Vector2 bEnterPos = new Vector2(1480,600);
	private Vector2 bHowPos = new Vector2(1430,915);
	private Vector2 bBoxPos = new Vector2(1200,1230);
	private Vector2 bRaidersPos = new Vector2(1705,1215);
	
	/// <summary>
	/// In/Out pairs are the two ends of a linear interpolation done in Update. erwinPos and lidPos
	/// start at their Out values and reach In when their tween value is 1.
	/// </summary>
	private Vector2 erwinPosIn = new Vector2(1495,205);
	private Vector2 erwinPosOut = new Vector2(1595,275);
	private Vector2 erwinPos = new Vector2(1595,275);
	
	private Vector2 lidPosIn = new Vector2(1495,160);
	private Vector2 lidPosOut = new Vector2(1720,120);
	private Vector2 lidPos = new Vector2(1720,120);
	
	/// <summary>
	/// Rest positions of the floaty sprites. OnGUI adds the tween value times an amplitude to y: 4
	/// for sprite 1, rising by 2 per sprite to 18 for sprite 8, then 25 for sprite 9 and 20 for
	/// sprite 10.
	/// </summary>
	private Vector2 fTop1Pos = new Vector2(1163,705);
	private Vector2 fTop2Pos = new Vector2(1859,519);
	private Vector2 fTop3Pos = new Vector2(1080,760);
	private Vector2 fTop4Pos = new Vector2(980,980);
	private Vector2 fTop5Pos = new Vector2(1616,825);
	private Vector2 fTop6Pos = new Vector2(1865,900);
	private Vector2 fTop7Pos = new Vector2(1832,1300);
	private Vector2 fTop8Pos = new Vector2(1050,1416);
	private Vector2 fTop9Pos = new Vector2(100,1146);
	private Vector2 fTop10Pos = new Vector2(660,1230);
	
	/// <summary>
	/// Top-left corners, in art units, of the invisible link buttons that exist only while the ip
	/// panel is open. Their sizes are set in OnGUI.
	/// </summary>
	private Vector2 linkWeb = new Vector2(650,240);
	private Vector2 linkTwitter = new Vector2(650,305);
	private Vector2 linkFacebook = new Vector2(650,370);
	private Vector2 linkTeaser = new Vector2(200,570);
	
	/// <summary>
	/// The Out positions lie outside the visible art area. At tween value 0 the left background and
	/// info panels are placed there, and at 1 on the In positions.
	/// </summary>
	private Vector2 leftBGPosIn = new Vector2(512,600);
	private Vector2 leftInfoPosIn = new Vector2(550,500);
	private Vector2 leftBGPosOut = new Vector2(-100,1955);
	private Vector2 leftInfoPosOut = new Vector2(550,-500);
	/// <summary>
	/// Recomputed every Update from the current tween values before OnGUI reads them.
	/// </summary>
	private Vector2 leftBGPos;
	private Vector2 demoInfoPos;
	private Vector2 ksInfoPos;
	private Vector2 boxInfoPos;
	private Vector2 ipInfoPos;
	private Vector2 raidersInfoPos;
	
	/// <summary>
	/// Size of the reference layout. Only the height drives scaling (getArtRatio), so a wider
	/// screen gets side margins from the centred GUI group instead of stretching.
	/// </summary>
	private float artW = 2048;
	private float artH = 1536;
	private float spiralScale = 1.0f;
	private float spiralAngleChange = 0.1f;
	private float spiralScaleChange = 0.001f;
	/// <summary>
	/// A button scale tween value of 0 maps to minButtonScale and 1 to maxButtonScale.
	/// midButtonScale, the halfway value 0.98, decides whether the Enter art is drawn under or over
	/// the front beam.
	/// </summary>
	private float minButtonScale = 0.96f;
	private float maxButtonScale = 1.0f;
	private float midButtonScale = 0.98f;
	private float buttonScaleRate = 0.005f;
	private float scaleEnter = 0.96f;
	private float scaleHow = 0.96f;
	private float scaleBox = 0.96f;
	private float scaleRaiders = 0.96f;
	/// <summary>
	/// Art-space point that every button scale pivots around, so scaled buttons shrink and grow
	/// toward one shared spot.
	/// </summary>
	private Vector2 buttonScalePivot = new Vector2(1480,1530);
	
	/// <summary>
	/// Update advances fadeTime and derives fadeAlpha from it: 1 up to menuStartTime, then a linear
	/// ramp down to 0 over fadeLength seconds.
	/// </summary>
	private float fadeTime = 0;
	private float fadeLength = 1;
	private float menuStartTime = 0;
	private float fadeAlpha = 0;
	
	/// <summary>
	/// Corner codes for placeImageAtCorner; any other value falls through to the SE branch.
	/// </summary>
	private int NW = 0;
	private int NE = 1;
	private int SW = 2;
	private int SE = 3;
	
	/// <summary>
	/// Stays false until the intro tweenLeft completes (3.5 s delay plus 0.5 s), so the hit areas
	/// do not exist before the left panel has slid in.
	/// </summary>
	private bool buttonsEnabled;
	/// <summary>
	/// A Hover flag means its RepeatButton was held on an earlier GUI event. A Pressed flag means
	/// the click has been handled and that button's panel is showing. A click on one panel button
	/// closes whichever other one it finds open.
	/// </summary>
	private bool enterHover = false;
	private bool enterPressed = false;
	private bool howHover = false;
	private bool howPressed = false;
	private bool boxHover = false;
	private bool boxPressed = false;
	private bool raidersHover = false;
	private bool raidersPressed = false;
	private bool ipHover = false;
	private bool ipPressed = false;
	
	private float spiralAngle = 0;
	/// <summary>
	/// Set by startGame. Once true, OnGUI disables the controls it draws and startGame refuses
	/// further loads.
	/// </summary>
	private bool loading = false;
	private bool logoOn = false;
	/// <summary>
	/// Guards the one-time intro tween setup at the top of the art group in OnGUI; resetMenuValues
	/// clears it.
	/// </summary>
	private bool tweenStarted = false;
	private bool exitStarted = false;
	
	/// <summary>
	/// Public copies of the AsyncOperation state, refreshed by Update once loadLevel has assigned
	/// async, so other components or the Inspector can read load progress.
	/// </summary>
	public bool done = false;
	public bool activationallowed = false;
	public bool isasync = false;
		
	public float howdone = 0.0f;
	
	/// <summary>
	/// Each tween*Value field holds the latest value from the iTween tween of the same name,
	/// written by the matching public setter below. It stays 0 until that tween first runs.
	/// </summary>
	private float tweenBoxValue;
	private float tweenLightValue;
	private float tweenLogoValue;
	private float tweenButtonEnterValue;
	private float tweenButtonHowValue;
	private float tweenButtonBoxValue;
	private float tweenButtonRaidersValue;
	
	private float tweenFT1Value;
	private float tweenFT2Value;
	private float tweenFT3Value;
	private float tweenFT4Value;
	private float tweenFT5Value;
	private float tweenFT6Value;
	private float tweenFT7Value;
	private float tweenFT8Value;
	private float tweenFT9Value;
	private float tweenFT10Value;
	
	/// <summary>
	/// Besides scaling their buttons, the box, raiders and ip scale values also set the alpha of
	/// their panel backgrounds and slide their info panels.
	/// </summary>
	private float tweenEnterScaleValue;
	private float tweenHowScaleValue;
	private float tweenBoxScaleValue;
	private float tweenRaidersScaleValue;
	private float tweenIpScaleValue;
	
	private float tweenLeftValue;
	private float tweenBoxInfoValue;
	private float tweenRaidersInfoValue;
	private float tweenIpInfoValue;
	
	/// <summary>
	/// Exit animation values; startGameSequence starts all six of these tweens together.
	/// </summary>
	private float tweenErwinValue;
	private float tweenLidValue;
	private float tweenButtonDrop1Value;
	private float tweenButtonDrop2Value;
	private float tweenButtonDrop3Value;
	private float tweenButtonDrop4Value;
	
	
	/// <summary>
	/// Both the tweens and fadeTime advance with scaled time, so a timeScale of 0 would freeze the
	/// whole menu.
	/// </summary>
	void Start() {
		Time.timeScale = 1;
		resetMenuValues();
	}
	
	/// <summary>
	/// Returns the fade, loading and tween-start state to their initial values. It also clears
	/// globals.thisIsTheBox, so loadLevel takes the LQ path unless something sets that flag again.
	/// </summary>
	private void resetMenuValues() {
		fadeTime = 0;
		fadeLength = 1;
		menuStartTime = 0;
		fadeAlpha = 0;
		loading = false;
		
		tweenStarted = false;
		exitStarted = false;
		
		globals.thisIsTheBox = false;
	}
	
	/// <summary>
	/// Starts an iTween ValueTo that sweeps a float from 0 to 1, or from 1 to 0 when up is false,
	/// over tweenTime seconds after tweenDelay, with quadratic ease in and out. iTween hands each
	/// value to the method named tweenName on this GameObject, so that name must match one of the
	/// public setters.
	/// </summary>
	private void tweenomatic(string tweenName, float tweenTime, float tweenDelay, bool shouldRepeat, bool up) {
		
		// iTween does not read this table. It travels as oncompleteparams and comes back to
		// tweenComplete, which needs it to restart the tween.
		Hashtable tweenValTable =  new Hashtable();
		tweenValTable.Add("name", tweenName);
		tweenValTable.Add("time", tweenTime);
		tweenValTable.Add("repeat", shouldRepeat);
		tweenValTable.Add("up", up);
		float from = 0;
		float to = 1;
		if (!up) {
			from = 1;
			to = 0;
		}
	
		Hashtable tweenTable =  new Hashtable();
		tweenTable.Add("name", tweenName);
		tweenTable.Add("from", from);
		tweenTable.Add("to", to);
		tweenTable.Add("time", tweenTime);
		tweenTable.Add("delay", tweenDelay);
		// onupdate reuses the tween name, which is why every tween needs a public float setter
		// with exactly that name.
		tweenTable.Add("onupdate", tweenName);
		tweenTable.Add("easetype", "easeInOutQuad");
		tweenTable.Add("oncomplete", "tweenComplete");
		tweenTable.Add("oncompleteparams", tweenValTable);
		iTween.ValueTo(this.gameObject, tweenTable);
	}
	
	/// <summary>
	/// Receives the table built in tweenomatic and flips its direction, so a repeating tween
	/// ping-pongs. For example, tweenButtonHow (1.2 s, up) runs 0→1 after its 2 s delay, then 1→0,
	/// then 0→1 again, each later leg with no delay.
	/// </summary>
	void tweenComplete(object valTable) {
		Hashtable hash = (Hashtable)valTable; 
		string tweenName = (string)hash["name"];
		float tweenTime = (float)hash["time"];
		bool shouldRepeat = (bool)hash["repeat"];
		bool up = !(bool)hash["up"];
		
		// tweenLeft also completes after a button slides the panel back out; that sets the flag
		// again, but it is already true by then.
		if (tweenName == "tweenLeft") {
			buttonsEnabled = true;
		}
		
		if (shouldRepeat) {
			tweenomatic(tweenName, tweenTime, 0, shouldRepeat, up);
		}
		
		// Closing the lid is the last step of the exit sequence, so its completion triggers the
		// scene load. startGame ignores any repeat calls.
		if (tweenName == "tweenLid") {
			startGame();
		}
	}

	/// <summary>
	/// Scale from art units to screen pixels, based on height alone. With Screen.height 768 and
	/// artH 1536 the ratio is 0.5. Screen.height is an int, but dividing by the float artH keeps
	/// the fraction.
	/// </summary>
	private float getArtRatio() {
		return (Screen.height / artH);
	}
	
	/// <summary>
	/// Draws img at its native size in art units, centred on offset, with everything multiplied by
	/// the art ratio. Example: a 200x100 image at (1024,768) with ratio 0.5 becomes Rect(462, 359,
	/// 100, 50). The result is relative to the current GUI group and uses the current GUI.matrix
	/// and GUI.color.
	/// </summary>
	private void placeImageAtCenter(Texture2D img, Vector2 offset) {
		float ratio = getArtRatio();
		GUI.DrawTexture(new Rect(
			(offset.x - img.width/2) * ratio,
			(offset.y - img.height/2) * ratio,
			img.width * ratio,
			img.height * ratio),img);
	}
	
	/// <summary>
	/// Aligns the matching corner of img with a corner of the 2048x1536 art area, then scales by
	/// the ratio. For example, NE puts the image's top-right corner at x = artW, y = 0.
	/// </summary>
	private void placeImageAtCorner(Texture2D img, int alignment) {
		float ratio = getArtRatio();
		float topLeftX = 0;
		float topLeftY = 0;
		if (alignment == NW) {
			topLeftX = 0;
			topLeftY = 0;
		} else if (alignment == NE) {
			topLeftX = (artW - img.width) * ratio;
			topLeftY = 0;
		} else if (alignment == SW) {
			topLeftX = 0;
			topLeftY = (artH - img.height) * ratio;
		} else { //SE
			topLeftX = (artW - img.width) * ratio;
			topLeftY = (artH - img.height) * ratio;
		}
		GUI.DrawTexture(new Rect(
			topLeftX,
			topLeftY,
			img.width * ratio,
			img.height * ratio),img);
	}
	
	void Update() {
		// fadeTime only grows. With menuStartTime 0 and fadeLength 1, fadeTime 0.25 gives alpha
		// 0.75, and from 1 second on the alpha stays 0.
		fadeTime += Time.deltaTime;
		if (fadeTime <= menuStartTime) {
			fadeAlpha = 1;
		} else if (fadeTime > menuStartTime && fadeTime <= (menuStartTime + fadeLength)) {
			fadeAlpha = 1 - ((fadeTime - menuStartTime) / fadeLength);
		} else {
			fadeAlpha = 0;
		}
		
		// Maps a 0..1 tween value onto 0.96..1.0. For example, 0.5 gives 0.98, exactly
		// midButtonScale.
		scaleEnter = tweenEnterScaleValue * (maxButtonScale - minButtonScale) + minButtonScale;
		scaleHow = tweenHowScaleValue * (maxButtonScale - minButtonScale) + minButtonScale;
		scaleBox = tweenBoxScaleValue * (maxButtonScale - minButtonScale) + minButtonScale;
		scaleRaiders = tweenRaidersScaleValue * (maxButtonScale - minButtonScale) + minButtonScale;
		
		// Linear interpolation from Out (value 0) to In (value 1). With tweenLeftValue 0.5 the
		// background lands at (206, 1277.5).
		leftBGPos = new Vector2((leftBGPosIn.x - leftBGPosOut.x) * tweenLeftValue + leftBGPosOut.x, (leftBGPosIn.y - leftBGPosOut.y) * tweenLeftValue + leftBGPosOut.y);
		demoInfoPos = new Vector2((leftInfoPosIn.x - leftInfoPosOut.x) * tweenLeftValue + leftInfoPosOut.x, (leftInfoPosIn.y - leftInfoPosOut.y) * tweenLeftValue + leftInfoPosOut.y);
		ksInfoPos = new Vector2((leftInfoPosIn.x - leftInfoPosOut.x) * tweenLeftValue + leftInfoPosOut.x, (leftInfoPosIn.y - leftInfoPosOut.y) * tweenLeftValue + leftInfoPosOut.y);
		// The box, raiders and ip info panels slide with their button scale values instead of
		// tweenLeftValue, so opening one of those buttons brings its own panel in.
		boxInfoPos = new Vector2((leftInfoPosIn.x - leftInfoPosOut.x) * tweenBoxScaleValue + leftInfoPosOut.x, (leftInfoPosIn.y - leftInfoPosOut.y) * tweenBoxScaleValue + leftInfoPosOut.y);
		raidersInfoPos = new Vector2((leftInfoPosIn.x - leftInfoPosOut.x) * tweenRaidersScaleValue + leftInfoPosOut.x, (leftInfoPosIn.y - leftInfoPosOut.y) * tweenRaidersScaleValue + leftInfoPosOut.y);
		ipInfoPos = new Vector2((leftInfoPosIn.x - leftInfoPosOut.x) * tweenIpScaleValue + leftInfoPosOut.x, (leftInfoPosIn.y - leftInfoPosOut.y) * tweenIpScaleValue + leftInfoPosOut.y);
		// At tweenErwinValue 0 the sprite is at erwinPosOut (1595,275), and at 1 it is at
		// erwinPosIn (1495,205). The lid follows tweenLidValue between its own pair in the same
		// way.
		erwinPos = new Vector2((erwinPosIn.x - erwinPosOut.x) * tweenErwinValue + erwinPosOut.x, (erwinPosIn.y - erwinPosOut.y) * tweenErwinValue + erwinPosOut.y);
		lidPos = new Vector2((lidPosIn.x - lidPosOut.x) * tweenLidValue + lidPosOut.x, (lidPosIn.y - lidPosOut.y) * tweenLidValue + lidPosOut.y);
		
		{
			// async is null until loadLevel assigns it, so until then the public copies keep their
			// defaults.
			if (async!=null)
			{
				done = async.isDone;
				activationallowed = async.allowSceneActivation;
				howdone = async.progress;
			}
		}
	}
	
	/// <summary>
	/// iTween onupdate callback for the tween named tweenBox; it stores the current value for
	/// Update and OnGUI. Every setter below follows the same pattern, so renaming one breaks its
	/// tween unless the string passed to tweenomatic changes too.
	/// </summary>
	public void tweenBox(float val) {
		tweenBoxValue = val;
	}
	
	public void tweenLight(float val) {
		tweenLightValue = val;
	}
	
	public void tweenLogo(float val) {
		tweenLogoValue = val;
	}
	
	public void tweenButtonEnter(float val) {
		tweenButtonEnterValue = val;
	}
	public void tweenButtonHow(float val) {
		tweenButtonHowValue = val;
	}
	public void tweenButtonBox(float val) {
		tweenButtonBoxValue = val;
	}
	public void tweenButtonRaiders(float val) {
		tweenButtonRaidersValue = val;
	}
	
	/// <summary>
	/// Bobbing offsets for the floaty sprites. Their tweens repeat, so these values keep swinging
	/// between 0 and 1.
	/// </summary>
	public void tweenFT1(float val) {
		tweenFT1Value = val;
	}
	public void tweenFT2(float val) {
		tweenFT2Value = val;
	}
	public void tweenFT3(float val) {
		tweenFT3Value = val;
	}
	public void tweenFT4(float val) {
		tweenFT4Value = val;
	}
	public void tweenFT5(float val) {
		tweenFT5Value = val;
	}
	public void tweenFT6(float val) {
		tweenFT6Value = val;
	}
	public void tweenFT7(float val) {
		tweenFT7Value = val;
	}
	public void tweenFT8(float val) {
		tweenFT8Value = val;
	}
	public void tweenFT9(float val) {
		tweenFT9Value = val;
	}
	public void tweenFT10(float val) {
		tweenFT10Value = val;
	}
	
	/// <summary>
	/// Button scale callbacks. Update converts these values into the scale* fields and into the
	/// positions of the info panels.
	/// </summary>
	public void tweenEnterScale(float val) {
		tweenEnterScaleValue = val;
	}
	public void tweenHowScale(float val) {
		tweenHowScaleValue = val;
	}
	public void tweenBoxScale(float val) {
		tweenBoxScaleValue = val;
	}
	public void tweenRaidersScale(float val) {
		tweenRaidersScaleValue = val;
	}
	public void tweenIpScale(float val) {
		tweenIpScaleValue = val;
	}
	
	/// <summary>
	/// tweenLeft drives the left demo panel's slide and fade, and its completion enables the
	/// buttons.
	/// </summary>
	public void tweenLeft(float val) {
		tweenLeftValue = val;
	}
	public void tweenBoxInfo(float val) {
		tweenBoxInfoValue = val;
	}
	public void tweenRaidersInfo(float val) {
		tweenRaidersInfoValue = val;
	}
	public void tweenIpInfo(float val) {
		tweenIpInfoValue = val;
	}
	
	/// <summary>
	/// Exit sequence callbacks. The completion of tweenLid is what starts the scene load.
	/// </summary>
	public void tweenErwin(float val) {
		tweenErwinValue = val;
	}
	public void tweenLid(float val) {
		tweenLidValue = val;
	}
	public void tweenButtonDrop1(float val) {
		tweenButtonDrop1Value = val;
	}
	public void tweenButtonDrop2(float val) {
		tweenButtonDrop2Value = val;
	}
	public void tweenButtonDrop3(float val) {
		tweenButtonDrop3Value = val;
	}
	public void tweenButtonDrop4(float val) {
		tweenButtonDrop4Value = val;
	}
	
	/// <summary>
	/// Unity calls this for several GUI events per frame (layout, input, repaint), so everything
	/// here can run more than once per frame. Drawing order is back to front.
	/// </summary>
	void OnGUI() {
		// Disables every control drawn after this point while the scene loads.
		if (loading) GUI.enabled = false;
		
		float ratio = getArtRatio();
		
		/*****BG COLOR*****/
		Vector2 aniPivot = new Vector2(Screen.width/2, Screen.height/2);
		// ScaleAroundPivot multiplies into GUI.matrix, so the black backdrop is drawn at 2x around
		// the screen centre. The matrix must be reset right after, or all later drawing would be
		// scaled too.
		GUIUtility.ScaleAroundPivot(new Vector2(2,2),aniPivot);
		placeImageAtCenter(black, screenCenter);
		GUI.matrix = Matrix4x4.identity;

		// These layers are drawn in screen pixels outside the art group, so they also cover the
		// side margins on wide screens.
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),bg,ScaleMode.ScaleAndCrop);
		GUI.color = new Color(1,1,1,0.5f);
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),spotlight,ScaleMode.ScaleAndCrop);
		GUI.color = new Color(1,1,1,0.8f);
		GUI.DrawTexture(new Rect(Screen.width/2 - Screen.width * 0.75f,Screen.height/2 - Screen.height * 0.75f,Screen.width * 2,Screen.height * 2),spotlight,ScaleMode.ScaleAndCrop);
		GUI.color = new Color(1,1,1,1);
		
		// Clip area for the art: the layout scaled to screen height and centred horizontally. For
		// example, a 1920x1080 screen gives ratio 0.703125 and a 1440-wide group starting at x =
		// 240. All art-space drawing up to EndGroup is relative to that origin.
		GUI.BeginGroup(new Rect(Screen.width/2 - (artW * ratio) / 2,0,artW*ratio,artH*ratio));
		
		// Intro tweens start on the first OnGUI call only. The box fades in over 1 s, the light
		// and logo start after 2 s, and tweenLeft slides the panel in at 3.5 s. The four buttons
		// pulse with different periods and start directions. The floaty sprites get random periods
		// and delays so they bob out of step.
		if (!tweenStarted) {
			tweenomatic("tweenBox", 1, 0, false, true);
			tweenomatic("tweenLight", 1, 2, false, true);
			tweenomatic("tweenButtonEnter", 0.75f, 2, true, false);
			tweenomatic("tweenButtonHow", 1.2f, 2, true, true);
			tweenomatic("tweenButtonBox", 2.1f, 2, true, false);
			tweenomatic("tweenButtonRaiders", 0.85f, 2, true, true);
			tweenomatic("tweenLogo", 2, 2, false, true);
			tweenomatic("tweenLeft", 0.5f, 3.5f, false, true);
			tweenomatic("tweenFT1", Random.Range(0.4f, 2.0f), Random.Range(0.4f, 2f), true, true );
			tweenomatic("tweenFT2", Random.Range(0.4f, 2.0f), Random.Range(0.4f, 2f), true, true );
			tweenomatic("tweenFT3", Random.Range(0.4f, 2.0f), Random.Range(0.4f, 2f), true, true );
			tweenomatic("tweenFT4", Random.Range(0.4f, 2.0f), Random.Range(0.4f, 2f), true, true );
			tweenomatic("tweenFT5", Random.Range(0.4f, 2.0f), Random.Range(0.4f, 2f), true, true );
			tweenomatic("tweenFT6", Random.Range(0.4f, 2.0f), Random.Range(0.4f, 2f), true, true );
			tweenomatic("tweenFT7", Random.Range(0.4f, 2.0f), Random.Range(0.4f, 2f), true, true );
			tweenomatic("tweenFT8", Random.Range(0.4f, 2.0f), Random.Range(0.4f, 2f), true, true );
			tweenomatic("tweenFT9", Random.Range(1.4f, 3.0f), Random.Range(0.4f, 2f), true, true );
			tweenomatic("tweenFT10", Random.Range(1.4f, 3.0f), Random.Range(0.4f, 2f), true, true );
			tweenStarted = true;
		}
		
		// Panel backgrounds cross-fade in place; each one's alpha comes from the tween that also
		// slides its info panel.
		GUI.color = new Color(1,1,1,tweenLeftValue);
		placeImageAtCenter(demoBackground, leftBGPosIn);
		GUI.color = new Color(1,1,1,tweenBoxScaleValue);
		placeImageAtCenter(aboutBackground, leftBGPosIn);
		GUI.color = new Color(1,1,1,tweenRaidersScaleValue);
		placeImageAtCenter(raidersBackground, leftBGPosIn);
		GUI.color = new Color(1,1,1,tweenIpScaleValue);
		placeImageAtCenter(ipBackground, leftBGPosIn);
		
		GUI.color = new Color(1,1,1,1);
			// Info panels use the positions computed in Update. At value 0 they sit at y = -500,
			// above the art area.
			placeImageAtCenter(aboutInfo, boxInfoPos);
			placeImageAtCenter(raidersInfo, raidersInfoPos);
			placeImageAtCenter(ipInfo, ipInfoPos);
		
			// While the ip panel is open, fully transparent buttons lie over the link areas in its
			// art, and each opens an external page through Application.OpenURL.
			if (ipPressed) {
				GUI.color = new Color(1,1,1,0);
				if (GUI.Button(new Rect(linkWeb.x * ratio, linkWeb.y * ratio, 320 * ratio, 70 * ratio), black)) {
					Application.OpenURL("http://www.examplestudio.example");
				}
				if (GUI.Button(new Rect(linkTwitter.x * ratio, linkTwitter.y * ratio, 320 * ratio, 70 * ratio), black)) {
					Application.OpenURL("http://twitter.com/examplestudio");
				}
				if (GUI.Button(new Rect(linkFacebook.x * ratio, linkFacebook.y * ratio, 320 * ratio, 70 * ratio), black)) {
					Application.OpenURL("http://facebook.com/examplestudio");
				}
				if (GUI.Button(new Rect(linkTeaser.x * ratio, linkTeaser.y * ratio, 740 * ratio, 180 * ratio), black)) {
					Application.OpenURL("http://www.examplestudio.example/trailer");
				}
				
				GUI.color = new Color(1,1,1,1);
			}
		
		placeImageAtCorner(sc, SW);
		
		// Drawn before the box, figure and lid so that they appear behind them. Sprites 9 and 10
		// bob by up to 25 and 20 art units.
		placeImageAtCenter(floatyTop9, new Vector2(fTop9Pos.x, fTop9Pos.y + tweenFT9Value * 25));
		placeImageAtCenter(floatyTop10, new Vector2(fTop10Pos.x, fTop10Pos.y + tweenFT10Value * 20));
		
		// erwinLocal stays 0 during the first half of the lid tween and rises toward 0.99 in the
		// second half. For example, lid value 0.75 gives 0.5, which shifts the figure 5 art units
		// left and narrows the front beam to half width. The 0.99 cap keeps that beam's x scale at
		// 0.01 or more.
		float erwinLocal = 2 * (tweenLidValue - 0.5f);
		if (erwinLocal < 0) erwinLocal = 0;
		if (erwinLocal > 0.99f) erwinLocal = 0.99f;
		placeImageAtCenter(boxLight, erwinPosIn);
		GUI.color = new Color(1,1,1,tweenErwinValue);
		placeImageAtCenter(erwin, new Vector2(erwinPos.x - erwinLocal * 10, erwinPos.y));
		GUI.color = new Color(1,1,1,1);
		
		placeImageAtCenter(lid, lidPos);
		
		// Title tinted black, with its alpha following the box fade-in.
		GUI.color = new Color(0,0,0,tweenBoxValue);
		placeImageAtCorner(title, NE);
		// The back beam's alpha is the light value minus the figure's, so the beam dims as the
		// figure fades in.
		GUI.color = new Color(1,1,1,tweenLightValue - tweenErwinValue);
		placeImageAtCenter(beamBack, beamPos);
		GUI.color = new Color(1,1,1,tweenLightValue);
		// Each scale multiplies into GUI.matrix, so the matrix is reset before the next sprite.
		// Sprites 1 to 3 are drawn at 0.4, 0.5 and 0.6 size around points near their own centres.
		GUIUtility.ScaleAroundPivot(new Vector2(0.4f, 0.4f), new Vector2(ratio * fTop1Pos.x, ratio * fTop1Pos.y + tweenFT1Value * 4));
		placeImageAtCenter(floatyTop1, new Vector2(fTop1Pos.x, fTop1Pos.y + tweenFT1Value * 4));
		
		GUI.matrix = Matrix4x4.identity;
		GUIUtility.ScaleAroundPivot(new Vector2(0.5f, 0.5f), new Vector2(ratio * fTop2Pos.x, ratio * fTop2Pos.y + tweenFT2Value * 6));
		placeImageAtCenter(floatyTop2, new Vector2(fTop2Pos.x, fTop2Pos.y + tweenFT2Value * 6));
		
		GUI.matrix = Matrix4x4.identity;
		GUIUtility.ScaleAroundPivot(new Vector2(0.6f, 0.6f), new Vector2(ratio * fTop3Pos.x, ratio * fTop3Pos.y + tweenFT3Value * 8));
		placeImageAtCenter(floatyTop3, new Vector2(fTop3Pos.x, fTop3Pos.y + tweenFT3Value * 8));
		
		GUI.matrix = Matrix4x4.identity;
		// Sprites 4 to 7 are drawn at full size with the identity matrix.
		placeImageAtCenter(floatyTop4, new Vector2(fTop4Pos.x, fTop4Pos.y + tweenFT4Value * 10));
		placeImageAtCenter(floatyTop5, new Vector2(fTop5Pos.x, fTop5Pos.y + tweenFT5Value * 12));
		placeImageAtCenter(floatyTop6, new Vector2(fTop6Pos.x, fTop6Pos.y + tweenFT6Value * 14));
		placeImageAtCenter(floatyTop7, new Vector2(fTop7Pos.x, fTop7Pos.y + tweenFT7Value * 16));
		
		// A negative x scale mirrors sprite 8 horizontally at 0.8 size. The matrix is reset right
		// after it.
		GUIUtility.ScaleAroundPivot(new Vector2(-0.8f, 0.8f), new Vector2(ratio * fTop8Pos.x, ratio * fTop8Pos.y + tweenFT8Value * 18));
		placeImageAtCenter(floatyTop8, new Vector2(fTop8Pos.x, fTop8Pos.y + tweenFT8Value * 18));
		GUI.matrix = Matrix4x4.identity;

		// Enter art drawn here, under the front beam, while its scale is at most 0.98. Once the
		// exit sequence starts, tweenButtonDrop4 moves it down by up to 1500 art units and rotates
		// it by up to 40 degrees.
		if (scaleEnter <= midButtonScale) {
			GUIUtility.ScaleAroundPivot(new Vector2(scaleEnter,scaleEnter), new Vector2(ratio * buttonScalePivot.x, ratio * buttonScalePivot.y));
			float local_y = bEnterPos.y + tweenButtonEnterValue * 8 + tweenButtonDrop4Value * 1500;
			GUIUtility.RotateAroundPivot(tweenButtonDrop4Value * 40, new Vector2(ratio * buttonScalePivot.x, ratio * local_y));
			placeImageAtCenter(b_EnterOn, new Vector2(bEnterPos.x, local_y));
				GUI.matrix = Matrix4x4.identity;
		}
			
			GUI.color = new Color(1,1,1,tweenLightValue);
			// The front beam's x scale shrinks by erwinLocal around a pivot 100 art units left of
			// its centre, so it narrows as the lid closes.
			GUIUtility.ScaleAroundPivot(new Vector2(1 - erwinLocal,1), new Vector2(ratio * (beamPos.x - 100), ratio * (beamPos.y)));
			placeImageAtCenter(beamFront, beamPos);
				GUI.matrix = Matrix4x4.identity;
			GUI.color = new Color(1,1,1,tweenLightValue - tweenErwinValue);
	
			// Above 0.98 the Enter art is drawn over the beam instead, so the button comes in
			// front as it grows.
			if (scaleEnter > midButtonScale) {
				GUIUtility.ScaleAroundPivot(new Vector2(scaleEnter,scaleEnter), new Vector2(ratio * buttonScalePivot.x, ratio * buttonScalePivot.y));
				
				placeImageAtCenter(b_EnterOn, new Vector2(bEnterPos.x, bEnterPos.y + tweenButtonEnterValue * 8));
					GUI.matrix = Matrix4x4.identity;
			}
		
		// RepeatButton reports true on each GUI event while the button is held, so a block can run
		// several times during one press. Each block sets zone or jump targets in globals, marks
		// raidersPressed and starts the exit sequence. The load itself begins when tweenLid
		// completes.
		if (GUI.RepeatButton(new Rect(1280 * ratio,1000 * ratio - 30,200,20), "Entering the Zoo (Tutorial)")) {
			raidersPressed = true;
			globals.lastZone = "NEW";
			globals.currentZone = "NEW";
			globals.nextZone = "TUT1";
			globals.debugAlwaysGenerateLevel = true;
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(1275 * ratio,1000 * ratio,200,20), "Meet the Quarks")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "BOTTOMLAND";
			globals.debugJumpToLevel = "QPOND";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(1285 * ratio,1000 * ratio + 30,200,20), "Meet the Gluons")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTG3";
			globals.debugJumpToLevel = "GLU1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(1270 * ratio,1000 * ratio  + 60,200,20), "Meet the Leptons")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTL3";
			globals.debugJumpToLevel = "LEP1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(1280 * ratio,1000 * ratio + 90,200,20), "Meet the Bosons")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTB3";
			globals.debugJumpToLevel = "BOS1";
			startGameSequence();
		}
		
		// Positions here are raw pixels, not scaled by ratio. Because they are inside the group,
		// they are measured from the group's left edge.
		if (GUI.RepeatButton(new Rect(10,10,200,20), "New with full conversations")) {
			raidersPressed = true;
			globals.lastZone = "NEW";
			globals.currentZone = "NEW";
			globals.nextZone = "TUT1";
			globals.debugAlwaysGenerateLevel = true;
			startGameSequence();
		}
		// The only one of these buttons that sets enterPressed and turns debugAlwaysGenerateLevel
		// off. It leaves the zone globals as they are.
		if (GUI.RepeatButton(new Rect(220,10,200,20), "Continue Last Game from save")) {
			enterPressed = true;
			globals.debugAlwaysGenerateLevel = false;
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(430,10,200,20), "Short convos / Small Levels")) {
			raidersPressed = true;
			globals.lastZone = "NEW";
			globals.currentZone = "NEW";
			globals.nextZone = "TUT1";
			globals.debugAlwaysGenerateLevel = true;
			startGameSequence();
		}
		// Each jump button names the level to load (debugJumpToLevel) and the one treated as
		// previous (debugJumpLastLevel). Most follow a chain; for example, FRONT GATE goes from
		// NEW to TUT1 and UP PUZ from TUT1 to TUTUP.
		if (GUI.RepeatButton(new Rect(10,70,100,20), "FRONT GATE")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "NEW";
			globals.debugJumpToLevel = "TUT1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,100,100,20), "UP PUZ")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "TUT1";
			globals.debugJumpToLevel = "TUTUP";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,130,100,20), "UP LAND")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "TUTUP";
			globals.debugJumpToLevel = "UPLAND";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,160,100,20), "DOWN TUT")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "UPLAND";
			globals.debugJumpToLevel = "TUT2";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,190,100,20), "DOWN PUZ")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "TUT2";
			globals.debugJumpToLevel = "TUTDOWN";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,220,100,20), "DOWN LAND")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "TUTDOWN";
			globals.debugJumpToLevel = "DOWNLAND";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,250,100,20), "TOP TUT")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "DOWNLAND";
			globals.debugJumpToLevel = "TUT3";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,280,100,20), "TOP PUZ")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "TUT3";
			globals.debugJumpToLevel = "TUTTOP";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,310,100,20), "TOP LAND")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "TUTTOP";
			globals.debugJumpToLevel = "TOPLAND";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,340,100,20), "BOT TUT")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "TOPLAND";
			globals.debugJumpToLevel = "TUT4";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,370,100,20), "BOT PUZ")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "TUT4";
			globals.debugJumpToLevel = "TUTBOTTOM";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,400,100,20), "BOT LAND")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "TUTBOTTOM";
			globals.debugJumpToLevel = "BOTTOMLAND";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,430,100,20), "QUARK POND")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "TUT5";
			globals.debugJumpToLevel = "QPOND";
			startGameSequence();
		}
		
		if (GUI.RepeatButton(new Rect(10,460,100,20), "ZTQ1")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "QPOND";
			globals.debugJumpToLevel = "ZTQ1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(10,500,100,20), "ZOO")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTQ1";
			globals.debugJumpToLevel = "ZOO";
			startGameSequence();
		}
		
		if (GUI.RepeatButton(new Rect(120,70,100,20), "ZTG1")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZOO";
			globals.debugJumpToLevel = "ZTG1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(120,100,100,20), "ZTG2")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTG1";
			globals.debugJumpToLevel = "ZTG2";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(120,130,100,20), "ZTG3")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTG2";
			globals.debugJumpToLevel = "ZTG3";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(120,160,100,20), "GLU1")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTG3";
			globals.debugJumpToLevel = "GLU1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(120,190,100,20), "GLU2")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "GLU1";
			globals.debugJumpToLevel = "GLU2";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(120,220,100,20), "GLU3")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "GLU2";
			globals.debugJumpToLevel = "GLU3";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(120,250,100,20), "GLU4")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "GLU3";
			globals.debugJumpToLevel = "GLU4";
			startGameSequence();
		}
		
		// These set the same globals as the GLU1 to GLU4 buttons above; only their labels and
		// positions differ.
		if (GUI.RepeatButton(new Rect(140,330,100,20), "GLU1_R/000")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTG3";
			globals.debugJumpToLevel = "GLU1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(140,360,100,20), "GLU2_D/000")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "GLU1";
			globals.debugJumpToLevel = "GLU2";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(140,390,100,20), "GLU3_L/000")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "GLU2";
			globals.debugJumpToLevel = "GLU3";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(140,420,100,20), "GLU4_U/000")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "GLU3";
			globals.debugJumpToLevel = "GLU4";
			startGameSequence();
		}
		
		if (GUI.RepeatButton(new Rect(230,70,100,20), "ZTL1")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZOO";
			globals.debugJumpToLevel = "ZTL1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(230,100,100,20), "ZTL2")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTL1";
			globals.debugJumpToLevel = "ZTL2";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(230,130,100,20), "ZTL3")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTL2";
			globals.debugJumpToLevel = "ZTL3";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(230,160,100,20), "LEP1")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTL3";
			globals.debugJumpToLevel = "LEP1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(230,190,100,20), "LEP2")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "LEP1";
			globals.debugJumpToLevel = "LEP2";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(230,220,100,20), "LEP3")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "LEP2";
			globals.debugJumpToLevel = "LEP3";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(230,250,100,20), "LEP4")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "LEP3";
			globals.debugJumpToLevel = "LEP4";
			startGameSequence();
		}
		
		// Same jumps as the LEP1 and LEP3 buttons above, under different labels.
		if (GUI.RepeatButton(new Rect(250,330,100,20), "LEP1_L/000")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTL3";
			globals.debugJumpToLevel = "LEP1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(250,360,100,20), "LEP3_R/000")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "LEP2";
			globals.debugJumpToLevel = "LEP3";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(340,70,100,20), "ZTB1")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZOO";
			globals.debugJumpToLevel = "ZTB1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(340,100,100,20), "ZTB2")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTB1";
			globals.debugJumpToLevel = "ZTB2";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(340,130,100,20), "ZTB3")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTB2";
			globals.debugJumpToLevel = "ZTB3";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(340,160,100,20), "BOS1")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTB3";
			globals.debugJumpToLevel = "BOS1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(340,190,100,20), "BOS2")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "BOS1";
			globals.debugJumpToLevel = "BOS2";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(340,220,100,20), "BOS3")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "BOS2";
			globals.debugJumpToLevel = "BOS3";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(340,250,100,20), "BOS4")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "BOS3";
			globals.debugJumpToLevel = "BOS4";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(340,280,100,20), "BOS5")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "BOS4";
			globals.debugJumpToLevel = "BOS5";
			startGameSequence();
		}
		
		// Same jumps as BOS1 to BOS4 above, under different labels.
		if (GUI.RepeatButton(new Rect(360,330,100,20), "BOS1_R/000")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZTB3";
			globals.debugJumpToLevel = "BOS1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(360,360,100,20), "BOS2_U/000")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "BOS1";
			globals.debugJumpToLevel = "BOS2";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(360,390,100,20), "BOS3_R/000")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "BOS2";
			globals.debugJumpToLevel = "BOS3";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(360,420,100,20), "BOS4_D/000")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "BOS3";
			globals.debugJumpToLevel = "BOS4";
			startGameSequence();
		}
		
		// This column branches from ZOO, like the ZTG, ZTL and ZTB columns.
		if (GUI.RepeatButton(new Rect(450,100,100,20), "NUC1")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "ZOO";
			globals.debugJumpToLevel = "NUC1";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(450,130,100,20), "NUC2")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "NUC1";
			globals.debugJumpToLevel = "NUC2";
			startGameSequence();
		}
		if (GUI.RepeatButton(new Rect(450,160,100,20), "NUC3")) {
			raidersPressed = true;
			globals.debugAlwaysGenerateLevel = true;
			globals.debugJumpLastLevel = "NUC2";
			globals.debugJumpToLevel = "NUC3";
			startGameSequence();
		}
		
		// Colour with alpha 0 makes the next buttons invisible hit areas over the art drawn
		// earlier.
		GUI.color = new Color(0,0,0,0);
		// Present only after the intro has finished and before Enter has been clicked.
		if (buttonsEnabled && !enterPressed && !howPressed) {
			// Click on release: while held, RepeatButton returns true and only sets enterHover. On
			// the first Repaint event where it is no longer held, the click is handled once. The
			// hit area is the middle band of the Enter art, from a third of its height above
			// centre and 66% of its height tall.
			if (GUI.RepeatButton(new Rect((bEnterPos.x - b_EnterOn.width/2) * ratio, (bEnterPos.y - b_EnterOn.height/3) * ratio, b_EnterOn.width * ratio, b_EnterOn.height * ratio * 0.66f), black)) {
				if (!enterPressed && !enterHover) {
					enterHover = true;
				}
			} else if (Event.current.type == EventType.Repaint && enterHover && !enterPressed) {
				globals.lastZone = "NEW";
				globals.currentZone = "NEW";
				globals.nextZone = "TUT1";
				globals.debugAlwaysGenerateLevel = true;
				// Enter starts a new game at TUT1, grows its button and starts the exit sequence.
				// It then closes whichever panel it finds open: box, raiders or ip, or the default
				// left panel.
				tweenomatic("tweenEnterScale", 0.5f, 0, false, true);
				enterPressed = true;
				enterHover = false;
				startGameSequence();
				if (boxPressed) {
					boxPressed = false;
					boxHover = false;
					tweenomatic("tweenBoxScale", 0.5f, 0, false, false);
				} else if (raidersPressed) {
					raidersPressed = false;
					raidersHover = false;
					tweenomatic("tweenRaidersScale", 0.5f, 0, false, false);
				} else if (ipPressed) {
					ipPressed = false;
					ipHover = false;
					tweenomatic("tweenIpScale", 0.5f, 0, false, false);
				} else {
					tweenomatic("tweenLeft", 0.5f, 0, false, false);
				}
			}
				
			// Same release pattern as Enter. Holding the button while its panel is already open
			// clears the hover instead of arming a new click.
			if (GUI.RepeatButton(new Rect((bRaidersPos.x - b_RaidersOn.width/2) * ratio, (bRaidersPos.y - b_RaidersOn.height/3) * ratio, b_RaidersOn.width * ratio, b_RaidersOn.height * ratio * 0.66f), black)) {
				if (raidersPressed) {
					if (raidersHover) {
						raidersHover = false;
					}
				} else if (!raidersHover) {
					raidersHover = true;
				}
			} else if (Event.current.type == EventType.Repaint && raidersHover && !raidersPressed) {
				// Opens the raiders panel and starts the exit sequence through startLQSequence. It
				// closes the box or ip panel, or the left panel if neither was open.
				tweenomatic("tweenRaidersScale", 0.5f, 0, false, true);
				raidersPressed = true;
				raidersHover = false;
				startLQSequence();
				if (boxPressed) {
					boxPressed = false;
					boxHover = false;
					tweenomatic("tweenBoxScale", 0.5f, 0, false, false);
				} else if (ipPressed) {
					ipPressed = false;
					ipHover = false;
					tweenomatic("tweenIpScale", 0.5f, 0, false, false);
				} else {
					tweenomatic("tweenLeft", 0.5f, 0, false, false);
				}
			}
			
			// Hit area matches the logo that placeImageAtCorner draws at the SE corner just below.
			if (GUI.RepeatButton(new Rect((2048 - b_IpLogo.width) * ratio, (1536 - b_IpLogo.height) * ratio, b_IpLogo.width * ratio, b_IpLogo.height * ratio), black)) {
				if (ipPressed) {
					if (ipHover) {
						ipHover = false;
					}
				} else if (!ipHover) {
					ipHover = true;
				}
			} else if (Event.current.type == EventType.Repaint && ipHover && !ipPressed) {
				// The ip logo only switches panels: it opens the ip info with its links and does
				// not start the exit sequence.
				tweenomatic("tweenIpScale", 0.5f, 0, false, true);
				ipPressed = true;
				ipHover = false;
				if (boxPressed) {
					boxPressed = false;
					boxHover = false;
					tweenomatic("tweenBoxScale", 0.5f, 0, false, false);
				} else if (raidersPressed) {
					raidersPressed = false;
					raidersHover = false;
					tweenomatic("tweenRaidersScale", 0.5f, 0, false, false);
				} else {
					tweenomatic("tweenLeft", 0.5f, 0, false, false);
				}
			}
		}
		// The logo fades in with its intro tween, which starts after 2 s and lasts 2 s.
		GUI.color = new Color(1,1,1,tweenLogoValue);
		placeImageAtCorner(b_IpLogo, SE);
		GUI.color = new Color(1,1,1,1);
		
		GUI.EndGroup ();
		GUI.matrix = Matrix4x4.identity;
		
		// Fade to black during the second half of the lid tween. The alpha 2×(lid−0.5) is below
		// zero until the lid is halfway and reaches 1 at the end; for example, lid 0.75 gives 0.5.
		GUI.color = new Color(1,1,1,2 * (tweenLidValue - 0.5f));
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),black);
		GUI.color = new Color(1,1,1,1);
		
		// Covers the screen at first and fades out as tweenLight runs after its 2 s delay,
		// revealing the menu.
		GUI.color = new Color(1,1,1,1 - tweenLightValue);
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),black);
		GUI.color = new Color(1,1,1,1);
		
	}
	
	/// <summary>
	/// Runs the same exit sequence as startGameSequence.
	/// </summary>
	private void startTutorialSequence() {
		startGameSequence();
	}
	
	/// <summary>
	/// The buttons drop in a stagger (0.4 to 0.7 s delays), the figure fades in from 2 s to 3.25 s,
	/// and the lid closes from 4 s to 4.4 s. The lid's completion in tweenComplete starts loading.
	/// Calling this again starts another set of these tweens.
	/// </summary>
	private void startGameSequence() {
		tweenomatic("tweenButtonDrop1", 1, 0.4f, false, true);
		tweenomatic("tweenButtonDrop2", 1, 0.5f, false, true);
		tweenomatic("tweenButtonDrop3", 1, 0.6f, false, true);
		tweenomatic("tweenButtonDrop4", 1, 0.7f, false, true);
		tweenomatic("tweenErwin", 1.25f, 2.00f, false, true);
		tweenomatic("tweenLid", 0.4f, 4, false, true);
	}
	
	/// <summary>
	/// Clears the box flag so loadLevel takes the LQ path, and sets level generation from the
	/// pressed flags. raidersPressed is checked last, so it wins if both are set. Then it runs the
	/// exit sequence.
	/// </summary>
	private void startLQSequence() {
		
		globals.thisIsTheBox = false;
		
		if (enterPressed) {
			globals.debugAlwaysGenerateLevel = false;
		}
		if (raidersPressed) {
			globals.debugAlwaysGenerateLevel = true;
		}
		
		startGameSequence();
	}
	
	/// <summary>
	/// The loading flag makes this start the coroutine only once, even if several lid tweens
	/// complete, and from then on OnGUI disables its controls.
	/// </summary>
	private void startGame() {
		if (!loading) {
			loading = true;
			StartCoroutine("loadLevel");
		}
	}
	
	/// <summary>
	/// Chooses a scene by globals.thisIsTheBox and starts loading it asynchronously. On the LQ path
	/// the scene loaded is LQ_LOADING, while globals.loadNextScene records LQ_SCENE for code that
	/// runs after it. Assigning async also makes Update start copying its progress into the public
	/// fields.
	/// </summary>
	private IEnumerator loadLevel() {
		if (globals.thisIsTheBox) {
			globals.testingControls = false;
			globals.loadNextScene = "BOX_SIZE";
			async = Application.LoadLevelAsync("BOX_SIZE");
			Debug.Log("Loading BOX!");
		} else {
			globals.testingControls = false;
			globals.loadNextScene = "LQ_SCENE";
			async = Application.LoadLevelAsync("LQ_LOADING");
			Debug.Log("Loading LQ!");
		}
		
		// Suspends the coroutine until the asynchronous load reports that it is done.
		yield return async;
		
		async.allowSceneActivation = true;
	}
}
