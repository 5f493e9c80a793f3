/*
 * Draws the in-game HUD with Unity's immediate-mode GUI and runs the death-and-respawn sequence.
 * Update reads shared state from the static globals class, advances the fade and rotation timers,
 * and when hit points reach zero steps resetLevelTimer through the death, reset and respawn
 * phases. OnGUI then draws from that state in a fixed order: the fade cover, the death animation
 * for the current resetLevelTimer value, the pause button, task icons, the health head, quark
 * tallies, thumb buttons and prompts. Taps on tallies and thumb buttons go to the
 * QuarkComboTracker child. Start has to run first, because it loads textures and fixes the head
 * layout from HealthTex[0].
 */
using UnityEngine;

public class UIQuarkCount : MonoBehaviour
{
	[HideInInspector]
	public int 		HPImages = 9;
	/// <summary>
	/// Upper bound for HP. makeHealth indexes HealthTex with HP clamped to 0..HPMax, so HealthTex
	/// needs HPMax+1 entries (10 with the default 9).
	/// </summary>
	[HideInInspector]
	public int 		HPMax = 9;

	public bool charmsInGame;

	private TimerScript timer;
	public GameObject 	SC;
	private QuarkCommander qc;
	private QuarkComboTracker 	qct;
	public Texture2D charm;
	public Texture2D higgs;
	public Texture2D tunneler;

	/// <summary>
	/// Animation frames for the charm task icon, advanced in OnGUI by charmIndex and charmTimer.
	/// </summary>
	public Texture2D[] charmIcon;
	/// <summary>
	/// A negative value is a pause before the next loop of the charm animation. OnGUI sets it to
	/// between -5 and -3 after the last frame.
	/// </summary>
	private float charmTimer;
	private int	charmIndex;

	/// <summary>
	/// Vertical sine offset shared by the prompts, updated by bobAndWeave each time a prompt draws.
	/// </summary>
	private Vector2 bobPosition;
	private float bobAngle;
	private float bobSpeed;
	private float bobAmplitude;

	// Health/Timer
	public int HP;
	public float countdownTimer;

	private float SCatHead_StartX;
	private float SCatHead_StartY;
	private float SCatHead_BufferFromTop = 10f;
	private float SCatHead_Width;
	private float SCatHead_Height;

	private float Shine_StartX;
	private float Shine_StartY;
	private float Shine_Width;
	private float Shine_Height;

	/// <summary>
	/// Pivot for the health head and its shines. Set once in Start from the screen width at that
	/// moment.
	/// </summary>
	private Vector2 headCenter;

	private float healthAlpha;
	public Texture2D[] 		HealthTex;
	public Texture2D Shine1;
	public Texture2D Shine2;
	public Texture2D Death;

	/// <summary>
	/// Degrees per second added to rotAngle, which wraps at 360 and drives every shine rotation.
	/// </summary>
	private float rotSpeed = 10f;
	private float rotAngle = 10f;
	public GUISkin skin;
	public Texture2D     icon;

	/// <summary>
	/// Free text drawn at the top left with the fadeOut alpha.
	/// </summary>
	public string guiMessage = "";

	// Tally
	public Texture2D 		TALLY_U;
	public Texture2D 		TALLY_D;
	public Texture2D 		TALLY_T;
	public Texture2D 		TALLY_B;
	public Texture2D 		TALLY_C;

	public Texture2D		BUTTON_U;
	public Texture2D		BUTTON_D;
	public Texture2D		BUTTON_T;
	public Texture2D		BUTTON_B;
	public Texture2D		BUTTON_A;
	public Texture2D		PAUSE;
	public Texture2D		CONTROL1;
	public Texture2D		CONTROL2;

	public Texture2D		WhiteBG;
	public Texture2D		BlackBG;
	/// <summary>
	/// Both fades rise by deltaTime up to 1. fadeIn starts at -1, so the black cover (alpha 1 -
	/// fadeIn) starts at 2 and only begins to thin after one second.
	/// </summary>
	public float 			fadeIn = -1;
	public float 			fadeOut = 0;

	// Dead Stuff
	public Texture2D		Dead_SCIsDead;
	public Texture2D		Dead_SCIsAlive;
	public Texture2D		Dead_Sun;
	public Texture2D		Dead_Rays1;
	public Texture2D		Dead_Rays2;
	public Texture2D		Death_Prompt;
	public Texture2D		Speed_PromptLeft;
	public Texture2D		Speed_PromptRight;
	/// <summary>
	/// Runs from -1 to 1. Below 0 the speed prompt is fading and sliding in, above 0 it is leaving,
	/// and at 0 it is fully shown.
	/// </summary>
	private float			speedPromptTimer = -1f;
	public Texture2D		Gellmann_Mobile;
	public Texture2D		Gellmann_Solid;
	public Texture2D		Gellmann_Protective;
	public Texture2D		Gellmann_Resources;
	public Texture2D		Gellmann_Arrow;
	public Texture2D		Gellmann_Kick;


	/// <summary>
	/// Digit textures per quark type. makeScore uses index 10 for counts of 100 or more, so each
	/// array needs 11 entries.
	/// </summary>
	public Texture2D[] U_NUMBERS;
	public Texture2D[] D_NUMBERS;
	public Texture2D[] T_NUMBERS;
	public Texture2D[] B_NUMBERS;
	public Texture2D[] C_NUMBERS;

	/// <summary>
	/// Tally offsets are measured leftward from the right screen edge and are multiplied by
	/// myOverride when drawn.
	/// </summary>
	private float TALLY_U_StartX;
	private float TALLY_U_StartY;
	private float TALLY_D_StartX;
	private float TALLY_D_StartY;
	private float TALLY_T_StartX;
	private float TALLY_T_StartY;
	private float TALLY_B_StartX;
	private float TALLY_B_StartY;
	private float TALLY_C_StartX;
	private float TALLY_C_StartY;

	/// <summary>
	/// When true, each tally also works as an invisible button that adds that quark to the combo.
	/// </summary>
	public bool tallyIsButton = true;

	private float BUTTON_U_StartX;
	private float BUTTON_U_StartY;
	private float BUTTON_D_StartX;
	private float BUTTON_D_StartY;
	private float BUTTON_T_StartX;
	private float BUTTON_T_StartY;
	private float BUTTON_B_StartX;
	private float BUTTON_B_StartY;
	private float BUTTON_A_StartX;
	private float BUTTON_A_StartY;

	/// <summary>
	/// Units and tens digits of the quark count currently being drawn, recomputed by every
	/// makeScore call.
	/// </summary>
	private int firstDigit = 0;
	private int secondDigit = 0;

	private int 		wallBuffer;
	private int 		ceilingBuffer;
	private int 		separationBuffer;

	/// <summary>
	/// Last count seen per tally. A rise above this value starts the matching pulse scale.
	/// </summary>
	private int 		UCount;
	private int 		DCount;
	private int 		TCount;
	private int 		BCount;
	private int 		CCount;

	public bool 		page1On;

