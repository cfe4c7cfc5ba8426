/*
 * Checks the settings page: its music, sound and notice toggles and what they save, the seven menu
 * buttons, the name page it opens, and the how-to pages. OpenSettings starts a save past the
 * tutorial on story 1, sets the fever seconds and reaches the page through footer button 5. Off
 * reads a toggle's off overlay, and Volume reads an AudioManager source, 0 for music and 1 for
 * sound.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
	/// <summary>A named save past the tutorial, started and taken to the settings by the footer.</summary>
	static Host OpenSettings(string save, int feverSeconds = 0)
	{
		// The fever seconds are set before the first Wait so the game starts with them.
		Host host = Play.Start(save);
		Play.PastTutorial(1);
		PlayerPrefs.SetInt("1_feverCountInt", feverSeconds);
		host.Wait(1);
		host.Run("click footer/5");
		host.Wait(1);
		Assert.Equal("SettingScene", Engine.SceneName);
		return host;
	}

	static bool Off(string toggle)
	{
		return Host.Find("SettingScene/" + toggle + "/off").GetComponent<Image>().enabled;
	}

	static float Volume(int source)
	{
		return AudioManager.Instance.gameObject.GetComponents<AudioSource>()[source].volume;
	}

	[Fact]
	public void MusicAndSoundTogglesFlipTheirOverlayAndVolumeAndARestartKeepsThem()
	{
		string save = Play.NewSave();
		Host host = OpenSettings(save);
		Assert.True(Off("bgm") && Off("se"));
		// A new save starts with both toggles off and both volumes at 0; each click flips the
		// overlay, the volume and the pref together.
		Assert.Equal(0f, Volume(0));
		Assert.Equal(0f, Volume(1));
		host.Run("click SettingScene/bgm");
		host.Run("click SettingScene/se");
		Assert.False(Off("bgm") || Off("se"));
		Assert.Equal(1f, Volume(0));
		Assert.Equal(1f, Volume(1));
		host.Run("click SettingScene/bgm");
		Assert.True(Off("bgm"));
		Assert.Equal(0f, Volume(0));
		Assert.Equal(0f, PlayerPrefs.GetFloat("1_bgmVolumeFloat"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("1_seVolumeFloat"));
		Assert.Empty(Engine.Errors);

		// Right after the restart, before any frame, the saved volumes are already in place: music
		// 0, sound 1.
		host = Play.Start(save);
		Assert.Equal(0f, Volume(0));
		Assert.Equal(1f, Volume(1));
		host.Wait(1);
		host.Run("click footer/5");
		host.Wait(1);
		Assert.True(Off("bgm"));
		Assert.False(Off("se"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NoticesOffAreSavedAndSendNoFeverNoticeAndOnOpenTheNotificationsDialog()
	{
		string save = Play.NewSave();
		Host host = OpenSettings(save, 3);
		Assert.False(Off("notice"));
		host.Run("click SettingScene/notice");
		Assert.True(Off("notice"));
		// The notice pref is in the save folder's PlayerPrefs.json as soon as it is clicked. The
		// 3-second fever then ends within 4 s, stamps its time and makes no device call.
		Assert.Contains("\"1_setting_notice\":1", File.ReadAllText(Path.Combine(save, "PlayerPrefs.json")));
		host.Wait(4);
		Assert.False(Singleton.feverRunBool);
		Assert.NotEqual("", PlayerPrefs.GetString("1_FeverTimeString"));
		Assert.DoesNotContain(Engine.Records, r => r.StartsWith("device call:"));

		// Turning notices on sets the pref back to 0 and opens a confirmation dialog.
		host.Run("click SettingScene/notice");
		Assert.False(Off("notice"));
		Assert.Equal(0, PlayerPrefs.GetInt("1_setting_notice"));
		Assert.Equal("Notices are on: you will hear when the fever is ready. [OK]", DialogManager.Instance.Open);
		host.Run("answer yes");
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheSevenSettingButtonsOpenTheirPagesLinksShareAndReview()
	{
		Host host = OpenSettings(Play.NewSave());
		for (int i = 2; i <= 4; i++) host.Run("click SettingScene/menu/" + i);
		host.Run("click SettingScene/menu/5");
		host.Run("answer no");
		host.Run("click SettingScene/menu/5");
		Assert.Equal("Thank you for playing!: Would you write a review of the game? [YES] [NO]", DialogManager.Instance.Open);
		host.Run("answer yes");
		host.Run("click SettingScene/menu/6");
		// Ad and analytics records are filtered out, leaving seven, and the support address must
		// carry no spaces.
		string[] records = Engine.Records.Where(r => !r.StartsWith("ad ") && !r.StartsWith("analytics ")).ToArray();
		Assert.Equal(7, records.Length);
		Assert.Equal("url opened: http://sp.bridaro.jp/idol/", records[0]);
		Assert.Equal("share: Walk and tap with me! #tapstory", records[1]);
		Assert.StartsWith("url opened: http://faq.bridaro.jp/app/pq/?PQ%20Support:&%20%3Cbr%3E%3Cbr%3EOS:%20", records[2]);
		Assert.EndsWith("%3Cbr%3EDevice:%20Stand-in+Device", records[2]);
		Assert.DoesNotContain(" ", records[2].Substring("url opened: ".Length));
		Assert.Equal("url opened: https://play.google.com/store/apps/details?id=jp.welverio.pq", records[5]);
		Assert.Equal("url opened: https://play.google.com/store/apps/details?id=jp.welverio.flower4", records[6]);

		// Buttons 0 and 1 open the how-to page and the name page.
		host.Run("click SettingScene/menu/0");
		host.Wait(1);
		Assert.Equal("HowtoScene", Engine.SceneName);
		host.Run("click header/btnPrev");
		host.Wait(1);
		host.Run("click SettingScene/menu/1");
		host.Wait(1);
		Assert.Equal("NameScene", Engine.SceneName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ANameFromTheSettingsIsFilledRefusedWhenEmptyThenSavedAndHomeOpens()
	{
		Host host = OpenSettings(Play.NewSave());
		host.Run("click SettingScene/menu/1");
		host.Wait(1);
		// The name field starts with the saved name, and the auto button fills in another. An
		// empty name keeps the page and shows a prompt.
		Assert.Contains("input NameScene/name/input: Taro", host.Show());
		host.Run("click NameScene/name/btnAuto");
		Assert.Contains("input NameScene/name/input: Sora", host.Show());
		host.Run("type NameScene/name/input ");
		host.Run("click NameScene/name/btnOk");
		host.Wait(1);
		Assert.Equal("NameScene", Engine.SceneName);
		Assert.Contains("text commonWindow/window/textPanel/info: Please enter your name.", host.Show());
		host.Run("click commonWindow/btnOk");
		host.Run("type NameScene/name/input Hanako");
		host.Run("click NameScene/name/btnOk");
		host.Wait(1);
		Assert.Equal("IndexScene", Engine.SceneName);
		Assert.Equal("Hanako", PlayerPrefs.GetString("1_playerName"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheNameBackButtonShowsOnlyOnceANameIsSavedWithTheOpeningFlag()
	{
		// On a fresh save the name page has neither back button nor footer. Saving the first name
		// sets the opening flag to 1, after which back leads to the settings.
		Host host = Play.Start();
		PlayerPrefs.SetInt("1_story_id", 1);
		host.Run("load NameScene");
		Assert.DoesNotContain("header/btnPrev", host.Show());
		Assert.DoesNotContain("footer/", host.Show());
		host.Run("type NameScene/name/input Hanako");
		host.Run("click NameScene/name/btnOk");
		host.Wait(1);
		Assert.Equal(1, PlayerPrefs.GetInt("1_opFlg"));
		host.Run("load NameScene");
		host.Run("click header/btnPrev");
		host.Wait(1);
		Assert.Equal("SettingScene", Engine.SceneName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void HowtoPagesTurnBothWaysAndWrapAtTheEnds()
	{
		Host host = OpenSettings(Play.NewSave());
		host.Run("click SettingScene/menu/0");
		host.Wait(1);
		Sprite[] photos = Host.Find("HowtoScene").GetComponent<HowtoScene>().photoSprite;
		Image photo = Host.Find("HowtoScene/photo").GetComponent<Image>();
		string[] info = { "Tap the screen", "Spend hearts", "Walking tires", "Walk far enough" };
		// Next, clicked four times, walks from 1 to 4 and then wraps to 1, and Back from 1 wraps
		// to 4. The text, page label and photo sprite must follow each turn.
		int[] pages = { 1, 2, 3, 4, 1, 4 };
		for (int i = 0; i < pages.Length; i++)
		{
			if (i == 5) host.Run("click HowtoScene/btnBack");
			else if (i > 0) host.Run("click HowtoScene/btnNext");
			int page = pages[i];
			Assert.Contains("text HowtoScene/info: " + info[page - 1], host.Show());
			Assert.Contains("text HowtoScene/page: " + page + "/4", host.Show());
			Assert.Same(photos[page - 1], photo.sprite);
		}
		Assert.Empty(Engine.Errors);
	}
}
