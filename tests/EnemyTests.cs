// Enemies in a built zone: the electron, muon, gluon, W and Z bosons, antiquarks and the super gluon, what they do
// to the cat and its cloud, how they die and how a net carries them off; achievements through the Steam stand-in.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class EnemyTests
	{
		// A new game at the menu, then LQ_SCENE building the zone with the given enemies (instead of the map's own)
		// placed on the cat's start row at the given distances to its right, in pixels.
		static void Enter(string zone, params (globals.enemyTypes type, float dx)[] enemies) { Enter(zone, -1, enemies); }

		// The same, with a breakable tile on the cat's start row the given number of tiles to its right; returns that tile.
		static Vector2 Enter(string zone, int brick, params (globals.enemyTypes type, float dx)[] enemies)
		{
			// Stays (0, 0) when no brick is asked for.
			Vector2 at = Vector2.zero;
			LevelTests.Enter(zone, true, info =>
			{
				if (brick >= 0)
				{
					// Tile column and row of the cat's start, truncated; with 64-px tiles, a start
					// at (1000, 640) and a brick of 4 give (19, 10).
					at = new Vector2((int)(info.sCatStartPositions[0].x / globals.tileSize) + brick, (int)(info.sCatStartPositions[0].y / globals.tileSize));
					// The layout is row-major, cellsAcross * cellWidth tiles to a row, as
					// AssertBuiltAsMapped reads it; "1" gives the breakable tile the brick test
					// asserts.
					info.realMapLayout[(int)at.x + (int)at.y * info.cellsAcross * globals.cellWidth] = "1";
				}
				// The map's own enemies are dropped; the tests take the first given of a kind from
				// index 0 of that kind's array.
				info.totalNumberOfEnemies = 0;
				foreach ((globals.enemyTypes type, float dx) in enemies)
				{
					info.eType[info.totalNumberOfEnemies] = type;
					// On the cat's start row; a negative dx puts the enemy to the cat's left.
					info.eVect[info.totalNumberOfEnemies] = new Vector2(info.sCatStartPositions[0].x + dx, info.sCatStartPositions[0].y);
					info.totalNumberOfEnemies++;
				}
			});
			Game.Frames(57);
			// the camera has come to the cat: the game starts
			globals.foundCatAtStart = true;
			Game.Frames(60);
			return at;
		}

		static GameObject Cat { get { return GameObject.Find("Character"); } }

		// Quarks picked up into the cloud, n of each colour.
		static void FillCloud(int n)
		{
			QuarkCommander qc = Cat.GetComponentInChildren<QuarkCommander>();
			// Four colours, so n of each makes 4n: FillCloud(3) gives the 12 from which a gluon's
			// theft leaves 11.
			for (int q = 0; q < 4; q++)
				for (int i = 0; i < n; i++) qc.addQuarkToCloud(q, Cat.transform.position);
		}

		static int CloudQuarks { get { return globals.quarkCount.Sum(); } }

		// The cat's attack, a missile or a trap lands on the enemy (they all call EnemyScript.wasHit).
		static void Hit(GameObject enemy, int power) { enemy.GetComponent<EnemyScript>().wasHit(power); }

		// The net (QuarkCommander.collectEnemy) catches the enemy.
		static void Net(GameObject enemy) { enemy.GetComponent<EnemyScript>().caughtInNet(); }

		static void NoEnemyErrors()
		{
			string[] scripts = { "EnemyScript", "ElectronScript", "MuonScript", "GluonScript", "WosonScript", "ZosonScript", "AntiquarkScript", "SuperGluonScript", "Achievements" };
			// Errors from other scripts in the zone don't fail these tests; only those passing
			// through the enemy scripts or Achievements do.
			Assert.DoesNotContain(Engine.errors, e => scripts.Any(s => e.StackTrace.Contains(s + ".")));
		}

		[Fact]
		public void EachEnemyTakesItsTypeFromTheScriptBesideIt()
		{
			Enter("NUC1", (globals.enemyTypes.ELECTRON, 300), (globals.enemyTypes.GLUON, 400), (globals.enemyTypes.WOSON, 500), (globals.enemyTypes.ATQ, 600));
			Game.Frames(2);
			EnemyScript[] es = globals.enemiesArray.Take(4).Select(e => e.GetComponent<EnemyScript>()).ToArray();
			Assert.Equal(new[] { globals.enemyTypes.ELECTRON, globals.enemyTypes.GLUON, globals.enemyTypes.WOSON, globals.enemyTypes.ATQ }, es.Select(e => e.enemyType));
			// The antiquark is the one kind here the net can't take.
			Assert.Equal(new[] { true, true, true, false }, es.Select(e => e.isCatchable));
			Assert.True(es[3].isAnAntiquark);
			Assert.Equal(new[] { 0, 1, 2, -1 }, es.Select(e => e.myEnemyIndex));
			Assert.Equal(new[] { 0, 0, 0, -1 }, es.Select(e => e.getCreatureIndex()));
			NoEnemyErrors();
		}

		[Fact]
		public void AGluonUnderTheCloudTakesAQuarkAndGivesItBackWhenHit()
		{
			Enter("NUC1", (globals.enemyTypes.GLUON, -132));
			FillCloud(3);
			GluonScript gluon = globals.gluonArray[0].GetComponent<GluonScript>();
			Game.Until(() => gluon.gotQuark, 600);
			// Twelve put in, one taken.
			Assert.Equal(11, CloudQuarks);
			int quarks = globals.totalNumberOfQuarks;
			Hit(gluon.gameObject, 2);
			Game.Until(() => gluon.isDead, 300);
			Assert.True(gluon.GetComponent<EnemyScript>().checkIfDead());
			// The quark given back is loose in the zone, so the zone's count rises by one.
			Assert.Equal(quarks + 1, globals.totalNumberOfQuarks);
			NoEnemyErrors();
		}

		[Fact]
		public void TheNetCarriesOffADeadGluonAndHoldsALiveOne()
		{
			Enter("NUC1", (globals.enemyTypes.GLUON, 300), (globals.enemyTypes.GLUON, 600));
			GameObject dead = globals.gluonArray[0], live = globals.gluonArray[1];
			Hit(dead, 2);
			Game.Until(() => dead.GetComponent<GluonScript>().isDead, 300);
			Net(dead);
			Net(live);
			Game.Frames(3);
			// A destroyed object compares false, and its slot in gluonArray is cleared.
			Assert.False(dead);
			Assert.Null(globals.gluonArray[0]);
			Assert.Equal(1, globals.totalNumberOfGluons);
			Assert.Equal(1, globals.player.playerData.STATgluonsCollected);
			// The one map change is the gluon carried off, so the zone remembers it by its index
			// 0.
			MapChange change = Assert.Single(globals.mCache.cache);
			Assert.Equal(globals.enemyTypes.GLUON, change.enemyType);
			Assert.Equal(0, change.enemyIndex);
			// The live one stays, caught and hidden at alpha 0, and the gluon task waits while it
			// remains.
			Assert.True(live);
			Assert.True(live.GetComponent<EnemyScript>().checkIfCaught());
			Assert.Equal(0f, live.GetComponent<tk2dAnimatedSprite>().color.a);
			Assert.False(globals.taskArray[globals.TASKclearedAllGluons]);
			NoEnemyErrors();
		}

		[Fact]
		public void CarryingOffTheLastRogueSavesTheTasksAndUnlocksAchievements()
		{
			Enter("NUC1", (globals.enemyTypes.GLUON, 300));
			// This makes the gluon the last one loose, so carrying it off finishes both tasks.
			globals.gluonsLoose = 1;
			GameObject gluon = globals.gluonArray[0];
			Hit(gluon, 2);
			Game.Until(() => gluon.GetComponent<GluonScript>().isDead, 300);
			Net(gluon);
			Game.Frames(3);
			Assert.Equal(0, globals.totalNumberOfGluons);
			Assert.True(globals.taskArray[globals.TASKclearedAllGluons]);
			Assert.True(globals.taskArray[globals.TASKclearedAllRogues]);
			// Read straight from PlayerPrefs: the save was written at once, without a restart.
			CatData saved = (CatData)SaveFunctions.DeserializeObject<CatData>(PlayerPrefs.GetString("catInfo"));
			Assert.True(saved.tasks[globals.TASKclearedAllRogues]);
			Assert.True(Achievements.IsUnlocked(Achievements.EAchievement.GluonAbuse));
			Assert.True(Achievements.IsUnlocked(Achievements.EAchievement.AbsoluteZero));
			Assert.False(Achievements.IsUnlocked(Achievements.EAchievement.StickySituation));
			NoEnemyErrors();
		}

		// A running cat is no sneak: the electron shoots out at a quark of its cloud level with it, or at the cat.
		[Fact]
		public void AnElectronShootsAtTheRunningCatsCloud()
		{
			Enter("NUC1", (globals.enemyTypes.ELECTRON, 300));
			FillCloud(2);
			ElectronScript electron = globals.electronArray[0].GetComponent<ElectronScript>();
			Input.SetAxis("Horizontal", 1);
			// Running wakes it; the axis is let go as soon as it leaves its sleep state.
			Game.Until(() => electron.currentState != electron.stateASLEEP, 100);
			Input.SetAxis("Horizontal", 0);
			// There are eight quarks after FillCloud(2), and the cat starts at 9 hit points, so
			// either drop means a shot landed.
			Game.Until(() => CloudQuarks < 8 || globals.scHitPoints < 9, 900);
			NoEnemyErrors();
		}

		// The combos the player makes (QuarkComboTracker hands them to QuarkCommander.executeCombo): a missile
		// (down, down, up) fired to the right, then a net (bottom, top, up) for the dead electron.
		[Fact]
		public void AMissileKillsAnElectronAndTheNetCarriesItOff()
		{
			Enter("NUC1", (globals.enemyTypes.ELECTRON, 200));
			GameObject electron = globals.electronArray[0];
			QuarkCommander qc = Cat.GetComponentInChildren<QuarkCommander>();
			// Held right while the combo runs, so the missile goes right.
			Input.SetAxis("Horizontal", 1);
			qc.executeCombo("DDU");
			Game.Frames(1);
			Input.SetAxis("Horizontal", 0);
			Game.Until(() => electron.GetComponent<EnemyScript>().checkIfDead(), 100);
			// The net is cast only once the dead effect is on the electron.
			Game.Until(() => electron.transform.Cast<Transform>().Any(t => t.name.StartsWith("DeadEffect")), 100);
			qc.executeCombo("BTU");
			Game.Frames(2);
			Assert.False(electron);
			Assert.Equal(0, globals.totalNumberOfElectrons);
			Assert.Null(globals.electronArray[0]);
			Assert.Equal(1, globals.player.playerData.STATelectronsCollected);
			Assert.Equal(globals.enemyTypes.ELECTRON, Assert.Single(globals.mCache.cache).enemyType);
			Assert.Equal(-1, globals.leptonsLoose);
			// the net rises off the top of the map within a few seconds, pops and gives its three quarks back
			int quarks = globals.totalNumberOfQuarks;
			// Up to 250 frames for the net to rise off the map and pop.
			Game.Until(() => globals.totalNumberOfQuarks == quarks + 3, 250);
			NoEnemyErrors();
		}

		// A muon leaps up off the screen and comes down on the cloud: the cat beside it is hurt.
		[Fact]
		public void AMuonComesDownOnTheCloudAndHurtsTheCat()
		{
			Enter("NUC1", (globals.enemyTypes.MUON, 300));
			FillCloud(1);
			MuonScript muon = globals.muonArray[0].GetComponent<MuonScript>();
			Game.Until(() => muon.attackStarted, 600);
			Game.Until(() => globals.scHitPoints < 9, 600);
			// One landing takes 3 of the 9.
			Assert.Equal(6, globals.scHitPoints);
			NoEnemyErrors();
		}

		[Fact]
		public void AMuonDiesOfThreeHitsAndTheNetCarriesItOff()
		{
			Enter("NUC1", (globals.enemyTypes.MUON, 300));
			MuonScript muon = globals.muonArray[0].GetComponent<MuonScript>();
			for (int i = 0; i < 3; i++)
			{
				Assert.False(muon.GetComponent<EnemyScript>().checkIfDead());
				Hit(muon.gameObject, 2);
				// There are 40 frames between hits, and it is still alive before each of the
				// three.
				Game.Frames(40);
			}
			Game.Until(() => muon.isDead, 300);
			Net(muon.gameObject);
			Game.Frames(2);
			Assert.False(muon);
			Assert.Equal(0, globals.totalNumberOfMuons);
			Assert.Equal(1, globals.player.playerData.STATmuonsCollected);
			Assert.Equal(globals.enemyTypes.MUON, Assert.Single(globals.mCache.cache).enemyType);
			NoEnemyErrors();
		}

		[Fact]
		public void AWosonHitByTheCatKicksItAway()
		{
			// At 40 px the woson is within reach of the cat's attack.
			Enter("NUC1", (globals.enemyTypes.WOSON, 40));
			WosonScript woson = globals.wosonArray[0].GetComponent<WosonScript>();
			Input.PressButton("Attack");
			Game.Frames(1);
			Input.ReleaseButton("Attack");
			Game.Until(() => woson.isKicking, 100);
			Game.Until(() => globals.kickedByWoson, 300);
			Assert.True(globals.scHitPoints < 9);
			NoEnemyErrors();
		}

		[Fact]
		public void TwoWosonsPairUpAndFightToTheirDeath()
		{
			Enter("NUC1", (globals.enemyTypes.WOSON, 100), (globals.enemyTypes.WOSON, 350));
			WosonScript a = globals.wosonArray[0].GetComponent<WosonScript>(), b = globals.wosonArray[1].GetComponent<WosonScript>();
			// Each takes the other's index as its target.
			Game.Until(() => a.myWosonTargetIndex == 1 && b.myWosonTargetIndex == 0, 300);
			Game.Until(() => a.isDead && b.isDead, 1500);
			// The fight indices are 1 and 2, whichever got which.
			Assert.Equal(new[] { 1, 2 }, new[] { a.fightIndex, b.fightIndex }.OrderBy(i => i));
			NoEnemyErrors();
		}

		[Fact]
		public void AWosonRushingAtItsPairBreaksTheBrickBetweenThem()
		{
			// The brick sits 4 tiles right of the start, between the wosons at 100 and 380 px.
			Vector2 at = Enter("NUC1", 4, (globals.enemyTypes.WOSON, 100), (globals.enemyTypes.WOSON, 380));
			GameObject brick = Game.Find<TileCreationScript>("Level").map.tileArray[(int)at.x, (int)at.y];
			Assert.Equal("breakableTile", brick.tag);
			WosonScript woson = globals.wosonArray[0].GetComponent<WosonScript>();
			Game.Until(() => woson.currentState == "fight", 600);
			Assert.False(brick.activeSelf);
			// The removal is in the map cache, so the tile stays gone.
			Assert.Contains(globals.mCache.tileTo, c => c.tileIndex == at && c.tileIs == (int)MapCacheType.REMOVE);
			NoEnemyErrors();
		}

		[Fact]
		public void TwoZosonsPairUpAndFightToTheirDeath()
		{
			Enter("NUC1", (globals.enemyTypes.ZOSON, 100), (globals.enemyTypes.ZOSON, 350));
			ZosonScript a = globals.zosonArray[0].GetComponent<ZosonScript>(), b = globals.zosonArray[1].GetComponent<ZosonScript>();
			Game.Until(() => a.myZosonTargetIndex == 1 && b.myZosonTargetIndex == 0, 300);
			Game.Until(() => a.isDead && b.isDead, 1500);
			NoEnemyErrors();
		}

		// The decoy combo (bottom, down, top): the electron dances at it, the Z boson goes for it and breaks it.
		[Fact]
		public void ADecoyMakesTheElectronDanceAndTheZosonBreaksIt()
		{
			Enter("NUC1", (globals.enemyTypes.ELECTRON, 350), (globals.enemyTypes.ZOSON, 200));
			ElectronScript electron = globals.electronArray[0].GetComponent<ElectronScript>();
			Cat.GetComponentInChildren<QuarkCommander>().executeCombo("BDT");
			Game.Until(() => globals.decoyOn, 100);
			Game.Until(() => electron.currentState == electron.stateDANCE, 300);
			ZosonScript zoson = globals.zosonArray[0].GetComponent<ZosonScript>();
			Game.Until(() => zoson.attackingDecoy, 300);
			Game.Until(() => zoson.currentState == "fight", 600);
			// The decoy is gone once the Z boson has fought it.
			Game.Until(() => !globals.decoyOn && globals.decoy == null, 100);
			NoEnemyErrors();
		}

		[Fact]
		public void AnAntiquarkStealsACloudQuarkOfItsColour()
		{
			// Placed on the cat.
			Enter("NUC1", (globals.enemyTypes.AUQ, 0));
			FillCloud(2);
			GameObject aq = globals.aqArray[0];
			Assert.True(aq.GetComponent<AntiquarkScript>().isActive);
			Game.Until(() => aq.GetComponent<AntiquarkScript>().isDead, 600);
			// In the order bottom, down, top, up: two of each were put in, and the up antiquark
			// took one up quark.
			Assert.Equal(new[] { 2, 2, 2, 1 }, new[] { globals.quarkCount[globals.BottomQ], globals.quarkCount[globals.DownQ], globals.quarkCount[globals.TopQ], globals.quarkCount[globals.UpQ] });
			Game.Until(() => !aq, 100);
			NoEnemyErrors();
		}

		[Fact]
		public void AnAntiquarkTakesItsQuarkFromTheQueuedComboAndTheOthersGoBack()
		{
			Enter("NUC1", (globals.enemyTypes.AUQ, 250));
			ComboTests.Hold("UD");
			// Two quarks are queued in the combo tracker, up then down.
			ComboTests.Press("UD");
			QuarkComboTracker qct = Game.Find<QuarkComboTracker>("GUI");
			Assert.Equal(2, qct.quarkComboCount);
			AntiquarkScript aq = globals.aqArray[0].GetComponent<AntiquarkScript>();
			// the cat runs at it and stops close by
			Input.SetAxis("Horizontal", 1);
			Game.Until(() => aq.transform.position.x - Cat.transform.position.x < 100, 100);
			Input.SetAxis("Horizontal", 0);
			// the cat slides past it; the antiquark, bobbing and weaving at random, comes at it within a few of its swings
			Game.Until(() => aq.isDead, 400);
			// The combo is emptied: the up quark is gone and the down one is back in the cloud.
			Assert.Equal(0, qct.quarkComboCount);
			Assert.Equal(0, globals.quarkCount[globals.UpQ]);
			Assert.Equal(1, globals.quarkCount[globals.DownQ]);
			NoEnemyErrors();
		}

		[Fact]
		public void AnAntiquarkBurstsARunningComboThatHoldsItsQuark()
		{
			Enter("NUC1", (globals.enemyTypes.ATQ, 76));
			ComboTests.Hold("TTT");
			ComboTests.Press("TTT");
			// The combo is running, so the antiquark meets the bubble rather than a queue.
			Assert.Equal("TTT", globals.comboInUse);
			AntiquarkScript aq = globals.aqArray[0].GetComponent<AntiquarkScript>();
			// the bubble rolls at it and is let go close by, before it rolls past
			Input.SetAxis("Horizontal", 1);
			Game.Until(() => aq.transform.position.x - Cat.transform.position.x < 100, 100);
			Input.SetAxis("Horizontal", 0);
			Game.Until(() => aq.isDead, 100);
			// The burst ends the running combo.
			Assert.Null(globals.comboInUse);
			// the bubble's pop gives back all but the stolen quark
			Assert.Equal(globals.TopQ, UnityEngine.Object.FindObjectOfType<PopScript>().quarkStolen);
			NoEnemyErrors();
		}

		[Fact]
		public void TheCatAttackingAnAntiquarkHitsItAndKeepsItsCombo()
		{
			Enter("NUC1", (globals.enemyTypes.AUQ, 250));
			ComboTests.Hold("U");
			ComboTests.Press("U");
			AntiquarkScript aq = globals.aqArray[0].GetComponent<AntiquarkScript>();
			Input.SetAxis("Horizontal", 1);
			Input.PressButton("Attack");
			// Attack is held until the hit clip plays.
			Game.Until(() => aq.GetComponent<tk2dAnimatedSprite>().CurrentClip.name == "auq_hit", 100);
			Input.ReleaseButton("Attack");
			Input.SetAxis("Horizontal", 0);
			Assert.False(aq.isDead);
			// The queued quark stays in the combo.
			Assert.Equal(1, Game.Find<QuarkComboTracker>("GUI").quarkComboCount);
			NoEnemyErrors();
		}

		[Fact]
		public void TheCatWalkingIntoASuperGluonLosesQuarksOfEveryColour()
		{
			Enter("NUC1", (globals.enemyTypes.SUPERG, 400));
			FillCloud(3);
			SuperGluonScript sg = globals.superGluonArray[0].GetComponent<SuperGluonScript>();
			Assert.False(sg.isAttacking);
			Cat.transform.position = sg.transform.position;
			Game.Frames(2);
			// Touching it starts the attack within two frames.
			Assert.True(sg.isAttacking);
			Game.Until(() => sg.doneAttacking, 600);
			// Three of each were put in, and none are left.
			Assert.Equal(new[] { 0, 0, 0, 0 }, globals.quarkCount);
			NoEnemyErrors();
		}

		[Fact]
		public void InALeptonZoneTheSuperElectronEatsTheQuarksOfEveryColour()
		{
			Enter("LEP1", (globals.enemyTypes.SUPERG, 400));
			FillCloud(3);
			// In a lepton zone, the SUPERG placed carries a SuperElectronScript.
			SuperElectronScript se = globals.superGluonArray[0].GetComponent<SuperElectronScript>();
			Assert.NotNull(se);
			Cat.transform.position = se.transform.position;
			Game.Frames(2);
			Assert.True(se.isAttacking);
			Game.Until(() => se.doneAttacking, 600);
			Assert.Equal(new[] { 0, 0, 0, 0 }, globals.quarkCount);
			NoEnemyErrors();
		}

		// The first antiquark of the zoo hub talks once the cat comes near, and lets it go on past.
		[Fact]
		public void TheFirstAntiquarkTalksOnceTheCatComesNear()
		{
			Enter("ZOO");
			FirstAntiquark fa = UnityEngine.Object.FindObjectOfType<FirstAntiquark>();
			// beside it on its step of the stairs down from the ZTQ1 door, then back up on the raised part by that door
			Cat.transform.position = fa.transform.position + new Vector3(64, 0, 0);
			// Talked to once, and the conversation is over.
			Game.Until(() => fa.convoDone[0] && !globals.inConversation, 600);
			Cat.transform.position = new Vector3(fa.transform.position.x + 600, globals.player.playerData.levelStartPosition.y, 0);
			Game.Frames(20);
			// Walked past, it asks for no second bundle.
			Assert.Equal(0, fa.convoIndex);
			Assert.DoesNotContain(Engine.errors, e => e.StackTrace.Contains("FirstAntiquark."));
		}

		[Fact]
		public void AchievementsAreRecordedOnlyWhileSteamRuns()
		{
			Game.Start("LQ_MENU");
			// Before LQ_SCENE, Steam isn't running, so nothing is unlocked or recorded.
			Assert.False(Achievements.Unlock(Achievements.EAchievement.Charming));
			Assert.False(Achievements.IsUnlocked(Achievements.EAchievement.Charming));
			Engine.LoadScene("LQ_SCENE");
			// Loading LQ_SCENE starts Steam.
			Assert.True(SteamManager.Initialized);
			Assert.False(Achievements.IsUnlocked(Achievements.EAchievement.Charming));
			Assert.True(Achievements.Unlock(Achievements.EAchievement.Charming));
			Assert.True(Achievements.IsUnlocked(Achievements.EAchievement.Charming));
			// AchievementCount can't be unlocked, even with Steam running.
			Assert.False(Achievements.Unlock(Achievements.EAchievement.AchievementCount));
			Assert.False(Achievements.IsUnlocked(Achievements.EAchievement.AchievementCount));
		}
	}
}
