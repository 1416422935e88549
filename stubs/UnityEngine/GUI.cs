// Stand-in for the engine's immediate-mode GUI: draws nothing; buttons answer a mouse release inside their rect
// and GUILayout places boxes of a fixed size so that layout rects are real. Not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public static GUIStyle none => new GUIStyle();
	}
	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle(), horizontalScrollbar = new GUIStyle(), verticalScrollbar = new GUIStyle();
	}
	public class GUIContent
	{
		public Texture image;
		public GUIContent(Texture image) { this.image = image; }
	}
	public class Event
	{
		public Vector2 mousePosition;
		public static Event current { get; internal set; } = new Event();
	}

	public static class GUI
	{
		public static Color backgroundColor = Color.white;
		public static GUISkin skin = new GUISkin();
		/// <summary>What was drawn this frame, for a host to look at: rect and texture (null where none).</summary>
		public static readonly List<(Rect rect, Texture texture)> drawn = new List<(Rect, Texture)>();

		internal static void Reset() { skin = new GUISkin(); backgroundColor = Color.white; drawn.Clear(); }
		internal static void BeginFrame()
		{
			drawn.Clear();
			Event.current = new Event { mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) };
			GUILayout.BeginFrame();
		}

		public static void DrawTexture(Rect r, Texture t) => drawn.Add((r, t));
		public static void Label(Rect r, Texture t) => drawn.Add((r, t));
		public static bool Button(Rect r, Texture t)
		{
			drawn.Add((r, t));
			return Input.GetMouseButtonUp(0) && r.Contains(Event.current.mousePosition);
		}
	}

	public static class GUILayout
	{
		public const float BoxSize = 100, Margin = 4;
		class Group { public bool horizontal; public float x, y, cx, cy, maxX, maxY; }
		static readonly Stack<Group> groups = new Stack<Group>();
		internal static Rect last;

		internal static void BeginFrame() { groups.Clear(); groups.Push(new Group { x = Margin, y = Margin, cx = Margin, cy = Margin, maxX = Margin, maxY = Margin }); }

		static void Place(Rect r)
		{
			var g = groups.Peek();
			g.maxX = System.Math.Max(g.maxX, r.xMax); g.maxY = System.Math.Max(g.maxY, r.yMax);
			if (g.horizontal) g.cx = r.xMax + Margin; else g.cy = r.yMax + Margin;
			last = r;
		}
		static void Begin(bool horizontal)
		{
			var p = groups.Peek();
			groups.Push(new Group { horizontal = horizontal, x = p.cx, y = p.cy, cx = p.cx, cy = p.cy, maxX = p.cx, maxY = p.cy });
		}
		static void End() { var g = groups.Pop(); Place(new Rect(g.x, g.y, g.maxX - g.x, g.maxY - g.y)); }

		public static void BeginHorizontal() => Begin(true);
		public static void BeginHorizontal(GUIStyle style) => Begin(true);
		public static void EndHorizontal() => End();
		/// <summary>
		/// The scroll flags are ignored and the position comes back unchanged, so nothing clips or
		/// scrolls here, unlike the engine, which changes the returned position as the user
		/// scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical) { Begin(false); return scrollPosition; }
		public static void EndScrollView() => End();
		public static void Box(GUIContent content)
		{
			var g = groups.Peek();
			var r = new Rect(g.cx, g.cy, BoxSize, BoxSize);
			GUI.drawn.Add((r, content?.image));
			Place(r);
		}
		/// <summary>
		/// Empty here, so the next box sits right after the last one, where the engine's flexible
		/// space would stretch to fill the free room.
		/// </summary>
		public static void FlexibleSpace() { }
	}

	public static class GUILayoutUtility
	{
		public static Rect GetLastRect() => GUILayout.last;
	}
}
