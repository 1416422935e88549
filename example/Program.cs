using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part of starting the game: sets the screen and paths, registers the play scenes,
/// opens the loading screen for a level, presses its start button and runs the loop until the level
/// is finished or a ball has died and the level restarted. Usage: [level] [held keys...]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string level = args.FirstOrDefault(a => a.StartsWith("level")) ?? "level1";
		var keys = args.Where(a => !a.StartsWith("level")).Select(a => Enum.Parse<KeyCode>(a, true)).ToArray();

		Screen.width = 1280; Screen.height = 720;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "example-player", Guid.NewGuid().ToString("N"));
		Engine.Reset();
		Scenes.Register();
		foreach (var key in keys) Input.SetKey(key, true);

		Console.WriteLine($"playing {level}" + (keys.Length > 0 ? " holding " + string.Join(", ", keys) : ""));
		var outcome = Play(level, 240, second => Console.WriteLine(Describe(second, level)));
		Console.WriteLine(outcome);
		return Engine.errors.Count == 0 ? 0 : 1;
	}

	/// <summary>Starts the level from its loading screen and runs it; tells the outcome from the game's own state.</summary>
	public static string Play(string level, float maxSeconds, Action<int> everySecond = null)
	{
		OpenLevel(level);

		int loads = LoadCount(), phase = LoadLevel.currentPhase, hits = 0;
		string death = null;
		for (int frame = 1; frame <= maxSeconds / Engine.FixedStep; frame++)
		{
			Engine.Frame();
			if (Application.loadedLevelName == "Credits")
				return $"the boss was hit {hits} times and destroyed; {level} finished and Credits loaded";
			if (GameplayManager.instance && GameplayManager.instance.fightingEndboss && GameplayManager.instance.timeToActivateGun >= 25)
			{
				Console.WriteLine("gun charged: double tap to fire");
				for (int tap = 0; tap < 2; tap++) Press(KeyCode.W, KeyCode.UpArrow);
			}
			if (LoadLevel.currentPhase > phase && death == null)
				Console.WriteLine((phase = LoadLevel.currentPhase) <= 4 ? $"boss hit {++hits}: phase {phase} comes next" : "the last phase, with the finish, is appended");
			if (frame % 50 == 0) everySecond?.Invoke(frame / 50);
			if (death == null && LoadLevel.balls.left && LoadLevel.balls.right)
			{
				var dead = new[] { LoadLevel.balls.left, LoadLevel.balls.right }.Select(b => b.GetComponent<Ball>()).FirstOrDefault(b => !b.alive);
				if (dead != null) death = $"{(dead.gameObject == LoadLevel.balls.left ? "left" : "right")} ball died: {dead.causeOfDeath}";
			}
			if (death != null && LoadCount() > loads)
				return death + "; the level restarted through EmptyScene (loading type " + PlayerPrefs.GetString("loadingType") + ")";
			if (Finish.Finished && EndScreen.endscreenStartCount && level != "level26")
			{
				Engine.Run(4);
				int next = int.Parse(level.Replace("level", "")) + 1;
				return $"finished {level}: {PlayerPrefs.GetInt(level + "_Orb")} orbs, {PlayerPrefs.GetInt(level + "_Star")} stars" +
					$", level{next} unlocked: {PlayerPrefs.GetString("unlocklevel" + next)}; end screen shows {GameObject.Find("Orbs").GetComponent<TextMesh>().text} orbs";
			}
		}
		return death ?? "no outcome within the time";
	}

	static int LoadCount() => Engine.log.Count(l => l == "[engine] scene loaded: EmptyScene");

	static string Describe(int second, string level)
	{
		var tiles = GameObject.Find("tiles");
		if (!tiles || !LoadLevel.balls.left) return $"{second,3}s loading";
		return $"{second,3}s rows of tiles: {tiles.transform.childCount / 6,3}  left ball {LoadLevel.balls.left.transform.position}  right ball {LoadLevel.balls.right.transform.position}  orbs {PlayerPrefs.GetInt("new" + level + "_Orb")}";
	}

	/// <summary>Sets the level with loading type "start", opens its loading screen, taps through the story where it shows and presses the start button.</summary>
	public static void OpenLevel(string level)
	{
		PlayerPrefs.SetString("currentLevel", level);
		PlayerPrefs.SetString("loadingType", "start");
		Engine.LoadScene("EmptyScene");
		Engine.Run(0.1f);
		TapThroughStory();
		PressStart();
	}

	/// <summary>Taps Next while the loading screen shows a story slide, as a player does; tells the slides shown.</summary>
	public static List<string> TapThroughStory()
	{
		var shown = new List<string>();
		for (Texture slide; shown.Count < 10 && (slide = GUI.drawn.Select(d => d.texture).FirstOrDefault(t => t != null && t.name.StartsWith("StorySlide"))) != null; Engine.Frame())
		{
			Console.WriteLine($"story: {slide.name} shown, tapping Next");
			shown.Add(slide.name);
			Click(new Vector3(Screen.width / 2f, Screen.height / 6f * 0.45f, 0));
		}
		return shown;
	}

	/// <summary>Clicks the loading screen's start button (a third of the screen wide, near the bottom).</summary>
	public static void PressStart() => Click(new Vector3(Screen.width / 2f, Screen.height / 6f * 0.35f, 0));

	/// <summary>Keys pressed for one frame and released the next.</summary>
	public static void Press(params KeyCode[] keys)
	{
		foreach (var k in keys) Input.SetKey(k, true);
		Engine.Frame();
		foreach (var k in keys) Input.SetKey(k, false);
		Engine.Frame();
	}

	/// <summary>A mouse press and release at a screen point, one frame each.</summary>
	public static void Click(Vector3 screenPoint)
	{
		Input.mousePosition = screenPoint;
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}
}
