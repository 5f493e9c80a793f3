// Checkpoints, exits to the next zone, the save (PlayerPrefs "catInfo" and the MS<i>.xml maps) and the pause menu.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SaveTests
	{
		static CatData Saved() { return (CatData)SaveFunctions.DeserializeObject<CatData>(PlayerPrefs.GetString("catInfo")); }

		static MapStorageInfo SavedMap(int index)
		{
			return (MapStorageInfo)SaveFunctions.DeserializeObject<MapStorageInfo>(File.ReadAllText(Path.Combine(Game.dataPath, "MS" + index + ".xml")));
		}

		// The cat put on an object of the zone (a checkpoint, an exit): the triggers meet in the next frames.
		static void Reach(GameObject target)
		{
			GameObject.Find("Character").transform.position = target.transform.position;
			Game.Frames(3);
		}

		static void Tap(KeyCode key)
		{
			Input.PressKey(key);
			Game.Frames(1);
			Input.ReleaseKey(key);
			Game.Frames(1);
		}

		// The Pause button, then the time the pause screen takes to come in.
		static void Pause()
		{
			Input.PressButton("Pause");
			Game.Frames(1);
			Input.ReleaseButton("Pause");
			Game.Frames(40);
		}

		// The menu's way into the game (LQ_LOADING on to LQ_SCENE) until the zone is built.
		static void LoadGame()
		{
			globals.loadNextScene = "LQ_SCENE";
			Engine.LoadScene("LQ_LOADING");
			Game.Until(() => Application.loadedLevelName == "LQ_SCENE" && globals.tileMapCreated, 1000);
			Game.Frames(3);
		}

		// A new game with every zone built, sent by the game's own jump setting straight to TUT2, the tutorial's second zone.
		static void NewGameInTut2()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			globals.debugJumpToLevel = "TUT2";
			globals.debugJumpLastLevel = "TUT1";
			LoadGame();
			Assert.Equal("TUT2", globals.currentZone);
		}

		[Fact]
		public void ACheckpointRefillsTheCatMergesTheMapAndSavesZonePositionHitPointsAndQuarks()
		{
			LevelTests.Enter("ZOO");
			MapStorageInfo info = globals.mapStorageInfos[0];
			int width = info.cellsAcross * globals.cellWidth, height = info.cellsDown * globals.cellHeight;
			string[,] layout = globals.toTwoD(info.realMapLayout, width, height);
			Vector2 tile = Enumerable.Range(0, width * height).Select(i => new Vector2(i % width, i / width)).First(t => layout[(int)t.x, (int)t.y] != "0");
			globals.mCache.changeTile(Vector3.zero, 1, 0, tile);
			globals.mCache.removeEnemy(Vector3.zero, info.eType[0], 0);
			// the cat comes in at the ZTQ1 door, beside a signpost, and picks up the quarks put around it: it carries only these
			globals.quarkCount = new int[globals.quarkCount.Length];
			globals.quarkCount[globals.UpQ] = 2;
			globals.scHitPoints = 4;
			GameObject checkpoint = globals.checkpointArray[0];
			Reach(checkpoint);

			Assert.True(checkpoint.GetComponent<CheckpointScript>().isUsed);
			Assert.Equal(9, globals.scHitPoints);
			QuarkComboTracker qct = Game.Find<QuarkComboTracker>("GUI");
			Assert.Same(qct.SWIPE_PIC_CHECKPOINT, qct.SWIPE_BIGWORD);
			Assert.Equal(globals.enemyTypes.DEAD, info.eType[0]);
			Assert.Equal("0", globals.toTwoD(info.realMapLayout, width, height)[(int)tile.x, (int)tile.y]);
			Assert.Empty(globals.mCache.cache);
			CatData save = Saved();
			Assert.Equal("ZOO", save.currentZone);
			Assert.Equal(checkpoint.transform.position + new Vector3(0, 64, -checkpoint.transform.position.z), save.position);
			Assert.Equal(9, save.hitPoints);
			Assert.Equal(new[] { 0, 0, 0, 2 }, save.quarks);
			Assert.Empty(Engine.errors);
		}

		// Outside the promenade the checkpoint's safety tube takes the quarks the cat carries: the save holds none.
		[Fact]
		public void APuzzleCheckpointTakesTheCarriedQuarksIntoItsTube()
		{
			LevelTests.Enter("TUT2");
			globals.quarkCount[globals.DownQ] = 3;
			Reach(globals.checkpointArray[0]);
			Assert.True(globals.quarkTube);
			Assert.Equal(new int[4], Saved().quarks);
			Assert.Equal("TUT2", Saved().currentZone);
		}

		// The first lesson of TUT2 stands on the start ledge: the cat, set down on the ledge a little before it, runs into it.
		[Fact]
		public void ATutorialCheckpointShowsItsLessonUntilAKeyIsPressed()
		{
			Transform cat = ComboTests.Play("TUT2").transform;
			GameObject info = globals.checkpointArray.First(c => c != null && c.GetComponent<CheckpointScript>().tutorialTask == globals.TASKtutTop);
			cat.position = new Vector3(info.transform.position.x - 320, -608, 0);
			Game.Frames(5);
			Assert.False(globals.taskArray[globals.TASKtutTop]);
			Input.SetAxis("Horizontal", 1);
			Game.Until(() => globals.paused, 100);
			Input.SetAxis("Horizontal", 0);
			Assert.Equal(-608f, cat.position.y);
			Assert.True(globals.paused);
			Assert.True(globals.taskArray[globals.TASKtutTop]);
			Assert.True(Saved().tasks[globals.TASKtutTop]);
			Game.Frames(30);
			Tap(KeyCode.Space);
			Game.Frames(30);
			Assert.False(globals.paused);
			Assert.Equal(1f, Time.timeScale);
		}

		// The older checkpoint scripts: CheckpointSaver has the cat's DataStore describe the level through the
		// serializer when the cat meets a "Checkpoint"; DestroyCheckpointOnCollide removes that checkpoint.
		[Fact]
		public void CheckpointSaverStoresTheLevelAndTheCheckpointCanGoAway()
		{
			Game.Fresh();
			globals.quarkCount = new[] { 1, 2, 3, 4 };
			GameObject character = new GameObject("Character");
			character.transform.position = new Vector3(500, -300, 0);
			GameObject cat = new GameObject("S-CatCC", typeof(BoxCollider), typeof(Rigidbody), typeof(CheckpointSaver));
			cat.transform.parent = character.transform;
			cat.transform.localPosition = Vector3.zero;
			cat.tag = "Player";
			cat.GetComponent<Rigidbody>().isKinematic = true;
			GameObject saveable = new GameObject("Saveable", typeof(DataStore), typeof(UniqueIdentifier));
			saveable.transform.parent = cat.transform;
			saveable.transform.localPosition = Vector3.zero;
			GameObject checkpoint = new GameObject("Checkpoint", typeof(BoxCollider), typeof(DestroyCheckpointOnCollide));
			checkpoint.tag = "Checkpoint";
			checkpoint.GetComponent<BoxCollider>().isTrigger = true;
			checkpoint.GetComponent<BoxCollider>().size = new Vector3(128, 128, 10);
			checkpoint.transform.position = new Vector3(2000, -300, 0);
			Game.Frames(2);
			DataStore store = saveable.GetComponent<DataStore>();
			Assert.Null(store.data);

			character.transform.position = checkpoint.transform.position;
			Game.Frames(2);
			Assert.Equal(new Vector3(2000, -300, 0), store.transformer);
			Assert.Equal(new[] { 1, 2, 3, 4 }, store.quarks);
			string level = System.Text.Encoding.UTF8.GetString(store.data);
			Assert.StartsWith(saveable.GetComponent<UniqueIdentifier>().Id + "\tCharacter/S-CatCC/Saveable\t2000,-300,0", level);
			Assert.True(checkpoint == null);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AnExitSavesTheMapAndLoadsTheNextZone()
		{
			NewGameInTut2();
			GameObject exit = globals.exitArray[0];
			Assert.Equal("TUTQUARK", exit.GetComponent<ExitScript>().destination);
			Reach(exit);
			Game.Frames(10);
			Assert.True(globals.levelOver);
			Assert.Equal("TUTQUARK", globals.nextZone);
			Game.Until(() => Application.loadedLevelName == "LQ_LOADING", 300);
			Assert.Equal("TUT2", SavedMap(1).ZoneName);
			Game.Until(() => Application.loadedLevelName == "LQ_SCENE" && globals.tileMapCreated, 1000);
			Game.Frames(3);
			Assert.Equal("TUTQUARK", globals.currentZone);
			Assert.Equal("TUT2", globals.lastZone);
			Assert.Equal("TUTQUARK", Saved().currentZone);
			Assert.Empty(Engine.errors);
		}

		// An exit waits for a conversation to end (as the tutorial's exit waits for Higgs' words); reached with full
		// health outside the tutorial and not back where the cat came from, it earns Higgs Mode.
		[Fact]
		public void AnExitWaitsForTheConversationAndFullHealthEarnsHiggsMode()
		{
			LevelTests.Enter("ZOO");
			GameObject exit = globals.exitArray[0];
			globals.inConversation = true;
			Reach(exit);
			Game.Frames(10);
			Assert.False(globals.levelOver);
			Assert.False(globals.canMove);
			globals.inConversation = false;
			Game.Frames(2);
			Assert.True(globals.levelOver);
			Assert.Equal(exit.GetComponent<ExitScript>().destination, globals.nextZone);
			Assert.True(Achievements.IsUnlocked(Achievements.EAchievement.HiggsMode));
		}

		// What the save on an exit carries on: from the promenade into an enclosure the quarks stay on the promenade;
		// back out, the enclosure's quarks add to them; from zone to zone of the tutorial nothing is carried.
		[Fact]
		public void TheExitSaveKeepsThePromenadesQuarksApartFromAnEnclosures()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			globals.currentZone = "ZOO";
			globals.nextZone = "GLU1";
			globals.quarkCount = new[] { 1, 2, 3, 4 };
			globals.player.saveOnExit(Vector2.zero);
			Assert.Equal(new[] { 1, 2, 3, 4 }, Saved().quarksProm);
			Assert.Equal(new int[4], Saved().quarks);
			Assert.Equal(new int[4], globals.quarkCount);

			globals.currentZone = "GLU1";
			globals.nextZone = "ZTG1";
			globals.quarkCount = new[] { 1, 0, 0, 1 };
			globals.player.saveOnExit(Vector2.zero);
			Assert.Equal(new[] { 2, 2, 3, 5 }, Saved().quarks);
			Assert.Equal(new[] { 2, 2, 3, 5 }, globals.quarkCount);

			globals.currentZone = "TUT2";
			globals.nextZone = "TUTQUARK";
			globals.player.saveOnExit(Vector2.zero);
			Assert.Equal(new int[4], Saved().quarks);
			Assert.Equal("TUT2", Saved().currentZone);
		}

		// Pausing freezes time until Continue; pausing again and W, Space does the same from the keyboard.
		[Fact]
		public void PauseFreezesTheGameUntilContinue()
		{
			LevelTests.Enter("TUT2");
			Pause();
			Assert.True(globals.paused);
			Assert.Equal(0f, Time.timeScale);
			Vector3 cat = GameObject.Find("Character").transform.position;
			Game.Frames(20);
			Assert.Equal(cat, GameObject.Find("Character").transform.position);
			Tap(KeyCode.Space);
			Game.Frames(2);
			Assert.False(globals.paused);
			Assert.Equal(1f, Time.timeScale);
		}

		// The arrow keys go through the unlocked combos on the pause screen, passing over a locked one.
		[Fact]
		public void PauseArrowsPickTheUnlockedCombos()
		{
			LevelTests.Enter("TUT2");
			for (int i = 1; i < 14; i++) globals.taskArray[globals.TASKUUU + i] = true;
			globals.taskArray[globals.TASKUUU] = false;
			Pause();
			QuarkComboTracker qct = Game.Find<QuarkComboTracker>("GUI");
			for (int i = 0; i < 13; i++) Tap(KeyCode.DownArrow);
			Assert.Equal("PAUSE_COMBO_BDT", qct.QUARK_TIPIMAGE.name);
			for (int i = 0; i < 13; i++) Tap(KeyCode.UpArrow);
			Assert.Equal("PAUSE_COMBO_DDD", qct.QUARK_TIPIMAGE.name);
			Tap(KeyCode.DownArrow);
			Assert.Equal("PAUSE_COMBO_TTT", qct.QUARK_TIPIMAGE.name);
		}

		[Fact]
		public void PauseResetPutsTheCatBackAtTheCheckpoint()
		{
			LevelTests.Enter("TUT2");
			GameObject checkpoint = globals.checkpointArray[0];
			Reach(checkpoint);
			Vector3 saved = Saved().position;
			GameObject character = GameObject.Find("Character");
			character.transform.position = saved + new Vector3(2000, 0, 0);
			globals.scHitPoints = 5;
			Pause();
			Tap(KeyCode.A);
			Tap(KeyCode.Space);
			Game.Until(() => globals.scHitPoints == 9, 300);
			Assert.Equal(saved.x, character.transform.position.x);
			Assert.False(globals.paused);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void PauseRestartStartsTheZoneAgain()
		{
			NewGameInTut2();
			GameObject character = GameObject.Find("Character");
			Vector3 start = character.transform.position;
			Reach(globals.checkpointArray[0]);
			Pause();
			Tap(KeyCode.S);
			Tap(KeyCode.Space);
			Game.Until(() => Application.loadedLevelName == "LQ_LOADING", 300);
			LoadGame();
			Assert.Equal("TUT2", globals.currentZone);
			Assert.Equal(start.x, GameObject.Find("Character").transform.position.x);
			Assert.False(globals.paused);
			Assert.Empty(Engine.errors);
		}

		// Back to the menu: the map goes back to the last checkpoint and is saved with the cat there; starting the
		// game again (after quitting too) continues in that zone at that checkpoint.
		[Fact]
		public void PauseMenuSavesAndTheGameContinuesThereAfterQuitting()
		{
			NewGameInTut2();
			GameObject checkpoint = globals.checkpointArray[0];
			Reach(checkpoint);
			Vector3 saved = Saved().position;
			GameObject.Find("Character").transform.position = saved + new Vector3(2000, 0, 0);
			Game.Frames(2);
			Pause();
			Tap(KeyCode.D);
			Tap(KeyCode.Space);
			Game.Until(() => Application.loadedLevelName == "LQ_MENU", 500);
			Assert.Equal("TUT2", Saved().currentZone);
			Assert.Equal(saved.x, Saved().position.x);
			Assert.Equal("TUT2", SavedMap(1).ZoneName);

			Game.Restart();
			Engine.LoadScene("LQ_MENU");
			Game.Frames(2);
			Assert.Equal("SAVEGAME", globals.lastZone);
			LoadGame();
			Assert.Equal("TUT2", globals.currentZone);
			Assert.Equal(saved.x, GameObject.Find("Character").transform.position.x);
			Assert.Equal(9, globals.scHitPoints);
			Assert.Empty(Engine.errors);
		}
	}
}
