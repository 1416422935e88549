// Stand-in for the engine's Input: the host sets what is held each frame; down and up are the changes since the last frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only these keys exist, numbered from zero, so their integer values differ from the engine's
	/// KeyCode values.
	/// </summary>
	public enum KeyCode { None, A, B, D, G, K, L, S, W, Space, Escape, Return, LeftArrow, RightArrow, UpArrow, DownArrow }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
		public float deltaTime;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		/// <summary>Host-set touches of this frame.</summary>
		public static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<object> held = new HashSet<object>(), before = new HashSet<object>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetMouseButton(int button, bool down) => Set(("mouse", button), down);
		public static void SetKey(KeyCode key, bool down) => Set(key, down);
		public static void SetButton(string name, bool down) => Set(("button", name), down);
		public static void SetAxis(string name, float value) => axes[name] = value;
		static void Set(object k, bool down) { if (down) held.Add(k); else held.Remove(k); }

		internal static void Reset() { held.Clear(); before.Clear(); axes.Clear(); touches.Clear(); mousePosition = acceleration = Vector3.zero; }
		internal static void EndFrame() { before.Clear(); before.UnionWith(held); }

		static bool Down(object k) => held.Contains(k) && !before.Contains(k);
		public static bool GetMouseButton(int b) => held.Contains(("mouse", b));
		public static bool GetMouseButtonDown(int b) => Down(("mouse", b));
		public static bool GetMouseButtonUp(int b) => !held.Contains(("mouse", b)) && before.Contains(("mouse", b));
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => Down(k);
		public static bool GetButtonDown(string name) => Down(("button", name));
		/// <summary>
		/// The host's value is returned as set, without the smoothing the engine gives its input
		/// axes.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int i) => touches[i];
	}
}
