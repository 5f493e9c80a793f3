// The level builder: LQ_SCENE's "Level" builds the current zone from its map storage info.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		// A new game at the menu, the zone's map storage info made by the game's own map creation, then LQ_SCENE.
		internal static MapStorageInfo Enter(string zone, bool newGame = true)
		{
			if (newGame)
			{
				Game.Start("LQ_MENU");
				Game.Frames(2);
			}
			GameCreationScript creation = new GameObject("Creation").AddComponent<GameCreationScript>();
			globals.taskArray = new bool[globals.TASKfinishedGame];
			globals.mCache = new MapCache();
			MapStorageInfo info = creation.CreateMapStorageInfo(zone);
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
			Assert.Equal(info.realMapLayout.Count(t => t != "0"), map.tileArray.Cast<GameObject>().Count(t => t != null));
			Assert.Equal(info.qType.Take(info.totalNumberOfQuarks).Count(q => q != globals.quarkTypes.DEAD), globals.quarksArray.Take(globals.totalNumberOfQuarks).Count(q => q != null));
			Assert.Equal(info.totalNumberOfEnemies, globals.totalNumberOfEnemies);
			Assert.Equal(info.exitDestinations.Take(info.exitCount), globals.exitArray.Take(info.exitCount).Select(e => e.GetComponent<ExitScript>().destination));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void BuildsTheTutorialZoneFromItsSetMap()
		{
			MapStorageInfo info = Enter("TUT1");
			AssertBuiltAsMapped(info);
			Vector3 start = new Vector3(info.sCatStartPositions[0].x, -info.sCatStartPositions[0].y, 0);
			Assert.Equal(start, globals.player.playerData.levelStartPosition);
			Assert.Equal(start.x, GameObject.Find("Character").transform.position.x);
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
			Enter("TUT1", false);
			CloudObjectScript cloud = Game.Find<CloudObjectScript>("CloudObject");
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
			Game.Find<TileCreationScript>("Level").updateTaskDetails();
			Assert.True(Open("QPOND"));
			Assert.True(Open("TUTQUARK"));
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

		// The zone's borders (floor, roof and the side walls turned a quarter) close the map in on every side.
		[Fact]
		public void BordersCloseTheZoneIn()
		{
			Enter("TUT1");
			Bounds[] borders = Object.FindObjectsOfType<BoxCollider>().Where(c => c.gameObject.CompareTag("Floor")).Select(c => c.bounds).ToArray();
			float left = -32f, right = globals.mapWidth * globals.tileSize - 32f, top = 32f, bottom = -(globals.mapHeight * globals.tileSize - 32f);
			Assert.Equal(4, borders.Length);
			Assert.Contains(borders, b => b.max.x == left && b.max.y >= top && b.min.y <= bottom);
			Assert.Contains(borders, b => b.min.x == right && b.max.y >= top && b.min.y <= bottom);
			Assert.Contains(borders, b => b.min.y >= top && b.min.x <= left && b.max.x >= right);
			Assert.Contains(borders, b => b.max.y <= bottom && b.min.x <= left && b.max.x >= right);
		}
	}
}
