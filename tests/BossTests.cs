using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The boss fight of level 26, in the example's play scenes.</summary>
public class BossTests : PlayHost
{
	[Fact]
	public void TheBossTakesThreeHitsAndFinishingLevel26LoadsTheCredits()
	{
		string outcome = Program.Play("level26", 150);

		Assert.Equal("the boss was hit 3 times and destroyed; level26 finished and Credits loaded", outcome);
		Assert.Equal(5, LoadLevel.currentPhase);
		Assert.Equal("True", PlayerPrefs.GetString("level26Finished"));
		Assert.Empty(Engine.errors);
	}

	static GameObject[] Named(string name) => GameObject.FindGameObjectsWithTag("Untagged").Concat(GameObject.FindGameObjectsWithTag("Tile")).Where(o => o.name == name).ToArray();

	[Fact]
	public void TheGunChargesAtOnceAndFiresOnADoubleTapOnlyWhenCharged()
	{
		StartLevel("level26");
		var gm = GameplayManager.instance;
		Assert.True(gm.fightingEndboss);
		Assert.Single(Named("LaserCharging(Clone)"));
		Press(KeyCode.W, KeyCode.UpArrow);
		Press(KeyCode.W, KeyCode.UpArrow);
		Assert.Empty(Named("LaserFire(Clone)"));

		Assert.True(Engine.RunUntil(() => Named("LaserCharged(Clone)").Length == 1, 26));
		Press(KeyCode.W, KeyCode.UpArrow);
		Press(KeyCode.W, KeyCode.UpArrow);
		Assert.Single(Named("LaserFire(Clone)"));
		Assert.True(gm.timeToActivateGun < 1);
		Assert.Equal(2, LoadLevel.currentPhase);
	}

	[Fact]
	public void PhaseFilesAreAppendedWhenTheRowsRunOut()
	{
		StartLevel("level26");
		Assert.True(Engine.RunUntil(() => Named("Cube2(Clone)").Length > 0, 20));
		Assert.Empty(Named("Finish(Clone)"));
		LoadLevel.currentPhase = 4;
		Assert.True(Engine.RunUntil(() => Named("Finish(Clone)").Length > 0, 30));
		Assert.Equal(5, LoadLevel.currentPhase);
		Assert.NotEmpty(Named("Cube5(Clone)"));
	}

	[Fact]
	public void TheBossChangesWeaponsInTurnAtItsIdlePoint()
	{
		StartLevel("level26");
		var model = GameObject.Find("Endboss_model").GetComponent<Animation>();
		var boss = GameObject.Find("Endboss").transform;
		var played = new List<string>();
		// a run between weapon changes alternates between the two first points, 2 to 5 stops
		int side = 0, sideChanges = 0, mostSideChanges = 0;
		Engine.RunUntil(() =>
		{
			int now = boss.position.x < 0.25f ? -1 : boss.position.x > 0.75f ? 1 : side;
			if (now != side && side != 0) sideChanges++;
			side = now;
			if (played.LastOrDefault() != model.lastPlayed && model.lastPlayed != null)
			{
				played.Add(model.lastPlayed);
				if (model.lastPlayed.Contains("To")) (mostSideChanges, sideChanges) = (System.Math.Max(mostSideChanges, sideChanges), 0);
			}
			return played.Count(p => p.Contains("To")) >= 3;
		}, 120);
		Assert.InRange(mostSideChanges, 1, 5);

		var changes = played.Where(p => p.Contains("To")).Take(3);
		Assert.Equal(new[] { "laserToMine", "mineToStomp", "stompToLaser" }, changes);
		Assert.Contains("shootLaser", played.TakeWhile(p => p != "laserToMine"));
		var afterFirst = played.SkipWhile(p => p != "laserToMine").Skip(1).TakeWhile(p => p != "mineToStomp");
		Assert.DoesNotContain("shootLaser", afterFirst);
	}

	[Fact]
	public void TheThirdHitDestroysTheBossAndTheGun()
	{
		StartLevel("level26");
		var boss = GameObject.Find("Endboss");
		float x = 0;
		for (int hit = 1; hit <= 3; hit++)
		{
			x = boss.transform.position.x;
			GameplayManager.instance.HitEndboss();
			Engine.Run(1);
			Assert.True(boss);
		}
		// no earlier hit's reaction starts a run while the boss is dying
		Assert.False(Engine.RunUntil(() => boss.transform.position.x != x, 5));
		Engine.Run(4);
		Assert.False(boss);
		Assert.False(GameplayManager.instance.gun);
		Assert.False(GameplayManager.instance.endbossAlive);
		Assert.True(LoadLevel.currentPhase >= 4);
	}

	[Fact]
	public void TheBossHurtingABallKillsIt()
	{
		StartLevel("level26");
		var mine = (GameObject)Object.Instantiate(Resources.Load("Enemies/Mine"));
		mine.transform.position = Right.transform.position + new Vector3(0, 0, 2);
		Assert.True(Engine.RunUntil(() => !Right.alive, 3));
		Assert.Equal("endboss", Right.causeOfDeath);
	}
}
