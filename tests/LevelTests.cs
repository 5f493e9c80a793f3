// The level builder: LQ_SCENE's "Level" builds the current zone from its map storage info.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		// A new game at the menu, the zone's map storage info made by the game's own map creation (changed by the
		// test where it says so), then LQ_SCENE.
		internal static MapStorageInfo Enter(string zone, bool newGame = true, System.Action<MapStorageInfo> change = null)
		{
			if (newGame)
			{
				Game.Start("LQ_MENU");
				Game.Frames(2);
			}
			GameCreationScript creation = new GameObject("Creation").AddComponent<GameCreationScript>();
			// No tasks and no map changes carry over from the menu's new game; the change callback
			// runs after this, so a task it sets stands, as in WalkLeftAtTheGap.
			globals.taskArray = new bool[globals.TASKfinishedGame];
			globals.mCache = new MapCache();
			MapStorageInfo info = creation.CreateMapStorageInfo(zone);
			change?.Invoke(info);
			// The zone's info is the only one, at index 0.
			globals.mapStorageInfos = new MapStorageInfo[] { info };
			globals.currentMapStorageInfoIndex = 0;
			globals.lastZone = "NEW";
			globals.currentZone = zone;
			globals.tileMapCreated = false;
			globals.resetLQLevelValues();
			Engine.LoadScene("LQ_SCENE");
			Game.Frames(3);
			return info;
		}

		static void AssertBuiltAsMapped(MapStorageInfo info)
		{
			Assert.True(globals.tileMapCreated);
			TileMap map = Game.Find<TileCreationScript>("Level").map;
			// "0" and null make no tile; every other entry makes one.
			Assert.Equal(info.realMapLayout.Count(t => t != null && t != "0"), map.tileArray.Cast<GameObject>().Count(t => t != null));
			int width = info.cellsAcross * globals.cellWidth;
			for (int i = 0; i < info.realMapLayout.Length; i++)
			{
				// Row-major: entry i is column i % width, row i / width.
				GameObject tile = map.tileArray[i % width, i / width];
				if (tile == null) continue;
				int value = int.Parse(info.realMapLayout[i]);
				// Tiles are 64 px apart and rows go down: with a width of 100, entry 205 sits at
				// (320, -128).
				Assert.Equal(new Vector2(i % width * 64, -(i / width) * 64), (Vector2)tile.transform.position);
				if (value == map.UNBREAKABLE) Assert.Equal("unBreakableTile", tile.tag);
				else if (value == map.WATER) Assert.NotNull(tile.GetComponent<IndividualWaterTile>());
				else Assert.Equal(value, tile.GetComponent<IndividualTile>().type);
			}
			IEnumerable<int> mapQuarks = Enumerable.Range(0, info.totalNumberOfQuarks).Where(i => info.qType[i] != globals.quarkTypes.DEAD);
			// Quarks marked DEAD aren't built; quarks whose index is not below the map's total are
			// left out.
			Assert.Equal(mapQuarks, globals.quarksArray.Take(globals.totalNumberOfQuarks).Select(q => q.GetComponent<QuarkActions>().mapStorageIndex).Where(i => i < info.totalNumberOfQuarks));
			Assert.Equal(info.totalNumberOfEnemies, globals.totalNumberOfEnemies);
			Assert.Equal(info.exitDestinations.Take(info.exitCount), globals.exitArray.Take(info.exitCount).Select(e => e.GetComponent<ExitScript>().destination));
			Assert.All(globals.checkpointArray.Take(info.checkpointCount), c => Assert.NotNull(c.GetComponent<CheckpointScript>()));
			Assert.Empty(Engine.errors);
		}

		// Enter at the menu, as the player does, and wait for the next scene.
		static void EnterAtTheMenu()
		{
			Game.Until(() =>
			{
				// Pressed on every 20th frame and released between, so each press is a new
				// key-down.
				if (Time.frameCount % 20 == 0) Input.PressKey(KeyCode.Return); else Input.ReleaseKey(KeyCode.Return);
				return Application.loadedLevelName != "LQ_MENU";
			}, 1500);
		}

		// A new game shows the intro first; started again, the game goes on into the tutorial zone, built as its map says.
		[Fact]
		public void TheGameGoesOnIntoTheTutorialZone()
		{
			Game.Start("LQ_MENU");
			EnterAtTheMenu();
			// The first time, the menu leads to the intro; after a restart with the same save it
			// goes on into TUT1.
			Game.Until(() => Application.loadedLevelName == "LQ_CUTSCENE");
			Game.Restart();
			Engine.LoadScene("LQ_MENU");
			EnterAtTheMenu();
			Game.Until(() => globals.tileMapCreated);
			Assert.Equal("LQ_SCENE", Application.loadedLevelName);
			Assert.Equal("TUT1", globals.currentZone);
			AssertBuiltAsMapped(globals.mapStorageInfos[globals.currentMapStorageInfoIndex]);
		}

		[Fact]
		public void BuildsTheTutorialZoneFromItsSetMap()
		{
			MapStorageInfo info = Enter("TUT1");
			AssertBuiltAsMapped(info);
			// Map y runs down, world y up.
			Vector3 start = new Vector3(info.sCatStartPositions[0].x, -info.sCatStartPositions[0].y, 0);
			Assert.Equal(start, globals.player.playerData.levelStartPosition);
			Assert.Equal(start.x, GameObject.Find("Character").transform.position.x);
			// The camera sits half a screen width left of the cat.
			Assert.Equal(start.x - globals.OverrideScreenWidth / 2f, GameObject.Find("Camera").transform.position.x);
			Assert.Equal("TUT1", globals.player.playerData.currentZone);
		}

		[Fact]
		public void TheCloudHoldsTheQuarksCarriedIn()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			globals.quarkCount[globals.UpQ] = 3;
			globals.quarkCount[globals.TopQ] = 1;
			// No new game here, so the counts set just above are carried in.
			Enter("TUT1", false);
			CloudObjectScript cloud = Game.Find<CloudObjectScript>("CloudObject");
			// Cloud slots are in the order bottom, down, top, up.
			Assert.Equal(new[] { 0, 0, 1, 3 }, cloud.numberOfQuarksInCloud);
		}

		// The tutorial's side exits open once the game was played before.
		[Fact]
		public void TaskDetailsOpenTheTutorialSideExits()
		{
			Enter("TUT1");
			GameObject[] exits = globals.exitArray.Where(e => e != null).ToArray();
			bool Open(string destination) => exits.Single(e => e.GetComponent<ExitScript>().destination == destination).activeSelf;
			Assert.False(Open("QPOND"));
			Assert.False(Open("TUTQUARK"));
			globals.taskArray[globals.TASKplayedOnceBefore] = true;
			// Task changes show only once updateTaskDetails runs.
			Game.Find<TileCreationScript>("Level").updateTaskDetails();
			Assert.True(Open("QPOND"));
			Assert.True(Open("TUTQUARK"));
		}

		// At the gluon cage: Burton opens the cage and the way to the castle; once a gluon charm is found he is gone.
		[Fact]
		public void TaskDetailsOpenTheGluonCageAndSendBurtonAway()
		{
			Enter("ZTG3");
			TileCreationScript level = Game.Find<TileCreationScript>("Level");
			GameObject castle = globals.exitArray.First(e => e != null && e.GetComponent<ExitScript>().destination == "GLU1");
			Assert.NotNull(GameObject.Find("NPC_Burton(Clone)"));
			Assert.False(castle.activeSelf);
			globals.taskArray[globals.TASKspokenToBurton] = true;
			level.updateTaskDetails();
			Assert.True(castle.activeSelf);
			Assert.Equal(new Vector3(-10f, 10f, -2f), GameObject.Find("GATE_CageDoor").transform.localPosition);
			// Once a gluon charm is found, Burton is gone and the castle exit is shut again.
			globals.taskArray[globals.TASKcharmGLUany] = true;
			level.updateTaskDetails();
			Assert.Null(GameObject.Find("NPC_Burton(Clone)"));
			Assert.False(castle.activeSelf);
		}

		[Fact]
		public void TaskDetailsCountTheCharms()
		{
			Enter("TUT1");
			TileCreationScript level = Game.Find<TileCreationScript>("Level");
			globals.player.playerData.charmsEnough = 3;
			globals.player.playerData.charmsInGame = 5;
			globals.taskArray[globals.TASKcharmEnough] = false;
			globals.taskArray[globals.TASKcharmAll] = false;
			globals.player.playerData.charmsCollected = 2;
			// With charmsEnough 3 of charmsInGame 5: 2 sets neither task, 3 sets the first, and 5
			// sets both; the task is also copied into the player data.
			level.updateTaskDetails();
			Assert.False(globals.taskArray[globals.TASKcharmEnough]);
			globals.player.playerData.charmsCollected = 3;
			level.updateTaskDetails();
			Assert.True(globals.taskArray[globals.TASKcharmEnough]);
			Assert.False(globals.taskArray[globals.TASKcharmAll]);
			globals.player.playerData.charmsCollected = 5;
			level.updateTaskDetails();
			Assert.True(globals.taskArray[globals.TASKcharmAll]);
			Assert.True(globals.player.playerData.tasks[globals.TASKcharmAll]);
		}

		[Fact]
		public void BuildsASemiRandomZoneFromItsCells()
		{
			MapStorageInfo info = Enter("ZTG1");
			Assert.Contains(info.mapNameLayout, cell => cell != null && cell.Contains("/RANDOM/"));
			AssertBuiltAsMapped(info);
		}

		// The parser writes ABQ for a bottom antiquark: it stands as one, like the other three kinds.
		[Fact]
		public void AntiquarksStandAsTheKindTheMapGives()
		{
			MapStorageInfo info = Enter("NUC1");
			// Antiquark kinds come from AUQ on in the enum; lower-cased, their names are what
			// AntiquarkScript holds as enemyType.
			string[] kinds = info.eType.Take(info.totalNumberOfEnemies).Where(t => t >= globals.enemyTypes.AUQ).Select(t => t.ToString().ToLower()).ToArray();
			Assert.Contains("abq", kinds);
			Assert.Equal(kinds, globals.aqArray.Take(globals.totalNumberOfAQs).Select(a => a.GetComponent<AntiquarkScript>().enemyType));
			Assert.All(globals.aqArray.Take(globals.totalNumberOfAQs), a => Assert.Same(a, globals.enemiesArray[a.GetComponent<AntiquarkScript>().myEnemyIndex]));
		}

		// A Z boson knows its place among the enemies, which the map cache records when it is caught.
		[Fact]
		public void ZBosonsKnowTheirEnemyIndex()
		{
			Enter("BOS2");
			Assert.NotEqual(0, globals.totalNumberOfZosons);
			Assert.All(globals.zosonArray.Take(globals.totalNumberOfZosons), z => Assert.Same(z, globals.enemiesArray[z.GetComponent<ZosonScript>().myEnemyIndex]));
		}

		// The zoo's left part is reached only through a gap in a wall (x 3616-3680, above the landing at y -928), where
		// TileMap puts the boson blockage until the gluon charm: walking left there the cat is stopped by it, with the
		// charm it walks on through. The wall above the blockage is as wide as it, so the cat can't climb over.
		[Fact]
		public void TheBosonBlockageClosesTheZoosLeftPartUntilTheGluonCharm()
		{
			Transform cat = WalkLeftAtTheGap(false);
			// Only the blockage centred at x 3800 is taken; any other in the zone is left out.
			Bounds blockage = Object.FindObjectsOfType<BoxCollider>().Single(b => b.name == "BosonBlockage(Clone)" && b.bounds.center.x == 3800).bounds;
			// Stopped on its right side, within 40 px.
			Assert.InRange(cat.position.x - blockage.max.x, 0, 40);
			Assert.InRange(cat.position.y, blockage.min.y, blockage.max.y);
			// jumping at it, the cat climbs its side but never gets over it, nor out of the camera's view
			Transform camera = GameObject.Find("Camera").transform;
			Input.SetAxis("Horizontal", -1);
			for (int frame = 0; frame < 300; frame++)
			{
				// Jump is held for 18 frames out of every 24.
				if (frame % 24 == 0) Input.PressButton("Jump");
				if (frame % 24 == 18) Input.ReleaseButton("Jump");
				Game.Frames(1);
				// Never left of the blockage's right side or of the camera, and never more than
				// 1280 px right of the camera.
				Assert.InRange(cat.position.x, Mathf.Max(blockage.max.x, camera.position.x), camera.position.x + 1280);
			}
			Input.SetAxis("Horizontal", 0);
			// It did climb: it ends above the blockage's top.
			Assert.True(cat.position.y > blockage.max.y);
			Assert.True(WalkLeftAtTheGap(true).position.x < 3400);
		}

		// The cat put on the landing right of the gap, then left held for 80 frames: it stays on the landing's height.
		static Transform WalkLeftAtTheGap(bool charm)
		{
			Enter("ZOO", true, info => globals.taskArray[globals.TASKcharmGLUany] = charm);
			Transform cat = GameObject.Find("Character").transform;
			// On the landing right of the gap.
			cat.position = new Vector3(4010, -928, 0);
			Input.SetAxis("Horizontal", -1);
			Game.Frames(80);
			Input.SetAxis("Horizontal", 0);
			Assert.Equal(-928f, cat.position.y);
			return cat;
		}

		// The zone's borders (floor, roof and the side walls turned a quarter) close the map in on every side.
		[Fact]
		public void BordersCloseTheZoneIn()
		{
			Enter("TUT1");
			Bounds[] borders = Object.FindObjectsOfType<BoxCollider>().Where(c => c.gameObject.CompareTag("Floor")).Select(c => c.bounds).ToArray();
			// The edges lie 32 px beyond the outer tile centres: with tileSize 64 and mapWidth
			// 100, the right edge is at 6368.
			float left = -32f, right = globals.mapWidth * globals.tileSize - 32f, top = 32f, bottom = -(globals.mapHeight * globals.tileSize - 32f);
			// Exactly one border on each side.
			Assert.Equal(4, borders.Length);
			Assert.Contains(borders, b => b.max.x == left && b.max.y >= top && b.min.y <= bottom);
			Assert.Contains(borders, b => b.min.x == right && b.max.y >= top && b.min.y <= bottom);
			Assert.Contains(borders, b => b.min.y >= top && b.min.x <= left && b.max.x >= right);
			Assert.Contains(borders, b => b.max.y <= bottom && b.min.x <= left && b.max.x >= right);
		}
	}
}
