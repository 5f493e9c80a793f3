/*
 * Holds the game's state in one static class that every script reads and writes directly, with
 * helpers around it. Enums and index constants name the slots of quarkCount and taskArray, and
 * fixed-size arrays hold the objects of the current level. The methods scale the screen against
 * the art, convert map layouts between flat and two-dimensional arrays, hurt the cat, reset state
 * and set up a box of a given size. Nothing resets itself: values last across scenes until one of
 * the reset or prepare methods runs. resetBoxValues runs resetLQLevelValues first and then clears
 * further flags.
 */
using UnityEngine;
using System;

public static class globals
{
	//................ TYPES
	public enum qTypes
	{
		BOTTOM,
		DOWN,
		TOP,
		UP,
		TOTAL
	}

	/// <summary>
	/// The order differs from qTypes (QD is 0 here, BOTTOM is 0 there), so casting an int between
	/// the two enums changes the quark.
	/// </summary>
	public enum quarkTypes
	{
		QD,
		QT,
		QB,
		QU,
		DEAD
	}

	public enum enemyTypes
	{
		EMPTY,
		DEAD,
		ELECTRON,
		MUON,
		GLUON,
		GLUON_U,
		GLUON_D,
		GLUON_T,
		GLUON_B,
		SUPERG,
		SUPERG_U,
		SUPERG_D,
		SUPERG_T,
		SUPERG_B,
		WOSON,
		ZOSON,
		AUQ,
		ADQ,
		ATQ,
		ABQ
	}

	//................ QUARK INDICES (into quarkCount)
	public const int BottomQ = 0;
	public const int DownQ = 1;
	public const int TopQ = 2;
	public const int UpQ = 3;
	public const int NoQ = -1;

	//................ TASKS (indices into taskArray)
	public const int TASKtutUp = 0;
	public const int TASKtutDown = 1;
	public const int TASKtutUpDown = 2;
	public const int TASKtutGluon = 3;
	public const int TASKtutTop = 4;
	public const int TASKtutBottom = 5;
	public const int TASKtutCombos = 6;
	public const int TASKtutMathtacular = 7;
	public const int TASKtutEnemyCombo = 8;
	public const int TASKfinishedTutorial = 9;
	public const int TASKplayedOnceBefore = 10;
	public const int TASKplayedTwiceBefore = 11;
	public const int TASKgotFirstUp = 12;
	public const int TASKfirstPoison = 13;
	public const int TASKusedNet = 14;
	// combos, in the order the pause menu shows them (TASKUUU..TASKBDT)
	public const int TASKUUU = 15;
	public const int TASKDDD = 16;
	public const int TASKTTT = 17;
	public const int TASKBBB = 18;
	public const int TASKDDU = 19;
	public const int TASKTTU = 20;
	public const int TASKBBU = 21;
	public const int TASKDDT = 22;
	public const int TASKBBD = 23;
	public const int TASKBBT = 24;
	public const int TASKDTU = 25;
	public const int TASKBDU = 26;
	public const int TASKBTU = 27;
	public const int TASKBDT = 28;
	// charms
	public const int TASKcharmQPOND = 29;
	public const int TASKcharmZOO = 30;
	public const int TASKcharmGLU3 = 31;
	public const int TASKcharmGLU4 = 32;
	public const int TASKcharmGLUany = 33;
	public const int TASKcharmLEP1 = 34;
	public const int TASKcharmLEP2 = 35;
	public const int TASKcharmLEP3 = 36;
	public const int TASKcharmLEP4 = 37;
	public const int TASKcharmLEPany = 38;
	public const int TASKcharmBOS1 = 39;
	public const int TASKcharmBOS2 = 40;
	public const int TASKcharmBOS3 = 41;
	public const int TASKcharmBOS4 = 42;
	public const int TASKcharmBOS5 = 43;
	public const int TASKcharmBOSany = 44;
	public const int TASKcharmEnough = 45;
	public const int TASKcharmAll = 46;
	// characters
	public const int TASKspokenToGuard = 47;
	public const int TASKspokenToHiggs = 48;
	public const int TASKspokenToFrank = 49;
	public const int TASKspokenToBurton = 50;
	public const int TASKspokenToWeinberg = 51;
	public const int TASKspokenToDaldarex = 52;
	public const int TASKspokenToGellmann = 53;
	public const int TASKspokenToZweigQuarks = 54;
	public const int TASKspokenToZweigGluons = 55;
	public const int TASKspokenToZweigLeptons = 56;
	public const int TASKspokenToZweigBosons = 57;
	public const int TASKtalkedToAntistrange = 58;
	// story
	public const int TASKgotTunneler = 59;
	public const int TASKtunnelerToWeinberg = 60;
	public const int TASKleptonDoorOpen = 61;
	public const int TASKclearFrankLeptons = 62;
	public const int TASKclearHiggsLeptons = 63;
	public const int TASKclearedAllLeptons = 64;
	public const int TASKclearedAllGluons = 65;
	public const int TASKclearedAllBosons = 66;
	public const int TASKclearedAllRogues = 67;
	public const int TASKclearBosonBlock = 68;
	public const int TASKclearDaldarexBoson = 69;
	public const int TASKfreeDaldarex = 70;
	public const int TASKgotHiggsHair = 71;
	public const int TASKnucleusDoorOpen = 72;
	public const int TASKenteredNucleus = 73;
	// cutscenes
	public const int TASKintroCutscene = 74;
	public const int TASKanti1Cutscene = 75;
	public const int TASKanti2Cutscene = 76;
	public const int TASKanti3Cutscene = 77;
	public const int TASKanti4Cutscene = 78;
	public const int TASKbosonCutscene = 79;
	public const int TASKpenultimateCutscene = 80;
	public const int TASKfinalCutscene = 81;
	// the number of tasks (the length of taskArray)
	public const int TASKfinishedGame = 82;

