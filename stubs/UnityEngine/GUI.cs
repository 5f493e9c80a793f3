// Stand-in for Unity's immediate-mode GUI (UnityEngine): GUI, GUIUtility, GUIStyle, GUIStyleState, GUISkin, Event, EventType. Nothing is drawn; buttons react to the host's clicks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7 }

	public class Event
	{
		public EventType type { get; set; }
		public Vector2 mousePosition { get; set; }
		public int button { get; set; }

		public static Event current { get; set; } = new Event(EventType.Repaint, 0);

		public Event() { }

		// Captures the mouse as the event happens, in GUI coordinates (y down from the top).
		internal Event(EventType type, int button)
		{
			this.type = type;
			this.button = button;
			mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
	}

	public class GUISkin : Object { }

	public static class GUI
	{
		static readonly List<Rect> groups = new List<Rect>();

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static GUISkin skin = new GUISkin();

		/// <summary>
		/// Each frame gets the host's mouse events and one Repaint, but no Layout event as Unity
		/// would send.
		/// </summary>
		internal static void RunPasses(Action callOnGUI)
		{
			var events = new List<Event>(Input.guiEvents);
			events.Add(new Event(EventType.Repaint, 0));
			foreach (Event e in events)
			{
				Event.current = e;
				ResetState();
				callOnGUI();
			}
		}

		// The state each OnGUI starts with.
		internal static void ResetState()
		{
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			matrix = Matrix4x4.identity;
			depth = 0;
			groups.Clear();
		}

		// The group offsets, as GUIClip.Unclip adds them.
		internal static Vector2 Unclip(Vector2 p)
		{
			foreach (Rect g in groups) p += new Vector2(g.x, g.y);
			return p;
		}

		// The current event's mouse position in the coordinates of the rects being laid out now.
		static bool MouseIn(Rect position)
		{
			Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(Event.current.mousePosition.x, Event.current.mousePosition.y, 0f));
			Vector2 local = new Vector2(p.x, p.y) - Unclip(Vector2.zero);
			return position.Contains(local);
		}

		// True on the mouse-up of a click inside the rect.
		static bool Clicked(Rect position)
		{
			// Any left mouse-up inside the rect counts, wherever the press began; Unity's button
			// also needs the press to have started on it.
			return enabled && Event.current.type == EventType.MouseUp && Event.current.button == 0 && MouseIn(position);
		}

		// True in every pass while the left button is held inside the rect.
		static bool Held(Rect position)
		{
			EventType t = Event.current.type;
			bool down = t == EventType.MouseDown && Event.current.button == 0 || t == EventType.Repaint && Input.GetMouseButton(0);
			return enabled && down && MouseIn(position);
		}

		public static bool Button(Rect position, string text) { return Clicked(position); }
		public static bool Button(Rect position, Texture image) { return Clicked(position); }
		public static bool RepeatButton(Rect position, string text) { return Held(position); }
		public static bool RepeatButton(Rect position, Texture image) { return Held(position); }

		/// <summary>
		/// Labels, boxes and textures draw nothing here, unlike Unity.
		/// </summary>
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }

		public static void BeginGroup(Rect position) { groups.Add(position); }
		public static void EndGroup() { if (groups.Count > 0) groups.RemoveAt(groups.Count - 1); }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Matrix4x4 m = GUI.matrix;
			GUI.matrix = Matrix4x4.identity;
			Vector2 v = GUI.Unclip(pivotPoint);
			GUI.matrix = Matrix4x4.TRS(v, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-v, Quaternion.identity, Vector3.one) * m;
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Matrix4x4 m = GUI.matrix;
			Vector2 v = GUI.Unclip(pivotPoint);
			GUI.matrix = Matrix4x4.TRS(v, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-v, Quaternion.identity, Vector3.one) * m;
		}
	}
}
