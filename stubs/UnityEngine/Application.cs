// Stand-in for the engine's Application, PlayerPrefs and WWW: scene loads go through host-registered builders,
// preferences live in memory and Save writes them to a file, WWW sends a real HTTP GET. Not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "engine-standin");
		public static string dataPath { get; set; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static void LoadLevel(string name) => Engine.QueueLoad(name, false);
		public static AsyncOperation LoadLevelAsync(string name) => Engine.QueueLoad(name, false);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Engine.QueueLoad(name, true);
		public static void OpenURL(string url) => Engine.Print("[device] OpenURL " + url);
		/// <summary>No renderer here: writes a blank image under persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			Directory.CreateDirectory(persistentDataPath);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
			Engine.Print("[device] CaptureScreenshot " + filename);
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
		public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var typed = values.ToDictionary(p => p.Key, p => new[] { p.Value is int ? "i" : p.Value is float ? "f" : "s", Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture) });
			File.WriteAllText(FilePath, JsonSerializer.Serialize(typed));
		}

		/// <summary>Host call (also on reset): forgets what is in memory and reads back what Save wrote.</summary>
		public static void Reload()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (var p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
				values[p.Key] = p.Value[0] == "i" ? int.Parse(p.Value[1]) : p.Value[0] == "f" ? float.Parse(p.Value[1], System.Globalization.CultureInfo.InvariantCulture) : (object)p.Value[1];
		}
	}

	/// <summary>Sends a real HTTP GET (honouring the HTTP proxy setting) and waits for the answer; text is "" on failure.</summary>
	public class WWW : YieldInstruction
	{
		static HttpClient client;
		static string clientProxy;

		/// <summary>A client for the current http_proxy setting (read on every request, so a host can change it).</summary>
		static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "";
			if (client == null || proxy != clientProxy)
			{
				var handler = new HttpClientHandler { UseProxy = proxy != "", Proxy = proxy != "" ? new System.Net.WebProxy(proxy) : null };
				client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
				clientProxy = proxy;
			}
			return client;
		}
		public string url { get; }
		public string text { get; } = "";
		public string error { get; }
		public bool isDone => true;
		public WWW(string url)
		{
			this.url = url;
			try { text = Client().GetStringAsync(url).GetAwaiter().GetResult(); }
			catch (Exception e) { error = e.Message; }
			Engine.Print($"[www] GET {url} -> {(error ?? text.Length + " chars")}");
		}
	}
}
