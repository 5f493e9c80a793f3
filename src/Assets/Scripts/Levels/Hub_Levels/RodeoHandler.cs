/*
 * Runs one level scene: it spawns a pool of strangelet enemies, plays a timed death-and-reset
 * sequence, raises a head graphic from the bottom edge when a quark button is pressed, ends the
 * level with a sound and a scene load, and drives a pause menu. Update advances the timers and
 * flags, and OnGUI reads those same fields to draw. It also shares state with the static globals
 * class (isDead, paused, canMove, levelOver). Start must run first, because it fills the
 * strangelet array and works out the head rectangles that OnGUI uses.
 */
using UnityEngine;
using System.Collections;

public class RodeoHandler : MonoBehaviour {

	/// <summary>
	/// Cycles from 0 toward 5. It starts at 4 so the head graphic begins hidden, because any value
	/// of 4 or more gives a height of 0.
	/// </summary>
	float strangeTimer = 4;
	/// <summary>
	/// -1 means no death sequence is running. During a death it climbs at 1.25 per second; OnGUI
	/// keys its overlay phases to the ranges (0,1], (1,2] and above 2.
	/// </summary>
	float resetLevelTimer = -1;

	AsyncOperation async = null;

	public GameObject scObject;
	public GameObject antiObject;
	public GameObject [] strangelets;

	public AudioSource MusicPlayer;
	public AudioSource FXPlayer;
	public AudioSource VoicePlayer;
	private bool started = true;
	/// <summary>
	/// These flags give edge detection: a direction counts only on the frame the stick leaves its
	/// rest zone, so holding the stick moves the selection once.
	/// </summary>
	private bool vertical_axis_zero = true;
	private bool horizontal_axis_zero = true;
	private int maxStrangelets = 30;

	/// <summary>
	/// Ranges from 0 to 1. OnGUI squares it, so the head eases near the bottom.
	/// </summary>
	private float strangeHeight;

	public Texture2D PAUSE;

	public Texture2D BlackBG;

	public Texture2D Dead_SCIsDead;
	public Texture2D Dead_SCIsAlive;
	public Texture2D Dead_Sun;
	public Texture2D Dead_Rays1;
	public Texture2D Dead_Rays2;
	public Texture2D StrangeHead;

	public Texture2D pauseWord;
	public Texture2D continue_on;
	public Texture2D continue_off;
	public Texture2D menu_on;
	public Texture2D menu_off;

	public Texture2D restart_on;
	public Texture2D restart_off;

	public Texture2D pauseStrangeLeft;
	public Texture2D pauseStrangeRight;
	string pauseContinueText;

	bool continueSelected = false;
	bool restartSelected = false;
	bool menuSelected = false;

	float levelOverTimer;
	bool resetLevel;
	bool isDeadLocal;

	float SCatHead_StartX;
	float SCatHead_StartY;
	float SCatHead_Width;
	float SCatHead_Height;
	/// <summary>
	/// This pixel gap from the top is not multiplied by the override ratio.
	/// </summary>
	float SCatHead_BufferFromTop = 10;

	float Shine_StartX;
	float Shine_StartY;
	float Shine_Width;
	float Shine_Height;
	/// <summary>
	/// Measured in degrees; at 10 degrees per second a full turn of the shine takes 36 seconds.
	/// </summary>
	float rotSpeed = 10;
	float rotAngle = 10;
	Vector2 headCenter;
	float healthAlpha;
	
	public Texture2D [] HealthTex;
	public Texture2D Shine1;
	public Texture2D Shine2;
	public Texture2D Death;
	/// <summary>
	/// Indexes HealthTex, where 4 is the alive frame, so the array needs at least five entries.
	/// </summary>
	int healthIndex = 4;

	float UScale = 1;
	float DScale = 1;
	float TScale = 1;
	float BScale = 1;
	float CScale = 1;
	float maxScale = 1.5f;

	// Use this for initialization

