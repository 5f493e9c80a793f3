// Stand-in for Unity's Input, Touch, Screen, Resolution, QualitySettings (UnityEngine): input is fed by the host through the public static Press/Release/Set/Click methods.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Only fingerId, position and phase are here; Unity's Touch also has deltaPosition, tapCount,
	/// pressure and other members.
	/// </summary>
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3], releaseNextFrame = new bool[3];
		static readonly List<Touch> touchList = new List<Touch>();
		internal static readonly List<Event> guiEvents = new List<Event>();

		public static Vector3 mousePosition { get; private set; }
		public static string inputString { get; private set; } = "";
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || buttonsDown.Count > 0 || mouseDown.Any(d => d); } }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
		public static bool GetButtonUp(string name) { return buttonsUp.Contains(name); }
		/// <summary>
		/// An axis that was never set gives 0 here, while Unity throws an ArgumentException for an
		/// axis not defined in its input settings.
		/// </summary>
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
		/// <summary>
		/// Gives the same value as GetAxis here; in Unity, GetAxis smooths keyboard input over
		/// frames and only GetAxisRaw gives the unsmoothed value.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

		// Unity's key names: "a".."z", "0".."9", "up", "down", "left", "right", "space", "return", "escape", ...
		static KeyCode KeyFromName(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
			}
			if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
			// Unity key names with spaces or brackets, such as "left shift" or "[1]", match no
			// KeyCode name here and throw, though Unity accepts them.
			return Enum.TryParse(name, true, out KeyCode k) ? k : throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// ---- host side ----
		public static void PressKey(KeyCode key) { if (keys.Add(key)) keysDown.Add(key); }
		public static void ReleaseKey(KeyCode key) { if (keys.Remove(key)) keysUp.Add(key); }
		public static void PressButton(string name) { if (buttons.Add(name)) buttonsDown.Add(name); }
		public static void ReleaseButton(string name) { if (buttons.Remove(name)) buttonsUp.Add(name); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void TypeString(string text) { inputString += text; }

		// Screen coordinates as Unity's Input has them: pixels from the bottom-left corner.
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }

		public static void PressMouseButton(int button)
		{
			if (mouse[button]) return;
			mouse[button] = mouseDown[button] = true;
			guiEvents.Add(new Event(EventType.MouseDown, button));
		}

		public static void ReleaseMouseButton(int button)
		{
			if (!mouse[button]) return;
			mouse[button] = false;
			mouseUp[button] = true;
			guiEvents.Add(new Event(EventType.MouseUp, button));
		}

		// A click at GUI coordinates (pixels from the top-left corner, as OnGUI rects are):
		// the left button goes down in this frame and up in the next one.
		public static void Click(float guiX, float guiY)
		{
			mousePosition = new Vector3(guiX, Screen.height - guiY, 0f);
			PressMouseButton(0);
			releaseNextFrame[0] = true;
		}

		public static void BeginTouch(int fingerId, Vector2 position) { touchList.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began }); }
		public static void MoveTouch(int fingerId, Vector2 position) { SetTouch(fingerId, position, TouchPhase.Moved); }
		public static void EndTouch(int fingerId, Vector2 position) { SetTouch(fingerId, position, TouchPhase.Ended); }

		static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			int i = touchList.FindIndex(t => t.fingerId == fingerId);
			if (i >= 0) touchList[i] = new Touch { fingerId = fingerId, position = position, phase = phase };
		}

		internal static void EndFrame()
		{
			keysDown.Clear(); keysUp.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); guiEvents.Clear();
			inputString = "";
			Array.Clear(mouseDown); Array.Clear(mouseUp);
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++) touchList[i] = new Touch { fingerId = touchList[i].fingerId, position = touchList[i].position, phase = TouchPhase.Stationary };
			for (int b = 0; b < releaseNextFrame.Length; b++)
				if (releaseNextFrame[b]) { releaseNextFrame[b] = false; ReleaseMouseButton(b); }
		}

		internal static void Reset()
		{
			EndFrame();
			keys.Clear(); buttons.Clear(); axes.Clear(); touchList.Clear(); guiEvents.Clear();
			Array.Clear(mouse); Array.Clear(mouseUp); Array.Clear(releaseNextFrame);
			mousePosition = Vector3.zero;
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		static Resolution[] resolutionList;
		/// <summary>
		/// Width and height can be set directly here, whereas Unity's Screen.width and height are
		/// read-only; SetResolution below also applies at once, while Unity switches only after the
		/// frame ends.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;

		// The resolutions the display offers; the host may set them, otherwise only the current size.
		public static Resolution[] resolutions
		{
			get { return resolutionList ?? new[] { new Resolution { width = width, height = height, refreshRate = 60 } }; }
			set { resolutionList = value; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum QualityLevel { Fastest = 0, Fast = 1, Simple = 2, Good = 3, Beautiful = 4, Fantastic = 5 }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Good;
	}
}
