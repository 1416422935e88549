using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts levels through the example's play scenes, as the game itself joins them.</summary>
public abstract class PlayHost : Host
{
	protected PlayHost() { Scenes.Register(); }

	protected const string Lanes = "0,0,1,1,1,0,0,1,1,1,0";

	/// <summary>A level of the player's own under persistentDataPath (read before Resources): start rows, then the given rows.</summary>
	protected void WriteLevel(string name, params string[] rowsFromStart)
	{
		var rows = Enumerable.Repeat(Lanes, 4).Concat(rowsFromStart).Concat(Enumerable.Repeat(Lanes, 14));
		File.WriteAllText(Path.Combine(dataDir, name + ".txt"), string.Join("\n", rows.Reverse()));
	}

	protected static string FinishRow => "0,0,1,F,1,0,0,1,F,1,0";
	protected static string Orbs => "0,0,1,1_orb,1,0,0,1,1_orb,1,0";


	protected static Ball Left => LoadLevel.balls.left.GetComponent<Ball>();
	protected static Ball Right => LoadLevel.balls.right.GetComponent<Ball>();

	/// <summary>Opens the loading screen for the level, presses start and runs until the countdown has ended.</summary>
	protected static void StartLevel(string level)
	{
		Program.OpenLevel(level);
		Engine.RunUntil(() => Playing, 10);
	}

	/// <summary>A level's manager is live (not the destroyed one of the scene before) and its countdown is over.</summary>
	protected static bool Playing => GameplayManager.instance && GameplayManager.instance.countdownEnded;

	/// <summary>Clicks where the main camera sees the object.</summary>
	protected static void Click(GameObject target) => Program.Click(Camera.main.WorldToScreenPoint(target.transform.position));

	protected static void Press(params KeyCode[] keys) => Program.Press(keys);

	/// <summary>A mouse press at one screen point, a move to another and the release, a frame each.</summary>
	protected static void MouseDrag(Vector3 from, Vector3 to)
	{
		Input.mousePosition = from;
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.mousePosition = to;
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	protected static int SceneLoads(string name) => Engine.log.Count(l => l == "[engine] scene loaded: " + name);
}
