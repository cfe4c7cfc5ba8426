/*
 * Runs the home screen over simulated time: a tap's pay and effects, per-second income, the
 * tiredness cycle with its penalties and cures, the fever, the distance left with its stills, and
 * the tutorial steps. It also calls the penalty and archive functions directly. Home seeds chapter
 * 3 for Sora without waiting, so each test can add prefs before its first Wait; Music and Enemies
 * read the playing clip and the spawned enemies.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class HomeTests
{
	/// <summary>A save past the opening and the tutorial, named Sora, on chapter 3 (2,000 to go).</summary>
	static Host Home(int howto = 3)
	{
		Host host = Play.Start();
		PastTutorial(3, "Sora");
		PlayerPrefs.SetInt("1_howto_int", howto);
		return host;
	}

	static string Music()
	{
		AudioSource bgm = AudioManager.Instance.GetComponent<AudioSource>();
		return bgm.isPlaying ? bgm.clip.name : "none";
	}

	static int Enemies() { return Host.Find("IndexScene/characters").transform.Cast<Transform>().Count(t => t.name == "enemy(Clone)"); }

	[Fact]
	public void ATapPaysTheOutfitsTapValueShowsItSpeaksWithTheNameAndSendsAnEnemyButNotWhileTired()
	{
		Host host = Home();
		// The outfit bought as 2 pays 10 a tap, to hearts, distance and the tap score alike. The
		// spawned enemy must stand at x 48 one second later, checked to three places.
		PlayerPrefs.SetInt("1_costume_bought", 2);
		host.Wait(1);
		host.Run("click IndexScene/btnAttack");
		Assert.Equal(10UL, Singleton.totalScoreFloat);
		Assert.Equal(10UL, Singleton.totalDistanceFloat);
		Assert.Equal(10f, Singleton.totalTapScoreFloat);
		Assert.Equal(1f, Singleton.totalTapFloat);
		Assert.Contains("text IndexScene/tapTexts/tapScoreText(Clone): +10", host.Show());
		Assert.Equal(1, Enemies());
		host.Wait(1);
		Assert.Equal(48f, Host.Find("IndexScene/characters/enemy(Clone)").transform.localPosition.x, 3);

		// The bubble line is drawn at random from fukidashi_1: tap again as each bubble closes
		// until one that names the player comes (the tiredness clock held still meanwhile).
		Singleton.tiredStopBool = true;
		// Text here is Play.Text, which reads by scene path. Waiting 4.7 s lets each bubble close
		// before the next tap, and 40 tries bound the wait.
		for (int i = 0; i < 40 && !Text("IndexScene/fukidashi/Text").Contains("Sora"); i++)
		{
			host.Wait(4.7f);
			host.Run("click IndexScene/btnAttack");
		}
		// The expected lines get the same substitutions as the shown one: the player's name for
		// @name1 and a newline for ¥n.
		string[] lines = Resources.Load<index_fukidashi_class>("ExcelData/index_fukidashi").sheets.Find(s => s.name == "fukidashi_1")
			.list.Select(p => p.script_ja.Replace("@name1", "Sora").Replace("¥n", "\n")).ToArray();
		Assert.Contains(Text("IndexScene/fukidashi/Text"), lines);
		Assert.Contains("Sora", Text("IndexScene/fukidashi/Text"));

		Singleton.tiredStopBool = false;
		// With the clock running, 61 s passes the 60 s mark. A tap while tired must change neither
		// hearts, taps nor enemies.
		host.Wait(61);
		Assert.True(Singleton.tiredBool);
		ulong hearts = Singleton.totalScoreFloat;
		float taps = Singleton.totalTapFloat;
		int enemies = Enemies();
		host.Run("click IndexScene/btnAttack");
		Assert.Equal(hearts, Singleton.totalScoreFloat);
		Assert.Equal(taps, Singleton.totalTapFloat);
		Assert.Equal(enemies, Enemies());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoughtUpgradesPayTheirRateEachSecondWithTheFractionsAddedUpAndTheHeaderShowsIt()
	{
		Host host = Home();
		// Level 10 of upgrade 0 and level 1 of upgrade 1 add up to 1.5 a second, so four seconds
		// pay 6 with the fractions carried over.
		PlayerPrefs.SetInt("1_option1_0_level_int", 10);
		PlayerPrefs.SetInt("1_option1_1_level_int", 1);
		host.Wait(1);
		ulong before = Singleton.totalScoreFloat;
		host.Wait(4);
		Assert.Equal(before + 6, Singleton.totalScoreFloat);
		Assert.Equal(Singleton.totalScoreFloat, Singleton.totalDistanceFloat);
		Assert.Equal("1.5/SEC", Text("header/perSecond"));
		// The header number is parsed with its separators and may run one heart ahead of the
		// total.
		ulong shown = ulong.Parse(Text("header/hearts"), NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
		Assert.InRange(shown, Singleton.totalScoreFloat, Singleton.totalScoreFloat + 1);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AtSixtySecondsShesTiredLosesHeartsEverySixSecondsAndRecoversAtOneTwentyOrWhenCured()
	{
		Host host = Home();
		PlayerPrefs.SetString("1_totalScoreFloat", "100000");
		host.Wait(60);
		Assert.False(Singleton.tiredBool);
		Assert.Equal("bgm_live_2", Music());
		host.Wait(1);
		Assert.True(Singleton.tiredBool);
		Assert.Equal("bgm_live_3", Music());
		string shown = host.Show();
		Assert.Contains("button IndexScene/btnCure", shown);
		Assert.Contains("text header/attention/Text: TIRED", shown);

		host.Wait(6);
		// After six tired seconds, one penalty of 1 to 4000 has been taken. It shows as a negative
		// tap text and is not yet archived.
		ulong taken = 100000 - Singleton.totalScoreFloat;
		Assert.InRange(taken, 1UL, 4000UL);
		Assert.Contains("tapScoreText(Clone): -" + string.Format("{0:#,0}", taken), host.Show());
		Assert.Equal("", PlayerPrefs.GetString("1_delete_archive"));

		host.Wait(53);
		ulong hearts = Singleton.totalScoreFloat;
		host.Wait(1);
		Assert.False(Singleton.tiredBool);
		Assert.Equal("bgm_live_2", Music());
		Assert.DoesNotContain("btnCure", host.Show());
		// At 121 s she recovers. The archive then starts with cure code 0, the penalty level and
		// ten times the last penalty, as in mode 2 of the penalty test.
		ulong last = hearts - Singleton.totalScoreFloat;
		Assert.StartsWith("0-" + Singleton.tiredPenaltyInt + "-" + last * 10 + "-", PlayerPrefs.GetString("1_delete_archive"));

		host.Wait(60);
		Assert.True(Singleton.tiredBool);
		hearts = Singleton.totalScoreFloat;
		// A click on the cure pays 10, ends the tiredness, counts a massage and archives code 2
		// with amount 0.
		host.Run("click IndexScene/btnCure");
		Assert.False(Singleton.tiredBool);
		Assert.Equal("bgm_live_2", Music());
		Assert.Equal(hearts + 10, Singleton.totalScoreFloat);
		Assert.Equal(1f, Singleton.totalMassageFloat);
		Assert.StartsWith("2-" + Singleton.tiredPenaltyInt + "-0-", PlayerPrefs.GetString("1_delete_archive"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheFeverGivesSixtySecondsAtOneAndAHalfThenSavesItsStampAndSendsTheNotice()
	{
		Host host = Home();
		PlayerPrefs.SetInt("1_option1_0_level_int", 10);
		PlayerPrefs.SetInt("1_option1_1_level_int", 1);
		host.Wait(1);
		Assert.Equal("FULL", Text("IndexScene/btnFever/time"));
		// The fever multiplies the rate by 1.5, so 1.5 × 1.5 = 2.25 shows as 2.3/SEC. After 62 s
		// the rate is back and the stamp is under a minute old. The notice is booked 5400 s ahead,
		// so the button counts down from 01:29.
		host.Run("click IndexScene/btnFever");
		host.Wait(1);
		Assert.Equal("59 SEC", Text("IndexScene/btnFever/time"));
		Assert.Equal("bgm_live_1", Music());
		Assert.Equal("2.3/SEC", Text("header/perSecond"));
		ulong before = Singleton.totalScoreFloat;
		host.Wait(4);
		Assert.True(Singleton.totalScoreFloat - before > 6);

		host.Wait(57);
		Assert.Equal("bgm_live_2", Music());
		Assert.Equal("1.5/SEC", Text("header/perSecond"));
		DateTime stamp = DateTime.Parse(PlayerPrefs.GetString("1_FeverTimeString"));
		Assert.InRange((DateTime.Now - stamp).TotalSeconds, 0, 60);
		Assert.Contains(Engine.Records, r => r.StartsWith("device call: ") && r.Contains("sendNotification(The fever is ready!") && r.EndsWith(", 5400)"));
		Assert.StartsWith("01:29:", Text("IndexScene/btnFever/time"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheDistanceLeftSlidesTheStillsInAndOnArrivalTheHeartButtonOpensThatChapter()
	{
		Host host = Home();
		PlayerPrefs.SetInt("1_story_id", 1);
		PlayerPrefs.SetString("1_totalDistanceFloat", "90");
		host.Wait(1);
		// Chapter 1 with 90 walked leaves 10, with the stills at ±16. Ten taps bring it to 0, move
		// the stills to x 0 and show the story button.
		Assert.Equal("10", Text("IndexScene/distance/left"));
		IndexScene index = Host.Find("IndexScene").GetComponent<IndexScene>();
		Assert.Equal(16f, index.leftTransform.localPosition.x, 3);
		Assert.Equal(-16f, index.rightTransform.localPosition.x, 3);
		Assert.DoesNotContain("btnStory", host.Show());

		for (int i = 0; i < 10; i++) host.Run("click IndexScene/btnAttack");
		host.Wait(0.1f);
		Assert.Contains("button IndexScene/btnStory", host.Show());
		Assert.Equal(0f, index.leftTransform.localPosition.x, 3);
		host.Run("click IndexScene/btnStory");
		host.Wait(0.4f);
		Assert.Equal("StoryLoadingScene", Engine.SceneName);
		host.Wait(1);
		Assert.Equal("StoryScene", Engine.SceneName);
		Assert.Equal(1, Singleton.storyIdInt);
		Assert.Contains("Chapter 1.", host.Show());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheTutorialGoesFromTenTapsToTheFirstUpgradeToACureAndPaysAThousand()
	{
		Host host = Home(0);
		host.Wait(1);
		// Ten taps move howto to 1 and leave only footer 2 usable. The OK button refuses clicks
		// until 1.5 s pass, after which Run returns an empty string.
		host.Run("click commonWindow/btnOk");
		for (int i = 0; i < 10; i++) host.Run("click IndexScene/btnAttack");
		Assert.Equal(1, PlayerPrefs.GetInt("1_howto_int"));
		string shown = host.Show();
		Assert.Contains("button footer/2", shown);
		Assert.DoesNotContain("button footer/3", shown);
		Assert.DoesNotContain("button footer/5", shown);
		Assert.StartsWith("can't click", host.Run("click commonWindow/btnOk"));
		host.Wait(1.5f);
		Assert.Equal("", host.Run("click commonWindow/btnOk"));

		host.Run("click footer/2");
		host.Wait(1);
		// Buying the first upgrade returns home at stage 2 with her tired. The cure then pays 10
		// plus a 1000 bonus and opens the whole footer.
		host.Run("click Option1Scene/scroll/content/0/addButton");
		host.Run("click commonWindow/btnYes");
		host.Wait(1.5f);
		Assert.Equal("IndexScene", Engine.SceneName);
		Assert.Equal(2, PlayerPrefs.GetInt("1_howto_int"));
		Assert.True(Singleton.tiredBool);

		ulong hearts = Singleton.totalScoreFloat;
		host.Run("click IndexScene/btnCure");
		Assert.Equal(hearts + 10 + 1000, Singleton.totalScoreFloat);
		Assert.Equal(3, PlayerPrefs.GetInt("1_howto_int"));
		shown = host.Show();
		for (int i = 2; i <= 5; i++) Assert.Contains("button footer/" + i, shown);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThePenaltyTakesATenthInModesOneToThreeArchivingTwoAndThreeAndTheFullRateInModeZeroWithTheDistanceFloorAtZero()
	{
		Host host = Home();
		host.Wait(1);
		CommonUIObject ui = Host.Find("header").GetComponent<CommonUIObject>();
		Singleton.totalScoreFloat = 10000;
		Singleton.totalDistanceFloat = 100;
		Singleton.tiredPenaltyInt = 2;

		// Penalty level 2 uses the 25% rate, taking a tenth of it in modes 1 to 3: 10000 × 0.025 =
		// 250, and distance 100 floors at 0. Mode 2 gives 9750 × 0.025 = 243.75 → 243, archived ×
		// 10 as 2430. Mode 3 gives 9507 × 0.025 → 237, archived × counter 3 as 711.
		Assert.Equal(250UL, ui.tiredDeleteScoreFunction(0, 0, 1));
		Assert.Equal(9750UL, Singleton.totalScoreFloat);
		Assert.Equal(0UL, Singleton.totalDistanceFloat);
		Assert.Equal(250UL, Singleton.deleteScoreFloat);
		Assert.Equal("", PlayerPrefs.GetString("1_delete_archive"));

		Assert.Equal(243UL, ui.tiredDeleteScoreFunction(0, 0, 2));
		Assert.Equal(9507UL, Singleton.totalScoreFloat);
		Assert.StartsWith("0-2-2430-", PlayerPrefs.GetString("1_delete_archive"));

		Singleton.tiredCounterInt = 3;
		Assert.Equal(237UL, ui.tiredDeleteScoreFunction(0, 0, 3));
		Assert.StartsWith("0-2-711-", PlayerPrefs.GetString("1_delete_archive"));

		double[] rates = { 0.12, 0.18, 0.25, 0.30, 0.35, 0.40 };
		// Mode 0 with a first argument takes any of the six rates of that amount and leaves the
		// total untouched at 9270. With 0 it takes one rate of the current 9270.
		ulong share = ui.tiredDeleteScoreFunction(100000, 0, 0);
		Assert.Equal(9270UL, Singleton.totalScoreFloat);
		Assert.Contains(Math.Round(share / 100000.0, 2), rates);
		Assert.Contains("-" + share + "-", PlayerPrefs.GetString("1_delete_archive").Split(',')[0]);

		ulong taken = ui.tiredDeleteScoreFunction(0, 0, 0);
		Assert.Equal(9270UL - taken, Singleton.totalScoreFloat);
		Assert.Contains(Math.Round(taken / 9270.0, 2), rates);
		Assert.Equal(0UL, Singleton.totalDistanceFloat);
	}

	[Fact]
	public void TheArchiveKeepsTheFourNewestRecordsAsCureRateAmountAndDate()
	{
		Host host = Home();
		host.Wait(1);
		CommonUIObject ui = Host.Find("header").GetComponent<CommonUIObject>();
		PlayerPrefs.SetString("1_pauseTimeString", new DateTime(2026, 1, 2, 3, 4, 5).ToString());
		// The arguments run level, amount, seconds, code, so entry i is code i%3, level i, amount
		// 100i and the stamp plus (i+1) hours. Entries are newest first and four are kept, so i=0
		// drops out.
		for (int i = 0; i < 5; i++) ui.tiredDeleteArchiveFunction(i, (ulong)(100 * i), 3600 * (i + 1), i % 3);

		string[] records = PlayerPrefs.GetString("1_delete_archive").Split(',');
		Assert.Equal(new[] { "1-4-400-01/02 08:04", "0-3-300-01/02 07:04", "2-2-200-01/02 06:04", "1-1-100-01/02 05:04" }, records);

		// With 0 seconds the current time is written; the times from both sides of the call are
		// accepted in case the minute turns.
		string before = "0-5-7-" + DateTime.Now.ToString("MM/dd HH:mm", CultureInfo.InvariantCulture);
		ui.tiredDeleteArchiveFunction(5, 7, 0, 0);
		string after = "0-5-7-" + DateTime.Now.ToString("MM/dd HH:mm", CultureInfo.InvariantCulture);
		Assert.Contains(PlayerPrefs.GetString("1_delete_archive").Split(',')[0], new[] { before, after });
		Assert.Equal(4, PlayerPrefs.GetString("1_delete_archive").Split(',').Length);
	}
}