	/// <summary>
	/// Every task starts false; only resetTutorial clears any of them here, and only the tutorial
	/// ones.
	/// </summary>
	public static bool[] taskArray = new bool[TASKfinishedGame];

	//................ SIZES
	public const int tileSize = 64;
	/// <summary>
	/// Cell sizes are in tiles; the prepare methods multiply them into mapWidth and mapHeight, so
	/// change them before those calls.
	/// </summary>
	public static int cellWidth = 16;
	public static int cellHeight = 16;
	public static int mapWidth;
	public static int mapHeight;

	/// <summary>
	/// These caps size the arrays below; no code here checks an index against them.
	/// </summary>
	public const int MAX_NUMBER_OF_ENEMIES = 300;
	public const int MAX_NUMBER_OF_QUARKS = 1000;
	public const int MAX_NUMBER_OF_START_POSITIONS = 20;
	public const int MAX_NUMBER_OF_NPCS = 20;
	public const int MAX_NUMBER_OF_CHECKPOINTS = 50;
	public const int MAX_NUMBER_OF_EXITS = 20;
	public static int maxNumberOfCombos = 10;
	public static int maxNumberOfMissiles = 10;

	/// <summary>
	/// The menu art's reference size; getArtRatio uses only the height, so a wider screen gets the
	/// same scale as a 4:3 one of equal height.
	/// </summary>
	public static float artW = 2048f;
	public static float artH = 1536f;
	public static float OverrideScreenWidth = 1024f;
	public static float OverrideScreenHeight = 768f;

	//................ SETTINGS
	public static bool isPC = true;
	public static bool oneFingerControls;
	public static bool fullScreen = true;
	public static int resolution_x;
	public static int resolution_y;
	public static string language = "ENG";
	public static bool subtitlesOn;
	public static float musicLevel = 1f;
	public static float voiceLevel = 1f;
	public static float soundLevel = 0.6f;

	//................ DEBUG
	public static bool testing;
	public static bool testingControls;
	public static bool debugAlwaysGenerateLevel;
	public static bool debugIgnoreSavedPosition;
	public static bool debugShowButtons;
	public static string debugJumpToLevel;
	public static string debugJumpLastLevel;

	//................ GAME / ZONES
	public static CatInfo player;
	public static MapStorageInfo[] mapStorageInfos;
	public static int TOTAL_MAPSTORAGEINFOS = 30;
	public static int currentMapStorageInfoIndex;
	public static MapCache mCache = new MapCache();
	public static string currentZone = "NEW";
	public static string lastZone = "NEW";
	public static string nextZone = "TUT1";
	public static string nextCutscene;
	public static string loadNextScene;
	public static string tileStyle;
	public static bool generateNewLevels;
	public static bool loadedAllLevels;
	public static bool firstLoadFromSavedGame;
	public static bool tileMapCreated;
	public static bool preppedBackgrounds;
	public static bool retryLevel;
	public static Vector3 retryPosition;
	public static bool thisIsTheBox;
	public static bool chaseLevel;

