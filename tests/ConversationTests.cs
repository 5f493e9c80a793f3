// Conversations and tasks: NPCs talking in built zones (ConvoHandler and the NPC scripts), choices, skips,
// the tasks they set and save, and the charms the cat picks up.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ConversationTests
	{
		// A new game's zones, then the zone entered as the cat comes in from the zone named.
		internal static void Enter(string zone, string from)
		{
			// The menu runs two frames first; the new game made after it supplies the
			// mapStorageInfos searched below.
			Game.Start("LQ_MENU");
			Game.Frames(2);
			// Steam has to be running for an achievement to be recorded, as
			// AchievementsAreRecordedOnlyWhileSteamRuns shows; the guard test reads one back.
			new GameObject("SteamManager", typeof(SteamManager));
			new GameObject("Creation").AddComponent<GameCreationScript>().CreateNewGame();
			globals.loadedAllLevels = true;
			// Gives -1 if no map storage info has that zone name.
			globals.currentMapStorageInfoIndex = Array.FindIndex(globals.mapStorageInfos, m => m.ZoneName == zone);
			globals.lastZone = from;
			globals.currentZone = zone;
			// While this is false, Level builds the zone again; it turns true once the map is
			// built.
			globals.tileMapCreated = false;
			globals.resetLQLevelValues();
			Engine.LoadScene("LQ_SCENE");
			Game.Frames(3);
		}

		static GameObject Cat { get { return GameObject.Find("Character"); } }

		/// <summary>
		/// Down for one frame and up for the next, so the key is seen going down exactly once.
		/// </summary>
		static void Tap(KeyCode key)
		{
			Input.PressKey(key);
			Game.Frames(1);
			Input.ReleaseKey(key);
			Game.Frames(1);
		}

		// Walks the cat right (or left) until the condition holds.
		static void Walk(float direction, Func<bool> until)
		{
			// The axis goes back to 0 once the condition holds; Until fails the test after 600
			// frames.
			Input.SetAxis("Horizontal", direction);
			Game.Until(until, 600);
			Input.SetAxis("Horizontal", 0);
		}

		/// <summary>
		/// Null while convoIndex is out of range, which includes the 99 of the choice state.
		/// </summary>
		static ConvoSegment Segment(ConvoHandler h) { return h.convo != null && h.convoIndex >= 0 && h.convoIndex < h.convo.Length ? h.convo[h.convoIndex] : null; }
		static bool Talking(ConvoHandler h, string key) { ConvoSegment s = Segment(h); return s != null && s.action == "TALK" && s.soundFile == key; }
		/// <summary>
		/// A convoIndex of 99 marks the handler waiting on a choice.
		/// </summary>
		static bool Choosing(ConvoHandler h) { return h.convoIndex == 99 && h.nextChoiceText != null; }

		// Waits for the choice bubbles to be up, answers with an arrow key, and gives the choices that were offered.
		static string[] Choose(ConvoHandler h, KeyCode arrow)
		{
			Game.Until(() => Choosing(h), 2000);
			Game.Frames(30);
			// Read before the tap, which moves the handler on.
			string[] offered = h.nextChoiceText;
			Tap(arrow);
			return offered;
		}

		/// <summary>
		/// Restart keeps the save folder, so this player data is what was saved, not what was in
		/// memory.
		/// </summary>
		static CatData Saved()
		{
			Game.Restart();
			Engine.LoadScene("LQ_MENU");
			Game.Frames(2);
			return globals.player.playerData;
		}

		[Fact]
		public void TheGuardTalksToTheCatWalkingUpAndTheChoicesTakenLeadToTheBundlesTheyNameAndTheTaskSaved()
		{
			Enter("TUT1", "QPOND");
			Guard guard = UnityEngine.Object.FindObjectOfType<Guard>();
			ConvoHandler h = guard.GetComponent<ConvoHandler>();
			// Left of the guard and out of its scRange, so nothing starts until the cat walks
			// right.
			Cat.transform.position = new Vector3(6400, Cat.transform.position.y, 0);
			Game.Frames(5);
			Assert.False(globals.inConversation);
			Walk(1, () => globals.inConversation);
			Assert.True(Cat.transform.position.x >= guard.transform.position.x - h.scRange);
			Game.Frames(2);
			Assert.False(globals.canMove);

			Game.Until(() => Talking(h, "GU0301"), 1000);
			Assert.Equal("Heh? Oh! Hooray! We're saved! Schrödinger's Cat is here!", Segment(h).dialogueText);
			string[] offered = Choose(h, KeyCode.DownArrow);
			// Text starting with "[" is a missing translation, as the MISSING-TEXT allowance in
			// EveryNpcStartsWithItsBundlesInEnglish shows.
			Assert.Equal(new[] { "GU_LEMMEATEM", "GU_WHATHAPPENED", "GU_WHATISZOO" }.Select(k => Localization.Translate(k)), offered);
			Assert.DoesNotContain(offered, t => t.StartsWith("["));
			// guard.convoIndex counts the Guard's bundles, not the handler's segments.
			Assert.Equal(3, guard.convoIndex);
			Choose(h, KeyCode.DownArrow);
			Assert.Equal(4, guard.convoIndex);
			Game.Until(() => globals.taskArray[globals.TASKspokenToGuard], 2000);
			Choose(h, KeyCode.DownArrow);
			Assert.Equal(7, guard.convoIndex);
			Game.Until(() => !globals.inConversation, 2000);
			Assert.True(globals.canMove);
			Assert.True(Steamworks.SteamUserStats.GetAchievement("NEW_CONVERSATIONALIST_17", out bool conversationalist) && conversationalist);
			Assert.Empty(Engine.errors);
			Assert.True(Saved().tasks[globals.TASKspokenToGuard]);
		}

		// Space ends a segment; three of them, each as a line starts, skip to the NPC's skip prompt, whose "yes" bundle runs.
		[Fact]
		public void SpaceSkipsALineAndThreeQuickSkipsOfferTheSkipPrompt()
		{
			Enter("TUT1", "QPOND");
			Guard guard = UnityEngine.Object.FindObjectOfType<Guard>();
			ConvoHandler h = guard.GetComponent<ConvoHandler>();
			Cat.transform.position = new Vector3(6400, Cat.transform.position.y, 0);
			Game.Frames(5);
			Walk(1, () => globals.inConversation);
			foreach (string line in new[] { "SC0305", "GU0301", "GU0302" })
			{
				Game.Until(() => Talking(h, line), 1000);
				int at = h.convoIndex;
				Tap(KeyCode.Space);
				Game.Frames(2);
				// Each space moves the handler off the line it was on.
				Assert.NotEqual(at, h.convoIndex);
			}
			string[] offered = Choose(h, KeyCode.LeftArrow);
			// Five choice slots, only the middle two used; the left arrow leads to bundle 21,
			// which sets the same task as the full talk.
			Assert.Equal(new[] { null, Localization.Translate("GU_SKIPNO"), Localization.Translate("GU_SKIPYES"), null, null }, offered);
			Assert.Equal(21, guard.convoIndex);
			Game.Until(() => globals.taskArray[globals.TASKspokenToGuard], 2000);
			Assert.Empty(Engine.errors);
		}

		// The zoo's charm: the cat lands on it, it plays FOUND, then counts, sets its task, makes the cat speak,
		// saves, and the nucleus door shows the charms still wanted.
		[Fact]
		public void AZooCharmPickedUpIsCountedSavedAndShownAtTheNucleusDoor()
		{
			Enter("ZOO", "ZTL1");
			TaskObject charm = UnityEngine.Object.FindObjectOfType<TaskObject>();
			Assert.Equal(globals.TASKcharmZOO, charm.myTaskIndex);
			NucleusDoor door = UnityEngine.Object.FindObjectOfType<NucleusDoor>();
			Vector3 doorAt = GameObject.Find("Door").transform.localPosition;
			Cat.transform.position = charm.transform.position + new Vector3(100, 0, 0);
			Game.Frames(5);
			Assert.Equal(string.Empty, globals.scDialogue);
			// From 100 px off no dialogue started; on top of the charm, FOUND plays within two
			// frames while the task still waits.
			Cat.transform.position = charm.transform.position;
			Game.Frames(2);
			Assert.True(charm.GetComponent<tk2dAnimatedSprite>().IsPlaying("FOUND"));
			Assert.False(globals.taskArray[globals.TASKcharmZOO]);
			Game.Until(() => globals.taskArray[globals.TASKcharmZOO], 100);
			Game.Frames(2);
			Assert.Null(GameObject.Find(charm.name));
			Assert.Equal(1, globals.charmCount);
			Assert.Equal(1, globals.player.playerData.charmsCarry);
			Assert.Equal(1, globals.player.playerData.charmsCollected);
			ConvoHandler cat = GameObject.Find("Character/S-CatCC").GetComponent<ConvoHandler>();
			Assert.Contains(cat.convo[0], UnityEngine.Object.FindObjectOfType<SCDialogue>().convoBundles[8].segmentArray);
			Assert.False(door.doorIsOpen);
			Assert.Equal(doorAt, GameObject.Find("Door").transform.localPosition);
			// With one charm in, the floats and spins shown add up to charmsEnough: 3 floats and
			// charmsEnough - 3 spins.
			Assert.Equal(3, Enumerable.Range(1, 6).Count(i => GameObject.Find("CharmFloat" + i) != null));
			Assert.Equal(globals.player.playerData.charmsEnough - 3, Enumerable.Range(1, 8).Count(i => GameObject.Find("CharmSpin" + i) != null));
			Assert.Empty(Engine.errors);
			CatData saved = Saved();
			Assert.True(saved.tasks[globals.TASKcharmZOO]);
			Assert.Equal(1, saved.charmsCollected);
		}

		// Every NPC script sets up its handler and bundles, and every line and question it has is English text.
		[Fact]
		public void EveryNpcStartsWithItsBundlesInEnglish()
		{
			Enter("QPOND", "NEW");
			string[] npcs = { "Guard", "Crowd", "Tut1Exit", "GellmannBoson", "GellmannNucleus", "Burton", "Weinberg", "Thomson", "Daldarex", "Higgs", "HiggsFoot", "HiggsDoor", "HiggsHair", "HeadZoo", "Tauon", "Strangelet", "TauonEnd", "BosonEnd", "BosonEnd2", "GluonEnd", "FirstAntiquark" };
			for (int i = 0; i < npcs.Length; i++)
				UnityEngine.Object.Instantiate(Resources.Load("NPCs/NPC_" + npcs[i]), new Vector3(-20000 - 2000 * i, 0, 0), Quaternion.identity);
			Game.Frames(3);
			ConvoHandler[] handlers = UnityEngine.Object.FindObjectsOfType<ConvoHandler>();
			// One more for the cat's own handler on Character/S-CatCC.
			Assert.Equal(npcs.Length + 1, handlers.Length);
			foreach (ConvoHandler h in handlers)
			{
				// The scripts differ in type, so the NPC script is found by its public
				// convoBundles field.
				MonoBehaviour npc = h.GetComponents<MonoBehaviour>().First(m => m.GetType().GetField("convoBundles") != null);
				ConvoBundle[] bundles = (ConvoBundle[])npc.GetType().GetField("convoBundles").GetValue(npc);
				Assert.True(h.myAnim != null && h.prefix != null && bundles.Length > 0, npc.GetType().Name);
				Assert.All(bundles.SelectMany(b => b.segmentArray), s => Assert.False(s.dialogueText != null && s.dialogueText.StartsWith("["), s.soundFile));
				// A negative choice leads nowhere; only questions of bundles a choice reaches are
				// checked, and one missing-text form is let through.
				Assert.All(bundles.SelectMany(b => b.choice).Where(c => c >= 0).Select(c => bundles[c].question), q => Assert.False(q.StartsWith("[") && q != "[ MISSING-TEXT for key Nope. ]", q));
			}
			// the one-bundle endings, once talked to and walked past, do not ask for a second bundle
			foreach (MonoBehaviour end in new MonoBehaviour[] { UnityEngine.Object.FindObjectOfType<GluonEnd>(), UnityEngine.Object.FindObjectOfType<FirstAntiquark>() })
			{
				((bool[])end.GetType().GetField("convoDone").GetValue(end))[0] = true;
				end.transform.position = Cat.transform.position - new Vector3(1000, 0, 0);
			}
			Game.Frames(3);
			Assert.Empty(Engine.errors);
		}
	}
}
