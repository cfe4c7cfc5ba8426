/*
 * Builds a scrollable list of twelve stage panels from a prefab, drawing each one's locked state,
 * level, per-second score and three item medals from PlayerPrefs keys prefixed with Singleton.cId.
 * An add or item click opens the shared commonWindow and records the panel and mode in
 * selectingButtonObject, modeNum and modeItemNum. While modeNum is nonzero, Update redraws the
 * window every frame, so its Yes button follows the current score. The Yes callback checks price
 * and level again, spends Singleton.totalScoreFloat, writes PlayerPrefs, repaints the panel and
 * may reload IndexScene. While the "_howto_int" key is 1, a tutorial mode disables most controls.
 */
using UnityEngine;
using System.Timers;
using UnityEngine.UI;
using SmartLocalization;

public class Option1Scene : MonoBehaviour {

	public CommonWindowObject commonWindow;
	public CommonUIObject commonUI;
	public GameObject scrollPanel;

	/// <summary>
	/// Holds the panel (the parent of the clicked button), whose name is its index 0 to 11 and is
	/// parsed by every refresh. It stays null until a click, and Update only refreshes after a
	/// click has set modeNum.
	/// </summary>
	GameObject selectingButtonObject   = null;
	int modeNum = 0; //1.add stage 2.add item 
	/// <summary>
	/// Column 0 to 2 into itemPrice and itemNeedLv, parsed from the clicked item button's name.
	/// </summary>
	int modeItemNum = 0;

	public Sprite[] thumbnailSprite;
	public Sprite[] itemSprite;

	public GameObject howtoSetObject;
	public GameObject[] howtoObject;

	/// <summary>
	/// Base stage price per panel index, paid at level 0 and raised 15% per level with truncation.
	/// Panel 0 costs 10, then 11 at level 1 (10 × 1.15 = 11.5 truncated), then 12 at level 2 (11 ×
	/// 1.15 = 12.65).
	/// </summary>
	ulong[] buyPrice = {     10ul,
							100ul,
							500ul,
						  2500ul,
						 12000ul,
						 55000ul,
						250000ul,
						1800000ul,
						140000000ul,
						4500000000ul,
						80000000000ul,
						1000000000000ul};

	/// <summary>
	/// Item price indexed [panel, item] over 12 panels and 3 items. It is charged as is, with no
	/// scaling by level.
	/// </summary>
	ulong[,] itemPrice= {{  100ul,		10000ul,	10000000ul, },
						 { 1000ul,		100000ul,	100000000ul, },
						 { 5000ul,		500000ul,	500000000ul, },
						 {25000ul,		2500000ul,	2500000000ul, },
						 {120000ul,		12000000ul,	12000000000ul, },
						 {550000ul,		55000000ul,	55000000000ul, },
						 {2500000ul,	250000000ul,250000000000ul, },
						 {18000000ul,	1800000000ul,800000000000ul, },
						 {1400000000ul, 140000000000ul,4000000000000ul, },
						 {45000000000ul,2500000000000ul,10000000000000ul, },
						 {800000000000ul,40000000000000ul,100000000000000ul, },
						 {12000000000000ul,250000000000000ul,700000000000000ul, }};

	/// <summary>
	/// Minimum panel level needed to buy each item, in the same [panel, item] shape as itemPrice.
	/// </summary>
	int[,] itemNeedLv = {   { 1, 20,100, },
							{ 1, 20,100, },
							{ 1, 20,100, },
							{ 1, 20,100, },
							{ 1, 20,100, },
							{ 1, 20,100, },
							{ 1, 20,100, },
							{ 1, 20,90, },
							{ 1, 20,75, },
							{ 1, 20,55, },
							{ 1, 20,55, },
							{ 1, 20,40, },};