	public const int diffTutorial = 0;
	public const int diffEasy = 1;
	public static int currentMapDifficulty = diffEasy;
	public static int tutorialIndex;

	public static int charmCount;
	public static int charmsInGame;
	public static int charmsEnough;
	public static int gluonsLoose;
	public static int leptonsLoose;
	public static int bosonsLoose;
	public static int gluonsInLeptonZone;
	public static int gluonsInBosonZone;
	public static int leptonsInBosonZone;

	//................ LEVEL STATE
	public static bool gameStarted;
	public static bool levelStarted;
	public static bool levelOver;
	public static bool gameOver;
	public static bool wonGame;
	public static bool paused;
	public static bool canMove;
	public static bool foundCatAtStart;
	public static bool inConversation;
	public static bool skipConvoSegment;
	public static bool enteringEnclosure;
	public static Vector2 convoCameraCenter;
	public static string scDialogue = string.Empty;
	public static bool uiButtonPressed;
	public static bool gameIsTimed;
	public static float maxTime = 300f;
	public static float TotalTimeForSwipe = 1f;
	public static bool cameraShake1;
	public static bool cameraShake2;
	public static bool cameraShake3;
	public static int electronsNeededToUnlock;
	public static int electronsStillLocked;

	//................ THE CAT
	public static int scHitPoints = 9;
	public static bool isDead;
	public static Vector3 lastSafePlace;
	public static bool attackPressed;
	public static bool willAttack;
	public static bool isAttacking;
	public static bool crouchPressed;
	public static bool crouchForced;
	public static bool fall;
	public static bool fallOnPlatform;
	public static bool kickedByWoson;
	public static bool touchingPoison;
	public static bool poisoned;
	public static int poisonState;
	public static bool poisonBounceRight;
	public static bool saveWithBounce;
	public static bool gotAnti;
	public static int sCatMaxVelocityDefault = 500;
	/// <summary>
	/// Starts at the default and is restored to it by resetLQLevelValues, which undoes any change
	/// made during a level.
	/// </summary>
	public static int sCatMaxVelocity = sCatMaxVelocityDefault;
	public static float sCatTerminalVelocityDefault = -4000f;

	//................ QUARKS
	public static int[] quarkCount = new int[(int)qTypes.TOTAL];
	public static float quarkScale = 1f;
	public static int QU_Strength = 1;
	public static int QU_Stamina = 1;
	public static int QD_Strength = 1;
	public static int QD_Stamina = 1;
	public static int QT_Strength = 1;
	public static int QB_Stamina = 1;
	public static bool quarksRespawnAfterUse = true;
	public static bool quarksRespawnInOriginalPlace = true;
	public static bool quarksCarriedOverStartAtBottom;
	public static bool quarkTube;
	public static int quarkMapInfoForLoopIndex;
	/// <summary>
	/// Slots up to MAX_NUMBER_OF_QUARKS (1000); totalNumberOfQuarks counts how many are in use.
	/// </summary>
	public static GameObject[] quarksArray = new GameObject[MAX_NUMBER_OF_QUARKS];
	public static int totalNumberOfQuarks;
	public static int[] collectedQBArray;
	public static int[] collectedQDArray;
	public static int[] collectedQTArray;
	public static int[] collectedQUArray;
	public static int collectedQBIndex;
	public static int collectedQDIndex;
	public static int collectedQTIndex;
	public static int collectedQUIndex;
	public static int collectedQBNextSpawn;
	public static int collectedQDNextSpawn;
	public static int collectedQTNextSpawn;
	public static int collectedQUNextSpawn;

	//................ COMBOS
	public static string comboInUse;
	public static bool comboInQueue;
	public static bool makeUUU;
	public static bool makeDDD;
	public static bool makeTTT;
	public static bool makeBBB;
	public static bool makeDDU;
	public static bool makeDUU;
	public static bool makeTTU;
	public static bool makeTUU;
	public static bool makeBBU;
	public static bool makeBUU;
	public static bool makeBBD;
	public static bool makeBDD;
	public static bool makeBBT;
	public static bool makeBTT;
	public static bool makeDDT;
	public static bool makeDTT;
	public static bool makeDTU;
	public static bool makeBDU;
	public static bool makeBTU;
	public static bool makeBDT;
	public static float baseMissileDistance = 512f;
	public static float baseMissileSpeed = 400f;
	public static GameObject decoy;
	public static bool decoyOn;
	public static float decoyTimer;
	public static GameObject trap;
	public static bool trapOn;

