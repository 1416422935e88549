/*
 * Plays level1 from its start to the finish and checks what the finish writes to preferences:
 * orbs, stars, the next unlock, playtime totals and the first playtime award.
 */
using UnityEngine;
using Xunit;

public class PlayLevelTests : PlayHost
{
	[Fact]
	public void Level1PlayedFromTheStartReachesTheFinish()
	{
		// 890 seconds of level time plus the 13 played crosses 900. 2 h 59 min 50 s plus 13 s
		// carries to 3 h 0 min 3 s.
		GameplayManager.TimePlayed = 890;
		PlayerPrefs.SetInt("TotalHoursPlayed", 2);
		PlayerPrefs.SetInt("TotalMinutesPlayed", 59);
		PlayerPrefs.SetFloat("TotalSecondsPlayed", 50);

		string outcome = Program.Play("level1", 60);

		Assert.StartsWith("finished level1", outcome);
		// 29 orbs are expected to earn one star.
		Assert.Equal(29, PlayerPrefs.GetInt("level1_Orb"));
		Assert.Equal(29, PlayerPrefs.GetInt("totalOrbs"));
		Assert.Equal(1, PlayerPrefs.GetInt("level1_Star"));
		Assert.Equal("True", PlayerPrefs.GetString("unlocklevel2"));
		Assert.Equal(1, PlayerPrefs.GetInt("newLevelComplete"));
		// 13 seconds played after the countdown: the totals roll over, 900 fires the first playtime award, the finish resets the level's time
		Assert.Equal((3, 0, 3f), (PlayerPrefs.GetInt("TotalHoursPlayed"), PlayerPrefs.GetInt("TotalMinutesPlayed"), PlayerPrefs.GetFloat("TotalSecondsPlayed")));
		Assert.Equal("Complete", PlayerPrefs.GetString("Playtime_Achievement_1"));
		Assert.Equal(0, GameplayManager.TimePlayed);
		Assert.Empty(Engine.errors);
	}
}