	void Start () {
		// The language is set before any GetTextValue call below, so that panel titles come out in
		// it.
		SmartCultureInfo systemLanguage = LanguageManager.Instance.GetSupportedSystemLanguage();
		if (systemLanguage != null) {
			LanguageManager.Instance.ChangeLanguage(systemLanguage);
		}

		// PlayerPrefs.GetInt gives 0 for a missing key; the value 1 means the tutorial is running,
		// and 2 is written once it ends.
		int howtoNum = PlayerPrefs.GetInt(Singleton.cId+"_howto_int");
		if (howtoNum == 1) {
			// Footer buttons 0 to 4, all except index 1, are dimmed to half alpha and disabled, so
			// the footer array needs at least five entries.
			for (int i=0; i<=4; i++) {
				if (i != 1) {
					commonUI.btnFooterObjectArray[i].GetComponent<Image>().color = new Color (1f, 1f, 1f, 0.5f);
					commonUI.btnFooterObjectArray[i].GetComponent<Button>().enabled = false;
				}
			}

			howtoFunction (0);
			scrollPanel.transform.parent.GetComponent<ScrollRect>().enabled = false;

			// Bounces the tutorial pointer between its local position and local y = 8 in a linear
			// ping-pong with no end.
			iTween.MoveTo (howtoSetObject, iTween.Hash ("y",8f,"time",0.3f,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,"islocal",true));

		} else {
			howtoSetObject.SetActive (false);
		}



		// Sized for twelve panels spaced 100 units apart.
		scrollPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(400,1200);
		for (int i=0; i<12; i++) {
			GameObject option1Panel = Instantiate (Resources.Load("Prefabs/option1Panel")) as GameObject;
			// The panel is named by its index string, which int.Parse reads back in every
			// callback, so renaming the prefab instance breaks them.
			option1Panel.name = "" + i;
			option1Panel.transform.parent = scrollPanel.transform;
			option1Panel.transform.localScale = new Vector3(1f,1f,1f);
			// Each panel sits 100 units below the one before it, so panel 5 is at y = -500.
			option1Panel.transform.localPosition = new Vector3(0,-100*i,0);

			// Each lambda captures a button variable declared inside this loop pass, so every
			// listener passes its own button; the callbacks climb to its parent to find the panel.
			Button option1Item0Button = option1Panel.transform.FindChild("0").gameObject.GetComponent<Button>();
			option1Item0Button.onClick.AddListener(() => {btnItemCallback(option1Item0Button.transform.gameObject);});

			Button option1Item1Button = option1Panel.transform.FindChild("1").gameObject.GetComponent<Button>();
			option1Item1Button.onClick.AddListener(() => {btnItemCallback(option1Item1Button.transform.gameObject);});

			Button option1Item2Button = option1Panel.transform.FindChild("2").gameObject.GetComponent<Button>();
			option1Item2Button.onClick.AddListener(() => {btnItemCallback(option1Item2Button.transform.gameObject);});

			Button addButton = option1Panel.transform.FindChild("addButton").gameObject.GetComponent<Button>();
			addButton.onClick.AddListener(() => {btnAddCallback(addButton.transform.gameObject);});

			Button selectButton = option1Panel.transform.FindChild("selectButton").gameObject.GetComponent<Button>();
			selectButton.onClick.AddListener(() => {btnSelectCallback(selectButton.transform.gameObject);});
			// A panel is locked when its level is 0, except panel 0, which is always shown. Its
			// add button stays active so that the stage can be bought.
			if (PlayerPrefs.GetInt(Singleton.cId+"_option1_"+i+"_level_int") == 0 && i!=0) {
				option1Panel.transform.FindChild("titleText").gameObject.GetComponent<Text>().text = "???";
				option1Panel.transform.FindChild("secText").gameObject.GetComponent<Text>().text = string.Empty;
				option1Panel.transform.FindChild("lvText").gameObject.GetComponent<Text>().text = string.Empty;
				option1Panel.transform.FindChild("lvImage").gameObject.GetComponent<Image>().enabled = false;

				selectButton.transform.gameObject.SetActive (false);
				option1Item0Button.transform.gameObject.SetActive (false);
				option1Item1Button.transform.gameObject.SetActive (false);
				option1Item2Button.transform.gameObject.SetActive (false);
			} else {
				option1Panel.transform.FindChild("photoImage").gameObject.GetComponent<Image>().sprite = thumbnailSprite[i];
				option1Panel.transform.FindChild("titleText").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("option1_title_"+i);
				// The format "#,0.#" shows thousands separators and one decimal, for example
				// 1234.56 as "1,234.6".
				option1Panel.transform.FindChild("secText").gameObject.GetComponent<Text>().text = string.Format("{0:#,0.#}/SEC",Singleton.getSecScoreFloat(i));
				option1Panel.transform.FindChild("lvText").gameObject.GetComponent<Text>().text = string.Empty+PlayerPrefs.GetInt(Singleton.cId+"_option1_"+i+"_level_int");

				// An owned item's button is disabled and shows the medal sprite, so it can't be
				// bought twice.
				if (PlayerPrefs.GetInt(Singleton.cId+"_option1_"+i+"_item0_int") == 1) {
					option1Item0Button.enabled = false;
					option1Item0Button.GetComponent<Image>().sprite = itemSprite[0];
				}
				if (PlayerPrefs.GetInt(Singleton.cId+"_option1_"+i+"_item1_int") == 1) {
					option1Item1Button.enabled = false;
					option1Item1Button.GetComponent<Image>().sprite = itemSprite[1];
				}
				if (PlayerPrefs.GetInt(Singleton.cId+"_option1_"+i+"_item2_int") == 1) {
					option1Item2Button.enabled = false;
					option1Item2Button.GetComponent<Image>().sprite = itemSprite[2];
				}
			}

			// During the tutorial, select buttons are hidden and item buttons disabled, and panel
			// 0's add button is the one panel control left enabled.
			if (howtoNum == 1) {
				selectButton.transform.gameObject.SetActive (false);
				option1Item0Button.enabled = false;
				option1Item1Button.enabled = false;
				option1Item2Button.enabled = false;

				if (i!=0) {
					addButton.enabled = false;
				}
			}

		}

		// All three window events route to this scene; the callbacks use modeNum to tell a stage
		// purchase from an item purchase.
		commonWindow.btnYesEvent += commonWindowBtnYesCallback;
		commonWindow.btnNoEvent  += commonWindowBtnNoCallback;
		commonWindow.btnOkEvent  += commonWindowBtnOkCallback;

	}

