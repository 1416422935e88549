/*
 * Builds by hand what each scene outside a level would hold: a tagged main camera, boxes whose
 * colliders take clicks, and components whose fields are set directly or by reflection. It then
 * drives them with clicks, touches, keys and frames and checks preferences, logs, positions and
 * renderer states. The Build helpers are either called directly or registered with Engine as scene
 * factories, so Engine.LoadScene runs them on every load of that scene. Static state that outlives
 * a test, such as ZoneSelection.ZoneSelected and Offset's scroll values, is set at the start of
 * the tests that read it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs outside a level: each test builds what its scene would hold and drives it with clicks, touches and keys.</summary>
public class ScreenTests : PlayHost
{
	/// <summary>
	/// The MainCamera tag is what makes Camera.main return this object, and Click and ScreenAt both
	/// project through Camera.main.
	/// </summary>
	static GameObject MainCamera(Vector3 position, Vector3 euler)
	{
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		cam.transform.position = position;
		cam.transform.eulerAngles = euler;
		return cam;
	}

	/// <summary>
	/// A Renderer and a BoxCollider let clicks hit the box and let tests read renderer.enabled. A
	/// positive height makes it flat, otherwise it is a cube; size 3 with height 0.1 gives 3 × 0.1
	/// × 3.
	/// </summary>
	static GameObject Box(string name, Vector3 position, float size = 1, Transform parent = null, float height = 0)
	{
		var go = Scenes.Make(name, parent);
		go.transform.position = position;
		go.AddComponent<Renderer>();
		go.AddComponent<BoxCollider>().size = new Vector3(size, height > 0 ? height : size, size);
		return go;
	}

	static readonly string[] menuButtons = { "PlayButton", "MotWButton", "StatisticsButton", "AchievementsButton", "HighscoresButton", "ElementsButton", "CreditsButton" };

	internal static void BuildMenu()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		var menuObject = Scenes.Make("Menu");
		menuObject.AddComponent<AudioSource>();
		Scenes.Make("Intro", menuObject.transform, new Vector3(0, 5, 0));
		var menu = menuObject.AddComponent<Menu>();
		menu.Tabs = Scenes.Make("Tabs").transform;
		menu.NewMOTWText = Scenes.Make("NewMaps").AddComponent<TextMesh>();
		var hud = Scenes.Make("LoadingHUD");
		hud.AddComponent<Renderer>();
		hud.AddComponent<LoadingHUD>();
		// The seven buttons sit one unit apart, from x -3 to x 3, each 0.8 wide so neighbours
		// leave a gap.
		for (int i = 0; i < menuButtons.Length; i++) Box(menuButtons[i], new Vector3(i - 3, 0, 0), 0.8f);
		var rate = Box("RateButton", new Vector3(0, -2, 0));
		rate.AddComponent<RateButton>();
		// GameObject.Find cannot reach inactive objects, so the notifier gets the rating button
		// through its field. The tests expect it to be switched on only after more than ten
		// launches with no rating.
		rate.SetActiveRecursively(false);
		Scenes.Make("Notifier").AddComponent<LocalNotifier>().ratingButton = rate;
	}

	[Fact]
	public void StartUpSignsInPlaysTheMovieLoadsTheMenuAndShowsTheRatingButtonUntilRated()
	{
		// Registering both scenes inside Launch lets the relaunch after Engine.Reset repeat the
		// same start-up.
		static void Launch()
		{
			Engine.RegisterScene("Intro", () => Scenes.Make("Intro").AddComponent<IntroVideo>());
			Engine.RegisterScene("menu", BuildMenu);
			Engine.LoadScene("Intro");
			Engine.Run(0.1f);
		}
		// Eleven launches came before; start-up counts this one, giving 12, past ten, so the
		// rating button shows.
		PlayerPrefs.SetInt("timesOpened", 11);
		Launch();

		Assert.True(GPGSUnityPlugin.IsSignedIn());
		Assert.Contains("[device] PlayFullScreenMovie Intro.m4v Hidden", Engine.log);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal(12, PlayerPrefs.GetInt("timesOpened"));
		var rate = GameObject.Find("RateButton");
		Assert.NotNull(rate);
		// The click is expected to open its URL and record the rating, which keeps the button
		// hidden on the relaunch below.
		Click(rate);
		Assert.Contains("[device] OpenURL market://details?id=com.renvivex.dualsurvivor", Engine.log);

		Engine.Reset();
		Launch();
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Null(GameObject.Find("RateButton"));
	}

	/// <summary>
	/// One row per case: ten launches are too few, eleven with a stored rating still hide the
	/// button, and eleven without one show it.
	/// </summary>
	[Theory]
	[InlineData(10, 0, false)]
	[InlineData(11, 1, false)]
	[InlineData(11, 0, true)]
	public void TheRatingButtonShowsAfterMoreThanTenLaunchesUntilRated(int opened, int rated, bool shown)
	{
		PlayerPrefs.SetInt("timesOpened", opened);
		PlayerPrefs.SetInt("ratedGame", rated);
		BuildMenu();
		Engine.Frame();
		Assert.Equal(shown, GameObject.Find("RateButton") != null);
	}

	[Fact]
	public void MenuButtonsMoveTheTabsShowTheLeaderboardAndPlayLoadsLevelSelection()
	{
		Engine.RegisterScene("LevelSelection", () => { });
		// Three map counts against one seen before: the new-maps badge is expected to show the
		// difference, 2.
		PlayerPrefs.SetInt("CurrentMenuCount", 3);
		PlayerPrefs.SetInt("PreviousMenuCount", 1);
		BuildMenu();
		var tabs = GameObject.Find("Tabs").transform;
		Engine.Frame();
		var badge = GameObject.Find("NewMaps");
		Assert.Equal("2", badge.GetComponent<TextMesh>().text);

		// Each button slides the tabs to a fixed x, given three seconds to settle within 0.1.
		// Targets step by 18 from MotW's -59.5, with 36 between Achievements and Elements.
		foreach (var (button, x) in new[] { ("StatisticsButton", -77.5f), ("AchievementsButton", -95.5f), ("ElementsButton", -131.5f), ("CreditsButton", -149.5f), ("MotWButton", -59.5f) })
		{
			Click(GameObject.Find(button));
			Engine.Run(3);
			Assert.InRange(tabs.position.x, x - 0.1f, x + 0.1f);
		}
		// Opening the map tab (MotW, last in the loop) marks the new maps seen: the previous count
		// catches up to 3 and the badge hides.
		Assert.Equal(3, PlayerPrefs.GetInt("PreviousMenuCount"));
		Assert.False(badge.activeInHierarchy);

		// No one is signed in yet, so the first click is expected to sign in and the second to
		// open the leaderboard.
		Click(GameObject.Find("HighscoresButton"));
		Assert.True(GPGSUnityPlugin.IsSignedIn());
		Click(GameObject.Find("HighscoresButton"));
		Assert.Contains(Engine.log, l => l.StartsWith("[gpgs] leaderboard"));

		Click(GameObject.Find("PlayButton"));
		Assert.True(LoadingHUD.ShowLoadingHUD);
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void TheMapTabOpensOnceWhenAsked()
	{
		// The flag makes the menu open the map tab (-59.5) by itself and is expected to be
		// cleared, so this happens once.
		PlayerPrefs.SetInt("showMOTW", 1);
		BuildMenu();
		Engine.Run(3);
		Assert.InRange(GameObject.Find("Tabs").transform.position.x, -59.6f, -59.4f);
		Assert.Equal(0, PlayerPrefs.GetInt("showMOTW"));
	}

	/// <summary>The zone and level selection scene: zones, the 26 level tiles, zone counters and backgrounds.</summary>
	static void BuildLevelSelection()
	{
		// Turned 180 degrees about y, the camera looks toward negative z, where the zones and
		// tiles stand.
		var cam = MainCamera(new Vector3(0, 11.3f, 60), new Vector3(4, 180, 0));
		cam.AddComponent<DragCamera>();
		var zones = cam.AddComponent<ZoneSelection>();
		var manager = Scenes.Make("GameplayManager");
		manager.AddComponent<AudioSource>();
		manager.AddComponent<GameplayManager>();
		// ZoneSelection has one field per zone and per level (Zone1…Zone5, Level1…Level26), filled
		// by name through reflection.
		var zoneFields = typeof(ZoneSelection);
		// Zone boxes are flat 3 × 0.1 × 3 and step 4.75 in z: zone 1 at -64, zone 5 at -45.
		for (int z = 1; z <= 5; z++)
			zoneFields.GetField("Zone" + z).SetValue(zones, Box("Zone" + z, new Vector3(3, 3, -68.75f + 4.75f * z), 3, null, 0.1f).transform);
		for (int n = 1; n <= 26; n++)
		{
			var tile = Scenes.Make("Level" + n);
			// All 26 tiles share this position, each checkpoint box 2 units left of its play box.
			tile.transform.position = new Vector3(23.2f, 3, -90);
			tile.AddComponent<AudioSource>();
			var level = tile.AddComponent<LevelSelection>();
			level.level = n;
			Box("Play" + n, tile.transform.position, 3, tile.transform, 0.1f);
			level.CheckpointButton = Box("CheckpointPlay" + n, tile.transform.position + new Vector3(-2, 0, 0), 0.5f, tile.transform, 0.1f);
			// Each name is also a GameObject field on LevelSelection; the Renderer lets tests see
			// whether a lock or star is shown.
			foreach (var part in new[] { "Lock", "LockText", "Star1", "Star2", "Star3", "emptyStar1", "emptyStar2", "emptyStar3" })
			{
				var go = Scenes.Make(part, tile.transform);
				go.AddComponent<Renderer>();
				typeof(LevelSelection).GetField(part).SetValue(level, go);
			}
			level.Orb = Scenes.Make("Orb", tile.transform).AddComponent<TextMesh>();
			zoneFields.GetField("Level" + n).SetValue(zones, tile.transform);
		}
		var counters = Scenes.Make("Counters").AddComponent<HUDScript>();
		// Every TextMesh field of HUDScript gets an object named after the field, which is how
		// tests find counters such as z1_Orb.
		foreach (var f in typeof(HUDScript).GetFields().Where(f => f.FieldType == typeof(TextMesh))) f.SetValue(counters, Scenes.Make(f.Name).AddComponent<TextMesh>());
		var fade = Scenes.Make("Backgrounds").AddComponent<Fade>();
		foreach (var name in new[] { "blackFade", "bg1", "bg2", "bg3", "bg4", "bg5", "bg6" })
		{
			var go = Scenes.Make(name);
			go.AddComponent<Renderer>();
			typeof(Fade).GetField(name).SetValue(fade, go);
		}
	}

	[Fact]
	public void LockedZonesRefuseAndAnUnlockedLevelStarts()
	{
		// 30 orbs on level 1 and a stored checkpoint, with no level completed, so zone 2 should
		// stay locked.
		PlayerPrefs.SetInt("level1_Orb", 30);
		PlayerPrefs.SetString("checkpointlevel1", "True");
		// ZoneSelected is static, so it is reset to 0 before checking that a locked zone leaves it
		// there.
		ZoneSelection.ZoneSelected = 0;
		BuildLevelSelection();
		Engine.Run(1.1f);

		Click(GameObject.Find("Zone2"));
		Assert.Equal(0, ZoneSelection.ZoneSelected);
		Click(GameObject.Find("Zone1"));
		Assert.Equal(1, ZoneSelection.ZoneSelected);
		// After choosing zone 1 the camera is expected to travel toward the tiles at x 23.2.
		Engine.Run(5);
		Assert.True(Camera.main.transform.position.x > 19.9f);

		var level1 = GameObject.Find("Level1").GetComponent<LevelSelection>();
		// 30 of 50 orbs is expected to earn one star of three.
		Assert.Equal("30/50", level1.Orb.text);
		Assert.True(level1.Star1.renderer.enabled && !level1.Star2.renderer.enabled);
		Assert.False(level1.Lock.renderer.enabled);
		Assert.True(level1.CheckpointButton.renderer.enabled);
		Assert.True(GameObject.Find("Level2").GetComponent<LevelSelection>().Lock.renderer.enabled);
		// 300 and 18 are six times a level's 50 orbs and 3 stars.
		Assert.Equal("30/300", GameObject.Find("z1_Orb").GetComponent<TextMesh>().text);
		Assert.Equal("1/18", GameObject.Find("z1_Star").GetComponent<TextMesh>().text);

		// Starting is expected to record the level and start mode, count the play, copy the
		// checkpoint flag to its temporary key and load EmptyScene, the loading scene.
		Click(GameObject.Find("Play1"));
		Engine.Run(0.2f);
		Assert.Equal("level1", PlayerPrefs.GetString("currentLevel"));
		Assert.Equal("start", PlayerPrefs.GetString("loadingType"));
		Assert.Equal(1, PlayerPrefs.GetInt("timeslevel1played"));
		Assert.Equal("True", PlayerPrefs.GetString("tempCheckpointlevel1"));
		Assert.Equal("EmptyScene", Application.loadedLevelName);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheCheckpointButtonStartsFromTheCheckpointWithItsOrbs()
	{
		PlayerPrefs.SetString("checkpointlevel1", "True");
		PlayerPrefs.SetInt("oldCheckPointlevel1_Orb", 12);
		ZoneSelection.ZoneSelected = 0;
		BuildLevelSelection();
		Engine.Run(1.1f);
		Click(GameObject.Find("Zone1"));
		Engine.Run(5);

		Program.Click(new Vector3(5, 5, 0));
		Engine.Run(0.2f);
		Click(GameObject.Find("CheckpointPlay1"));
		Engine.Run(0.2f);
		// The checkpoint start carries its stored 12 orbs into the new orb count and keeps the
		// checkpoint flag.
		Assert.Equal(12, PlayerPrefs.GetInt("newlevel1_Orb"));
		Assert.Equal("True", PlayerPrefs.GetString("checkpointlevel1"));
		Assert.Equal("EmptyScene", Application.loadedLevelName);
	}

	/// <summary>
	/// Six completed levels with ten stars unlock level 7; one fewer of either leaves the key
	/// unset, which reads as "".
	/// </summary>
	[Theory]
	[InlineData(6, 10, "True")]
	[InlineData(6, 9, "")]
	[InlineData(5, 10, "")]
	public void ZonesUnlockWithCompletedLevelsAndStars(int completed, int stars, string unlocked)
	{
		PlayerPrefs.SetInt("oldLevelComplete", completed);
		PlayerPrefs.SetInt("Total_Stars", stars);
		BuildLevelSelection();
		Engine.Frame();
		Assert.Equal(unlocked, PlayerPrefs.GetString("unlocklevel7"));
		Assert.Equal("True", PlayerPrefs.GetString("unlocklevel1"));
	}

	[Fact]
	public void TheBestOfTheNewAndOldOrbCountsIsKept()
	{
		// The larger count wins: 20 against 42 keeps 42 and clears the new count to 0, and 45
		// against 30 takes 45, earning two stars.
		PlayerPrefs.SetInt("newlevel2_Orb", 20);
		PlayerPrefs.SetInt("oldlevel2_Orb", 42);
		PlayerPrefs.SetInt("newlevel3_Orb", 45);
		PlayerPrefs.SetInt("oldlevel3_Orb", 30);
		BuildLevelSelection();
		Engine.Frame();
		Assert.Equal(42, PlayerPrefs.GetInt("level2_Orb"));
		Assert.Equal(0, PlayerPrefs.GetInt("newlevel2_Orb"));
		Assert.Equal(45, PlayerPrefs.GetInt("level3_Orb"));
		Assert.Equal(2, PlayerPrefs.GetInt("level3_Star"));
	}

	[Fact]
	public void DebugKeysUnlockLockAndResetOrbs()
	{
		BuildLevelSelection();
		Engine.Frame();
		// D is expected to unlock level 26 and A to lock it again; W zeroes a level's orbs.
		Press(KeyCode.D);
		Assert.Equal("True", PlayerPrefs.GetString("unlocklevel26"));
		Press(KeyCode.A);
		Assert.Equal("False", PlayerPrefs.GetString("unlocklevel26"));
		PlayerPrefs.SetInt("level4_Orb", 33);
		Press(KeyCode.W);
		Assert.Equal(0, PlayerPrefs.GetInt("level4_Orb"));
	}

	[Fact]
	public void TheLoadingScreenShowsTheStoryOnAFreshLevel1ThenStarts()
	{
		PlayerPrefs.SetString("currentLevel", "level1");
		PlayerPrefs.SetString("loadingType", "start");
		Engine.LoadScene("EmptyScene");
		// On the loading scene's first frame time should stand still, with a GameplayManager
		// present.
		Engine.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("GameplayManager"));
		Engine.Run(0.1f);

		// A fresh level 1 start shows five story slides, one per tap. Start then restores time,
		// and the countdown must end within six seconds.
		Assert.Equal(new[] { "StorySlide1", "StorySlide2", "StorySlide3", "StorySlide4", "StorySlide5" }, Program.TapThroughStory());
		Assert.False(GameplayManager.instance.clickedStart);
		Program.PressStart();
		Assert.True(GameplayManager.instance.clickedStart);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Engine.RunUntil(() => Playing, 6));
		Assert.Empty(Engine.errors);
	}

	static Achievements BuildAchievements()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		var banner = Scenes.Make("AchievementBanner");
		var achievements = banner.AddComponent<Achievements>();
		achievements.leftFrame = Box("LeftFrame", Vector3.zero, 1, banner.transform).transform;
		achievements.rightFrame = Box("RightFrame", Vector3.zero, 1, banner.transform).transform;
		achievements.Achievement = Box("Achievement", Vector3.zero, 1, banner.transform);
		return achievements;
	}

	[Fact]
	public void AnAwardFiresOnceAtItsThresholdShowsItsBannerAndCounts()
	{
		// Signed in first so the award's score reaches the leaderboard checked below.
		GPGSUnityPlugin.BeginUserInitiatedSignIn();
		// 10 is the Slow award's threshold, so the award completes on the first frame and its
		// banner shows within two seconds. The total is counted once; eight more seconds must not
		// count it again.
		PlayerPrefs.SetInt("Slow_Achievement_Counter", 10);
		PlayerPrefs.SetInt("level1_Star", 2);
		var achievements = BuildAchievements();
		Engine.Frame();
		Assert.Equal("Complete", PlayerPrefs.GetString("Slow_Achievement"));
		Engine.Run(2);
		Assert.True(achievements.Achievement.renderer.enabled);
		Engine.Run(6);
		Assert.Equal(1, PlayerPrefs.GetInt("Total_Achievement_Counter"));
		Assert.Equal(20, GPGSUnityPlugin.bestScores[GPGSUnityPlugin.leaderboardId]);
		Engine.Run(8);
		Assert.Equal(1, PlayerPrefs.GetInt("Total_Achievement_Counter"));

		// a checkpoint signal during another banner waits for it and leaves its tile alone
		PlayerPrefs.SetInt("Speed_Achievement_Counter", 10);
		Engine.Frame();
		Checkpoint.CheckpointInfo = true;
		Engine.Run(2);
		var tile = achievements.Achievement.renderer.material.offsets;
		Assert.Equal(new Vector2(0.33f, 0.4f), tile["_MainTex"]);
		Assert.True(Engine.RunUntil(() => tile["_MainTex"].Equals(new Vector2(0.66f, 0.4f)), 6));
		Assert.Equal(2, PlayerPrefs.GetInt("Total_Achievement_Counter"));
	}

	[Theory]
	[InlineData("FallDeath", 100, "Fall_Achievement")]
	[InlineData("ExplodeDeath", 50, "Explode_Achievement")]
	[InlineData("EMP_Achievement_Counter", 10, "EMP_Achievement")]
	[InlineData("level3_All_Orb_Achievement", 1, "All_Orbs_Achievement_1")]
	[InlineData("level3_Checkpoint_Achievement", 1, "Checkpoint_Achievement_1")]
	public void EachAwardWaitsForItsExactThreshold(string counter, int threshold, string award)
	{
		// One below the threshold leaves the award key empty; reaching it writes Complete.
		PlayerPrefs.SetInt(counter, threshold - 1);
		BuildAchievements();
		Engine.Frame();
		Assert.Equal("", PlayerPrefs.GetString(award));
		PlayerPrefs.SetInt(counter, threshold);
		Engine.Frame();
		Assert.Equal("Complete", PlayerPrefs.GetString(award));
	}

	[Fact]
	public void LockedAchievementsAreDimmedTheListScrollsAndDebugKeysReset()
	{
		BuildAchievements();
		var tile = Box("SlowTile", new Vector3(0, 0, 5));
		Box("Lock", new Vector3(0, 0, 5), 1, tile.transform);
		var offset = tile.AddComponent<AchievementOffset>();
		offset.ThisAchievement = "Slow_Achievement";
		var list = Scenes.Make("List").AddComponent<AchievementPosition>();
		var up = Box("AchievementArrowUp", new Vector3(2, 1, 0));
		var down = Box("AchievementArrowDown", new Vector3(2, -1, 0));
		// The lock over a locked award's tile is expected to show at alpha 0.75, and the up arrow
		// to hide at the list's top.
		Engine.Frame();
		Assert.True(tile.transform.GetChild(0).renderer.enabled);
		Assert.Equal(0.75f, tile.transform.GetChild(0).renderer.material.color.a);
		Assert.False(up.renderer.enabled);

		// Six down clicks reach the bottom bound of 770, hiding the down arrow; one up click moves
		// back by 164.25.
		for (int i = 0; i < 6; i++) Click(down);
		Assert.Equal(770, list.mouseY);
		Assert.False(down.renderer.enabled);
		Click(up);
		Assert.Equal(770 - 164.25f, list.mouseY);

		PlayerPrefs.SetString("Slow_Achievement", "Complete");
		Engine.Frame();
		Assert.False(tile.transform.GetChild(0).renderer.enabled);
		// K is expected to unlock level 7 and L to clear the achievement total.
		Press(KeyCode.K);
		Assert.Equal("True", PlayerPrefs.GetString("unlocklevel7"));
		PlayerPrefs.SetInt("Total_Achievement_Counter", 5);
		Press(KeyCode.L);
		Assert.Equal(0, PlayerPrefs.GetInt("Total_Achievement_Counter"));
	}

	static Touch OneTouch(TouchPhase phase, Vector2 at) => new Touch { phase = phase, position = at, deltaTime = 0.02f };

	/// <summary>Presses at one screen point, drags through the others and releases, a frame each, with one touch held.</summary>
	static void Drag(params Vector3[] points)
	{
		// The mouse button is held with the touch, so code reading either sees one drag. After the
		// points comes one frame with the button up but the touch present, then the touch is
		// removed.
		Input.touches.Add(OneTouch(TouchPhase.Began, points[0]));
		Input.SetMouseButton(0, true);
		foreach (var p in points)
		{
			Input.mousePosition = p;
			Engine.Frame();
			Input.touches[0] = OneTouch(TouchPhase.Moved, p);
		}
		Input.SetMouseButton(0, false);
		Engine.Frame();
		Input.touches.Clear();
		Engine.Frame();
	}

	/// <summary>Screen point over a world point with z 0, as a device reports a touch.</summary>
	static Vector3 ScreenAt(Vector3 world)
	{
		// WorldToScreenPoint puts the distance from the camera in z, which a touch position lacks.
		var p = Camera.main.WorldToScreenPoint(world);
		return new Vector3(p.x, p.y, 0);
	}
	/// <summary>Screen point of a palette icon: row, column of the two-wide palette (boxes of 100 with 4 between).</summary>
	static Vector3 Icon(int row, int column) => new Vector3(54 + 104 * column, UnityEngine.Screen.height - (54 + 104 * row), 0);

	[Fact]
	public void TheEditorLaysTheStartRowAndPlacesReplacesAndErasesTiles()
	{
		// Looking straight down from 7.2 above, the editor is expected to lay eight Start tiles on
		// its first frame.
		var cam = MainCamera(new Vector3(0.5f, 7.2f, 5), new Vector3(90, 0, 0));
		cam.AddComponent<LoadEditor>().guiskin = new GUISkin();
		Engine.Frame();
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("Tile").Count(o => o.name == "Start(Clone)"));

		var cell = new Vector3(3, 0, 5);
		// On a 720-high screen Icon(0,1) is at (158, 666): 54 + 104 for the second column, 720 -
		// 54 for the first row.
		Drag(Icon(0, 1), ScreenAt(cell) + new Vector3(0, 1, 0), ScreenAt(cell));
		var placed = GameObject.Find("Cube1(Clone)");
		Assert.Equal(cell, placed.transform.position);

		// A second tile on the same cell replaces the first; the destroyed Cube1 compares as
		// false.
		Drag(Icon(1, 0), ScreenAt(cell) + new Vector3(0, 1, 0), ScreenAt(cell));
		Assert.False(placed);
		Assert.Equal(cell, GameObject.Find("Cube2(Clone)").transform.position);

		Drag(Icon(1, 1), ScreenAt(new Vector3(0, 0, 5)) + new Vector3(0, 1, 0), ScreenAt(new Vector3(0, 0, 5)));
		Assert.Null(GameObject.Find("Cube3(Clone)"));

		// Icon(4,0), at (54, 250), is expected to erase the tile under the drop.
		Drag(Icon(4, 0), ScreenAt(cell) + new Vector3(0, 1, 0), ScreenAt(cell));
		Assert.Null(GameObject.Find("Cube2(Clone)"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ALongPressPaintsAPinchZoomsAndADragPans()
	{
		var cam = MainCamera(new Vector3(0.5f, 7.2f, 5), new Vector3(90, 0, 0));
		cam.AddComponent<LoadEditor>().guiskin = new GUISkin();
		Engine.Frame();

		var before = cam.transform.position;
		Drag(new Vector3(900, 300, 0), new Vector3(900, 400, 0));
		var panned = cam.transform.position - before;
		Assert.True(panned.z < 0);
		// after a press on the palette the same drag on the scene pans the same way
		Drag(Icon(1, 0), Icon(0, 0));
		before = cam.transform.position;
		Drag(new Vector3(900, 300, 0), new Vector3(900, 400, 0));
		Assert.Equal(panned, cam.transform.position - before);
		var camera = cam.GetComponent<Camera>();
		// Two touches spreading apart: the previous spots, 480 and 320, were 160 apart and now
		// 200, expected to narrow the field of view to 59.
		Input.touches.Add(new Touch { phase = TouchPhase.Moved, position = new Vector2(500, 300), deltaPosition = new Vector2(20, 0), deltaTime = 0.02f });
		Input.touches.Add(new Touch { phase = TouchPhase.Moved, position = new Vector2(300, 300), deltaPosition = new Vector2(-20, 0), deltaTime = 0.02f });
		Engine.Frame();
		Input.touches.Clear();
		Assert.Equal(59, camera.fieldOfView);

		// Holding a palette icon for 0.4 seconds is a long press, after which one tap on a cell
		// paints Cube1 there.
		Input.touches.Add(OneTouch(TouchPhase.Began, Icon(0, 1)));
		Engine.Frame();
		Input.touches[0] = OneTouch(TouchPhase.Stationary, Icon(0, 1));
		Engine.Run(0.4f);
		Input.touches.Clear();
		Engine.Frame();
		var cell = new Vector3(4, 0, cam.transform.position.z + 1);
		// Placed tiles land on whole z, so the expected cell, which follows the panned camera, is
		// rounded.
		cell.z = Mathf.Round(cell.z);
		Drag(ScreenAt(cell));
		Assert.Equal(cell, GameObject.Find("Cube1(Clone)").transform.position);

		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ATapFadesTheTitleAndRollsTheCreditsAndBackLoadsTheIntro()
	{
		Engine.RegisterScene("Intro", () => { });
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		var title = Scenes.Make("Title");
		title.AddComponent<Renderer>();
		Scenes.Make("Fade", title.transform).AddComponent<Renderer>();
		var roll = Scenes.Make("Roll");
		var credits = title.AddComponent<Credits>();
		credits.creditsRoll = roll;
		var back = Box("BackButton", new Vector3(3, 2, 0));
		var fade = Scenes.Make("CreditsFade");
		fade.AddComponent<Renderer>();
		fade.AddComponent<CreditsFade>();
		Engine.Frame();

		// A tap anywhere fades the title within a second, removes CreditsFade, then rolls the
		// credits toward negative z.
		Program.Click(new Vector3(100, 100, 0));
		Engine.Run(1);
		Assert.True(title.renderer.material.color.a <= 0);
		Assert.False(fade);
		Engine.Run(2);
		Assert.True(roll.transform.position.z < -2);

		Click(back);
		Assert.True(LoadingHUD.ShowLoadingHUD);
		Assert.Equal("Intro", Application.loadedLevelName);
	}

	static void BuildMusic()
	{
		var go = Scenes.Make("Music");
		var music = go.AddComponent<AudioManager>();
		music.musicSourceA = go.AddComponent<AudioSource>();
		music.musicSourceB = go.AddComponent<AudioSource>();
		music.musicMenu = new AudioClip { name = "menu" };
		music.musicZone1 = new AudioClip { name = "zone1" };
		music.musicZone2345 = new AudioClip { name = "zone2345" };
		music.musicBossFight = new AudioClip { name = "boss" };
	}

	[Fact]
	public void OneMusicManagerSurvivesSceneLoadsAndCrossFadesPerScene()
	{
		// BuildMusic runs on every load of these scenes, so each load adds a Music object, yet
		// exactly one should remain.
		foreach (var scene in new[] { "Intro", "menu", "LevelSelection", "EmptyScene" }) Engine.RegisterScene(scene, BuildMusic);
		string Playing()
		{
			var music = AudioManager.GetInstance();
			// The louder source holds the track being faded in.
			return (music.musicSourceA.volume > music.musicSourceB.volume ? music.musicSourceA : music.musicSourceB).clip?.name;
		}
		Engine.LoadScene("Intro");
		Engine.Run(0.1f);
		// Level scenes pick by level: level 3 zone1, level 8 zone2345, level 26 boss. Menu and
		// level selection play the menu track whatever level is stored. Three seconds lets each
		// cross-fade finish.
		foreach (var (scene, level, track) in new[] { ("menu", "", "menu"), ("EmptyScene", "level3", "zone1"), ("LevelSelection", "level3", "menu"),
			("EmptyScene", "level8", "zone2345"), ("menu", "level8", "menu"), ("EmptyScene", "level26", "boss") })
		{
			PlayerPrefs.SetString("currentLevel", level);
			Engine.LoadScene(scene);
			Engine.Run(3);
			Assert.Equal(track, Playing());
			Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "Music");
		}
	}

	[Fact]
	public void EachTapShowsTheNextOfFiveStorySlides()
	{
		PlayerPrefs.SetString("currentLevel", "level1");
		Scenes.Make("Story").AddComponent<Story>();
		for (int slide = 1; slide <= 5; slide++)
		{
			Engine.Frame();
			// Each frame draws one texture, the current slide; after the fifth tap nothing is
			// drawn.
			Assert.Equal("StorySlide" + slide, GUI.drawn.Single().texture.name);
			Program.Click(new Vector3(10, 10, 0));
		}
		Engine.Frame();
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void TheElementsPageScrollsWithinItsBoundsAndHidesArrowsAtTheEnds()
	{
		// The scroll values are static, so all three start at -925, the top, where the up arrow
		// hides.
		Offset.mouseY = Offset.oldMouseY = Offset.newMouseY = -925;
		MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		var page = Scenes.Make("Elements");
		page.AddComponent<Renderer>();
		var offset = page.AddComponent<Offset>();
		offset.ArrowUp = Box("ArrowUp", new Vector3(3, 2, 0));
		offset.ArrowDown = Box("ArrowDown", new Vector3(3, -2, 0));
		Box("DragScreen", new Vector3(0, 0, 15), 20);
		Engine.Frame();
		Assert.False(offset.ArrowUp.renderer.enabled);
		Assert.True(offset.ArrowDown.renderer.enabled);

		Click(offset.ArrowDown);
		// One down click moves 61.6: -925 becomes -863.4, and the up arrow reappears.
		Assert.Equal(-925 + 61.6f, Offset.mouseY, 3);
		Assert.True(offset.ArrowUp.renderer.enabled);

		// Two 600-pixel upward drags overshoot and are held at 0, where the down arrow hides and
		// the texture offset is (0, 0).
		for (int drag = 0; drag < 2; drag++) MouseDrag(new Vector3(600, 100, 0), new Vector3(600, 700, 0));
		Assert.Equal(0, Offset.mouseY);
		Assert.False(offset.ArrowDown.renderer.enabled);
		Assert.Equal(new Vector2(0, 0), page.renderer.material.offsets["_MainTex"]);
	}

	[Fact]
	public void SceneryMovesFadesShakesAndSetsWhatItsCodeSays()
	{
		var target = Scenes.Make("Destination", null, new Vector3(10, 0, 0));
		var mover = Scenes.Make("Ship");
		var anim = mover.AddComponent<BackgroundAnimation>();
		anim.destination = target.transform;
		anim.rotationSpeedY = 90;
		anim.canSelfDestroy = true;
		anim.selfDestroyDelay = 5;
		CameraShake.AllowShake = true;
		Scenes.Make("Shake").AddComponent<CameraShake>();
		var tilt = Scenes.Make("Tilt");
		tilt.AddComponent<TiltRotation>();
		Input.acceleration = new Vector3(1, 0, 0);
		var holo = Scenes.Make("Holo");
		holo.AddComponent<Renderer>();
		var fade = holo.AddComponent<HoloFade>();
		fade.fadeSpeed = 5; fade.minTransparency = 20; fade.maxTransparency = 80;
		var laser = Scenes.Make("Laser");
		var line = laser.AddComponent<LineRenderer>();
		laser.AddComponent<LaserPointer>();
		// The wall is centred at z 4 with size 1, so its near face is at 3.5, where the laser line
		// is expected to end.
		Box("Wall", new Vector3(0, 0, 4));
		var depth = Scenes.Make("Depth");
		depth.AddComponent<Renderer>();
		depth.AddComponent<DepthShader>();
		var removing = Box("Debris", new Vector3(0, 10, 0));
		removing.AddComponent<RemoveCollider>();
		var hud = Scenes.Make("LoadingHUD");
		hud.AddComponent<Renderer>();
		hud.AddComponent<LoadingHUD>();

		Engine.Frame();
		Assert.Equal(3000, depth.renderer.material.renderQueue);
		// The shake is expected between -0.6 and -0.1 on the first frame and back to 0 after a
		// hundred frames.
		Assert.InRange(CameraShake.Shake, -0.6f, -0.1f);
		Assert.Equal(new Vector3(0, 0, 3.5f), line.positions[1]);
		Assert.False(hud.renderer.enabled);
		LoadingHUD.ShowLoadingHUD = true;
		// Limits of 20 and 80 are expected to show as alphas within 0.1–0.2 and 0.8–0.9.
		float lowest = 1, highest = 0;
		for (int i = 0; i < 100; i++)
		{
			Engine.Frame();
			lowest = Mathf.Min(lowest, holo.renderer.material.color.a);
			highest = Mathf.Max(highest, holo.renderer.material.color.a);
		}
		Assert.True(hud.renderer.enabled);
		Assert.InRange(lowest, 0.1f, 0.2f);
		Assert.InRange(highest, 0.8f, 0.9f);
		Assert.Equal(0, CameraShake.Shake);
		Assert.True(mover.transform.position.x > 9.8f);
		Assert.NotEqual(0, mover.transform.eulerAngles.y);
		Assert.Null(removing.collider);
		Engine.Run(2);
		Assert.NotEqual(Quaternion.identity.x, tilt.transform.rotation.x);
		Engine.Run(2);
		Assert.False(mover);
		Assert.Empty(Engine.errors);
	}
}
