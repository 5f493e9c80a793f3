// The first scenes: the splash and the LQ main menu.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Program loads LOGO when no scene is named.
		/// </summary>
		[Scene("LOGO")]
		static void Logo()
		{
			Wire(Obj("LoadingLogo", null, typeof(LoadingLogo)).GetComponent<LoadingLogo>());
			// The SteamManager's Awake marks it DontDestroyOnLoad, so it can outlive the splash.
			Obj("SteamManager", null, typeof(SteamManager));
		}

		[Scene("LQ_MENU")]
		static void LqMenu()
		{
			LQMenuNew menu = Wire(Obj("Menu", null, typeof(AudioSource), typeof(LQMenuNew)).GetComponent<LQMenuNew>());
			menu.options_flaglights = Arts<Texture2D>(7);
			Obj("Effects", null, typeof(AudioSource));
			Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		}
	}
}
