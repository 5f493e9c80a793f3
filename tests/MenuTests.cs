/*
 * Drives the menu scenes (LQ_MENU, LQ_MENU_OLD, BOX_MENU and BOX_SIZE) through simulated keys and
 * clicks, then checks which scene each choice loads and what it leaves in globals for the next
 * scene. Tap and Click step frames after each input, so the menu has handled it before the test
 * asserts. StartLQMenu has to run before any click on LQ_MENU. Game.Restart between two phases
 * lets a test check what the menu reads back from what the first phase stored.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Press and release fall in separate frames, so the key-down and the key-up are each seen
		/// on a frame of their own.
		/// </summary>
		static void Tap(KeyCode key)
		{
			Input.PressKey(key);
			Game.Frames(1);
			Input.ReleaseKey(key);
			Game.Frames(1);
		}

		/// <summary>
		/// Three frames after the click give the button time to act before the caller asserts.
		/// </summary>
		static void Click(float x, float y)
		{
			Input.Click(x, y);
			Game.Frames(3);
		}

		// LQ_MENU: two keys skip the logos, the buttons answer a second after the title is in.
		static void StartLQMenu()
		{
			Game.Frames(2);
			Tap(KeyCode.Return);
			Tap(KeyCode.Return);
			Game.Frames(60);
		}

		[Fact]
		public void EnterTheZooLoadsTheGameOnceTheVoiceLineHasEnded()
		{
			Game.Start("LQ_MENU");
			StartLQMenu();
			Click(1031, 197);
			AudioSource voice = Game.Find<AudioSource>("Effects");
			Assert.True(voice.isPlaying);
			// Shortening the clip bounds the wait. After 100 frames the scene is still LQ_MENU,
			// which shows the load waits for the voice line and does not fire on the click.
			voice.clip.length = 3f;
			Game.Frames(100);
			Assert.Equal("LQ_MENU", Application.loadedLevelName);
			// Once loading begins, the voice has stopped and the menu has chosen LQ_SCENE, not the
			// box game, as the scene after loading.
			Game.Until(() => Application.loadedLevelName == "LQ_LOADING", 200);
			Assert.False(voice.isPlaying);
			Assert.Equal("LQ_SCENE", globals.loadNextScene);
			Assert.False(globals.thisIsTheBox);
		}

		[Fact]
		public void EscapeThenReturnQuitsTheGame()
		{
			Game.Start("LQ_MENU");
			StartLQMenu();
			// Escape then Return only raises the quit request: the scene stays LQ_MENU.
			Tap(KeyCode.Escape);
			Tap(KeyCode.Return);
			Game.Until(() => Engine.quitRequested, 200);
			Assert.Equal("LQ_MENU", Application.loadedLevelName);
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void OptionsChosenInTheMenuComeBackOnTheNextStart()
		{
			Game.Fresh();
			// The presets are out of order, so the later check on 1920 shows the click picked the
			// largest preset, not simply the last entry.
			Screen.resolutions = new[] { new Resolution { width = 800, height = 600 }, new Resolution { width = 1920, height = 1080 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 } };
			Engine.LoadScene("LQ_MENU");
			StartLQMenu();
			// Down arrow and twelve frames bring up the screen that the clicks below aim at.
			Tap(KeyCode.DownArrow);
			Game.Frames(12);
			Click(272, 154);	// voice 3
			Click(248, 212);	// music 2
			Click(248, 271);	// effects 2
			Click(333, 328);	// window mode
			Click(162, 382);	// French
			Click(80, 328);		// the largest resolution preset
			Assert.Equal(1920, Screen.width);
			Assert.False(Screen.fullScreen);
			Tap(KeyCode.Escape);
			Tap(KeyCode.Escape);
			Tap(KeyCode.Return);
			Game.Until(() => Engine.quitRequested, 200);

			// The values are read after a quit and a restart, so they must have been stored, not
			// only held in globals.
			Game.Restart();
			Engine.LoadScene("LQ_MENU");
			Game.Frames(2);
			Assert.Equal(0.5f, globals.voiceLevel);
			Assert.Equal(0.33f, globals.musicLevel);
			Assert.Equal(0.2f, globals.soundLevel);
			Assert.Equal("FRA", globals.language);
			Assert.True(globals.subtitlesOn);
			Assert.False(globals.fullScreen);
			Assert.Equal(1920, globals.resolution_x);
			Assert.Equal(1080, globals.resolution_y);
			// The language is FRA, yet the key still gives English, as the last test shows for
			// French.
			Assert.Equal("Voice", Localization.Translate("menu_voice"));
		}

		[Fact]
		public void ClearingDataAsksTwiceAndStartsOver()
		{
			Game.Start("LQ_MENU");
			Game.Frames(2);
			// A saved player with zone ZOO2 makes that zone the one the next start offers.
			globals.currentZone = "ZOO2";
			globals.player.saveData();
			Game.Restart();
			Engine.LoadScene("LQ_MENU");
			StartLQMenu();
			Tap(KeyCode.DownArrow);
			Game.Frames(12);
			Click(211, 506);	// clear data
			Click(260, 513);	// cancel
			Assert.Equal("ZOO2", globals.nextZone);
			Click(211, 506);
			// Only the second confirmation clears: nextZone and lastZone are reset for a new game,
			// and the stored catInfo no longer holds ZOO2.
			Click(171, 513);	// clear it
			Assert.Equal("TUT1", globals.nextZone);
			Assert.Equal("NEW", globals.lastZone);
			Assert.True(globals.generateNewLevels);
			Assert.DoesNotContain("ZOO2", PlayerPrefs.GetString("catInfo"));
		}

		[Fact]
		public void OlderLQMenuEntersANewGameAfterTheLidCloses()
		{
			Game.Start("LQ_MENU_OLD");
			Game.Frames(220);
			Click(853, 281);
			// The scene does not change on the click itself; loading follows within 300 frames.
			Assert.Equal("LQ_MENU_OLD", Application.loadedLevelName);
			Game.Until(() => Application.loadedLevelName == "LQ_LOADING", 300);
			Assert.Equal("TUT1", globals.nextZone);
			Assert.Equal("LQ_SCENE", globals.loadNextScene);
			Game.Until(() => Application.loadedLevelName == "LQ_SCENE", 1000);
			Assert.Empty(Engine.errors);
		}

		/// <summary>
		/// Each row gives a button position, the scene it loads and the loadNextScene it leaves.
		/// The size button goes straight to BOX_SIZE, the others through BOX_LOADING.
		/// </summary>
		[Theory]
		[InlineData(853, 281, "BOX_SIZE", "BOX_SIZE")]
		[InlineData(830, 429, "BOX_LOADING", "BOX_SCENE")]
		[InlineData(959, 570, "BOX_LOADING", "LQ_SCENE")]
		public void BoxMenuButtonsLoadTheirScenes(float x, float y, string scene, string next)
		{
			Game.Start("BOX_MENU");
			Game.Frames(220);
			Click(x, y);
			Game.Until(() => Application.loadedLevelName == scene, 300);
			Assert.Equal(next, globals.loadNextScene);
			Assert.Empty(Engine.errors);
		}

		[Theory]
		[InlineData(371, 455, 32)]
		[InlineData(580, 412, 48)]
		[InlineData(849, 375, 64)]
		public void BoxSizeChoiceSizesTheMapAndLoadingGoesOnToTheGame(float x, float y, int width)
		{
			Game.Start("BOX_SIZE");
			Game.Frames(5);
			Click(x, y);
			Assert.Equal(width, globals.mapWidth);
			Game.Until(() => Application.loadedLevelName == "BOX_LOADING", 200);
			Assert.Equal("BOX_SCENE", globals.loadNextScene);
			// Loading holds for at least 50 frames, then hands over within the next 100.
			Game.Frames(50);
			Assert.Equal("BOX_LOADING", Application.loadedLevelName);
			Game.Until(() => Application.loadedLevelName == "BOX_SCENE", 100);
		}

		[Fact]
		public void LanguageFilesGiveTheTextsAndOtherLanguagesFallBackToEnglish()
		{
			Game.Fresh();
			Localization.SetLanguageCode("FRA");
			Assert.Equal("Voice", Localization.Translate("menu_voice"));
			Assert.Equal("Oh, COME ON!", Localization.Translate("cutscene_150"));
			// The segment takes its line from the key GU0301, not from the text passed in.
			ConvoSegment line = new ConvoSegment("guard_", "TALK", "talk", true, "GU0301", "text given by the code");
			Assert.Equal("Heh? Oh! Hooray! We're saved! Schrödinger's Cat is here!", line.dialogueText);
			// An unknown key gives a marked placeholder and found set to false.
			Assert.Equal("[ MISSING-TEXT for key NO_SUCH_KEY ]", Localization.Translate("NO_SUCH_KEY", out bool found));
			Assert.False(found);
		}
	}
}
