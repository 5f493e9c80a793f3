// The menus: the older LQ menu, the box-mode menu, the box size choice and the box loading screen.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// The older LQ menu; no scene of the game loads it by name.
		[Scene("LQ_MENU_OLD")]
		static void LqMenuOld()
		{
			Wire(Obj("Menu", null, typeof(LQMenu)).GetComponent<LQMenu>());
			Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		}

		[Scene("BOX_MENU")]
		static void BoxMenu()
		{
			Wire(Obj("Menu", null, typeof(EntryMenu)).GetComponent<EntryMenu>());
			Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		}

		[Scene("BOX_SIZE")]
		static void BoxSize()
		{
			Wire(Obj("Menu", null, typeof(LevelSizeMenu)).GetComponent<LevelSizeMenu>());
			Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		}

		[Scene("BOX_LOADING")]
		static void BoxLoading()
		{
			LoadingNext loading = Wire(Obj("Loading", null, typeof(LoadingNext)).GetComponent<LoadingNext>());
			loading.loadingImage = Obj("LoadingImage", null, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			loading.spinny = Obj("Spinny", null, typeof(tk2dAnimatedSprite)).GetComponent<tk2dAnimatedSprite>();
			loading.cam = Obj("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
			loading.cam.tag = "MainCamera";
		}
	}
}
