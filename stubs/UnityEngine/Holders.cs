// Stand-in for the engine's plain holders (rendering, audio, animation, assets, camera); they draw and play nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetColor(string property, Color c) { if (property == "_Color") color = c; else colors[property] = c; }
		public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
		internal Material Clone()
		{
			var m = new Material { color = color, mainTexture = mainTexture, renderQueue = renderQueue, name = name };
			foreach (var p in colors) m.colors[p.Key] = p.Value;
			foreach (var p in offsets) m.offsets[p.Key] = p.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public int materialCount = 1;
		Material[] extra;
		public Material[] materials
		{
			get
			{
				if (extra == null || extra.Length != materialCount - 1) extra = Enumerable.Range(1, Math.Max(0, materialCount - 1)).Select(_ => new Material()).ToArray();
				return new[] { material }.Concat(extra).ToArray();
			}
		}
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public Vector3[] positions = new Vector3[2];
		public void SetVertexCount(int count) => Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class Texture : Object
	{
		public virtual int width { get; internal set; }
		public virtual int height { get; internal set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class TextAsset : Object { public string text { get; internal set; } }
	public class AudioClip : Object { }

	public class TextMesh : Component { public string text = ""; }
	public class Light : Behaviour { public float intensity = 1; public Color color = Color.white; }
	public class GUITexture : Behaviour { public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f); }

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[5];
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, whatever the clip or loop, unlike the engine, where it
		/// turns false when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, length = 1;
	}

	public class Animation : Behaviour
	{
		public string[] clips = new string[0];
		public float[] lengths = new float[0];
		Dictionary<string, AnimationState> states;
		public string lastPlayed;
		public AnimationState this[string name]
		{
			get
			{
				states ??= clips.Select((c, i) => new AnimationState { name = c, length = i < lengths.Length ? lengths[i] : 1 }).ToDictionary(s => s.name);
				return states.TryGetValue(name, out var s) ? s : null;
			}
		}
		/// <summary>
		/// Nothing ever advances the state's time here, unlike the engine, where a playing state's
		/// time moves forward each frame.
		/// </summary>
		public bool Play(string name) { lastPlayed = name; return this[name] != null; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public static Camera mainCamera => main;

		Vector3 Direction(Vector3 screen)
		{
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((2 * screen.x / Screen.width - 1) * t * aspect, (2 * screen.y / Screen.height - 1) * t, 1);
		}
		public Ray ScreenPointToRay(Vector3 screen) => new Ray(transform.position, transform.rotation * Direction(screen));
		public Vector3 ScreenToWorldPoint(Vector3 screen) => transform.position + transform.rotation * (Direction(screen) * screen.z);
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			var local = Quaternion.From(System.Numerics.Quaternion.Inverse(transform.rotation.N)) * (world - transform.position);
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360), aspect = (float)Screen.width / Screen.height;
			return new Vector3((local.x / local.z / (t * aspect) + 1) * Screen.width / 2, (local.y / local.z / t + 1) * Screen.height / 2, local.z);
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print("" + message);
	}

	public static class SystemInfo
	{
		public static string deviceModel = "StandInDevice";
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	/// <summary>Records and prints the movie it was asked to play (no video player here).</summary>
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode)
		{
			Engine.Print($"[device] PlayFullScreenMovie {path} {mode}");
			// No movie is shown and true is returned at once.
			return true;
		}
	}

	/// <summary>Records and prints every Java call with its arguments (no Android host here).</summary>
	public class AndroidJavaObject
	{
		public readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public T GetStatic<T>(string field)
		{
			Engine.Print($"[android] {className}.{field}");
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + field) : default;
		}
		public T CallStatic<T>(string method, params object[] args)
		{
			Engine.Print($"[android] {className}.{method}({string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : "" + a))})");
			// No Java code runs, so every result is default(T), whatever the method.
			return default;
		}
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
