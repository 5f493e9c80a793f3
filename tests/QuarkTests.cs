// Quarks: the cat picking them up into its cloud and the HUD's tallies, popped quarks going back, the world tallies.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test drives the game through Game, Input and globals and ends by checking globals,
	/// components or Engine.errors.
	/// </summary>
	public class QuarkTests
	{
		/// <summary>
		/// The cat is looked up by name on every access, so it is found again after a zone is
		/// entered anew.
		/// </summary>
		static GameObject Cat { get { return GameObject.Find("Character"); } }

		// A zone whose quarks have landed.
		static void EnterTutorial()
		{
			LevelTests.Enter("TUT1");
			Game.Frames(60);
		}

		// The cat steps onto a visible quark of the given tag; the physics of the next frames lets it touch the quark.
		static GameObject StepOnto(string tag)
		{
			// Only the first totalNumberOfQuarks entries of quarksArray count as live quarks;
			// First throws if no visible quark carries the tag.
			GameObject quark = globals.quarksArray.Take(globals.totalNumberOfQuarks).First(q => q != null && q.tag == tag && q.GetComponent<QuarkActions>().isVisible);
			Cat.transform.position = quark.transform.position;
			Game.Frames(2);
			return quark;
		}

		/// <summary>
		/// The field is looked up by name on the target's runtime type, public or not, so the HUD's
		/// inner counts and sizes can be checked.
		/// </summary>
		internal static object Private(object target, string field)
		{
			return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
		}

		[Fact]
		public void TheCatWalkingIntoQuarksPutsThemIntoItsCloudAndTheTallies()
		{
			ConversationTests.Enter("TUT1", "QPOND");
			Game.Frames(60);
			int downs = globals.quarkCount[globals.DownQ];
			// This is the nearest up quark to the right of the cat: quarks are ordered by x and
			// the first is taken.
			GameObject up = globals.quarksArray.Take(globals.totalNumberOfQuarks).Where(q => q.tag == "QU" && q.transform.position.x > Cat.transform.position.x).OrderBy(q => q.transform.position.x).First();
			Input.SetAxis("Horizontal", 1);
			// The cat walks right for at most 600 frames, until the first up quark is counted.
			Game.Until(() => globals.quarkCount[globals.UpQ] == 1, 600);
			Assert.True(globals.quarkCount[globals.DownQ] > downs);
			// The whole tally array is compared, entry by entry, with the cloud's own counts.
			Assert.Equal(globals.quarkCount, Game.Find<CloudObjectScript>("CloudObject").numberOfQuarksInCloud);
			Assert.False(up.GetComponent<QuarkActions>().isVisible);
			Assert.Equal(globals.quarkCount[globals.DownQ], globals.player.playerData.STATdownsCollected);
			// One more frame lets the HUD read the new tallies before its fields are checked.
			Game.Frames(1);
			UIQuarkCount hud = Game.Find<UIQuarkCount>("GUI");
			Assert.Equal(1, Private(hud, "UCount"));
			Assert.Equal(globals.quarkCount[globals.DownQ], Private(hud, "DCount"));
			Assert.Empty(Engine.errors);
		}

		[Fact]
		public void PoppedQuarksGoBackToWhereTheyWereFoundOrToACheckpoint()
		{
			EnterTutorial();
			GameObject up = StepOnto("QU");
			Vector3 home = up.GetComponent<QuarkActions>().respawnPosition;
			// The cat is moved 512 units left, so the pop happens away from the up quark's home.
			Cat.transform.position += new Vector3(-512, 0, 0);
			int quarks = globals.totalNumberOfQuarks;
			// A combo ends: its quarks pop out of it, the collected up quark and a down quark the cat never picked up here.
			GameObject pop = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("PopEffect"), Cat.transform.position, Quaternion.identity);
			pop.tag = "DUU";
			// A destroyed GameObject compares as null, so this waits, for at most 1500 frames,
			// until the effect removes itself.
			Game.Until(() => !pop, 1500);
			Assert.True(up.GetComponent<QuarkActions>().isVisible);
			Assert.InRange(up.transform.position.x - home.x, -64f, 64f);
			// Quarks that come back as new ones are appended at the end of the live part of
			// quarksArray.
			Assert.Equal(quarks + 2, globals.totalNumberOfQuarks);
			Assert.Equal("QD", globals.quarksArray[quarks].tag);
		}

		[Fact]
		public void ClickingATallyPutsItsQuarkIntoTheCombo()
		{
			EnterTutorial();
			StepOnto("QU");
			UIQuarkCount hud = Game.Find<UIQuarkCount>("GUI");
			float scale = (float)Private(hud, "myOverride");
			Texture2D tally = (Texture2D)Private(hud, "TALLY_U");
			// The tally's rectangle is rebuilt as the HUD sizes it: x counts back from the
			// screen's right edge, and every length is scaled. With width 1280, TALLY_U_StartX 100
			// and a scale of 0.5, the left side is at x 1230.
			Rect rect = new Rect(Screen.width - (float)Private(hud, "TALLY_U_StartX") * scale, (float)Private(hud, "TALLY_U_StartY") * scale, tally.width * scale, tally.height * scale);
			Input.Click(rect.center.x, rect.center.y);
			Game.Frames(2);
			QuarkComboTracker qct = Game.Find<QuarkComboTracker>("GUI");
			Assert.Equal(1, qct.quarkComboCount);
			Assert.Equal(globals.UpQ, qct.quarkCombo[0]);
		}

		[Fact]
		public void WorldTalliesShowTheLooseParticles()
		{
			LevelTests.Enter("ZOO");
			Tally tally = UnityEngine.Object.FindObjectsOfType<Tally>().First(t => !t.showThisAreaOnly);
			globals.gluonsLoose = 12;
			globals.leptonsLoose = 3;
			Game.Frames(1);
			// A digit's shown frame is its clip time times fps, rounded. Each digit sprite shows
			// its number as that frame.
			int Frame(tk2dAnimatedSprite digit) => (int)Math.Round(digit.ClipTimeSeconds * digit.CurrentClip.fps);
			// For 12 gluons the ones digit is 2 and the tens digit is 1. For 3 leptons the ones
			// digit is 3, and the unused tens digit is hidden by a clear color.
			Assert.Equal(2, Frame(tally.GluonOnes));
			Assert.Equal(1, Frame(tally.GluonTens));
			Assert.Equal(3, Frame(tally.LeptonOnes));
			Assert.Equal(Color.clear, tally.LeptonTens.color);
		}
	}
}
