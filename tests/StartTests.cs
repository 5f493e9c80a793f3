/*
 * These tests drive the game's first scenes. The LOGO splash hands over to LQ_MENU when its time
 * runs out or on a click. The menu then starts a new game, or, when a save exists, it picks up the
 * saved zone.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void SplashHandsOverToTheMenuAfterItsTime()
		{
			Game.Start("LOGO");
			// After 100 frames the splash must still be showing, and it must hand over within the
			// next 300 frames.
			Game.Frames(100);
			Assert.Equal("LOGO", Application.loadedLevelName);
			Game.Until(() => Application.loadedLevelName == "LQ_MENU", 300);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void AClickOnTheSplashSkipsIt()
		{
			Game.Start("LOGO");
			Game.Frames(2);
			Input.Click(640, 360);
			Game.Frames(3);
			Assert.Equal("LQ_MENU", Application.loadedLevelName);
		}

		[Fact]
		public void MenuStartsANewGameWithoutASave()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			Assert.NotNull(globals.player);
			Assert.Equal("TUT1", globals.nextZone);
			Assert.Equal("NEW", globals.lastZone);
			Assert.True(globals.generateNewLevels);
			Assert.True(PlayerPrefs.HasKey("catInfo"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void MenuLoadsTheSaveWhenThereIsOne()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			globals.currentZone = "ZOO2";
			globals.player.saveData();
			// The zone is saved, then the game restarts, so the menu has to read ZOO2 back from
			// that save.
			Game.Restart();
			Engine.LoadScene("LQ_MENU");
			Game.Frames(2);
			Assert.Equal("ZOO2", globals.nextZone);
			Assert.Equal("SAVEGAME", globals.lastZone);
		}
	}
}
