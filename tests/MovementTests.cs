// Moving the cat: MobileInput and the platform controller, NewAnimScript's clips and attacks, the camera,
// hurt, death and respawn, and the platform pieces that stand on their own.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test enters a zone through Enter, then drives the input axes and buttons frame by frame
	/// and reads the cat's position, controller state and animation clip.
	/// </summary>
	public class MovementTests
	{
		// A zone as LQ_LOADING hands it to LQ_SCENE, for a player who has played before (TUT1's crowd waits to be
		// spoken to); then the frames until the camera has found the cat and the game has started.
		static void EnterTut1() { Enter("TUT1"); }

		static void Enter(string zone)
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			// This GameCreationScript is only used to build the one zone's MapStorageInfo.
			GameCreationScript creation = new GameObject("Creation").AddComponent<GameCreationScript>();
			// The task array is sized to TASKfinishedGame, and every task starts false except
			// TASKplayedOnceBefore.
			globals.taskArray = new bool[globals.TASKfinishedGame];
			globals.taskArray[globals.TASKplayedOnceBefore] = true;
			globals.mCache = new MapCache();
			// The zone array holds just this zone, so index 0 points at it.
			globals.mapStorageInfos = new MapStorageInfo[] { creation.CreateMapStorageInfo(zone) };
			globals.currentMapStorageInfoIndex = 0;
			globals.currentZone = zone;
			globals.loadedAllLevels = true;
			globals.tileMapCreated = false;
			globals.resetLQLevelValues();
			Engine.LoadScene("LQ_SCENE");
			// Callers may rely on gameStarted being true when this returns, or the wait gives up
			// after 300 frames.
			Game.Until(() => globals.gameStarted, 300);
		}

		/// <summary>
		/// These properties search by object name on every access, so they always reflect the
		/// current scene.
		/// </summary>
		static Transform Cat { get { return GameObject.Find("Character").transform; } }
		static RaycastCharacterController Rcc { get { return Game.Find<RaycastCharacterController>("Character"); } }
		static tk2dAnimatedSprite Anim { get { return Game.Find<tk2dAnimatedSprite>("S-CatCC"); } }

		[Fact]
		public void TheCatRunsRightJumpsOntoTheLedgeAndLandsWithTheCameraFollowing()
		{
			EnterTut1();
			Game.Frames(10);
			Vector3 start = Cat.position;
			float camera = GameObject.Find("Camera").transform.position.x;
			float[] backgrounds = new[] { "BG_0(Clone)", "BG_1(Clone)", "BG_2(Clone)" }.Select(n => GameObject.Find(n).transform.position.x).ToArray();
			Assert.Equal(CharacterState.IDLE, Rcc.state);

			Input.SetAxis("Horizontal", 1);
			Game.Frames(30);
			Assert.Equal(CharacterState.RUNNING, Rcc.state);
			Assert.Equal("sc_r_run", Anim.CurrentClip.name);
			// Thirty frames of running cover more than 200 units with y unchanged, so the cat
			// stays on a flat floor.
			Assert.True(Cat.position.x > start.x + 200);
			Assert.Equal(start.y, Cat.position.y);

			Game.Until(() => Cat.position.x > 1600, 200);
			// the backgrounds followed the camera slower, the farthest one least (a tiled background wraps by half its width)
			float moved = GameObject.Find("Camera").transform.position.x - camera;
			float[] bgMoved = new[] { "BG_0(Clone)", "BG_1(Clone)", "BG_2(Clone)" }.Select((n, i) =>
			{
				float half = GameObject.Find(n).renderer.bounds.size.x / 2f, d = GameObject.Find(n).transform.position.x - backgrounds[i];
				// Removing whole half-widths undoes a wrap. For example, with half = 512 and d =
				// 600, Round(600/512) = 1, which leaves 88 as the true shift.
				return d - half * Mathf.Round(d / half);
			}).ToArray();
			Assert.True(moved > bgMoved[0] && bgMoved[0] > bgMoved[1] && bgMoved[1] > bgMoved[2] && bgMoved[2] > 0, moved + " " + string.Join(" ", bgMoved));
			Input.PressButton("Jump");
			Game.Frames(1);
			Input.ReleaseButton("Jump");
			Game.Frames(5);
			Assert.Equal(CharacterState.AIRBORNE, Rcc.state);
			Assert.True(Cat.position.y > start.y + 50);

			// The horizontal axis stays at 1 until landing, which carries the cat onto the ledge.
			Game.Until(() => Rcc.IsGrounded(0f, false), 100);
			Input.SetAxis("Horizontal", 0);
			Game.Frames(10);
			// on the ledge, two tiles above the floor
			Assert.Equal(start.y + 2 * globals.tileSize, Cat.position.y);
			// The x range is where the ledge top is expected to hold the cat.
			Assert.InRange(Cat.position.x, 1888f, 2400f);
			Assert.NotEqual(CharacterState.AIRBORNE, Rcc.state);
			Assert.True(GameObject.Find("Camera").transform.position.x > camera + 500);
			Assert.Empty(Engine.errors);
		}

		// Pushing against a wall while falling, the cat clings to it; a jump then throws it off the wall.
		[Fact]
		public void TheCatClingsToTheLedgesSideAndJumpsOffIt()
		{
			EnterTut1();
			Input.SetAxis("Horizontal", 1);
			// The cat runs until its x velocity drops to zero past 1600, which means it is stopped
			// against the ledge's side.
			Game.Until(() => Rcc.pubVel.x == 0f && Cat.position.x > 1600, 300);
			Input.SetAxis("Horizontal", 0);
			Game.Frames(20);
			float floor = Cat.position.y;
			Input.PressButton("Jump");
			Game.Frames(1);
			Input.ReleaseButton("Jump");
			// The wait ends once the cat is falling and at least 10 units below the ledge top, so
			// it is beside the wall and not on it.
			Game.Until(() => Rcc.pubVel.y < 0f && Cat.position.y < floor + 2 * globals.tileSize - 10, 100);
			Input.SetAxis("Horizontal", 1);
			Game.Frames(3);
			Assert.True(Rcc.jump.wallStick);
			Assert.Equal("sc_r_wall", Anim.CurrentClip.name);
			// While clinging, the fall is capped at wallSlideSpeed.
			Assert.True(Rcc.pubVel.y >= -Rcc.jump.wallSlideSpeed);
			float x = Cat.position.x;
			Input.SetAxis("Horizontal", 0);
			Input.PressButton("Jump");
			Game.Frames(1);
			Input.ReleaseButton("Jump");
			Game.Frames(10);
			// Moving more than 50 units left while ending above the ledge top shows the jump
			// pushed away from the wall, because the axis was released first.
			Assert.True(Cat.position.x < x - 50);
			Assert.True(Cat.position.y > floor + 2 * globals.tileSize);
			Assert.Empty(Engine.errors);
		}

		// Down crouches the cat (a lower collider) and it crawls at walking speed.
		[Fact]
		public void HoldingDownTheCatCrouchesAndCrawls()
		{
			EnterTut1();
			Input.PressButton("Crouch");
			Input.SetAxis("Vertical", -1);
			Game.Until(() => Game.Find<NewAnimScript>("S-CatCC").isCrouching, 60);
			Game.Frames(1);
			// The crouching collider is 60 high, against 96 standing (checked below).
			Assert.Equal(60f, Game.Find<BoxCollider>("S-CatCC").size.y);
			Input.SetAxis("Horizontal", 1);
			Game.Frames(30);
			Assert.Equal(CharacterState.WALKING, Rcc.state);
			// Crawling moves at exactly walkSpeed, and the state reads WALKING, not RUNNING.
			Assert.Equal(Rcc.movement.walkSpeed, Rcc.pubVel.x);
			Assert.Equal("sc_r_crawl", Anim.CurrentClip.name);
			Input.ReleaseButton("Crouch");
			Input.SetAxis("Vertical", 0);
			Game.Until(() => !Game.Find<NewAnimScript>("S-CatCC").isCrouching, 100);
			Game.Frames(1);
			Assert.Equal(96f, Game.Find<BoxCollider>("S-CatCC").size.y);
			Assert.Empty(Engine.errors);
		}

		// Near someone, the jump button speaks to them instead.
		[Fact]
		public void JumpBesideTheCrowdStartsItsTalkInsteadOfAJump()
		{
			EnterTut1();
			// The cat starts beside TUT1's crowd, so this press opens the talk and does not jump.
			Input.PressButton("Jump");
			Game.Frames(1);
			Input.ReleaseButton("Jump");
			Game.Until(() => globals.inConversation, 50);
			Assert.Equal(CharacterState.IDLE, Rcc.state);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TheCameraZoomsOutForTheMapWithItsArrowsAndInForATalk()
		{
			EnterTut1();
			tk2dCamera camera = Game.Find<tk2dCamera>("Camera");
			// The camera zoom is read from the tk2dCamera's native resolution height: 960 in play,
			// 1536 with the map open and 768 for the talk below.
			Game.Until(() => camera.nativeResolutionHeight == 960, 100);
			Input.PressButton("ViewMap");
			Game.Frames(1);
			Input.ReleaseButton("ViewMap");
			Assert.True(Game.Find<MobileInput>("Character").viewingMap);
			Game.Until(() => camera.nativeResolutionHeight == 1536, 100);
			// the arrow to the nearest up quark shows, the one to a top quark (there is none) does not
			Assert.NotEqual(0f, GameObject.Find("Map_ArrowThin_Up(Clone)").GetComponent<tk2dSprite>().color.a);
			Assert.Equal(0f, GameObject.Find("Map_ArrowThin_Top(Clone)").GetComponent<tk2dSprite>().color.a);
			Input.PressButton("ViewMap");
			Game.Frames(1);
			Input.ReleaseButton("ViewMap");
			Game.Until(() => camera.nativeResolutionHeight == 960, 100);
			Assert.Equal(0f, GameObject.Find("Map_ArrowThin_Up(Clone)").GetComponent<tk2dSprite>().color.a);

			// a conversation that spots two speakers
			globals.inConversation = true;
			// Setting these globals by hand stands in for a conversation, and the camera reacts to
			// them alone.
			globals.convoCameraCenter = new Vector2(200, 0);
			Game.Until(() => camera.nativeResolutionHeight == 768, 100);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AShakeJoltsTheCameraAndItSettlesBack()
		{
			EnterTut1();
			Transform camera = GameObject.Find("Camera").transform;
			Game.Frames(30);
			Vector3 still = camera.position;
			// The flag is consumed within one frame. The jolt stays within 30 units, and 300
			// frames later the camera is back within 1 unit.
			globals.cameraShake2 = true;
			Game.Frames(1);
			Assert.False(globals.cameraShake2);
			Assert.InRange(camera.position.x - still.x, -30f, 30f);
			Assert.InRange(camera.position.y - still.y, -30f, 30f);
			Game.Frames(300);
			Assert.InRange(camera.position.x - still.x, -1f, 1f);
			Assert.InRange(camera.position.y - still.y, -1f, 1f);
		}

		// A hit of one or two makes the cat flinch where it stands; three or more throws it back.
		[Theory]
		[InlineData(1, "sc_r_hitsoft", false)]
		[InlineData(2, "sc_r_hitsoft", false)]
		[InlineData(3, "sc_r_hithard", true)]
		public void AHurtLowersTheHitPointsAndTheCatReactsThenGetsUp(int power, string clip, bool thrown)
		{
			EnterTut1();
			Game.Frames(10);
			// Hit points start at 9, so a power of 3 leaves 6, and the cat still has 6 once it can
			// move again.
			globals.hurtSC(power);
			Assert.Equal(9 - power, globals.scHitPoints);
			Game.Frames(3);
			Assert.Equal(clip, Anim.CurrentClip.name);
			Assert.False(globals.canMove);
			Assert.Equal(thrown, Rcc.state == CharacterState.AIRBORNE);
			Game.Until(() => globals.canMove, 200);
			Assert.Equal(9 - power, globals.scHitPoints);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AtNoHitPointsTheCatComesBackAtItsLastSaveWithFullHitPoints()
		{
			EnterTut1();
			// The saved position is where the cat should respawn.
			Vector3 saved = globals.player.playerData.position;
			Input.SetAxis("Horizontal", 1);
			Game.Frames(40);
			Input.SetAxis("Horizontal", 0);
			Assert.True(Cat.position.x > saved.x + 300);

			// Nine from full hit points kills the cat. It is back at the saved spot before its hit
			// points refill.
			globals.hurtSC(9);
			Game.Frames(2);
			Assert.True(globals.isDead);
			Assert.False(globals.canMove);
			Assert.Equal("sc_r_hithard", Anim.CurrentClip.name);
			Game.Until(() => !globals.isDead, 100);
			Assert.Equal(saved, Cat.position);
			Game.Until(() => globals.scHitPoints == 9, 100);
			Game.Until(() => globals.canMove, 100);
			Assert.Equal(saved.x, Cat.position.x);
			Assert.Equal("FAIL", globals.scDialogue);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void FallingOffTheBottomOfTheMapKillsTheCat()
		{
			EnterTut1();
			// The map spans downward from zero to -(mapHeight * tileSize), so 400 below that is
			// off the map.
			Cat.position = new Vector3(Cat.position.x, -(globals.mapHeight * globals.tileSize) - 400, 0);
			Game.Frames(1);
			Assert.Equal(0, globals.scHitPoints);
			Game.Until(() => globals.scHitPoints == 9, 200);
			Assert.InRange(Cat.position.x, globals.player.playerData.position.x - 200, globals.player.playerData.position.x + 200);
			Assert.True(Cat.position.y > -(globals.mapHeight * globals.tileSize));
		}

		// Return gives up and starts from the last save, but not in the tutorial.
		[Theory]
		[InlineData("TUT1", 9)]
		[InlineData("ZTG1", 0)]
		public void ReturnRespawnsOutsideTheTutorial(string zone, int hitPoints)
		{
			Enter(zone);
			// The same Return press leaves the cat at full hit points in TUT1 and drops it to zero
			// in ZTG1.
			Input.PressKey(KeyCode.Return);
			Game.Frames(1);
			Input.ReleaseKey(KeyCode.Return);
			Game.Frames(1);
			Assert.Equal(hitPoints, globals.scHitPoints);
		}

		[Fact]
		public void PoisonWaterHurtsAndThrowsTheCatOutAndASecondDipIsDeadly()
		{
			EnterTut1();
			Game.Frames(10);
			// The water tile is placed 16 units above the cat so that they overlap.
			GameObject water = (GameObject)Object.Instantiate(Resources.Load("Tiles/ALL_DM/WATER1"), Cat.position + new Vector3(0, 16, 0), Quaternion.identity);
			Game.Frames(3);
			Assert.Equal(8, globals.scHitPoints);
			Assert.Equal(CharacterState.AIRBORNE, Rcc.state);
			// The water stays in place after the first dip, and once poisonState reaches 2 the cat
			// is no longer touching it.
			Game.Until(() => globals.poisonState == 2, 50);
			Assert.False(globals.touchingPoison);

			Game.Until(() => globals.canMove && !globals.inConversation, 1000);
			// Moving the water back onto the cat gives the second, deadly dip.
			water.transform.position = Cat.position + new Vector3(0, 16, 0);
			Game.Frames(2);
			Assert.True(globals.poisoned);
			Assert.Equal("sc_r_water", Anim.CurrentClip.name);
			Game.Until(() => globals.isDead, 100);
			Game.Until(() => globals.scHitPoints == 9, 200);
			Assert.Equal(0, globals.poisonState);
			Assert.Empty(Engine.errors);
		}

		// A second dip before the first one's talk kills the cat; back at the save it has that talk (asked for here
		// as the respawn begins), and the respawn's quip, which comes during the talk, does not cut into it.
		[Fact]
		public void AfterAPoisonDeathTheFirstPoisonTalkPlaysToItsEndAndTheCatMovesOn()
		{
			EnterTut1();
			Game.Frames(10);
			GameObject water = (GameObject)Object.Instantiate(Resources.Load("Tiles/ALL_DM/WATER1"), Cat.position + new Vector3(0, 16, 0), Quaternion.identity);
			Game.Until(() => globals.poisonState == 2, 50);
			water.transform.position = Cat.position + new Vector3(0, 16, 0);
			Game.Until(() => globals.isDead, 100);
			Object.Destroy(water);
			Game.Until(() => !globals.isDead, 200);
			globals.scDialogue = "POISON";
			Game.Until(() => globals.scHitPoints == 9, 200);
			Assert.True(globals.inConversation);
			// The 2000-frame bound covers the whole first-poison talk before the cat can move
			// again.
			Game.Until(() => globals.canMove && !globals.inConversation, 2000);
			Assert.True(globals.taskArray[globals.TASKfirstPoison]);
			float x = Cat.position.x;
			Input.SetAxis("Horizontal", 1);
			Game.Frames(30);
			Assert.True(Cat.position.x > x + 200);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void TheCatsAttackHitsAnEnemyBesideItOnceTheButtonIsLetGo()
		{
			EnterTut1();
			Game.Frames(10);
			GameObject electron = (GameObject)Object.Instantiate(Resources.Load("Enemies/Electron"), Cat.position + new Vector3(90, 0, 0), Quaternion.identity);
			// The electron is added to enemiesArray and counted by hand, since the zone did not
			// spawn it.
			globals.enemiesArray[globals.totalNumberOfEnemies++] = electron;
			Game.Frames(5);
			Input.PressButton("Attack");
			Game.Frames(20);
			Assert.Matches("sc_r_attack[1-5]_(start|loop)", Anim.CurrentClip.name);
			// While the button is held, the attack only charges and the electron is still alive.
			Assert.False(electron.GetComponent<EnemyScript>().checkIfDead());
			Input.ReleaseButton("Attack");
			Game.Until(() => Anim.CurrentClip.name.EndsWith("_end"), 60);
			Game.Frames(1);
			// The hit lands one frame after an _end clip starts, and the effect records it.
			Assert.True(electron.GetComponent<EnemyScript>().checkIfDead());
			Assert.True(GameObject.Find("AttackEffect(Clone)").GetComponent<AttackEffectScript>().wasHit);
			Game.Until(() => globals.canMove && !globals.isAttacking, 100);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AnAttackOnTheRunAtNothingMisses()
		{
			EnterTut1();
			Input.SetAxis("Horizontal", 1);
			Game.Frames(20);
			Input.PressButton("Attack");
			Game.Frames(2);
			// Attacking on the run plays attackrun, and with no enemy near the effect records no
			// hit.
			Assert.Equal("sc_r_attackrun", Anim.CurrentClip.name);
			Assert.False(GameObject.Find("AttackEffect(Clone)").GetComponent<AttackEffectScript>().wasHit);
		}

		[Fact]
		public void AMovingPlatformGoesItsDistanceEachWayAndTurnsBack()
		{
			EnterTut1();
			// The lift starts at (1000, -1200) with distances of 128 across and 64 up and down,
			// both at speed 64.
			MovingPlatform lift = new GameObject("Lift", typeof(MovingPlatform)).GetComponent<MovingPlatform>();
			lift.transform.position = new Vector3(1000, -1200, 0);
			lift.lrDistMax = 128;
			lift.lrSpeed = 64;
			lift.udDistMax = 64;
			lift.udSpeed = 64;
			Game.Until(() => lift.movingLeft, 110);
			// At the turn it stands 128 left of its start, with y back at its start, each to
			// within 4 units.
			Assert.InRange(lift.transform.position.x, 1000f - 128f - 4f, 1000f - 128f + 4f);
			Assert.InRange(lift.transform.position.y, -1200f - 4f, -1200f + 4f);
			Game.Frames(50);
			// Fifty frames after the turn, x is 64 from the start and y is 64 below it.
			Assert.InRange(lift.transform.position.x, 1000f - 64f - 4f, 1000f - 64f + 4f);
			Assert.InRange(lift.transform.position.y, -1200f - 64f - 4f, -1200f - 64f + 4f);
		}

		[Fact]
		public void AQuarkPlatformDropsAfterItsTimeAndBreaksOnTheFloor()
		{
			EnterTut1();
			GameObject plat = new GameObject("QPlat", typeof(BoxCollider), typeof(Rigidbody), typeof(QPlatController));
			plat.GetComponent<Rigidbody>().useGravity = false;
			plat.GetComponent<BoxCollider>().size = new Vector3(128, 32, 10);
			// With a one-second timer, the platform still holds at frame 40, has dropped by frame
			// 60, and is destroyed after breaking.
			plat.GetComponent<QPlatController>().dropTimerMax = 1f;
			plat.transform.position = new Vector3(1000, -1300, 0);
			Game.Frames(40);
			Assert.Equal(-1300f, plat.transform.position.y);
			Game.Frames(20);
			Assert.True(plat.transform.position.y < -1300f);
			Game.Until(() => plat == null, 100);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void APropellerSlowsTheCatsFallThenPopsAndGivesTheFallBack()
		{
			EnterTut1();
			// A UUU combo and a start 1000 units up give the propeller a fall to slow.
			globals.comboInUse = "UUU";
			Cat.position += new Vector3(0, 1000, 0);
			GameObject propeller = new GameObject("Propeller", typeof(tk2dAnimatedSprite), typeof(PropellerScript));
			Game.Frames(1);
			// On its first frame the propeller makes itself a child of the cat.
			Assert.Equal(Cat, propeller.transform.parent);
			Game.Until(() => propeller.GetComponent<PropellerScript>().started, 60);
			Game.Frames(3);
			// While the propeller runs, terminal velocity and the fall speed are both -50.
			Assert.Equal(-50f, Rcc.movement.terminalVelocity);
			Assert.Equal(-50f, Rcc.pubVel.y);
			Assert.Equal(CharacterState.FALLING, Rcc.state);
			Game.Until(() => propeller == null, 300);
			// After the pop, terminal velocity returns to its default and the combo is cleared.
			Assert.Equal(globals.sCatTerminalVelocityDefault, Rcc.movement.terminalVelocity);
			Assert.Null(globals.comboInUse);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void FollowSCKeepsToTheCatOnWholePixels()
		{
			EnterTut1();
			FollowSC follower = new GameObject("Follower").AddComponent<FollowSC>();
			follower.SC = GameObject.Find("Character");
			Input.SetAxis("Horizontal", 1);
			// Seventeen frames of running leave the cat on a fractional x, so the next check tests
			// the rounding.
			Game.Frames(17);
			Assert.NotEqual(Mathf.Round(Cat.position.x), Cat.position.x);
			Game.Frames(1);
			Assert.Equal(Mathf.Round(Cat.position.x), follower.transform.position.x);
			Assert.Equal(Mathf.Round(Cat.position.y), follower.transform.position.y);
		}

		// The older animation script, in place of NewAnimScript: a hurt plays its hit, then the spring up and the tired stand.
		[Fact]
		public void NewNewAnimScriptPlaysTheHurtClips()
		{
			EnterTut1();
			GameObject sprite = GameObject.Find("S-CatCC");
			// NewAnimScript is disabled so that only the older script drives the sprite. Its mi
			// and qct links are set by hand.
			sprite.GetComponent<NewAnimScript>().enabled = false;
			NewNewAnimScript older = sprite.AddComponent<NewNewAnimScript>();
			older.mi = Game.Find<MobileInput>("Character");
			older.qct = Game.Find<QuarkComboTracker>("GUI");
			Game.Frames(2);
			globals.hurtSC(2);
			Game.Frames(2);
			// A power-2 hurt plays r_hit2, followed by the spring up and the tired stand.
			Assert.Equal("r_hit2", Anim.CurrentClip.name);
			Assert.False(globals.canMove);
			Game.Until(() => Anim.CurrentClip.name == "r_downspringup", 60);
			Game.Until(() => Anim.CurrentClip.name == "r_tiredtof", 60);
			// standing again, it idles
			Game.Until(() => Anim.CurrentClip.name == "r_bored" || Anim.CurrentClip.name.StartsWith("r_idle"), 100);
			Assert.Empty(Engine.errors);
		}

		// The tutorial's prompts stand apart, each beside its lesson: running right, the cat finds the jump prompt
		// shown at the foot of the ledge.
		[Fact]
		public void TheTutorialPromptsStandBesideTheirLessons()
		{
			EnterTut1();
			Vector3[] places = Object.FindObjectsOfType<TutorialPrompt>().Select(p => p.transform.position).ToArray();
			// Single counts p itself, so exactly one match within 64 means no other prompt stands
			// that close.
			Assert.All(places, p => Assert.Single(places, q => Vector3.Distance(p, q) < 64));
			Input.SetAxis("Horizontal", 1);
			Game.Until(() => Cat.position.x > 1800, 200);
			Input.SetAxis("Horizontal", 0);
			GameObject jump = GameObject.Find("Tut1_W(Clone)");
			Assert.InRange(Vector3.Distance(jump.transform.position, Cat.position), 0f, 400f);
			Assert.True(jump.GetComponent<TutorialPrompt>().visible);
			Assert.True(jump.GetComponent<tk2dSprite>().color.a > 0.5f);
			Assert.Empty(Engine.errors);

			// TUT2's fourteen prompts stand apart too
			Enter("TUT2");
			places = Object.FindObjectsOfType<TutorialPrompt>().Select(p => p.transform.position).ToArray();
			Assert.Equal(14, places.Length);
			Assert.All(places, p => Assert.Single(places, q => Vector3.Distance(p, q) < 64));
		}

		// Past the gluon, steps climb to the Down lesson's checkpoint: running and jumping, the cat goes up them into
		// it, and it shows its card.
		[Fact]
		public void TheCatJumpsUpTheStepsIntoTheDownLessonsCheckpoint()
		{
			EnterTut1();
			// The cat is placed at x 13100, just before the steps.
			Cat.position = new Vector3(13100, Cat.position.y, 0);
			Input.SetAxis("Horizontal", 1);
			// Up to twelve jumps of forty frames each are tried; the loop stops once TASKtutDown
			// is set.
			for (int i = 0; i < 12 && !globals.taskArray[globals.TASKtutDown]; i++)
			{
				Input.PressButton("Jump");
				Game.Frames(18);
				Input.ReleaseButton("Jump");
				Game.Frames(22);
			}
			Assert.True(globals.taskArray[globals.TASKtutDown]);
			// The checkpoint's card pauses the game while it shows.
			Assert.True(globals.paused);
			Assert.InRange(Cat.position.y, -720f, -300f);
			Assert.Empty(Engine.errors);
		}
	}
}
