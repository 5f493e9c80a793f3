// Stand-in for Unity's audio (UnityEngine): AudioSource and AudioClip. No sound is made; a source plays for its clip's length in game time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		bool playing, paused;
		float playedBefore, startedAt, oneShotEnd = float.NegativeInfinity;

		float Duration(AudioClip c) { return c == null ? 0f : pitch > 0f ? c.length / pitch : c.length; }

		public bool isPlaying
		{
			get
			{
				if (Time.time < oneShotEnd) return true;
				if (!playing || paused) return false;
				return loop || playedBefore + Time.time - startedAt < Duration(clip);
			}
		}

		// Resumes after Pause, otherwise starts the clip from its beginning.
		public void Play()
		{
			if (!(playing && paused)) playedBefore = 0f;
			playing = true;
			paused = false;
			startedAt = Time.time;
		}

		public void PlayOneShot(AudioClip clip)
		{
			oneShotEnd = System.Math.Max(oneShotEnd, Time.time + Duration(clip));
		}

		public void Pause()
		{
			if (!playing || paused) return;
			playedBefore += Time.time - startedAt;
			paused = true;
		}

		public void Stop()
		{
			playing = paused = false;
			oneShotEnd = float.NegativeInfinity;
		}
	}
}
