/*
 * Runs the game's front menu. It plays an intro of two logo cards over a spinning spiral, then
 * shows the main menu art with Enter, Options and Exit, plus an options panel that slides in.
 * Start loads saved player data through globals.player, or creates it, then applies the language
 * and builds four resolution presets. Update advances the intro timer, reads keys and runs the
 * exit fade, while OnGUI draws everything and handles mouse clicks. The two share state through
 * fields such as fadeTime, fadeAlpha, optionSlide and the pressed flags, and through the static
 * globals. Pressing Enter or Exit calls startGameSequence; Update then fades to black, waits for
 * that sound to finish, and startGame either quits or loads the next scene asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LQMenuNew : MonoBehaviour {
    /// <summary>
    /// Handle of the scene load begun in loadLevel. Scene activation is allowed once the coroutine
    /// has waited for it.
    /// </summary>
    private AsyncOperation async;
    public GUISkin skin;
    /// <summary>
    /// menuMusic is this object's AudioSource and fxPlayer is the one on the object named
    /// "Effects". Both are looked up in Start, so neither is set before Start runs.
    /// </summary>
    AudioSource menuMusic, fxPlayer;
    public Texture2D black, 
                     bg,
                     animals,
                     boson,
                     muon,
                     ground,
                     cat,
                     quarks,
	                 button_options,
                     button_options_on,
                     button_enter,
                     button_enter_on,
	                 button_enter_press,
                     button_exit,
                     button_exit_on,
                     button_exit_press,
                     frontquarks,
                     frontup,
                     logo_ip,
                     logo_raiders,
                     spiral,
                     spotlight,
                     big_ipLogo,
                     big_t17Logo,
                     options_bg,
                     options_eye1,
                     options_eye2,
                     options_eye3,
                     options_flags,
                     options_footer,
                     options_header,
                     options_panels,
                     options_reset_button,
			         options_reset_button_on,
			         options_reset_panel,
                     options_tick;
    /// <summary>
    /// Highlight images indexed by languageIndex. The entry at the current index is drawn under the
    /// flag strip, so the array must reach the largest index getLanguageIndex gives, which is 6.
    /// </summary>
    public Texture2D[] options_flaglights;
    private int languageIndex;
    /// <summary>
    /// Language picked in the options panel. Update compares it with globals.language every frame
    /// and applies it once they differ.
    /// </summary>
    private string languageLocal;
    /// <summary>
    /// Art is laid out in a 2730 x 1536 pixel space. artRatio turns art pixels into screen pixels
    /// and is based on screen height alone.
    /// </summary>
    private float artW, artH, artRatio;
    /// <summary>
    /// fadeTime counts seconds since the menu started and drives the intro stages. fadeAlpha holds
    /// content opacity during Update and is inverted at the end of Update into the black overlay's
    /// alpha, which OnGUI uses.
    /// </summary>
    private float fadeTime = 0, fadeLength = 1, bobTime, fadeAlpha, spiralAngle;
    /// <summary>
    /// spiralScale grows by 0.1 per second. It enlarges the spiral and, in OnGUI, shrinks the logo
    /// drawn over it.
    /// </summary>
    private float spiralScale = 1.0f, spiralDefaultScale = 1.0f;
    /// <summary>
    /// Seconds elapsed in the one-second exit fade.
    /// </summary>
    private float exitTime;
    /// <summary>
    /// Stage start times in seconds: first logo from 0 to 3.5, second logo from 3.5 to 7.5, main
    /// menu after 7.5.
    /// </summary>
    private float logo1Time = 0.0f, logo2Time = 3.5f, logo3Time = 7.5f;
    /// <summary>
    /// loading makes startGame start the load coroutine only once. exitStarted switches Update from
    /// the intro and menu branch to the exit fade.
    /// </summary>
    private bool loading, tweenStarted, exitStarted;
    /// <summary>
    /// zooPressed and exiting decide what startGameSequence and startGame do. optionsPressed and
    /// exitPressed decide which button art is lit and which keys Update reads.
    /// </summary>
    private bool zooPressed, optionsPressed, exiting, exitPressed, boxPressed;
	/// <summary>
	/// Two-step confirmation for clearing save data. The first flag shows the Yes/No panel; the
	/// second makes OnGUI wipe the data in the same draw and then clear both flags.
	/// </summary>
	private bool resetPlayerDataPressedOnce, resetPlayerDataPressedTwice;
    /// <summary>
    /// Localized strings, refreshed by loadMenuText after each language change.
    /// </summary>
    private string voiceText, musicText, effectsText, languageText, subtitlesText, resetText;
	private string startOverText, reset2Text, clearYesText, clearNoText;
    private Vector2 screenCenter;
    /// <summary>
    /// Corner codes for placeImageAtCorner. Any value other than NW, NE or SW is treated as SE.
    /// </summary>
    private int NW = 0, NE = 1, SW = 2, SE = 3;
    public bool done;
    public bool activationallowed;
    public bool isasync;
    public float howdone;
    /// <summary>
    /// Slide position of the options panel: 1 is hidden and 0 is fully open. OnGUI draws the panel
    /// only while the value is below 1, and at 5 units per second a full slide takes about 0.2
    /// seconds.
    /// </summary>
    private float optionSlide = 1.0f;
    /// <summary>
    /// Four resolution slots shown as buttons in the options panel, filled by Start. Slots with no
    /// matching screen mode hold 0x0 presets marked unavailable.
    /// </summary>
    private ResolutionPreset[] resolutions = new ResolutionPreset[4];

    /// <summary>
    /// This class is used as a base to create new resolution presets.
    /// Allows to specify whether a certain resolution preset is
    /// available on a given screen on which the game is currently
    /// running (e.g. monitors might have different native resolutions
    /// or default resolutions on build vs. windowed mode are off, etc.).
    /// </summary>
    private class ResolutionPreset {
        /// <summary>
        /// The resolution preset name (might be useful for UI purposes).
        /// </summary>
        public string name;
        /// <summary>
        /// The horizontal resolution the preset will be used on.
        /// </summary>
        public int width;
        /// <summary>
        /// The vertical resolution the preset will be used on.
        /// </summary>
        public int height;
        /// <summary>
        /// Indicates whether the preset defined by this object
        /// is available on a given screen (useful for automatically
        /// generated resolution presets based upon monitor's
        /// Screen.resolutions, which might include resolutions
        /// unsupported by windowed mode or the game might be running
        /// on a machine with a lower resolution than the resolution preset).
        /// </summary>
        public bool available;

        /// <summary>
        /// Initializes an empty instance of the ResolutionPreset class.
        /// </summary>
        public ResolutionPreset() {
        }

        /// <summary>
        /// Initializes a new instance of the ResolutionPreset class.
        /// </summary>
        /// <param name="width">The horizontal resolution the preset will be used on.</param>
        /// <param name="height">The vertical resolution the preset will be used on.</param>
        /// <param name="supported">Indicates whether the preset defined by this object is available on a given screen.</param>
        public ResolutionPreset(int width, int height, bool supported = false) {
            // store predefined values
            this.width = width;
            this.height = height;
            this.available = supported;
            // set preset name
            name = string.Empty;
            // A 0x0 placeholder keeps an empty name, so its label in the options panel shows
            // nothing.
            if (width != 0 && height != 0)
                name = width + "x" + height;
        }
    }

    /// <summary>
    /// Compares two Resolution objects.
    /// </summary>
    /// <returns>
    /// +1 if the left resolution is greater than the right one,
    /// -1 if the right resolution is greater,
    /// 0 if both resolutions are equal.
    /// </returns>
    /// <param name="left">The left resolution to compare against.</param>
    /// <param name="right">The right resolution to compare against.</param>
    private static int CompareResolutions(Resolution left, Resolution right) {
        // left horizontal is greater?
        if (left.width > right.width)
            return 1;
        // right horizontal is greater?
        if (left.width < right.width)
            return -1;
        // horizontals are equal: does left vertical is greater?
        if (left.height > right.height)
            return 1;
        // does the right vertical is greater?
        if (left.height < right.height)
            return -1;
        // both are the same
        return 0;
    }

   

    // Use this for initialization
    void Start () {

        // Every fade and slide here is timed with Time.deltaTime, so the time scale is put back to
        // normal speed.
        Time.timeScale = 1;
        Application.targetFrameRate = 60;

      

        // The three lowest quality levels are raised to Good. Higher levels are left as they are.
        if(QualitySettings.currentLevel.Equals(QualityLevel.Fastest) || QualitySettings.currentLevel.Equals(QualityLevel.Fast) || QualitySettings.currentLevel.Equals(QualityLevel.Simple)) {
            QualitySettings.currentLevel = QualityLevel.Good;
        }

  
        // Clears the fade and loading state before anything else reads it.
        resetMenuValues();

        // Music starts silent and the intro fade raises it.
        menuMusic = GetComponent<AudioSource>();
        menuMusic.volume = 0.0f;
        fxPlayer = GameObject.Find("Effects").GetComponent<AudioSource>();

        // Must run before SetLanguageCode, because it sets languageLocal from the save file, or to
        // ENG for a new game.
        getPlayerData();

        // Effects volume is capped at 0.6, the top of the effects slider. The slider knob divides
        // the level by 0.6, so a larger value would place it past the track.
        if(globals.soundLevel > 0.6f) globals.soundLevel = 0.6f;

        Debug.Log("globals.lang=" + globals.language);

        // getPlayerData already called loadMenuText before the code was set, so the text is
        // fetched again below to come from the chosen language.
        Localization.SetLanguageCode(languageLocal);

        loadMenuText();

        Screen.showCursor = true;
      
        Debug.Log("Available Resolutions:");
        // Copy of Screen.resolutions that can be sorted.
        var resObjects = new List<Resolution>();

        // create a list of log entries and at the same time
        // place them in a list that can be sorted
        for (int i = 0; i < Screen.resolutions.Length; i++) {
            Debug.Log((1 + i) + ". " + Screen.resolutions[i].width + "x" + Screen.resolutions[i].height);
            resObjects.Add(Screen.resolutions[i]);
        }

        // sort in descending order, leaving us with the smallest resolution
        // preset we're interested in the last one
        resObjects.Sort(CompareResolutions);
        // CompareResolutions orders by width, then height, ascending. Reverse makes the list
        // descending, so the largest mode lands in slot 0.
        resObjects.Reverse();

        int prevWidth = 0;
        var presets = new List<ResolutionPreset>();
        // Example: modes 1920x1200, 1920x1080, 1680x1050, 1280x1024 and 1280x720 fill the slots
        // with 1920x1200, 1920x1080, 1680x1050 and 1280x1024, and the loop stops at four. The
        // first two are taken even though their widths match.
        for (int i = 0; i < resObjects.Count; i++) {
            var resolution = resObjects[i];
            // should we add the preset to our list?
            if (presets.Count < 2 || prevWidth != resolution.width) {
                // After the first two entries, a mode whose width equals the previous mode's width
                // is skipped, so each further width adds at most one preset.
                presets.Add(new ResolutionPreset(resolution.width, resolution.height, true));
            }

            // preserve last width to prevent potential duplicates on a consequent loop
            if (presets.Count == this.resolutions.Length)
                break;
            prevWidth = resolution.width;
        }

        // With fewer than four presets the list is padded at the front. For example, two modes A
        // and B give [empty, empty, A, B], so the real choices sit in the right-hand buttons.
        int emptyPresets = this.resolutions.Length - presets.Count;
        for (int j = 0; j < emptyPresets; j++) {
            presets.Insert(0, new ResolutionPreset(0, 0, false));
        }

        // sanity check
        if (presets.Count == this.resolutions.Length) {
            // copy the presets into the array
            for (int i = 0; i < this.resolutions.Length; i++) {
                // The presets are copied into the field array that OnGUI reads.
                this.resolutions[i] = presets[i];
            }
        } else
            Debug.LogError("resolution array and list sizes differ!");

    }

    /// <summary>
    /// Loads saved progress and settings from the "catInfo" PlayerPrefs key into globals, or sets
    /// up a new game when the key is absent.
    /// </summary>
    private void getPlayerData() {
        // A fresh CatInfo is created on every call, before either branch loads or clears it.
        globals.player = new CatInfo();

        // In this debug mode the key is deleted first, so the check below always takes the
        // new-game branch.
        if(globals.debugAlwaysGenerateLevel) {
            Debug.Log("DELETING OLD PREFS");
            if(PlayerPrefs.HasKey("catInfo")) {
                globals.player.clearAllPlayerData();
                PlayerPrefs.DeleteKey("catInfo");
            }
            
            globals.generateNewLevels = true;
            globals.loadedAllLevels = false;
            resetPlayerDataPressedTwice = true;
        }

        if(PlayerPrefs.HasKey("catInfo")){
            Debug.Log("FOUND OLD PREFS");

            globals.player.loadData();

            globals.nextZone = globals.player.playerData.currentZone;
            globals.currentZone = globals.player.playerData.currentZone;
            // lastZone becomes "NEW" for a save that has not started, and "SAVEGAME" otherwise.
            globals.lastZone = globals.currentZone.Equals("NEW") ? "NEW" : "SAVEGAME";

            globals.language = globals.player.playerData.language;

            globals.resolution_x = globals.player.playerData.resolution_x;
            globals.resolution_y = globals.player.playerData.resolution_y;
            Debug.Log("resolution loaded: " + globals.resolution_x + "," + globals.resolution_y);

            //Don't really need to reset this here, but it's there just in case
            if(globals.resolution_x == 0 || globals.resolution_y == 0) {
                globals.resolution_x = Screen.width;
                globals.resolution_y = Screen.height;
                Debug.Log("resolution was unset, set to " + globals.resolution_x + "," + globals.resolution_y);
            }

            globals.fullScreen = globals.player.playerData.fullScreen;

            languageLocal = globals.player.playerData.language;
            
            Debug.Log("Language " + globals.player.playerData.language);
            
            // Any stored code other than these six is replaced by ENG in globals, in the save data
            // and in languageLocal.
            if(!globals.player.playerData.language.Equals("FRA") 
            && !globals.player.playerData.language.Equals("SPA") 
            && !globals.player.playerData.language.Equals("ITA")
            && !globals.player.playerData.language.Equals("DEU")
            && !globals.player.playerData.language.Equals("RUS")
            && !globals.player.playerData.language.Equals("POL")) {
                globals.language = "ENG";
                globals.player.playerData.language = "ENG";
                languageLocal = "ENG";
            }
            
            // Loads text and textures for globals.language. Start loads them again after setting
            // the Localization code.
            loadMenuText();
			// An existing save leaves no wipe pending.
			resetPlayerDataPressedTwice = false;
        }
        else {
            Debug.Log("NO PREFS EXIST, CREATE NEW GAME");
            resetDefaults();
	    	// For a new game the flag is set. The first time the options panel is drawn, OnGUI
	    	// therefore deletes the key once more and replaces globals.player, then clears the
	    	// flag.
	    	resetPlayerDataPressedTwice = true;
        }
    }

    /// <summary>
    /// Puts globals into the state of a new game and stores it through globals.player.saveData.
    /// Called when no save key exists.
    /// </summary>
    private void resetDefaults() {
        globals.generateNewLevels = true;
        globals.loadedAllLevels = false;
        
        globals.taskArray = null;
        // Task flags are sized by TASKfinishedGame and quark counts by qTypes.TOTAL. All of them
        // start false or zero.
        globals.taskArray = new bool[globals.TASKfinishedGame];
        globals.quarkCount = new int[(int)globals.qTypes.TOTAL];
        
        globals.player.clearAllPlayerData();

        // A new game goes to TUT1 next, with NEW as both its current and last zone.
        globals.nextZone = "TUT1";
        globals.currentZone = "NEW";
        globals.lastZone = "NEW";
        
        globals.musicLevel = 1;
        globals.voiceLevel = 1;
        // Effects default to 0.6, the top of their slider range, while music and voice default to
        // 1.
        globals.soundLevel = 0.6f;

        // The screen size is used only when the player data holds no width or height.
        if(globals.player.playerData.resolution_x == 0 || globals.player.playerData.resolution_y == 0) {
            globals.resolution_x = Screen.width;
            globals.resolution_y = Screen.height;
            Debug.Log("resolution reset to " + globals.resolution_x + "," + globals.resolution_y);
        }

        //fullScreen has to match exactly what unity has, even if full screen is default
        globals.fullScreen = true;

        globals.subtitlesOn = false;
        globals.language = "ENG";
        
        globals.charmCount = 0;
        
        // The save happens before languageLocal and languageIndex are reset here, but
        // globals.language is already ENG.
        globals.player.saveData(false);
        
        languageLocal = "ENG";
        languageIndex = 0;
        
        loadMenuText();
    }
    
    /// <summary>
    /// Fetches every menu and options string from Localization for the active code, then reloads
    /// language textures and recomputes languageIndex. The found flag from Translate is ignored.
    /// </summary>
    private void loadMenuText() {
        bool noMatter = false;
        voiceText = Localization.Translate("menu_voice", out noMatter);
        musicText = Localization.Translate("menu_music", out noMatter);
        effectsText = Localization.Translate("menu_effects", out noMatter);
        languageText = Localization.Translate("menu_language", out noMatter);
        subtitlesText = Localization.Translate("menu_subtitles", out noMatter);
        resetText = Localization.Translate("menu_cleardata", out noMatter);
        startOverText = Localization.Translate("menu_startover", out noMatter);
        // reset2Text uses the same key as resetText.
        reset2Text = Localization.Translate("menu_cleardata", out noMatter);
        clearYesText = Localization.Translate("menu_clearit", out noMatter);
        clearNoText = Localization.Translate("menu_clearno", out noMatter);
        Debug.Log("setting up textures");
        setupLanguageTextures();
        Debug.Log("Textures set up");
        getLanguageIndex();
    }
    
    private void setupLanguageTextures() {
        // Textures come from Resources under UI/<language code>/MENU, so each language needs its
        // own folder with these file names. A missing file gives null, and the draw helpers skip
        // null images.
        button_options = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/MAIN_OPTIONS");
        button_options_on = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/MAIN_OPTIONS_ON");
        button_enter = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/MAIN_ENTER_OFF");
        button_enter_on = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/MAIN_ENTER_ON");
        button_enter_press = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/MAIN_ENTER_PRESS");
        button_exit = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/MAIN_EXIT_OFF");
        button_exit_on = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/MAIN_EXIT_ON");
        button_exit_press = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/MAIN_EXIT_PRESS");
        logo_raiders = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/LQMENU_raiders");
        options_footer = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/OPTIONS_FOOTER");
        options_header = (Texture2D)Resources.Load("UI/" + globals.language + "/MENU/OPTIONS_HEADER");
    }
    
    /// <summary>
    /// Maps globals.language to the flag highlight index: ENG 0, FRA 2, SPA 3, ITA 4, DEU 5, RUS 6.
    /// </summary>
    private void getLanguageIndex() {
        if(globals.language.Equals("ENG"))
            languageIndex = 0;
        else if(globals.language.Equals("FRA"))
            languageIndex = 2;
        else if(globals.language.Equals("SPA"))
            languageIndex = 3;
        else if(globals.language.Equals("ITA"))
            languageIndex = 4;
        else if(globals.language.Equals("DEU"))
            languageIndex = 5;
        else if(globals.language.Equals("RUS"))
            languageIndex = 6;
        else {
            // Any other code, POL included, is rewritten to ENG in both fields. The next Update
            // comparison then finds them equal.
            languageLocal = "ENG";
            globals.language = "ENG";
            languageIndex = 0;
        }
    }

    // Reset values every time scene reloads
    void resetMenuValues(){
        // Restores intro and exit timing to its starting values.
        fadeTime = 0; fadeLength = 1; fadeAlpha = 0;
        exitTime = 0;
        loading = false; tweenStarted = false;
        exitStarted = false;
    }

    // Define base resolution for art in pixels.
    // Then calculates ratio between that resolution and current resolution
    void getArtRatio(){
        // Example: a screen 1080 pixels high gives artRatio 1080 / 1536 = 0.703, so the
        // 2730-pixel-wide art spans about 1920 screen pixels.
        artH = 1536;
        artW = 2730;

	    // Center of the art space, (1365, 768), used as the position and pivot for the intro
	    // images.
	    screenCenter = new Vector2(artW/2, artH/2);

        artRatio = Screen.height / artH;
    }

    // Function to resize and position background elements centered - origin of world is top left of screen
    void placeImageAtCenter(Texture2D img, Vector2 offset, float bobFactor, float bobAmplitude){   
        // Example: a 400x200 image at offset (1020, 710) with artRatio 0.703 is drawn at x = (1020
        // - 200) * 0.703 = 576.5. The bob term (sin + 1) * amplitude moves it between 0 and twice
        // the amplitude in unscaled pixels. A negative amplitude bobs upward, and a zero factor or
        // amplitude keeps the image still.
        if(img != null) 
            GUI.DrawTexture(
                new Rect((offset.x - img.width/2)*artRatio, (offset.y - img.height/2)*artRatio + (Mathf.Sin(bobTime * bobFactor) + 1)*bobAmplitude, img.width*artRatio, img.height*artRatio), 
                img
            );
    }

    /// <summary>
    /// Aligns an image to a corner of the 2730 x 1536 art area scaled by artRatio, not to the
    /// screen itself, with the same vertical bob as placeImageAtCenter.
    /// </summary>
    void placeImageAtCorner(Texture2D img, int alignment, float bobFactor, float bobAmplitude){   
        if(img != null) {
            float x = 0.0f, y = 0.0f;
            if(alignment == NW) {
                x = 0.0f;
                y = 0.0f;
            } else if(alignment == NE) {
                x = (artW - img.width)*artRatio;
                y = 0.0f;
            } else if(alignment == SW) {
                x = 0.0f;
                y = (artH - img.height)*artRatio;
            } else {
                x = (artW - img.width)*artRatio;
                y = (artH - img.height)*artRatio;
            }
            GUI.DrawTexture(
                new Rect(x, y + (Mathf.Sin(bobTime * bobFactor) + 1)*bobAmplitude, img.width*artRatio, img.height*artRatio), 
                img
            );
        }
    }

    // Update is called once per frame
    void Update () {
        
        // The ratio is recomputed every frame, so a change of window size takes effect at once.
        getArtRatio();

        
        // Any key skips to the start of the next intro stage. A key at 2 s jumps fadeTime to 3.5
        // (second logo) and a key at 5 s jumps it to 7.5 (menu). Once the menu shows, keys no
        // longer change the timing but still reset spiralScale.
        if(Input.anyKeyDown){
            if(fadeTime < logo2Time)
                fadeTime = logo2Time;
            else if(fadeTime < logo3Time)
                fadeTime = logo3Time;
            spiralScale = 1.0f;
        }
        
        bobTime += Time.deltaTime;
        
        if(!exitStarted) {
            // The spiral turns 10 degrees per second.
            spiralAngle += Time.deltaTime*10;
            spiralScale += Time.deltaTime*0.1f;
            fadeTime += Time.deltaTime;

            
            //Fade in, etc. for logo/title timings
            if(fadeTime >= logo1Time && fadeTime <= logo2Time){
                // Each logo stage fades in over its first second and out over its last. For
                // example, fadeTime 0.4 gives 0.4, and fadeTime 3.0 gives 3.5 - 3.0 = 0.5.
                if(fadeTime < logo1Time+1){
                    fadeAlpha = fadeTime;
                    menuMusic.volume = fadeAlpha * globals.musicLevel;
                } else if (fadeTime > logo2Time-1) {
                    fadeAlpha = logo2Time-fadeTime;
                } else{
                    fadeAlpha = 1;
                }
            } else if(fadeTime >= logo2Time && fadeTime <= logo3Time) {
                if(fadeTime < logo2Time+1){
                    // Restarts the spiral's growth as the second logo begins. Without a key press,
                    // spiralScale is about 1.35 by then.
                    if(spiralScale > 1.3f) spiralScale = 1f;
                    fadeAlpha = fadeTime-logo2Time;
                }  else if (fadeTime > logo3Time-1) {
                    fadeAlpha = logo3Time-fadeTime;
                }  else{
                    fadeAlpha = 1;
                }
                
            } else {
                if(fadeTime < logo3Time+1){
                    // After 7.5 s the menu fades in over one second and then stays fully visible.
                    fadeAlpha = fadeTime-logo3Time;
                } else {
                    fadeAlpha = 1;

                    //Timings for title sequence are done, check if GUI buttons are accessible
                    // this condition prevents start game getting double presses

                    if(GUI.enabled){

                        // Keyboard handling below runs only while GUI.enabled is true. The exit
                        // branch, and OnGUI while loading, set it false.
                        Screen.showCursor = true;

                        // Options open: the panel slides in, and Right/E/Up/W or Escape close it.
                        // The sound plays only on the frame the panel closes.
                        if(optionsPressed) {
                            if(optionSlide > 0) {
                                optionSlide -= Time.deltaTime * 5.0f;
                            }
                            if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)){
                                optionsPressed = false;
                            }
                            if(Input.GetKeyDown(KeyCode.Escape)){
                                optionsPressed = false;
                            }

                            if(optionsPressed == false) {
                                playFX("Sound/Combo_3");
                            }
                        } else if(exitPressed) {
                            // Exit selected: the panel slides out. Space, Return or Escape confirm
                            // quitting, and Down/S/Left/A go back to the default state.
                            if(optionSlide < 1){
                                optionSlide += Time.deltaTime * 5.0f;
                            }
                            if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)){
                                exiting = true;
                            }
                            if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){
                                exitPressed = false;
                            }
                            if(Input.GetKeyDown(KeyCode.Escape)){
                                exiting = true;
                            }

                            if(exitPressed == false) {
                                playFX("Sound/Pop");
                            }
                        } else {
                            // Default state: Space or Return enters the game, Down/S/Left/A open
                            // options, and Up/W/Right/D or Escape select Exit. The sounds below
                            // fire only on the frame a flag turns true, because the next frame
                            // takes another branch.
                            if(optionSlide < 1){
                                optionSlide += Time.deltaTime * 5.0f;
                            }
                            if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)){
                                zooPressed = true;
                            }
                            if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A)){
                                optionsPressed = true;
                            }
                            if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D)){
                                exitPressed = true;
                            }
                            if(Input.GetKeyDown(KeyCode.Escape)){
                                exitPressed = true;
                            }

                            if(optionsPressed == true) {
                                playFX("Sound/Combo_2");
                            }
                            if(exitPressed == true) {
                                playFX("Quark/OhNo_2");
                            }
                        }

                        // Both entering and quitting go through startGameSequence. It sets
                        // exitStarted, so this branch stops running from the next frame on.
                        if(zooPressed || exiting){
                            startGameSequence();
                        }
                    }
                }
            }

            // Volumes follow the current settings every frame, so slider changes are heard at
            // once.
            menuMusic.volume = globals.musicLevel;
            fxPlayer.volume = globals.voiceLevel;

        } else {
            // Exit fade: fadeAlpha falls from 1 to 0 over one second and the music fades with it.
            // After that, startGame is called on each frame in which fxPlayer is no longer playing
            // the sound from startGameSequence.
            if(exitTime < 1){
                exitTime += Time.deltaTime;
                fadeAlpha = 1 - exitTime;
            } else {
                fadeAlpha = 0;
                if(!fxPlayer.isPlaying){
                    startGame();
                }
            }
            GUI.enabled = false;
            menuMusic.volume = fadeAlpha * globals.musicLevel;
        }

        // fadeAlpha becomes the black overlay's opacity. Content at full opacity leaves the
        // overlay clear, and a value of 0.25 during a fade-in draws black at 0.75.
        fadeAlpha = 1 - fadeAlpha;

        // Applies a language picked in the options panel: the code, flag index, Localization code,
        // text and textures. The change shows on the frame after the click.
        if(languageLocal != globals.language) {
            globals.language = languageLocal;
            getLanguageIndex();

            Localization.SetLanguageCode(languageLocal);
            
            loadMenuText();
        }


    }

    // Exit sequence: start fade out, continue the rest of the exit function
    // in Update()
    void exitFade() {
        // Starts the same fade that startGameSequence starts, but plays no sound and saves
        // nothing.
        exitStarted = true;
        exitTime = 0;
    }

    //=======================================================================
    // Draw GUI
    //=======================================================================
    void OnGUI () {

    	// Darken and disable GUI if loading
        if(loading) GUI.enabled = false;

        // Background + scaleable transform
        GUI.DrawTexture(new Rect(-5, -5, Screen.width+10, Screen.height+10), black);
        GUI.matrix = Matrix4x4.identity;				// Reset matrix

	
	    // Intro stage, drawn only while fadeTime lies strictly between 0 and 7.5. The group
	    // centers the art area horizontally on the screen.
	    if(fadeTime > logo1Time && fadeTime < logo3Time){
	    //================================- LOGOS -============================
	    	GUI.BeginGroup (new Rect(Screen.width/2 - ((artW*artRatio)/2), 0, artW*artRatio, artH*artRatio));

            // This matrix divides out the artRatio that placeImageAtCenter applies, so the spiral
            // is drawn at spiralScale times its texture size. The pivot is the art center in
            // screen pixels.
            GUIUtility.ScaleAroundPivot (new Vector2(spiralScale/artRatio, spiralScale/artRatio), new Vector2(screenCenter.x*artRatio, screenCenter.y*artRatio));
            GUIUtility.RotateAroundPivot(spiralAngle, new Vector2(screenCenter.x*artRatio, screenCenter.y*artRatio));
            placeImageAtCenter(spiral, screenCenter, 0, 0);
            GUI.matrix = Matrix4x4.identity;										// Reset matrix

            // The logo shrinks as the spiral grows. For example, spiralScale 1.2 with artRatio 0.7
            // gives a scale of 1 - 0.2 * 0.7 = 0.86.
            GUIUtility.ScaleAroundPivot (new Vector2(1-((spiralScale-1)*artRatio), 1-((spiralScale-1)*artRatio)), new Vector2(screenCenter.x*artRatio, screenCenter.y*artRatio));
            if(fadeTime < logo2Time) placeImageAtCenter(big_ipLogo, screenCenter, 0, 0);
            else placeImageAtCenter(big_t17Logo, screenCenter, 0, 0);
            GUI.matrix = Matrix4x4.identity;										// Reset matrix

            GUI.EndGroup();

            // The spotlight covers the whole screen on top of the logo group.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), spotlight);

	    } else if(fadeTime > logo3Time){

            //=====================- MAIN MENU ELEMENTS -============================ 
            GUI.BeginGroup (new Rect(Screen.width - artW*artRatio, 0, artW*artRatio, artH*artRatio));

            // Background animals and elements
            placeImageAtCorner(bg, NE, 0, 0);
            // The menu group is anchored to the right screen edge, so screens narrower than the
            // scaled art lose its left side. For example, 1024x768 gives x = 1024 - 1365 = -341.
            // Layers are drawn back to front.
            placeImageAtCenter(animals, new Vector2(1020, 710), -2, 2);
            placeImageAtCenter(boson, new Vector2(720, 820), 2, 3);
            placeImageAtCorner(ground, SW, 0, 0);
            placeImageAtCenter(muon, new Vector2(860, 360), 3, 3);
            placeImageAtCenter(cat, new Vector2(1380, 800), 4, 2.5f);

            placeImageAtCorner(quarks, SE, 4, -2);
   
            // Buttons
            if(zooPressed) {
                // Button art follows the state: Enter shows pressed once the game starts, lit in
                // the default state, and plain while Options or Exit is selected.
                placeImageAtCenter(button_options, new Vector2(1920,680), 5, 4);
                placeImageAtCenter(button_enter_press, new Vector2(2200, 300), 6, -3);
            } else if(optionsPressed) {
                placeImageAtCenter(button_options_on, new Vector2(1920,680), 5, 4);
                placeImageAtCenter(button_enter, new Vector2(2200, 300), 6, -3);
            } else if(exitPressed) {
                placeImageAtCenter(button_options, new Vector2(1920,680), 5, 4);
                placeImageAtCenter(button_enter, new Vector2(2200, 300), 6, -3);
            }
            else {
                placeImageAtCenter(button_options, new Vector2(1920,680), 5, 4);            
                placeImageAtCenter(button_enter_on, new Vector2(2200, 300), 6, -3);
            }

            // Exit art in the top-right corner of the art area. Its clickable area is an invisible
            // button drawn with GUI.color clear.
            if(exiting) {
                placeImageAtCorner(button_exit_press, NE, 0, 0);
            } else {
                if(exitPressed) 
                    placeImageAtCorner(button_exit_on, NE, 0, 0);
                else
                    placeImageAtCorner(button_exit, NE, 0, 0);

                GUI.color = Color.clear;
                if(GUI.Button(new Rect(Screen.width - 400*artRatio, 0, 800*artRatio, 150*artRatio), "exit")){
                    exiting = true;
                    startGameSequence();
                }
                GUI.color = Color.white;
            }

            // Frontend scenery and elements
            placeImageAtCorner(frontquarks, SE, 4, 5);
            // Foreground layers are drawn after the buttons, so they overlap the button art.
            placeImageAtCorner(frontup, SE, 5, 6);

            // Invisible click areas over Enter and Options, left out once the exit sequence has
            // started. RepeatButton reports true on every frame the mouse is held down.
            if(!exitStarted) {
                GUI.color = Color.clear;   
                if(GUI.RepeatButton(new Rect(1850*artRatio, 300*artRatio, 700*artRatio, 240*artRatio), "Enter the Zoo")) {
                    zooPressed = true;
                    startGameSequence();
                }                         
                if(GUI.Button(new Rect(1750*artRatio, 680*artRatio, 350*artRatio, 100*artRatio), "Options")) {
                    optionsPressed = true;
                    playFX("Sound/Combo_2");
                }
                GUI.color = Color.white;
            }
            GUI.EndGroup();
            GUI.matrix = Matrix4x4.identity;										// Reset matrix

            // Logos
            if(fadeTime > logo3Time){
                // Drawn after the group has closed, so these logos are placed relative to the
                // screen's top-left corner, using art-area sizes for the corners.
                placeImageAtCorner(logo_ip, NW, 0, 0);
                placeImageAtCorner(logo_raiders, SW, 0, 0);
            }
	    }
        //================================- OPTIONS PANEL -===============================		

        if(optionSlide < 1) {
            // A zero factor and amplitude keep every panel element still.
            float bobF = 0f, bobA = 0f;
            // The panel is 880 art pixels wide and slides in from the left. Its offset is
            // optionSlide * 880, in unscaled pixels.
            GUI.BeginGroup (new Rect(0 - (optionSlide*880), 0, 880*artRatio, artH*artRatio));

            placeImageAtCenter(options_bg, new Vector2(880/2, 1536/2), bobF, bobA);
            placeImageAtCenter(options_header, new Vector2(880/2, 208), bobF, bobA);
            placeImageAtCenter(options_footer, new Vector2(880/2, 1298), bobF, bobA);
            placeImageAtCenter(options_panels, new Vector2(880/2, 570), bobF, bobA);
        
            // Sliders
            float sliderStart = 430f, sliderEnd = 730f;
            makeLabel(voiceText, new Rect(150*artRatio, 300*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 200*artRatio, 50*artRatio), 54f*artRatio, true, new Color(0,0.5f,0.5f,1), true);
            // Knob x = level * (730 - 430) + 430 in art pixels. For example, voice 0.5 puts the
            // knob at 580.
            placeImageAtCenter(options_eye1, new Vector2((globals.voiceLevel*(sliderEnd - sliderStart) + sliderStart), 328), bobF, bobA);

            GUI.color = Color.clear;
            // Seven invisible 50-pixel buttons, from x 405 to 755, set levels 0, 0.16, 0.33, 0.5,
            // 0.66, 0.83 and 1. Each non-zero voice step plays a sample line at the new volume.
            if(GUI.Button(new Rect(405*artRatio, 303*artRatio, 50*artRatio, 50*artRatio), "0")){
                globals.voiceLevel = 0;
            }   
            if(GUI.Button(new Rect(455*artRatio, 303*artRatio, 50*artRatio, 50*artRatio), "1")){
                globals.voiceLevel = 0.16f;
                fxPlayer.volume = globals.voiceLevel;
                fxPlayer.pitch = 1.0f;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Voice/oh"));
            }
            if(GUI.Button(new Rect(505*artRatio, 303*artRatio, 50*artRatio, 50*artRatio), "2")){
                globals.voiceLevel = 0.33f;
                fxPlayer.volume = globals.voiceLevel;
                fxPlayer.pitch = 1.0f;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Voice/Right"));
            } 
            if(GUI.Button(new Rect(555*artRatio, 303*artRatio, 50*artRatio, 50*artRatio), "3")){
                globals.voiceLevel = 0.5f;
                fxPlayer.volume = globals.voiceLevel;
                fxPlayer.pitch = 1.0f;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Voice/Gotcha"));
            }
            if(GUI.Button(new Rect(605*artRatio, 303*artRatio, 50*artRatio, 50*artRatio), "4")){
                globals.voiceLevel = 0.66f;
                fxPlayer.volume = globals.voiceLevel;
                fxPlayer.pitch = 1.0f;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Voice/Great"));
            }
            if(GUI.Button(new Rect(655*artRatio, 303*artRatio, 50*artRatio, 50*artRatio), "5")){
                globals.voiceLevel = 0.83f;
                fxPlayer.volume = globals.voiceLevel;
                fxPlayer.pitch = 1.0f;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Voice/Yeah"));
            }
            if(GUI.Button(new Rect(705*artRatio, 303*artRatio, 50*artRatio, 50*artRatio), "6")){
                globals.voiceLevel = 1f;
                fxPlayer.volume = globals.voiceLevel;
                fxPlayer.pitch = 1.0f;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Voice/Gah"));
            }
            GUI.color = Color.white;

            makeLabel(musicText, new Rect(150f*artRatio, 425*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 200*artRatio, 50*artRatio), 54*artRatio, true, new Color(0,0.5f,0.5f,1), true);
            placeImageAtCenter(options_eye2, new Vector2((globals.musicLevel*(sliderEnd - sliderStart) + sliderStart), 453), bobF, bobA);
        
            GUI.color = Color.clear;
            // Music steps use the same seven levels but play no sample.
            if(GUI.Button(new Rect(405*artRatio, 428*artRatio, 50*artRatio, 50*artRatio), "0")){
                globals.musicLevel = 0;
            }   
            if(GUI.Button(new Rect(455*artRatio, 428*artRatio, 50*artRatio, 50*artRatio), "1")){
                globals.musicLevel = 0.16f;
            }
            if(GUI.Button(new Rect(505*artRatio, 428*artRatio, 50*artRatio, 50*artRatio), "2")){
                globals.musicLevel = 0.33f;
            } 
            if(GUI.Button(new Rect(555*artRatio, 428*artRatio, 50*artRatio, 50*artRatio), "3")){
                globals.musicLevel = 0.5f;
            }
            if(GUI.Button(new Rect(605*artRatio, 428*artRatio, 50*artRatio, 50*artRatio), "4")){
                globals.musicLevel = 0.66f;
            }
            if(GUI.Button(new Rect(655*artRatio, 428*artRatio, 50*artRatio, 50*artRatio), "5")){
                globals.musicLevel = 0.83f;
            }
            if(GUI.Button(new Rect(705*artRatio, 428*artRatio, 50*artRatio, 50*artRatio), "6")){
                globals.musicLevel = 1f;
            }
            GUI.color = Color.white;

            makeLabel(effectsText, new Rect(150f*artRatio, 550*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 200*artRatio, 50*artRatio), 54*artRatio, true, new Color(0,0.5f,0.5f,1), true);
            // Effects run from 0 to 0.6, so the level is divided by 0.6 first. A level of 0.3 maps
            // to 0.5, which puts the knob at 580.
            placeImageAtCenter(options_eye3, new Vector2((globals.soundLevel/0.6f*(sliderEnd - sliderStart) + sliderStart), 578), bobF, bobA);
        
            GUI.color = Color.clear;
            if(GUI.Button(new Rect(405*artRatio, 553*artRatio, 50*artRatio, 50*artRatio), "0")){
                globals.soundLevel = 0;
            }   
            if(GUI.Button(new Rect(455*artRatio, 553*artRatio, 50*artRatio, 50*artRatio), "1")){
                globals.soundLevel = 0.1f;
                fxPlayer.volume = globals.soundLevel;
                // Random.Range with int arguments leaves out the top value, so one of the clips
                // Happy_0 to Happy_17 is played.
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Happy_" + UnityEngine.Random.Range(0, 18)));
            }
            if(GUI.Button(new Rect(505*artRatio, 553*artRatio, 50*artRatio, 50*artRatio), "2")){
                globals.soundLevel = 0.2f;
                fxPlayer.volume = globals.soundLevel;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Happy_" + UnityEngine.Random.Range(0, 18)));
            } 
            if(GUI.Button(new Rect(555*artRatio, 553*artRatio, 50*artRatio, 50*artRatio), "3")){
                globals.soundLevel = 0.3f;
                fxPlayer.volume = globals.soundLevel;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Happy_" + UnityEngine.Random.Range(0, 18)));
            }
            if(GUI.Button(new Rect(605*artRatio, 553*artRatio, 50*artRatio, 50*artRatio), "4")){
                globals.soundLevel = 0.4f;
                fxPlayer.volume = globals.soundLevel;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Happy_" + UnityEngine.Random.Range(0, 18)));
            }
            if(GUI.Button(new Rect(655*artRatio, 553*artRatio, 50*artRatio, 50*artRatio), "5")){
                globals.soundLevel = 0.5f;
                fxPlayer.volume = globals.soundLevel;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Happy_" + UnityEngine.Random.Range(0, 18)));
            }
            if(GUI.Button(new Rect(705*artRatio, 553*artRatio, 50*artRatio, 50*artRatio), "6")){
                globals.soundLevel = 0.6f;
                fxPlayer.volume = globals.soundLevel;
                fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Happy_" + UnityEngine.Random.Range(0, 18)));
            }
            GUI.color = Color.white;

            // Language
            placeImageAtCenter(options_flaglights[languageIndex], new Vector2(440,810), bobF, bobA);
            placeImageAtCenter(options_flags, new Vector2(440, 810), bobF, bobA);
            
            makeLabel(languageText, new Rect(150*artRatio, 880*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 200*artRatio, 50*artRatio), 44*artRatio, true, new Color(0,0.5f,0.5f,1), true);
            makeLabel(subtitlesText, new Rect((500f)*artRatio, 880*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 200*artRatio, 50*artRatio), 44*artRatio, false, new Color(0,0.5f,0.5f,1), true);
            

            Color enabledColor = new Color(0,0.5f,0.5f,1);
            Color disabledColor = new Color(0,0.5f,0.5f,0.5f);

            // Resolution labels in slot order, drawn at half alpha when a slot is unavailable.
            makeLabel(resolutions[0].name, new Rect((130f)*artRatio, 700*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 200*artRatio, 50*artRatio), 40*artRatio, true, resolutions[0].available ? enabledColor : disabledColor, true);
            makeLabel(resolutions[1].name, new Rect((260f)*artRatio, 700*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 200*artRatio, 50*artRatio), 40*artRatio, true, resolutions[1].available ? enabledColor : disabledColor, true);
            makeLabel(resolutions[2].name, new Rect((390f)*artRatio, 700*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 200*artRatio, 50*artRatio), 40*artRatio, true, resolutions[2].available ? enabledColor : disabledColor, true);
            makeLabel(resolutions[3].name, new Rect((520f)*artRatio, 700*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 200*artRatio, 50*artRatio), 40*artRatio, true, resolutions[3].available ? enabledColor : disabledColor, true);
            makeLabel("Window", new Rect((660f)*artRatio, 700*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 200*artRatio, 50*artRatio), 40*artRatio, true, new Color(0,0.5f,0.5f,1), true);

            Vector2[] options = new Vector2[4];
            options[0] = new Vector2(190f, 670f);
            options[1] = new Vector2(310f, 670f);
            options[2] = new Vector2(440f, 670f);
            options[3] = new Vector2(570f, 670f);

            // A tick marks the slot whose size equals the stored resolution. No slot is ticked
            // when none matches.
            for (var i = 0; i < resolutions.Length; i++) {
                if (resolutions[i].available && globals.resolution_x == resolutions[i].width && globals.resolution_y == resolutions[i].height)
                    placeImageAtCenter(options_tick, options[i], bobF, bobA);
            }

            // A tick on Window means windowed mode.
            if(!globals.fullScreen)
                placeImageAtCenter(options_tick, new Vector2(710, 670), bobF, bobA);
            // Choose resolution
            GUI.color = Color.clear;

            // Toggling windowed mode applies it to Screen.fullScreen straight away.
            if(GUI.Button(new Rect((660f)*artRatio, 650f*artRatio, 100f*artRatio, 100f*artRatio), "Window")){
                globals.fullScreen = !globals.fullScreen;
                Screen.fullScreen = globals.fullScreen;
                playFX("Sound/Pop");
            }

            Rect[] btnRctangle = new Rect[resolutions.Length];
            btnRctangle[0] = new Rect((130f)*artRatio,  650*artRatio, 100f*artRatio, 100f*artRatio);
            btnRctangle[1] = new Rect((260f)*artRatio,  650*artRatio, 100f*artRatio, 100f*artRatio);
            btnRctangle[2] = new Rect((390f)*artRatio,  650*artRatio, 100f*artRatio, 100f*artRatio);
            btnRctangle[3] = new Rect((520f)*artRatio,  650*artRatio, 100f*artRatio, 100f*artRatio);

            for (var i = 0; i < resolutions.Length; i++) {
                // Unavailable slots get no button, because the && test stops before GUI.Button is
                // called. A click applies the size with the current full-screen setting.
                if (resolutions[i].available && GUI.Button(btnRctangle[i], resolutions[i].name)) {
                    globals.resolution_x = resolutions[i].width;
                    globals.resolution_y = resolutions[i].height;

                    Screen.SetResolution(globals.resolution_x, globals.resolution_y, globals.fullScreen);
                    playFX("Sound/Pop");
                    Debug.Log("changed resolution to " + globals.resolution_x + "," + globals.resolution_y);
                }
            } 

            // Choose language
            if(GUI.Button(new Rect((220f)*artRatio,  785*artRatio, 70*artRatio, 60*artRatio), "2")){
                // Language buttons only set languageLocal, and Update applies the change. English
                // turns subtitles off; the other languages turn them on.
                languageLocal = "ENG";
                globals.subtitlesOn = false;
                playFX("Sound/Pop");
            }   
            if(GUI.Button(new Rect((310f)*artRatio,  785*artRatio, 70*artRatio, 60*artRatio), "3")){
                languageLocal = "FRA";
                globals.subtitlesOn = true;
                playFX("Sound/Pop");
            } 
            if(GUI.Button(new Rect((400f)*artRatio,  785*artRatio, 70*artRatio, 60*artRatio), "4")){
                languageLocal = "SPA";
                globals.subtitlesOn = true;
                playFX("Sound/Pop");
            }   
            if(GUI.Button(new Rect((490f)*artRatio,  785*artRatio, 70*artRatio, 60*artRatio), "5")){
                languageLocal = "ITA";
                globals.subtitlesOn = true;
                playFX("Sound/Pop");
            }   
            if(GUI.Button(new Rect((580f)*artRatio,  785*artRatio, 70*artRatio, 60*artRatio), "6")){
                languageLocal = "DEU";
                globals.subtitlesOn = true;
                playFX("Sound/Pop");
            }   
            GUI.color = Color.white;

            GUI.color = Color.clear;                            
            if(GUI.Button(new Rect((675f)*artRatio,  880*artRatio, 80*artRatio, 60*artRatio), "sub")){
                // Subtitles can be toggled by hand after a language is picked.
                globals.subtitlesOn = !globals.subtitlesOn;
                playFX("Sound/Pop");
            }   
            GUI.color = Color.white;

            if(globals.subtitlesOn) placeImageAtCenter(options_tick, new Vector2(730, 890), bobF, bobA);
            
            // Reset game
		if(!resetPlayerDataPressedOnce && !resetPlayerDataPressedTwice) {
			// First step: the clear-data button. A click sets resetPlayerDataPressedOnce, and the
			// confirm panel replaces the button on the next draw.
			placeImageAtCenter(options_reset_button, new Vector2(440, 1060), bobF, bobA);

			makeLabel(resetText, new Rect(150*artRatio, 1045*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 600*artRatio, 50*artRatio), 44*artRatio, false, Color.white, false);
				
			GUI.color = Color.clear;
			if(GUI.Button(new Rect((250)*artRatio,  1040*artRatio, 400*artRatio, 80*artRatio), "reset 1")){
				if(!resetPlayerDataPressedOnce) {
					resetPlayerDataPressedOnce = true;
					playFX("Quark/OhNo_1");
				}
			}   
			GUI.color = Color.white;

		} else {
			// Confirm panel: OK sets the second flag, and Cancel goes back to the first step.
			if (resetPlayerDataPressedOnce) {
				placeImageAtCenter(options_reset_panel, new Vector2(440, 1060), bobF, bobA);

				makeLabel(startOverText, new Rect(150*artRatio, 990*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 600*artRatio, 50*artRatio), 44*artRatio, false, Color.white, false);
				makeLabel(clearYesText, new Rect((280)*artRatio, 1070*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 170*artRatio, 50*artRatio), 44*artRatio, false, Color.white, false);
				makeLabel(clearNoText, new Rect((470)*artRatio, 1070*artRatio + (Mathf.Sin(bobTime * bobF) + 1)*bobA, 170*artRatio, 50*artRatio), 44*artRatio, false, Color.white, false);
				
				GUI.color = Color.clear;
				if (GUI.Button(new Rect((280)*artRatio,  1060*artRatio, 170*artRatio, 70*artRatio), "OK")) {
					resetPlayerDataPressedTwice = true;
					playFX("Quark/Aw_1");
				}
				if(GUI.Button(new Rect((470)*artRatio,  1060*artRatio, 170*artRatio, 70*artRatio), "Cancel")){
					resetPlayerDataPressedOnce = false;
					playFX("Quark/Bark_4");
				}
				GUI.color = Color.white;
			}
			// The wipe runs in the same draw call as the OK click. It deletes the PlayerPrefs key,
			// replaces globals.player, sets the zones for a new game from TUT1, and clears both
			// flags. No save is made here.
			if(resetPlayerDataPressedTwice) {
				Debug.Log("DELETING OLD PREFS");
				PlayerPrefs.DeleteKey("catInfo");
		
				globals.generateNewLevels = true;
                globals.loadedAllLevels = false;
		
				globals.player = new CatInfo();
				globals.player.clearAllPlayerData();
				globals.lastZone = "NEW";
				globals.currentZone = "NEW";
				globals.nextZone = "TUT1";
				
				resetPlayerDataPressedOnce = false;
				resetPlayerDataPressedTwice = false;
			}
		}
            GUI.EndGroup();
	    //===============================================================================

            // buttons without alignment
            if(globals.debugShowButtons) {
                // New game starting at TUT1, with level generation on.
                if(GUI.RepeatButton(new Rect(10, 10, 200, 20), "New with full conversations")){
                    globals.lastZone = "NEW";
                    globals.currentZone = "NEW";
                    globals.nextZone = "TUT1";
                    globals.generateNewLevels = true;
                    startGameSequence();                
                }
                // Continues from the loaded save without generating new levels.
                if(GUI.RepeatButton(new Rect(220, 10, 200, 20), "Continue Last Game from save")){
                    globals.generateNewLevels = false;
                    startGameSequence();
                }

                // Each jump button below sets debugJumpLastLevel and debugJumpToLevel, turns level
                // generation on, and starts the same load sequence as Enter.
                if(GUI.RepeatButton(new Rect(10, 70, 100, 20), "FRONT GATE")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "NEW";
                    globals.debugJumpToLevel = "TUT1";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(10, 100, 100, 20), "TUT2")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "TUT1";
                    globals.debugJumpToLevel = "TUT2";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(10, 130, 100, 20), "QUARK PUZZLE")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "TUT2";
                    globals.debugJumpToLevel = "TUTQUARK";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(10, 160, 100, 20), "QUARK POND")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "TUTQUARK";
                    globals.debugJumpToLevel = "QPOND";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(10, 190, 100, 20), "ZTQ1")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "QPOND";
                    globals.debugJumpToLevel = "ZTQ1";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(10, 250, 100, 20), "ZOO")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZTQ1";
                    globals.debugJumpToLevel = "ZOO";
                    startGameSequence();
                }

                if(GUI.RepeatButton(new Rect(120, 70, 100, 20), "ZTG1")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZOO";
                    globals.debugJumpToLevel = "ZTG1";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(120, 100, 100, 20), "ZTG2")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZTG1";
                    globals.debugJumpToLevel = "ZTG2";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(120, 130, 100, 20), "ZTG3")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZTG2";
                    globals.debugJumpToLevel = "ZTG3";
                    startGameSequence();
                }

                if(GUI.RepeatButton(new Rect(120, 160, 100, 20), "GLU1")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZTG3";
                    globals.debugJumpToLevel = "GLU1";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(120, 190, 100, 20), "GLU2")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "GLU1";
                    globals.debugJumpToLevel = "GLU2";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(120, 220, 100, 20), "GLU3")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "GLU2";
                    globals.debugJumpToLevel = "GLU3";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(120, 250, 100, 20), "GLU4")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "GLU3";
                    globals.debugJumpToLevel = "GLU4";
                    startGameSequence();
                }

                if(GUI.RepeatButton(new Rect(230, 70, 100, 20), "ZTL1")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZOO";
                    globals.debugJumpToLevel = "ZTL1";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(230, 100, 100, 20), "ZTL2")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZTL1";
                    globals.debugJumpToLevel = "ZTL2";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(230, 130, 100, 20), "ZTL3")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZTL2";
                    globals.debugJumpToLevel = "ZTL3";
                    startGameSequence();
                }

                if(GUI.RepeatButton(new Rect(230, 160, 100, 20), "LEP1")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZTL3";
                    globals.debugJumpToLevel = "LEP1";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(230, 190, 100, 20), "LEP2")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "LEP1";
                    globals.debugJumpToLevel = "LEP2";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(230, 220, 100, 20), "LEP3")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "LEP2";
                    globals.debugJumpToLevel = "LEP3";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(230, 250, 100, 20), "LEP4")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "LEP3";
                    globals.debugJumpToLevel = "LEP4";
                    startGameSequence();
                }

                if(GUI.RepeatButton(new Rect(340, 70, 100, 20), "ZTB1")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZOO";
                    globals.debugJumpToLevel = "ZTB1";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(340, 100, 100, 20), "ZTB2")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZTB1";
                    globals.debugJumpToLevel = "ZTB2";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(340, 130, 100, 20), "ZTB3")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZTB2";
                    globals.debugJumpToLevel = "ZTB3";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(340, 160, 100, 20), "BOS1")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZTB3";
                    globals.debugJumpToLevel = "BOS1";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(340, 190, 100, 20), "BOS2")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "BOS1";
                    globals.debugJumpToLevel = "BOS2";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(340, 220, 100, 20), "BOS3")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "BOS2";
                    globals.debugJumpToLevel = "BOS3";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(340, 250, 100, 20), "BOS4")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "BOS3";
                    globals.debugJumpToLevel = "BOS4";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(340, 280, 100, 20), "BOS5")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "BOS4";
                    globals.debugJumpToLevel = "BOS5";
                    startGameSequence();
                }

                if(GUI.RepeatButton(new Rect(450, 100, 100, 20), "NUC1")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "ZOO";
                    globals.debugJumpToLevel = "NUC1";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(450, 130, 100, 20), "NUC2")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "NUC1";
                    globals.debugJumpToLevel = "NUC2";
                    startGameSequence();
                }
                if(GUI.RepeatButton(new Rect(450, 160, 100, 20), "NUC3")) {
                    globals.generateNewLevels = true;
                    globals.debugJumpLastLevel = "NUC2";
                    globals.debugJumpToLevel = "NUC3";
                    startGameSequence();
                }
            }               
        }        // fade overlay at end
        // Drawn last so it covers everything, 5 pixels larger than the screen on each side. Its
        // alpha is the inverted fadeAlpha from Update.
        GUI.color = new Color(1, 1, 1, fadeAlpha);
        GUI.DrawTexture(new Rect(-5, -5, Screen.width+10, Screen.height+10), black);
        GUI.color = Color.white;
    }

    /// <summary>
    /// Builds a new style and loads the font from Resources on every call, then draws the text
    /// unwrapped at the given size. With glow, a white copy is drawn 1 pixel lower first, and the
    /// colored text goes on top.
    /// </summary>
    private void makeLabel (string textString, Rect textBox, float fontSize, bool leftAlign, Color textColor, bool glow) {
        GUIStyle labelStyle = new GUIStyle();
        if(leftAlign)
            labelStyle.alignment = TextAnchor.MiddleLeft;
        else
            labelStyle.alignment = TextAnchor.MiddleCenter;

        labelStyle.font = (Font)Resources.Load("Fonts/League_Gothic-webfont");

        labelStyle.fontSize = (int)fontSize; 
        labelStyle.wordWrap = false;
        
        if(glow) {
            labelStyle.normal.textColor = Color.white;
            GUI.Label(new Rect(textBox.x , textBox.y + 1 , textBox.width, textBox.height), textString, labelStyle);
        }
        labelStyle.normal.textColor = textColor;
        GUI.Label (textBox, textString, labelStyle);
    }

    void playFX(string soundName){
        // Names starting with 'V' use voice volume at normal pitch. All others use effects volume
        // and a random pitch from 1.00 to 1.69; for example, Range returning 35 gives 1.35.
        if(soundName[0] == 'V') {
            fxPlayer.volume = globals.voiceLevel;
            fxPlayer.pitch = 1.0f;
        } else {
            fxPlayer.volume = globals.soundLevel;
            fxPlayer.pitch = 1.0f+UnityEngine.Random.Range(0, 70)/100.0f;
        }
        // Setting the clip and calling Play replaces whatever fxPlayer was playing. That is the
        // sound the exit fade in Update waits for.
        fxPlayer.clip = (AudioClip)Resources.Load("Sound/Effects/" + soundName);
        fxPlayer.Play();
    }

    /// <summary>
    /// More lines unlock as later task flags are set, checked latest first: no flag allows 3 lines,
    /// and the flags allow 4 to 8. Example: if only the flag that allows 4 lines is set, Range(0,
    /// 4) picks 0 to 3. Requires globals.taskArray to be set and to hold these indexes.
    /// </summary>
    void playRandomPhrase() {
        int availablePhrases = 3;
        if(globals.taskArray[globals.TASKanti4Cutscene]) {
            availablePhrases = 8;
        } else if(globals.taskArray[globals.TASKspokenToDaldarex]) {
            availablePhrases = 7;
        } else if(globals.taskArray[globals.TASKspokenToWeinberg]) {
            availablePhrases = 6;
        } else if(globals.taskArray[globals.TASKspokenToBurton]) {
            availablePhrases = 5;
        } else if(globals.taskArray[globals.TASKspokenToGellmann]) {
            availablePhrases = 4;
        } else {
            availablePhrases = 3;
        }
        int randSound = UnityEngine.Random.Range(0, availablePhrases);
        Debug.Log("}}}}}}}}} playing voice " + randSound);
        if(randSound == 0) playFX("Voice/BaddiesLetsDance");
        else if(randSound == 1) playFX("Voice/LetsGo");
        else if(randSound == 2) playFX("Voice/MakeTheDonuts");
        else if(randSound == 3) playFX("Voice/GE_SoAwesome");
        else if(randSound == 4) playFX("Voice/BU_GoInPeace");
        else if(randSound == 5) playFX("Voice/WE_Picoseconds");
        else if(randSound == 6) playFX("Voice/EN_PrepareToDie");
        else if(randSound == 7) playFX("Voice/EN_PrepareToDie");
    }

    // Play start sequence sound, then start fade
    void startGameSequence() {
        // Picks the departure sound. Quitting plays one voice line, and entering plays a random
        // phrase and marks a normal start rather than the box. Settings are then saved and
        // exitStarted set, after which Update fades out and waits for the sound.
        if(exiting){
            playFX("Voice/FR_NoWaitDontGo");
        }
        else if(zooPressed)
        {
            globals.thisIsTheBox = false;
            playRandomPhrase();
        }
        else if(boxPressed)
        {
            globals.thisIsTheBox = true;
        }
        
        globals.player.saveSettings();
        exitStarted = true;
    }

    void startGame(){
        // Called every frame after the exit fade while fxPlayer is silent. The loading flag lets
        // the coroutine start only once.
        if(exiting){
            Debug.Log("QUIT GAME");
            Application.Quit();
        }
        else if (!loading){
            loading = true;
            StartCoroutine("loadLevel");
        }
    }

    IEnumerator loadLevel() {
        // A box start loads BOX_SIZE directly. Otherwise loadNextScene records LQ_RODEO when
        // nextZone is NUC3 and LQ_SCENE in all other cases, and the LQ_LOADING scene is loaded.
        if(globals.thisIsTheBox)
        {
            globals.testingControls = false;
            globals.loadNextScene = "BOX_SIZE";
            async = Application.LoadLevelAsync ("BOX_SIZE");
            Debug.Log("Loading BOX!");
        }
        else
        {
            globals.testingControls = false;
            if (globals.nextZone == "NUC3") {
                globals.loadNextScene = "LQ_RODEO";
            } else {
                globals.loadNextScene = "LQ_SCENE";
            }
            async = Application.LoadLevelAsync ("LQ_LOADING");
            Debug.Log("Loading LQ!");
        }
        
        // Waits for the asynchronous load to finish, then sets the activation flag.
        yield return async;
        async.allowSceneActivation = true;
    }
}
