/*
 * Runs the map-of-the-week page, map downloads, analytics and the leaderboard against a local
 * web-services server, which every test reaches through the http_proxy variable. One server is
 * started for the whole class and serves the maps folder. Each test builds only the scene objects
 * it needs, runs the engine for a set time or until a condition holds, and then checks
 * PlayerPrefs, written files, table rows, the engine log or the sessions the server recorded.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Map of the week, analytics and leaderboard against the web-services stand-in, started here and reached through http_proxy.</summary>
public class WebTests : PlayHost
{
	/// <summary>
	/// Started once and shared by every test; its sessions list keeps growing across tests, so
	/// tests compare counts or read the last entry rather than expecting an empty list.
	/// </summary>
	static readonly WebServices.Server server = new WebServices.Server(0, Path.Combine(AppContext.BaseDirectory, "maps")).Start();
	const string Week1 = "week1_canyon_anna_easy", Week2 = "week2_spiral_ben_hard";

	/// <summary>
	/// xUnit builds a new instance for each test, so this resets http_proxy to the shared server
	/// even after a test pointed it elsewhere.
	/// </summary>
	public WebTests() { Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port); }

	/// <summary>The map-of-the-week page: the downloader, the table, the rows' anchor, scroll arrows and background, and a manager to load levels.</summary>
	static void BuildMapPage()
	{
		// The background sits at z 10, in front of this camera at z -10, and its 30 by 30 collider
		// spans the view.
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		var manager = Scenes.Make("GameplayManager");
		manager.AddComponent<AudioSource>();
		manager.AddComponent<GameplayManager>();
		Scenes.Make("StartSpecialMap").AddComponent<StartSpecialMap>();
		Scenes.Make("Table").AddComponent<MOTWTable>();
		Scenes.Make("RowPosition");
		Scenes.Make("MOTWArrowUp").AddComponent<Renderer>();
		Scenes.Make("MOTWArrowDown").AddComponent<Renderer>();
		Scenes.Make("MotW_bg", null, new Vector3(0, 0, 10)).AddComponent<BoxCollider>().size = new Vector3(30, 30, 1);
	}

	/// <summary>
	/// Finds rows by their clone name; the index assumes FindGameObjectsWithTag returns them in
	/// table order.
	/// </summary>
	static GameObject Row(int i) => GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == "MOTWTableRow(Clone)").ElementAt(i);
	static string Text(GameObject row, string part) => row.transform.Find(part).GetComponent<TextMesh>().text;

	[Fact]
	public void MapsAreDownloadedListedAndARowStartsItsMap()
	{
		// 40 saved orbs show as "40/50", and the saved checkpoint gives only the second row a
		// Checkpoint child.
		PlayerPrefs.SetInt(Week1 + "_Orb", 40);
		PlayerPrefs.SetString("checkpoint" + Week2, "True");
		BuildMapPage();
		Engine.Run(2.5f);

		Assert.True(File.Exists(Path.Combine(dataDir, Week1 + ".txt")));
		// Two maps are served, so both the count and the cached JSON list hold two entries.
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentMenuCount"));
		Assert.Equal(2, ((ArrayList)MiniJSON.JsonDecode(PlayerPrefs.GetString("specialLevelJSON"))).Count);
		Assert.NotEqual("", PlayerPrefs.GetString("userId"));
		var row = Row(0);
		Assert.Equal(new[] { "WEEK1", "CANYON", "ANNA", "EASY", "40/50", "2/3" }, new[] { "Week", "MapName", "Creator", "Difficulty", "Orbs", "Stars" }.Select(p => Text(row, p)));
		Assert.Null(row.transform.Find("Checkpoint"));
		Assert.NotNull(Row(1).transform.Find("Checkpoint"));

		// Set beforehand so the next checks can see that Play clears the run's orb count back to
		// 0.
		PlayerPrefs.SetInt("new" + Week1 + "_Orb", 46);
		Click(row.transform.Find("Play").gameObject);
		Assert.Equal(0, PlayerPrefs.GetInt("new" + Week1 + "_Orb"));
		Assert.Equal(Week1, PlayerPrefs.GetString("currentLevel"));
		Assert.Equal("False", PlayerPrefs.GetString("checkpoint" + Week1));
		Assert.Equal("EmptyScene", Application.loadedLevelName);
		Engine.Run(0.1f);
		Program.PressStart();
		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString(Week1 + "Finished") == "True", 30));
		// The finished run collected 10 orbs.
		Assert.Equal(10, PlayerPrefs.GetInt("new" + Week1 + "_Orb"));

		// back from the end screen, then from the pause menu of a second run: the menu opens at the map tab
		Engine.RegisterScene("menu", ScreenTests.BuildMenu);
		// The back button only exists once the end screen has started.
		Assert.True(Engine.RunUntil(() => EndScreen.endscreenStartCount, 15));
		Engine.Run(4);
		static void BackOpensTheMapTab(string back)
		{
			Click(GameObject.Find(back));
			Engine.Run(3);
			Assert.Equal("menu", Application.loadedLevelName);
			// A Tabs x near -59.5 marks the map tab being open.
			Assert.InRange(GameObject.Find("Tabs").transform.position.x, -59.6f, -59.4f);
		}
		BackOpensTheMapTab("EndScreen/Panel/backMenu");
		StartLevel(Week1);
		Click(GameplayManager.instance.PauseButton);
		Engine.Run(0.2f);
		BackOpensTheMapTab("PauseMenu/backMenu");

		// the map page again: the second map's checkpoint row starts with the checkpoint's orbs
		PlayerPrefs.SetInt("new" + Week2 + "_Orb", 46);
		// Starting from the checkpoint row replaces the run's 46 orbs with the checkpoint's 30.
		PlayerPrefs.SetInt("oldCheckPoint" + Week2 + "_Orb", 30);
		Engine.RegisterScene("maps", BuildMapPage);
		Engine.LoadScene("maps");
		Engine.Run(2.5f);
		Click(Row(1).transform.Find("Checkpoint").gameObject);
		Assert.Equal(Week2, PlayerPrefs.GetString("currentLevel"));
		Assert.Equal(30, PlayerPrefs.GetInt("new" + Week2 + "_Orb"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void WithTheServerDownTheTableShowsTheCachedMaps()
	{
		BuildMapPage();
		Engine.Run(2.5f);
		string cached = PlayerPrefs.GetString("specialLevelJSON");
		// Reset wipes saved state too, so the cached JSON is put back by hand afterwards.
		Engine.Reset();
		Scenes.Register();
		// Nothing answers on port 1, so the download fails.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
		PlayerPrefs.SetString("specialLevelJSON", cached);
		BuildMapPage();
		Engine.Run(10);
		// After 10 seconds there are no rows yet; after 6 more the table is filled from the cached
		// JSON.
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "MOTWTableRow(Clone)");
		Engine.Run(6);
		Assert.Equal("SPIRAL", Text(Row(1), "MapName"));
	}

	[Fact]
	public void NamesThatLeaveTheFolderAreNotWritten()
	{
		var downloader = Scenes.Make("StartSpecialMap").AddComponent<StartSpecialMap>();
		// ExtractJSON is private, so it is reached through reflection.
		var extract = typeof(StartSpecialMap).GetMethod("ExtractJSON", BindingFlags.NonPublic | BindingFlags.Instance);
		extract.Invoke(downloader, new object[] { "[{\"Name\":\"../escape.txt\",\"Map\":\"x\"},{\"Name\":\"ok.txt\",\"Map\":\"y\"}]" });
		Assert.False(File.Exists(Path.Combine(dataDir, "..", "escape.txt")));
		Assert.Equal("y", File.ReadAllText(Path.Combine(dataDir, "ok.txt")));
		// The count is 2 although only one file was written, so it follows the JSON entries.
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentMenuCount"));
	}

	[Fact]
	public void DragsScrollTheRowsAndStopAtTheListsEnds()
	{
		// Three rows of 2 units at 40 px a unit make 240 px, of which 190 are in view: the list scrolls 50 px.
		string maps = Path.Combine(dataDir, "maps");
		Directory.CreateDirectory(maps);
		// Each of the three maps gets the same Lanes content.
		foreach (var name in new[] { Week1, Week2, "week3_delta_cem_easy" }) File.WriteAllText(Path.Combine(maps, name + ".txt"), Lanes);
		var threeMaps = new WebServices.Server(0, maps).Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + threeMaps.Port);
		BuildMapPage();
		Engine.Run(2.5f);
		// The server is stopped once the rows exist, so scrolling runs with no server behind it.
		threeMaps.Stop();
		float[] RowsY() => Enumerable.Range(0, 3).Select(i => Row(i).transform.position.y).ToArray();
		var start = RowsY();
		var up = GameObject.Find("MOTWArrowUp").renderer;
		var down = GameObject.Find("MOTWArrowDown").renderer;
		Assert.False(up.enabled);

		// A 400 px upward drag moves the rows only 50 px (1.25 units) because scrolling stops at
		// the list's end, which hides the down arrow.
		MouseDrag(new Vector3(600, 100, 0), new Vector3(600, 500, 0));
		Assert.Equal(start.Select(y => y + 50 / 40f), RowsY());
		Assert.True(up.enabled);
		Assert.False(down.enabled);

		// Dragging 500 px down stops at the top, so the rows return exactly to their start.
		MouseDrag(new Vector3(600, 500, 0), new Vector3(600, 0, 0));
		Assert.Equal(start, RowsY());
		Assert.False(up.enabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DownloadMapsWritesNewerMapsAndSkipsTheRest()
	{
		// DownloadMaps writes under Application.dataPath/Resources, so the path points at the test
		// folder until it is restored below.
		Application.dataPath = dataDir;
		Directory.CreateDirectory(Path.Combine(dataDir, "Resources"));
		string older = Path.Combine(dataDir, "Resources", Week1 + ".txt"), newer = Path.Combine(dataDir, "Resources", Week2 + ".txt");
		File.WriteAllText(older, "old");
		// An old write time makes this file count as older than the server's copy.
		File.SetLastWriteTimeUtc(older, new DateTime(2000, 1, 1));
		File.WriteAllText(newer, "kept");
		// A write time a day ahead keeps this file from being replaced.
		File.SetLastWriteTimeUtc(newer, DateTime.UtcNow.AddDays(1));
		Scenes.Make("Downloader").AddComponent<DownloadMaps>();
		Engine.Run(0.5f);
		Application.dataPath = AppContext.BaseDirectory.TrimEnd('/');

		// The older file now holds the server's map data.
		Assert.StartsWith("0,0,2,2,2", File.ReadAllText(older));
		Assert.Equal("kept", File.ReadAllText(newer));
	}

	[Fact]
	public void ANewDeviceGetsAUserIdAndADeathSendsASession()
	{
		// Spaces and an ampersand check that the device name survives URL encoding.
		SystemInfo.deviceModel = "Tab 10 & Pro";
		Scenes.Make("Analytics").AddComponent<Analytics>().StartCoroutine(Analytics.SendNewUser());
		Engine.Run(0.2f);
		SystemInfo.deviceModel = "StandInDevice";
		string id = PlayerPrefs.GetString("userId");
		Assert.NotEqual("", id);
		string sent = Engine.log.First(l => l.Contains("method=newuser"));
		// The logged line carries a 10-character prefix and ends in " -> " plus the response, so
		// only the URL between them is parsed.
		var query = new Uri(sent.Substring(10, sent.LastIndexOf(" -> ") - 10)).Query;
		Assert.Equal("Tab 10 & Pro", System.Web.HttpUtility.ParseQueryString(query)["params[device_info]"]);
		// With the id cleared, a second newuser call gets the same id back.
		PlayerPrefs.SetString("userId", "");
		Scenes.Make("Analytics").AddComponent<Analytics>().StartCoroutine(Analytics.SendNewUser());
		Engine.Run(0.2f);
		Assert.Equal(id, PlayerPrefs.GetString("userId"));

		int before = server.sessions.Count;
		// Holding the left arrow drives the left core to its death.
		Input.SetKey(KeyCode.LeftArrow, true);
		StartLevel("level1");
		Assert.True(Engine.RunUntil(() => !Left.alive, 10));
		Engine.Run(0.2f);
		var session = server.sessions.Last();
		Assert.Equal(before + 1, server.sessions.Count);
		Assert.Equal(id, session["user_id"]);
		// A death sends type 2 with only the right core alive; a finish sends type 1.
		Assert.Equal("2", session["death_type_id"]);
		Assert.Equal("0", session["left_core_alive"]);
		Assert.Equal("1", session["right_core_alive"]);
		Assert.Equal("1", session["level"]);
	}

	[Fact]
	public void AFinishSendsAFinishSessionAndSubmitsStarsTimesTenPlusOrbs()
	{
		// Signed in first, so the finish submits a score to the leaderboard.
		GPGSUnityPlugin.BeginUserInitiatedSignIn();
		PlayerPrefs.SetString("userId", "7");
		PlayerPrefs.SetInt("level1_Star", 2);
		PlayerPrefs.SetInt("level1_Orb", 41);
		PlayerPrefs.SetInt("level25_Orb", 5);
		PlayerPrefs.SetString("specialLevelJSON", "[{\"Name\":\"" + Week1 + ".txt\"}]");
		PlayerPrefs.SetInt(Week1 + "_Orb", 7);
		WriteLevel("level2", Orbs, FinishRow);
		StartLevel("level2");
		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("level2Finished") == "True", 10));
		Engine.Run(0.2f);

		Assert.Equal("1", server.sessions.Last()["death_type_id"]);
		Assert.Equal("2", server.sessions.Last()["orbs"]);
		// The score adds level1's 2 stars times 10 to the orbs of each level: 20 + 41 + 2 (this
		// run) + 5 + 7 (the weekly map from the JSON) = 75.
		Assert.Equal(2 * 10 + 41 + 2 + 5 + 7, GPGSUnityPlugin.bestScores[GPGSUnityPlugin.leaderboardId]);
	}

	[Fact]
	public void HighscoresSignsInFirstThenShowsTheBoard()
	{
		// While signed out, showing the board only signs in and logs no board.
		Leaderboard.ShowLeaderboard();
		Assert.True(GPGSUnityPlugin.IsSignedIn());
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("[gpgs] leaderboard"));
		// After a total score of 0 is sent, the board is shown with best 0.
		Leaderboard.SendTotalScore();
		Leaderboard.ShowLeaderboard();
		Assert.Contains("[gpgs] leaderboard " + GPGSUnityPlugin.leaderboardId + ": best 0", Engine.log);
	}
}
