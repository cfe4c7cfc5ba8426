/*
 * Level 5 of upgrade 2 earns 10 a second, and only its highest owned item multiplies that: item 1
 * alone makes 200, and item 2 makes 2000.
 */
using UnityEngine;
using Xunit;

public class IncomeTests
{
	[Fact]
	public void AnUpgradeEarnsBaseTimesLevelTimesItsBestItemOnly()
	{
		Play.Start();
		PlayerPrefs.SetInt("1_option1_2_level_int", 5);
		Assert.Equal(10.0, Singleton.getSecScoreFloat(2), 6);
		PlayerPrefs.SetInt("1_option1_2_item0_int", 1);
		PlayerPrefs.SetInt("1_option1_2_item1_int", 1);
		Assert.Equal(200.0, Singleton.getSecScoreFloat(2), 6);
		PlayerPrefs.SetInt("1_option1_2_item2_int", 1);
		Assert.Equal(2000.0, Singleton.getSecScoreFloat(2), 6);
	}
}
