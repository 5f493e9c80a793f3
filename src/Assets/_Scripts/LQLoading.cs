/*
 * Runs the loading screen shown between zones, with shared game state kept in the static globals
 * class. Each frame, once globals.loadedAllLevels is true, Update finds the current zone's entry
 * in globals.mapStorageInfos. One time only, it then decides whether this is a new game, the first
 * load of a save, or the next level. It also picks the scene to load: the level scene, a cutscene
 * when checkForCutscenes reports one not yet seen, or LQ_RODEO for NUC3. When loadingTimer reaches
 * 1, the loadScene coroutine starts the asynchronous load. Meanwhile the runner sprite, vignette
 * and spinner fade in with loadingAlpha, and OnGUI draws the tips that setupTips chose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All methods here read and write the static globals fields, so the order of calls inside Update
/// decides which zone values each step sees.
/// </summary>
public class LQLoading : MonoBehaviour {

	//LQLoading.cs
	//loads scenes and deals with mood between zones
	
	private AsyncOperation async;
	
	public tk2dSprite vignette;
	public tk2dAnimatedSprite sc;
	public tk2dAnimatedSprite spinny;
	public Camera cam;
	
	public bool firstTime = false;
	
	/// <summary>
	/// When false, the spinner is drawn fully transparent; the cutscene and NUC3 branches turn it
	/// off.
	/// </summary>
	public bool showSpinny = false;
	
	/// <summary>
	/// True once currentMapStorageInfoIndex is resolved; it stops the per-frame zone lookup and
	/// lets the loading animation be set up.
	/// </summary>
	private bool gotNextLevelIndex = false;
	
	/// <summary>
	/// Taken from globals.loadNextScene when the component is created; "LQ_SCENE" and "END" select
	/// the Update branches, which may rewrite it before loadScene passes it to LoadLevelAsync.
	/// </summary>
	string nextScene = globals.loadNextScene;
	
	/// <summary>
	/// One-shot flag for the animation and tip setup; OnGUI draws nothing until it is true.
	/// </summary>
	private bool setupNextLevelAnim = false;
	
	/// <summary>
	/// Set before the coroutine starts so that loadScene is started only once.
	/// </summary>
	private bool loading = false;
	
	private bool activationallowed = false;
	private bool done = false;
	private float howdone = 0;
	/// <summary>
	/// The coroutine waits this long after loadingTimer reaches 1, so a load starts about three
	/// seconds after the screen appears if levels are already loaded.
	/// </summary>
	float secondsToWait = 2;
	
	/// <summary>
	/// Seconds since the screen started or since the last reset; loadingAlpha is this value capped
	/// at 1, e.g. 0.4 s gives alpha 0.4.
	/// </summary>
	float loadingTimer = 0;
	float loadingAlpha = 0;
	
	/// <summary>
	/// Tracks the current horizontal flip of the runner sprite, so FlipX is called only when a zone
	/// wants the other direction.
	/// </summary>
	public bool facingRight = true;
	
	/// <summary>
	/// One-shot guard so the new-game, save-load or next-level decision and the zone advance run a
	/// single time.
	/// </summary>
	bool resetValues = false;
	
	/// <summary>
	/// Text and image names filled by setupTips; a null entry is simply not drawn by OnGUI.
	/// </summary>
	string topText = null;
	string midText = null;
	string botText = null;
	string centerImage = null;
	string topImage = null;
	string botImage = null;
	
	string botLeftImage = null;
	string botRightImage = null;
	
	/// <summary>
	/// Clip suffix appended to "sc_r_" when playing the runner, e.g. "run" plays "sc_r_run".
	/// </summary>
	string loadingAnim = "run";
	
	/// <summary>
	/// Opaque text colour; makeLabel replaces its alpha with loadingAlpha so the text fades with
	/// the rest.
	/// </summary>
	Color textColor = new Color( 105f/255f, 45f/255f, 122f/255f, 1);

	int languageIndex = 0;

	/// <summary>
	/// Records which game-state branch Update took, as a readable public field.
	/// </summary>
	public string debugMessage = "no message";
	

	/// <summary>
	/// Shifts the zone window by one: lastZone takes currentZone, and currentZone takes nextZone.
	/// nextZone is left as it was, so afterwards currentZone equals nextZone. For example, ZTG2,
	/// ZTG3, ZTG3 becomes ZTG3, ZTG3, ZTG3 for last, current and next.
	/// </summary>
	public void advanceLQValuesToNextZone()
	{
		Debug.Log ("RESET VALUES LQ");
		Debug.Log("CHANGING ZONES " + globals.lastZone + "  " + globals.currentZone + "  " + globals.nextZone + " TO...");
		globals.lastZone = globals.currentZone;
		globals.currentZone = globals.nextZone;
		Debug.Log("NEW ZONES " + globals.lastZone + "  " + globals.currentZone + "  " + globals.nextZone );
		
		// Entering NUC3 shifts the zones but keeps every other piece of level state as it was.
		if(globals.currentZone.Equals("NUC3"))
		{
			
		}
		else
		{
			// Tests the first letter of nextZone, which now equals the new currentZone.
			if(globals.nextZone[0]=='G' || globals.nextZone[0]=='L' || globals.nextZone[0]=='B')
			{
				//coming from levels without gravity so no quarks!
				globals.quarksRespawnAfterUse = false;
				// A fresh array of length TOTAL holds only zeros, so every carried quark count is
				// discarded.
				globals.quarkCount = new int[(int)globals.qTypes.TOTAL];
				Debug.Log ("QUARKS DO NOT RESPAWN");
			}
			else
			{
				globals.quarksRespawnAfterUse = true;
				Debug.Log ("QUARKS RESPAWN");
			}
			
			globals.enteringEnclosure = false;
			
			// Update's index lookup ran earlier this frame with the old currentZone; clearing this
			// makes it run again next frame and find the new zone's entry.
			gotNextLevelIndex = false;
			
			globals.preppedBackgrounds = false;
			globals.tileMapCreated = false;
			
			//default values
			globals.resetLQLevelValues();
			
			globals.paused = false;
			globals.foundCatAtStart = false;
			globals.canMove = false;
			globals.levelStarted = false;
			
			globals.levelOver = false;
			
			globals.touchingPoison = false;
			globals.poisonBounceRight = false;
			globals.lastSafePlace = new Vector3(0,0,0);
			// Restores normal time speed whatever the previous level left it at.
			Time.timeScale = 1;
			// Restarts the fade-in and the one-second wait before loadScene is started.
			loadingTimer = 0;
			
			globals.isDead = false;
		}
	}


	
	
	/// <summary>
	/// Defaults for a brand-new game; unlike loadLQGameValues, it reads no saved player data.
	/// </summary>
	public void resetLQGameValues()
	{
		//reset player
		globals.quarksRespawnAfterUse = true;
		globals.quarksRespawnInOriginalPlace = true;
		globals.quarksCarriedOverStartAtBottom = false;
		
		globals.isDead = false;
		globals.levelOver = false;
		globals.gameOver = false;
	}
	
	
	public void loadLQGameValues()
	{
		//reset player
		globals.quarksRespawnAfterUse = true;
		globals.quarksRespawnInOriginalPlace = true;
		globals.quarksCarriedOverStartAtBottom = false;
		
		globals.firstLoadFromSavedGame = true;
		
		globals.player.loadData();	
		
		// Runs after loadData, so a loaded game always starts with 9 hit points whatever was
		// saved.
		globals.player.playerData.hitPoints = 9;
		
		globals.isDead = false;
		globals.levelOver = false;
		globals.gameOver = false;
	}
	
	
	
	
	// Use this for initialization
	void Start () {
		Screen.showCursor = false;
	}
	
	
	
	
	// Update is called once per frame
	void Update () {
		
		// Zone resolution, scene choice and the load itself wait for all levels to be loaded; the
		// fade code below runs regardless.
		if(globals.loadedAllLevels)
		{
			if(nextScene.Equals("LQ_SCENE")&&!gotNextLevelIndex)
			{
				int ind = -1;
				Debug.Log ("map storage length = " + globals.mapStorageInfos.Length + " finallevel=" + globals.mapStorageInfos[globals.mapStorageInfos.Length-1].ZoneName);
				for(int i=0; i<globals.mapStorageInfos.Length; ++i)
				{
					Debug.Log ("ARRAY mapIndex=" + i + " zonename=" + globals.mapStorageInfos[i].ZoneName + "  currentZone=" + globals.currentZone);
					if(globals.mapStorageInfos[i].ZoneName.Equals(globals.currentZone))
					{
						ind = i;
						Debug.Log ("ARRAY found it!");
						// Setting the counter to the length ends the loop, so the first entry
						// whose ZoneName matches wins.
						i = globals.mapStorageInfos.Length;
					}
				}
				if(ind!=-1)
				{
					Debug.Log ("setting level index to " + ind + " because currentzone is " + globals.currentZone);
					globals.currentMapStorageInfoIndex = ind;
					gotNextLevelIndex = true;
				}
				    //if it didnt find that current zone, it must be the nuc 3, or it's a new game!
				else if(globals.currentZone.Equals("NUC3"))
				{
					Debug.Log ("It's NUC 3!");
				}
				else
				{
					// lastZone is overwritten before the game-state check below in the same frame.
					// So an unknown zone reaches the "next level" branch there unless
					// generateNewLevels is set; gotNextLevelIndex stays false, so TUT1 is looked
					// up next frame.
					Debug.Log ("Zone " + globals.currentZone + " DOES NOT EXIST, must be new game");
					ind = 0;
					globals.lastZone = "TUT1";
					globals.currentZone = "TUT1";
					globals.nextZone = "TUT1";
					globals.currentMapStorageInfoIndex = 0;
				}
			}
			
			
			
			if(!resetValues)
			{
				
				
				if(nextScene.Equals("LQ_SCENE"))
				{
					
					GUI.enabled = false;
					
					//set variables depending if its new game, used to die, first load...
					//It's a brand new game!
					//If we have reset, or no save file lastZone=new
					if(globals.lastZone.Equals("NEW")||globals.generateNewLevels)
					{
						Debug.Log ("++++++++++ITS A BRAND NEW GAME");
						debugMessage = "ITS A BRAND NEW GAME " + nextScene;
						resetLQGameValues();
					}
					else if(globals.lastZone.Equals("SAVEGAME"))
					{
						Debug.Log ("==========+ITS FIRST LOAD OF A SAVED GAME");
						debugMessage = "ITS A FIRST LOAD " + nextScene;
						loadLQGameValues();
					}
					else
					{	
						Debug.Log ("...........ITS JUST THE NEXT LEVEL");
						debugMessage = "ITS THE NEXT LEVEL " + nextScene;
					}
					
					// checkForCutscenes also marks the cutscene as seen and saves, so a given name
					// is returned only until its task flag is stored.
					string cutscene = checkForCutscenes(globals.nextZone);
					
					if(cutscene == null)
					{
						// Zones advance only when no cutscene plays; on the cutscene path
						// currentZone is still the zone being left.
						advanceLQValuesToNextZone();
						
						if(globals.nextZone.Equals("NUC3"))
						{
							gotNextLevelIndex = false;
							// After this, the lookup and animation setup never run, because both
							// need LQ_SCENE or the index flag. The fade branch also keeps every
							// sprite clear unless nextZone is TUT1.
							nextScene = "LQ_RODEO";
							showSpinny = false;
							Debug.Log ("FINAL BOSS LEVEL");
						}
					}
					else
					{
						globals.nextCutscene = cutscene;
						// Marking the index as found lets the animation setup below run this same
						// frame, using the index already resolved.
						gotNextLevelIndex = true;
						nextScene = "LQ_CUTSCENE";
						showSpinny = false;
						Debug.Log ("Cutscene = " + globals.nextCutscene);
					}
					
					resetValues = true;
				}
				else if(nextScene.Equals("END"))
				{
					
					//do cutscenes - check flags
					
					globals.nextCutscene = checkForCutscenes("END");
					
					nextScene = "LQ_CUTSCENE";
					showSpinny = false;
					Debug.Log ("Cutscene = " + globals.nextCutscene);
					
					resetValues = true;
					
				}
			}
			
			
			
			
			
			//show animations before we load
			
			if(!loading&&loadingTimer>=1)
			{
				loading = true;
				// Started by name through the string overload of StartCoroutine.
				StartCoroutine("loadScene");
			}
			
			
			//setup up the animations based on the level you're about to load
			if(gotNextLevelIndex&&!setupNextLevelAnim)
			{
				// Runs after the scene decision above, so setupTips sees the final value of
				// nextScene.
				loadingAnim = globals.mapStorageInfos[globals.currentMapStorageInfoIndex].loadingAnim;
				if(globals.mapStorageInfos[globals.currentMapStorageInfoIndex].loadingFacingRight != facingRight)
				{
					// FlipX toggles the sprite, so facingRight is flipped with it to stay in step.
					sc.FlipX();
					facingRight = !facingRight;
				}
				
				
				if(loadingAnim == null)
				{
					loadingAnim = "run";
				}
				
				setupTips(globals.mapStorageInfos[globals.currentMapStorageInfoIndex].ZoneName);
				
				setupNextLevelAnim = true;
			}
			
			
			
			if(async != null)
			{
				done = async.isDone;
				activationallowed = async.allowSceneActivation;
				howdone = async.progress;
			}
			
			
		}//loading all levels
		
		
		loadingTimer+= Time.deltaTime * 1;
		// Alpha ramps linearly over the first second, e.g. 0.25 s gives 0.25, and then holds at 1.
		if(loadingTimer>1) loadingAlpha = 1;
		else loadingAlpha = loadingTimer;
		// Only the level scene shows the runner, vignette and spinner. For other scenes they are
		// cleared, except when nextZone is TUT1, where their colours are left unchanged.
		if(nextScene.Equals("LQ_SCENE"))
		{
			// Restarts the clip whenever it is not playing, and registers sameAnimAgain so the
			// clip repeats after each completion.
			if(!sc.IsPlaying("sc_r_" + loadingAnim))
			{
				sc.Play("sc_r_" + loadingAnim);
				sc.animationCompleteDelegate =  new tk2dAnimatedSprite.AnimationCompleteDelegate(sameAnimAgain);
			}
			
			vignette.GetComponent<tk2dSprite>().color = new Color (83f/255f, 36f/255f, 94f/255f, loadingAlpha);
			// The runner is tinted black, so it shows as a fading silhouette.
			sc.GetComponent<tk2dAnimatedSprite>().color = new Color(0, 0, 0, loadingAlpha);
			
			if(showSpinny)
			{
				spinny.GetComponent<tk2dAnimatedSprite>().color = new Color (1, 1, 1, loadingAlpha);
			}
			else
			{
				spinny.GetComponent<tk2dAnimatedSprite>().color = Color.clear;
			}
		}
		else if(!globals.nextZone.Equals("TUT1"))
		{
			loadingAlpha = 0;
			
			vignette.GetComponent<tk2dSprite>().color = Color.clear;
			sc.GetComponent<tk2dAnimatedSprite>().color = Color.clear;
			spinny.GetComponent<tk2dAnimatedSprite>().color = Color.clear;
		}
		
		
	}//update
	
	/// <summary>
	/// Maps a zone to a cutscene name the first time that zone is reached. It sets the matching
	/// task flag and saves tasks at once, and returns null for other zones or when the flag is
	/// already set.
	/// </summary>
	string checkForCutscenes(string nextZone)
	{
		//check for cutscenes
		
		//intro before level 1 game
		if(nextZone.Equals("TUT1"))
		{
			if(!globals.taskArray[globals.TASKintroCutscene])
			{
				globals.taskArray[globals.TASKintroCutscene] = true;
				globals.player.saveTasksOnly();
				return "INTRO";
			}
		}
		//anti 1 before ZOO level 1
		else if(nextZone.Equals("ZOO"))
		{
			if(!globals.taskArray[globals.TASKanti1Cutscene])
			{
				globals.taskArray[globals.TASKanti1Cutscene] = true;
				globals.player.saveTasksOnly();
				return "ANTI1";
			}
		}
		//anti 2 before gluon 1 level 3
		else if(nextZone.Equals("ZTG3"))
		{
			// Also needs TASKcharmGLUany; without it the flag stays unset, so the cutscene can
			// still trigger on a later visit.
			if(!globals.taskArray[globals.TASKanti2Cutscene] && globals.taskArray[globals.TASKcharmGLUany])
			{
				globals.taskArray[globals.TASKanti2Cutscene] = true;
				globals.player.saveTasksOnly();
				return "ANTI2";
			}
		}
		//anti 3 before lepton 1 level 3
		else if(nextZone.Equals("ZTL3"))
		{
			if(!globals.taskArray[globals.TASKanti3Cutscene] && globals.taskArray[globals.TASKcharmLEPany])
			{
				globals.taskArray[globals.TASKanti3Cutscene] = true;
				globals.player.saveTasksOnly();
				return "ANTI3";
			}
		}
		//anti 4 before nuc 1
		else if(nextZone.Equals("NUC1"))
		{
			if(!globals.taskArray[globals.TASKanti4Cutscene])
			{
				globals.taskArray[globals.TASKanti4Cutscene] = true;
				globals.player.saveTasksOnly();
				return "ANTI4";
			}
		}
		//nuc 2 before nuc 3
		else if(nextZone.Equals("NUC2"))
		{
			if(!globals.taskArray[globals.TASKpenultimateCutscene])
			{
				globals.taskArray[globals.TASKpenultimateCutscene] = true;
				globals.player.saveTasksOnly();
				return "PENULTIMATE";
			}
		}
		//nuc 3 before boson rodeo
		else if(nextZone.Equals("NUC3"))
		{
			if(!globals.taskArray[globals.TASKbosonCutscene])
			{
				globals.taskArray[globals.TASKbosonCutscene] = true;
				globals.player.saveTasksOnly();
				return "BOSONRODEO";
			}
		}
		//end game
		else if(nextZone.Equals("END"))
		{
			if(!globals.taskArray[globals.TASKfinalCutscene])
			{
				globals.taskArray[globals.TASKfinalCutscene] = true;
				globals.player.saveTasksOnly();
				return "FINAL";
			}
		}
		
		return null;
	}
	
	//do gui elements after the doodles fade out
	void OnGUI()
	{
		// Boxes and font sizes scale with the screen. At 1920x1080 the top box starts at y 216 and
		// is 108 high; the fonts are 64, 48 and 38, since integer division truncates 1920/50.
		if(setupNextLevelAnim)
		{
			
			
			//gui text depedant on level - fade in with main render
			
			Rect topTextBox = new Rect(0, Screen.height * .2f, Screen.width, Screen.height * .1f);
			Rect midTextBox = new Rect(0, Screen.height * .7f, Screen.width, Screen.height * .05f);
			Rect botTextBox = new Rect(0, Screen.height * .75f, Screen.width, Screen.height * .05f);
			
			if(topText != null)
			{
				makeLabel(topText, topTextBox, Screen.width/30, textColor, loadingAlpha);
			}
			
			if(midText != null)
			{
				makeLabel(midText, midTextBox, Screen.width/40, textColor, loadingAlpha);
			}
			
			if(botText != null)
			{
				makeLabel(botText, botTextBox, Screen.width/50, textColor, loadingAlpha);
			}
			
			
			// Draws after the labels, so images appear on top of any overlapping text.
			makeImages(loadingAlpha);
		}
	}



	/// <summary>
	/// Loads each named texture from Resources on every OnGUI call, first from the UI folder for
	/// the current language, then from the ENG folder.
	/// </summary>
	void makeImages(float alpha)
	{
		//gui text depedant on level - fade in with main render
		if(botImage != null)
		{
			Texture2D image = (Texture2D)Resources.Load("UI/" + globals.language + "/TUT/" + botImage);
			
			
			if(image == null)
			{
				Debug.Log("Image not found " + botImage);
				image = (Texture2D)Resources.Load("UI/ENG/TUT/" + botImage);
			}
			
			if(image != null)
			{
				GUI.color= new Color(1, 1, 1, alpha);
				GUI.DrawTexture (new Rect (0, Screen.height*.6f, Screen.width, Screen.height*.35f), image, ScaleMode.ScaleToFit);
				// Resets the tint so that later GUI drawing is not faded.
				GUI.color = Color.white;
			}
		}
		
		//2x images
		if(botLeftImage != null)
		{
			Texture2D image = (Texture2D)Resources.Load("UI/" + globals.language + "/TUT/" + botLeftImage);
			
			if(image == null)
			{
				Debug.Log("Image not found " + botLeftImage);
				image = (Texture2D)Resources.Load("UI/ENG/TUT/" + botLeftImage);
			}
			
			if(image != null)
			{
				GUI.color= new Color(1, 1, 1, alpha);
				// The left image uses the left 40% of the width, and the right image starts at
				// 60%, leaving a gap between them.
				GUI.DrawTexture (new Rect (0, Screen.height*.6f, Screen.width*.4f, Screen.height*.35f), image, ScaleMode.ScaleToFit);
				GUI.color = Color.white;
			}
			else
			{
				Debug.Log ("Image not found " + botLeftImage);
			}
		}
		
		if(botRightImage != null)
		{
			Texture2D image = (Texture2D)Resources.Load("UI/" + globals.language + "/TUT/" + botRightImage);
			
			if(image == null)
			{
				Debug.Log("Image not found " + botRightImage);
				image = (Texture2D)Resources.Load("UI/ENG/TUT/" + botRightImage);
			}
			
			if(image != null)
			{
				GUI.color= new Color(1, 1, 1, alpha);
				GUI.DrawTexture (new Rect (Screen.width*.6f, Screen.height*.6f, Screen.width*.3f, Screen.height*.35f), image, ScaleMode.ScaleToFit);
				GUI.color = Color.white;
			}
			else
			{
				Debug.Log ("Image not found " + botRightImage);
			}
		}
		
		
		if(centerImage != null)
		{
			Texture2D image = (Texture2D)Resources.Load("UI/" + globals.language + "/TUT/" + centerImage);
			
			if(image == null)
			{
				Debug.Log("Image not found " + centerImage);
				image = (Texture2D)Resources.Load("UI/ENG/TUT/" + centerImage);
			}
			
			if(image != null)
			{
				GUI.color = new Color(1, 1, 1, alpha);
				// The center image is fitted to the whole screen, keeping its aspect ratio.
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), image, ScaleMode.ScaleToFit);
				GUI.color = Color.white;
			}
			else
			{
				Debug.Log ("Image not found " + centerImage);
			}
		}

	}
	
	//make a label with a certain height font in a certain area on screen
	void makeLabel(string textString, Rect textBox, float fontSize, Color textColor, float textAlpha)
	{
		// A new style is built on each call; fontSize is truncated to int, and only the alpha of
		// the given colour is replaced.
		GUIStyle textStyle = new GUIStyle();
		textStyle.alignment = TextAnchor.MiddleCenter;
		textStyle.font = (Font)Resources.Load("Fonts/League_Gothic-webfont");
		textStyle.fontSize = (int)(fontSize);
		textStyle.wordWrap = true;
		textStyle.normal.textColor= new Color(textColor.r, textColor.g, textColor.b, textAlpha);
		
		float artRatio = globals.getArtRatio();
		
		GUI.Label(textBox, textString, textStyle);
	}
	
	
	/// <summary>
	/// Waits secondsToWait, then starts LoadLevelAsync on nextScene. Yielding the operation resumes
	/// the coroutine only once the load reports completion.
	/// </summary>
	IEnumerator loadScene()
	{
		yield return new WaitForSeconds(secondsToWait);
		async = Application.LoadLevelAsync(nextScene);
		yield return async;
		loadingTimer = 1;
	}
	
	public void activateScene()
	{
		// Needs async, which exists only after loadScene has called LoadLevelAsync.
		async.allowSceneActivation = true;
	}
	
	
	/// <summary>
	/// Replays the sprite's current clip and registers itself again, which keeps the runner
	/// looping.
	/// </summary>
	void sameAnimAgain(tk2dAnimatedSprite sprite, int clipId)
	{
		sc.Play();
		sc.animationCompleteDelegate =  new tk2dAnimatedSprite.AnimationCompleteDelegate(sameAnimAgain);
	}
	
	
	
	
	/// <summary>
	/// Chooses the tip text and images from globals.currentZone, lastZone and nextScene, then
	/// stores the text in topText, midText and botText for OnGUI.
	/// </summary>
	void setupTips(string zoneName)
	{
		//rotatable spam tips
		int rotatorSpamLength = 12;
		
		//the spam tips and the info tips
		//lots of text in here, don't want to weight this too heavy
		string[] spamTips = 
		{
			"tip_qpond_b", 
			"tip_nasties", 
			"tip_stuck", 
			"tip_top", 
			"info_up_2", 
			"info_up_3", 
			"info_down_3", 
			"info_top_3", 
			"info_bottom_2", 
			"info_bottom_3", 
			"info_gluons_2", 
			"tip_lep1_c", 
			"tip_UUU", 
			"tip_DDD", 
			"tip_TTT", 
			"tip_BBB", 
			"tip_DDU", 
			"tip_TTU", 
			"tip_BBU", 
			"tip_DDT", 
			"tip_BBD", 
			"tip_BBT", 
			"tip_DTU", 
			"tip_BDU", 
			"tip_BTU", 
			"tip_BDT",
			"tip_BDT2"
		};
		
		
		string topTipstring = null;
		string spamTipstring = null;
		string botTipstring = null;
		
		//text instructions for first levels
		Debug.Log ("setup tips");
		
		// After an advance, currentZone is the zone about to load; on the cutscene path it is
		// still the zone being left.
		if(globals.currentZone.Equals("TUT1"))
		{
			Debug.Log ("TUT1");
			if(nextScene.Equals("LQ_CUTSCENE"))
			{
				Debug.Log ("cutscene");
				spamTipstring = Localization.Translate("tip_tut1");
				
				if(globals.language.Equals("ENG"))
				{
					// In English, the translated tip is replaced by these literal strings.
					spamTipstring = "Please wait while complex game theory algorithm is applied to generate random zoo layout*";
					botTipstring = "*okay, it's not really that complex, but the random part is true.";
				}
				
				Debug.Log (spamTipstring);
			}
			else
			{
				centerImage = "TIP_CATQUARK";
			}
				
		}
		else if(globals.currentZone.Equals("TUT2"))
		{
			spamTipstring = Localization.Translate("tip_stuck");
		}
		else if(globals.currentZone.Equals("TUTQUARK"))
		{
			topTipstring = Localization.Translate("tip_tutq");
			
			botLeftImage = "Controls_Left";
			botRightImage = "Controls_Right";
		}
		else if(globals.currentZone.Equals("QPOND"))
		{
			topTipstring = Localization.Translate("tip_qpond");
			spamTipstring = Localization.Translate("tip_qpond_b");
		}
		else if(globals.currentZone.Equals("ZTQ1") && globals.lastZone.Equals("QPOND"))
		{
			topTipstring = Localization.Translate("tip_ztq");
		}
		else if(globals.currentZone.Equals("ZTG1") && globals.lastZone.Equals("ZOO"))
		{
			spamTipstring = Localization.Translate("tip_glu1_b");
		}
		else if(globals.currentZone.Equals("ZTL1") && globals.lastZone.Equals("ZOO"))
		{
			spamTipstring = Localization.Translate("tip_lep1_c");
		}
		else if(globals.currentZone.Equals("ZTB1") && globals.lastZone.Equals("ZOO"))
		{
			spamTipstring = Localization.Translate("tip_bos1_b");
		}
		else if(globals.currentZone.Equals("GLU1") && globals.lastZone.Equals("ZTG3"))
		{
			centerImage = "TIP_GLUONS";
		}
		else if(globals.currentZone.Equals("LEP1") && globals.lastZone.Equals("ZTL3"))
		{
			centerImage = "TIP_LEPTONS";
		}
		else if(globals.currentZone.Equals("BOS1") && globals.lastZone.Equals("ZTB3"))
		{
			centerImage = "TIP_BOSONS";
		}
		else if(globals.currentZone.Equals("NUC1"))
		{
			Debug.Log ("NUC1");
			if(nextScene.Equals("LQ_CUTSCENE"))
			{
				Debug.Log ("cutscene");
			}
			else
			{
				topTipstring = Localization.Translate("tip_nuc1");
				spamTipstring = Localization.Translate("tip_ztq_b");
			}
		}
		else if(globals.currentZone.Equals("NUC2"))
		{
			Debug.Log ("NUC2");
			if(nextScene.Equals("LQ_CUTSCENE"))
			{
				Debug.Log ("cutscene");
			}
			else
			{
				topTipstring = Localization.Translate("tip_run");
			}
		}
		else if(globals.currentZone.Equals("NUC3"))
		{
			Debug.Log ("NUC3");
			if(nextScene.Equals("LQ_CUTSCENE"))
			{
				Debug.Log ("cutscene");
			}
			else
			{
				topTipstring = Localization.Translate("tip_antistrange");
				spamTipstring = Localization.Translate("tip_antistrange2");
			}
		}
		else
		{
			//it must be some other level index, so find the correct one
			//Otherwise its the general level, so pick a random spamtip
			int unlockedQuarks = 0;
			// Counts the quark tasks that are set, from TASKUUU to TASKBDT inclusive.
			for(int i=globals.TASKUUU;i<=globals.TASKBDT;i++)
			{
				if(globals.taskArray[i])
				{
					unlockedQuarks++;
				}
			}
			
			// The range is exclusive at the top, so with no unlocks the index is 0 to 11, one of
			// the twelve general tips.
			int spamTipIndex = UnityEngine.Random.Range (0,rotatorSpamLength+unlockedQuarks);
			if(spamTipIndex>rotatorSpamLength)
			{
				// Maps a roll above 12 to the n-th unlocked task. With unlocked offsets 0, 2 and
				// 5, a roll of 14 gives n = 2, stops at offset 2 and uses index 14, tip_TTT.
				unlockedQuarks=spamTipIndex-rotatorSpamLength;
				for(int i=globals.TASKUUU;i<=globals.TASKBDT;i++)
				{
					if(globals.taskArray[i])
					{
						unlockedQuarks--;
					}
					
					if(unlockedQuarks<=0)
					{
						spamTipIndex = i-globals.TASKUUU+rotatorSpamLength;
						i = globals.TASKBDT+1;
					}
					
				}
			}
			
			spamTipstring = Localization.Translate(spamTips[spamTipIndex]);
		}
		
		
		topText = topTipstring;
		// The spam tip goes in the middle text slot.
		midText = spamTipstring;
		botText = botTipstring;
		
	}
	
}
