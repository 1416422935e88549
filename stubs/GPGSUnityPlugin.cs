// Stand-in for the game-services plug-in (sign-in and leaderboard). Sign-in is not rebuilt: a user-initiated
// sign-in simply signs the player in. The board keeps the best score submitted per leaderboard and prints it.
using System.Collections.Generic;
using UnityEngine;

public static class GPGSUnityPlugin
{
	public static string leaderboardId = "leaderboard_total_score";
	static bool signedIn;
	/// <summary>Best score per board, as the service would keep it.</summary>
	public static readonly Dictionary<string, int> bestScores = new Dictionary<string, int>();

	/// <summary>Host call: signed out, no scores.</summary>
	public static void Reset() { signedIn = false; bestScores.Clear(); }

	public static bool IsSignedIn() => signedIn;
	public static void StartPlay(bool debug) => Engine.Print("[gpgs] StartPlay " + debug);
	public static void StartConnections() => Engine.Print("[gpgs] StartConnections");
	public static void BeginUserInitiatedSignIn()
	{
		signedIn = true;
		Engine.Print("[gpgs] signed in");
	}

	public static void SubmitScore(string board, int score)
	{
		if (!bestScores.TryGetValue(board, out var best) || score > best) bestScores[board] = score;
		Engine.Print($"[gpgs] SubmitScore {board} {score}");
	}

	public static void ShowLeaderboard(string board)
	{
		Engine.Print($"[gpgs] leaderboard {board}: " + (bestScores.TryGetValue(board, out var best) ? "best " + best : "no scores"));
	}
}
