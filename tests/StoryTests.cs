using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StoryTests
	{
		// ---- cutscenes ----

		static void StartCutscene(string name)
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			globals.nextCutscene = name;
			Engine.LoadScene("LQ_CUTSCENE");
		}

		static string Subtitle()
		{
			CutSceneManager csm = Game.Find<CutSceneManager>("CutSceneManager");
			// subText is private, so it is read by reflection.
			return (string)typeof(CutSceneManager).GetField("subText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(csm);
		}

		[Fact]
		public void ACutscenePlaysWithItsSubtitlesToItsEndThenTheLevelLoads()
		{
			StartCutscene("ANTI1");
			Game.Frames(50);
			// The cutscene clears nextCutscene once it has taken it.
			Assert.Null(globals.nextCutscene);
			Assert.Equal("cutscene_035", Subtitle());
			Game.Frames(60);
			// By frame 110 the subtitle is empty, but the scene has not yet moved on.
			Assert.Equal("", Subtitle());
			Assert.Equal("LQ_CUTSCENE", Application.loadedLevelName);
			Game.Until(() => Application.loadedLevelName == "LQ_LOADING", 200);
			Assert.Equal("LQ_SCENE", globals.loadNextScene);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void SkippingTheFinalCutsceneLeadsToTheMenu()
		{
			StartCutscene("FINAL");
			Game.Frames(10);
			// Return skips the cutscene at once; after one frame the loading scene is already up.
			Input.PressKey(KeyCode.Return);
			Game.Frames(1);
			Assert.Equal("LQ_LOADING", Application.loadedLevelName);
			Assert.Equal("LQ_MENU", globals.loadNextScene);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TheEndOfAGameWhoseFinalCutsceneWasAlreadySeenGoesOnToTheMenu()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			// With the final cutscene already seen, the end still passes through LQ_CUTSCENE
			// before the menu.
			globals.taskArray[globals.TASKfinalCutscene] = true;
			globals.loadedAllLevels = true;
			globals.loadNextScene = "END";
			globals.nextZone = "END";
			Engine.LoadScene("LQ_LOADING");
			Game.Until(() => Application.loadedLevelName == "LQ_CUTSCENE", 300);
			Game.Until(() => Application.loadedLevelName == "LQ_MENU", 300);
			Assert.Empty(Engine.errors);
		}

		// ---- the rodeo ----

		// The rodeo as the game reaches it: the menu has made the player, the loading screen hands over.
		static void StartRodeo()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			Engine.LoadScene("LQ_RODEO");
			Game.Frames(1);
		}

		// The player steers the Higgs in front of the cat straight at a target.
		static void SteerAt(GameObject target)
		{
			Vector3 d = target.transform.position - GameObject.Find("Higgs").collider.bounds.center;
			// Each axis is 0 within 16 units of the target and ±1 otherwise. A gap of (-40, 10)
			// steers (-1, 0).
			Input.SetAxis("Horizontal", Math.Abs(d.x) < 16 ? 0 : Math.Sign(d.x));
			Input.SetAxis("Vertical", Math.Abs(d.y) < 16 ? 0 : Math.Sign(d.y));
		}

		[Fact]
		public void ThreeHiggsHitsOnTheAntistrangeEndTheRodeo()
		{
			StartRodeo();
			GameObject anti = GameObject.Find("Antistrange");
			// The predicate also steers, so the Higgs is turned toward the target every frame for
			// up to 20000 frames.
			Game.Until(() => { SteerAt(anti); return globals.levelOver; }, 20000);
			Game.Until(() => Application.loadedLevelName == "LQ_LOADING", 1000);
			Assert.Equal("END", globals.loadNextScene);
			Assert.Equal("END", globals.nextZone);
			Game.Until(() => Application.loadedLevelName == "LQ_CUTSCENE", 300);
			Assert.True(globals.taskArray[globals.TASKfinalCutscene]);
			Game.Until(() => Application.loadedLevelName == "LQ_MENU", 600);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AStrangeQuarkReachingTheIdleCatKillsItAndTheRodeoStartsAgain()
		{
			StartRodeo();
			GameObject first = GameObject.FindObjectsOfType<StrangeQuarkScript>()[0].gameObject;
			// No input is given, so the idle cat waits for a strange quark to reach it.
			Game.Until(() => globals.isDead, 6000);
			Game.Frames(1);
			Assert.False(globals.canMove);
			Game.Until(() => !globals.isDead, 300);
			// A destroyed object tests false: the old quarks are replaced, and 30 new ones are
			// made.
			Assert.False(first);
			Assert.Equal(30, GameObject.FindObjectsOfType<StrangeQuarkScript>().Length);
			Game.Until(() => globals.canMove, 100);
			Assert.Equal("FAIL", globals.scDialogue);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TheHiggsPopsAStrangeQuarkItRunsInto()
		{
			StartRodeo();
			GameObject sc = GameObject.Find("SC_Rodeo");
			Func<StrangeQuarkScript[]> quarks = () => GameObject.FindObjectsOfType<StrangeQuarkScript>();
			Game.Until(() =>
			{
				// The Higgs is steered at the strange quark nearest SC_Rodeo, picked again every
				// frame.
				SteerAt(quarks().OrderBy(q => (q.transform.position - sc.transform.position).magnitude).First().gameObject);
				// A popped quark's sprite turns clear. The cat must still be alive, so the pop was
				// the Higgs' doing.
				return !globals.isDead && quarks().Any(q => q.GetComponent<tk2dAnimatedSprite>().color == Color.clear);
			}, 5000);
			Assert.NotNull(GameObject.Find("QPop(Clone)"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TheAntistrangeDriftsAndHasItsOutbursts()
		{
			StartRodeo();
			GameObject anti = GameObject.Find("Antistrange");
			Vector3 start = anti.transform.position;
			Game.Frames(240);
			Assert.NotEqual(start, anti.transform.position);
			Game.Until(() => anti.GetComponent<tk2dAnimatedSprite>().CurrentClip.name == "asq1_talk", 100);
			Game.Frames(1);
			Assert.StartsWith("cutscene_", anti.GetComponents<AudioSource>()[0].clip.name);
			Game.Until(() => anti.GetComponent<tk2dAnimatedSprite>().CurrentClip.name == "asq1_laugh", 200);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void ThePauseMenuContinuesRestartsOrLeavesForTheMenu()
		{
			StartRodeo();
			Input.PressButton("Pause");
			// Pause is held for 30 frames while the pause screen comes in.
			Game.Frames(30);
			Assert.True(globals.paused);
			Assert.Equal(0f, Time.timeScale);
			Input.ReleaseButton("Pause");
			Input.PressKey(KeyCode.Space);
			Game.Frames(1);
			Assert.False(globals.paused);
			Assert.Equal(1f, Time.timeScale);
			Input.ReleaseKey(KeyCode.Space);

			Input.PressButton("Pause");
			Game.Frames(2);
			Input.ReleaseButton("Pause");
			// One step left selects the entry that restarts the rodeo, so the cat is dead right
			// after confirming.
			Input.SetAxis("Horizontal", -1);
			Game.Frames(1);
			Input.SetAxis("Horizontal", 0);
			Input.PressKey(KeyCode.Space);
			Game.Frames(1);
			Input.ReleaseKey(KeyCode.Space);
			Assert.False(globals.paused);
			Assert.True(globals.isDead);
			Game.Until(() => globals.canMove, 300);

			Input.PressButton("Pause");
			Game.Frames(2);
			Input.ReleaseButton("Pause");
			// One step right selects leaving for the menu, which must happen within 10 frames.
			Input.SetAxis("Horizontal", 1);
			Game.Frames(1);
			Input.PressKey(KeyCode.Space);
			Game.Until(() => Application.loadedLevelName == "LQ_MENU", 10);
			Assert.Equal("NUC3", globals.nextZone);
			Assert.Empty(Engine.errors);
		}

		// ---- the chase ----

		[Fact]
		public void InTheTauonChaseTheTauonBreaksTilesBehindTheRunningCat()
		{
			LevelTests.Enter("LEP4");
			globals.loadedAllLevels = true;
			Assert.True(globals.chaseLevel);
			TauonScript tauon = UnityEngine.Object.FindObjectOfType<TauonScript>();
			// No tiles are broken before the tauon starts banging.
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<IndividualEmbossedTile>());
			Game.Until(() => tauon.startBanging, 1000);
			GameObject cat = GameObject.Find("Character");
			float start = cat.transform.position.x;
			Game.Frames(50);
			Assert.True(cat.transform.position.x > start);
			// Over 50 frames the cat keeps more than 300 ahead of the tauon.
			Assert.True(tauon.transform.position.x + 300 < cat.transform.position.x);
			Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<IndividualEmbossedTile>());
			Assert.Empty(Engine.errors);
		}

		// ---- the combo vignette around the cat ----

		[Fact]
		public void TheComboVignetteTakesTheColourOfTheQuarkChosenAndShrinksWhenTheComboIsCancelled()
		{
			LevelTests.Enter("TUTQUARK");
			globals.loadedAllLevels = true;
			Game.Until(() => globals.canMove, 300);
			GameObject quark = globals.quarksArray.Take(globals.totalNumberOfQuarks).First(q => q != null && q.tag == "QU" && q.GetComponent<QuarkActions>().isVisible);
			GameObject.Find("Character").transform.position = quark.transform.position;
			Game.Frames(2);
			tk2dSprite vignette = GameObject.Find("Character/S-CatCC/ComboVignette").GetComponent<tk2dSprite>();
			Input.PressButton("UpQuark");
			Game.Frames(60);
			// The up quark's colour is (1, 1, 115/255) at half alpha. The scale is compared to 2
			// decimals.
			Assert.Equal(new Color(1, 1, 115 / 255f, .5f), vignette.color);
			Assert.Equal(0.5f, vignette.scale.x, 2);
			Input.PressButton("CancelCombo");
			Game.Frames(60);
			Assert.InRange(vignette.scale.x, 0.2f, 0.3f);
			Assert.True(vignette.color.a <= 0f);
			Assert.Empty(Engine.errors);
		}

		// ---- the box ----

		// Nothing in the game makes a level for the box mode: the box is given one of the game's own box-styled zones.
		static void EnterTheBox()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			GameCreationScript creation = new GameObject("Creation").AddComponent<GameCreationScript>();
			// The task array is sized to TASKfinishedGame, the length used for the box.
			globals.taskArray = new bool[globals.TASKfinishedGame];
			globals.mCache = new MapCache();
			globals.mapStorageInfos = new MapStorageInfo[] { creation.CreateMapStorageInfo("TUTQUARK") };
			globals.currentMapStorageInfoIndex = 0;
			globals.loadedAllLevels = true;
			globals.thisIsTheBox = true;
			// thisIsTheBox is set before these two calls.
			globals.prepareForSmallGame();
			globals.resetBoxValues();
			Engine.LoadScene("BOX_SCENE");
			Game.Frames(3);
		}

		[Fact]
		public void TheLockKeepsTheCatInTheBoxUntilTheNetHasDeliveredItsElectronsThenClimbingOutWins()
		{
			EnterTheBox();
			GameObject cat = GameObject.Find("Character");
			Lock boxLock = Game.Find<Lock>("Lock");
			Assert.Equal(3, globals.electronsStillLocked);
			cat.transform.position = new Vector3(cat.transform.position.x, 100, 0);
			Game.Frames(1);
			// While electrons are locked, the cat put at 100 is held at 64.
			Assert.Equal(64f, cat.transform.position.y);
			Assert.Equal(6, globals.scHitPoints);
			Assert.False(globals.wonGame);
			for (int i = 0; i < 3; i++)
			{
				// Each delivery frees one electron, so three deliveries take the count from 3 to
				// 0.
				boxLock.enemyDelivered();
				Game.Frames(60);
			}
			Assert.Equal(0, globals.electronsStillLocked);
			Assert.Equal(Color.white, boxLock.LockGreens.color);
			Assert.Equal(Color.clear, boxLock.LockReds.color);
			// Once the lock is open, rising to 200 lets the cat climb out and win.
			cat.transform.position = new Vector3(cat.transform.position.x, 200, 0);
			Game.Frames(1);
			Assert.True(globals.wonGame);
			Assert.True(globals.gameOver);
			Assert.Empty(Engine.errors);
		}

		// ---- the box mode's end cards (GUI points: the artboard is 2048x1536 scaled to the screen's height and centred) ----

		[Fact]
		public void TheWinningEndCardsNewGameButtonStartsAnotherBox()
		{
			// On a 1280x720 screen, the artboard scales by 720/1536 = 0.46875 to a width of 960,
			// centred with 160 on each side.
			Game.Start("EndGame");
			globals.wonGame = true;
			Game.Frames(150);
			Input.Click(933, 633);
			Game.Until(() => Application.loadedLevelName == "BOX_LOADING", 200);
			Assert.Equal("BOX_SCENE", globals.loadNextScene);
			// Starting another box clears wonGame.
			Assert.False(globals.wonGame);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TheLosingEndCardsEscapeGoesBackToTheBoxMenu()
		{
			Game.Start("EndGame");
			Game.Frames(20);
			Input.PressKey(KeyCode.Escape);
			Game.Until(() => Application.loadedLevelName == "BOX_LOADING", 200);
			Assert.Equal("BOX_MENU", globals.loadNextScene);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TheTutorialEndCardsRestartButtonReplaysTheLesson()
		{
			Game.Start("EndGame_Tut");
			globals.currentMapDifficulty = globals.diffTutorial;
			// Restart steps the lesson index back by one, from 4 to 3, so the same lesson plays
			// again.
			globals.tutorialIndex = 4;
			Game.Frames(80);
			Input.Click(665, 525);
			Game.Until(() => Application.loadedLevelName == "BOX_LOADING", 200);
			Assert.Equal("BOX_SCENE", globals.loadNextScene);
			Assert.Equal(3, globals.tutorialIndex);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TheTutorialEndCardContinuesToTheBoxSizesAfterTheLastLessonOrLeavesForTheMenu()
		{
			Game.Start("EndGame_Tut");
			globals.currentMapDifficulty = globals.diffTutorial;
			// Index 10 with a win counts as past the last lesson, so Space goes on to BOX_SIZE.
			globals.tutorialIndex = 10;
			globals.wonGame = true;
			Game.Frames(80);
			Input.PressKey(KeyCode.Space);
			Game.Until(() => Application.loadedLevelName == "BOX_LOADING", 200);
			Assert.Equal("BOX_SIZE", globals.loadNextScene);

			// A second start without a win, where Escape leads to the box menu.
			Game.Start("EndGame_Tut");
			Game.Frames(5);
			Input.PressKey(KeyCode.Escape);
			Game.Until(() => Application.loadedLevelName == "BOX_LOADING", 200);
			Assert.Equal("BOX_MENU", globals.loadNextScene);
			Assert.Empty(Engine.errors);
		}
	}
}
