// Moving the cat: MobileInput and the platform controller, NewAnimScript's clips and attacks, the camera,
// hurt, death and respawn, and the platform pieces that stand on their own.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MovementTests
	{
		// TUT1 as LQ_LOADING hands it to LQ_SCENE, for a player who has played before (the crowd waits to be
		// spoken to); then the frames until the camera has found the cat and the game has started.
		static void EnterTut1()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			GameCreationScript creation = new GameObject("Creation").AddComponent<GameCreationScript>();
			globals.taskArray = new bool[globals.TASKfinishedGame];
			globals.taskArray[globals.TASKplayedOnceBefore] = true;
			globals.mCache = new MapCache();
			globals.mapStorageInfos = new MapStorageInfo[] { creation.CreateMapStorageInfo("TUT1") };
			globals.currentMapStorageInfoIndex = 0;
			globals.currentZone = "TUT1";
			globals.loadedAllLevels = true;
			globals.tileMapCreated = false;
			globals.resetLQLevelValues();
			Engine.LoadScene("LQ_SCENE");
			Game.Until(() => globals.gameStarted, 300);
		}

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
			Assert.Equal(CharacterState.IDLE, Rcc.state);

			Input.SetAxis("Horizontal", 1);
			Game.Frames(30);
			Assert.Equal(CharacterState.RUNNING, Rcc.state);
			Assert.Equal("sc_r_run", Anim.CurrentClip.name);
			Assert.True(Cat.position.x > start.x + 200);
			Assert.Equal(start.y, Cat.position.y);

			Game.Until(() => Cat.position.x > 1600, 200);
			Input.PressButton("Jump");
			Game.Frames(1);
			Input.ReleaseButton("Jump");
			Game.Frames(5);
			Assert.Equal(CharacterState.AIRBORNE, Rcc.state);
			Assert.True(Cat.position.y > start.y + 50);

			Game.Until(() => Rcc.IsGrounded(0f, false), 100);
			Input.SetAxis("Horizontal", 0);
			Game.Frames(10);
			// on the ledge, two tiles above the floor
			Assert.Equal(start.y + 2 * globals.tileSize, Cat.position.y);
			Assert.InRange(Cat.position.x, 1888f, 2400f);
			Assert.NotEqual(CharacterState.AIRBORNE, Rcc.state);
			Assert.True(GameObject.Find("Camera").transform.position.x > camera + 500);
			Assert.Empty(Engine.errors);
		}
	}
}
