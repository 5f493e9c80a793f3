// Stand-in for 2D Toolkit's animation library (tk2d): tk2dSpriteAnimation, tk2dSpriteAnimationClip, tk2dSpriteAnimationFrame.
// A name the library does not hold still gives a clip (8 frames at 15 fps, looping when its name says "loop"), made once and kept.
using System;
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public int GetClipIdByName(string name)
	{
		if (name == null) return -1;
		for (int i = 0; i < clips.Length; i++)
			if (clips[i] != null && clips[i].name == name) return i;
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
		clip.name = name;
		clip.fps = 15f;
		clip.frames = new tk2dSpriteAnimationFrame[8];
		for (int i = 0; i < clip.frames.Length; i++) clip.frames[i] = new tk2dSpriteAnimationFrame { spriteId = i };
		clip.wrapMode = name.IndexOf("loop", StringComparison.OrdinalIgnoreCase) >= 0 ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once;
		Array.Resize(ref clips, clips.Length + 1);
		clips[clips.Length - 1] = clip;
		return clips.Length - 1;
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		int id = GetClipIdByName(name);
		return id < 0 ? null : clips[id];
	}
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 15f;
	public WrapMode wrapMode = WrapMode.Once;
}

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public int spriteId;
}
