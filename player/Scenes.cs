/*
 * Each builder creates one scene's objects. Register stores them in Engine.Builders under the
 * names passed to Engine.LoadScene, as in Host's load command and the LoadLevel calls in the
 * scripts. A page builder first makes the header and footer and usually the popup window, then the
 * scene root with its script, and then assigns the script's fields. Every button is wired through
 * Parts.Button, so Host's click command reaches the callback by path, for example
 * "IndexScene/btnAttack". Button names often differ from their callback names.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Parts;

/// <summary>
/// A builder for each scene the scripts load: it makes what the scene file would hold, with the
/// scripts' public fields filled, the children they look up, and each button wired to its
/// callback. The shared header/footer and popup window come before the scene's own script.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This must run before the first LoadScene; the Host constructor calls it just before loading
	/// "LoadingScene".
	/// </summary>
	public static void Register()
	{
		// FadeManager, AudioManager and GoogleAnalytics call DontDestroyOnLoad in Awake, so they
		// outlive later loads, and no other builder makes them again.
		Engine.Builders["LoadingScene"] = () => {
			Add<FadeManager>("FadeManager");
			Add<AudioManager>("AudioManager");
			Add<GoogleAnalytics>("GoogleAnalytics");
			Add<LoadingScene>("LoadingScene");
		};
		// The two loading scenes get only their script object, with no header, footer or window.
		Engine.Builders["IndexLoadingScene"] = () => Add<IndexLoadingScene>("IndexLoadingScene");
		Engine.Builders["StoryLoadingScene"] = () => Add<StoryLoadingScene>("StoryLoadingScene");
		Engine.Builders["StorySubIndexScene"] = StorySubIndexScene;
		Engine.Builders["IndexScene"] = IndexScene;
		Engine.Builders["Option1Scene"] = Option1Scene;
		Engine.Builders["Option2Scene"] = Option2Scene;
		Engine.Builders["ProfileScene"] = ProfileScene;
		Engine.Builders["SettingScene"] = SettingScene;
		Engine.Builders["NameScene"] = NameScene;
		Engine.Builders["HowtoScene"] = HowtoScene;
		Engine.Builders["StoryIndexScene"] = StoryIndexScene;
		Engine.Builders["StoryScene"] = StoryScene;
	}

	static void IndexScene()
	{
		// The id is the four-letter string "null", not a null reference.
		CommonUIObject ui = CommonUI("null", 1);
		// The window is made before the scene's script exists, so both references are already set
		// when they are assigned below.
		CommonWindowObject window = Window();
		GameObject root = Make("IndexScene");
		IndexScene s = root.AddComponent<IndexScene>();
		s.commonUI = ui;
		s.commonWindow = window;
		s.backgroundSet = Make("background", root);
		// These start inactive, so Show skips them and nothing under them can be clicked until a
		// script activates them.
		Add<Image>("backgroundImage", s.backgroundSet, false);
		s.exObject = Make("ex", s.backgroundSet, false);
		s.jimenObject = Make("ground", root);
		s.characterSetObject = Make("characters", root);
		s.yusyaObject = Add<Animator>("yusya", s.characterSetObject).gameObject;
		s.kenObject = Add<Renderer>("ken", s.yusyaObject).gameObject;
		// One texture per outfit row: a costume sheet with six rows gives six textures.
		s.kenTexture = Textures(Costumes());
		s.maouObject = Add<Animator>("maou", root).gameObject;
		s.maouTsunoObject = Make("tsuno", s.maouObject);
		// The lambda puts enemy, Animator and Rigidbody on the object that MakeAsset makes.
		s.enemyObject = Engine.MakeAsset("enemy", go => {
			go.AddComponent<enemy>();
			go.AddComponent<Animator>();
			go.AddComponent<Rigidbody>();
		});
		s.smokeParticle = Make("smoke", root);
		s.tapParticlePanel = Make("tapParticles", root);
		s.tapTextPanel = Make("tapTexts", root);
		// The path "IndexScene/btnAttack" runs btnTapScoreCallback; the same mismatch applies to
		// btnStory, btnCure and btnShareCall below.
		s.btnAttack = Button("btnAttack", root, go => s.btnTapScoreCallback());
		s.kyoriObject = Add<Image>("distance", root).gameObject;
		s.kyoriTextImage = Add<Image>("label", s.kyoriObject);
		s.kyoriAyumiSprite = Sprites(1)[0];
		s.kyoriScoreText = Label("left", s.kyoriObject);
		s.kyoriSucessImage = Add<Image>("success", root);
		Label("Text", s.kyoriSucessImage.gameObject, "SUCCESS");
		s.kyoriFailureImage = Add<Image>("failure", root);
		Label("Text", s.kyoriFailureImage.gameObject, "FAILURE");
		s.btnStoryObject = Button("btnStory", root, go => s.btnHeartCallback());
		s.thumbnailStorySprite = Sprites(19);
		s.newStagePanel = Make("newStage", root);
		s.newStageText = Label("Text", s.newStagePanel, "NEW STAGE").gameObject;
		s.fukidashiObject = Make("fukidashi", root);
		s.fukidashiText = Label("Text", s.fukidashiObject);
		s.btnCureObject = Button("btnCure", root, go => s.tiredBtnCureCallback());
		s.btnFeverObject = Button("btnFever", root, go => s.btnFeverCallback());
		s.feverTogeObject = Add<Image>("toge", s.btnFeverObject).gameObject;
		s.feverTogeSprite = Sprites(2);
		s.feverTimeText = Label("time", s.btnFeverObject);
		s.feverEffectPanel = Make("feverEffect", root, false);
		Make("togeImage", s.feverEffectPanel);
		Make("textImage", s.feverEffectPanel);
		s.btnTwetterObject = Button("btnTweet", root, go => s.btnTweetCallback());
		s.btnMore = Button("btnMore", root, go => s.btnMoreCallback());
		s.btnMoreSprite = Sprites(1)[0];
		s.btnYobikomi = Button("btnShareCall", root, go => s.btnYobikomiCallback());
		s.btnYobikomiBg = Make("bg", s.btnYobikomi);
		s.btnReview = Button("btnReview", root, go => s.btnReviewCallback());
		s.btnReviewBg = Make("bg", s.btnReview);
		s.howtoSetObject = Make("howto", root);
		// This makes the four children "step0" to "step3".
		s.howtoObject = Enumerable.Range(0, 4).Select(i => Make("step" + i, s.howtoSetObject)).ToArray();
	}

	static void Option1Scene()
	{
		CommonUIObject ui = CommonUI("stage", 2);
		CommonWindowObject window = Window();
		GameObject root = Make("Option1Scene");
		Option1Scene s = root.AddComponent<Option1Scene>();
		s.commonUI = ui;
		s.commonWindow = window;
		// The list's parent sits under a ScrollRect object, so its path is
		// "Option1Scene/scroll/content".
		s.scrollPanel = Make("content", Add<ScrollRect>("scroll", root).gameObject);
		s.thumbnailSprite = Sprites(12);
		s.itemSprite = Sprites(3);
		s.howtoSetObject = Make("howto", root);
		s.howtoObject = new[] { Make("step0", s.howtoSetObject), Make("step1", s.howtoSetObject) };
	}

	static void Option2Scene()
	{
		CommonUIObject ui = CommonUI("costume", 3);
		CommonWindowObject window = Window();
		GameObject root = Make("Option2Scene");
		Option2Scene s = root.AddComponent<Option2Scene>();
		// This script takes the header through uiSet, not commonUI.
		s.uiSet = ui;
		s.commonWindow = window;
		s.scrollPanel = Make("content", Add<ScrollRect>("scroll", root).gameObject);
		s.faceNormalImage = Add<Image>("faceNormal", root);
		s.faceImage = Add<Image>("face", root);
		s.faceNormalSprite = Sprites(5);
		s.faceSprite = Sprites(5);
		GameObject tabs = Make("tabs", root);
		// Tabs "0" and "1" share btnTabCallback and pass it their own objects; only their Button
		// components are stored.
		s.faceButton = new[] { "0", "1" }.Select(n => Button(n, tabs, s.btnTabCallback).GetComponent<Button>()).ToArray();
		s.kenTexture = Textures(Costumes());
	}

	static void ProfileScene()
	{
		// The returned header is dropped. Its objects are still roots that Show lists and Host can
		// click, but the script holds no reference to them.
		CommonUI("profile", 3);
		CommonWindowObject window = Window();
		GameObject root = Make("ProfileScene");
		ProfileScene s = root.AddComponent<ProfileScene>();
		s.commonWindow = window;
		s.characterObject = Add<LWFPlayer>("character", root);
		s.kenObject = Add<Renderer>("ken", root).gameObject;
		s.kenTexture = Textures(Costumes());
		s.characterTitleText = Label("name", root);
		s.characterInfoText = Label("info", root);
		s.characterSecText = Label("perTap", root);
		s.statusNumberText = Label("status", root);
		GameObject cure = Make("cureItems", root);
		// Ten buttons, "0" to "9", share btnCureHaveCallback.
		s.cureItemButton = Enumerable.Range(0, 10).Select(i => Button("" + i, cure, s.btnCureHaveCallback).GetComponent<Button>()).ToArray();
		s.cureItemImage = Sprites(4);
		// These three buttons are kept in no field and can be reached only by path.
		Button("btnCureAdd", root, go => s.btnCureAddCallback());
		Button("btnCostume", root, go => s.btnCharacterCostumeCallback());
		Button("btnShare", root, go => s.btnStatusShareCallback());
		GameObject tired = Make("tired", root);
		// Only the four entries are stored, so their iconImage, Text and Image children must be
		// found by these names.
		s.tiredObject = Enumerable.Range(0, 4).Select(i => {
			GameObject entry = Make("" + i, tired);
			Add<Image>("iconImage", entry);
			Label("Text", entry);
			Add<Image>("Image", entry);
			return entry;
		}).ToArray();
		s.tiredSprite = Sprites(6);
	}

	static void SettingScene()
	{
		// Setting, Howto, StorySubIndex and Story scenes build no popup window.
		CommonUI("setting", 5);
		GameObject root = Make("SettingScene");
		SettingScene s = root.AddComponent<SettingScene>();
		s.bgmButton = Toggle("bgm", root, go => s.btnBgmCallback());
		s.seButton = Toggle("se", root, go => s.btnSeCallback());
		s.noticeButton = Toggle("notice", root, go => s.btnNoticeCallback());
		GameObject menu = Make("menu", root);
		// i <= 6 gives seven buttons, "0" to "6".
		for (int i = 0; i <= 6; i++) Button("" + i, menu, s.btnSettingCallback);
	}

	/// <summary>A setting button with its "off" overlay image.</summary>
	static Button Toggle(string name, GameObject parent, System.Action<GameObject> onClick)
	{
		GameObject go = Button(name, parent, onClick);
		// The "off" overlay is a child. Clickable looks only at the button's own Image, so hiding
		// "off" does not change whether the button can be clicked.
		Add<Image>("off", go);
		return go.GetComponent<Button>();
	}

	static void NameScene()
	{
		CommonUI("name", 5);
		CommonWindowObject window = Window();
		GameObject root = Make("NameScene");
		NameScene s = root.AddComponent<NameScene>();
		s.commonWindowObject = window;
		s.nameObject = Make("name", root);
		// Host.Type writes both field.text and the label set as textComponent; the path is
		// "NameScene/name/input".
		InputField field = Add<InputField>("input", s.nameObject);
		field.textComponent = Label("Text", field.gameObject);
		s.nameUiInput = new[] { field };
		Button("btnAuto", s.nameObject, go => s.btnAutoCallback());
		// Find matches the root name first, so "NameScene/name/btnOk" and "commonWindow/btnOk"
		// never clash.
		Button("btnOk", s.nameObject, go => s.btnOkCallback());
	}

	static void HowtoScene()
	{
		CommonUI("howto", 5);
		GameObject root = Make("HowtoScene");
		HowtoScene s = root.AddComponent<HowtoScene>();
		s.photoImage = Add<Image>("photo", root);
		s.photoSprite = Sprites(4);
		s.infoLabel = Label("info", root);
		s.pageLabel = Label("page", root);
		Button("btnNext", root, go => s.btnNextCallback());
		// btnBack is wired to btnPrevCallback.
		Button("btnBack", root, go => s.btnPrevCallback());
	}

	static void StorySubIndexScene()
	{
		CommonUI("story", 4);
		GameObject root = Make("StorySubIndexScene");
		StorySubIndexScene s = root.AddComponent<StorySubIndexScene>();
		Button("btnStoryIndex", root, go => s.btnStoryIndexCallback());
	}

	static void StoryIndexScene()
	{
		CommonUIObject ui = CommonUI("sidestory", 4);
		CommonWindowObject window = Window();
		GameObject root = Make("StoryIndexScene");
		StoryIndexScene s = root.AddComponent<StoryIndexScene>();
		s.commonUI = ui;
		s.commonWindow = window;
		s.photoImage = Add<Image>("photo", root);
		s.photoImage1Array = Sprites(5);
		s.photoImage2Array = Sprites(5);
		s.titleText = Label("title", root);
		s.priceText = Label("price", root);
		s.loveText = Label("love", root);
		s.clearText = Label("clears", root);
		s.startButton = Button("btnStart", root, go => s.btnStartCallback()).GetComponent<Button>();
		// The start button gets no label argument, so this "Text" child is its only label.
		s.startButtonText = Label("Text", s.startButton.gameObject);
		// btnEnding calls the same btnStartCallback as btnStart.
		s.edButton = Button("btnEnding", root, go => s.btnStartCallback(), "ENDING").GetComponent<Button>();
		s.resetButton = Button("btnReset", root, go => s.btnResetCallback(), "RESET").GetComponent<Button>();
		s.substoryButton = Button("btnSubstory", root, go => s.btnSubstoryCallback()).GetComponent<Button>();
		s.howtoSetObject = Make("howto", root);
		s.howtoObject = new[] { Make("step0", s.howtoSetObject) };
	}

	static void StoryScene()
	{
		// Mode 0 with the footer flag false; no window is built.
		CommonUIObject ui = CommonUI("story", 0, false);
		GameObject root = Make("StoryScene");
		StoryScene s = root.AddComponent<StoryScene>();
		s.commonUIObject = ui;
		s.backgroundPanel = Make("background", root);
		s.backgroundSprite = Add<Image>("image", s.backgroundPanel);
		s.extraPanel = Make("extra", root);
		s.extraSprite = Add<Image>("image", s.extraPanel);
		s.stillObject = Make("still", root);
		GameObject characters = Make("characters", root);
		s.characterPanel = new[] { Make("character1", characters), Make("character2", characters) };
		GameObject contents = Make("contents", root);
		// The "characters" object is both a contents panel and the parent of the two character
		// panels.
		s.contentsPanel = new[] { contents, characters };
		s.scriptPanel = Make("script", contents);
		s.scriptLabel = Label("Text", s.scriptPanel);
		s.scriptFullPanel = Make("scriptFull", contents);
		s.scriptFullLabel = Label("Text", s.scriptFullPanel);
		s.namePanel = Make("name", contents);
		s.nameBackgroundSprite = Make("background", s.namePanel);
		s.nameLabel = Label("Text", s.namePanel);
		s.buttonPanel = Make("choices", contents);
		// The empty label makes the "Text" child that Find needs. With a null label, Find would
		// return null and GetComponent would throw.
		s.buttonLabel = new[] { "0", "1", "2" }.Select(n => Button(n, s.buttonPanel, s.btnSelectCallback, "").transform.Find("Text").GetComponent<Text>()).ToArray();
		s.nextScriptButton = Button("btnNext", root, go => s.btnNextScriptCallback());
		// While inactive, Clickable rejects this button and Show leaves it out.
		s.nextScriptButton.SetActive(false);
		s.btnSkipObject = Button("btnSkip", root, go => s.btnSkipCallback());
		s.btnExitObject = Button("btnExit", root, go => s.btnExitCallback());
		s.heartParticle = Add<ParticleSystem>("hearts", root);
	}
}