	float myOverride;
	float fadeIn = -1;
	float fadeOut;
	float speedPromptTimer = -1;
	/// <summary>
	/// Clears the level flags and restores timeScale, because the static globals carry values over
	/// from earlier scenes. The head rectangles are computed only here, so a later screen resize
	/// does not move them.
	/// </summary>
	void Start () {
		globals.levelOver = false;
		globals.paused = false;
		Time.timeScale = 1;
		MusicPlayer.volume = globals.musicLevel;
		if(!MusicPlayer.isPlaying){
			MusicPlayer.Play();
		}
		strangelets = new GameObject[maxStrangelets];
		resetAllStrangelets();
		myOverride = (globals.OverrideRatio());
		// Clamping the ratio to at least 1 means the textures are never drawn smaller than their
		// native size.
		if(myOverride<1)myOverride =1;
		// For example, a 200x200 texture with a ratio of 1.5 is drawn 300 pixels high, so centre y
		// = 10 + 150 = 160 and SCatHead_StartY = 10.
		headCenter = new Vector2(Screen.width/2,SCatHead_BufferFromTop + HealthTex[0].height*myOverride/2f);
		SCatHead_StartX = headCenter.x - (HealthTex[0].width*myOverride)/2f;
		SCatHead_StartY = headCenter.y - (HealthTex[0].height*myOverride)/2f;
		SCatHead_Width = HealthTex[0].width*myOverride;
		SCatHead_Height = HealthTex[0].height*myOverride;

		Shine_StartX = headCenter.x - (Shine1.width*myOverride)/2f;
		Shine_StartY = headCenter.y - (Shine1.height*myOverride)/2f;
		Shine_Width = (Shine1.width*myOverride);
		Shine_Height = (Shine1.height*myOverride);

		globals.canMove = true;

		pauseContinueText = Localization.Translate("pause_continue");
		globals.player.getPlayerDataFromGame(true);
		globals.player.savePlayerDataToMemory();
	}

