/*
 * Plays the story scenes through the Host: tests start from a named save with a given story id,
 * distance and clear count, open the chapter from the home screen, and step through lines with
 * Next and Choose, checking texts, images, the LWF character's loaded path and frame, and the two
 * audio sources. They also cover quitting and resuming mid-chapter, ending a chapter as a success
 * or a failure, the skippable opening, and the story index that prices, buys, replays and resets
 * chapters. The step helpers wait after each click because the next button hides briefly after
 * being clicked. Every test ends by asserting no engine errors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class StoryTests
{
	/// <summary>
	/// Text of the boxed line and of the full-panel line; WalkedOn is the full-panel line met in
	/// both chapter 1 and chapter 3.
	/// </summary>
	const string Line = "StoryScene/contents/script/Text";
	const string FullLine = "StoryScene/contents/scriptFull/Text";
	const string WalkedOn = "We walked on together.\nThe day went by.";

	/// <summary>A named player past the opening and the tutorial, at home with that story and distance.</summary>
	static Host Home(string save, int storyId, ulong distance, int clears = 0)
	{
		Host host = Play.Start(save);
		PastTutorial(storyId);
		PlayerPrefs.SetInt("1_story_clear", clears);
		// Distance is written as a string since it is a ulong, like the hearts in the shop tests.
		PlayerPrefs.SetString("1_totalDistanceFloat", distance.ToString());
		host.Wait(1);
		return host;
	}

	/// <summary>The heart button on the home screen opens the chapter that the distance reached.</summary>
	static void OpenChapter(Host host)
	{
		host.Run("click IndexScene/btnStory");
		host.Wait(1.5f);
		Assert.Equal("StoryScene", Engine.SceneName);
	}

	static void Next(Host host, int times = 1)
	{
		// Each click is followed by half a second: the next button is hidden just after a click
		// and is back by 0.5 seconds, so a quicker second click would hit a hidden button.
		for (int i = 0; i < times; i++) { host.Run("click StoryScene/btnNext"); host.Wait(0.5f); }
	}

	static void Choose(Host host, string choice)
	{
		host.Run("click StoryScene/contents/choices/" + choice);
		host.Wait(0.5f);
	}

	/// <summary>
	/// Index 0 is the music source and index 1 the sound-effect source, as the clip names checked
	/// in the tests show.
	/// </summary>
	static AudioSource[] Audio() { return Host.Find("AudioManager").GetComponents<AudioSource>(); }

	static LWFObject Character() { return Host.Find("StoryScene/characters/character1/lwfObject(Clone)").GetComponent<LWFObject>(); }

	[Fact]
	public void AChapterShowsEachLineInItsPanelWithItsPicturesCharactersAndSound()
	{
		// Chapter 3 with 2000 distance opens on Hina's line, with the background, character frame
		// 1 and bgm_story_1 playing.
		Host host = Home(Play.NewSave(), 3, 2000);
		OpenChapter(host);
		Assert.Equal("Chapter 3. Ready to go, Taro?", Text(Line));
		Assert.Equal("Hina", Text("StoryScene/contents/name/Text"));
		Assert.True(Shown("StoryScene/background/image"));
		Assert.Equal("LWFData/story/1a/1a", Character().loadedPath);
		Assert.Equal("1", Character().movieFrames["_root"]);
		Assert.Equal("bgm_story_1", Audio()[0].clip.name);
		Assert.True(Audio()[0].isPlaying);

		// Right after Next the button hides while the new line fades in; by 0.5 seconds the button
		// is back, the text is fully opaque, and the speaker and frame have moved on.
		host.Run("click StoryScene/btnNext");
		host.Wait(0.1f);
		Assert.False(Shown("StoryScene/btnNext"));
		host.Wait(0.4f);
		Assert.True(Shown("StoryScene/btnNext"));
		Assert.Equal(1f, Host.Find(Line).GetComponent<Text>().color.a, 3);
		Assert.Equal("Taro", Text("StoryScene/contents/name/Text"));
		Assert.Equal("2", Character().movieFrames["_root"]);

		Next(host);
		// Choice 1 plays the sigh sound; the next line is a full-panel line, which hides the boxed
		// line and the name and shows the extra image and a still.
		Choose(host, "1");
		Assert.Equal("se_story_sigh", Audio()[1].clip.name);
		Next(host);
		Assert.Equal(WalkedOn, Text(FullLine));
		Assert.False(Shown("StoryScene/contents/script"));
		Assert.False(Shown("StoryScene/contents/name"));
		Assert.True(Shown("StoryScene/extra/image"));
		Assert.True(Shown("StoryScene/still/stillImage(Clone)"));

		// The closing line removes the still and stops the music.
		Next(host);
		Assert.Equal("See you next time.", Text(Line));
		Assert.False(Shown("StoryScene/still"));
		Assert.False(Audio()[0].isPlaying);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ASelectRowOffersThreeChoicesAndAChoiceAddsItsLovePlaysItsBranchAndGoesOn()
	{
		// Chapter 1 with love 5; its third line is a select row with three choices and no next
		// button.
		Host host = Home(Play.NewSave(), 1, 100);
		PlayerPrefs.SetInt("1_story_love", 5);
		OpenChapter(host);
		Next(host, 2);
		Assert.Equal("Where shall we go?", Text(Line));
		Assert.Equal(new[] { "Anywhere with you", "Home", "Let's just walk" }, new[] { "0", "1", "2" }.Select(n => Text("StoryScene/contents/choices/" + n + "/Text")));
		Assert.False(Shown("StoryScene/btnNext"));

		// Choice 1 adds one love, 5 to 6, shows its own reply line and hides the choices.
		Choose(host, "1");
		Assert.Equal(6, PlayerPrefs.GetInt("1_story_love"));
		Assert.Equal("Oh... all right.", Text(Line));
		Assert.False(Shown("StoryScene/contents/choices"));
		Next(host);
		Assert.Equal(WalkedOn, Text(FullLine));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void QuittingMidChapterResumesAtTheSavedLineAndKeepsTheChoiceMade()
	{
		string save = Play.NewSave();
		Host host = Home(save, 1, 100);
		OpenChapter(host);
		Next(host, 2);
		Choose(host, "1");
		// Quitting after the choice leaves eventFlg at 1; it goes back to 0 only once the chapter
		// is finished.
		host.Run("quit");
		Assert.Equal(1, PlayerPrefs.GetInt("1_eventFlg"));
		Assert.Empty(Engine.Errors);

		// A fresh start on the same save reopens at the reply line with background, character and
		// music restored; three more lines finish the chapter, clear eventFlg and leave 50 of the
		// 100 distance.
		host = Play.Start(save);
		host.Wait(1);
		OpenChapter(host);
		Assert.Equal("Oh... all right.", Text(Line));
		Assert.True(Shown("StoryScene/background/image"));
		Assert.Equal("LWFData/story/1a/1a", Character().loadedPath);
		Assert.Equal("bgm_story_1", Audio()[0].clip.name);
		Next(host, 3);
		host.Wait(2);
		Assert.Equal("IndexScene", Engine.SceneName);
		Assert.Equal(0, PlayerPrefs.GetInt("1_eventFlg"));
		Assert.Equal("50", PlayerPrefs.GetString("1_totalDistanceFloat"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AResumedLineTakesWhatItLeavesEmptyFromTheSavedScene()
	{
		Host host = Home(Play.NewSave(), 1, 100);
		PlayerPrefs.SetInt("1_eventFlg", 1);
		// A saved scene in comma-separated fields. The resumed line is the select row, so the
		// choices show and next is hidden, while the background, extra image, still, frame 3,
		// scale 1.5 and bgm_story_2 come from the saved fields.
		PlayerPrefs.SetString("1_resumeStory", "1,1,2,0,1,1a_3,,park.png,1.5,0,letter.png,bgm_story_2,1.png");
		OpenChapter(host);
		Assert.Equal("Where shall we go?", Text(FullLine));
		Assert.True(Shown("StoryScene/contents/choices"));
		Assert.False(Shown("StoryScene/btnNext"));
		Assert.True(Shown("StoryScene/background/image"));
		Assert.True(Shown("StoryScene/extra/image"));
		Assert.True(Shown("StoryScene/still/stillImage(Clone)"));
		Assert.Equal("3", Character().movieFrames["_root"]);
		Assert.Equal(1.5f, Host.Find("StoryScene/characters/character1").transform.localScale.x, 3);
		Assert.Equal("bgm_story_2", Audio()[0].clip.name);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ClearingTheLastChapterShowsTheSuccessWindowWhoseShareTweetsThenAsksForAReviewOnce()
	{
		Host host = Home(Play.NewSave(), 18, 80000000000);
		OpenChapter(host);
		// Four lines end chapter 18: back home with the success banner, story 19 reached, one
		// clear counted, face 1 unlocked and the distance reset to 0.
		Next(host, 4);
		host.Wait(1);
		Assert.Equal("IndexScene", Engine.SceneName);
		Assert.True(Shown("IndexScene/success"));
		Assert.Equal(19, PlayerPrefs.GetInt("1_story_id"));
		Assert.Equal(1, PlayerPrefs.GetInt("1_story_clear"));
		Assert.Equal(1, PlayerPrefs.GetInt("1_character_face_int"));
		Assert.Equal(0UL, Singleton.totalDistanceFloat);

		// Two seconds later the success window appears; its Yes tweets the same text and then
		// opens the review dialog. After answering no and closing the window, exactly one dialog
		// record exists.
		host.Wait(2);
		Assert.Equal("You walked the whole way!", Text("commonWindow/window/howtoPanel/info"));
		host.Run("click commonWindow/btnYes");
		host.Wait(1);
		Assert.Contains(Engine.Records, r => r.StartsWith("tweet: You walked the whole way!"));
		Assert.Equal("dialog: Thank you for playing!: Would you write a review of the game? [YES] [NO]", Engine.Records.Last());
		host.Run("answer no");
		host.Run("click commonWindow/btnNo");
		Assert.Single(Engine.Records, r => r.StartsWith("dialog"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ALastLoveOfZeroOrThreeIsASuccessAndAnyOtherAFailureAtHalfThePrice()
	{
		// Each choice is played on a fresh save at chapter 2 with 600 distance. Choices 0 and 2
		// succeed: story 3, distance 0, success banner and window. Choice 1 fails: story stays 2,
		// distance drops to 250, failure banner. No run counts a clear.
		foreach ((string choice, bool success) in new[] { ("0", true), ("1", false), ("2", true) })
		{
			Host host = Home(Play.NewSave(), 2, 600);
			OpenChapter(host);
			Next(host, 2);
			Choose(host, choice);
			Next(host, 3);
			host.Wait(1);
			Assert.Equal("IndexScene", Engine.SceneName);
			Assert.Equal(success ? 3 : 2, PlayerPrefs.GetInt("1_story_id"));
			Assert.Equal(success ? 0UL : 250UL, Singleton.totalDistanceFloat);
			Assert.Equal(success, Shown("IndexScene/success"));
			Assert.Equal(!success, Shown("IndexScene/failure"));
			Assert.Equal(0, PlayerPrefs.GetInt("1_story_clear"));
			host.Wait(2);
			if (success) Assert.Equal("Chapter 2 cleared!", Text("commonWindow/window/howtoPanel/info"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void TheOpeningCanBeSkippedToNamingAndAReplayExitsToTheStoryList()
	{
		// A fresh save opens in the story scene with no exit button, and skip goes to naming.
		Host host = Play.Start();
		host.Wait(2);
		Assert.Equal("StoryScene", Engine.SceneName);
		Assert.False(Shown("StoryScene/btnExit"));
		host.Run("click StoryScene/btnSkip");
		host.Wait(1);
		Assert.Equal("NameScene", Engine.SceneName);

		// With the opening seen and story 22 reached at zero love, the ending button plays the
		// friends ending, which shows exit but not skip, and exit goes to the story list.
		PlayerPrefs.SetInt("1_opFlg", 1);
		PlayerPrefs.SetInt("1_story_id", 22);
		host.Run("load StoryIndexScene");
		host.Run("click StoryIndexScene/btnEnding");
		host.Wait(1);
		Assert.Equal("We stay good friends, always.", Text(Line));
		Assert.False(Shown("StoryScene/btnSkip"));
		host.Run("click StoryScene/btnExit");
		host.Wait(1);
		Assert.Equal("StorySubIndexScene", Engine.SceneName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheStoryIndexPricesTheChapterAndBuysItWhenTheHeartsCoverThePrice()
	{
		// Chapter 5 costs 3,000 and love 40 reads as 78%; with 2,000 hearts Yes is disabled, and
		// at 5,000 the purchase charges 3,000, sets story_id_5 and starts the chapter.
		Host host = Home(Play.NewSave(), 5, 0);
		PlayerPrefs.SetInt("1_story_love", 40);
		Singleton.totalScoreFloat = 2000;
		host.Run("click footer/4");
		host.Wait(0.5f);
		host.Run("click StorySubIndexScene/btnStoryIndex");
		host.Wait(0.5f);
		Assert.Equal("Chapter 5", Text("StoryIndexScene/title"));
		Assert.Equal("3,000", Text("StoryIndexScene/price"));
		Assert.Equal("78%", Text("StoryIndexScene/love"));
		Assert.Equal("0 clears", Text("StoryIndexScene/clears"));

		host.Run("click StoryIndexScene/btnStart");
		host.Wait(0.5f);
		Assert.Equal("3,000", Text("commonWindow/window/buyPanel/sub1"));
		Assert.False(Host.Find("commonWindow/btnYes").GetComponent<Button>().interactable);
		host.Run("click commonWindow/btnNo");
		Singleton.totalScoreFloat = 5000;
		host.Run("click StoryIndexScene/btnStart");
		host.Run("click commonWindow/btnYes");
		host.Wait(1);
		Assert.Equal("StoryScene", Engine.SceneName);
		Assert.Equal("Chapter 5. Ready to go, Taro?", Text(Line));
		Assert.Equal(2000UL, Singleton.totalScoreFloat);
		Assert.Equal(1, PlayerPrefs.GetInt("1_story_id_5"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheIndexTitleAndPriceFollowTheStoryReachedTheClearsAndThePurchases()
	{
		Host host = Home(Play.NewSave(), 1, 0);
		// Rows of story id, love, clears, expected title and price. Story 0 is the opening with no
		// price; 21 picks the ending by love, 38 giving Friends and 39 Together; story 6 shows "-"
		// because story_id_6, set on every pass, marks it bought, where chapter 5 unbought with no
		// clears still had a price.
		foreach ((int story, int love, int clears, string title, string price) in new[] {
			(0, 0, 0, "Opening", "-"), (4, 0, 1, "Chapter 4", "15,000"), (20, 0, 1, "Last Story", "800,000,000,000"),
			(21, 38, 1, "Ending: Friends", "-"), (21, 39, 1, "Ending: Together", "-"), (6, 0, 0, "Chapter 6", "-") })
		{
			PlayerPrefs.SetInt("1_story_id", story);
			PlayerPrefs.SetInt("1_story_love", love);
			PlayerPrefs.SetInt("1_story_clear", clears);
			PlayerPrefs.SetInt("1_story_id_6", 1);
			host.Run("load StoryIndexScene");
			Assert.Equal(title, Text("StoryIndexScene/title"));
			Assert.Equal(price, Text("StoryIndexScene/price"));
		}
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AtTheEndTheIndexReplaysTheEndingAsksForAReviewOnceAndResetsOnYes()
	{
		// Story 22 with one clear: loading the index asks for a review at once, the start button
		// is hidden, and the ending button replays the love-40 ending.
		Host host = Home(Play.NewSave(), 22, 0, 1);
		PlayerPrefs.SetInt("1_story_love", 40);
		PlayerPrefs.SetInt("1_story_id_3", 1);
		host.Run("load StoryIndexScene");
		Assert.Equal("dialog Thank you for playing!: Would you write a review of the game? [YES] [NO]", host.Show().Split('\n').Last());
		host.Run("answer no");
		Assert.False(Shown("StoryIndexScene/btnStart"));
		host.Run("click StoryIndexScene/btnEnding");
		host.Wait(1);
		Assert.Equal("We walk on together, hand in hand.", Text(Line));

		// A second load asks nothing; reset asks for confirmation and on yes returns the title to
		// Opening and love to 0% and clears the story_id_3 purchase, while the clear count stays
		// 1.
		host.Run("load StoryIndexScene");
		Assert.DoesNotContain("dialog", host.Show());
		host.Run("click StoryIndexScene/btnReset");
		Assert.Equal("Reset the story? Love and chapters start over.", Text("commonWindow/window/textPanel/info"));
		host.Run("click commonWindow/btnYes");
		host.Wait(1);
		Assert.Equal("Opening", Text("StoryIndexScene/title"));
		Assert.Equal("0%", Text("StoryIndexScene/love"));
		Assert.Equal("1 clears", Text("StoryIndexScene/clears"));
		Assert.Equal(0, PlayerPrefs.GetInt("1_story_id_3"));
		Assert.Empty(Engine.Errors);
	}
}
