/*
 * Runs an animated title menu drawn with immediate-mode GUI over a 2048 by 1536 art space that is
 * scaled to the screen height. iTween value tweens, started through tweenomatic, write values
 * between 0 and 1 into the tween fields by calling the public setter methods by name. Update turns
 * those values into button scales and lerped positions, and OnGUI draws the layers from them and
 * reads clicks. Releasing a menu button swaps the info panel on the left. Enter, How or the
 * Raiders button also runs a drop-and-close sequence whose lid tween, on completion, leads to
 * startGame and then the loadLevel coroutine. Scene choice and game settings are handed on through
 * the globals class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EntryMenu : MonoBehaviour 
{
	/// <summary>
	/// All positions here are centres in art units (artW by artH); placeImageAtCenter multiplies
	/// them by getArtRatio to get screen pixels.
	/// </summary>
	private Vector2 screenCenter = new Vector2 (1024, 768);
	private Vector2 titlePos = new Vector2 (1538, 200);
	private Vector2 scPos = new Vector2 (512, 1216);
	private Vector2 bIpLogoPos = new Vector2 (1808, 1486);
	
	private Vector2 beamPos = new Vector2 (1488, 835);
	
	private Vector2 bEnterPos = new Vector2 (1480, 600);
	private Vector2 bHowPos = new Vector2 (1430, 915);
	private Vector2 bBoxPos = new Vector2 (1200, 1230);
	private Vector2 bRaidersPos = new Vector2 (1705, 1215);
	
	/// <summary>
	/// Each In/Out pair holds the two ends of a lerp done in Update: a tween value of 0 gives the
	/// Out point, 1 gives the In point, and the plain field holds the current result.
	/// </summary>
	private Vector2 erwinPosIn = new Vector2 (1495, 205);
	private Vector2 erwinPosOut = new Vector2 (1595, 275);
	private Vector2 erwinPos = new Vector2 (1595, 275);
	
	private Vector2 lidPosIn = new Vector2 (1495, 160);
	private Vector2 lidPosOut = new Vector2 (1720, 120);
	private Vector2 lidPos = new Vector2 (1720, 120);

	/// <summary>
	/// Resting centres of the floaty images; OnGUI adds a vertical bob to each, equal to its own
	/// tween value times a fixed number of art units.
	/// </summary>
	private Vector2 fTop1Pos = new Vector2 (1163, 705);
	private Vector2 fTop2Pos = new Vector2 (1859, 519);
	private Vector2 fTop3Pos = new Vector2 (1080, 760);
	private Vector2 fTop4Pos = new Vector2 (980, 980);
	private Vector2 fTop5Pos = new Vector2 (1616, 825);
	private Vector2 fTop6Pos = new Vector2 (1865, 900);
	private Vector2 fTop7Pos = new Vector2 (1532, 1300);
	private Vector2 fTop8Pos = new Vector2 (1250, 1416);
	private Vector2 fTop9Pos = new Vector2 (100, 1146);
	private Vector2 fTop10Pos = new Vector2 (660, 1230);
	
	/// <summary>
	/// Top-left corners, in art units, of the invisible link buttons laid over the ipInfo panel
	/// while ipPressed is set.
	/// </summary>
	private Vector2 linkWeb = new Vector2 (650, 240);
	private Vector2 linkTwitter = new Vector2 (650, 305);
	private Vector2 linkFacebook = new Vector2 (650, 370);
	private Vector2 linkTeaser = new Vector2 (200, 570);
	
	private Vector2 leftBGPosIn = new Vector2 (512, 700);
	private Vector2 leftInfoPosIn = new Vector2 (550, 500);
	/// <summary>
	/// Both Out points lie off the art area, so a panel at tween value 0 is out of sight.
	/// </summary>
	private Vector2 leftBGPosOut = new Vector2 (-100, 1955);
	private Vector2 leftInfoPosOut = new Vector2 (550, -500);
	
	private float artW = 2048;
	private float artH = 1536;
	
	public GUISkin skin;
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
	
	public Texture2D demoBackground;
	public Texture2D demoInfo;
	
	public Texture2D ksBackground;
	public Texture2D ksInfo;
	
	public Texture2D aboutBackground;
	public Texture2D aboutInfo;
	
	public Texture2D raidersBackground;
	public Texture2D raidersInfo;
	
	public Texture2D ipBackground;
	public Texture2D ipInfo;
	public Texture2D ipInfo_KS;
	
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
	
	private float spiralAngle;
	private float spiralScale = 1;
	private float spiralAngleChange = 0.1f;
	private float spiralScaleChange = 0.001f;
	/// <summary>
	/// fadeTime counts seconds since Start. Update turns it into fadeAlpha, which holds at 1 until
	/// menuStartTime and then falls to 0 over fadeLength seconds.
	/// </summary>
	private float fadeTime = 0;
	private float menuStartTime = 0;
	private float fadeLength = 1;
	private float fadeAlpha = 0;
	/// <summary>
	/// Corner codes for placeImageAtCorner; any value other than NW, NE or SW takes the SE branch.
	/// </summary>
	private int NW = 0;
	private int NE = 1;
	private int SW = 2;
	private int SE = 3;
	
	/// <summary>
	/// A scale tween value t maps to t*(max-min)+min, so 0 gives 0.96, 0.5 gives the 0.98 midpoint
	/// and 1 gives full size. OnGUI compares the result with midButtonScale to decide whether a
	/// button is drawn behind or in front of the front beam.
	/// </summary>
	private float minButtonScale = 0.96f;
	private float maxButtonScale = 1;
	private float midButtonScale = 0.98f;
	private float buttonScaleRate = 0.005f;
	
	private float scaleEnter = 0.96f;
	private float scaleHow = 0.96f;
	private float scaleBox = 0.96f;
	private float scaleRaiders = 0.96f;
	
	/// <summary>
	/// Shared pivot, in art units, for scaling all four menu buttons, so they grow and shrink
	/// toward the same point.
	/// </summary>
	private Vector2 buttonScalePivot = new Vector2 (1480, 1530);
	private Vector2 leftBGPos;
	private Vector2 demoInfoPos;
	private Vector2 ksInfoPos;
	private Vector2 boxInfoPos;
	private Vector2 ipInfoPos;
	private Vector2 raidersInfoPos;
	
	/// <summary>
	/// Set true only in tweenComplete when a tweenLeft tween finishes; until then OnGUI creates no
	/// hit areas for the menu buttons.
	/// </summary>
	private bool buttonsEnabled;
	/// <summary>
	/// A Hover flag marks a button that is being held; the matching Pressed flag is set when the
	/// hold ends and records which panel is showing.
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
	private bool loading = false;
	private bool logoOn = false;
	
	/// <summary>
	/// Guards the intro tweens, because OnGUI runs several times per frame and would otherwise
	/// start them again on each pass.
	/// </summary>
	private bool tweenStarted = false;
	private bool exitStarted = false;
	
	/// <summary>
	/// Written by iTween through the public setters below; each runs between 0 and 1 along an
	/// easeInOutQuad curve.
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
	private float tweenEnterScaleValue;
	private float tweenHowScaleValue;
	private float tweenBoxScaleValue;
	private float tweenRaidersScaleValue;
	private float tweenIpScaleValue;
	private float tweenLeftValue;
	private float tweenBoxInfoValue;
	private float tweenRaidersInfoValue;
	private float tweenIpInfoValue;
	private float tweenErwinValue;
	private float tweenLidValue;
	private float tweenButtonDrop1Value;
	private float tweenButtonDrop2Value;
	private float tweenButtonDrop3Value;
	private float tweenButtonDrop4Value;
	
	/// <summary>
	/// Set when a scene load begins; Update copies its state into the public fields below on every
	/// frame while it is non-null.
	/// </summary>
	private AsyncOperation async;
	
	public bool done=false;
	public bool activationallowed=false;
	public bool isasync = false;
	public float howdone = 0.0f;
	
	void Start()
	{
		// fadeTime accumulates Time.deltaTime, which timeScale scales, and iTween times its tweens
		// from it by default, so a timeScale of 0 would freeze the menu.
		Time.timeScale=1.0f;
		resetMenuValues();
		
	}
	
	/// <summary>
	/// thisIsTheBox starts true here, so loadLevel takes the box branch unless the Raiders button
	/// has cleared it.
	/// </summary>
	private void resetMenuValues()
	{
		fadeTime = 0;
		fadeLength = 1.0f;
		menuStartTime=0;
		fadeAlpha = 0;
		loading = false;
		tweenStarted=false;
		exitStarted=false;
		globals.thisIsTheBox = true;
	}
	
	/// <summary>
	/// Starts an iTween ValueTo that runs from 0 to 1 when up is true and from 1 to 0 otherwise.
	/// iTween calls the method named tweenName with each new value, so every name passed here must
	/// match one of the public float setters below.
	/// </summary>
	private void tweenomatic(string tweenName, float tweenTime, float tweenDelay, bool shouldRepeat, bool up)
	{
		// Travels to tweenComplete as the oncomplete parameter, so that a repeating tween can be
		// relaunched with the same name, duration and a reversed direction.
		Hashtable completeTable = new Hashtable ();
		completeTable.Add ("name", tweenName);
		completeTable.Add ("time", tweenTime);
		completeTable.Add ("repeat", shouldRepeat);
		completeTable.Add ("up",up);
		
		float startVal = 0;
		float endVal =1;
		
		if(!up)
		{
			startVal = 1;
			endVal=0;
		}
		
		Hashtable tweenTable = new Hashtable ();
		
		tweenTable.Add ("name", tweenName);
		tweenTable.Add ("from", startVal);
		tweenTable.Add ("to", endVal);
		tweenTable.Add ("time", tweenTime);
		tweenTable.Add ("delay", tweenDelay);
		tweenTable.Add ("onupdate", tweenName);
		tweenTable.Add ("easetype", "easeInOutQuad");
		tweenTable.Add ("oncomplete", "tweenComplete");
		tweenTable.Add ("oncompleteparams", completeTable);
		
		iTween.ValueTo (gameObject, tweenTable);
	}
	
	/// <summary>
	/// Handles the end of every tween started by tweenomatic. It reads back the table built there,
	/// restarts repeating tweens and reacts to the two tween names that drive menu state.
	/// </summary>
	private void tweenComplete(object valTable)
	{
		Hashtable completedTable = (Hashtable)valTable;
		
		string tween=(string)completedTable["name"];
		
		float time = (float)completedTable["time"];
		bool repeat = (bool)completedTable["repeat"];
		// Flipping the stored direction makes a repeating tween ping-pong, 0→1 then 1→0 and so on.
		// Only the first run keeps its start delay, because relaunches pass 0.
		bool up = !(bool)completedTable["up"]; 
		// Runs on every completion of tweenLeft, the slide-out included, so the buttons stay
		// enabled once the intro panel has first arrived.
		if(tween=="tweenLeft")
		{
			buttonsEnabled=true;
		}
		
		if(repeat)
		{
			tweenomatic(tween,time,0,repeat,up);
		}
		
		// The lid tween ends the press sequence. startGame ignores repeated calls, so only one
		// load starts.
		if(tween=="tweenLid")
		{
			startGame();
		}
		
	}
	
	/// <summary>
	/// Scales art units to pixels by height alone; on a 768-pixel-high screen the ratio is 768/1536
	/// = 0.5.
	/// </summary>
	private float getArtRatio()
	{
		return Screen.height/artH;
		
	}
	
	/// <summary>
	/// offset is the image centre in art units. Example: a 200×100 texture at (1024,768) with ratio
	/// 0.5 gives the rect (462, 359, 100, 50). img.width/2 is integer division, so odd sizes round
	/// down.
	/// </summary>
	private void placeImageAtCenter(Texture2D img, Vector2 offset)
	{
		float ratio = getArtRatio();
		
		GUI.DrawTexture(new Rect((offset.x -(img.width / 2)) * ratio, (offset.y - (img.height / 2)) * ratio, img.width * ratio, img.height * ratio), img);
	}
	
	/// <summary>
	/// Pins the image to a corner of the art area rather than of the screen. Example: NE with a
	/// 600-wide texture at ratio 0.5 gives posX (2048-600)*0.5 = 724.
	/// </summary>
	private void placeImageAtCorner(Texture2D img, int alignment)
	{
		float ratio = getArtRatio();
		
		float posX = 0;
		float posY = 0;
		
		if(alignment == NW)
		{
			posX = 0;
			posY = 0;
		}
		else if(alignment == NE)
		{
			posX = (artW - img.width) * ratio;
			posY = 0;
		}
		else if(alignment == SW)
		{
			posX = 0;
			posY = (artH - img.height) * ratio;
		}
		else
		{
			posX = (artW - img.width) * ratio;
			posY = (artH - img.height) * ratio;
		}
		
		GUI.DrawTexture(new Rect(posX,
		                          posY,
		                          img.width * ratio,
		                          img.height * ratio),
		                img);
	}
	
	void Update()
	{
		fadeTime += Time.deltaTime;
		
		// With menuStartTime 0 and fadeLength 1, a fadeTime of 0.25 gives fadeAlpha 1 - 0.25/1 =
		// 0.75, and anything past 1 second gives 0.
		if(fadeTime <= menuStartTime)
		{
			fadeAlpha = 1;
		}
		else if(fadeTime > menuStartTime && fadeTime <= (menuStartTime+fadeLength))
		{
			fadeAlpha = 1 - ((fadeTime - menuStartTime) / fadeLength);
		}
		else
		{
			fadeAlpha = 0;
		}
		
		// Example: tweenEnterScaleValue 0.5 gives 0.5*0.04+0.96 = 0.98, exactly midButtonScale, so
		// the button is still drawn in the behind-the-beam pass.
		scaleEnter = tweenEnterScaleValue*(maxButtonScale-minButtonScale)+minButtonScale;
		scaleHow = tweenHowScaleValue*(maxButtonScale-minButtonScale)+minButtonScale;
		scaleBox = tweenBoxScaleValue*(maxButtonScale-minButtonScale)+minButtonScale;
		scaleRaiders = tweenRaidersScaleValue*(maxButtonScale-minButtonScale)+minButtonScale;
		
		// Each lerp is (In-Out)*t+Out, so t moves the point from the Out end to the In end.
		leftBGPos = new Vector2(
			((leftBGPosIn.x-leftBGPosOut.x)*tweenLeftValue)+leftBGPosOut.x,
			((leftBGPosIn.y-leftBGPosOut.y)*tweenLeftValue)+leftBGPosOut.y
			);
		
		demoInfoPos = new Vector2(
			((leftInfoPosIn.x-leftInfoPosOut.x)*tweenLeftValue)+leftInfoPosOut.x,
			((leftInfoPosIn.y-leftInfoPosOut.y)*tweenLeftValue)+leftInfoPosOut.y
			);
		
		ksInfoPos = new Vector2(
			((leftInfoPosIn.x-leftInfoPosOut.x)*tweenLeftValue)+leftInfoPosOut.x,
			((leftInfoPosIn.y-leftInfoPosOut.y)*tweenLeftValue)+leftInfoPosOut.y
			);
		
		// The box, raiders and ip info panels slide with their own button's scale tween, so a
		// panel arrives as its button grows.
		boxInfoPos = new Vector2(
			((leftInfoPosIn.x-leftInfoPosOut.x)*tweenBoxScaleValue)+leftInfoPosOut.x,
			((leftInfoPosIn.y-leftInfoPosOut.y)*tweenBoxScaleValue)+leftInfoPosOut.y
			);
		
		raidersInfoPos = new Vector2(
			((leftInfoPosIn.x-leftInfoPosOut.x)*tweenRaidersScaleValue)+leftInfoPosOut.x,
			((leftInfoPosIn.y-leftInfoPosOut.y)*tweenRaidersScaleValue)+leftInfoPosOut.y
			);
		
		ipInfoPos = new Vector2(
			((leftInfoPosIn.x-leftInfoPosOut.x)*tweenIpScaleValue)+leftInfoPosOut.x,
			((leftInfoPosIn.y-leftInfoPosOut.y)*tweenIpScaleValue)+leftInfoPosOut.y
			);
		
		erwinPos = new Vector2(
			((erwinPosIn.x-erwinPosOut.x)*tweenErwinValue)+erwinPosOut.x,
			((erwinPosIn.y-erwinPosOut.y)*tweenErwinValue)+erwinPosOut.y
			);
		
		// Example: tweenLidValue 0.5 gives x (1495-1720)*0.5+1720 = 1607.5 and y (160-120)*0.5+120
		// = 140, halfway between the two ends.
		lidPos = new Vector2(
			((lidPosIn.x-lidPosOut.x)*tweenLidValue)+lidPosOut.x,
			((lidPosIn.y-lidPosOut.y)*tweenLidValue)+lidPosOut.y
			);
		
		// Exposes the load state in public fields; only the reads here touch these fields.
		if(async != null)
		{
			done = async.isDone;
			activationallowed = async.allowSceneActivation;
			howdone = async.progress;


		}
		
	}
	
	/// <summary>
	/// Each setter below is an onupdate target that iTween calls by name with the current value.
	/// Its name must stay identical to the string passed to tweenomatic.
	/// </summary>
	public void tweenBox(float val)
	{
		tweenBoxValue = val;
	}
	
	public void tweenLight(float val)
	{
		tweenLightValue = val;
	}
	
	public void tweenLogo(float val)
	{
		tweenLogoValue = val;
	}
	
	public void tweenButtonEnter(float val)
	{
		tweenButtonEnterValue = val;
	}
	
	public void tweenButtonHow(float val)
	{
		tweenButtonHowValue = val;
	}
	
	public void tweenButtonBox(float val)
	{
		tweenButtonBoxValue = val;
	}
	
	public void tweenButtonRaiders(float val)
	{
		tweenButtonRaidersValue = val;
	}
	
	public void tweenFT1(float val)
	{
		tweenFT1Value = val;
	}
	
	public void tweenFT2(float val)
	{
		tweenFT2Value = val;
	}
	
	public void tweenFT3(float val)
	{
		tweenFT3Value = val;
	}
	
	public void tweenFT4(float val)
	{
		tweenFT4Value = val;
	}
	
	public void tweenFT5(float val)
	{
		tweenFT5Value = val;
	}
	
	public void tweenFT6(float val)
	{
		tweenFT6Value = val;
	}
	
	public void tweenFT7(float val)
	{
		tweenFT7Value = val;
	}
	
	public void tweenFT8(float val)
	{
		tweenFT8Value = val;
	}
	
	public void tweenFT9(float val)
	{
		tweenFT9Value = val;
	}
	
	public void tweenFT10(float val)
	{
		tweenFT10Value = val;
	}
	
	public void tweenEnterScale(float val)
	{
		tweenEnterScaleValue = val;
	}
	
	public void tweenHowScale(float val)
	{
		tweenHowScaleValue = val;
	}
	
	public void tweenBoxScale(float val)
	{
		tweenBoxScaleValue = val;
	}
	
	public void tweenRaidersScale(float val)
	{
		tweenRaidersScaleValue = val;
	}
	
	public void tweenIpScale(float val)
	{
		tweenIpScaleValue = val;
	}
	
	public void tweenLeft(float val)
	{
		tweenLeftValue = val;
	}
	
	public void tweenBoxInfo(float val)
	{
		tweenBoxInfoValue = val;
	}
	
	public void tweenRaidersInfo(float val)
	{
		tweenRaidersInfoValue = val;
	}
	
	public void tweenIpInfo(float val)
	{
		tweenIpInfoValue = val;
	}
	
	public void tweenErwin(float val)
	{
		tweenErwinValue = val;
	}
	
	public void tweenLid(float val)
	{
		tweenLidValue = val;
	}
	
	public void tweenButtonDrop1(float val)
	{
		tweenButtonDrop1Value = val;
	}
	
	public void tweenButtonDrop2(float val)
	{
		tweenButtonDrop2Value = val;
	}
	
	public void tweenButtonDrop3(float val)
	{
		tweenButtonDrop3Value = val;
	}
	
	public void tweenButtonDrop4(float val)
	{
		tweenButtonDrop4Value = val;
	}
	
	void OnGUI()
	{
		// Disables every GUI control for the rest of this pass once a load has begun, so no button
		// can react.
		if(loading)
		{
			GUI.enabled=false;
		}
		
		float ratio = getArtRatio();
		// Draws the black texture at twice its size around the screen centre as a backdrop; the
		// matrix is reset right after, so the scale does not carry into later draws.
		GUIUtility.ScaleAroundPivot(new Vector2 (2,2),new Vector2(Screen.width/2,Screen.height/2));
		placeImageAtCenter(black,screenCenter);
		GUI.matrix = Matrix4x4.identity;
		
		
		GUI.DrawTexture(new Rect (0,0,Screen.width,Screen.height), bg, ScaleMode.ScaleAndCrop);
		
		GUI.color = new Color(1,1,1,0.5f);
		GUI.DrawTexture(new Rect (0,0,Screen.width,Screen.height), spotlight, ScaleMode.ScaleAndCrop);
		GUI.color = new Color(1,1,1,0.8f);
		// A second spotlight, at double the screen size, starting a quarter screen above and to
		// the left of the origin, drawn at 0.8 alpha over the first one at 0.5.
		GUI.DrawTexture(new Rect (Screen.width/2-Screen.width*0.75f,Screen.height/2-Screen.height*0.75f,Screen.width*2,Screen.height*2), spotlight, ScaleMode.ScaleAndCrop);
		GUI.color = new Color(1,1,1,1);
		
 		
		// Centres the art area horizontally. Example: at 1920×1080 the ratio is 0.703125, the area
		// is 1440 wide, and it starts at x = 960-720 = 240. Later rects are relative to this
		// group.
		GUI.BeginGroup(new Rect(Screen.width/2-artW*ratio/2,0, artW*ratio, artH*ratio));
		
		// Intro timeline: the box fades in over 1 s, the light comes up from 2 s, the logo fades
		// in from 2 s over 2 s, and the left panel slides in at 3.5 s; its completion enables the
		// buttons at about 4 s.
		if(!tweenStarted)
		{
			tweenomatic("tweenBox",1,0,false,true);
			tweenomatic("tweenLight",1,2,false,true);
			// The four buttons bob without end at different periods, and adjacent ones start in
			// opposite directions, so they move out of step.
			tweenomatic("tweenButtonEnter",0.75f,2,true,false);
			tweenomatic("tweenButtonHow",1.2f,2,true,true);
			tweenomatic("tweenButtonBox",2.1f,2,true,false);
			tweenomatic("tweenButtonRaiders",0.85f,2,true,true);
			tweenomatic("tweenLogo",2,2,false,true);
			tweenomatic("tweenLeft",0.5f,3.5f,false,true);
			
			// Random durations and delays give each floaty its own bob rhythm. The last two use
			// slower ranges of 1.4 to 3 seconds.
			tweenomatic("tweenFT1",Random.Range(0.4f,2),Random.Range(0.4f,2),true,true);
			tweenomatic("tweenFT2",Random.Range(0.4f,2),Random.Range(0.4f,2),true,true);
			tweenomatic("tweenFT3",Random.Range(0.4f,2),Random.Range(0.4f,2),true,true);
			tweenomatic("tweenFT4",Random.Range(0.4f,2),Random.Range(0.4f,2),true,true);
			tweenomatic("tweenFT5",Random.Range(0.4f,2),Random.Range(0.4f,2),true,true);
			tweenomatic("tweenFT6",Random.Range(0.4f,2),Random.Range(0.4f,2),true,true);
			tweenomatic("tweenFT7",Random.Range(0.4f,2),Random.Range(0.4f,2),true,true);
			tweenomatic("tweenFT8",Random.Range(0.4f,2),Random.Range(0.4f,2),true,true);
			tweenomatic("tweenFT9",Random.Range(1.4f,3),Random.Range(0.4f,2),true,true);
			tweenomatic("tweenFT10",Random.Range(1.4f,3),Random.Range(0.4f,2),true,true);
			tweenStarted=true;
		}
		
		
		// The backgrounds do not move; each fades by its own tween value at the In position, and
		// at most one panel tween is normally raised at a time.
		GUI.color = new Color(1,1,1,tweenLeftValue);
		placeImageAtCenter(demoBackground,leftBGPosIn);
		GUI.color = new Color(1,1,1,tweenBoxScaleValue);
		placeImageAtCenter(aboutBackground,leftBGPosIn);
		GUI.color = new Color(1,1,1,tweenRaidersScaleValue);
		placeImageAtCenter(raidersBackground,leftBGPosIn);
		GUI.color = new Color(1,1,1,tweenIpScaleValue);
		placeImageAtCenter(ipBackground,leftBGPosIn);
		GUI.color = new Color(1,1,1,1);
		
		// Info panels are drawn at full alpha at their lerped positions, so a lowered panel sits
		// off the top of the art area rather than fading.
		placeImageAtCenter(demoInfo,demoInfoPos);
		placeImageAtCenter(aboutInfo,boxInfoPos);
		placeImageAtCenter(raidersInfo,raidersInfoPos);
		placeImageAtCenter(ipInfo,ipInfoPos);
		
		if(ipPressed)
		{
			// Zero alpha makes the link buttons invisible while they still take clicks; their
			// rects are art positions scaled by ratio.
			GUI.color = new Color(1,1,1,0);
			
			if(GUI.Button(new Rect(linkWeb.x*ratio,linkWeb.y*ratio, 320*ratio, 70*ratio),black))
			{
				Application.OpenURL("http://www.studio.example");
			}
			
			if(GUI.Button(new Rect(linkTwitter.x*ratio,linkTwitter.y*ratio, 320*ratio, 70*ratio),black))
			{
				Application.OpenURL("http://twitter.com/examplestudio");
			}
			
			if(GUI.Button(new Rect(linkFacebook.x*ratio,linkFacebook.y*ratio, 320*ratio, 70*ratio),black))
			{
				Application.OpenURL("http://facebook.com/examplestudio");
			}
			
			if(GUI.Button(new Rect(linkTeaser.x*ratio,linkTeaser.y*ratio, 740*ratio, 180*ratio),black))
			{
				Application.OpenURL("http://www.studio.example/trailer");
			}
			
			GUI.color = new Color(1,1,1,1);
		}
		
		placeImageAtCorner(sc,SW);

		
		placeImageAtCenter(floatyTop9,
		                   new Vector2(
			fTop9Pos.x,
			fTop9Pos.y+(tweenFT9Value*25))
		);
		
		placeImageAtCenter(floatyTop10,
		                   new Vector2(
			fTop10Pos.x,
			fTop10Pos.y+(tweenFT10Value*20))
		);
		
		// Maps the second half of the lid tween onto 0..1: lid 0.5 or less gives 0, lid 0.75 gives
		// 0.5, and lid 1 gives 1, which is capped at 0.99 so the beam's x scale below stays above
		// zero.
		float tdisp = 2*(tweenLidValue-0.5f);
		if(tdisp<0)
		{
			tdisp =0;
		}
		if(tdisp>0.99f)
		{
			tdisp = 0.99f;
		}
		
		placeImageAtCenter(boxLight,erwinPosIn);
		
		// The figure fades in with tweenErwinValue and shifts left by up to about 10 art units as
		// the lid closes.
		GUI.color = new Color(1,1,1,tweenErwinValue);
		placeImageAtCenter(erwin,
		                   new Vector2(
			erwinPos.x-(tdisp*10),
			erwinPos.y)
		);
		
		GUI.color = new Color(1,1,1,1);
		placeImageAtCenter(lid,lidPos);
		
		
		// The title keeps the box alpha and darkens toward black as tweenErwinValue rises, because
		// the RGB channels fall to 0.
		GUI.color = new Color(1-tweenErwinValue,1-tweenErwinValue,1-tweenErwinValue,tweenBoxValue);
		placeImageAtCorner(title,NE);

		// The back beam fades out as the figure fades in; before the light tween starts, the alpha
		// is 0.
		GUI.color = new Color(1,1,1,tweenLightValue-tweenErwinValue);
		placeImageAtCenter(beamBack,beamPos);
		
		GUI.color = new Color(1,1,1,tweenLightValue);
		// Floaties 1 to 3 are shrunk around their own bobbing centre, so they stay in place at a
		// smaller size. The matrix is reset after each one, so the scales do not compound.
		GUIUtility.ScaleAroundPivot(new Vector2 (0.4f,0.4f),new Vector2(ratio*fTop1Pos.x,ratio*fTop1Pos.y+(tweenFT1Value*4)));
		placeImageAtCenter(floatyTop1,
		                   new Vector2(
			fTop1Pos.x,
			fTop1Pos.y+(tweenFT1Value*4))
		);
		GUI.matrix = Matrix4x4.identity;
		
		GUIUtility.ScaleAroundPivot(new Vector2 (0.5f,0.5f),new Vector2(ratio*fTop2Pos.x,ratio*fTop2Pos.y+(tweenFT2Value*6)));
		placeImageAtCenter(floatyTop2,
		                   new Vector2(
			fTop2Pos.x,
			fTop2Pos.y+(tweenFT2Value*6))
		);
		GUI.matrix = Matrix4x4.identity;
		
		GUIUtility.ScaleAroundPivot(new Vector2 (0.6f,0.6f),new Vector2(ratio*fTop3Pos.x,ratio*fTop3Pos.y+(tweenFT3Value*8)));
		placeImageAtCenter(floatyTop3,
		                   new Vector2(
			fTop3Pos.x,
			fTop3Pos.y+(tweenFT3Value*8))
		);
		GUI.matrix = Matrix4x4.identity;
		
		placeImageAtCenter(floatyTop4,
		                   new Vector2(
			fTop4Pos.x,
			fTop4Pos.y+(tweenFT4Value*10))
		);
		
		placeImageAtCenter(floatyTop5,
		                   new Vector2(
			fTop5Pos.x,
			fTop5Pos.y+(tweenFT5Value*12))
		);
		
		placeImageAtCenter(floatyTop6,
		                   new Vector2(
			fTop6Pos.x,
			fTop6Pos.y+(tweenFT6Value*14))
		);
		
		placeImageAtCenter(floatyTop7,
		                   new Vector2(
			fTop7Pos.x,
			fTop7Pos.y+(tweenFT7Value*16))
		);
		
		// The negative x scale mirrors floaty 8 horizontally and shrinks it to 0.8.
		GUIUtility.ScaleAroundPivot(new Vector2 (-0.8f,0.8f),new Vector2(ratio*fTop8Pos.x,ratio*fTop8Pos.y+(tweenFT8Value*18)));
		placeImageAtCenter(floatyTop8,
		                   new Vector2(
			fTop8Pos.x,
			fTop8Pos.y+(tweenFT8Value*18))
		);
		GUI.matrix = Matrix4x4.identity;
		
		// First pass: buttons at or below the midpoint scale are drawn behind the front beam, at
		// the light alpha set for the floaties, and can fall. A drop tween of 1 moves the button
		// down 1500 art units and rotates it by 40, 30, 20 or 10 degrees.
		if(scaleEnter<=midButtonScale)
		{
			GUIUtility.ScaleAroundPivot(new Vector2 (scaleEnter,scaleEnter),new Vector2(ratio*buttonScalePivot.x,ratio*buttonScalePivot.y));
			// Example: tweenButtonEnterValue 0.5 and a drop of 0 put the centre at 600+4 = 604; a
			// full drop puts it at 2100, below the 1536-unit art height.
			float dispY = bEnterPos.y+(tweenButtonEnterValue*8)+(tweenButtonDrop4Value*1500);
			GUIUtility.RotateAroundPivot(tweenButtonDrop4Value*40, new Vector2(ratio*buttonScalePivot.x,ratio*dispY));
			placeImageAtCenter(b_EnterOn, new Vector2(bEnterPos.x,dispY));
			GUI.matrix = Matrix4x4.identity;
		}
		
		if(scaleHow<=midButtonScale)
		{
			GUIUtility.ScaleAroundPivot(new Vector2 (scaleHow,scaleHow),new Vector2(ratio*buttonScalePivot.x,ratio*buttonScalePivot.y));
			float dispY = bHowPos.y+(tweenButtonHowValue*8)+(tweenButtonDrop3Value*1500);
			GUIUtility.RotateAroundPivot(tweenButtonDrop3Value*30, new Vector2(ratio*buttonScalePivot.x,ratio*dispY));
			placeImageAtCenter(b_HowOn, new Vector2(bHowPos.x,dispY));
			GUI.matrix = Matrix4x4.identity;
		}
		
		if(scaleBox<=midButtonScale)
		{
			GUIUtility.ScaleAroundPivot(new Vector2 (scaleBox,scaleBox),new Vector2(ratio*buttonScalePivot.x,ratio*buttonScalePivot.y));
			float dispY = bBoxPos.y+(tweenButtonBoxValue*8)+(tweenButtonDrop2Value*1500);
			GUIUtility.RotateAroundPivot(tweenButtonDrop2Value*20, new Vector2(ratio*buttonScalePivot.x,ratio*dispY));
			placeImageAtCenter(b_BoxOn, new Vector2(bBoxPos.x,dispY));
			GUI.matrix = Matrix4x4.identity;
		}
		
		if(scaleRaiders<=midButtonScale)
		{
			GUIUtility.ScaleAroundPivot(new Vector2 (scaleRaiders,scaleRaiders),new Vector2(ratio*buttonScalePivot.x,ratio*buttonScalePivot.y));
			float dispY = bRaidersPos.y+(tweenButtonRaidersValue*8)+(tweenButtonDrop1Value*1500);
			GUIUtility.RotateAroundPivot(tweenButtonDrop1Value*10, new Vector2(ratio*buttonScalePivot.x,ratio*dispY));
			placeImageAtCenter(b_RaidersOn, new Vector2(bRaidersPos.x,dispY));
			GUI.matrix = Matrix4x4.identity;
		}
		
		GUI.color = new Color(1,1,1,tweenLightValue);
		// The front beam narrows to (1-tdisp) of its width around a point 100 art units left of
		// its centre, so it closes as the lid shuts.
		GUIUtility.ScaleAroundPivot(new Vector2 (1-tdisp,1),new Vector2(ratio*(beamPos.x-100),ratio*beamPos.y));
		placeImageAtCenter(beamFront,beamPos);
		GUI.matrix = Matrix4x4.identity;
		
		// Second pass: a chosen button has grown past the midpoint and is drawn in front of the
		// beam, without drop or rotation, fading out as the figure fades in.
		GUI.color = new Color(1,1,1,tweenLightValue-tweenErwinValue);
		
		if(scaleEnter>midButtonScale)
		{
			GUIUtility.ScaleAroundPivot(new Vector2 (scaleEnter,scaleEnter),new Vector2(ratio*buttonScalePivot.x,ratio*buttonScalePivot.y));
			placeImageAtCenter(b_EnterOn, new Vector2(bEnterPos.x,bEnterPos.y+(tweenButtonEnterValue*8)));
			GUI.matrix = Matrix4x4.identity;
		}
		
		if(scaleHow>midButtonScale)
		{
			GUIUtility.ScaleAroundPivot(new Vector2 (scaleHow,scaleHow),new Vector2(ratio*buttonScalePivot.x,ratio*buttonScalePivot.y));
			placeImageAtCenter(b_HowOn, new Vector2(bHowPos.x,bHowPos.y+(tweenButtonHowValue*8)));
			GUI.matrix = Matrix4x4.identity;
		}
		
		if(scaleBox>midButtonScale)
		{
			GUIUtility.ScaleAroundPivot(new Vector2 (scaleBox,scaleBox),new Vector2(ratio*buttonScalePivot.x,ratio*buttonScalePivot.y));
			placeImageAtCenter(b_BoxOn, new Vector2(bBoxPos.x,bBoxPos.y+(tweenButtonBoxValue*8)));
			GUI.matrix = Matrix4x4.identity;
		}
		
		if(scaleRaiders>midButtonScale)
		{
			GUIUtility.ScaleAroundPivot(new Vector2 (scaleRaiders,scaleRaiders),new Vector2(ratio*buttonScalePivot.x,ratio*buttonScalePivot.y));
			placeImageAtCenter(b_RaidersOn, new Vector2(bRaidersPos.x,bRaidersPos.y+(tweenButtonRaidersValue*8)));
			GUI.matrix = Matrix4x4.identity;
		}
		
		
		// Fully transparent, so the RepeatButtons below act only as hit areas over the drawn
		// buttons.
		GUI.color = new Color(0,0,0,0);
		// No menu button reacts before the intro panel has arrived, or after Enter or How has been
		// committed.
		if(buttonsEnabled && !enterPressed && !howPressed)
		{
			
			// The hit rect starts a third of the texture height above the centre and covers 66% of
			// that height. Example: a 400×300 texture at (1480,600) with ratio 0.5 gives (640,
			// 250, 200, 99).
			if(GUI.RepeatButton(new Rect ((bEnterPos.x-(b_EnterOn.width/2))*ratio,(bEnterPos.y-(b_EnterOn.height/3))*ratio,b_EnterOn.width*ratio,b_EnterOn.height*ratio*66.0f/100.0f),black))
			{
				if(!enterPressed && !enterHover)
				{
					enterHover = true;
				}
				
			}
			else if(Event.current.type == EventType.Repaint && enterHover && !enterPressed)
			{
				// Reached on a Repaint once the hold has ended: RepeatButton now returns false
				// while hover is still set, so the press is committed once, on release.
				tweenomatic("tweenEnterScale", 0.5f, 0, false, true);
				enterPressed = true;
				enterHover = false;
				startGameSequence();
				
				// Lowers whichever panel is showing; when none of the button panels is raised, the
				// intro panel is the one on screen, so tweenLeft is run downward.
				if(boxPressed)
				{
					boxPressed = false;
					boxHover = false;
					tweenomatic("tweenBoxScale", 0.5f, 0, false, false);
				}
				else if(raidersPressed)
				{
					raidersPressed = false;
					raidersHover = false;
					tweenomatic("tweenRaidersScale", 0.5f, 0, false, false);
				}
				else if(ipPressed)
				{
					ipPressed = false;
					ipHover = false;
					tweenomatic("tweenIpScale", 0.5f, 0, false, false);
				}
				else
				{
					tweenomatic("tweenLeft", 0.5f, 0, false, false);
				}
			}
			
			
			if(GUI.RepeatButton(new Rect ((bHowPos.x-(b_HowOn.width/2))*ratio,(bHowPos.y-(b_HowOn.height/3))*ratio,b_HowOn.width*ratio,b_HowOn.height*ratio*66.0f/100.0f),black))
			{
				if(!howPressed && !howHover)
				{
					howHover = true;
				}
				
			}
			else if(Event.current.type == EventType.Repaint && howHover && !howPressed)
			{
				tweenomatic("tweenHowScale", 0.5f, 0, false, true);
				howPressed = true;
				howHover = false;
				startTutorialSequence();
				
				if(boxPressed)
				{
					boxPressed = false;
					boxHover = false;
					tweenomatic("tweenBoxScale", 0.5f, 0, false, false);
				}
				else if(raidersPressed)
				{
					raidersPressed = false;
					raidersHover = false;
					tweenomatic("tweenRaidersScale", 0.5f, 0, false, false);
				}
				else if(ipPressed)
				{
					ipPressed = false;
					ipHover = false;
					tweenomatic("tweenIpScale", 0.5f, 0, false, false);
				}
				else
				{
					tweenomatic("tweenLeft", 0.5f, 0, false, false);
				}
			}
			
			
			// The box button only swaps panels; it starts no game sequence.
			if(GUI.RepeatButton(new Rect ((bBoxPos.x-(b_BoxOn.width/2))*ratio,(bBoxPos.y-(b_BoxOn.height/3))*ratio,b_BoxOn.width*ratio,b_BoxOn.height*ratio*66.0f/100.0f),black))
			{
				if(!boxPressed && !boxHover)
				{
					boxHover = true;
				}
				else if(boxPressed && boxHover)
				{
					boxHover = false;
				}
			}
			else if(Event.current.type == EventType.Repaint && boxHover && !boxPressed)
			{
				tweenomatic("tweenBoxScale", 0.5f, 0, false, true);
				boxPressed = true;
				boxHover = false;
				
				if(raidersPressed)
				{
					raidersPressed = false;
					raidersHover = false;
					tweenomatic("tweenRaidersScale", 0.5f, 0, false, false);
				}
				else if(ipPressed)
				{
					ipPressed = false;
					ipHover = false;
					tweenomatic("tweenIpScale", 0.5f, 0, false, false);
				}
				else
				{
					tweenomatic("tweenLeft", 0.5f, 0, false, false);
				}
			}
			
			
			if(GUI.RepeatButton(new Rect ((bRaidersPos.x-(b_RaidersOn.width/2))*ratio,(bRaidersPos.y-(b_RaidersOn.height/3))*ratio,b_RaidersOn.width*ratio,b_RaidersOn.height*ratio*66.0f/100.0f),black))
			{
				if(!raidersPressed && !raidersHover)
				{
					raidersHover = true;
				}
				else if(raidersPressed && raidersHover)
				{
					raidersHover = false;
				}
			}
			else if(Event.current.type == EventType.Repaint && raidersHover && !raidersPressed)
			{
				tweenomatic("tweenRaidersScale", 0.5f, 0, false, true);
				raidersPressed = true;
				raidersHover = false;
				// Clears thisIsTheBox before the shared sequence, so loadLevel later takes its
				// last branch.
				startLQSequence();
				
				if(boxPressed)
				{
					boxPressed = false;
					boxHover = false;
					tweenomatic("tweenBoxScale", 0.5f, 0, false, false);
				}
				else if(ipPressed)
				{
					ipPressed = false;
					ipHover = false;
					tweenomatic("tweenIpScale", 0.5f, 0, false, false);
				}
				else
				{
					tweenomatic("tweenLeft", 0.5f, 0, false, false);
				}
			}
			
			
			// The same bottom-right rect that placeImageAtCorner uses for SE, with the art size
			// written out as numbers.
			if(GUI.RepeatButton(new Rect ((2048-b_IpLogo.width)*ratio,(1536-b_IpLogo.height)*ratio,b_IpLogo.width*ratio,b_IpLogo.height*ratio),black))
			{
				if(!ipPressed && !ipHover)
				{
					ipHover = true;
				}
				else if(ipPressed && ipHover)
				{
					ipHover = false;
				}
			}
			else if(Event.current.type == EventType.Repaint && ipHover && !ipPressed)
			{
				tweenomatic("tweenIpScale", 0.5f, 0, false, true);
				ipPressed = true;
				ipHover = false;
				
				if(boxPressed)
				{
					boxPressed = false;
					boxHover = false;
					tweenomatic("tweenBoxScale", 0.5f, 0, false, false);
				}
				else if(raidersPressed)
				{
					raidersPressed = false;
					raidersHover = false;
					tweenomatic("tweenRaidersScale", 0.5f, 0, false, false);
				}
				else
				{
					tweenomatic("tweenLeft", 0.5f, 0, false, false);
				}
			}
		}
		
		// The logo fades in with its own intro tween.
		GUI.color = new Color(1,1,1,tweenLogoValue);
		placeImageAtCorner(b_IpLogo,SE);
		GUI.color = new Color(1,1,1,1);
		
		
		// Only on non-PC builds, two test buttons sit at the top left of the art area and load a
		// game directly, skipping the menu sequence.
		if(!globals.isPC)
		{
			
			// The label width and height are fixed pixels; only its y position follows the art
			// ratio.
			GUI.Label(new Rect(30,controls1.height*ratio,170,30),"TEST CONTROLS");
			
			if(GUI.Button(new Rect(0,0,controls1.width*ratio,controls1.height*ratio),controls1))
			{
				globals.testingControls = true;
				globals.oneFingerControls = false;
				globals.currentMapDifficulty = globals.diffEasy;
				globals.resetBoxValues();
				
				globals.loadNextScene = "BOX_SCENE";
				// Loads BOX_LOADING with loadNextScene set to BOX_SCENE, the same pair loadLevel
				// uses for the tutorial, but with easy difficulty and testingControls on.
				async = Application.LoadLevelAsync("BOX_LOADING");
				async.allowSceneActivation = true;
			}
			
			if(GUI.Button(new Rect(controls2.width*ratio+20,0,controls2.width*ratio,controls2.height*ratio),controls2))
			{
				globals.testingControls = true;
				globals.oneFingerControls = true;
				globals.currentMapDifficulty = globals.diffEasy;
				globals.resetBoxValues();
				
				globals.loadNextScene = "BOX_SCENE";
				async = Application.LoadLevelAsync("BOX_LOADING");
				async.allowSceneActivation = true;
			}
			GUI.color = Color.white;
			
		}
		
		
		
		GUI.EndGroup ();
		
		GUI.matrix = Matrix4x4.identity;
		
		// Screen fade for the lid: alpha stays at or below 0 until tweenLidValue passes 0.5, then
		// rises to 1 when the lid is shut.
		GUI.color = new Color(1,1,1,tweenLidValue*2f-1);
		GUI.DrawTexture(new Rect (0, 0, Screen.width, Screen.height), black);
		GUI.color = new Color(1,1,1,1);
		
		// Covers the screen in black until the light tween starts at 2 s, which hides the box fade
		// that runs before then.
		GUI.color = new Color(1,1,1,1-tweenLightValue);
		GUI.DrawTexture(new Rect (0, 0, Screen.width, Screen.height), black);
		GUI.color = new Color(1,1,1,1);
	}
	
	/// <summary>
	/// Runs the same sequence as Enter; loadLevel tells the two apart through howPressed.
	/// </summary>
	void startTutorialSequence()
	{
		startGameSequence();
	}
	
	/// <summary>
	/// Buttons drop one after another at 0.4 to 0.7 s, the figure fades in from 2 s over 1.25 s,
	/// and the lid closes from 4 s over 0.4 s. The lid's completion then calls startGame about 4.4
	/// s after the press.
	/// </summary>
	void startGameSequence()
	{
		tweenomatic("tweenButtonDrop1", 1, 1f*0.4f, false, true);
		tweenomatic("tweenButtonDrop2", 1, 1f*0.5f, false, true);
		tweenomatic("tweenButtonDrop3", 1, 1f*0.6f, false, true);
		tweenomatic("tweenButtonDrop4", 1, 1f*0.7f, false, true);
		tweenomatic("tweenErwin",2*0.625f, 2f, false, true);
		tweenomatic("tweenLid",2*0.2f, 2f * 2.0f, false, true);
	}
	
	void startLQSequence()
	{
		globals.thisIsTheBox = false;
		startGameSequence();
	}
	
	/// <summary>
	/// The loading flag makes any second call do nothing, and it also disables the GUI in OnGUI.
	/// </summary>
	void startGame()
	{
		if(!loading)
		{
			loading = true;
			StartCoroutine("loadLevel");
		}
		
	}
	
	/// <summary>
	/// Picks the destination from menu state: howPressed means tutorial, otherwise thisIsTheBox
	/// chooses between the box and LQ branches.
	/// </summary>
	IEnumerator loadLevel()
	{
		globals.resetBoxValues();
		
		if(howPressed)
		{
			globals.testingControls = false;
			
			globals.currentMapDifficulty = globals.diffTutorial;
			globals.tutorialIndex=0;
			globals.resetTutorial();
			
			globals.loadNextScene = "BOX_SCENE";
			async = Application.LoadLevelAsync("BOX_LOADING");
					
			Debug.Log ("Loading Tutorial!");
		}
		else if(globals.thisIsTheBox)
		{
			globals.testingControls = false;
			
			// Unlike the other two branches, this one loads its target scene directly instead of
			// going through BOX_LOADING.
			globals.loadNextScene = "BOX_SIZE";
			async = Application.LoadLevelAsync("BOX_SIZE");
			
			Debug.Log ("Loading BOX!");
		}
		else
		{	
			
			globals.testingControls = false;
			
			globals.loadNextScene = "LQ_SCENE";
			async = Application.LoadLevelAsync("BOX_LOADING");
			
			Debug.Log ("Loading LQ!");
		}	
		
		// Waits for the load operation to finish before setting activation to true.
		yield return async;
		
		
		async.allowSceneActivation=true;
	}
}