	/// <summary>
	/// Used both in Start and during the death reset. Each slot's old instance is destroyed and a
	/// fresh one is spawned at the origin, so the pool always ends up holding maxStrangelets
	/// objects.
	/// </summary>
	void resetAllStrangelets(){
		for(int i = 0; i<maxStrangelets;i++){
			if(strangelets[i]!=null){
				Destroy(strangelets[i]);
			}
			strangelets[i] = (GameObject)Instantiate(Resources.Load("Enemies/Strange"),Vector3.zero, Quaternion.identity);
		}
	}
	/// <summary>
	/// Returns the mean position of the slots that are not null.
	/// </summary>
	public Vector3 strangeCenter(){
		Vector3 strangeCenter = Vector3.zero;
		int number = 0;
		for(int i = 0; i<maxStrangelets;i++){
			if(strangelets[i]!=null){
				strangeCenter+=strangelets[i].transform.position;
				number++;
			}
		}
		return strangeCenter/number;
	}
	// Update is called once per frame
	void Update () {
		// The direction booleans are computed from the flags of the previous frame, and only then
		// are the flags refreshed for the next frame.
		float joystickTolerance = 0.2f;
		float horiz_axis = Input.GetAxisRaw("Horizontal");
		float vert_axis = Input.GetAxisRaw("Vertical");
			
		bool up = vertical_axis_zero && vert_axis >= joystickTolerance;
		bool down = vertical_axis_zero && vert_axis <= -joystickTolerance;
		bool left = horizontal_axis_zero && horiz_axis <= -joystickTolerance;
		bool right = horizontal_axis_zero && horiz_axis >= joystickTolerance;		
		vertical_axis_zero = Mathf.Abs(vert_axis) < joystickTolerance;
		horizontal_axis_zero = Mathf.Abs(horiz_axis) < joystickTolerance;

		// fadeOut reaches 1 one second after load; OnGUI uses it to fade the scene in from black.
		if(fadeOut<1){
			fadeOut+=Time.deltaTime;
		}else {
			fadeOut =  1;
		}
		if(fadeIn<1){
			fadeIn+=Time.deltaTime;
		} else{
			fadeIn=1;
		}
		if(rotAngle<360){
			rotAngle+=rotSpeed*Time.deltaTime;
		} else{
			rotAngle=0;
		}
		
		if(started){
			// isDeadLocal keeps the sequence running after globals.isDead is cleared on the reset
			// frame below.
			if(globals.isDead || isDeadLocal){
				// At a rate of 1.25, the timer takes 1.6 seconds to go from -1 to 1 and 2.8
				// seconds to reach the 2.5 cutoff.
				resetLevelTimer+=Time.deltaTime*1.25f;
				if(resetLevelTimer<1){
					isDeadLocal=true;
					globals.canMove = false;
				} else{
					// The resetLevel guard makes the player, antistrange and strangelet reset run
					// once per death, on the first frame the timer reaches 1.
					if(!resetLevel){
						scObject.GetComponent<SCRodeoScript>().resetValues();
						antiObject.GetComponent<AntistrangeScript>().resetValues();
	
						resetAllStrangelets();
						resetLevel=true;
						globals.isDead=false;
					}
					// Past 2.5 the sequence is finished: input comes back and the timer returns to
					// its idle value of -1.
					if(resetLevelTimer>2.5f){
						globals.canMove = true;
						resetLevelTimer=-1;
						resetLevel=false;
						isDeadLocal = false;
						globals.scDialogue = "FAIL";
					}
				}
			}
			else{
				// Remaps the timer so the head carries on from its current height. While rising it
				// keeps its place, while holding it restarts the hold at 1, and while falling it
				// mirrors. For example, 3.5 (height 0.5) becomes 0.5 (height 0.5, rising). When
				// hidden it starts again from 0.
				if(Input.GetButtonDown("UpQuark") || Input.GetButtonDown("DownQuark")  || Input.GetButtonDown("TopQuark") || Input.GetButtonDown("BottomQuark")){
					if(strangeTimer<1){
						strangeTimer = strangeTimer;
					}else if(strangeTimer<3){
						strangeTimer = 1;
					}
					else if(strangeTimer<4){
						strangeTimer = 4-strangeTimer;
					}
					else {
						strangeTimer = 0;
					}
				}
				// At 4 units per second the rise lasts 0.25 s, the hold over 1 to 3 lasts 0.5 s
				// and the fall lasts 0.25 s. Advancing stops once the timer passes 5.
				if(strangeTimer<5){
					strangeTimer+=Time.deltaTime*4;
				}
				if(strangeTimer<1){
					strangeHeight=strangeTimer;
				}else if(strangeTimer<3){
					strangeHeight=1;
				}
				else if(strangeTimer<4){
					strangeHeight=4-strangeTimer;
				}
				else {
					strangeHeight=0;
				}
			
				if(globals.levelOver){
					// canMove is cleared on the first level-over frame, so the boom clip is loaded
					// and played only once.
					if(globals.canMove){
						MusicPlayer.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/BosonBoom");
						MusicPlayer.loop = false;
						MusicPlayer.Play();
						globals.canMove = false;
					}
					if(levelOverTimer<1){
						levelOverTimer+=Time.deltaTime;
					} else{
						levelOverTimer+=Time.deltaTime;
						// Setting the timer to -100 means the load starts only once. OnGUI uses
						// its absolute value as the alpha of the end overlay, which therefore
						// stays at full opacity or more.
						if(levelOverTimer>4){
							StartCoroutine("loadEnd");
							levelOverTimer=-100;
						}
					}
				}
			}
		}
		if(Input.GetButtonDown("Pause")){
			pauseGame();
		}
		if(globals.paused){
			// Pausing eases time toward a stop rather than cutting it. For example, 1, 0.75,
			// 0.5625 and so on falls below 0.01 after 17 frames and then snaps to 0. OnGUI's menu
			// slides in as this drops.
			if(Time.timeScale>0){
				Time.timeScale*=0.75f;
				if(Time.timeScale<0.01f){
					Time.timeScale = 0;
				}
			}

			// Continue sits in the middle with restart to its left and menu to its right; pressing
			// down returns the selection to continue.
			if(down){
				continueSelected = true;
				menuSelected = false;
				restartSelected = false;
			}
			// The load coroutines clear GUI.enabled, which stops the menu from taking further
			// input once a scene load has started.
			if(GUI.enabled){
				if(continueSelected){
					if(Input.GetKeyDown(KeyCode.Space)){
						pauseGame();
					}
					if(left){
						continueSelected = false;
						restartSelected = true;
					}
					if(right){
						continueSelected = false;
						menuSelected = true;
					}
				} else if(restartSelected){
					if(Input.GetKeyDown(KeyCode.Space)){
						// Restarting sets the global death flag and unpauses, so the next Update
						// begins the normal death-and-reset sequence.
						globals.isDead = true;
						pauseGame();
					}
					if(right){
						continueSelected = true;
						restartSelected = false;				
					}
				}else if(menuSelected){
					if(Input.GetKeyDown(KeyCode.Space)){
						StartCoroutine("loadMenu");
					}
					if(left){
						continueSelected = true;
						menuSelected = false;			
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills the globals that the loading scene reads, then loads that scene asynchronously.
	/// </summary>
	IEnumerator loadEnd(){
		GUI.enabled = false;
		Debug.Log("-----------------------------Load final cutscene--------");

		globals.loadedAllLevels=true;
		globals.loadNextScene = "END";
		globals.nextZone = "END";

		async = Application.LoadLevelAsync ("LQ_LOADING");
		yield return async;
		
		async.allowSceneActivation = true;
	}
	/// <summary>
	/// Points every zone global at the same value before loading the menu scene.
	/// </summary>
	IEnumerator loadMenu(){
		GUI.enabled = false;
		Debug.Log("-----------------------------Load menu--------");
		
		globals.loadNextScene = "LQ_MENU";
		globals.lastZone="NUC3";
		globals.currentZone="NUC3";
		globals.nextZone="NUC3";
		
		async = Application.LoadLevelAsync ("LQ_MENU");
		yield return async;
		
		async.allowSceneActivation = true;
	}
	/// <summary>
	/// Unpausing restores full speed at once. Pausing only sets the flag and selects continue, and
	/// Update then slows time frame by frame.
	/// </summary>
	void pauseGame(){
		if(globals.paused){
			globals.paused = false;
			Time.timeScale = 1;
		} else{
			continueSelected = true;
			restartSelected = false;
			menuSelected = false;
			globals.paused = true;
		}
	}

	/// <summary>
	/// Draw order sets layering, since later draws cover earlier ones. The order here is the head
	/// effects, the bottom head graphic, the death overlay, the pause menu, and finally the fade
	/// and level-end covers.
	/// </summary>
	void OnGUI(){
		float overRide = (globals.OverrideRatio());
		if(overRide<1)overRide=1;
		GUI.color = new Color(1,1,1,healthAlpha*fadeOut);
		GUIUtility.ScaleAroundPivot(new Vector2(overRide,overRide),new Vector2(PAUSE.width*overRide/2, PAUSE.height*overRide/2f));
		GUI.matrix = Matrix4x4.identity;
		if(!globals.isDead){
			healthAlpha = 1;
			GUI.color = new Color(1,1,1,healthAlpha*fadeOut);	
			// RotateAroundPivot accumulates on GUI.matrix. Shine1 is drawn at +rotAngle, Shine2 at
			// a net 360 − rotAngle so it turns the other way, and the last call brings the net
			// rotation back to a whole turn.
			GUIUtility.RotateAroundPivot(rotAngle,headCenter);
			GUI.DrawTexture(new Rect(Shine_StartX,Shine_StartY,Shine_Width,Shine_Height),Shine1,ScaleMode.ScaleToFit);
			GUIUtility.RotateAroundPivot(-rotAngle*2 + 360 , headCenter);	
			GUI.DrawTexture(new Rect(Shine_StartX,Shine_StartY,Shine_Width,Shine_Height),Shine2,ScaleMode.ScaleToFit);
			GUIUtility.RotateAroundPivot(rotAngle , headCenter);	
			healthIndex = 4;
		}else{
			// Only during the first 0.16 s of a death. The head steps through frames, for example
			// t = -1 gives index 4 and alpha 0, t = -0.9 gives index 2 and alpha 0.5, and t =
			// -0.85 gives index 1 and alpha 0.75. After that it holds on frame 0 at alpha 0.8.
			if(resetLevelTimer<-0.8f){
				healthIndex = (int)(4-(1+resetLevelTimer)*20);
				healthAlpha = (4f-healthIndex)/4f;
			}else{
				healthIndex = 0;
				healthAlpha = 0.8f;
			}
			GUI.color = new Color(1,1,1,healthAlpha*fadeOut);	
			GUIUtility.RotateAroundPivot(rotAngle,headCenter);	
			GUI.DrawTexture(new Rect(Shine_StartX,Shine_StartY,Shine_Width,Shine_Height),Death,ScaleMode.ScaleToFit);
			GUIUtility.RotateAroundPivot(-rotAngle , headCenter);				
		}
		GUI.color = new Color(fadeOut,fadeOut,fadeOut,1);	
		GUI.DrawTexture(new Rect(SCatHead_StartX,SCatHead_StartY,SCatHead_Width,SCatHead_Height),HealthTex[healthIndex],ScaleMode.ScaleToFit);
		// The head sits below the screen so that only 10% of it shows at height 0. STH_buffer
		// already includes overRide, so the lift term grows with its square; with a 100-pixel
		// texture and a ratio of 1, the top edge moves from Screen.height − 10 to Screen.height −
		// 80.
		float STH_buffer = StrangeHead.height*overRide*0.7f;
		GUI.color = Color.white;
		GUI.DrawTexture(new Rect(Screen.width/2 - (StrangeHead.width*overRide/2f),Screen.height - ((StrangeHead.height*0.1f + strangeHeight*strangeHeight*STH_buffer)*overRide),StrangeHead.width*overRide,StrangeHead.height*overRide),StrangeHead,ScaleMode.StretchToFill);
		if(resetLevelTimer>0 && resetLevelTimer <=1){
			// Over the first half of this phase tempTimer goes from -1 to 0, and it stays at 0
			// after that. The black fades in while the cubed offset slides the card in from one
			// screen width to the left until it is centred at t = 0.5.
			float tempTimer = resetLevelTimer*2-1;
			if(tempTimer>0)tempTimer = 0;
			GUI.color = new Color(1,1,1,1+tempTimer);
			tempTimer = tempTimer*tempTimer*tempTimer;

			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),BlackBG);
			GUI.color = Color.white;
			GUI.DrawTexture(new Rect(tempTimer*Screen.width + Screen.width/2 -(Dead_SCIsDead.width*overRide/2f),Screen.height/2 - Dead_SCIsDead.height*overRide/2f,Dead_SCIsDead.width*overRide,Dead_SCIsDead.height*overRide),Dead_SCIsDead);
		}else if(resetLevelTimer>1 && resetLevelTimer <=2){
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),BlackBG);
			// Gives a vertical squash that is 0 at t = 1.25 and eases back out, for example t = 1
			// gives 0.5 and then 1 − 0.125 = 0.875. The dead texture is swapped for the alive one
			// at the flat point, so the swap is hidden.
			float tempTimerA = Mathf.Abs(resetLevelTimer-1-0.25f)*2;
			if(tempTimerA>1)tempTimerA = 1;
			tempTimerA = 1-(1-tempTimerA)*(1-tempTimerA)*(1-tempTimerA);
			Texture2D currentSCTex = Dead_SCIsDead;
			GUIUtility.ScaleAroundPivot(new Vector2(1,tempTimerA), new Vector2(Screen.width/2,Screen.height/2));
			if(resetLevelTimer>1.25f){
				currentSCTex = Dead_SCIsAlive;
				GUI.color = new Color(1,1,1,tempTimerA);
				
				// The two ray layers turn in opposite directions about a point above centre, which
				// rises by 40 × overRide pixels per unit of the timer.
				GUIUtility.RotateAroundPivot(resetLevelTimer*20 , new Vector2(Screen.width/2,Screen.height/2 - (resetLevelTimer*40*overRide)));
				GUI.DrawTexture(new Rect(Screen.width/2 -(Dead_Rays2.width*overRide/4f),Screen.height/2 - (Dead_Rays2.height*overRide/4f) - (resetLevelTimer*40*overRide),Dead_Rays2.width*overRide/2f,Dead_Rays2.height*overRide/2f),Dead_Rays2);
				
				GUIUtility.RotateAroundPivot(-resetLevelTimer*20 , new Vector2(Screen.width/2,Screen.height/2 - (resetLevelTimer*40*overRide)));
				GUI.DrawTexture(new Rect(Screen.width/2 -(Dead_Rays1.width*overRide/4f),Screen.height/2 - (Dead_Rays1.height*overRide/4f)- (resetLevelTimer*40*overRide),Dead_Rays1.width*overRide/2f,Dead_Rays1.height*overRide/2f),Dead_Rays1);

				// Resetting the matrix drops the ray rotations. The squash is then applied again
				// so the sun scales like the card but does not spin.
				GUI.matrix = Matrix4x4.identity;
				GUIUtility.ScaleAroundPivot(new Vector2(1,tempTimerA), new Vector2(Screen.width/2,Screen.height/2));
				GUI.DrawTexture(new Rect(Screen.width/2 -(Dead_Sun.width*overRide/4f),Screen.height/2 - (Dead_Sun.height*overRide/4f)- (resetLevelTimer*40*overRide),Dead_Sun.width*overRide/2f,Dead_Sun.height*overRide/2f),Dead_Sun);
				GUI.matrix = Matrix4x4.identity;
				
				GUI.color = Color.white;
			}
			GUI.DrawTexture(new Rect(Screen.width/2 -(Dead_SCIsAlive.width*overRide/2f),Screen.height/2  - Dead_SCIsAlive.height*overRide/2f,Dead_SCIsAlive.width*overRide,Dead_SCIsAlive.height*overRide),currentSCTex);
		}else if(resetLevelTimer>2){
			// From t = 2 to 2.5 this grows as ((t−2)×2)³, from 0 to 1. The black fades out and
			// every layer slides one screen width to the right, just as Update ends the sequence
			// at 2.5.
			float tempTimer = (resetLevelTimer-2)*2;
			tempTimer = tempTimer*tempTimer*tempTimer;
			GUI.color = new Color(1,1,1,1-tempTimer);

			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),BlackBG);
			GUI.color = Color.white;
			GUI.DrawTexture(new Rect(tempTimer*Screen.width + (Screen.width/2) -(Dead_Rays2.width*overRide/4f),Screen.height/2 - (Dead_Rays2.height*overRide/4f) - (resetLevelTimer*40*overRide),Dead_Rays2.width*overRide/2f,Dead_Rays2.height*overRide/2f),Dead_Rays2);
			GUI.DrawTexture(new Rect(tempTimer*Screen.width + (Screen.width/2) -(Dead_Rays1.width*overRide/4f),Screen.height/2 - (Dead_Rays1.height*overRide/4f)- (resetLevelTimer*40*overRide),Dead_Rays1.width*overRide/2f,Dead_Rays1.height*overRide/2f),Dead_Rays1);

			GUI.DrawTexture(new Rect(tempTimer*Screen.width + (Screen.width/2) -(Dead_Sun.width*overRide/4f),Screen.height/2 - (Dead_Sun.height*overRide/4f)- (resetLevelTimer*40*overRide),Dead_Sun.width*overRide/2f,Dead_Sun.height*overRide/2f),Dead_Sun);
			GUI.DrawTexture(new Rect(tempTimer*Screen.width + Screen.width/2 -(Dead_SCIsAlive.width*overRide/2f),Screen.height/2 - Dead_SCIsAlive.height*overRide/2f,Dead_SCIsAlive.width*overRide,Dead_SCIsAlive.height*overRide),Dead_SCIsAlive);
		}
		GUI.matrix = Matrix4x4.identity;

