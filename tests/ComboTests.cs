// Combos: three quarks given by the quark buttons make the combo their letters name, each combo does its work and
// gives its quarks back when it ends; explosions break and reshape tiles and keep the changes in the map cache.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ComboTests
	{
		// A zone as the game builds it, once the camera has found the cat and the cat stands.
		internal static RaycastCharacterController Play(string zone)
		{
			LevelTests.Enter(zone);
			// as LQ_LOADING leaves it when it hands over
			globals.loadedAllLevels = true;
			RaycastCharacterController cat = Game.Find<RaycastCharacterController>("Character");
			Game.Until(() => globals.gameStarted && cat.state == CharacterState.IDLE, 300);
			Game.Frames(1);
			return cat;
		}

		/// <summary>
		/// Any letter but B, D or T gives the up quark.
		/// </summary>
		static int Quark(char letter)
		{
			return letter == 'B' ? globals.BottomQ : letter == 'D' ? globals.DownQ : letter == 'T' ? globals.TopQ : globals.UpQ;
		}

		// Quarks in the cat's cloud, put there as picking them up does.
		internal static void Hold(string letters)
		{
			// Each quark is added at the commander's own position, as if picked up where the cat
			// stands.
			QuarkCommander qc = Game.Find<QuarkCommander>("Character/S-CatCC");
			foreach (char c in letters) qc.addQuarkToCloud(Quark(c), qc.transform.position);
		}

		static int Held(char letter) { return globals.quarkCount[Quark(letter)]; }

		/// <summary>
		/// One frame pressed and one released, so the press and the release each fall in a frame of
		/// their own.
		/// </summary>
		static void Tap(string button)
		{
			Input.PressButton(button);
			Game.Frames(1);
			Input.ReleaseButton(button);
			Game.Frames(1);
		}

		// The quark buttons, one a letter.
		internal static void Press(string letters)
		{
			// As in Quark, any letter but B, D or T presses UpQuark.
			foreach (char c in letters) Tap(c == 'B' ? "BottomQuark" : c == 'D' ? "DownQuark" : c == 'T' ? "TopQuark" : "UpQuark");
		}

		// In the quark tutorial the cat starts on a ledge beside a deep shaft: running right drops it in.
		static void StepIntoTheShaft(RaycastCharacterController cat)
		{
			Input.SetAxis("Horizontal", 1);
			Game.Until(() => cat.state == CharacterState.FALLING, 200);
			// The axis is let go once the fall starts, so the cat is not steered while it drops.
			Input.SetAxis("Horizontal", 0);
		}

		static bool Popped(string combo)
		{
			// A combo's pop effect is tagged with the combo's letters. Any live one counts, so an
			// earlier pop of the same combo also matches.
			return Object.FindObjectsOfType<PopScript>().Any(p => p.tag == combo);
		}

		static QuarkComboTracker Tracker() { return Game.Find<QuarkComboTracker>("GUI"); }

		[Fact]
		public void TopQuarksPickedUpMakeABubbleAndComeBackWhenItBursts()
		{
			RaycastCharacterController cat = Play("TUT2");
			// the tops lie on the floor below the start ledge (and past its lesson card): the cat is set down before them
			cat.transform.position = new Vector3(1000, -2976, 0);
			Game.Frames(5);
			// Only the first totalNumberOfQuarks slots hold quarks. Of those, empty slots are
			// skipped and only top quarks left of x 2000 are taken.
			GameObject[] tops = globals.quarksArray.Take(globals.totalNumberOfQuarks).Where(q => q != null && q.tag == "QT" && q.transform.position.x < 2000).ToArray();
			Input.SetAxis("Horizontal", 1);
			Game.Until(() => Held('T') == tops.Length, 400);
			Input.SetAxis("Horizontal", 0);
			Game.Frames(20);
			// Picked-up quarks are hidden rather than destroyed, so the same objects can show
			// again when the combo ends.
			Assert.All(tops, q => Assert.False(q.GetComponent<QuarkActions>().isVisible));

			Press("TTT");
			Assert.Equal("TTT", globals.comboInUse);
			Assert.True(globals.taskArray[globals.TASKTTT]);
			// Three tops are spent on the combo: with 5 taken, 2 stay held.
			Assert.Equal(tops.Length - 3, Held('T'));
			// The bubble carries the cat as its child.
			Assert.NotNull(cat.transform.parent.GetComponent<BubbleScript>());

			Game.Until(() => globals.comboInUse == null, 300);
			Assert.Null(cat.transform.parent);
			Assert.True(Popped("TTT"));
			// The three spent quarks come back as pickups in the level, not into the cloud, so the
			// held count stays three short.
			Game.Until(() => tops.Count(q => q.GetComponent<QuarkActions>().isVisible) == 3, 400);
			Assert.Equal(tops.Length - 3, Held('T'));
			Assert.Empty(Engine.errors);
		}

		// Once it has come down on the flat floor at the zone's start, the bubble rolls along it as it is steered.
		[Fact]
		public void ABubbleRollsAlongTheFloorAsItIsSteered()
		{
			RaycastCharacterController cat = Play("TUT2");
			Hold("TTT");
			Press("TTT");
			Transform bubble = cat.transform.parent;
			// Time for the bubble to come down onto the floor before its resting place is read.
			Game.Frames(30);
			Vector3 landed = bubble.position;
			Input.SetAxis("Horizontal", 1);
			Game.Frames(40);
			Input.SetAxis("Horizontal", 0);
			// Forty frames of steering must roll it more than 200 units right.
			Assert.True(bubble.position.x > landed.x + 200, "the bubble stayed at x " + bubble.position.x);
			// Rolling on a flat floor leaves its height exactly as it landed.
			Assert.Equal(landed.y, bubble.position.y);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TheLettersNameTheComboInTheOrderBDTUWhateverThePressOrder()
		{
			Play("TUTQUARK");
			Hold("UDB");
			Press("UDB");
			// Pressed U, D, B, yet named BDU.
			Assert.Equal("BDU", Tracker().comboName);
			Assert.True(globals.taskArray[globals.TASKBDU]);
			// All three quarks leave the cloud while the combo runs.
			Assert.Equal(0, Held('B') + Held('D') + Held('U'));

			// a drop needs an enemy on the screen: with none it is given up after a second, with an X, and the quarks go back
			Game.Frames(70);
			Assert.Equal(1, Held('B'));
			Assert.Equal(1, Held('D'));
			Assert.Equal(1, Held('U'));
			Assert.True(Tracker().swipeXOn);
			Assert.True(globals.taskArray[globals.TASKtutEnemyCombo]);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AnUnfinishedComboGivesItsQuarksBack()
		{
			Play("TUTQUARK");
			Hold("DD");
			// U is not held: the press starts no combo and shows the X.
			Press("U");
			Assert.Equal(0, Tracker().quarkComboCount);
			Assert.True(Tracker().swipeXOn);

			// Both D quarks leave the cloud while the combo is unfinished, and CancelCombo gives
			// both back.
			Press("DD");
			Assert.Equal(0, Held('D'));
			Tap("CancelCombo");
			Assert.Equal(2, Held('D'));
			Assert.Equal(0, Tracker().quarkComboCount);

			Press("D");
			Assert.Equal(1, Held('D'));
			// Left alone, a single pressed quark is still out after 200 frames and comes back
			// within 150 more.
			Game.Frames(200);
			Assert.Equal(1, Held('D'));
			Game.Until(() => Held('D') == 2, 150);
			Assert.Equal(0, Tracker().quarkComboCount);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AMissileWaitsForADirectionThenBreaksTheLedgeAbove()
		{
			Play("TUTQUARK");
			TileMap map = Game.Find<TileCreationScript>("Level").map;
			// The ledge is columns 2 to 4 of row 75. Only 3 and 4 are expected to break.
			GameObject[] ledge = { map.tileArray[2, 75], map.tileArray[3, 75], map.tileArray[4, 75] };
			Hold("DDU");
			Press("DUD");
			Game.Frames(5);
			// The combo is armed (makeDDU), but no missile flies until a direction is given.
			Assert.True(globals.makeDDU);
			Assert.Null(Object.FindObjectOfType<MissileScript>());

			// Up held for two frames gives the direction and launches the missile.
			Input.SetAxis("Vertical", 1);
			Game.Frames(2);
			Input.SetAxis("Vertical", 0);
			Assert.False(globals.makeDDU);
			Assert.NotNull(Object.FindObjectOfType<MissileScript>());
			Game.Until(() => Popped("DDU"), 100);

			Assert.True(ledge[0].activeSelf);
			Assert.False(ledge[1].activeSelf);
			Assert.False(ledge[2].activeSelf);
			// The map cache keeps one REMOVE entry for each broken tile, sorted here by column.
			Assert.Equal(new[] { new Vector2(3, 75), new Vector2(4, 75) }, globals.mCache.tileTo.Select(c => c.tileIndex).OrderBy(v => v.x));
			Assert.All(globals.mCache.tileTo, c => Assert.Equal((int)MapCacheType.REMOVE, c.tileIs));
			// Broken tiles leave embossed pieces behind.
			Assert.NotEmpty(Object.FindObjectsOfType<IndividualEmbossedTile>());
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AParachuteWaitsForTheFallThenSlowsIt()
		{
			RaycastCharacterController cat = Play("TUTQUARK");
			Hold("TUU");
			Press("UTU");
			Game.Frames(5);
			// Armed, but the chute opens only once the cat falls.
			Assert.True(globals.makeTUU);
			Assert.Null(Object.FindObjectOfType<ChuteScript>());

			StepIntoTheShaft(cat);
			Game.Frames(2);
			Assert.Equal("TUU", globals.comboInUse);
			Assert.NotNull(cat.GetComponentInChildren<ChuteScript>());
			Game.Frames(50);
			// The chute holds the fall at about 150 units a second.
			Assert.InRange(cat.pubVel.y, -151f, -149f);

			Game.Until(() => globals.comboInUse == null, 200);
			Assert.True(Popped("TUU"));
			// Terminal velocity is put back to the default when the chute pops.
			Assert.Equal(globals.sCatTerminalVelocityDefault, cat.movement.terminalVelocity);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void APlatformCatchesTheFallingCatUntilItPops()
		{
			RaycastCharacterController cat = Play("TUTQUARK");
			Hold("BBB");
			StepIntoTheShaft(cat);
			// Pressed while falling, so the platform must catch a moving cat.
			Press("BBB");
			// three arcs, one a quark, from the cat to where the platform appears
			Assert.Equal(3, Object.FindObjectsOfType<LineRenderer>().Length);
			Game.Frames(20);
			BaseScript platform = Object.FindObjectOfType<BaseScript>();
			Assert.Equal("BBB", platform.tag);
			// The caught cat becomes the platform's child.
			Assert.Equal(platform.transform, cat.transform.parent);
			float y = cat.transform.position.y;
			Game.Frames(100);
			// A hundred frames on the platform without moving down.
			Assert.Equal(y, cat.transform.position.y);
			Assert.Equal(CharacterState.IDLE, cat.state);

			// the arcs from the cat to the platform are gone by now
			Assert.Empty(Object.FindObjectsOfType<LineRenderer>());
			Game.Until(() => Popped("BBB"), 200);
			// Once the platform pops, the cat is let go and falls below where it stood.
			Assert.Null(cat.transform.parent);
			Game.Frames(10);
			Assert.True(cat.transform.position.y < y);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void ATrampolineThrowsTheCatUp()
		{
			RaycastCharacterController cat = Play("TUTQUARK");
			// out from under the ledge
			Input.SetAxis("Horizontal", -1);
			Game.Until(() => cat.transform.position.x < 90, 100);
			Input.SetAxis("Horizontal", 0);
			// Twenty frames to stop on the floor before its height is read.
			Game.Frames(20);
			float floor = cat.transform.position.y;
			Hold("BBT");
			Press("TBB");
			// The highest point over 60 frames is tracked. The throw must pass 300 above the
			// floor.
			float top = floor;
			for (int i = 0; i < 60; i++)
			{
				Game.Frames(1);
				top = Mathf.Max(top, cat.transform.position.y);
			}
			Assert.True(top > floor + 300);
			Assert.True(globals.taskArray[globals.TASKBBT]);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AMoverCarriesTheCatUntilItMeetsAWall()
		{
			RaycastCharacterController cat = Play("TUTQUARK");
			Hold("BBU");
			float floor = cat.transform.position.y;
			StepIntoTheShaft(cat);
			// below the ledge's floor, open air on the right
			Game.Until(() => cat.transform.position.y < floor - 250, 100);
			Press("BUB");
			Game.Frames(10);
			Assert.Equal("BBU", globals.comboInUse);
			Assert.NotNull(cat.transform.parent.GetComponent<BaseScript>());
			Vector3 from = cat.transform.position;
			float furthest = from.x;
			// Time.frameCount is a running total, not a count from this loop, so the bound of 400
			// also covers the frames spent before it.
			while (!Popped("BBU"))
			{
				Game.Frames(1);
				furthest = Mathf.Max(furthest, cat.transform.position.x);
				Assert.True(Time.frameCount < 400);
			}
			Assert.True(furthest > from.x + 200);
			Assert.Null(globals.comboInUse);
			Assert.Null(cat.transform.parent);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AnUpdraftLiftsTheCatThenLetsItGo()
		{
			RaycastCharacterController cat = Play("TUTQUARK");
			float floor = cat.transform.position.y;
			Hold("UUU");
			Press("UUU");
			Assert.Equal("UUU", globals.comboInUse);
			// While comboOverride is set, the controller leaves all movement to the combo.
			Assert.True(cat.comboOverride);
			Game.Frames(50);
			// Lifted more than one 64-unit tile above the floor within 50 frames.
			Assert.True(cat.transform.position.y > floor + 64);

			Game.Until(() => globals.comboInUse == null, 300);
			Assert.False(cat.comboOverride);
			Assert.Null(cat.transform.parent);
			Assert.True(Popped("UUU"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void ADomeHoldsTheCatInPlaceUntilItEnds()
		{
			RaycastCharacterController cat = Play("TUTQUARK");
			Hold("DTT");
			Press("TDT");
			Assert.Equal("DTT", globals.comboInUse);
			Assert.True(cat.comboOverrideDome);
			float x = cat.transform.position.x;
			// Pushing left for 30 frames must not move the cat while the dome holds it.
			Input.SetAxis("Horizontal", -1);
			Game.Frames(30);
			Input.SetAxis("Horizontal", 0);
			Assert.Equal(x, cat.transform.position.x);

			Game.Until(() => globals.comboInUse == null, 400);
			Assert.False(cat.comboOverrideDome);
			Assert.True(Popped("DTT"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AGrenadeIsThrownOnTheRunAndBlowsUp()
		{
			RaycastCharacterController cat = Play("TUTQUARK");
			Hold("DTU");
			Input.SetAxis("Horizontal", 1);
			// Five frames of running first, so the throw sees the cat moving right.
			Game.Frames(5);
			Press("DTU");
			Input.SetAxis("Horizontal", 0);
			GrenadeScript grenade = Object.FindObjectOfType<GrenadeScript>();
			Assert.True(grenade.target.x > cat.transform.position.x);
			Game.Until(() => Popped("DTU"), 200);
			// Unity's == reports a destroyed object as null. Assert.Null would not, since the C#
			// reference still exists.
			Assert.True(grenade == null);
			Assert.Empty(Engine.errors);
		}

		// From a standstill the grenade waits for a direction, and goes the way the cat is pushed.
		[Fact]
		public void AGrenadeFromAStandstillGoesTheWayTheCatIsPushed()
		{
			RaycastCharacterController cat = Play("TUTQUARK");
			Hold("DTU");
			Press("DTU");
			// No grenade until a direction is pushed.
			Assert.Null(Object.FindObjectOfType<GrenadeScript>());
			Input.SetAxis("Horizontal", -1);
			Game.Until(() => Object.FindObjectOfType<GrenadeScript>() != null, 60);
			Input.SetAxis("Horizontal", 0);
			Assert.True(Object.FindObjectOfType<GrenadeScript>().target.x < cat.transform.position.x);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void ANetCatchesAnElectronThenATrapSnapsIt()
		{
			RaycastCharacterController cat = Play("TUTQUARK");
			TileMap map = Game.Find<TileCreationScript>("Level").map;
			// The enemy count before spawning is the index the new electron takes in enemiesArray.
			int first = globals.totalNumberOfEnemies;
			map.spawnEnemy(cat.transform.position + new Vector3(-150, 0, 0), globals.enemyTypes.ELECTRON);
			EnemyScript electron = globals.enemiesArray[first].GetComponent<EnemyScript>();
			Game.Frames(20);
			// Six quarks: BTU for the net, then BDD for the trap.
			Hold("BTUBDD");
			Press("UBT");
			Game.Frames(5);
			Assert.True(electron.checkIfCaught());
			Assert.Equal("BTU", Object.FindObjectOfType<NetScript>().tag);
			Game.Until(() => Popped("BTU"), 400);
			// The electron goes free when the net pops.
			Assert.False(electron.checkIfCaught());

			// the electron goes for the trap set beside it, and the trap snaps it
			Press("DBD");
			Game.Frames(5);
			Assert.Equal("BDD", Object.FindObjectOfType<BaseScript>().tag);
			Game.Until(() => electron.checkIfDead(), 100);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void ADecoyPlaysItsMusicUntilItPops()
		{
			Play("TUTQUARK");
			AudioSource music = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
			string zoneMusic = music.clip.name;
			Hold("BDT");
			Press("TDB");
			Game.Frames(5);
			Assert.True(globals.decoyOn);
			Assert.Equal("Pause_Loop", music.clip.name);
			Game.Until(() => Popped("BDT"), 400);
			Assert.False(globals.decoyOn);
			Assert.Equal(zoneMusic, music.clip.name);
			Assert.Empty(Engine.errors);
		}

		// The tutorial's wall of three breakable tiles, one above the other, on an unbreakable floor.
		[Fact]
		public void ExplosionsBreakTheTilesAroundAndReshapeTheRingBeyond()
		{
			// Enter only: the explosions need no cat, so the zone is not played.
			LevelTests.Enter("TUT1");
			TileCreationScript level = Game.Find<TileCreationScript>("Level");
			TileMap map = level.map;
			GameObject top = map.tileArray[150, 21], middle = map.tileArray[150, 22], bottom = map.tileArray[150, 23];

			// A blast of size 2 at the tile above the wall. The top tile breaks, the middle is
			// swapped for a new tile of type map.S, and the bottom is untouched.
			Assert.True(level.explodeTile(150, 20, 2));
			Assert.False(top.activeSelf);
			GameObject piece = map.tileArray[150, 22];
			Assert.NotSame(middle, piece);
			Assert.Equal(map.S, piece.GetComponent<IndividualTile>().type);
			Assert.Same(bottom, map.tileArray[150, 23]);
			Assert.True(bottom.activeSelf);
			Assert.NotEmpty(Object.FindObjectsOfType<IndividualEmbossedTile>());
			// The swapped-out middle tile is gone only after a frame.
			Game.Frames(1);
			Assert.True(middle == null);
			MapChange[] changes = globals.mCache.tileTo.OrderBy(c => c.tileIndex.y).ToArray();
			Assert.Equal(new[] { new Vector2(150, 21), new Vector2(150, 22) }, changes.Select(c => c.tileIndex));
			// One REMOVE for the top tile and one change to type S for the middle.
			Assert.Equal(new[] { (int)MapCacheType.REMOVE, map.S }, changes.Select(c => c.tileIs));

			// a small blast at the bottom tile: it and the piece above break, the piece's change kept as one entry;
			// the unbreakable floor stays, and a blast in the air breaks nothing
			Assert.True(level.explodeXY(150 * 64, -23 * 64, 1));
			Assert.False(piece.activeSelf);
			Assert.False(bottom.activeSelf);
			Assert.True(map.tileArray[150, 24].activeSelf);
			// Three entries: rows 21 and 23 as REMOVE, and row 22's S entry turned into REMOVE
			// rather than added again.
			Assert.Equal(3, globals.mCache.tileTo.Count);
			Assert.All(globals.mCache.tileTo, c => Assert.Equal((int)MapCacheType.REMOVE, c.tileIs));
			// At (6400, -640) nothing breaks: false comes back and the cache is unchanged.
			Assert.False(level.explodeXY(100 * 64, -10 * 64, 3));
			Assert.Equal(3, globals.mCache.tileTo.Count);
		}

		[Fact]
		public void EffectsEndThemselvesWhenTheirAnimationsDo()
		{
			Play("TUTQUARK");
			GameObject miss = (GameObject)Object.Instantiate(Resources.Load("AttackEffect"));
			GameObject hit = (GameObject)Object.Instantiate(Resources.Load("AttackEffect"));
			// as the cat's attack marks the effect of a blow that landed
			hit.GetComponent<AttackEffectScript>().wasHit = true;
			GameObject burst = (GameObject)Object.Instantiate(Resources.Load("BurstEffect"));
			Game.Frames(2);
			// Each effect picks one of three clips, miss_ or hit_ by wasHit.
			Assert.Matches("^miss_[1-3]$", miss.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
			Assert.Matches("^hit_[1-3]$", hit.GetComponent<tk2dAnimatedSprite>().CurrentClip.name);
			// A burst spawns seven children.
			Assert.Equal(7, burst.transform.childCount);
			Game.Frames(60);
			// All three effects destroy themselves within 60 frames. == null is Unity's check for
			// a destroyed object.
			Assert.True(miss == null);
			Assert.True(hit == null);
			Assert.True(burst == null);
			Assert.Empty(Engine.errors);
		}
	}
}
