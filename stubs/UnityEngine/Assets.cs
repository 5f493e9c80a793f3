// Stand-in for Unity's asset objects (UnityEngine): Texture, Texture2D, Font, MovieTexture, TextAsset, Material, LineRenderer. Blank, with a public parameterless constructor for Resources' placeholders.
namespace UnityEngine
{
	public class Texture : Object
	{
		/// <summary>
		/// Every texture here is 64 by 64, unlike Unity, where width and height come from the image
		/// itself.
		/// </summary>
		public int width = 64;
		public int height = 64;
	}

	public class Texture2D : Texture { }

	public class Font : Object { }

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset() { text = ""; }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() { return text; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	// Plays for its length in game time, like a video would.
	public class MovieTexture : Texture
	{
		public float length = 3f;
		bool playing, paused;
		float playedBefore, startedAt;
		AudioClip sound;

		public bool isReadyToPlay { get { return true; } }
		public AudioClip audioClip { get { return sound ??= new AudioClip { name = name, length = length }; } }
		public bool isPlaying { get { return playing && !paused && playedBefore + Time.time - startedAt < length; } }

		public void Play()
		{
			if (!(playing && paused)) playedBefore = 0f;
			playing = true;
			paused = false;
			startedAt = Time.time;
		}

		public void Pause()
		{
			if (!playing || paused) return;
			playedBefore += Time.time - startedAt;
			paused = true;
		}

		public void Stop() { playing = paused = false; }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[0];
		public float startWidth, endWidth;

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}
}