	/// <summary>
	/// Guard so the map reset, conversation disabling and save reload run once per death.
	/// </summary>
	public bool			resetLevel;
	/// <summary>
	/// Death sequence clock, advanced at 1.25 per second. Under 1 is the death phase, 1 to 2.5 is
	/// ghost form after the reset, and 0 means no sequence is running.
	/// </summary>
	private float 		resetLevelTimer;

	public bool 		gellmannResources;
	public bool 		gellmannSolid;
	public bool 		gellmannProtective;
	public bool 		gellmannMobile;
	public bool 		gellmannKick;
	public bool 		gellmannArrow;

	public bool			speedPromptLeft;
	public bool			speedPromptRight;
	public bool 		deathPrompt;

	/// <summary>
	/// Pulse size per tally. It jumps to maxScale when the count rises and shrinks by deltaTime per
	/// call until it is no longer above 1.
	/// </summary>
	private float UScale = 1f;
	private float DScale = 1f;
	private float TScale = 1f;
	private float BScale = 1f;
	private float CScale = 1f;
	private float maxScale = 1.5f;

	/// <summary>
	/// UI scale factor from globals.OverrideRatio. It multiplies every size and offset.
	/// </summary>
	private float 	myOverride;

	private void Start ()
	{
		fadeOut = 0f;
		fadeIn = -1f;
		// Zeroing the position gives the child QuarkComboTracker a known origin.
		transform.position = Vector3.zero;
		qc = SC.GetComponent<QuarkCommander>();
		qct = gameObject.GetComponentInChildren<QuarkComboTracker>();

		// Timer
		timer = GameObject.Find( "TimerObject" ).GetComponent<TimerScript>();
		// Timer and HP start from the timer object and HPMax. Update later reads HP from globals
		// every frame.
		countdownTimer = timer.timeLeft;
		HP = HPMax;
	
		myOverride = globals.OverrideRatio();
		// In Start the factor is never below 1, so HUD art is never shrunk when the head layout
		// below is fixed.
		if( myOverride < 1f ) { myOverride = 1f; }

		setTallyPoints();

		// Textures that hold text are loaded from a per-language folder. The sun and ray art is
		// shared by all languages.
		Dead_SCIsDead = (Texture2D)Resources.Load("UI/" + globals.language + "/COMBO/DEAD_dead" );
		Dead_SCIsAlive = (Texture2D)Resources.Load("UI/" + globals.language + "/COMBO/DEAD_alive" );
		Dead_Sun = (Texture2D)Resources.Load("UI/DEAD_sunface" );
		Dead_Rays1 = (Texture2D)Resources.Load("UI/DEAD_sun1" );
		Dead_Rays2 = (Texture2D)Resources.Load("UI/DEAD_sun2" );
		Death_Prompt = (Texture2D)Resources.Load("UI/" + globals.language + "/PROMPTS/PROMPT_DEATH" );
		Speed_PromptLeft = (Texture2D)Resources.Load("UI/" + globals.language + "/PROMPTS/PROMPT_RUN_L" );
		Speed_PromptRight = (Texture2D)Resources.Load("UI/" + globals.language + "/PROMPTS/PROMPT_RUN_R" );
		Gellmann_Mobile = (Texture2D)Resources.Load("UI/" + globals.language + "/PROMPTS/GUI_PROMPT_MOBILE" );
		Gellmann_Solid = (Texture2D)Resources.Load("UI/" + globals.language + "/PROMPTS/GUI_PROMPT_SOLID" );
		Gellmann_Protective = (Texture2D)Resources.Load("UI/" + globals.language + "/PROMPTS/GUI_PROMPT_PROTECTIVE" );
		Gellmann_Resources = (Texture2D)Resources.Load("UI/" + globals.language + "/PROMPTS/GUI_PROMPT_RESOURCES" );

		// Health
		headCenter = new Vector2( (float)(Screen.width/2), SCatHead_BufferFromTop + HealthTex[0].height*myOverride/2f );
		// The head is centred horizontally, with its top SCatHead_BufferFromTop below the screen
		// top. Shine1 is centred on the same point so it spins behind the head.
		SCatHead_StartX = (headCenter.x - (HealthTex[0].width*myOverride/2f));
		SCatHead_StartY = (headCenter.y - (HealthTex[0].height*myOverride/2f));
		SCatHead_Width = HealthTex[0].width*myOverride;
		SCatHead_Height = HealthTex[0].height*myOverride;

		Shine_StartX = (headCenter.x - (Shine1.width*myOverride/2f));
		Shine_StartY = (headCenter.y - (Shine1.height*myOverride/2f));
		Shine_Width = Shine1.width*myOverride;
		Shine_Height = Shine1.height*myOverride;

		// bobSpeed is still 0 here, so setupBobAndWeave takes its fixed-speed branch.
		setupBobAndWeave();
	}

