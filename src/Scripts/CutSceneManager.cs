/*
 * Plays one movie cutscene, chosen by the key in globals.nextCutscene, and draws timed subtitles
 * and captions over it before handing control to a loading scene. Start matches the key to a
 * MovieTexture, routes that movie's audio track into the attached AudioSource, sizes the default
 * subtitle box and builds the subtitle table with prepSubtitles. Update starts video and audio
 * once the movie is ready. Each unpaused frame it advances subTimer and walks the subtitle array
 * in order, setting the text, colour and fade alpha that OnGUI then draws through makeLabel. Focus
 * changes pause and resume both streams. When the movie ends, or a skip key or touch arrives, it
 * sets globals.loadNextScene to the menu after the FINAL cutscene and to the game scene otherwise,
 * then loads the loading scene.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Needs an AudioSource on the same object, since Start fetches it with GetComponent and Update
/// plays it without a null check.
/// </summary>
public class CutSceneManager : MonoBehaviour {
	
	/// <summary>
	/// Assigned from Resources in Start and set to null when the scene moves on, which is why
	/// OnGUI, PlayCutscene and PauseCutscene test it for null.
	/// </summary>
	public MovieTexture cutScene;
	private AudioSource csAudio;
	/// <summary>
	/// Recomputed on every Update; once it is true, PlayCutscene and PauseCutscene return early and
	/// OnGUI stops drawing the movie frame.
	/// </summary>
	public bool proceedCond;
	/// <summary>
	/// Turns true the first frame the movie is ready, so the start-of-playback block in Update runs
	/// only once.
	/// </summary>
	private bool started;
	/// <summary>
	/// Seconds since playback began, summed from Time.deltaTime only while not paused; every
	/// subtitle and caption time is compared against it.
	/// </summary>
	private float subTimer;
	private float subAlpha;
	/// <summary>
	/// Position in subs of the segment being waited for or shown; it only ever increases, so
	/// segments are consumed strictly in array order.
	/// </summary>
	private int subIndex;
	private Rect subBox;
	private Rect defaultSubBox;
	private int subFontSize;
	private int defaultFontSize;
	/// <summary>
	/// The RGB comes from the current segment, while the alpha is rewritten each frame by the fade
	/// logic in Update.
	/// </summary>
	private Color subColor = Color.white;
	private string subText = string.Empty;
	/// <summary>
	/// Set from OnApplicationFocus; while true, subTimer is frozen and OnGUI keeps drawing the last
	/// movie frame.
	/// </summary>
	private bool cutscene_paused = false;
	
	/// <summary>
	/// These hold localization keys, not display text; prepSubtitles assigns them in its INTRO
	/// branch and OnGUI passes them to makeLabel.
	/// </summary>
	private string oneDay;
	private string oneAtom;
	private string oneUniverse;
	private string theNucleus;
	private string centralCommand;
	private string sameAtom;
	private string differentDay;
	
	/// <summary>
	/// A value of -1 means the key matched no known cutscene.
	/// </summary>
	private int cutsceneIndex = 0;
	private int language;
	private SubtitleSegment[] subs;
	private int ENG;
	private bool subtitlesOn;
	
	/// <summary>
	/// Start maps only the first eight indexes from globals.nextCutscene; INTRO2 and PENULTIMATE2
	/// are compared only in OnGUI and prepSubtitles.
	/// </summary>
	private int INTRO = 0,
		ANTI1 = 1, ANTI2 = 2, 
		ANTI3 = 3, ANTI4 = 4,
		PENULTIMATE = 5,
		BOSONRODEO = 6,
		FINAL = 7,
	
	INTRO2 = 8,
	ANTI12 = 9, ANTI22 = 10,
	ANTI32 = 11, ANTI42 = 12,
	PENULTIMATE2 = 13,
	BOSONRODEO2 = 14,
	FINAL2 = 15,

	INTRO3 = 16,
	ANTI13 = 17, ANTI23 = 18,
	ANTI33 = 19, ANTI43 = 20,
	PENULTIMATE3 = 21,
	BOSONRODEO3 = 22,
	FINAL3 = 23;
	
	private int FRE = 1, GER = 2, ITA = 3, POL = 4, RUS = 5, SPA = 6;
	
	// Use this for initialization
	void Start () {
		
		// Update clears this key once playback starts, so reloading the scene without a new key
		// lands here and goes straight to the menu through the loading scene.
		if(globals.nextCutscene == null){
			//the final cutscene was already seen: go on as after it
			cutsceneIndex = -1;
			globals.loadNextScene = "LQ_MENU";
			Application.LoadLevel ("LQ_LOADING");
			return;
		}
		
		// Keeps the player from running while unfocused, so video and timer stay in step; Update
		// sets it back to true before leaving.
		Application.runInBackground = false;
		
		csAudio = this.gameObject.GetComponent<AudioSource> ();
		
		Screen.showCursor = false;
		
		// This path is only logged; the subtitle data comes from the tables in prepSubtitles.
		string pathToIntroSubtitles = Path.Combine(Application.streamingAssetsPath, "Intro");
		string languageString = string.Empty;
		
		Debug.Log (pathToIntroSubtitles);
		
		// Each known key sets an index and loads the matching MovieTexture from
		// Resources/Cutscenes. Any other key leaves the index at -1 and leaves cutScene as it was.
		if(globals.nextCutscene.Equals("INTRO")){
			cutsceneIndex = INTRO;
			cutScene = (MovieTexture)Resources.Load("Cutscenes/Intro");
		}else if(globals.nextCutscene.Equals("ANTI1")){
			cutsceneIndex = ANTI1;
			cutScene = (MovieTexture)Resources.Load("Cutscenes/Anti1");
		}else if(globals.nextCutscene.Equals("ANTI2")){
			cutsceneIndex = ANTI2;
			cutScene = (MovieTexture)Resources.Load("Cutscenes/Anti2");
		}else if(globals.nextCutscene.Equals("ANTI3")){
			cutsceneIndex = ANTI3;
			cutScene = (MovieTexture)Resources.Load("Cutscenes/Anti3");
		}else if(globals.nextCutscene.Equals("ANTI4")){
			cutsceneIndex = ANTI4;
			cutScene = (MovieTexture)Resources.Load("Cutscenes/Anti4");
		}else if(globals.nextCutscene.Equals("PENULTIMATE")){
			cutsceneIndex = PENULTIMATE;
			cutScene = (MovieTexture)Resources.Load("Cutscenes/Penultimate");
		}else if(globals.nextCutscene.Equals("BOSONRODEO")){
			cutsceneIndex = BOSONRODEO;
			cutScene = (MovieTexture)Resources.Load("Cutscenes/BosonRodeo");
		}else if(globals.nextCutscene.Equals("FINAL")){
			cutsceneIndex = FINAL;
			cutScene = (MovieTexture)Resources.Load("Cutscenes/Final");
		}else{
			cutsceneIndex = -1;
		}
		
		if(cutsceneIndex != -1){
			// The movie's own audio track is played through csAudio, so from here on Update,
			// PlayCutscene and PauseCutscene drive video and sound side by side.
			csAudio.clip = cutScene.audioClip;
		}
		
		// The box covers the bottom fifth of the screen at full width. On a 1920x1080 screen it
		// starts at y=864 and is 216 high, and the font below is 1920/40 = 48.
		defaultSubBox = new Rect (0, Screen.height * 0.8f, Screen.width, Screen.height* 0.20f);
		defaultFontSize = Screen.width / 40;
		
		// The cutscene index is passed in; prepSubtitles returns null for any index without a
		// table, -1 included.
		subs = prepSubtitles (cutsceneIndex);
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// Playback waits for isReadyToPlay because the MovieTexture may still be loading; the
		// started flag limits this branch to one run.
		if (cutsceneIndex != -1 && cutScene.isReadyToPlay && !started) {
			// Clearing the key here makes the next load of this scene take the early exit in
			// Start.
			globals.nextCutscene = null;
			
			Debug.Log ("ready to play");
			
			cutScene.Play ();
			csAudio.Play ();
		
			// Subtitle state is reset at the moment playback begins, so segment times count from
			// the movie's first frame.
			subTimer = 0;
			subIndex = 0;
			subBox = defaultSubBox;
			subFontSize = defaultFontSize;
			subText = string.Empty;
			
			started = true;
			Debug.Log ("ScreenWidth=" + Screen.width + "  height=" + Screen.height + "   fontRatio="+(Screen.width/40)+ " "+ (Screen.height/40));
			
		} else {
			
			if(cutsceneIndex == -1) {
				Debug.Log ("cutscene is not real = "+globals.nextCutscene);
			}
			
			if(!started) {
				Debug.Log ("not ready to play");
			}
		}
		
		// While focus is lost the timer does not advance, matching the paused video and audio.
		if(started && !cutscene_paused) {
			subTimer += Time.deltaTime;
			
			// Only the segment at subIndex is examined. A later segment therefore cannot show
			// before the earlier one ends, even if its start time overlaps; when 49.5–57.75 is
			// followed by 57.5–63, the second appears at 57.75.
			if (subIndex < subs.Length) {
				
				SubtitleSegment ss = subs [subIndex];
				
				// Before startTime nothing changes; the previous text was already cleared when its
				// segment ended.
				if (subTimer > ss.startTime) {
					if (subTimer < ss.endTime) {
						subText = ss.text;
						
						if (!ss.textFade) {
							
							subAlpha = 1f;
							
						} else {
							
							// Fading segments ramp alpha linearly over 0.25 s at each end. For a
							// 4–7 s segment, subTimer 4.1 gives 4×0.1 = 0.4, and 6.9 also gives
							// 0.4. For a segment shorter than 0.5 s, the fade-in test is checked
							// first.
							if (subTimer - ss.startTime < 0.25f) {
								
								subAlpha = 4 * (subTimer - ss.startTime);
								
							} else if (ss.endTime - subTimer < 0.25f) {
								
								subAlpha = 4 * (ss.endTime - subTimer);
								
							} else {
								subAlpha = 1f;
							}
						}
						
						// The colour is copied from the segment, and then only its alpha is
						// replaced.
						subColor = ss.textColor;
						subColor.a = subAlpha;
						
					} else {
						
						// Once the timer passes endTime, the text is hidden and the index moves
						// on; the next segment is checked on the following frame, so at most one
						// segment advances per frame.
						subText = string.Empty;
						subAlpha = 0f;
						subColor.a = subAlpha;
						subIndex++;
						
					}
				}
			}
		}
		
		// && binds tighter than ||, so this reads as (started, not paused and the movie has
		// stopped) or any of Space, Escape or Return pressed this frame, or any touch. The key and
		// touch checks apply even before playback has started.
		proceedCond = started && !cutscene_paused && !cutScene.isPlaying || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Return) || Input.touchCount>0;
		if (proceedCond) {
			
			cutScene.Stop ();
			// Nulling the texture stops OnGUI from drawing it during the frames before the level
			// change takes effect.
			cutScene = null;
			Application.runInBackground = true;
			Debug.Log ("movie is over!");
			
			// Only the FINAL cutscene returns to the menu; every other one continues into the game
			// scene through the loading scene.
			if(cutsceneIndex == FINAL){
				globals.loadNextScene = "LQ_MENU";
			}else{
				globals.loadNextScene = "LQ_SCENE";
			}
			
			Application.LoadLevel ("LQ_LOADING");
		}
	}
	
	/// <summary>
	/// Unity calls this when the window gains or loses focus; the pause flag also freezes subTimer
	/// in Update.
	/// </summary>
	void OnApplicationFocus (bool focused)
	{
		Debug.Log ("application focus " + (focused ? "gained" : "lost"));
		cutscene_paused = !focused;
		if (focused)
			PlayCutscene ();
		else
			PauseCutscene ();
	}
	
	void PlayCutscene ()
	{
		// After the scene has decided to move on, focus changes no longer touch playback.
		if (proceedCond)
			return;

		if (cutScene != null && cutScene.isReadyToPlay)
			cutScene.Play ();

		if (csAudio != null && csAudio.clip != null)
			csAudio.Play ();
	}
	
	void PauseCutscene ()
	{
		if (proceedCond)
			return;

		if (cutScene != null && cutScene.isReadyToPlay)
			cutScene.Pause ();

		if (csAudio != null && csAudio.clip != null)
			csAudio.Pause ();
	}
	
	/// <summary>
	/// Draws in layers: the movie frame stretched over the whole screen, then the subtitle line,
	/// then the fixed timed captions for the intro indexes.
	/// </summary>
	void OnGUI(){
		
		if (cutScene != null) {
			// A paused MovieTexture reports isPlaying as false, so the paused flag keeps its last
			// frame on screen.
			if (cutScene.isPlaying || cutscene_paused) {
				// OnGUI runs once for each GUI event, so the full-screen texture is drawn only
				// during Repaint.
				if (!proceedCond && Event.current.type == EventType.Repaint)
					GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), cutScene, ScaleMode.StretchToFill, false);
			}
		}
		
		// Drawn only when globals.subtitlesOn is set and Update has put text into subText.
		if(globals.subtitlesOn && subText.Length > 0)
			makeLabel(subText, subBox, subFontSize, subColor, false);
		
		
		if(cutsceneIndex == INTRO){
			// Each caption fades in as subTimer minus its appear time, reaching full alpha one
			// second later. oneDay appears at 0.83, so at 1.33 its alpha is 0.5. After 6 s the top
			// three fade out as 7 − subTimer (6.5 gives 0.5), and after 30 s the lower two fade
			// out as 31 − subTimer.
			if(subTimer < 31){
				Color textColor = new Color(0.933f, 0.877f, 1, 1f);
				
				float oneDayAlpha = 1;
				float oneAtomAlpha = 1;
				float oneUniverseAlpha = 1;
				float theNucleusAlpha = 1;
				float centralCommandAlpha = 1;
				
				if(subTimer < 1.83f) {
					oneDayAlpha = subTimer - 0.83f;
				}
				if(subTimer < 3f) {
					oneAtomAlpha = subTimer - 2f;
				}
				if(subTimer < 4.3f) {
					oneUniverseAlpha = subTimer - 3.3f;
				}
				if(subTimer < 25) {
					theNucleusAlpha = subTimer - 24f;
				}
				if(subTimer < 26) {
					centralCommandAlpha = subTimer - 25;
				}
				
				if(subTimer > 6){
					float fadeAlpha = 7-subTimer;
					oneUniverseAlpha = fadeAlpha;
					oneAtomAlpha = fadeAlpha;
					oneDayAlpha = fadeAlpha;
				}
				
				if(subTimer > 30) {
					centralCommandAlpha = theNucleusAlpha = 31 - subTimer;
				}
				
				
				// Each draw window opens at the same time as its fade-in ramp, so the caption
				// starts from alpha near zero. Rect values are fractions of the screen, staggered
				// 0.02 of the width and 0.06 of the height per line.
				if(subTimer > 0.83f && subTimer < 7f){
					makeLabel(oneDay, new Rect (Screen.width *0.6f, Screen.height *0.72f, Screen.width *0.4f, Screen.height * 0.05f), Screen.width/30, new Color(textColor.r, textColor.g, textColor.b, oneDayAlpha), true);
				}
				if(subTimer > 2f && subTimer < 7f){
					makeLabel(oneAtom, new Rect (Screen.width *0.62f, Screen.height *0.78f, Screen.width *0.4f, Screen.height * 0.05f), Screen.width/30, new Color(textColor.r, textColor.g, textColor.b, oneAtomAlpha), true);
				}
				if(subTimer > 3.3f && subTimer < 7f){
					makeLabel(oneUniverse, new Rect (Screen.width *0.64f, Screen.height *0.84f, Screen.width *0.4f, Screen.height * 0.05f), Screen.width/30, new Color(textColor.r, textColor.g, textColor.b, oneUniverseAlpha), true);
				}
				
				if(subTimer > 24f && subTimer < 31f){
					makeLabel(theNucleus, new Rect (Screen.width *0.07f, Screen.height *0.76f, Screen.width *0.5f, Screen.height * 0.1f), Screen.width/20, new Color (textColor.r, textColor.g, textColor.b, theNucleusAlpha), true);
				}
				if(subTimer > 25f && subTimer < 31f){
					makeLabel(centralCommand, new Rect (Screen.width *0.07f, Screen.height *0.85f, Screen.width *0.5f, Screen.height * 0.05f), Screen.width/30, new Color (textColor.r, textColor.g, textColor.b, centralCommandAlpha), true);
				}
				
				
				
			}
		}
		
		// Same scheme as the intro captions, with two lines that fade in at 0.83 s and 2 s and
		// fade out together between 6 and 7 s.
		if(cutsceneIndex == INTRO2){
			if(subTimer < 7){
				Color textColor = new Color(0.933f, 0.877f, 1, 1f);
				
				float sameAtomAlpha = 1;
				float differentDayAlpha = 1;
				
				if(subTimer < 1.83f) {
					sameAtomAlpha = subTimer - 0.83f;
				}
				if(subTimer < 3f) {
					differentDayAlpha = subTimer - 2f;
				}
				
				if(subTimer > 6){
					differentDayAlpha = sameAtomAlpha = 7-subTimer;
				}
				
				if(subTimer > 0.83f && subTimer < 7f){
					makeLabel(sameAtom, new Rect (Screen.width *0.62f, Screen.height *0.72f, Screen.width *0.3f, Screen.height * 0.05f), Screen.width/30, new Color(textColor.r, textColor.g, textColor.b, sameAtomAlpha), true);
				}
				if(subTimer > 2f && subTimer < 7f){
					makeLabel(differentDay, new Rect (Screen.width *0.64f, Screen.height *0.78f, Screen.width *0.3f, Screen.height * 0.05f), Screen.width/30, new Color(textColor.r, textColor.g, textColor.b, differentDayAlpha), true);
				}	
			}
		}
	}
	
	//render a highlighted and colored version of a text-string inside the text-field.
	private void makeLabel(string textString, Rect textBox, float fontSize, Color col, bool alignLeft){
		
		// Callers pass localization keys, which are translated on every call, so each frame's draw
		// uses the current translation.
		textString = Localization.Translate(textString);
		
		float artRatio = globals.getArtRatio ();
		
		GUIStyle lblStyle = new GUIStyle ();
		lblStyle.alignment = TextAnchor.MiddleCenter;
		if (alignLeft) {
			lblStyle.alignment = TextAnchor.MiddleLeft;
		}
		// The font is fetched through Resources.Load on each call, once per label per GUI event.
		lblStyle.font = (Font)Resources.Load ("Fonts/League_Gothic-webfont");
		lblStyle.fontSize = (int)fontSize;
		lblStyle.wordWrap = true;
		
		// The shadow copy sits 2 px left and 2 px down. It is drawn first so the coloured text
		// lands on top, and its alpha is half of col.a so it fades with the text: at 0.4 the
		// shadow is 0.2.
		Rect backgroundBox = new Rect (textBox.x - 2, textBox.y + 2, textBox.width, textBox.height);
		
		//highlighten
		lblStyle.normal.textColor = new Color (0, 0, 0, 0.5f * col.a);
		GUI.Label (backgroundBox, textString, lblStyle);
		//colored foreground
		lblStyle.normal.textColor = col;
		
		GUI.Label (textBox, textString, lblStyle);
	}
	
	/// <summary>
	/// Here subIndex is the cutscene index and hides the field of the same name. Each branch
	/// returns segments with times in seconds from playback start, listed in start order because
	/// Update consumes them one after another.
	/// </summary>
	SubtitleSegment[] prepSubtitles(int subIndex){
		Color purple = new Color (0.89411765f, 0.89411765f, 0.89411765f, 1f);
		Color cream = new Color (0.933f, 0.877f, 1, 1f);
		
		
		if (subIndex == INTRO) {
			
			Color periwinkle = new Color (0.8156863f, 0.83137256f, 1.000f, 1f);
			
			Color yellowness = new Color (1, 1, 0.84705883f, 1f);
			
			Color mainly = new Color (1, 0.8627451f, 0.8235294f, 1f);
			
			Color lavender = new Color (1, 0.8745098f, 1.000f, 1f);
			
			Color normal = new Color (1, 1, 1, 1);	
			
			Color giantDelisioso = new Color(1, 1, 0.74509805f, 1);
			
			Color mint = new Color(0.8039216f, 1, 1, 1);
			
			Color confidence = new Color(0.7921569f, 0.972549f, 1, 1);
			
			Color hugeUpdate = new Color(1, 0.7764706f, 0.9843137f, 1);
			
			// These caption keys are set only when the INTRO table is built; OnGUI reads them in
			// its timed caption blocks.
			oneDay = "cutscene_001";
			oneAtom = "cutscene_002";
			oneUniverse = "cutscene_003";
			theNucleus = "cutscene_004";
			centralCommand = "cutscene_005";
			sameAtom = "cutscene_006";
			differentDay = "cutscene_007";
			
			// Tracing the first entry: from 14 s to 15.8 s its key is shown at full alpha with no
			// fade. The following entry starts exactly at 15.8, so the text switches without a
			// gap, one frame later.
			SubtitleSegment[] subs_out = new SubtitleSegment[]{
				
				new SubtitleSegment(14f, 15.8f, periwinkle, false, "cutscene_012"),
				new SubtitleSegment(15.8f, 16.7f, yellowness, false, "cutscene_013"),
				new SubtitleSegment(16.7f, 20f, mainly, false, "cutscene_014"),
				new SubtitleSegment(32.5f, 35f, lavender, true, "cutscene_015"),
				new SubtitleSegment(35f, 36.5f, normal, false, "cutscene_016"),
				new SubtitleSegment(37f, 38.7f, lavender, true, "cutscene_017"),
				new SubtitleSegment(38.7f, 40f, normal, false, "cutscene_018"),
				new SubtitleSegment(40.5f, 44.5f, lavender, true, "cutscene_019"),
				new SubtitleSegment(44.5f, 50.5f, lavender, true, "cutscene_019a"),
				new SubtitleSegment(50.5f, 55f, lavender, true, "cutscene_019b"),
				new SubtitleSegment(55f, 56f, normal, false, "cutscene_020"),
				new SubtitleSegment(56.5f, 58.5f, lavender, false, "cutscene_021"),
				new SubtitleSegment(58.5f, 63.5f, giantDelisioso, false, "cutscene_022"),
				new SubtitleSegment(67, 70f, normal, false, "cutscene_023"),
				new SubtitleSegment(72.5f, 74f, normal, false, "cutscene_024"),
				new SubtitleSegment(74f, 77.7f, lavender, false, "cutscene_025"),
				new SubtitleSegment(77.7f, 78.5f, mint, false, "cutscene_026"),
				new SubtitleSegment(79, 83.25f, lavender, false, "cutscene_027"),
				new SubtitleSegment(83.25f, 84.5f, confidence, false, "cutscene_028"),
				new SubtitleSegment(84.5f, 88.5f, lavender, true, "cutscene_029"),
				new SubtitleSegment(89.5f, 94f, hugeUpdate, true, "cutscene_030"),
				new SubtitleSegment(94f, 96f, hugeUpdate, true, "cutscene_031"), 
				new SubtitleSegment(97.5f, 99f, lavender, true, "cutscene_032"),
				new SubtitleSegment(99f, 102f, lavender, true, "cutscene_033")
			};
			
			return subs_out;
		} 
		else if (subIndex == ANTI1) {
			
			SubtitleSegment[] subs_out = new SubtitleSegment[]{
				new SubtitleSegment(0.5f, 2.0f,	cream, true,	 "cutscene_035"),
				new SubtitleSegment(4f, 7f,		purple, true, 	 "cutscene_036"),
				new SubtitleSegment(8f, 13.5f,	purple, true, 	 "cutscene_037"),
				new SubtitleSegment(14f, 19f,	purple, true, 	 "cutscene_038"),
				new SubtitleSegment(19.5f, 21f,	purple, true, 	 "cutscene_039"),
				new SubtitleSegment(21.5f, 22.5f,	purple, true, 	 "cutscene_040"),
				new SubtitleSegment(23f, 29f,		purple, true, 	 "cutscene_041"),
				new SubtitleSegment(31.5f, 33.5f,	purple, true, 	 "cutscene_042"),
			};
			
			return subs_out;
		}else if (subIndex == ANTI2){
			SubtitleSegment[] subs_out = new SubtitleSegment[]{
				new SubtitleSegment(0.5f, 2f,	cream, true, 	"cutscene_043"),
				new SubtitleSegment(9f, 12f,		purple, true, 	"cutscene_044"),
				new SubtitleSegment(12f, 16f,	purple, true, 	"cutscene_045"),
				new SubtitleSegment(17f, 24f,	purple, true, 	"cutscene_046"),
				new SubtitleSegment(24.5f, 28f,	purple, true, 	"cutscene_047"),
				new SubtitleSegment(29.5f, 32.5f,	purple, true, 	"cutscene_048"),
			};
			
			return subs_out;
		}else if (subIndex == ANTI3){
			
			SubtitleSegment[] subs_out = new SubtitleSegment[]{
				new SubtitleSegment(0.5f, 2f,	cream, true, 	"cutscene_049"),
				new SubtitleSegment(2.25f, 8f,		purple, true, 	"cutscene_050"),
				new SubtitleSegment(8f, 8.5f,		purple, false, 	"cutscene_051"),
				new SubtitleSegment(9, 11,	purple, true, 	"cutscene_052"),
				new SubtitleSegment(11, 14,	purple, true, 	"cutscene_053"),
				new SubtitleSegment(14, 17.75f,	purple, true, 	"cutscene_054"),
				new SubtitleSegment(17.75f, 21.75f,	purple, true, 	"cutscene_055"),
				new SubtitleSegment(22, 31f,		purple, true, 	"cutscene_056"),
				new SubtitleSegment(31.5f, 35.5f,		purple, true, 	"cutscene_057"),
				new SubtitleSegment(36.5f, 40f,		purple, true, 	"cutscene_058"),
			};
			
			return subs_out;
		}else if (subIndex == ANTI4){
			SubtitleSegment[] subs_out = new SubtitleSegment[]{
				new SubtitleSegment(0.5f, 2f,	cream, true, 	"cutscene_059"),
				new SubtitleSegment(3f, 5.5f,		purple, true, 	"cutscene_060"),
				new SubtitleSegment(5.5f, 8f,		purple, true, 	"cutscene_061"),
				new SubtitleSegment(8.25f, 11.75f,		purple, true, 	"cutscene_062"),
				new SubtitleSegment(15f, 17.5f,		purple, true, 	"cutscene_063"),
				new SubtitleSegment(18.75f, 27f,		purple, true, 	"cutscene_064"),
			};
			
			return subs_out;
		}else if (subIndex == PENULTIMATE){
			SubtitleSegment[] subs_out = new SubtitleSegment[]{
				new SubtitleSegment(3f, 4.25f,		purple, true, 	"cutscene_065"),
				new SubtitleSegment(5f, 9f,			purple, true, 	"cutscene_066"),
				new SubtitleSegment(9.5f, 13f,			purple, true, 	"cutscene_067"),
				new SubtitleSegment(13f, 16f,		cream, false, 	"cutscene_068"),
				new SubtitleSegment(16.5f, 19.5f,		cream, false, 	"cutscene_069"),
				new SubtitleSegment(25.5f, 28.5f,    cream, false, 	"cutscene_070"),
				new SubtitleSegment(30, 34.75f,		purple, true, 	"cutscene_071"),
				new SubtitleSegment(35.25f, 37f,		cream, false, 	"cutscene_072"),
				new SubtitleSegment(37f, 45,		purple, true, 	"cutscene_073"),
				new SubtitleSegment(45,	49.5f,		purple, true, 	"cutscene_074"),
				new SubtitleSegment(49.5f, 57.75f,		purple, true, 	"cutscene_075"),
				new SubtitleSegment(57.5f, 63f,		purple, true, 	"cutscene_076"),
				new SubtitleSegment(63.25f, 69.5f,		cream, true, 	"cutscene_077"),
				new SubtitleSegment(69.5f, 73.5f,		purple, true, 	"cutscene_078"),
				new SubtitleSegment(75.75f, 77.5f,		cream, true, 	"cutscene_079"),
				new SubtitleSegment(78f, 79.5f,	purple, true, 	"cutscene_080"),
				new SubtitleSegment(79.75f, 80.25f,	cream, false, 	"cutscene_081"),
				new SubtitleSegment(80.25f, 86.25f,	purple, true, 	"cutscene_082"),
				new SubtitleSegment(86.25f, 98.25f,	purple, true, 	"cutscene_083"),
				new SubtitleSegment(98.5f, 103f,			cream, true, 	"cutscene_084"),
				new SubtitleSegment(103f, 113.5f,			cream, true, 	"cutscene_085"),
				new SubtitleSegment(113.5f, 118f,			purple, true, 	"cutscene_086"),
				new SubtitleSegment(118.25f, 121f,			cream, true, 	"cutscene_087"),
				new SubtitleSegment(121.25f, 122.25f,			purple, true, 	"cutscene_088"),
				new SubtitleSegment(123.5f, 125.5f,		cream, true, 	"cutscene_089"),
				new SubtitleSegment(126.5f, 129f,			cream, true, 	"cutscene_090"),
				new SubtitleSegment(129.5f, 137.5f,			purple, true, "cutscene_091"),
				new SubtitleSegment(137.5f, 139,			purple, true, "cutscene_092"),
				new SubtitleSegment(140, 146.5f,			purple, true, "cutscene_093"),
				new SubtitleSegment(146.5f, 152f,	purple, true, "cutscene_094"),
				new SubtitleSegment(152f, 153.25f,	cream, true, "cutscene_095"),
				new SubtitleSegment(153.25f, 159.5f,	purple, true, "cutscene_096"),
				new SubtitleSegment(160, 161,				cream, false, "cutscene_097"),
				new SubtitleSegment(161f, 163.5f,			purple, false, 	"cutscene_098"),
				new SubtitleSegment(164f, 166.75f,	purple, true, "cutscene_099"),
				new SubtitleSegment(169f, 170f,				cream, false, "cutscene_100"),
				new SubtitleSegment(170.75f, 172f,		purple, true, "cutscene_101"),
				new SubtitleSegment(172.25f, 173.75f,			cream, false, "cutscene_102"),
				new SubtitleSegment(174f, 175.5f,		purple, true, "cutscene_103"),
				new SubtitleSegment(179.5f, 183.5f,		purple, true, "cutscene_104"),
				new SubtitleSegment(190.25f,195.5f,	purple, true, "cutscene_105"),
				new SubtitleSegment(197.25f, 199.5f,		cream, true, 	"cutscene_106"),
				};
			
			return subs_out;
		}else if (subIndex == BOSONRODEO){
			SubtitleSegment[] subs_out = new SubtitleSegment[]{
				new SubtitleSegment(0.5f, 2f,	purple, true, 	"cutscene_107"),
				new SubtitleSegment(23.5f, 27.5f,	purple, true, 	"cutscene_108"),
			};
			
			return subs_out;
		}else if(subIndex == FINAL){
			
			// These colours are local to this branch, as the INTRO branch declares its own copies.
			Color giantDelisioso = new Color(1, 1, 0.74509805f, 1);
			Color saviorGal = new Color(1, 0.7764706f, 0.9843137f, 1);
			
			
			SubtitleSegment[] subs_out = new SubtitleSegment[]{
				new SubtitleSegment(7.5f, 9.5f,	cream, true, 	"cutscene_110"),
				new SubtitleSegment(9.5f, 13.5f,	purple, true, 	"cutscene_111"),
				new SubtitleSegment(13.5f, 17.5f,	cream, true, 	"cutscene_112"),
				new SubtitleSegment(18, 20,	cream, true, 	"cutscene_113"),
				new SubtitleSegment(20, 21,	cream, true, 	"cutscene_114"),
				new SubtitleSegment(21f, 22.5f,	cream, true, 	"cutscene_115"),
				new SubtitleSegment(80.75f, 83,	giantDelisioso, true, 	"cutscene_116"),
				new SubtitleSegment(83, 86.5f,	saviorGal, true, 	"cutscene_117"),
				new SubtitleSegment(86.5f, 87.25f,	giantDelisioso, true, 	"cutscene_118"),
				new SubtitleSegment(121f, 122.5f,	cream, true, 	"cutscene_119"),
				new SubtitleSegment(123.25f, 125.75f,	cream, false, 	"cutscene_120"),
				new SubtitleSegment(125.75f, 131.5f,	cream, true, 	"cutscene_121"),
			};
			
			return subs_out;
		}else if (subIndex == PENULTIMATE2){
			
			SubtitleSegment[] subs_out = new SubtitleSegment[]{
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_122"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_123"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_124"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_125"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_126"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_127"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_128"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_129"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_130"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_131"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_132"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_133"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_134"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_135"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_136"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_137"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_138"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_138b"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_139"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_140"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_141"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_142"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_143"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_144"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_145"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_146"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_147"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_148"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_149"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_150"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_151"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_152"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_153"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_154"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_155"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_156"),
				new SubtitleSegment(0.0f, 1f, 	cream, true, 	"cutscene_157"),
			};
			
			return subs_out;
			
			
		}else{
			// Any index without a table, -1 included, returns null.
			return null;
		}
	}
	
}

/// <summary>
/// A plain data holder for one subtitle line. The text field holds a localization key, which
/// makeLabel translates at draw time.
/// </summary>
public class SubtitleSegment{
	public string text;
	public float startTime;
	public float endTime;
	public Color textColor;
	/// <summary>
	/// When true, Update applies 0.25 s alpha ramps at both ends; when false, the line shows at
	/// full alpha for its whole window.
	/// </summary>
	public bool textFade;
	
	public SubtitleSegment(float st, float et, Color tc, bool tf,  string key){
		startTime = st;
		endTime = et;
		textColor = tc;
		textFade = tf;
		text = key;
	}
}
