using UnityEngine;
using Xunit;

public class PlayLevelTests : PlayHost
{
	[Fact]
	public void Level1PlayedFromTheStartReachesTheFinish()
	{
		string outcome = Program.Play("level1", 60);

		Assert.StartsWith("finished level1", outcome);
		Assert.Equal(29, PlayerPrefs.GetInt("level1_Orb"));
		Assert.Equal(29, PlayerPrefs.GetInt("totalOrbs"));
		Assert.Equal(1, PlayerPrefs.GetInt("level1_Star"));
		Assert.Equal("True", PlayerPrefs.GetString("unlocklevel2"));
		Assert.Equal(1, PlayerPrefs.GetInt("newLevelComplete"));
		Assert.Empty(Engine.errors);
	}
}
