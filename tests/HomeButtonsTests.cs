/*
 * Drives the home screen as a player would: its side buttons, hearts earned for time away,
 * tiredness penalties and their archive, footer navigation with its interstitial, ad setup, the
 * end-of-story view, large-number wording and the status text. Each test starts afresh, seeds
 * prefs before the first frame and waits. It then checks Engine.Records, Singleton statics,
 * PlayerPrefs and scene objects.
 */
using System;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class HomeButtonsTests
{
	/// <summary>A named player past the tutorial, on story 5, with the given prefs, on the home screen.</summary>
	static Host Home(string save, Action prefs)
	{
		// Prefs go in between Start and the first Wait, with the caller's written after
		// PastTutorial so they can override it. The scene check proves the opening was skipped.
		Host host = Play.Start(save);
		PastTutorial(5);
		prefs();
		host.Wait(1);
		Assert.Equal("IndexScene", Engine.SceneName);
		return host;
	}

	/// <summary>
	/// A stamp that many seconds ago, in the default DateTime format; Ago(600) is ten minutes back.
	/// </summary>
	static string Ago(int seconds) { return DateTime.Now.AddSeconds(-seconds).ToString(); }

	/// <summary>
	/// This hides Play.Text inside this class, because C# finds the class's own members before
	/// using static imports. Here Text takes a localization key, not a scene path.
	/// </summary>
	static string Text(string key) { return LanguageManager.Instance.GetTextValue(key); }

	[Fact]
	public void MoreTweetShareCallAndReviewButtonsDoWhatTheyOffer()
	{
		string save = Play.NewSave();
		Host host = Home(save, () => PlayerPrefs.SetString("1_FeverTimeString", Ago(600)));
		Assert.False(Shown("IndexScene/btnReview"));

		host.Run("click IndexScene/btnMore");
		Assert.Contains("ad shown: interstitial YOUR_INTERSTITIAL2_AD_UNIT_ID", Engine.Records);
		// With the second interstitial destroyed none is loaded, so the next More click falls back
		// to the load-ad dialog.
		GameObject.Find("AdMobManager").GetComponent<AdMobManager>().interstitial2.Destroy();
		host.Run("click IndexScene/btnMore");
		Assert.Contains(Text("dialog_loadAd"), DialogManager.Instance.Open);
		host.Run("answer yes");

		host.Run("click IndexScene/btnTweet");
		host.Wait(1.5f);
		Assert.Contains("share: " + Text("tweet_index") + " [image " + Application.persistentDataPath + "/image.png]", Engine.Records);

		host.Run("click IndexScene/btnShareCall");
		// The share call waits for the dialog. Its tweet record goes on past the text with the
		// image suffix, hence StartsWith. Afterwards the fever reads FULL again.
		host.Run("answer yes");
		host.Wait(2);
		Assert.Contains("screenshot: " + Application.persistentDataPath + "/image.png", Engine.Records);
		Assert.Contains(Engine.Records, r => r.StartsWith("tweet: " + Text("tweet_yobikomi")));
		Assert.False(Shown("IndexScene/btnShareCall"));
		Assert.Equal("FULL", Host.Find("IndexScene/btnFever/time").GetComponent<Text>().text);
		host.Run("quit");

		// Later the same day the fever counts down again: no share call, the review offer instead.
		host = Home(save, () => PlayerPrefs.SetString("1_FeverTimeString", Ago(600)));
		Assert.False(Shown("IndexScene/btnShareCall"));
		// Confirming is expected to open the store address, set the review bonus to 1, hide the
		// button and refill the fever.
		host.Run("click IndexScene/btnReview");
		host.Run("answer yes");
		host.Wait(1);
		Assert.Contains("url opened: " + Singleton.getAppStoreString(), Engine.Records);
		Assert.Equal(1, PlayerPrefs.GetInt("1_ReviewBonus"));
		Assert.False(Shown("IndexScene/btnReview"));
		Assert.Equal("FULL", Host.Find("IndexScene/btnFever/time").GetComponent<Text>().text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TimeAwayEarnsAThirtiethOnTheFirstHomeVisitAndOnResumeAndTotalsSurviveARestart()
	{
		string save = Play.NewSave();
		Host host = Home(save, () => {
			PlayerPrefs.SetInt("1_option1_3_level_int", 3);
			PlayerPrefs.SetString("1_totalScoreFloat", "10000");
			PlayerPrefs.SetString("1_pauseTimeString", Ago(1500));
		});
		// 30 a second for 1500 s, a thirtieth of it; under 1800 s away nobody tires.
		Assert.InRange(Singleton.totalScoreFloat, 11500UL, 11501UL);
		// 10000 + 1500 × 30 / 30 = 11500, and the range allows one second passing after Ago.
		// Distance started at zero, so it equals the gain alone.
		Assert.Equal(Singleton.totalScoreFloat - 10000, Singleton.totalDistanceFloat);

		// This one tap is why the tap total reads 1 after the restart. Resume then pays 900 × 30 /
		// 30 = 900 for the rewritten stamp.
		host.Run("click IndexScene/btnAttack");
		host.Run("pause");
		PlayerPrefs.SetString("1_pauseTimeString", Ago(900));
		ulong before = Singleton.totalScoreFloat;
		host.Run("resume");
		Assert.InRange(Singleton.totalScoreFloat - before, 900UL, 901UL);

		// The peak is kept even when the total falls below it before the quit.
		Singleton.maxScoreFloat = Singleton.totalScoreFloat + 500;
		ulong total = Singleton.totalScoreFloat, max = Singleton.maxScoreFloat;
		host.Run("quit");
		Play.Start(save).Wait(1);
		Assert.Equal(total, Singleton.totalScoreFloat);
		Assert.Equal(max, Singleton.maxScoreFloat);
		Assert.Equal(1f, Singleton.totalTapFloat);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ResumeScoreLetsStoredCuresAbsorbTirednessElsePenaltiesCutTheEarnings()
	{
		// Calls resumeScoreFunction on the header directly, so each case sets its own stamp and
		// cure stock at the same 30-a-second rate.
		Host host = Home(Play.NewSave(), () => PlayerPrefs.SetInt("1_option1_3_level_int", 3));
		CommonUIObject ui = Host.Find("header").GetComponent<CommonUIObject>();

		// No stamp: nothing is earned.
		PlayerPrefs.SetString("1_pauseTimeString", "");
		ulong before = Singleton.totalScoreFloat;
		ui.resumeScoreFunction();
		Assert.Equal(before, Singleton.totalScoreFloat);

		// 20000 s away tires 2 to 11 times (every 1800 to 7200 s); 20 cures absorb them all.
		PlayerPrefs.SetInt("1_cure_have_int", 20);
		PlayerPrefs.SetString("1_pauseTimeString", Ago(20000));
		before = Singleton.totalScoreFloat;
		ui.resumeScoreFunction();
		// 20000 × 30 / 30 = 20000 earned. The tiredness bounds come from 20000 / 7200 ≈ 2.8 and
		// 20000 / 1800 ≈ 11.1.
		Assert.InRange(Singleton.totalScoreFloat - before, 20000UL, 20001UL);
		int tired = (int)Singleton.totalTiredFloat;
		Assert.InRange(tired, 2, 11);
		Assert.Equal(tired, (int)Singleton.totalAutoMassageFloat);
		Assert.Equal(20 - tired, PlayerPrefs.GetInt("1_cure_have_int"));
		string[] entries = PlayerPrefs.GetString("1_delete_archive").Split(',');
		// The archive holds four entries at most. Each absorbed tiredness must read cure code 1, a
		// penalty level of 0 to 5, amount 0 and an MM/dd HH:mm date.
		Assert.All(entries.Take(Math.Min(tired, 4)), e => Assert.Matches(@"^1-[0-5]-0-\d\d/\d\d \d\d:\d\d$", e));

		// One cure absorbs the first tiredness; each later one takes 12% to 40% of the hearts held by then.
		PlayerPrefs.SetInt("1_cure_have_int", 1);
		PlayerPrefs.SetString("1_pauseTimeString", Ago(20000));
		before = Singleton.totalScoreFloat;
		float cured = Singleton.totalAutoMassageFloat;
		ulong deletedBefore = Singleton.deleteScoreFloat;
		ui.resumeScoreFunction();
		ulong penalty = Singleton.deleteScoreFloat - deletedBefore;
		ulong gain = Singleton.totalScoreFloat - before;
		Assert.True(penalty > 0);
		// The penalty comes off the raw 600000 before the division by 30, so a 30000 penalty
		// leaves a gain of 19000 or 19001. Its lower bound sits just under the lowest 12% rate of
		// the hearts held; its upper bound is 40% of hearts plus earnings, eleven times over.
		Assert.InRange(gain, (600000 - penalty) / 30, (600030 - penalty) / 30);
		Assert.InRange(penalty, (ulong)(before * 0.11), (ulong)((before + 20000) * 0.4 * 11));
		Assert.Matches(@"^0-[0-5]-[1-9]\d*-", PlayerPrefs.GetString("1_delete_archive"));
		Assert.Equal(0, PlayerPrefs.GetInt("1_cure_have_int"));
		Assert.Equal(cured + 1, Singleton.totalAutoMassageFloat);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FooterOpensEachPageEveryFifthChangeShowsTheAdAndBackGoesToTheParentPage()
	{
		// Footer buttons 2 to 5 open stage, profile, story and settings, and button 1 goes home;
		// each change must log its screen as the latest analytics record. The interstitial stays
		// unshown before each of the five changes and is shown exactly once after them.
		Host host = Home(Play.NewSave(), () => { });
		string[] pages = { "Option1Scene", "ProfileScene", "StorySubIndexScene", "SettingScene", "IndexScene" };
		string[] screens = { "stage", "profile", "story", "setting", "index" };
		for (int i = 0; i < 5; i++)
		{
			Assert.DoesNotContain("ad shown: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID", Engine.Records);
			host.Run("click footer/" + (i == 4 ? 1 : i + 2));
			host.Wait(1);
			Assert.Equal(pages[i], Engine.SceneName);
			Assert.Equal("analytics screen: " + screens[i], Engine.Records.Last(r => r.StartsWith("analytics")));
		}
		Assert.Single(Engine.Records, "ad shown: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID");

		// Each row holds the footer button, the child page button, the child scene, and the parent
		// the header back button must return to.
		string[][] backs = {
			new[] { "footer/5", "SettingScene/menu/0", "HowtoScene", "SettingScene" },
			new[] { "footer/5", "SettingScene/menu/1", "NameScene", "SettingScene" },
			new[] { "footer/3", "ProfileScene/btnCostume", "Option2Scene", "ProfileScene" },
		};
		foreach (string[] back in backs)
		{
			host.Run("click " + back[0]);
			host.Wait(1);
			host.Run("click " + back[1]);
			host.Wait(1);
			Assert.Equal(back[2], Engine.SceneName);
			host.Run("click header/btnPrev");
			host.Wait(1);
			Assert.Equal(back[3], Engine.SceneName);
		}
		host.Run("load StoryIndexScene");
		host.Run("click header/btnPrev");
		host.Wait(1);
		Assert.Equal("StorySubIndexScene", Engine.SceneName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AdsAreSetUpOnceARunAndAClosedInterstitialIsReplaced()
	{
		// Going to the stage page and back must create no second AdMobManager and request each of
		// the three units only once.
		Host host = Home(Play.NewSave(), () => { });
		host.Run("click footer/2");
		host.Wait(1);
		host.Run("click footer/1");
		host.Wait(1);
		Assert.Single(Engine.Objects, o => o.name == "AdMobManager");
		foreach (string ad in new[] { "banner YOUR_BANNER_AD_UNIT_ID", "interstitial YOUR_INTERSTITIAL_AD_UNIT_ID", "interstitial YOUR_INTERSTITIAL2_AD_UNIT_ID" })
			Assert.Single(Engine.Records, "ad requested: " + ad);

		AdMobManager ads = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();
		GoogleMobileAds.Api.InterstitialAd shown = ads.interstitial;
		// Showing the interstitial is expected to swap in a new, loaded one, with a second request
		// for that unit.
		shown.Show();
		Assert.NotSame(shown, ads.interstitial);
		Assert.True(ads.interstitial.IsLoaded());
		Assert.Equal(2, Engine.Records.Count(r => r == "ad requested: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AfterTheLastStoryHomeShowsTheWholeDistanceAndTheRevealedStills()
	{
		// With the last story cleared, the distance shows whole with separators and the story
		// button hides. Both stills are white and sit at x 0, not at ±16.
		Host host = Home(Play.NewSave(), () => {
			PlayerPrefs.SetInt("1_story_clear", 1);
			PlayerPrefs.SetString("1_totalDistanceFloat", "90000000000");
		});
		Assert.Contains("text IndexScene/distance/left: 90,000,000,000", host.Show());
		Assert.False(Shown("IndexScene/btnStory"));
		Image[] stills = Host.Find("IndexScene/background").transform.Cast<Transform>().Where(t => t.name == "stillImage(Clone)").Select(t => t.GetComponent<Image>()).ToArray();
		Assert.Equal(2, stills.Length);
		Assert.All(stills, s => Assert.Equal(Color.white, s.color));
		Assert.All(stills, s => Assert.Equal(0f, s.transform.localPosition.x));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void KansujiKeepsTheLargestTenThousandUnitOnly()
	{
		// Only the largest ten-thousand unit stays: 123456789 is 1億2345万6789, so it becomes "1億".
		// ulong.MaxValue ≈ 1.84 × 10^19 is 1844 京, since a 京 is 10^16.
		Assert.Equal("0", Singleton.toKansuji(0));
		Assert.Equal("9999", Singleton.toKansuji(9999));
		Assert.Equal("1万", Singleton.toKansuji(10000));
		Assert.Equal("9999万", Singleton.toKansuji(99999999));
		Assert.Equal("1億", Singleton.toKansuji(123456789));
		Assert.Equal("1844京", Singleton.toKansuji(ulong.MaxValue));
	}

	[Fact]
	public void StatusListsTheTotalsTheStartDateAndTheCountersOneALine()
	{
		// The nine lines are all score, best, start date, tap hearts, taps, tirednesses, cures,
		// auto cures and hearts lost, with numbers in thousands separators.
		Play.Start();
		PlayerPrefs.SetString("1_start_date", "2024/03/07 09:05:03");
		Singleton.allScoreFloat = 1234567;
		Singleton.maxScoreFloat = 20000;
		Singleton.totalTapScoreFloat = 1500;
		Singleton.totalTapFloat = 1500;
		Singleton.totalTiredFloat = 12;
		Singleton.totalMassageFloat = 3;
		Singleton.totalAutoMassageFloat = 4;
		Singleton.deleteScoreFloat = 0;
		Assert.Equal("1,234,567\n20,000\n2024/03/07 09:05:03\n1,500\n1,500\n12\n3\n4\n0", Singleton.getStatusString());
	}
}
