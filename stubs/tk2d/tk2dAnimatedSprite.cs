// Stand-in for 2D Toolkit's tk2dAnimatedSprite (tk2d): plays clips of its library by name; time runs in Update with Time.deltaTime.
// A one-shot clip stops on its last frame and then calls animationCompleteDelegate(sprite, clipId) once.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public AnimationCompleteDelegate animationCompleteDelegate;
	public int clipId;
	[SerializeField] tk2dSpriteAnimation library;

	tk2dSpriteAnimationClip currentClip;
	float clipTime;
	bool playing;

	public tk2dSpriteAnimation anim
	{
		get { return Library(); }
		set { library = value; }
	}

	public bool Playing { get { return playing; } }
	public tk2dSpriteAnimationClip CurrentClip
	{
		get
		{
			if (currentClip == null) currentClip = DefaultClip();
			return currentClip;
		}
	}
	float ClipFps { get { return currentClip != null && currentClip.fps > 0f ? currentClip.fps : 15f; } }
	public float ClipTimeSeconds { get { return clipTime / ClipFps; } }

	void Awake() { Library(); }

	tk2dSpriteAnimation Library()
	{
		if (library == null) library = GetComponent<tk2dSpriteAnimation>();
		if (library == null) library = gameObject.AddComponent<tk2dSpriteAnimation>();
		return library;
	}

	public tk2dSpriteAnimationClip GetClipByName(string name) { return anim.GetClipByName(name); }

	public void Play() { Begin(CurrentClip, 0f); }

	public void Play(string name)
	{
		int id = anim.GetClipIdByName(name);
		if (id < 0) return;
		clipId = id;
		Begin(anim.clips[id], 0f);
	}

	public void PlayFromFrame(int frame) { Begin(CurrentClip, frame); }

	public void Stop() { playing = false; }

	public bool IsPlaying(string name) { return playing && currentClip != null && currentClip.name == name; }

	tk2dSpriteAnimationClip DefaultClip()
	{
		tk2dSpriteAnimation lib = anim;
		if (clipId >= 0 && clipId < lib.clips.Length && lib.clips[clipId] != null) return lib.clips[clipId];
		clipId = lib.GetClipIdByName("default");
		return lib.clips[clipId];
	}

	void Begin(tk2dSpriteAnimationClip clip, float startFrame)
	{
		currentClip = clip;
		clipTime = startFrame;
		playing = true;
	}

	int FrameCount() { return currentClip.frames != null && currentClip.frames.Length > 0 ? currentClip.frames.Length : 1; }

	/// <summary>
	/// Only the clip time advances here, and no sprite frame is ever shown. tk2d switches the
	/// displayed sprite as each frame of the clip is reached.
	/// </summary>
	void Update()
	{
		if (!playing || currentClip == null) return;
		clipTime += Time.deltaTime * ClipFps;
		int count = FrameCount();
		if (clipTime < count) return;
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
		{
			clipTime %= count;
			return;
		}
		clipTime = count - 1;
		playing = false;
		AnimationCompleteDelegate done = animationCompleteDelegate;
		if (done != null) done(this, clipId);
	}
}