	//................ OBJECTS IN THE LEVEL
	public static GameObject[] enemiesArray = new GameObject[MAX_NUMBER_OF_ENEMIES];
	public static GameObject[] electronArray = new GameObject[MAX_NUMBER_OF_ENEMIES];
	public static GameObject[] muonArray = new GameObject[MAX_NUMBER_OF_ENEMIES];
	public static GameObject[] gluonArray = new GameObject[MAX_NUMBER_OF_ENEMIES];
	public static GameObject[] superGluonArray = new GameObject[MAX_NUMBER_OF_ENEMIES];
	public static GameObject[] wosonArray = new GameObject[MAX_NUMBER_OF_ENEMIES];
	public static GameObject[] zosonArray = new GameObject[MAX_NUMBER_OF_ENEMIES];
	public static GameObject[] aqArray = new GameObject[MAX_NUMBER_OF_ENEMIES];
	public static GameObject[] checkpointArray = new GameObject[MAX_NUMBER_OF_CHECKPOINTS];
	public static GameObject[] exitArray = new GameObject[MAX_NUMBER_OF_EXITS];
	public static int totalNumberOfEnemies;
	public static int totalNumberOfElectrons;
	public static int totalNumberOfMuons;
	public static int totalNumberOfGluons;
	public static int totalNumberOfSuperGluons;
	public static int totalNumberOfWosons;
	public static int totalNumberOfZosons;
	public static int totalNumberOfAQs;
	public static int wosonsOnScreen;
	public static int zosonsOnScreen;

	//................ SCREEN

	// scale from the 2048x1536 menu art to the screen
	public static float getArtRatio()
	{
		// Example: a 768-pixel-high screen gives 768 / 1536 = 0.5, so the art draws at half size.
		return Screen.height / artH;
	}

	// scale from the camera's override resolution to the screen
	public static float OverrideRatio()
	{
		// Example: a 1536-pixel-high screen gives 1536 / 768 = 2.
		return Screen.height / OverrideScreenHeight;
	}

