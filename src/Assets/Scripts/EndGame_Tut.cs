/*
 * Runs the end-of-tutorial screen. It fades a tutorial background and an end image in over a white
 * underlay, slides up bobbing Menu and Restart buttons, and adds a Continue button after a win. A
 * press fades the screen to black and then loads the next scene through a loading scene. Update
 * clears the press flags each frame and reads Space and Escape. OnGUI starts the fade-in tween
 * once, draws the screen, latches the first press and starts the fade-out. iTween reports each
 * tween step to the matching setter and calls tweenComplete at the end, which calls startGame to
 * run loadLevel; the latched flags choose the destination.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EndGame_Tut : MonoBehaviour
{
	public GUISkin skin;	
	
	public Texture2D black;
	public Texture2D white;
	public Texture2D bg;
	public Texture2D spiral;
	public Texture2D spotlight;
	public Texture2D tutBG;
	public Texture2D TUT_TEXTURE;
	public Texture2D PAUSE_MENU;
	public Texture2D PAUSE_MENU_ON;
	public Texture2D PAUSE_CONTINUE;
	public Texture2D PAUSE_CONTINUE_ON;
	public Texture2D PAUSE_RESTART;
	public Texture2D PAUSE_RESTART_ON;
	
	bool contIsPressed;
	
	bool restIsPressed;


	
	bool menuIsPressed;
	
	Vector2[] shakePos = {new Vector2(10f,5f),new Vector2(-9f,-2.5f),new Vector2(3f,8f),new Vector2(-7f,3.5f),new Vector2(6f,-2.5f),new Vector2(1f,5f),new Vector2(4f,-2.5f),new Vector2(-1.5f,-3f),new Vector2(-2f,1f),new Vector2(1f,0.5f),new Vector2(0f,0f)};
	
	int shakeIndex;
	

	
	
	
	/// <summary>
	/// Centre point in art-space units; every position below is multiplied by globals.getArtRatio()
	/// before drawing.
	/// </summary>
	Vector2 screenCenter = new Vector2(1024f,768f);
	

	
	bool buttonsEnabled;
	

	
	float fadeLength = 1f;
	
	float deathStartTime = 0.5f;
	
	float minButtonScale = 0.96f;
	float maxButtonScale = 1f;
	float midButtonScale = 0.98f;
	float buttonScaleRate = 0.005f;
	
	float scaleEnter = 0.96f;
	
	Vector2 buttonScalePivot = new Vector2(1480f,1530f);
	
	bool menuHover;

	bool menuPressed;
	
	bool playHover;

	bool playPressed;
	
	float fadeTime;
	float fadeAlpha;
	
	/// <summary>
	/// Corner codes understood by placeImageAtCorner.
	/// </summary>
	int NW = 0, NE =1, SW=2,SE=3;
	
	bool loading;
	string menuScene = "BOX_MENU";
	string gameScene = "BOX_SCENE";
	string sizeScene = "BOX_SIZE";

	AsyncOperation async = null;
	public bool done = false;
	public bool activationallowed = false;
	public bool isasync = false;
	public float howdone = 0;
	
	/// <summary>
	/// Starts true and Start only ever sets it true, so the tutorial block in OnGUI always runs.
	/// </summary>
	bool wasPlayingTutorial = true;
	bool wonGame = false;
	bool tutFadeStarted = false;

	// Animation values
	float tweenFadeInValue = 1f;
	float tweenAliveFadeOut1Value = 0f;
	float tweenAliveFadeOut2Value = 0f;
	float continueBobAngle;
	float continueBobSpeed;
	float continueBobAmplitude;
	float menuBobAngle;
	float menuBobSpeed;
	float menuBobAmplitude;
	float restartBobAngle;
	float restartBobSpeed;
	float restartBobAmplitude;

	/// <summary>
	/// Press latches: once set they are never cleared here, and loadLevel reads them to pick the
	/// next scene.
	/// </summary>
	bool contPressed;
	bool backPressed;
	bool restPressed;

	void Start () 
	{
		// Resets the time scale so time-based tweens run at normal speed.
		Time.timeScale = 1.0f;
		// Cleared so OnGUI loads the win or lose image from Resources on its first call.
		TUT_TEXTURE = null;

		if( globals.currentMapDifficulty == globals.diffTutorial )
		{
			wasPlayingTutorial = true;

			float rateMin = 0.5f;
			float rateMax = 3f;
			float ampMin = 3f;
			float ampMax = 6f;

			// Each button gets its own phase (whole number 0–359, used as radians by Mathf.Sin),
			// speed 0.5–3 and amplitude 3–6, so the three bob out of step; outside the tutorial
			// these stay 0 and the buttons stay still.
			restartBobAngle = (float)UnityEngine.Random.Range(0,360);
			restartBobSpeed = UnityEngine.Random.Range(rateMin,rateMax);
			restartBobAmplitude = UnityEngine.Random.Range(ampMin,ampMax);

			menuBobAngle = (float)UnityEngine.Random.Range(0,360);
			menuBobSpeed = UnityEngine.Random.Range(rateMin,rateMax);
			menuBobAmplitude = UnityEngine.Random.Range(ampMin,ampMax);

			continueBobAngle = (float)UnityEngine.Random.Range(0,360);
			continueBobSpeed = UnityEngine.Random.Range(rateMin,rateMax);
			continueBobAmplitude = UnityEngine.Random.Range(ampMin,ampMax);
		}

		wonGame = globals.wonGame;
	}

	/// <summary>
	/// Builds an iTween ValueTo from 0 to 1 (up) or 1 to 0, with easeInOutQuint or easeOutElastic
	/// when bounce is set. iTween calls the method named tweenName each step and tweenComplete at
	/// the end. Example: ("tweenFadeIn",1,0,false,false,false) takes tweenFadeInValue from 1 to 0
	/// over one second.
	/// </summary>
	void tweenomatic( string tweenName, float tweenTime, float tweenDelay, bool shouldRepeat, bool up, bool bounce )
	{
		// Carries the settings back to tweenComplete so a repeating tween can restart itself.
		Hashtable updateTable = new Hashtable();

		updateTable.Add("name",tweenName);
		updateTable.Add("time",tweenTime);
		updateTable.Add("repeat",shouldRepeat);
		updateTable.Add("up",up);
		updateTable.Add("bounce",bounce);

		
		
		float fromVal = 0f;
		float toVal = 1f;
		
		if( !up )
		{
			fromVal = 1f;
			toVal = 0f;
		}
		
		string easeType = "easeInOutQuint";
		
		if(bounce)
		{
			easeType = "easeOutElastic";
		}
		
		Hashtable tweenTable = new Hashtable();
		
		tweenTable.Add("name", tweenName);
		tweenTable.Add("from", fromVal);
		tweenTable.Add("to", toVal);
		tweenTable.Add("time", tweenTime);
		tweenTable.Add("delay", tweenDelay);
		tweenTable.Add("onupdate", tweenName);
		tweenTable.Add("easetype", easeType);
		tweenTable.Add("oncomplete","tweenComplete");
		
		tweenTable.Add("oncompleteparams", updateTable);



		
		iTween.ValueTo(this.gameObject, tweenTable);
	}

	void tweenComplete( object valTable )
	{
		Hashtable updateTable = (Hashtable)valTable;
		
		string tweenName = (string)updateTable["name"];
		float tweenTime = (float)updateTable["time"];
		bool shouldRepeat = (bool)updateTable["repeat"];
		// Direction and ease are flipped, so a repeating tween plays back the other way; every
		// call here passes repeat false.
		bool up = !(bool)updateTable["up"];
		bool bounce = !(bool)updateTable["bounce"];
		
		if( shouldRepeat )
		{
			
			tweenomatic(tweenName,tweenTime,0f,shouldRepeat,up,bounce);
		}


		// The end of the fade to black triggers the scene load.
		if ( tweenName == "tweenAliveFadeOut2" )
		{
			startGame();
		}
	}

	/// <summary>
	/// offset is the image centre in art units. Example: an 800-wide image at x 1024 has its left
	/// edge at 624, then scaled.
	/// </summary>
	void placeImageAtCenter( Texture2D img, Vector2 offset )
	{	
		
		float adjustment = globals.getArtRatio();
		
		GUI.DrawTexture(new Rect((offset.x - (img.width/2))*adjustment, (offset.y - (img.height/2))*adjustment, img.width*adjustment, img.height*adjustment), img);
	}

	/// <summary>
	/// Aligns to a corner of the artW×artH artboard; any code other than NW, NE or SW is treated as
	/// SE.
	/// </summary>
	void placeImageAtCorner( Texture2D img, int alignment )
	{	
		float adjustment = globals.getArtRatio();
		
		float x = 0f;
		float y = 0f;

		if( alignment == NW )
		{
			x = 0;
			y = 0;
		}
		else if( alignment == NE )
		{
			x = (globals.artW-img.width)*adjustment;
			y = 0;
		}
		else if( alignment == SW )
		{
			x = 0;
			y = (globals.artH-img.height)*adjustment;
		}
		else // SE
		{
			x = (globals.artW-img.width)*adjustment;
			y = (globals.artH-img.height)*adjustment;
		}
		
		GUI.DrawTexture(new Rect(x, y, img.width*adjustment, img.height*adjustment), img);
	}
	
	// Update is called once per frame
	void Update () 
	{
		fadeTime += Time.deltaTime;

		// Cleared every frame so a press counts only while held or newly set; OnGUI reads these
		// and may set them from the buttons.
		contIsPressed = false;
		restIsPressed = false;
		menuIsPressed = false;

		// Space acts as Continue only after a win, matching when that button is shown; Escape acts
		// as Menu.
		if( wonGame && Input.GetKeyDown ( KeyCode.Space ) ){
			contIsPressed = true;
		}
		
		if (Input.GetKeyDown ( KeyCode.Escape ) ){
			menuIsPressed = true;
		}

		

		
	}

	/// <summary>
	/// iTween calls these setters by the tween name passed as onupdate.
	/// </summary>
	public void tweenFadeIn( float val )
	{
		tweenFadeInValue = val;
	}

	public void tweenAliveFadeOut1( float val )
	{
		tweenAliveFadeOut1Value = val;
	}

	public void tweenAliveFadeOut2( float val )
	{
		tweenAliveFadeOut2Value = val;
	}
	
	void OnGUI () 
	{	
		// Disables the buttons while the next scene loads.
		if(loading)
			GUI.enabled = false;

		float adjustment = globals.getArtRatio();
		
		// Starts the fade-in tween on the first GUI call only.
		if( !tutFadeStarted )
		{
			tweenomatic("tweenFadeIn",1f,0f,false,false,false);
			tutFadeStarted = true;
		}
		
		// WHITE UNDERLAY
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height), white, ScaleMode.ScaleAndCrop );
		// The background alpha rises as tweenFadeInValue falls from 1 to 0, fading it in over the
		// white underlay.
		GUI.color = new Color(1f,1f,1f,1f-tweenFadeInValue);
		
		// BACKGROUND
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height), tutBG, ScaleMode.ScaleAndCrop );
		
		GUI.color = new Color(1f,1f,1f,1f);
		
		// Begin artboard
		GUI.BeginGroup(new Rect(Screen.width/2-((globals.artW*adjustment)/2),0,globals.artW*adjustment,globals.artH*adjustment));


		

		if( wasPlayingTutorial )
		{
			float contOffset = 0f;
			if( !wonGame )
			{
				if( TUT_TEXTURE == null )
				{
					TUT_TEXTURE = ( Texture2D )Resources.Load("Tutorial/TUTEND_10_LOSE");
				}
			
				// continue button offset to center the restart and menu buttons.
				contOffset = ( PAUSE_CONTINUE.width / 2 ) * adjustment;
			}
			else
			{
				// Index 10 gives "Tutorial/TUTEND_10" and index 3 gives "Tutorial/TUTEND_03"; on
				// PC, index 4 adds "PC".
				string newPath = "Tutorial/TUTEND_";
				int tutIndex = globals.tutorialIndex;
				if( tutIndex == 10 )
				{
					newPath = newPath + "10";
				}
				else
				{
					newPath = newPath + "0" + tutIndex;	
				}
				
				if( globals.isPC && tutIndex == 4 )
				{
					newPath += "PC";
				}
				
				if( TUT_TEXTURE == null )
				{
					TUT_TEXTURE = ( Texture2D )Resources.Load(newPath);	
				}
			}
			
			
			GUI.color = new Color(1f,1f,1f,1f-tweenFadeInValue);
			
			placeImageAtCenter(TUT_TEXTURE, screenCenter);
			
			GUI.color = new Color(1f,1f,1f,1f);

			float offy = 320f;

			// The angles advance per OnGUI call, not per second, so the bob rate follows how often
			// OnGUI runs.
			continueBobAngle = continueBobAngle + (continueBobSpeed / 60f);
			float continueBobOffset = continueBobAmplitude * Mathf.Sin( continueBobAngle );

			restartBobAngle = restartBobAngle + (restartBobSpeed / 60f);
			float restartBobOffset = restartBobAmplitude * Mathf.Sin( restartBobAngle );

			menuBobAngle = menuBobAngle + (menuBobSpeed / 60f);
			float menuBobOffset = menuBobAmplitude * Mathf.Sin( menuBobAngle );


			// The added 1000 × tweenFadeInValue holds the buttons 1000 units below their place and
			// slides them up as the fade reaches 0. The bob offset is not scaled by the art ratio.
			Rect contRect = new Rect(screenCenter.x * adjustment, continueBobOffset + (screenCenter.y+offy) * adjustment + 1000f * tweenFadeInValue, PAUSE_CONTINUE.width * adjustment, PAUSE_CONTINUE.height * adjustment);
			Texture2D contTexture = PAUSE_CONTINUE;

			Rect menuRect = new Rect((screenCenter.x - PAUSE_CONTINUE.width) * adjustment + contOffset, menuBobOffset + (screenCenter.y+offy) * adjustment + 1000f * tweenFadeInValue, PAUSE_MENU.width * adjustment, PAUSE_MENU.height * adjustment);
			Texture2D menuTexture = PAUSE_MENU;

			Rect restRect = new Rect((screenCenter.x - PAUSE_CONTINUE.width/2) * adjustment + contOffset, restartBobOffset + (screenCenter.y+offy) * adjustment + 1000f * tweenFadeInValue, PAUSE_MENU.width * adjustment, PAUSE_MENU.height * adjustment);
			Texture2D restTexture = PAUSE_RESTART;


			GUI.color = new Color(1f,1f,1f,tweenFadeInValue);
			
			// Hit areas exist only once the fade-in has ended exactly at 0. They are drawn fully
			// transparent and serve only for input; the visible images are drawn after.
			if( tweenFadeInValue == 0f )
			{
				GUI.color = new Color(0f,0f,0f,0f);


				if( wonGame )
				{
					// && binds tighter than ||, so a latched contPressed keeps this true even
					// without a click, and a click is ignored while another button is latched.
					if( GUI.RepeatButton(contRect,black) && !restPressed && !backPressed || contPressed )
					{
						contIsPressed = true;
					}
				}
				
				if( GUI.RepeatButton(menuRect,black) && !restPressed && !contPressed || backPressed )
				{
					menuIsPressed = true;
				}

				if( GUI.RepeatButton(restRect,black) && !backPressed && !contPressed || restPressed )
				{
					restIsPressed = true;
				}	
			}
			
			GUI.color = new Color(1f,1f,1f,1f);
			
			// On the first press a button latches, swaps in its _ON texture and starts the
			// one-second fade to black.
			if( contIsPressed && !contPressed )
			{
				contPressed = true;
				contTexture = PAUSE_CONTINUE_ON;
				tweenomatic("tweenAliveFadeOut2",1f,0f,false,true,false);
			}
			else if( menuIsPressed && !backPressed )
			{
				backPressed = true;
				menuTexture = PAUSE_MENU_ON;
				tweenomatic("tweenAliveFadeOut2",1f,0f,false,true,false);
			}
			else if( restIsPressed && !restPressed )
			{
				restPressed = true;
				restTexture = PAUSE_RESTART_ON;
				tweenomatic("tweenAliveFadeOut2",1f,0f,false,true,false);
			}

			if( wonGame )
			{
				GUI.DrawTexture ( contRect, contTexture, ScaleMode.ScaleToFit ) ;
			}
			GUI.DrawTexture ( menuRect, menuTexture, ScaleMode.ScaleToFit ) ;
			GUI.DrawTexture ( restRect, restTexture, ScaleMode.ScaleToFit ) ;
		}


		
		// End artboard
		GUI.EndGroup();

		// Clears any GUI transform so the black overlay covers the whole screen at the fade-out
		// alpha.
		GUI.matrix = Matrix4x4.identity;
		
		// Fade in to black
		GUI.color = new Color(1f,1f,1f,tweenAliveFadeOut2Value);
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, Screen.height), black, ScaleMode.ScaleAndCrop ) ;

		GUI.color = new Color(1f,1f,1f,1f);
	}

	void startGame()
	{
		// The loading flag makes repeated calls start the coroutine only once.
		if(!loading)
		{
			loading = true;
			StartCoroutine( "loadLevel" );
		}
	}
	
	IEnumerator loadLevel()
	{
		globals.resetBoxValues();

		// Cleared so the next end screen does not reuse this result.
		globals.wonGame = false;

		if( menuPressed || backPressed )
		{
			globals.loadNextScene = menuScene;
		}
		else
		{
			// Restart lowers tutorialIndex by one (3 becomes 2), never below 0; Continue leaves it
			// unchanged.
			if( restPressed && globals.tutorialIndex > 0 )
			{
				globals.tutorialIndex -= 1;
			}

			// Index 10 goes to the size scene; a Restart at 10 first drops it to 9, which goes to
			// the game scene.
			if( globals.tutorialIndex == 10 )
			{
				globals.loadNextScene = sizeScene;
			}
			else
			{
				globals.loadNextScene = gameScene;
			}
		}
		
		// Always loads the loading scene, passing the real destination through
		// globals.loadNextScene.
		async = Application.LoadLevelAsync("BOX_LOADING");
		yield return async;
		async.allowSceneActivation = true; // Activate the loaded scene after all is loaded.
	}
}