	/// <summary>
	/// Recomputes tally and thumb-button offsets. The buffer fields are reused as scratch values
	/// for both layouts.
	/// </summary>
	void setTallyPoints()
	{
		// POINTS_GUI
		separationBuffer = 35;
		wallBuffer = -90;
		ceilingBuffer = 13;

		// Each tally sits one slot of (width + 35) further left, shifted by -90. With 64-wide art,
		// U is at 405, D at 306, T at 207 and B at 108 units from the right edge.
		TALLY_U_StartX = ((TALLY_U.width + separationBuffer) * 5 + wallBuffer);
		TALLY_U_StartY = ceilingBuffer;

		TALLY_D_StartX = ((TALLY_D.width + separationBuffer) * 4 + wallBuffer);
		TALLY_D_StartY = ceilingBuffer;

		TALLY_T_StartX = ((TALLY_T.width + separationBuffer) * 3 + wallBuffer);
		TALLY_T_StartY = ceilingBuffer;

		TALLY_B_StartX = ((TALLY_B.width + separationBuffer) * 2 + wallBuffer);
		TALLY_B_StartY = ceilingBuffer;

		// Charm tally offset is used from the left edge, since its draw code does not subtract it
		// from Screen.width.
		TALLY_C_StartX = (TALLY_C.width + separationBuffer);
		TALLY_C_StartY = 0;

		// Thumb buttons are laid out only for touch devices with two-thumb controls, the same
		// condition under which OnGUI draws them.
		if( !globals.isPC && !globals.oneFingerControls )
		{
			// PNTS_THUMB
			separationBuffer = 5;
			wallBuffer = 0;
			ceilingBuffer = 210;
	
			// Buttons sit flush with the right edge and stack downward from y = 210, one (height +
			// 5) step each. With 80-high art, U is at 295 and D at 380.
			BUTTON_U_StartX = ( BUTTON_U.width + wallBuffer );
			BUTTON_U_StartY = ( ( BUTTON_U.height + separationBuffer ) * 1 + ceilingBuffer );
	
			BUTTON_D_StartX = BUTTON_D.width + wallBuffer;
			BUTTON_D_StartY = ( ( BUTTON_D.height + separationBuffer ) * 2 + ceilingBuffer );
	
			BUTTON_T_StartX = BUTTON_T.width + wallBuffer;
			BUTTON_T_StartY = ( ( BUTTON_T.height + separationBuffer ) * 3 + ceilingBuffer );
	
			BUTTON_B_StartX = BUTTON_B.width + wallBuffer;
			BUTTON_B_StartY = ( ( BUTTON_B.height + separationBuffer ) * 4 + ceilingBuffer );
	
			// The attack button is shifted 28 units to the right of the others and stacked one
			// step below B, using B's height.
			BUTTON_A_StartX = BUTTON_A.width - 28;
			BUTTON_A_StartY = ( ( BUTTON_B.height + separationBuffer ) * 5 + ceilingBuffer );
		}
	}
	// Update is called once per frame
	private void Update ()
	{
		// Refreshed every frame so layout follows the current OverrideRatio, including a changed
		// resolution.
		myOverride = globals.OverrideRatio();
		setTallyPoints();

		// Both fades stop at exactly 1. Drawing uses them directly as alpha or tint.
		if( fadeOut < 1f ) { fadeOut += Time.deltaTime; } else { fadeOut = 1f; }
		if( fadeIn < 1f ) { fadeIn += Time.deltaTime; } else { fadeIn = 1f; }
		// Shines turn 10 degrees per second and wrap from 360 back to 0.
		if( rotAngle < 360f ) { rotAngle += rotSpeed*Time.deltaTime; } else { rotAngle = 0f; }

		// globals.scHitPoints is the source of truth, and this copy is clamped to HPMax.
		HP = globals.scHitPoints;
		if( HP > HPMax ) { HP = HPMax; }

		// Player is dead
		if( HP <= 0 || resetLevelTimer != 0f )
		{
			// If it's the last level
			if( globals.thisIsTheBox )
			{
				// On the last level there is no respawn: zero health ends the game as a loss.
				HP = 0;
				globals.gameOver = true;
				globals.wonGame = !true;
			}

			// Else, Reset level - from last checkpoint with full health
			else
			{
				// At 1.25 per second, the death phase lasts 0.8 s and the full sequence to 2.5
				// lasts 2 s.
				resetLevelTimer += Time.deltaTime*(1.25f);
				// During the death phase the player is frozen while OnGUI slides the dead image
				// in.
				if( resetLevelTimer < 1 )
				{
					// Death sequence
					globals.isDead = true;
					globals.canMove = false;
				}
				else
				{
					// First frame past 1: the world is reset once, and resetLevel blocks repeats
					// until the sequence ends.
					if( !resetLevel )
					{
						// Move into "ghost form", reset map and enemies
						TileCreationScript Level = GameObject.Find( "Level" ).GetComponent<TileCreationScript>();
						TileMap tileMap = Level.map;

						// Map and enemies are rebuilt from the level's tile map before the player
						// reload, so the player returns to a restored world.
						globals.mCache.resetMap( tileMap );
						globals.mCache.resetEnemies( tileMap );

						// Set all npcs to not cause conversation
						ConvoHandler[] handlers = FindObjectsOfType(typeof(ConvoHandler)) as ConvoHandler[];
						// Every ConvoHandler in the scene stops reacting to collisions, so no
						// conversation starts during ghost form.
						foreach( ConvoHandler this_handler in handlers )
						{
							this_handler.ignoreCollisions();
						}

						// Go back to last save point
						globals.player.loadData();

						// HP stays 0 in ghost form, which keeps the death branch active until
						// respawn.
						HP = 0;
						globals.scHitPoints = 0;
						globals.foundCatAtStart = false;
						globals.isDead = false;

						resetLevel = true;
					}

					// Respawn comes after 2 s total, or in the same frame as the reset on a chase
					// level.
					if( resetLevelTimer > 2.5f || globals.chaseLevel )
					{
						HP = HPMax;
						globals.scHitPoints = HPMax;
						globals.isDead = false;
						resetLevelTimer = 0f;
						resetLevel = false;

						globals.scDialogue = "FAIL";

						// Chase levels clear poison and conversation state and hand back movement
						// at once, with no ghost phase.
						if( globals.chaseLevel )
						{
							globals.foundCatAtStart = true;
							globals.touchingPoison = false;
							globals.poisoned = false;
							globals.poisonState = 0;
							globals.canMove = true;
							globals.inConversation = false;
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Draw order matters: later draws cover earlier ones. Every helper that changes GUI.matrix
	/// resets it to identity before the next one runs.
	/// </summary>
	private void OnGUI()
	{
		GUI.skin = skin;
		GUI.depth = 2;

		if( !globals.gameOver )
		{
			// In the tutorial or control test, a lower depth draws this HUD in front of other GUI
			// at certain steps.
			if( globals.currentMapDifficulty == globals.diffTutorial || globals.testingControls )
			{
				if( globals.tutorialIndex == 3 ) { GUI.depth = 1; }
				if( globals.tutorialIndex == 10 ) { GUI.depth = 0; }
				if( globals.testingControls ) { GUI.depth = 0; }
			}
		}

		// Start of level fade in
		GUI.color = new Color( 1f, 1f, 1f, 1f - fadeIn );
		// The rectangle overshoots the screen by 500 on each side, so the cover stays full under
		// any GUI matrix.
		GUI.DrawTexture( new Rect( -500, -500, Screen.width + 1000, Screen.height + 1000 ), BlackBG, ScaleMode.StretchToFill );

		GUI.color = new Color( 1f, 1f, 1f, fadeOut );
		// Alpha is fadeOut, so the message fades in with the HUD over the first second.
		GUI.Label( new Rect( 100,10,200, 20 ), guiMessage );

		// Dark overlay for the death sequence.
		if( resetLevelTimer != 0f )
		{
			// Alpha rises from 0 to 0.5 over timer values 0 to 0.5, holds at 0.5, then falls back
			// to 0 between 1 and 1.5. Values of exactly 0.5, exactly 1, and 1.5 and above use the
			// last branch, which is alpha 0.
			if( resetLevelTimer > 0 && resetLevelTimer < 0.5f )
			{
				GUI.color = new Color( 1f, 1f, 1f, resetLevelTimer );
			}
			else if( resetLevelTimer > 0.5f && resetLevelTimer < 1 )
			{
				GUI.color = new Color( 1f, 1f, 1f, 0.5f );
			}
			else if( resetLevelTimer > 1 && resetLevelTimer < 1.5 )
			{
				GUI.color = new Color( 1f, 1f, 1f, (0.5f)-(resetLevelTimer-1f) );
			}
			else
			{
				GUI.color = new Color( 1f, 1f, 1f, 0 );
			}
			GUI.DrawTexture( new Rect( -50, -50, Screen.width+100, Screen.height+100 ), BlackBG,ScaleMode.StretchToFill);

		}

		// Restores the HUD alpha after the overlay changed GUI.color.
		GUI.color = new Color( 1f, 1f, 1f, fadeOut );

		// SCat Is Dead
		if( resetLevelTimer > 0 && resetLevelTimer <= 1f )
		{
			// Slides in
			float OffsetX = resetLevelTimer*2f-1f;

			// OffsetX = 2t - 1, capped at 0 and cubed. At t = 0 the image is one screen width to
			// the left, at t = 0.25 it is 1/8 of a screen left, and from t = 0.5 it is centred.
			if( OffsetX > 0 ) { OffsetX = 0f; }
			OffsetX = OffsetX*OffsetX*OffsetX;

			GUI.DrawTexture( new Rect( (OffsetX*Screen.width) + (Screen.width/2) - Dead_SCIsDead.width * myOverride/2f, Screen.height/2 - Dead_SCIsDead.height * myOverride/2f, Dead_SCIsDead.width * myOverride, Dead_SCIsDead.height * myOverride ), Dead_SCIsDead, ScaleMode.StretchToFill );

			// Raises the camera shake flag for each frame in the window just after the image
			// arrives.
			if( resetLevelTimer > (0.5f) && resetLevelTimer < (0.55f) ) { globals.cameraShake1 = true; }
		}
		// SCat Is Alive
		else if( resetLevelTimer > 1f && resetLevelTimer <= 2f )
		{
			// Slides down
			float SquashX = Mathf.Abs(resetLevelTimer - 1.25f)*2f;
			// SquashX = |t - 1.25| * 2, capped at 1 and eased with 1 - (1 - s)^3. It is 0 at t =
			// 1.25, 0.875 at t = 1 and 1.5, and 1 from 1.75.
			if( SquashX > 1 ) { SquashX = 1f; }
			SquashX = 1f - (1f-SquashX)*(1f-SquashX)*(1f-SquashX);

			// Make sure it's exactly half way at 1.25
			Texture2D TextFind = Dead_SCIsDead;

			// Squashes vertically around the screen centre, so the image flattens to nothing at t
			// = 1.25 and then reopens.
			GUIUtility.ScaleAroundPivot( new Vector2( 1f, SquashX ), new Vector2( Screen.width/2, Screen.height/2 ) );

			// The texture switches from dead to alive only after t = 1.25, while the image is
			// fully flat, so the swap happens at zero height.
			if( resetLevelTimer > 1.25f )
			{
				TextFind = Dead_SCIsAlive;

				// Rays and sun fade in together as the image opens back up.
				GUI.color = new Color( 1f, 1f, 1f, SquashX );

				// Draw rays, de-highlight
				GUIUtility.RotateAroundPivot( (resetLevelTimer)*20f, new Vector2( (Screen.width/2), (Screen.height/2) - resetLevelTimer*40f*myOverride ) );
				// Rays2 is rotated t * 20 degrees around a pivot that rises 40 * myOverride units
				// per unit of t, along with the sun.
				GUI.DrawTexture( new Rect( (Screen.width/2) - Dead_Rays2.width * myOverride/4f, (Screen.height/2) - Dead_Rays2.height * myOverride/4f - resetLevelTimer*40f*myOverride, Dead_Rays2.width * myOverride/2f, Dead_Rays2.height * myOverride/2f ), Dead_Rays2, ScaleMode.StretchToFill );
				// The opposite rotation cancels the one before, so Rays1 is drawn with the squash
				// only.
				GUIUtility.RotateAroundPivot( (-resetLevelTimer)*20f, new Vector2( (Screen.width/2), (Screen.height/2) - resetLevelTimer*40f*myOverride ) );
				GUI.DrawTexture( new Rect( (Screen.width/2) - Dead_Rays1.width * myOverride/4f, (Screen.height/2) - Dead_Rays1.height * myOverride/4f - resetLevelTimer*40f*myOverride, Dead_Rays1.width * myOverride/2f, Dead_Rays1.height * myOverride/2f ), Dead_Rays1, ScaleMode.StretchToFill );

				// Draw sun, de-highlight
				GUI.matrix = Matrix4x4.identity;
				// The matrix is rebuilt from identity with the same squash before the sun is
				// drawn.
				GUIUtility.ScaleAroundPivot( new Vector2( 1f, SquashX ), new Vector2( Screen.width/2, Screen.height/2 ) );
				GUI.DrawTexture( new Rect( (Screen.width/2) - Dead_Sun.width * myOverride/4f, (Screen.height/2) - Dead_Sun.height * myOverride/4f - resetLevelTimer*40f*myOverride, Dead_Sun.width * myOverride/2f, Dead_Sun.height * myOverride/2f ), Dead_Sun, ScaleMode.StretchToFill );

				// Restores full alpha for the cat, which is sized by the alive texture's
				// dimensions in both halves of this phase.
				GUI.color = new Color( 1f, 1f, 1f, 1f );
			}

			// Draw SCat
			GUI.DrawTexture( new Rect( (Screen.width/2) - Dead_SCIsAlive.width * myOverride/2f, (Screen.height/2) - Dead_SCIsAlive.height * myOverride/2f, Dead_SCIsAlive.width * myOverride, Dead_SCIsAlive.height * myOverride ), TextFind, ScaleMode.StretchToFill );

		}
		else if( resetLevelTimer > 2f )
		{
			// Slides out

			float Offset = (resetLevelTimer - 2f)*2f;
			// The offset is cubed: 0.125 screen widths at t = 2.25, and a full screen width at t =
			// 2.5, when Update ends the sequence.
			Offset *= Offset*Offset;

			// Draw rays, de-highlight
			GUI.DrawTexture( new Rect( (Screen.width * Offset) + (Screen.width/2) - Dead_Rays2.width * myOverride/4f, (Screen.height/2) - Dead_Rays2.height * myOverride/4f - resetLevelTimer*40f*myOverride, Dead_Rays2.width * myOverride/2f, Dead_Rays2.height * myOverride/2f ), Dead_Rays2, ScaleMode.StretchToFill );
			GUI.DrawTexture( new Rect( (Screen.width * Offset) + (Screen.width/2) - Dead_Rays1.width * myOverride/4f, (Screen.height/2) - Dead_Rays1.height * myOverride/4f - resetLevelTimer*40f*myOverride, Dead_Rays1.width * myOverride/2f, Dead_Rays1.height * myOverride/2f ), Dead_Rays1, ScaleMode.StretchToFill );

			// Draw sun, de-highlight
			GUI.DrawTexture( new Rect( (Screen.width * Offset) + (Screen.width/2) - Dead_Sun.width * myOverride/4f, (Screen.height/2) - Dead_Sun.height * myOverride/4f - resetLevelTimer*40f*myOverride, Dead_Sun.width * myOverride/2f, Dead_Sun.height * myOverride/2f ), Dead_Sun, ScaleMode.StretchToFill );

			// Draw SCat
			GUI.DrawTexture( new Rect( (Offset*Screen.width) + (Screen.width/2) - Dead_SCIsAlive.width * myOverride/2f, (Screen.height/2) - Dead_SCIsAlive.height * myOverride/2f, Dead_SCIsAlive.width * myOverride, Dead_SCIsAlive.height * myOverride ), Dead_SCIsAlive, ScaleMode.StretchToFill );
		}

		// Clears any squash or rotation left by the death animation before the HUD draws.
		GUI.matrix = Matrix4x4.identity;

		// Button
		makePauseButton();

		// Task icons are not shown on the last level or before the tile map exists.
		if( !globals.thisIsTheBox && globals.tileMapCreated )
		{
			int offset = 3;
			if( globals.charmCount > 0 )
			{
				// One charm frame every 0.04 s. Because OnGUI can run more than once per frame,
				// the timer advances once per GUI event.
				charmTimer += Time.deltaTime;
				if( charmTimer > 0.04f )
				{
					charmTimer = 0;
					charmIndex ++;
					// After the last frame, the timer goes negative by 3 to 5 whole seconds
					// (Random.Range with ints excludes the maximum), which pauses the loop.
					if( charmIndex >= charmIcon.Length ) { charmIndex = 0; charmTimer = -(Random.Range( 3, 6 )); }
				}
				makeTaskIcon( charmIcon[ charmIndex ], 1 );
			}

			if( globals.taskArray[ globals.TASKgotHiggsHair ] == true && !globals.taskArray[ globals.TASKnucleusDoorOpen ] )
			{
				// The Higgs and tunneler icons both use slot 5, so they share a position when both
				// tasks are active.
				makeTaskIcon( higgs, offset+2 );
			}

			if( globals.taskArray[ globals.TASKgotTunneler ] == true && !globals.taskArray[ globals.TASKtunnelerToWeinberg ] )
			{
				makeTaskIcon( tunneler, offset+2 );
			}
		}

		// The head is drawn after the icons and before the tallies.
		makeHealth();

		// Tallies and thumb buttons stay hidden for the first two tutorial steps.
		if( globals.currentMapDifficulty == globals.diffTutorial && globals.tutorialIndex < 2 )
		{
		}
		else
		{
			// Each makeScore call handles one quark type and shares firstDigit and secondDigit, so
			// the calls must stay sequential.
			makeScore( globals.UpQ );
			makeScore( globals.DownQ );
			makeScore( globals.TopQ );
			makeScore( globals.BottomQ );

			if( globals.charmCount > 0 ) { makeCharmScore(); }


			// Same condition as the thumb-button layout in setTallyPoints.
			if( !globals.oneFingerControls && !globals.isPC ) { makeThumbButtons(); }

		}

		if( deathPrompt )
		{
			// The death prompt lasts only while a conversation is open, and the flag is cleared
			// when it ends.
			if( globals.inConversation )
			{
				showDeathPrompt();
			}
			else
			{
				deathPrompt = false;
			}
		}

		// Keeps drawing after both flags clear until speedPromptTimer reaches 1, so the prompt can
		// animate out.
		if( speedPromptLeft || speedPromptRight || speedPromptTimer > -1f && speedPromptTimer < 1f )
		{
			showSpeedPrompt();
		}

		// Gellmann prompts apply only in zone ZTQ1, and all of their flags are cleared when the
		// conversation ends.
		if( globals.currentZone == "ZTQ1" )
		{
			if( globals.inConversation )
			{
				gellmannHack();
			}
			else
			{
				gellmannResources = false;
				gellmannSolid = false;
				gellmannKick = false;
				gellmannProtective = false;
				gellmannMobile = false;
			}
		}

	}

	/// <summary>
	/// Slides a speed prompt in from one screen width away, in step with its alpha.
	/// </summary>
	void showSpeedPrompt()
	{
		bobAndWeave();
		if( speedPromptLeft || speedPromptRight )
		{
			// While a flag stays on, the timer climbs from -1 to 0 and holds there. A timer left
			// at 1 from an earlier exit restarts the entry.
			if( speedPromptTimer >= 1f ) { speedPromptTimer = -1f; }
			if( speedPromptTimer < 0f ) { speedPromptTimer += Time.deltaTime; }
		}
		else
		{
			// With no flag set, the timer climbs to 1 and the prompt slides out.
			if( speedPromptTimer < 1f ) { speedPromptTimer += Time.deltaTime; }
		}

		// Alpha 1 - |timer|: 0 at -1 and 1, full at 0.
		GUI.color = new Color(1f, 1f, 1f, 1f-Mathf.Abs(speedPromptTimer));
		if( speedPromptLeft )
		{
			// The left prompt ends just left of centre. At timer -1 it starts a screen width to
			// the right, and it leaves to the left as the timer goes to 1.
			GUI.DrawTexture( new Rect( (Screen.width/2) - (Speed_PromptLeft.width/2*myOverride + bobPosition.y*2f) - Screen.width*speedPromptTimer, (Screen.height-Speed_PromptLeft.height/2)/2 * myOverride, Speed_PromptLeft.width/2*myOverride, Speed_PromptLeft.height/2*myOverride ), Speed_PromptLeft, ScaleMode.StretchToFill );
		}
		else
		{
			// Whenever the left flag is off, including the fade-out after both flags clear, the
			// right texture is drawn. It moves the opposite way.
			GUI.DrawTexture( new Rect( (Screen.width/2) + (bobPosition.y*2f) + Screen.width*speedPromptTimer, (Screen.height-Speed_PromptRight.height/2)/2 * myOverride, Speed_PromptRight.width/2*myOverride, Speed_PromptRight.height/2*myOverride ), Speed_PromptRight, ScaleMode.StretchToFill );
		}
		GUI.color = Color.white;
	}
	/// <summary>
	/// Draws the death prompt at half size, centred near the top, bobbing vertically.
	/// </summary>
	void showDeathPrompt()
	{
		bobAndWeave();
		if( deathPrompt )
		{
			GUI.DrawTexture( new Rect( Screen.width/2 - Death_Prompt.width/4*myOverride, 58f * myOverride + bobPosition.y, Death_Prompt.width/2*myOverride, Death_Prompt.height/2*myOverride ), Death_Prompt, ScaleMode.StretchToFill );
		}
	}
	/// <summary>
	/// Any number of the Gellmann prompts can be on at once. They share one spot at the top right
	/// and are all sized from the Resources texture.
	/// </summary>
	void gellmannHack()
	{
		bobAndWeave();
		if( gellmannResources )
		{
			GUI.DrawTexture( new Rect( Screen.width - ((Gellmann_Resources.width+10) * myOverride), 58f * myOverride + bobPosition.y, Gellmann_Resources.width*myOverride, Gellmann_Resources.height*myOverride ), Gellmann_Resources, ScaleMode.StretchToFill );
		}
		if( gellmannSolid )
		{
			GUI.DrawTexture( new Rect( Screen.width - ((Gellmann_Resources.width+10) * myOverride), 58f * myOverride + bobPosition.y, Gellmann_Resources.width*myOverride, Gellmann_Resources.height*myOverride ), Gellmann_Solid, ScaleMode.StretchToFill );
		}
		if( gellmannProtective )
		{
			// Protective and Kick subtract the bob, so they move opposite to the other prompts.
			GUI.DrawTexture( new Rect( Screen.width - ((Gellmann_Resources.width+10) * myOverride), 58f * myOverride - bobPosition.y, Gellmann_Resources.width*myOverride, Gellmann_Resources.height*myOverride ), Gellmann_Protective, ScaleMode.StretchToFill );
		}
		if( gellmannKick )
		{
			// Kick is drawn 1.5 times taller than the shared size.
			GUI.DrawTexture( new Rect( Screen.width - ((Gellmann_Resources.width+10) * myOverride), 58f * myOverride - bobPosition.y, Gellmann_Resources.width*myOverride, Gellmann_Resources.height*1.5f*myOverride ), Gellmann_Kick, ScaleMode.StretchToFill );
		}
		if( gellmannMobile )
		{
			// Mobile sits 20 units further left and bobs at half amplitude.
			GUI.DrawTexture( new Rect( Screen.width - ((Gellmann_Resources.width+30) * myOverride), 58f * myOverride + bobPosition.y/2f, Gellmann_Resources.width*myOverride, Gellmann_Resources.height*myOverride ), Gellmann_Mobile, ScaleMode.StretchToFill );
		}
	}

	/// <summary>
	/// Pause button in the top-left corner. It scales around its own centre, then resets the
	/// matrix.
	/// </summary>
	private void makePauseButton()
	{
		GUIUtility.ScaleAroundPivot( new Vector2( myOverride, myOverride ), new Vector2( PAUSE.width*myOverride/2f, PAUSE.height*myOverride/2f ) );

		bool buttonOn = GUI.Button(new Rect(0 , 0 , PAUSE.width*myOverride, PAUSE.height*myOverride ), PAUSE );
		if (buttonOn)
		{
			// In the tutorial, pausing works only after the tutorial message has been dismissed.
			if( globals.currentMapDifficulty != globals.diffTutorial || qct.tutMessageDismissed )
			{
				globals.uiButtonPressed = true;
				qct.pauseGame();
			}
		}
		GUI.matrix = Matrix4x4.identity;
	}

	/// <summary>
	/// offset picks a slot 50 * myOverride wide, with its centre at (offset + 0.5) slots. Slot 1 is
	/// centred at 75 * myOverride.
	/// </summary>
	void makeTaskIcon( Texture2D img, int offset )
	{
		Vector2 anchor = new Vector2( 50f * myOverride * ( offset + 0.5f ), PAUSE.height*myOverride/2f );
		GUIUtility.ScaleAroundPivot( new Vector2( myOverride, myOverride ), anchor );

		// The rotations add up: Shine1 at 360 - 2r, Shine2 at 360 - r, and the icon at 360
		// (upright), so the two shines spin in opposite directions behind it.
		GUIUtility.RotateAroundPivot( 360f-rotAngle*2f, anchor );
		// The width-to-height ratio keeps the icon's proportions at the pause button's height.
		float scale = ((float)img.width / img.height);
		GUI.DrawTexture( new Rect(anchor.x - (PAUSE.width*myOverride/2f), 0, PAUSE.width*myOverride, PAUSE.height*myOverride), Shine1,	ScaleMode.StretchToFill);
		GUIUtility.RotateAroundPivot( rotAngle, anchor );
		GUI.DrawTexture( new Rect(anchor.x - (PAUSE.width*myOverride/2f), 0, PAUSE.width*myOverride, PAUSE.height*myOverride), Shine2,	ScaleMode.StretchToFill);
		GUIUtility.RotateAroundPivot( rotAngle, anchor );
		GUI.DrawTexture( new Rect(anchor.x - (PAUSE.width*myOverride*scale/2f), 0, PAUSE.width*scale*myOverride, PAUSE.height*myOverride), img,	ScaleMode.StretchToFill);
		GUI.matrix = Matrix4x4.identity;
	}

	/// <summary>
	/// Toggles between one-finger and two-thumb controls. The button is drawn in the bottom-left
	/// corner with a label above it.
	/// </summary>
	private void makeControlsButton()
	{
		GUIUtility.ScaleAroundPivot( new Vector2( myOverride, myOverride ), new Vector2( Screen.width - PAUSE.width*myOverride/2f, PAUSE.height*myOverride/2f ) );

		Texture2D buttImg;
		if( globals.oneFingerControls )
		{
			buttImg = CONTROL2;
		}
		else
		{
			buttImg = CONTROL1;
		}
		GUI.Label( new Rect( 18, Screen.height - 1.25f*CONTROL1.height*myOverride, 128, 20 ), "SWITCH" );
		bool buttonOn = GUI.Button(new Rect(0 , Screen.height - CONTROL1.height*myOverride, CONTROL1.width*myOverride, CONTROL1.height*myOverride ), (Texture2D)buttImg );
		if (buttonOn)
		{
			globals.oneFingerControls = !globals.oneFingerControls;
			globals.uiButtonPressed = true;
		}
		GUI.matrix = Matrix4x4.identity;
	}

	/// <summary>
	/// The rect names are kept as they stand. Each rect pairs with the U, D, T, B and attack
	/// textures, in that order.
	/// </summary>
	private void makeThumbButtons()
	{
		Rect left = new Rect(	Screen.width - BUTTON_U_StartX*myOverride , BUTTON_U_StartY*myOverride , BUTTON_U.width*myOverride, BUTTON_U.height*myOverride );
		Rect up = new Rect(	Screen.width - BUTTON_D_StartX*myOverride , BUTTON_D_StartY*myOverride , BUTTON_D.width*myOverride, BUTTON_D.height*myOverride );
		Rect right = new Rect(	Screen.width - BUTTON_T_StartX*myOverride , BUTTON_T_StartY*myOverride , BUTTON_T.width*myOverride, BUTTON_T.height*myOverride );
		Rect down = new Rect(	Screen.width - BUTTON_B_StartX*myOverride , BUTTON_B_StartY*myOverride , BUTTON_B.width*myOverride, BUTTON_B.height*myOverride );
		Rect attack = new Rect(	Screen.width - BUTTON_A_StartX*myOverride , BUTTON_A_StartY*myOverride , BUTTON_A.width*myOverride, BUTTON_A.height*myOverride );

		// Input is taken only when the game is neither paused nor over. The art is drawn in either
		// case.
		if( !globals.paused && !globals.gameOver )
		{
			// Clear color makes the buttons invisible hit areas. The textures drawn afterwards
			// provide the visuals.
			GUI.color = Color.clear;
			if( GUI.Button( left, BUTTON_U ) ) { globals.uiButtonPressed = true; qct.addQuarkToCombo( globals.UpQ ); }
			if( GUI.Button( up, BUTTON_D ) ) { globals.uiButtonPressed = true; qct.addQuarkToCombo( globals.DownQ ); }
			if( GUI.Button( right, BUTTON_T ) ) { globals.uiButtonPressed = true; qct.addQuarkToCombo( globals.TopQ ); }
			if( GUI.Button( down, BUTTON_B ) ) { globals.uiButtonPressed = true; qct.addQuarkToCombo( globals.BottomQ ); }
			if( GUI.Button( attack, BUTTON_A ) ) { globals.uiButtonPressed = true; globals.attackPressed = true; }
		}
		GUI.color = new Color( 1f, 1f, 1f, fadeOut );
		GUI.DrawTexture( left, BUTTON_U, ScaleMode.StretchToFill );
		GUI.DrawTexture( up, BUTTON_D, ScaleMode.StretchToFill );
		GUI.DrawTexture( right, BUTTON_T, ScaleMode.StretchToFill );
		GUI.DrawTexture( down, BUTTON_B, ScaleMode.StretchToFill );
		GUI.DrawTexture( attack, BUTTON_A, ScaleMode.StretchToFill );
		GUI.matrix = Matrix4x4.identity;
	}

	/// <summary>
	/// Syncs countdownTimer from the timer object.
	/// </summary>
	private void checkTime()
	{
		countdownTimer = timer.timeLeft;
		// Under one second left, the player is marked dead once, and pending manual and auto
		// combos are cancelled.
		if( countdownTimer < 1f && !globals.isDead)
		{
			globals.isDead = true;
			qct.cancelCombo( false, globals.NoQ );
			qc.cancelAutoCombos( globals.NoQ );
		}
		// At zero the game ends as a loss.
		if( countdownTimer <= 0f )
		{
			countdownTimer = 0f;
			globals.gameOver = true;
			globals.wonGame = false;
		}
	}

	/// <summary>
	/// The shine and the dark halo crossfade by health. HP 9 gives shine alpha 0.8, HP 5 gives
	/// none, and HP 0 gives the halo at full alpha.
	/// </summary>
	private void makeHealth()
	{
		if( HP > 4 )
		{
			// Shine alpha is 0.2 per point above 5, scaled by fadeOut.
			healthAlpha = (0.2f * (HP-5));
			GUI.color = new Color( 1f, 1f, 1f, healthAlpha*fadeOut );
			GUIUtility.RotateAroundPivot( rotAngle, headCenter );
			GUI.DrawTexture( new Rect(Shine_StartX, Shine_StartY, Shine_Width, Shine_Height ), Shine1, ScaleMode.ScaleToFit );

			// The net rotation after this is 360 - r, so Shine2 turns opposite to Shine1. The next
			// rotation brings the matrix back to 360.
			GUIUtility.RotateAroundPivot( 360f-rotAngle*2f, headCenter );
			GUI.DrawTexture( new Rect(Shine_StartX, Shine_StartY, Shine_Width, Shine_Height ), Shine2, ScaleMode.ScaleToFit );
			GUIUtility.RotateAroundPivot( rotAngle, headCenter );
		}
		else
		{
			// Halo alpha is 0.2 per point below 5: 0.2 at HP 4 and 1.0 at HP 0.
			healthAlpha = (0.2f * (5-HP) );
			GUI.color = new Color( 1f, 1f, 1f, healthAlpha*fadeOut );
			GUIUtility.RotateAroundPivot( rotAngle, headCenter );
			GUI.DrawTexture( new Rect(Shine_StartX, Shine_StartY, Shine_Width, Shine_Height ), Death, ScaleMode.ScaleToFit );
			// Undoes the halo rotation before the head is drawn.
			GUIUtility.RotateAroundPivot( -rotAngle, headCenter );
		}

		// The head is tinted from black to full color by fadeOut instead of being faded by alpha.
		GUI.color = new Color( fadeOut, fadeOut, fadeOut, 1f );
		
		// Clamped again here because HP indexes HealthTex directly.
		if( HP < 0 ) { HP = 0; }
		if( HP > HPMax ) { HP = HPMax; }

		int imgNum = HP;

		GUI.DrawTexture( new Rect(SCatHead_StartX, SCatHead_StartY, SCatHead_Width, SCatHead_Height ), HealthTex[imgNum],
								 ScaleMode.ScaleToFit);
	}

	/// <summary>
	/// Draws one tally with its count. Only the four quark types listed in the first condition draw
	/// anything.
	/// </summary>
	private void makeScore( int quarkType )
	{
		Rect rect;
		Texture2D img;

		Texture2D NUMBER;
		Texture2D NUMBER2;

		float Scale = 1f;
		int count = 0;
		if( quarkType == globals.UpQ || quarkType == globals.DownQ || quarkType == globals.TopQ || quarkType == globals.BottomQ )
		{
			// Splits the count into digits, so 47 becomes firstDigit 7 and secondDigit 4.
			firstDigit = globals.quarkCount[ quarkType ] % 10;
			secondDigit = globals.quarkCount[ quarkType ] / 10;

			// Counts of 100 or more use texture index 10 for both digits and unlock an
			// achievement.
			if( secondDigit > 9 )
			{
				secondDigit = 10;
				firstDigit = 10;
				Achievements.Unlock( Achievements.EAchievement.DoesntMatter);
			}

			if( quarkType == globals.UpQ )
			{
				rect = new Rect(Screen.width - TALLY_U_StartX*myOverride , TALLY_U_StartY*myOverride , TALLY_U.width*myOverride, TALLY_U.height*myOverride );
				img = TALLY_U;
				// A count increase starts the pulse at maxScale. It then shrinks by deltaTime per
				// call.
				if( UCount < globals.quarkCount[ globals.UpQ ] ) { UScale = maxScale; }
				if( UScale > 1f ) { UScale -= Time.deltaTime; }
				UCount = globals.quarkCount[ globals.UpQ ];
										Scale = UScale; count = UCount; NUMBER = U_NUMBERS[ firstDigit ]; NUMBER2 = U_NUMBERS[ secondDigit ];
			}
			else if( quarkType == globals.DownQ )
			{
				rect = new Rect(Screen.width - TALLY_D_StartX*myOverride , TALLY_D_StartY*myOverride , TALLY_D.width*myOverride, TALLY_D.height*myOverride );
				img = TALLY_D;
				if( DCount < globals.quarkCount[ globals.DownQ ] ) { DScale = maxScale; }
				if( DScale > 1f ) { DScale -= Time.deltaTime; }
				DCount = globals.quarkCount[ globals.DownQ ];
										Scale = DScale; count = DCount; NUMBER = D_NUMBERS[ firstDigit ]; NUMBER2 = D_NUMBERS[ secondDigit ];
			}
			else if( quarkType == globals.TopQ )
			{
				rect = new Rect(Screen.width - TALLY_T_StartX*myOverride , TALLY_T_StartY*myOverride , TALLY_T.width*myOverride, TALLY_T.height*myOverride );
				img = TALLY_T;
				if( TCount < globals.quarkCount[ globals.TopQ ] ) { TScale = maxScale; }
				if( TScale > 1f ) { TScale -= Time.deltaTime; }
				TCount = globals.quarkCount[ globals.TopQ ];
										Scale = TScale; count = TCount; NUMBER = T_NUMBERS[ firstDigit ]; NUMBER2 = T_NUMBERS[ secondDigit ];
			}
			else if( quarkType == globals.BottomQ )
			{
				rect = new Rect(Screen.width - TALLY_B_StartX*myOverride , TALLY_B_StartY*myOverride , TALLY_B.width*myOverride, TALLY_B.height*myOverride );
				img = TALLY_B;
				if( BCount < globals.quarkCount[ globals.BottomQ ] ) { BScale = maxScale; }
				if( BScale > 1f ) { BScale -= Time.deltaTime; }
				BCount = globals.quarkCount[ globals.BottomQ ];
										Scale = BScale; count = BCount; NUMBER = B_NUMBERS[ firstDigit ]; NUMBER2 = B_NUMBERS[ secondDigit ];
			}
			else
			{
				rect = new Rect(TALLY_C_StartX*myOverride , TALLY_C_StartY*myOverride , TALLY_C.width*myOverride, TALLY_C.height*myOverride );
				img = TALLY_C;
				if( CCount < globals.charmCount ) { CScale = maxScale; }
				if( CScale > 1f ) { CScale -= Time.deltaTime; }
				CCount = globals.charmCount;
										Scale = CScale; count = CCount; NUMBER = C_NUMBERS[ firstDigit ]; NUMBER2 = C_NUMBERS[ secondDigit ];
			}

			// No pulse before the game has started.
			if( !globals.gameStarted ) { Scale = 1f; }

			// Scaling around the tally's centre enlarges both the hit area and the art.
			if( Scale != 1f )
			{
				GUIUtility.ScaleAroundPivot( new Vector2( Scale, Scale ), new Vector2( rect.x + rect.width/2f, rect.y + rect.height/2f ) );
			}

			// The invisible button is drawn first, then the visible texture over the same rect.
			if( tallyIsButton && !globals.paused )
			{
				GUI.color = Color.clear;
				if( GUI.Button( rect, img ) ) { globals.uiButtonPressed = true; qct.addQuarkToCombo( quarkType ); }
			}
			GUI.color = new Color( 1f, 1f, 1f, fadeOut );
			GUI.DrawTexture( rect, img, ScaleMode.StretchToFill);			// P symbol

			// Multi-digit numbers
			if( count < 10 )
			{
				// One digit is centred on the tally.
				float loc_x = rect.x + ( rect.width/2f - NUMBER.width*myOverride/2f );
				float loc_y = rect.y + ( rect.height/2f - NUMBER.height*myOverride/2f );
				GUI.DrawTexture( new Rect(loc_x, loc_y, NUMBER.width*myOverride, NUMBER.height*myOverride ), NUMBER, ScaleMode.StretchToFill);
			}
			else if( count < 100 )
			{
				// Two digits are centred as a pair, tens on the left and units right after it.
				float loc_x = rect.x + ( rect.width/2f - ( NUMBER2.width*myOverride + NUMBER.width*myOverride )/2f );
				float loc_y = rect.y + ( rect.height/2f - NUMBER2.height*myOverride/2f );
				GUI.DrawTexture( new Rect(loc_x, loc_y, NUMBER2.width*myOverride, NUMBER2.height*myOverride ), NUMBER2, ScaleMode.StretchToFill);

				loc_x = loc_x + NUMBER2.width*myOverride;
				loc_y = loc_y;
				GUI.DrawTexture( new Rect(loc_x, loc_y, NUMBER.width*myOverride, NUMBER.height*myOverride ), NUMBER, ScaleMode.StretchToFill);
			}
			else
			{
				// At 100 or more, only the index-10 texture is drawn, centred.
				float loc_x = rect.x + ( rect.width/2f - NUMBER2.width*myOverride/2f );
				float loc_y = rect.y + ( rect.height/2f - NUMBER2.height*myOverride/2f );
				GUI.DrawTexture( new Rect(loc_x, loc_y, NUMBER2.width*myOverride, NUMBER2.height*myOverride ), NUMBER2, ScaleMode.StretchToFill);
			}

			GUI.matrix = Matrix4x4.identity;
		}
	}

	/// <summary>
	/// Charm tally, measured from the left edge. It draws the units digit of charmCount.
	/// </summary>
	private void makeCharmScore()
	{
		Rect rect;
		Texture2D img;

		Texture2D NUMBER;
		Texture2D NUMBER2;

		float Scale = 1f;
		int count = 0;
		int first = globals.charmCount % 10;
		int second = globals.charmCount / 10;
		float offsetX = 0f;

		// Shifts 10 units right once more than one charm is held.
		if( globals.charmCount > 1 ) { offsetX = 10f; }

		rect = new Rect( (TALLY_C_StartX+offsetX)*myOverride , TALLY_C_StartY*myOverride , TALLY_C.width*myOverride, TALLY_C.height*myOverride );
		img = TALLY_C;
		if( CCount < globals.charmCount ) { CScale = maxScale; }
		if( CScale > 1f ) { CScale -= Time.deltaTime; }
		CCount = globals.charmCount;
		// Shares CCount and CScale with makeScore's charm branch, so the pulse starts when
		// charmCount rises.
		Scale = CScale; count = CCount; NUMBER = C_NUMBERS[ first ]; NUMBER2 = C_NUMBERS[ second ];

		if( Scale != 1f )
		{
			GUIUtility.ScaleAroundPivot( new Vector2( Scale, Scale ), new Vector2( rect.x + rect.width/2f, rect.y + rect.height/2f ) );
		}

		GUI.color = new Color( 1f, 1f, 1f, fadeOut );
		// The digit is centred in the tally rect, with the pulse scale applied.
		float loc_x = rect.x + ( rect.width/2f - NUMBER.width*myOverride/2f );
		float loc_y = rect.y + ( rect.height/2f - NUMBER.height*myOverride/2f );
		GUI.DrawTexture( new Rect(loc_x, loc_y, NUMBER.width*myOverride, NUMBER.height*myOverride ), NUMBER, ScaleMode.StretchToFill);

		GUI.matrix = Matrix4x4.identity;
	}

	/// <summary>
	/// bobSpeed starts at 0, so unless something sets it negative this gives speed 6 and amplitude
	/// 2.
	/// </summary>
	public void setupBobAndWeave()
	{
		int SPEED = 6;
		int AMPLITUDE = 2;
		// aka: First Time
		if( bobSpeed < 0 )
		{
			bobAngle = 0;
			// Random.Range with ints excludes the maximum, giving speeds 1 to 4 and amplitudes 5
			// to 9.
			bobSpeed = (int)UnityEngine.Random.Range( 1, 5 );
			bobAmplitude = (int)UnityEngine.Random.Range( 5, 10 );
		}
		else
		{
			bobSpeed = SPEED;
			bobAmplitude = AMPLITUDE;
		}
	}

	/// <summary>
	/// Advances the bob by speed * deltaTime radians per call, so at speed 6 one cycle takes about
	/// 1.05 s of calls.
	/// </summary>
	private void bobAndWeave()
	{
		bobAngle += bobSpeed * Time.deltaTime;

		// Only y moves. It swings between -bobAmplitude and +bobAmplitude.
		bobPosition = new Vector2( 0, bobAmplitude * Mathf.Sin( bobAngle ) );
	}
}