	//................ MAP LAYOUTS (index x + y*width)
	public static string[,] toTwoD(string[] oneD, int width, int height)
	{
		// Cell (x, y) comes from oneD[x + y * width]; with width 3, cell (2, 1) reads index 5. A
		// null or short oneD leaves the missing cells null, and entries past width * height are
		// ignored.
		string[,] twoD = new string[width, height];
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				int i = x + y * width;
				if (oneD != null && i < oneD.Length)
				{
					twoD[x, y] = oneD[i];
				}
			}
		}
		return twoD;
	}

	public static string[] toOneD(string[,] twoD, int width, int height)
	{
		// The inverse of toTwoD with the same indexing; twoD must be at least width by height, or
		// the read throws IndexOutOfRangeException.
		string[] oneD = new string[width * height];
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				oneD[x + y * width] = twoD[x, y];
			}
		}
		return oneD;
	}

	//................ THE CAT GETS HURT
	public static void hurtSC(int power)
	{
		// Hit points floor at zero but have no upper limit: 3 hit points hurt by 5 give 0, and a
		// negative power adds points.
		scHitPoints -= power;
		if (scHitPoints < 0)
		{
			scHitPoints = 0;
		}
		// The cat is looked up by name on each call; when no object is named "Character", or it
		// has no MobileInput, only the hit points change.
		GameObject character = GameObject.Find("Character");
		if (character != null)
		{
			MobileInput mi = character.GetComponentInChildren<MobileInput>();
			if (mi != null)
			{
				mi.hurt(power);
			}
		}
	}

	//................ RESETS

	// what belongs to one play of a level: its enemies and quarks, and the cat's moves and combos
	public static void resetLQLevelValues()
	{
		// Array.Clear only nulls the slots; the GameObjects themselves are not destroyed here.
		// Zeroing the totals below frees every slot for the next level.
		Array.Clear(enemiesArray, 0, enemiesArray.Length);
		Array.Clear(electronArray, 0, electronArray.Length);
		Array.Clear(muonArray, 0, muonArray.Length);
		Array.Clear(gluonArray, 0, gluonArray.Length);
		Array.Clear(superGluonArray, 0, superGluonArray.Length);
		Array.Clear(wosonArray, 0, wosonArray.Length);
		Array.Clear(zosonArray, 0, zosonArray.Length);
		Array.Clear(aqArray, 0, aqArray.Length);
		Array.Clear(quarksArray, 0, quarksArray.Length);
		totalNumberOfEnemies = 0;
		totalNumberOfElectrons = 0;
		totalNumberOfMuons = 0;
		totalNumberOfGluons = 0;
		totalNumberOfSuperGluons = 0;
		totalNumberOfWosons = 0;
		totalNumberOfZosons = 0;
		totalNumberOfAQs = 0;
		totalNumberOfQuarks = 0;
		wosonsOnScreen = 0;
		zosonsOnScreen = 0;

		gameStarted = false;
		cameraShake1 = false;
		cameraShake2 = false;
		cameraShake3 = false;

		// The cat's input and movement flags are cleared so a held attack or crouch does not carry
		// into the next play.
		attackPressed = false;
		willAttack = false;
		isAttacking = false;
		crouchPressed = false;
		fall = false;
		fallOnPlatform = false;
		kickedByWoson = false;
		poisoned = false;
		poisonState = 0;
		sCatMaxVelocity = sCatMaxVelocityDefault;

		// Every combo request and active decoy or trap is dropped, including the object
		// references, which again are not destroyed.
		comboInUse = null;
		comboInQueue = false;
		makeUUU = false;
		makeDDD = false;
		makeTTT = false;
		makeBBB = false;
		makeDDU = false;
		makeDUU = false;
		makeTTU = false;
		makeTUU = false;
		makeBBU = false;
		makeBUU = false;
		makeBBD = false;
		makeBDD = false;
		makeBBT = false;
		makeBTT = false;
		makeDDT = false;
		makeDTT = false;
		makeDTU = false;
		makeBDU = false;
		makeBTU = false;
		makeBDT = false;
		decoy = null;
		decoyOn = false;
		decoyTimer = 0;
		trap = null;
		trapOn = false;

		// a new level is loading (LQLoading clears tileMapCreated first), not the current one being reset after a death
		if (!tileMapCreated)
		{
			chaseLevel = false;
		}
	}

	// a fresh game in the box
	public static void resetBoxValues()
	{
		// The level reset runs first, so its chaseLevel check sees tileMapCreated as it was before
		// this call; chaseLevel is kept if a tile map existed then, even though tileMapCreated is
		// cleared just below.
		resetLQLevelValues();
		gameOver = false;
		wonGame = false;
		levelOver = false;
		isDead = false;
		paused = false;
		canMove = false;
		foundCatAtStart = false;
		tileMapCreated = false;
		preppedBackgrounds = false;
		// Back to the starting 9 hit points, the same value the field starts with.
		scHitPoints = 9;
		quarkCount = new int[(int)qTypes.TOTAL];
		// The lock count is refilled from the goal the last prepare method set; before any prepare
		// call that goal is 0.
		electronsStillLocked = electronsNeededToUnlock;
	}

	public static void resetTutorial()
	{
		// Only the tutorial steps TASKtutUp..TASKtutEnemyCombo (0 to 8, inclusive) are cleared;
		// TASKfinishedTutorial and every later task keep their values.
		tutorialIndex = 0;
		for (int i = TASKtutUp; i <= TASKtutEnemyCombo; i++)
		{
			taskArray[i] = false;
		}
	}

	//................ BOX SIZES (in tiles: 2x2, 3x3 or 4x4 cells)
	public static void prepareForSmallGame()
	{
		// With the default 16-tile cells this gives a 32 by 32 tile map, which needs 3 electrons
		// to unlock; the lock count is refilled here so it matches the new goal without a reset.
		mapWidth = 2 * cellWidth;
		mapHeight = 2 * cellHeight;
		electronsNeededToUnlock = 3;
		electronsStillLocked = electronsNeededToUnlock;
		loadNextScene = "BOX_SCENE";
	}

	public static void prepareForMediumGame()
	{
		// With 16-tile cells, 48 by 48 tiles and 5 electrons.
		mapWidth = 3 * cellWidth;
		mapHeight = 3 * cellHeight;
		electronsNeededToUnlock = 5;
		electronsStillLocked = electronsNeededToUnlock;
		loadNextScene = "BOX_SCENE";
	}

	public static void prepareForLargeGame()
	{
		// With 16-tile cells, 64 by 64 tiles and 8 electrons; every size sends the game to the
		// same next scene name.
		mapWidth = 4 * cellWidth;
		mapHeight = 4 * cellHeight;
		electronsNeededToUnlock = 8;
		electronsStillLocked = electronsNeededToUnlock;
		loadNextScene = "BOX_SCENE";
	}
}