	/// <summary>
	/// Mode 0 shows the first hint and mode 1 the second; any other value leaves both as they are.
	/// </summary>
	void howtoFunction (int mode) {
		if (mode == 0) { // first time
			howtoObject [0].SetActive (true);
			howtoObject [1].SetActive (false);
		} else if (mode == 1) { // another time "BUY" button
			howtoObject [0].SetActive (false);
			howtoObject [1].SetActive (true);
		}
	}
	
	/// <summary>
	/// Redraws the open window each frame, so the Yes button turns on or off as the score changes;
	/// modeNum 0 stops this.
	/// </summary>
	void Update () {
		if (modeNum == 1) {
			refleshAddFunction ();
		} else if (modeNum == 2) {
			refleshItemFunction ();
		}
	}


	public void btnAddCallback(GameObject go)
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");
		commonWindow.initWindowFunction (1);


		modeNum = 1;
		// go is the add button, and its parent is the panel whose name gives the stage index.
		selectingButtonObject = go.transform.parent.transform.gameObject;
		refleshAddFunction ();

		int howtoNum = PlayerPrefs.GetInt(Singleton.cId+"_howto_int");
		if (howtoNum == 1) {
			// In the tutorial, No is made non-interactable so the window can't be dismissed that
			// way, and the second hint is shown.
			commonWindow.btnNo.GetComponent<Button>().interactable = false;
			howtoFunction (1);
		}

	}

	void refleshAddFunction() {
		int buttonNum = int.Parse(selectingButtonObject.name);

		commonWindow.levelObject.SetActive (false);

		string titleText = LanguageManager.Instance.GetTextValue("popup_title_new_stage");
		string nameText = LanguageManager.Instance.GetTextValue("option1_title_"+selectingButtonObject.name);
		// An owned stage, or panel 0, is shown as a level-up with its thumbnail and level; a stage
		// not yet bought is shown as new, with the default thumbnail.
		if (PlayerPrefs.GetInt(Singleton.cId+"_option1_"+selectingButtonObject.name+"_level_int") > 0 || buttonNum == 0) {
			titleText = LanguageManager.Instance.GetTextValue("popup_title_add_fun");
			commonWindow.photoImage.sprite = commonWindow.thumbnailStageSprite[buttonNum];
			commonWindow.levelObject.SetActive (true);
		} else {
			commonWindow.photoImage.sprite = commonWindow.thumbnailDefaultSprite;
		}

		commonWindow.titleText.text = titleText;
		commonWindow.nameText.text  = nameText;
		commonWindow.icon1Image.sprite = commonWindow.iconSprite[0];
		// Rows 2 and 3 are hidden here because refleshItemFunction turns row 2 on, and the window
		// is shared by both modes.
		commonWindow.sub2Text.transform.gameObject.SetActive (false);
		commonWindow.icon2Image.transform.gameObject.SetActive (false);
		commonWindow.sub3Text.transform.gameObject.SetActive (false);
		commonWindow.icon3Image.transform.gameObject.SetActive (false);

		int level = PlayerPrefs.GetInt (Singleton.cId+"_option1_"+buttonNum+"_level_int");
		ulong price = buyPrice[buttonNum];
		// Runs level times, or until the cap, so the float never outgrows ulong; level 0 pays the
		// base price. Each step goes through float, so large prices lose low digits, and this must
		// stay identical to the charge in commonWindowBtnYesCallback.
		for (int i = 1; i < level+1 && price < 9999999999999999999ul; i++) {
			price = (ulong)((float)price * 1.15f);
		}
		// Caps the price after the loop, since the last float step can pass the limit.
		if (price > 9999999999999999999ul) {
			price = 9999999999999999999ul;
		}
		commonWindow.sub1Text.text = string.Format ("{0:#,0}", price);

		commonWindow.levelText.text = level.ToString();
		// When the player can pay, the stage thumbnail and description replace the default ones,
		// even for a new stage.
		if (Singleton.totalScoreFloat >= price) {
			commonWindow.btnYes.GetComponent<Button>().interactable = true;

			commonWindow.infoBuyText.text = LanguageManager.Instance.GetTextValue("option1_info_"+buttonNum);
			commonWindow.photoImage.sprite = commonWindow.thumbnailStageSprite[buttonNum];
			commonWindow.infoBuyText.color = new Color(77F/255,77F/255,77F/255,1F);
		} else {
			commonWindow.btnYes.GetComponent<Button>().interactable = false;
			commonWindow.infoBuyText.text = LanguageManager.Instance.GetTextValue("popup_error_heart");

			// A locked stage the player can't yet pay for keeps its name hidden as "???".
			if (PlayerPrefs.GetInt(Singleton.cId+"_option1_"+selectingButtonObject.name+"_level_int") == 0 && buttonNum != 0) {
				commonWindow.nameText.text = "???";
			}

			commonWindow.infoBuyText.color = new Color(1F,0F,0F,1F);
		}
	}

	public void btnItemCallback(GameObject go)
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");
		commonWindow.initWindowFunction (1);

		modeNum = 2;
		// The item button's name "0", "1" or "2" selects the column in the price and level tables.
		modeItemNum = int.Parse(go.name);
		selectingButtonObject = go.transform.parent.transform.gameObject;

		refleshItemFunction ();
	}

	void refleshItemFunction() {
		int buttonNum = int.Parse(selectingButtonObject.name);

		string titleText = LanguageManager.Instance.GetTextValue("popup_title_item");
		string nameText = LanguageManager.Instance.GetTextValue("option1_item_name_"+modeItemNum);
		string infoText = string.Empty;

		ulong price = itemPrice[buttonNum,modeItemNum];
		int condi = itemNeedLv[buttonNum,modeItemNum];
		int level = PlayerPrefs.GetInt (Singleton.cId+"_option1_"+buttonNum+"_level_int");
		// Both the score and the panel level must meet the table values; for panel 0, item 1 needs
		// 10000 and level 20.
		if (Singleton.totalScoreFloat >= price && level >= condi) {
			commonWindow.btnYes.GetComponent<Button>().interactable = true;
			infoText = LanguageManager.Instance.GetTextValue("popup_title_add_item"+modeItemNum);
			commonWindow.infoBuyText.color = new Color(77F/255,77F/255,77F/255,1F);
		} else {
			commonWindow.btnYes.GetComponent<Button>().interactable = false;
			// When both checks fail, the two error texts are joined by a newline.
			if (Singleton.totalScoreFloat < price && level < condi) {
				infoText = LanguageManager.Instance.GetTextValue ("popup_error_fun") + "\n" + LanguageManager.Instance.GetTextValue ("popup_error_heart");
			} else if (Singleton.totalScoreFloat < price) {
				infoText = LanguageManager.Instance.GetTextValue("popup_error_heart");
			} else if (level < condi) {
				infoText = LanguageManager.Instance.GetTextValue("popup_error_fun");
			}
			commonWindow.infoBuyText.color = new Color(1F,0F,0F,1F);
		}

		commonWindow.titleText.text    = titleText;
		commonWindow.nameText.text     = nameText;
		commonWindow.infoBuyText.text  = infoText;
		commonWindow.levelText.text    = level.ToString();
		// Row 1 shows the required level beside icon 2, and row 2 shows the price beside icon 0.
		commonWindow.sub1Text.text     = condi.ToString();
		commonWindow.icon1Image.sprite = commonWindow.iconSprite[2];

		commonWindow.sub2Text.transform.gameObject.SetActive (true);
		commonWindow.icon2Image.transform.gameObject.SetActive (true);
		commonWindow.sub2Text.text     = string.Format ("{0:#,0}",price);
		commonWindow.icon2Image.sprite = commonWindow.iconSprite[0];

		commonWindow.sub3Text.transform.gameObject.SetActive (false);
		commonWindow.icon3Image.transform.gameObject.SetActive (false);

		commonWindow.photoImage.sprite = commonWindow.thumbnailMedalSprite[modeItemNum];

		commonWindow.levelObject.SetActive (false);
	}

	public void btnSelectCallback(GameObject go)
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");
		// Hides the pressed select button as the fade begins.
		go.SetActive (false);
		// Stores the chosen panel index as the current stage and saves it before IndexScene loads.
		PlayerPrefs.SetInt (Singleton.cId+"_stage_int", int.Parse(go.transform.parent.name));
		PlayerPrefs.Save ();
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("IndexScene",0.2f);
	}

	/// <summary>
	/// Repaints the selected panel after a purchase. Item buttons become active only for items
	/// owned; one hidden while the stage was locked stays hidden.
	/// </summary>
	public void reloadTextFunction() {
		int buttonNum = int.Parse(selectingButtonObject.name);
		selectingButtonObject.transform.FindChild("photoImage").gameObject.GetComponent<Image>().sprite = thumbnailSprite[buttonNum];
		selectingButtonObject.transform.FindChild("titleText").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("option1_title_"+buttonNum);
		selectingButtonObject.transform.FindChild("secText").gameObject.GetComponent<Text>().text = string.Format("{0:#,0.#}/SEC",Singleton.getSecScoreFloat(buttonNum));

		selectingButtonObject.transform.FindChild("lvText").gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt(Singleton.cId+"_option1_"+buttonNum+"_level_int").ToString();
		selectingButtonObject.transform.FindChild("lvImage").gameObject.GetComponent<Image>().enabled = true;

		if (PlayerPrefs.GetInt (Singleton.cId+"_option1_"+buttonNum+"_item0_int") == 1) {
			selectingButtonObject.transform.FindChild("0").gameObject.SetActive (true);
			selectingButtonObject.transform.FindChild("0").gameObject.GetComponent<Button>().enabled = false;
			selectingButtonObject.transform.FindChild("0").gameObject.GetComponent<Image>().sprite = itemSprite[0];
		}
		if (PlayerPrefs.GetInt (Singleton.cId+"_option1_"+buttonNum+"_item1_int") == 1) {
			selectingButtonObject.transform.FindChild("1").gameObject.SetActive (true);
			selectingButtonObject.transform.FindChild("1").gameObject.GetComponent<Button>().enabled = false;
			selectingButtonObject.transform.FindChild("1").gameObject.GetComponent<Image>().sprite = itemSprite[1];
		}
		if (PlayerPrefs.GetInt (Singleton.cId+"_option1_"+buttonNum+"_item2_int") == 1) {
			selectingButtonObject.transform.FindChild("2").gameObject.SetActive (true);
			selectingButtonObject.transform.FindChild("2").gameObject.GetComponent<Button>().enabled = false;
			selectingButtonObject.transform.FindChild("2").gameObject.GetComponent<Image>().sprite = itemSprite[2];
		}

		// Called last, once the caller has written the new level or item flag to PlayerPrefs.
		Singleton.setSecScoreFloatFunction ();
	}

	public void commonWindowBtnYesCallback(string eventText)
	{
		Debug.Log (eventText);

		int buttonNum = int.Parse(selectingButtonObject.name);
		int level = PlayerPrefs.GetInt (Singleton.cId+"_option1_"+buttonNum+"_level_int");
		if (modeNum == 1) {
			// The price is worked out again exactly as refleshAddFunction showed it, and is
			// charged only if the player can still pay.
			ulong price = buyPrice[buttonNum];
			for (int i = 1; i < level+1 && price < 9999999999999999999ul; i++) {
				price = (ulong)((float)price * 1.15f);
			}
			if (price > 9999999999999999999ul) {
				price = 9999999999999999999ul;
			}
			if (Singleton.totalScoreFloat >= price) {
				Singleton.totalScoreFloat -= price;

				// The new level is read by reloadTextFunction, and by the next Update refresh to
				// price the next level.
				PlayerPrefs.SetInt(Singleton.cId+"_option1_"+buttonNum+"_level_int",level+1);
				// _stage_int is raised to this panel only when it is higher than the stored stage.
				if (PlayerPrefs.GetInt(Singleton.cId+"_stage_int") < buttonNum) {
					PlayerPrefs.SetInt(Singleton.cId+"_stage_int",buttonNum);
				}

				reloadTextFunction ();
				commonWindow.particleBuy.Play ();

				// The first purchase of panel 0 ends the tutorial by writing 2, saves, and leaves
				// for IndexScene.
				if (level == 0 && buttonNum == 0) {
					PlayerPrefs.SetInt(Singleton.cId+"_howto_int",2);
					PlayerPrefs.Save ();
					commonWindow.gameObject.SetActive(false);
					SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("IndexScene",0.2f);
				} else if (level == 0) {
					commonWindow.gameObject.SetActive(false);
					Singleton.newStageBool = true;
					SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("IndexScene",0.2f);
				} else {
					// A level-up keeps the window open, and Update then shows the next level's
					// price.
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
				}

			}
		} else if (modeNum == 2) {
			// Both conditions are checked again against the tables, the same as
			// refleshItemFunction.
			if (Singleton.totalScoreFloat >= itemPrice[buttonNum,modeItemNum] &&
			    PlayerPrefs.GetInt(Singleton.cId+"_option1_"+buttonNum+"_level_int") >= itemNeedLv[buttonNum,modeItemNum]) {

				Singleton.totalScoreFloat -= itemPrice[buttonNum,modeItemNum];

				// Setting the flag to 1 marks the item as owned, which disables its button from
				// then on.
				PlayerPrefs.SetInt(Singleton.cId+"_option1_"+buttonNum+"_item"+modeItemNum+"_int",1);
				if (PlayerPrefs.GetInt(Singleton.cId+"_stage_int") < buttonNum) {
					PlayerPrefs.SetInt(Singleton.cId+"_stage_int",buttonNum);
				}

				reloadTextFunction ();
				commonWindow.gameObject.SetActive(false);
				// Closes the window and resets modeNum so that Update stops redrawing it.
				modeNum = 0;

				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
			}
		}
	}

	public void commonWindowBtnNoCallback(string eventText)
	{
		Debug.Log (eventText);
		// Resetting modeNum stops Update from redrawing the dismissed window.
		modeNum = 0;
	}

	public void commonWindowBtnOkCallback(string eventText)
	{
		Debug.Log (eventText);
		// Resets modeNum so that Update stops redrawing the window.
		modeNum = 0;
	}

}
