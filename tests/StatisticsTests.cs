/*
 * Builds a statistics page with one TextMesh child per figure plus a MenuHUD, runs one frame and
 * checks the text the page writes from stored totals.
 */
using UnityEngine;
using Xunit;

public class StatisticsTests : Host
{
	static readonly string[] texts = { "TimePlayed", "Achievements", "Orbs", "MostPlayed", "SlowUsed", "EMPUsed", "SpeedUsed", "ShieldUsed", "Deaths", "LeftDead", "RightDead" };

	static TextMesh Text(GameObject page, string name) => page.transform.Find(name).GetComponent<TextMesh>();

	GameObject BuildPage()
	{
		var page = new GameObject("Statistics");
		foreach (var name in texts) With<TextMesh>(Child(page, name));
		With<MenuHUD>(page);
		return page;
	}

	[Fact]
	public void StatisticsPageShowsStoredTotals()
	{
		PlayerPrefs.SetInt("Total_Achievement_Counter", 4);
		PlayerPrefs.SetInt("totalOrbs", 120);
		// Levels 5 and 8 tie at 9 plays; the page is expected to name the lower, Level 5, with its
		// count in brackets.
		PlayerPrefs.SetInt("timeslevel3played", 7);
		PlayerPrefs.SetInt("timeslevel5played", 9);
		PlayerPrefs.SetInt("timeslevel8played", 9);
		PlayerPrefs.SetInt("Slow_Achievement_Counter", 1);
		PlayerPrefs.SetInt("EMP_Achievement_Counter", 2);
		PlayerPrefs.SetInt("Speed_Achievement_Counter", 3);
		PlayerPrefs.SetInt("Shield_Achievement_Counter", 5);
		PlayerPrefs.SetInt("totalDeaths", 12);
		// Pad deaths become shares of their sum: 3 of 4 is 75% and 1 of 4 is 25%.
		PlayerPrefs.SetFloat("LeftPadDeaths", 3);
		PlayerPrefs.SetFloat("RightPadDeaths", 1);
		PlayerPrefs.SetInt("TotalHoursPlayed", 1);
		PlayerPrefs.SetInt("TotalMinutesPlayed", 2);
		// 1 h 2 min 3.4 s shows as 01:02:03, two digits each, the fraction of a second dropped.
		PlayerPrefs.SetFloat("TotalSecondsPlayed", 3.4f);
		var page = BuildPage();

		Engine.Frame();

		Assert.Equal("4", Text(page, "Achievements").text);
		Assert.Equal("120", Text(page, "Orbs").text);
		Assert.Equal("Level 5 (9)", Text(page, "MostPlayed").text);
		Assert.Equal("1", Text(page, "SlowUsed").text);
		Assert.Equal("2", Text(page, "EMPUsed").text);
		Assert.Equal("3", Text(page, "SpeedUsed").text);
		Assert.Equal("5", Text(page, "ShieldUsed").text);
		Assert.Equal("12", Text(page, "Deaths").text);
		Assert.Equal("75%", Text(page, "LeftDead").text);
		Assert.Equal("25%", Text(page, "RightDead").text);
		Assert.Equal("01:02:03", Text(page, "TimePlayed").text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void NoDeathsShowZeroPercentAndNoMostPlayedLevel()
	{
		// With nothing stored the pad deaths sum to zero; both shares must read 0%, and no level
		// is named.
		var page = BuildPage();

		Engine.Frame();

		Assert.Equal("0%", Text(page, "LeftDead").text);
		Assert.Equal("0%", Text(page, "RightDead").text);
		Assert.Equal("", Text(page, "MostPlayed").text);
		Assert.Empty(Engine.errors);
	}
}
