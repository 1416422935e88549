using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs inside a level: orbs and stars, power-ups, interactive tiles, enemies, death, checkpoints, finish, pause, share.</summary>
public class GameplayTests : PlayHost
{
	[Fact]
	public void OrbsAndStarsAreCountedHiddenAndRemoved()
	{
		StartLevel("level1");
		var orb = GameObject.Find("OrbPickup(Clone)");

		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetInt("newlevel1_Orb") == 2, 5));
		Assert.False(orb.transform.GetChild(0).renderer.enabled);
		Assert.Equal(2, PlayerPrefs.GetInt("totalOrbs"));
		Engine.Run(0.6f);
		Assert.False(orb);
		Assert.Equal("2/50", GameplayManager.instance.Orb.text);

		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetInt("stars") == 1, 5));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void StarIconsFollowTheOrbThresholds()
	{
		StartLevel("level1");
		var gm = GameplayManager.instance;
		foreach (var (orbs, shown) in new[] { (24, 0), (25, 1), (39, 1), (40, 2), (49, 2), (50, 3), (60, 3) })
		{
			PlayerPrefs.SetInt("newlevel1_Orb", orbs);
			Engine.Run(0.04f);
			Assert.Equal(shown, new[] { gm.Star1, gm.Star2, gm.Star3 }.Count(s => s.renderer.enabled));
			Assert.Equal(3 - shown, new[] { gm.emptyStar1, gm.emptyStar2, gm.emptyStar3 }.Count(s => s.renderer.enabled));
		}
		Assert.Equal(50, PlayerPrefs.GetInt("newlevel1_Orb"));
		Assert.Equal("50/50", gm.Orb.text);
	}

	static void DoubleTap()
	{
		Press(KeyCode.W, KeyCode.UpArrow);
		Press(KeyCode.W, KeyCode.UpArrow);
	}

	[Fact]
	public void PowerupsAreStoredAndUsedByADoubleTapOnBothSides()
	{
		StartLevel("level3");
		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("powerup") == "Shield", 5));
		Engine.Frame();
		Assert.True(GameObject.Find("Icon_Shield").renderer.enabled);
		DoubleTap();
		Assert.True(Left.shieldActivated && Right.shieldActivated);
		Assert.Equal("", PlayerPrefs.GetString("powerup"));

		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("powerup") == "Speed", 5));
		DoubleTap();
		Assert.Equal(GameplayManager.highSpeed, GameplayManager.speed);
		Assert.Equal("Speed", PlayerPrefs.GetString("activepowerup"));
		Assert.True(GameObject.Find("Gradient_Speed").renderer.enabled);

		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("powerup") == "Slow", 5));
		DoubleTap();
		Assert.Equal(GameplayManager.slowSpeed, GameplayManager.speed);
		Assert.Equal("Slow", PlayerPrefs.GetString("activepowerup"));

		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("powerup") == "EMP", 5));
		DoubleTap();
		Assert.True(GameplayManager.empActive);
		Engine.Run(12);
		Assert.Equal("", PlayerPrefs.GetString("activepowerup"));
		Assert.InRange(GameplayManager.speed, GameplayManager.normalSpeed - 0.05f, GameplayManager.normalSpeed);
		Assert.Equal(1, PlayerPrefs.GetInt("EMP_Achievement_Counter"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AShieldAbsorbsOneHitAndTheNextKills()
	{
		StartLevel("level3");
		Engine.RunUntil(() => PlayerPrefs.GetString("powerup") == "Shield", 5);
		DoubleTap();

		Left.TakeDamage(1, "shot");
		Assert.True(Left.alive);
		Assert.False(Left.shieldActivated);
		Assert.True(Right.shieldActivated);
		Left.TakeDamage(1, "shot");
		Assert.False(Left.alive);
		Assert.Equal("shot", Left.causeOfDeath);
	}

	[Fact]
	public void SwitchesMovingRotatingGateFallingAndJumpTilesWork()
	{
		StartLevel("level4");
		bool moved = false, rotated = false, opened = false, dropped = false;
		float highest = 0;
		Engine.RunUntil(() =>
		{
			var moving = GameObject.Find("Cube12(Clone)");
			moved |= moving && moving.GetComponent<MovingTile>().interactionToggled && moving.transform.position.x != -5;
			var rotating = GameObject.Find("Cube13(Clone)");
			rotated |= rotating && rotating.GetComponent<RotatingTile>().interactionToggled && rotating.transform.eulerAngles.y != 0;
			var gate = GameObject.Find("Cube19(Clone)");
			opened |= gate && gate.GetComponent<GateTile>().Open;
			var falling = GameObject.Find("Cube17(Clone)");
			dropped |= falling && !falling.rigidbody.isKinematic && falling.transform.position.y < -0.5f;
			highest = Mathf.Max(highest, Left.transform.position.y);
			return Left.transform.position.z > 27;
		}, 20);

		Assert.True(moved && rotated && opened && dropped);
		Assert.True(highest > 2);
		Assert.True(Left.alive && Right.alive);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AMovingTileNearTheBallPausesWhileAnEmpIsActive()
	{
		WriteLevel("level3", "12_2_0_True,0,1,1,1,0,0,1,1,1,0");
		StartLevel("level3");
		GameplayManager.speed = 0;
		var tile = GameObject.Find("Cube12(Clone)").transform;
		PlayerPrefs.SetString("powerup", "EMP");
		DoubleTap();
		float x = tile.position.x;
		Engine.Run(0.3f);
		Assert.Equal(x, tile.position.x);
		Engine.Run(0.5f);
		Assert.NotEqual(x, tile.position.x);
	}

	[Fact]
	public void TwoTriggersInARowCancelOut()
	{
		StartLevel("level4");
		var target = GameplayManager.GetGameObjectForTriggerKey("k3");
		GameplayManager.GetTriggerForTriggerKey("k3").ToggleAction();
		Engine.Frame();
		GameplayManager.GetTriggerForTriggerKey("k3").ToggleAction();
		Engine.Frame();
		Assert.False(target.interactionToggled);
	}

	[Fact]
	public void ARotationArgumentTurnsALampByThatManyDegrees()
	{
		WriteLevel("level3", "0,0,1,1,1,0,0,1,1,1,L1_90");
		StartLevel("level3");
		Assert.Equal(90, Mathf.Round(GameObject.Find("Lamp1(Clone)").transform.eulerAngles.y));
	}

	[Theory]
	[InlineData("Enemies/TurretEnemy", -3f, 0f, "shot")]
	[InlineData("Enemies/DancerEnemy", 0f, 1.25f, "dancer")]
	[InlineData("Enemies/BombEnemy", 1f, 0f, "blown")]
	[InlineData("Tiles/Cube19", 0f, 2f, "gate")]
	public void EnemiesAndClosedGatesKillTheBall(string prefab, float dx, float dz, string cause)
	{
		StartLevel("level1");
		if (prefab != "Tiles/Cube19") GameplayManager.speed = 0;
		var p = Right.transform.position;
		var thing = (GameObject)Object.Instantiate(Resources.Load(prefab));
		thing.transform.position = new Vector3(p.x + dx, 0, p.z + dz);

		Assert.True(Engine.RunUntil(() => !Right.alive, 8));
		Assert.Equal(cause, Right.causeOfDeath);
		Assert.Equal(1, PlayerPrefs.GetInt(cause + "Deaths"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnEmpSwitchesOffEnemiesInRangeForGood()
	{
		StartLevel("level1");
		GameplayManager.speed = 0;
		var p = Right.transform.position;
		var turret = (GameObject)Object.Instantiate(Resources.Load("Enemies/TurretEnemy"), new Vector3(p.x - 3, 0, p.z), Quaternion.identity);
		var far = (GameObject)Object.Instantiate(Resources.Load("Enemies/TurretEnemy"), new Vector3(p.x - 3, 0, p.z + 20), Quaternion.identity);
		PlayerPrefs.SetString("powerup", "EMP");
		DoubleTap();
		Engine.Run(5);

		Assert.Equal(1, GameplayManager.PowerdownCounter);
		Assert.False(turret.transform.Find("Laser"));
		Assert.True(far.transform.Find("Laser"));
		Assert.True(Right.alive);
	}

	[Fact]
	public void AFallKillsCountsTheDeathAndRestartsTheLevel()
	{
		Input.SetKey(KeyCode.LeftArrow, true);
		StartLevel("level1");
		Assert.True(Engine.RunUntil(() => !Left.alive, 10));
		Input.SetKey(KeyCode.LeftArrow, false);

		Assert.Equal("fell", Left.causeOfDeath);
		Assert.Equal(1, PlayerPrefs.GetInt("totalDeaths"));
		Assert.Equal(1, PlayerPrefs.GetInt("attemptDeaths_level1"));
		Assert.Equal(1, PlayerPrefs.GetInt("FallDeath"));
		Engine.Run(0.5f);
		Assert.True(Time.timeScale < 1);
		Assert.True(Engine.RunUntil(() => SceneLoads("EmptyScene") == 2, 15));
		Assert.Equal("restart", PlayerPrefs.GetString("loadingType"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("RightPadDeaths"));
		Assert.True(Engine.RunUntil(() => Playing, 10));
		Assert.True(Left.alive);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ATapAfterADeathRestartsAtOnceWithNoOrbs()
	{
		StartLevel("level1");
		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetInt("newlevel1_Orb") == 2, 5));
		Left.PlayerDied("shot");
		Engine.Run(0.1f);
		Program.Click(new Vector3(100, 100, 0));
		Engine.Run(0.1f);
		Assert.Equal(2, SceneLoads("EmptyScene"));
		Assert.True(Engine.RunUntil(() => Playing, 10));
		Assert.Equal(0, PlayerPrefs.GetInt("newlevel1_Orb"));
	}

	/// <summary>The tile of the achievement banner's texture that the main scene shows.</summary>
	static Vector2 Banner => GameObject.Find("AchievementBanner").GetComponent<Achievements>().Achievement.renderer.material.offsets["_MainTex"];

	[Fact]
	public void ACheckpointSavesItsOrbsAndARestartBeginsThere()
	{
		StartLevel("level2");
		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("checkpointlevel2") == "True", 40));
		int orbs = PlayerPrefs.GetInt("newlevel2_Orb");
		Assert.True(orbs > 0);
		Assert.Equal(orbs, PlayerPrefs.GetInt("newCheckPointlevel2_Orb"));
		Assert.Equal(orbs, PlayerPrefs.GetInt("oldCheckPointlevel2_Orb"));
		Assert.True(Engine.RunUntil(() => Banner.Equals(new Vector2(0.66f, 0.4f)), 1));

		Engine.Run(2);
		PlayerPrefs.SetInt("newlevel2_Orb", orbs + 4);
		Left.PlayerDied("shot");
		Assert.True(Engine.RunUntil(() => SceneLoads("EmptyScene") == 2 && Playing, 20));
		Assert.InRange(Left.transform.position.z, 69, 72);
		Assert.Equal(orbs, PlayerPrefs.GetInt("newlevel2_Orb"));
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(24, 0, 0)]
	[InlineData(25, 0, 1)]
	[InlineData(40, 0, 2)]
	[InlineData(50, 0, 3)]
	[InlineData(10, 3, 3)]
	public void StarsAtTheFinishFollowTheOrbsAndNeverFall(int orbs, int saved, int stars)
	{
		PlayerPrefs.SetInt("level3_Star", saved);
		WriteLevel("level3", Lanes, Lanes, FinishRow);
		StartLevel("level3");
		PlayerPrefs.SetInt("newlevel3_Orb", orbs);
		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("level3Finished") == "True", 10));
		Assert.Equal(stars, PlayerPrefs.GetInt("level3_Star"));
	}

	[Fact]
	public void ZoneGateLevelsUnlockTheNextZoneOnlyWithEnoughStars()
	{
		WriteLevel("level6", Lanes, Lanes, FinishRow);
		for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt("level" + i + "_Star", 1);
		StartLevel("level6");
		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("level6Finished") == "True", 10));
		Assert.Equal("", PlayerPrefs.GetString("unlocklevel7"));

		PlayerPrefs.SetInt("level5_Star", 3);
		PlayerPrefs.SetInt("level4_Star", 3);
		StartLevel("level6");
		PlayerPrefs.SetInt("newlevel6_Orb", 50);
		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("unlocklevel7") == "True", 10));
		Assert.Equal(12, PlayerPrefs.GetInt("Total_Stars"));
		Assert.True(Engine.RunUntil(() => Banner.Equals(new Vector2(0.66f, 0.6f)), 10));

		// the next gate is reached past the one already passed
		WriteLevel("level12", Lanes, Lanes, FinishRow);
		for (int i = 7; i <= 9; i++) PlayerPrefs.SetInt("level" + i + "_Star", 3);
		StartLevel("level12");
		Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("level12Finished") == "True", 10));
		Assert.Equal("True", PlayerPrefs.GetString("unlocklevel13"));
	}

	[Fact]
	public void TheEndScreenCountsOrbsAndPlayNextStartsTheNextLevel()
	{
		WriteLevel("level3", Orbs, Lanes, Orbs, FinishRow);
		StartLevel("level3");
		PlayerPrefs.SetInt("attemptDeaths_level3", 2);
		Assert.True(Engine.RunUntil(() => EndScreen.endscreenStartCount, 15));
		Engine.Run(4);
		Assert.Equal("4/50", GameObject.Find("Orbs").GetComponent<TextMesh>().text);
		Assert.Equal("2", GameObject.Find("Deaths").GetComponent<TextMesh>().text);
		Assert.Equal(4, PlayerPrefs.GetInt("level3_Orb"));
		var fade = GameObject.Find("EndscreenFade").renderer.material.color;
		Assert.Equal(1f, fade.r);
		Assert.InRange(fade.a, 0.89f, 0.91f);

		Click(GameObject.Find("playNext"));
		Engine.Run(0.2f);
		Assert.Equal("level4", PlayerPrefs.GetString("currentLevel"));
		Assert.Equal(2, SceneLoads("EmptyScene"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PauseStopsTimeAndItsButtonsResumeOrRetry()
	{
		StartLevel("level1");
		Engine.ApplicationPause(true);
		Assert.True(PauseMenu.pauseMenuMid);
		Engine.Run(0.2f);
		Click(GameObject.Find("resumeGame"));
		Assert.True(Engine.RunUntil(() => Playing, 6));

		var pause = GameplayManager.instance.PauseButton;
		Click(pause);
		Assert.True(PauseMenu.pauseMenuMid);
		Assert.Equal(0, Time.timeScale);
		Engine.Run(0.2f);

		Click(GameObject.Find("resumeGame"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(GameplayManager.instance.countdownEnded);
		Assert.True(Engine.RunUntil(() => Playing, 6));

		Click(pause);
		Engine.Run(0.2f);
		Click(GameObject.Find("retryStart"));
		Assert.Equal(2, SceneLoads("EmptyScene"));
		Assert.Equal(1, PlayerPrefs.GetInt("timeslevel1played"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ShareTakesAScreenshotAndSharesLevelAndOrbs()
	{
		WriteLevel("level3", Orbs, Lanes, FinishRow);
		StartLevel("level3");
		Assert.True(Engine.RunUntil(() => EndScreen.endscreenStartCount, 15));
		Engine.Run(3);
		Click(GameObject.Find("share"));
		Engine.Run(3);

		Assert.Contains("[device] CaptureScreenshot Dual_Survivor.png", Engine.log);
		Assert.True(File.Exists(Path.Combine(dataDir, "Dual_Survivor.png")));
		Assert.Contains(Engine.log, l => l.StartsWith("[android] com.meltera.android.SocialMedia.ShareWithMessage(OMG! I beat level: level3 with 2 orbs."));
	}
}
