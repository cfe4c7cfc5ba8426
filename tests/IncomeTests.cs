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

	[Fact]
	public void TheRateSumsTheUpgradesTimesTheBoughtOutfitsFactor()
	{
		Play.Start();
		PlayerPrefs.SetInt("1_option1_0_level_int", 10);
		PlayerPrefs.SetInt("1_option1_1_level_int", 2);
		Singleton.setSecScoreFloatFunction();
		Assert.Equal(2.0, Singleton.secScoreFloat, 5);
		PlayerPrefs.SetInt("1_costume_bought", 2);
		Singleton.setSecScoreFloatFunction();
		Assert.Equal(2.4, Singleton.secScoreFloat, 5);
	}
}
