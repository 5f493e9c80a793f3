// The loading scene between the menu and the zones: LQLoading shows the tip and the cat's run while
// GameCreationScript builds or reads back the zones.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		[Scene("LQ_LOADING")]
		static void LqLoading()
		{
			GameObject cam = Obj("Main Camera", null, typeof(Camera));
			cam.tag = "MainCamera";
			LQLoading loading = Obj("Loading", null, typeof(LQLoading), typeof(GameCreationScript)).GetComponent<LQLoading>();
			loading.vignette = Obj("Vignette", cam.transform, typeof(tk2dSprite)).GetComponent<tk2dSprite>();
			loading.sc = Obj("SC", cam.transform, typeof(tk2dAnimatedSprite)).GetComponent<tk2dAnimatedSprite>();
			loading.spinny = Obj("Spinny", cam.transform, typeof(tk2dAnimatedSprite)).GetComponent<tk2dAnimatedSprite>();
			loading.cam = cam.GetComponent<Camera>();
		}
	}
}