		/*Drawing pause menu*/

		if(globals.paused){
			float ar = globals.getArtRatio();
			// The opacity follows the slowdown of timeScale, so all the pause elements fade and
			// slide into place together as time stops.
			float opacity =1-Time.timeScale;
			GUI.color = new Color(1,1,1,opacity*0.5f);
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),BlackBG);
			GUI.color = Color.white;
			// A scale of -1 on x, pivoted on the centre of the left panel's drawn rect, mirrors
			// that panel. Both panels are sized to screen height with their aspect kept, and they
			// start a quarter of the screen offscreen.
			GUIUtility.ScaleAroundPivot(new Vector2(-1,1),new Vector2((((float)Screen.height)/((float)pauseStrangeRight.height))*pauseStrangeRight.width/2f-(Screen.width*0.25f*(1-opacity)),Screen.height/2));
			GUI.DrawTexture(new Rect(-Screen.width*0.25f*(1-opacity),0,((float)Screen.height)/((float)pauseStrangeRight.height)*pauseStrangeRight.width, Screen.height),pauseStrangeLeft,ScaleMode.StretchToFill);
			GUI.matrix = Matrix4x4.identity;
			GUI.DrawTexture(new Rect(Screen.width-((float)Screen.height)/((float)pauseStrangeRight.height)*pauseStrangeRight.width+Screen.width*0.25f*(1-opacity),0,((float)Screen.height)/((float)pauseStrangeRight.height)*pauseStrangeRight.width, Screen.height),pauseStrangeRight,ScaleMode.StretchToFill);

			// The height is held at 2/9 of the width. The word slides down from the top edge to
			// 17% of the screen height.
			GUI.DrawTexture(new Rect(Screen.width*0.1f,Screen.height*0.17f*opacity,Screen.width*0.8f,Screen.width*0.8f* (2f/9f)),pauseWord, ScaleMode.StretchToFill);

			Texture2D continueTexture = continue_off;
			Color continueTextColor = new Color(1,1,(float)75/(float)255,1);
			if(continueSelected){
				continueTexture = continue_on;
				continueTextColor = Color.yellow;
			}
			GUI.DrawTexture(new Rect((Screen.width - continue_off.width*ar)/2f,Screen.height - Screen.height*0.35f*opacity,continue_off.width*ar,continue_off.height*ar),continueTexture, ScaleMode.StretchToFill);
			// The colored text is drawn first, and then a semi-transparent black copy is drawn
			// over it, offset 2 pixels left and 1 pixel down at full opacity.
			makeLabel(pauseContinueText,new Rect((Screen.width - continue_off.width*ar)/2f,Screen.height - (Screen.height*0.35f+6)*opacity,continue_off.width*ar,continue_off.height*ar),90*ar,false, false,continueTextColor, false);
			makeLabel(pauseContinueText,new Rect((Screen.width - continue_off.width*ar)/2f-2,Screen.height - (Screen.height*0.35f + 5)*opacity,continue_off.width*ar,continue_off.height*ar),90*ar,false, false,new Color(0,0,0,0.5f), false);



			Texture2D restartTexture = restart_off;
			if(restartSelected){
				restartTexture = restart_on;
			}
			// Restart sits flush to the left of the continue button and menu flush to its right;
			// both rise to 32% of the height above the bottom.
			GUI.DrawTexture(new Rect(Screen.width/2 - continue_off.width/2*ar-restart_off.width*ar,Screen.height - Screen.height*0.32f*opacity,restart_off.width*ar,restart_off.height*ar),restartTexture, ScaleMode.StretchToFill);

			Texture2D menuTexture = menu_off;
			if(menuSelected){
				menuTexture = menu_on;
			}
			GUI.DrawTexture(new Rect(Screen.width/2 + continue_off.width/2*ar,Screen.height - Screen.height*0.32f*opacity,menu_off.width*ar,menu_off.height*ar),menuTexture, ScaleMode.StretchToFill);



		}
		// This is the start-of-scene cover, which is fully black when fadeOut is 0 and clear once
		// fadeOut reaches 1.
		GUI.color = new Color(1,1,1,1-fadeOut);
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),BlackBG,ScaleMode.StretchToFill);
		GUI.color = Color.white;
		GUI.color = new Color(1,1,1,Mathf.Abs(levelOverTimer));
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),BlackBG,ScaleMode.StretchToFill);
		GUI.color = Color.white;
	}

	/// <summary>
	/// Builds a new style and loads its font from Resources on every call. An outline is four black
	/// copies offset 2 pixels diagonally, drawn before the colored text so they sit underneath it,
	/// and word wrap is enabled only for the League font.
	/// </summary>
	void makeLabel(string textString, Rect textBox, float fontSize, bool leftAlign, bool leagueFont, Color textColor, bool outline){
		GUIStyle labelStyle = new GUIStyle();
		if(leftAlign){
			labelStyle.alignment = TextAnchor.MiddleLeft;
		}else{
			labelStyle.alignment = TextAnchor.MiddleCenter;
		}
		if(leagueFont){
			labelStyle.font = (Font)Resources.Load("Fonts/League_Gothic-webfont");

		}else{
			labelStyle.font = (Font)Resources.Load("Fonts/XENOBROD");
		}
		labelStyle.fontSize =  (int)(fontSize);
		labelStyle.wordWrap = leagueFont;
		if(outline){
			labelStyle.normal.textColor = Color.black;

			GUI.Label(new Rect(textBox.x + 2,textBox.y + 2, textBox.width, textBox.height), textString, labelStyle);

			GUI.Label(new Rect(textBox.x - 2,textBox.y + 2, textBox.width, textBox.height), textString, labelStyle);

			GUI.Label(new Rect(textBox.x + 2,textBox.y - 2, textBox.width, textBox.height), textString, labelStyle);

			GUI.Label(new Rect(textBox.x - 2,textBox.y - 2, textBox.width, textBox.height), textString, labelStyle);
		}
		labelStyle.normal.textColor = textColor;
		GUI.Label(textBox, textString, labelStyle);

	}


}
