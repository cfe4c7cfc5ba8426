/*
 * Drives the shop screens end to end through a Host that takes text commands such as "click
 * <path>" and "load <scene>", advances time with Wait, and lets the test read widget text,
 * Singleton fields and PlayerPrefs afterwards. Each test seeds a save with Start, sets more
 * PlayerPrefs keys, waits, and then clicks through stage upgrades, items, outfits, care items and
 * the tiredness record. Every purchase goes through the shared commonWindow popup: its buyPanel
 * shows prices and shortfalls, and its Yes button refuses clicks while the purchase is not
 * allowed. Every test ends by asserting that the engine logged no errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ShopTests
{
	/// <summary>A new program start on a save past the opening and the tutorial, still short of the first chapter.</summary>
	static Host Start(ulong hearts, float taps = 0)
	{
		// Hearts are written as a string because the count is a ulong and PlayerPrefs stores only
		// int, float and string values; taps fit a float key.
		Host host = Play.Start();
		PastTutorial(1);
		PlayerPrefs.SetInt("1_cure_limit_int", 1);
		PlayerPrefs.SetString("1_start_date", "2026/01/02 03:04:05");
		PlayerPrefs.SetString("1_totalScoreFloat", hearts.ToString());
		PlayerPrefs.SetString("1_allScoreFloat", "12345");
		PlayerPrefs.SetFloat("1_totalTapFloat", taps);
		return host;
	}

	/// <summary>
	/// Fails with the host's reply as the message when the click could not happen, so a wrong path
	/// or a disabled button is caught here rather than in a later assertion.
	/// </summary>
	static void Click(Host host, string path)
	{
		string said = host.Run("click " + path);
		Assert.False(said.StartsWith("can't") || said.StartsWith("no button"), said);
	}

	/// <summary>
	/// The opposite check: the button exists but the host refuses the click, which is how a
	/// non-interactable Yes button shows up.
	/// </summary>
	static void Refused(Host host, string path)
	{
		Assert.StartsWith("can't click", host.Run("click " + path));
	}

	/// <summary>
	/// Path prefixes for a stage row, an outfit row and the popup's purchase panel; rows are
	/// addressed by index, e.g. Stage + "2/addButton".
	/// </summary>
	const string Stage = "Option1Scene/scroll/content/";
	const string Outfit = "Option2Scene/scroll/content/";
	const string Popup = "commonWindow/window/buyPanel/";

	[Fact]
	public void UpgradesBuyALevelAnItemAndANewStageThenSelectAStage()
	{
		// With 300 hearts, stage 2 costs 500 and cannot be bought yet, while raising stage 0 from
		// level 5 costs 16.
		Host host = Start(300);
		PlayerPrefs.SetInt("1_option1_0_level_int", 5);
		host.Wait(2);
		Click(host, "footer/2");
		host.Wait(1);
		Assert.Equal("Option1Scene", Engine.SceneName);
		// A stage not yet bought shows "???" and no select button.
		Assert.Equal("???", Text(Stage + "2/titleText"));
		Assert.False(Host.Find(Stage + "2/selectButton").activeSelf);

		Click(host, Stage + "2/addButton");
		Assert.Equal("500", Text(Popup + "sub1"));
		Assert.Equal("Not enough hearts.", Text(Popup + "info"));
		// Yes is refused while the price exceeds the hearts; No closes the popup.
		Refused(host, "commonWindow/btnYes");
		Click(host, "commonWindow/btnNo");

		Click(host, Stage + "0/addButton");
		Assert.Equal("16", Text(Popup + "sub1"));
		ulong hearts = Singleton.totalScoreFloat;
		Click(host, "commonWindow/btnYes");
		// Raising stage 0 from 5 to 6 charges exactly the 16 shown, and the per-second rate
		// becomes 0.6 both on the row and in the Singleton.
		Assert.Equal(hearts - 16, Singleton.totalScoreFloat);
		Assert.Equal(6, PlayerPrefs.GetInt("1_option1_0_level_int"));
		Assert.Equal("6", Text(Stage + "0/lvText"));
		Assert.Equal("0.6/SEC", Text(Stage + "0/secText"));
		Assert.Equal(0.6, Singleton.secScoreFloat, 5);
		Click(host, "commonWindow/btnNo");

		// Stage 0's first item costs 100, so hearts drop by 16 + 100 = 116, and the rate doubles
		// from 0.6 to 1.2; once the item is owned, a second click on it is refused.
		Click(host, Stage + "0/0");
		Click(host, "commonWindow/btnYes");
		Assert.Equal(hearts - 116, Singleton.totalScoreFloat);
		Assert.Equal("1.2/SEC", Text(Stage + "0/secText"));
		Assert.Equal(1.2, Singleton.secScoreFloat, 5);
		Refused(host, Stage + "0/0");

		// Buying the next stage returns to the home scene, shows the new-stage banner and makes
		// stage 1 current.
		Click(host, Stage + "1/addButton");
		Click(host, "commonWindow/btnYes");
		host.Wait(1);
		Assert.Equal("IndexScene", Engine.SceneName);
		Assert.True(Host.Find("IndexScene/newStage").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("1_stage_int"));

		host.Wait(2);
		Click(host, "footer/2");
		host.Wait(1);
		// After the purchase stage 1 shows its real title, and selecting stage 0 goes home with
		// stage 0 current again.
		Assert.Equal("Jogging", Text(Stage + "1/titleText"));
		Click(host, Stage + "0/selectButton");
		host.Wait(1);
		Assert.Equal("IndexScene", Engine.SceneName);
		Assert.Equal(0, PlayerPrefs.GetInt("1_stage_int"));
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void OutfitsBuyTheNextOneWhichCountsAndEquipAnOwnedOne()
	{
		Host host = Start(5000, 150);
		PlayerPrefs.SetInt("1_option1_0_level_int", 10);
		host.Wait(2);
		Click(host, "footer/3");
		host.Wait(1);
		Click(host, "ProfileScene/btnCostume");
		host.Wait(1);
		Assert.Equal("Option2Scene", Engine.SceneName);
		Assert.Equal("16%", Text("header/percent"));
		Assert.Equal("???", Text(Outfit + "2/titleText"));

		// Outfit 1 shows two prices, 100 in sub1 and 1,000 in sub2, and only the 1,000 is taken
		// from the hearts. After buying it the outfit is owned and worn, the rate reads 1.1, and
		// the next outfit's title and buy button appear.
		Click(host, Outfit + "1/addButton");
		Assert.Equal("100", Text(Popup + "sub1"));
		Assert.Equal("1,000", Text(Popup + "sub2"));
		ulong hearts = Singleton.totalScoreFloat;
		Click(host, "commonWindow/btnYes");
		Assert.Equal(hearts - 1000, Singleton.totalScoreFloat);
		Assert.Equal(1, PlayerPrefs.GetInt("1_costume_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("1_character_costume_int"));
		Assert.Equal(1.1, Singleton.secScoreFloat, 5);
		Assert.Equal("Summer Dress", Text(Outfit + "2/titleText"));
		Assert.True(Host.Find(Outfit + "2/addButton").activeSelf);

		// A face tab that is still locked opens an info window and leaves the worn face unchanged.
		Click(host, "Option2Scene/tabs/1");
		Assert.Equal("Clear the story to unlock this face.", Text("commonWindow/window/textPanel/info"));
		Assert.Equal(0, PlayerPrefs.GetInt("1_character_face_int"));
		Click(host, "commonWindow/btnOk");

		// Equipping the already owned outfit 0 returns to the profile, which then shows 3 per tap.
		Click(host, Outfit + "0/selectButton");
		host.Wait(1);
		Assert.Equal("ProfileScene", Engine.SceneName);
		Assert.Equal(0, PlayerPrefs.GetInt("1_character_costume_int"));
		Assert.Equal("3/TAP", Text("ProfileScene/perTap"));
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void ProfileShowsTheStatusAndRecordsSellsCareItemsRaisesTheLimitAndShares()
	{
		Host host = Start(5000);
		PlayerPrefs.SetInt("1_option1_0_level_int", 10);
		// One archive entry in the dash-separated form the tiredness list reads; a first field of
		// 2 is shown as "Cured by you" under its date.
		PlayerPrefs.SetString("1_delete_archive", "2-3-0-12/14 13:05,");
		host.Wait(2);
		Click(host, "footer/3");
		host.Wait(1);
		Assert.Equal("ProfileScene", Engine.SceneName);
		// The status text equals getStatusString, holds the start date on its own line, and
		// differs two seconds later.
		string status = Text("ProfileScene/status");
		Assert.Equal(Singleton.getStatusString(), status);
		Assert.Contains("\n2026/01/02 03:04:05\n", status);
		host.Wait(2);
		Assert.NotEqual(status, Text("ProfileScene/status"));
		Assert.Equal("12/14 13:05\nCured by you", Text("ProfileScene/tired/0/Text"));

		// A care item costs 100 and fills the holding limit of 1; a second attempt shows "-" as
		// the price and Yes is refused.
		Click(host, "ProfileScene/btnCureAdd");
		Assert.Equal("100", Text(Popup + "sub1"));
		ulong hearts = Singleton.totalScoreFloat;
		Click(host, "commonWindow/btnYes");
		Assert.Equal(hearts - 100, Singleton.totalScoreFloat);
		Assert.Equal(1, PlayerPrefs.GetInt("1_cure_have_int"));
		Assert.False(Host.Find("commonWindow").activeSelf);
		Click(host, "ProfileScene/btnCureAdd");
		Assert.Equal("You can't hold any more.", Text(Popup + "info"));
		Assert.Equal("-", Text(Popup + "sub1"));
		Refused(host, "commonWindow/btnYes");
		Click(host, "commonWindow/btnNo");

		// Only the next limit step can be bought: item 2 is refused, and item 1 costs 1,000 and
		// raises the limit to 2 (hearts drop by 100 + 1,000), after which the care item popup
		// shows 1,000.
		Refused(host, "ProfileScene/cureItems/2");
		Click(host, "ProfileScene/cureItems/1");
		Assert.Equal("1,000", Text(Popup + "sub1"));
		Click(host, "commonWindow/btnYes");
		Assert.Equal(hearts - 1100, Singleton.totalScoreFloat);
		Assert.Equal(2, PlayerPrefs.GetInt("1_cure_limit_int"));
		Click(host, "ProfileScene/btnCureAdd");
		Assert.Equal("1,000", Text(Popup + "sub1"));
		Click(host, "commonWindow/btnNo");

		// Share writes a record holding the all-time heart total with group separators, and the
		// costume button leads to the outfit scene.
		Click(host, "ProfileScene/btnShare");
		host.Wait(0.5f);
		Assert.Contains(Engine.Records, r => r.Contains(string.Format("I have earned {0:#,0} hearts so far!", Singleton.allScoreFloat)));
		Click(host, "ProfileScene/btnCostume");
		host.Wait(1);
		Assert.Equal("Option2Scene", Engine.SceneName);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void ALevelCostsTheBasePriceGrownBy115PerLevelDroppingFractionsUpToTheCap()
	{
		// With 0 hearts, stage 0 at level 7 is priced 20, and stage 11 at level 300 shows the cap
		// 9,999,999,999,999,999,999, which still fits a ulong.
		Host host = Start(0);
		PlayerPrefs.SetInt("1_option1_0_level_int", 7);
		PlayerPrefs.SetInt("1_option1_11_level_int", 300);
		host.Wait(1);
		host.Run("load Option1Scene");
		Click(host, Stage + "0/addButton");
		Assert.Equal("20", Text(Popup + "sub1"));
		Click(host, "commonWindow/btnNo");
		Click(host, Stage + "11/addButton");
		Assert.Equal("9,999,999,999,999,999,999", Text(Popup + "sub1"));
		// Paying exactly the capped price leaves 0 hearts and still raises the level to 301. The
		// short wait lets the open popup pick up the new balance before Yes is clicked.
		Singleton.totalScoreFloat = 9999999999999999999;
		host.Wait(0.1f);
		Click(host, "commonWindow/btnYes");
		Assert.Equal(0ul, Singleton.totalScoreFloat);
		Assert.Equal(301, PlayerPrefs.GetInt("1_option1_11_level_int"));
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void AnItemNeedsTheStageLevelAndTheHeartsAndNamesEachShortfall()
	{
		// Stage 1 at level 19 with 50 hearts: its item 1 lacks both level and hearts, and the info
		// shows each shortfall on its own line.
		Host host = Start(50);
		PlayerPrefs.SetInt("1_option1_1_level_int", 19);
		host.Wait(1);
		host.Run("load Option1Scene");
		Click(host, Stage + "1/1");
		Assert.Equal("The level is too low.\nNot enough hearts.", Text(Popup + "info"));
		// Adding hearts while the popup is open updates it after a short wait, leaving only the
		// level line, and Yes stays refused.
		Singleton.totalScoreFloat = 200000;
		host.Wait(0.1f);
		Assert.Equal("The level is too low.", Text(Popup + "info"));
		Refused(host, "commonWindow/btnYes");
		Click(host, "commonWindow/btnNo");

		// Item 0 has no level shortfall and needs 1,000 hearts: at 900 Yes is refused, and at
		// exactly 1,000 the purchase goes through.
		Click(host, Stage + "1/0");
		Singleton.totalScoreFloat = 900;
		host.Wait(0.1f);
		Assert.Equal("Not enough hearts.", Text(Popup + "info"));
		Refused(host, "commonWindow/btnYes");
		Singleton.totalScoreFloat = 1000;
		host.Wait(0.1f);
		Click(host, "commonWindow/btnYes");
		Assert.Equal(1, PlayerPrefs.GetInt("1_option1_1_item0_int"));
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void OnlyTheFirstOutfitNotOwnedCanBeBoughtAndOnlyWithTheTaps()
	{
		// Outfits 1 and 3 owned, outfit 2 not: outfit 3 shows its title but no buy button, outfit
		// 4 stays "???" without one, and outfit 2 is the one offered.
		Host host = Start(100000, 50);
		PlayerPrefs.SetInt("1_costume_1", 1);
		PlayerPrefs.SetInt("1_costume_3", 1);
		host.Wait(1);
		host.Run("load Option2Scene");
		Assert.Equal("50%", Text("header/percent"));
		Assert.Equal("Knight Armor", Text(Outfit + "3/titleText"));
		Assert.Equal("???", Text(Outfit + "4/titleText"));
		Assert.False(Host.Find(Outfit + "3/addButton").activeSelf);
		Assert.False(Host.Find(Outfit + "4/addButton").activeSelf);
		// With 50 taps outfit 2 is refused for taps despite 100,000 hearts; at 500 taps it sells,
		// costume_bought reads 2, and outfit 4's buy button appears.
		Click(host, Outfit + "2/addButton");
		Assert.Equal("Not enough taps.", Text(Popup + "info"));
		Refused(host, "commonWindow/btnYes");
		Singleton.totalTapFloat = 500;
		host.Wait(0.1f);
		Click(host, "commonWindow/btnYes");
		Assert.Equal(2, PlayerPrefs.GetInt("1_costume_bought"));
		Assert.True(Host.Find(Outfit + "4/addButton").activeSelf);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void TheTirednessRecordReadsEachKindAndShowsTheLastFour()
	{
		Host host = Start(0);
		// Five comma-separated entries, the third empty. First field 1 reads "Cured with a care
		// item" with an icon; 0 shows the amount lost in Japanese units with no icon, 123456789
		// rounding down to 1億; the empty entry hides its slot; the fifth entry, at 09:00, is not
		// shown.
		PlayerPrefs.SetString("1_delete_archive", "1-2-0-12/14 11:00,0-4-123456789-12/14 12:00,,2-5-0-12/14 13:05,0-0-7-12/14 09:00");
		host.Wait(1);
		host.Run("load ProfileScene");
		Assert.Equal("12/14 11:00\nCured with a care item", Text("ProfileScene/tired/0/Text"));
		Assert.True(Host.Find("ProfileScene/tired/0/iconImage").activeSelf);
		Assert.Equal("12/14 12:00\n-1億", Text("ProfileScene/tired/1/Text"));
		Assert.False(Host.Find("ProfileScene/tired/1/iconImage").activeSelf);
		Assert.False(Host.Find("ProfileScene/tired/2").activeSelf);
		Assert.Equal("12/14 13:05\nCured by you", Text("ProfileScene/tired/3/Text"));
		Assert.DoesNotContain("09:00", host.Show());

		// After the archive is emptied, tiredDeleteArchiveFunction(3, 12345, 0) yields one entry
		// in slot 0 ending in -1万, and slots 1 and 2 stay hidden.
		PlayerPrefs.SetString("1_delete_archive", "");
		Host.Find("header").GetComponent<CommonUIObject>().tiredDeleteArchiveFunction(3, 12345, 0);
		host.Wait(1);
		Assert.EndsWith("\n-1万", Text("ProfileScene/tired/0/Text"));
		Assert.False(Host.Find("ProfileScene/tired/1").activeSelf);
		Assert.False(Host.Find("ProfileScene/tired/2").activeSelf);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}
}
