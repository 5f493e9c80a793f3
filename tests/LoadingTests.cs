// New game and loading: LQ_LOADING, where GameCreationScript builds the thirty zones from their maps (or reads
// them back from the save) and LQLoading hands over to the zone, a cutscene or the rodeo.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LoadingTests
	{
		/// <summary>
		/// Order matches globals.mapStorageInfos and the MS file numbers, so index 3 is QPOND, 4 is
		/// ZTQ1 and 9 is GLU1; the tests below index by these positions.
		/// </summary>
		static readonly string[] zones = { "TUT1", "TUT2", "TUTQUARK", "QPOND", "ZTQ1", "ZOO", "ZTG1", "ZTG2", "ZTG3",
			"GLU1", "GLU2", "GLU3", "GLU4", "ZTL1", "ZTL2", "ZTL3", "LEP1", "LEP2", "LEP3", "LEP4",
			"ZTB1", "ZTB2", "ZTB3", "BOS1", "BOS2", "BOS3", "BOS4", "BOS5", "NUC1", "NUC2" };

		// The menu as a player meets it: two clicks skip the logos, then "Enter the Zoo".
		static void EnterTheZoo()
		{
			Engine.LoadScene("LQ_MENU");
			Game.Frames(4);
			Input.Click(640, 360);
			Game.Frames(5);
			Input.Click(640, 360);
			Game.Frames(10);
			Input.Click(1030, 200);
			// Waits up to 600 frames, the same bound LoadingHandsOver uses.
			Game.Until(() => Application.loadedLevelName == "LQ_LOADING", 600);
		}

		// Runs the loading until it hands over; the name of the scene it asked for.
		static string LoadingHandsOver()
		{
			// The loading may run over many frames before it leaves, so wait for the scene to
			// change rather than a fixed count.
			Game.Until(() => Application.loadedLevelName != "LQ_LOADING", 600);
			return Application.loadedLevelName;
		}

		// The menu's state for a new game, then LQ_LOADING as the menu loads it.
		static void NewGameLoading()
		{
			// Starting in LQ_MENU first sets up the globals the menu prepares; LQ_LOADING is then
			// loaded directly, without the clicks.
			Game.Start("LQ_MENU");
			Game.Frames(2);
			globals.loadNextScene = "LQ_SCENE";
			Engine.LoadScene("LQ_LOADING");
			Game.Frames(1);
		}

		/// <summary>
		/// One save file per zone index, MS0.xml to MS29.xml.
		/// </summary>
		static string MsFile(int i) { return Path.Combine(Game.dataPath, "MS" + i + ".xml"); }

		[Fact]
		public void ANewGameFromTheMenuWritesTheThirtyZonesAndOpensWithTheIntro()
		{
			Game.Fresh();
			EnterTheZoo();
			Assert.Equal("LQ_CUTSCENE", LoadingHandsOver());
			Assert.Equal("INTRO", globals.nextCutscene);
			// Compares in order: the zones must come out in the sequence of the zones array, not
			// merely as the same set.
			Assert.Equal(zones, globals.mapStorageInfos.Select(m => m.ZoneName));
			Assert.All(Enumerable.Range(0, 30), i => Assert.True(File.Exists(MsFile(i))));
			Assert.Equal("TUT1", globals.player.playerData.currentZone);
			Assert.True(globals.player.playerData.tasks[globals.TASKintroCutscene]);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void ASecondStartContinuesFromTheSavedZones()
		{
			Game.Fresh();
			EnterTheZoo();
			LoadingHandsOver();
			// Layouts taken from the first run; if the second start built new zones, the random
			// cells would almost surely differ.
			string[][] layouts = globals.mapStorageInfos.Select(m => m.mapNameLayout).ToArray();
			Game.Restart();
			EnterTheZoo();
			Assert.Equal("LQ_SCENE", LoadingHandsOver());
			Assert.Equal(layouts, globals.mapStorageInfos.Select(m => m.mapNameLayout));
			Assert.Equal("TUT1", globals.currentZone);
			Assert.Equal(0, globals.currentMapStorageInfoIndex);
			Assert.Empty(Engine.errors);
			// The tile map is only built once LQ_SCENE has run, two frames after the hand-over.
			Game.Frames(2);
			Assert.True(globals.tileMapCreated);
		}

		// Every zone, however its random cells fell, has what playing it needs.
		[Fact]
		public void EveryZoneHasAStartExitsBothWaysACheckpointAndItsCharacters()
		{
			var characters = new Dictionary<string, string[]> {
				{ "TUT1", new[] { "crowd", "guard", "tut1exit" } }, { "ZTQ1", new[] { "GellmannBoson" } },
				{ "ZOO", new[] { "FirstAntiquark", "Weinberg", "GellmannNucleus" } }, { "ZTG3", new[] { "Burton" } },
				{ "GLU4", new[] { "GluonEnd" } }, { "ZTL3", new[] { "Frank" } }, { "LEP3", new[] { "Thomson" } },
				{ "LEP4", new[] { "Tauon", "TauonEnd" } }, { "ZTB3", new[] { "Daldarex" } }, { "BOS3", new[] { "Higgs", "HiggsDoor" } },
				{ "BOS4", new[] { "HiggsFoot" } }, { "BOS5", new[] { "BosonEnd", "BosonEnd2", "HiggsHair" } },
				{ "NUC1", new[] { "HeadZoo" } }, { "NUC2", new[] { "Strangelet" } } };
			string[] charmZones = { "QPOND", "ZOO", "GLU3", "GLU4", "LEP1", "LEP2", "LEP3", "LEP4", "BOS1", "BOS2", "BOS3", "BOS4", "BOS5" };
			var foes = new Dictionary<char, globals.enemyTypes[]> {
				{ 'G', new[] { globals.enemyTypes.GLUON, globals.enemyTypes.GLUON_U, globals.enemyTypes.GLUON_D, globals.enemyTypes.GLUON_T, globals.enemyTypes.GLUON_B } },
				{ 'L', new[] { globals.enemyTypes.ELECTRON, globals.enemyTypes.MUON } },
				{ 'B', new[] { globals.enemyTypes.WOSON, globals.enemyTypes.ZOSON } } };
			NewGameLoading();
			// Zones take random cells, so the checks are repeated over eight fresh builds to catch
			// a bad draw.
			for (int run = 0; run < 8; run++)
			{
				// Clearing these before each load makes every run build the thirty zones again, as
				// for a new game.
				globals.loadedAllLevels = false;
				globals.lastZone = "NEW";
				Engine.LoadScene("LQ_LOADING");
				Game.Frames(1);
				Assert.Empty(Engine.errors);
				// One charm for each of the thirteen charmZones.
				Assert.Equal(13, globals.charmsInGame);
				foreach (MapStorageInfo m in globals.mapStorageInfos)
				{
					// Only the first exitCount entries are live; later slots may hold leftovers.
					string[] exits = m.exitDestinations.Take(m.exitCount).ToArray();
					// Each exit needs a spawn point to arrive at, hence spawnCount >= exitCount.
					Assert.True(m.exitCount > 0 && m.spawnCount >= m.exitCount && m.checkpointCount > 0 && m.totalNumberOfQuarks > 0, m.ZoneName);
					Assert.True(m.realMapLayout.All(t => t != null), m.ZoneName + " " + string.Join(",", m.mapNameLayout));
					// NUC3 is not one of the thirty zones, so Single would throw on it.
					foreach (string to in exits.Where(z => z != "NUC3"))
					{
						MapStorageInfo there = globals.mapStorageInfos.Single(o => o.ZoneName == to);
						// the tutorial runs one way; the last zone of an enclosure comes back by the enclosure's door
						string back = new[] { "GLU4", "LEP4", "BOS5" }.Contains(m.ZoneName) && to[0] == 'Z' ? m.ZoneName.Substring(0, 3) + "1" : m.ZoneName;
						// Zones starting with T (TUT1, TUT2, TUTQUARK) are exempt.
						Assert.True(there.exitDestinations.Contains(back) || m.ZoneName.StartsWith("T"), m.ZoneName + " -> " + to);
					}
					Assert.Equal(characters.GetValueOrDefault(m.ZoneName, new string[0]), m.NPCName.Take(m.NPCCount));
					Assert.Equal(charmZones.Contains(m.ZoneName) ? "charm" : null, m.taskName);
					// Keyed by the zone's first letter, so only GLU, LEP and BOS zones are
					// checked, and chase zones are skipped.
					if (foes.ContainsKey(m.ZoneName[0]) && m.chase == null)
						Assert.True(m.eType.Take(m.totalNumberOfEnemies).Any(e => foes[m.ZoneName[0]].Contains(e)), m.ZoneName);
				}
			}
			Assert.Contains(globals.mapStorageInfos.Single(m => m.ZoneName == "NUC1").eType, e => e == globals.enemyTypes.AUQ);
			Assert.Contains(globals.mapStorageInfos.Single(m => m.ZoneName == "NUC2").exitDestinations, d => d == "NUC3");
		}

		// A debug jump makes a new game that starts further on, with the tasks of the zones before it done and saved.
		[Fact]
		public void ADebugJumpFromTheMenuSetsTheTasksOfTheZonesBefore()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			// as the menu's debug button "LEP1" sets them
			globals.generateNewLevels = true;
			globals.debugJumpLastLevel = "ZTL3";
			globals.debugJumpToLevel = "LEP1";
			globals.loadNextScene = "LQ_SCENE";
			Engine.LoadScene("LQ_LOADING");
			Assert.Equal("LQ_SCENE", LoadingHandsOver());
			Assert.Equal("LEP1", globals.currentZone);
			Assert.Equal("ZTL3", globals.lastZone);
			Assert.Null(globals.debugJumpToLevel);
			// The jump counts the charms of the zones before LEP1 as delivered, but not LEP1's
			// own.
			Assert.Equal(3, globals.player.playerData.charmsDelivered);
			Assert.False(globals.taskArray[globals.TASKcharmLEP1]);
			// The restart proves the earlier tasks were written to the save, not just held in
			// memory.
			Game.Restart();
			Engine.LoadScene("LQ_MENU");
			Game.Frames(2);
			Assert.True(new[] { globals.TASKfinishedTutorial, globals.TASKspokenToGuard, globals.TASKspokenToFrank, globals.TASKcharmGLUany }
				.All(t => globals.taskArray[t]));
		}

		// Retrying a zone rebuilds it from its maps: what was broken or beaten comes back, in memory and in its MS file.
		[Fact]
		public void ARetryRebuildsTheZoneFromItsMaps()
		{
			NewGameLoading();
			int glu1 = 9;
			MapStorageInfo built = globals.mapStorageInfos[glu1];
			string[] tiles = built.realMapLayout.ToArray();
			int enemies = built.totalNumberOfEnemies;
			// Wreck the in-memory zone so that only a rebuild from its maps can bring back the
			// original values.
			built.totalNumberOfEnemies = 0;
			built.realMapLayout = tiles.Select(t => "0").ToArray();
			globals.retryLevel = true;
			globals.currentMapStorageInfoIndex = glu1;
			Engine.LoadScene("LQ_LOADING");
			Game.Frames(1);
			Assert.Equal(enemies, globals.mapStorageInfos[glu1].totalNumberOfEnemies);
			Assert.Equal(tiles, globals.mapStorageInfos[glu1].realMapLayout);
			// The retry must also rewrite the zone's MS file, not only the copy in memory.
			MapStorageInfo saved = (MapStorageInfo)SaveFunctions.DeserializeObject<MapStorageInfo>(File.ReadAllText(MsFile(glu1)));
			Assert.Equal(enemies, saved.totalNumberOfEnemies);
			Assert.Equal(tiles, saved.realMapLayout);
		}

		// A first start that only opened the menu saved a player with no zone yet: the next start begins a new game.
		[Fact]
		public void ASaveWithNoZoneYetStartsANewGame()
		{
			Game.Start("LQ_MENU");
			// Sixty frames give the menu time to save a player before the restart.
			Game.Frames(60);
			Game.Restart();
			EnterTheZoo();
			Assert.Equal("LQ_CUTSCENE", LoadingHandsOver());
			Assert.Equal("INTRO", globals.nextCutscene);
			Assert.Equal("TUT1", globals.nextZone);
			Assert.Empty(Engine.errors);
		}

		// Between zones the loading shows a tip; with every combo unlocked the tip may be any combo's, never past the list.
		[Fact]
		public void TheTipBetweenZonesStaysInItsList()
		{
			NewGameLoading();
			// Relies on the combo tasks from TASKUUU to TASKBDT being contiguous; they match the
			// fourteen combos below.
			for (int i = globals.TASKUUU; i <= globals.TASKBDT; i++)
				globals.taskArray[i] = true;
			HashSet<string> shown = new HashSet<string>();
			// The tip is picked at random, so thirty loads are needed to see more than two
			// different tips.
			for (int run = 0; run < 30; run++)
			{
				globals.lastZone = globals.currentZone = "ZTG1";
				globals.nextZone = "ZTG2";
				Engine.LoadScene("LQ_LOADING");
				Game.Frames(3);
				Assert.Equal("ZTG2", globals.currentZone);
				// midText is private, so it is read through QuarkTests.Private.
				shown.Add((string)QuarkTests.Private(GameObject.FindObjectOfType<LQLoading>(), "midText"));
			}
			string[] combos = { "UUU", "DDD", "TTT", "BBB", "DDU", "TTU", "BBU", "DDT", "BBD", "BBT", "DTU", "BDU", "BTU", "BDT" };
			Assert.True(combos.Count(c => shown.Contains(Localization.Translate("tip_" + c))) > 2);
			Assert.Empty(Engine.errors);
		}

		// The cutscene the tasks call for comes first; the nucleus's last zone is the rodeo.
		[Fact]
		public void TheLoadingPicksTheCutsceneTheTasksCallFor()
		{
			NewGameLoading();
			// The intro is done, so it cannot be the cutscene picked here.
			globals.taskArray[globals.TASKintroCutscene] = true;
			string Going(string from, string to)
			{
				globals.lastZone = globals.currentZone = from;
				globals.nextZone = to;
				Engine.LoadScene("LQ_LOADING");
				return LoadingHandsOver();
			}
			Assert.Equal("LQ_SCENE", Going("ZTG2", "ZTG3"));
			globals.taskArray[globals.TASKcharmGLUany] = true;
			// The same trip that went straight to the scene now plays ANTI2, once TASKcharmGLUany
			// is set.
			Assert.Equal("LQ_CUTSCENE", Going("ZTG2", "ZTG3"));
			Assert.Equal("ANTI2", globals.nextCutscene);
			// The cutscene is recorded as seen, so it is not picked again.
			Assert.True(globals.player.playerData.tasks[globals.TASKanti2Cutscene]);
			Assert.Equal("LQ_CUTSCENE", Going("NUC2", "NUC3"));
			Assert.Equal("BOSONRODEO", globals.nextCutscene);
			// The second NUC2 to NUC3 trip skips the seen BOSONRODEO cutscene and goes to the
			// rodeo.
			Assert.Equal("LQ_RODEO", Going("NUC2", "NUC3"));
		}

		// A zone file gone from the save reads back as a missing zone; the others still carry the game on.
		[Fact]
		public void AMissingZoneFileDoesNotStopTheContinue()
		{
			Game.Fresh();
			EnterTheZoo();
			LoadingHandsOver();
			File.Delete(MsFile(3));
			Game.Restart();
			EnterTheZoo();
			Assert.Equal("LQ_SCENE", LoadingHandsOver());
			// The missing slot stays null rather than closing up, so index 4 is still ZTQ1.
			Assert.Null(globals.mapStorageInfos[3]);
			Assert.Equal("ZTQ1", globals.mapStorageInfos[4].ZoneName);
			Assert.Empty(Engine.errors);
		}
	}
}
