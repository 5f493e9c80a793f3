// The level builder: LQ_SCENE's "Level" builds the current zone from its map storage info.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LevelTests
	{
		// A new game at the menu, the zone's map storage info made by the game's own map creation, then LQ_SCENE.
		static MapStorageInfo Enter(string zone)
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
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
			Assert.Equal(start.x, GameObject.Find("Character").transform.position.x);
		}
	}
}
