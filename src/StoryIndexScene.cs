/*
 * Shows the story progress screen for the character in Singleton.cId and lets the player start,
 * buy or reset a story, or open the side stories. Start reads PlayerPrefs keys prefixed with cId
 * to fill in the title, affection percentage, price, clear count and photo, and chooses which
 * buttons are visible. A purchase goes through commonWindow: btnStartCallback opens it with
 * modeNum 0, Update keeps its text current while showWindowBool is set, and
 * commonWindowBtnYesCallback pays and loads StoryScene. A reset uses modeNum 1 in the same Yes
 * callback, and the tutorial steps in howtoFunction chain through the OK callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using SmartLocalization;

public class StoryIndexScene : MonoBehaviour {

	public CommonWindowObject commonWindow;
	public CommonUIObject commonUI;

	public Image photoImage;

	public Text titleText;
	public Text priceText;
	public Text loveText;
	public Text clearText;

	public Text startButtonText;

	public Button startButton;
	public Button edButton;
	public Button resetButton;
	public Button substoryButton;

	/// <summary>
	/// Price per story index, with 23 entries for indices 0 to 22, where 0 means free. Start,
	/// refleshTextFunction and the Yes callback all multiply the entry by 10 once the character has
	/// a clear. For example, index 3 costs 1000, or 10000 after a clear.
	/// </summary>
	private ulong[] storyPrice = { 0, 100,500,1000,1500,3000,6000,12000,27500,55000,
		125000,250000,900000,1800000,70000000,140000000,2250000000,4500000000,20000000000,40000000000,80000000000, 0, 0 };

	/// <summary>
	/// Chooses what the shared window's Yes button does: 0 buys the current story and 1 resets this
	/// character's progress.
	/// </summary>
	private int modeNum;

	/// <summary>
	/// Current story index read from PlayerPrefs. 20 is the last story, 21 and 22 are ending
	/// states, and the index selects the entry in storyPrice.
	/// </summary>
	public int nowStoryInt;

	/// <summary>
	/// While true, Update redraws the purchase window every frame. The No and OK callbacks clear
	/// it.
	/// </summary>
	private bool showWindowBool;

	public Sprite[] photoImage1Array;
	public Sprite[] photoImage2Array;

	public GameObject howtoSetObject;
	public GameObject[] howtoObject;
	/// <summary>
	/// Tutorial page shown in the window. 1 makes the OK button advance to page 2.
	/// </summary>
	private int howtoModeInt;

	// Use this for initialization
	void Start () 
	{	
		// Switches to the device language when it is supported, otherwise keeps the current
		// language.
		var systemLanguage = SmartLocalization.LanguageManager.Instance.GetSupportedSystemLanguage();
		if(systemLanguage != null)
		{
			SmartLocalization.LanguageManager.Instance.ChangeLanguage(systemLanguage);
		}

		nowStoryInt = PlayerPrefs.GetInt(Singleton.cId + "_story_id");

		int loveInt = PlayerPrefs.GetInt(Singleton.cId + "_story_love");
		int loveMaxInt = 0;

		switch(Singleton.cId)
		{
		case 1:
			loveMaxInt = 51;
			break;

		case 2:
			loveMaxInt = 42;
			break;

		case 3:
			loveMaxInt = 48;
			break;

		case 4:
			loveMaxInt = 36;
			break;

		case 5:
			loveMaxInt = 45;
			break;

		case 100:
			loveMaxInt = 3;
			break;
		}

		// Example: character 1 with 40 affection gives 40 / 51 * 100 = 78.4, which is truncated to
		// 78. Values above the maximum are clamped to 100 below.
		int lovePercent = (int)((float)loveInt / (float)loveMaxInt * 100); //※0-100

		if(lovePercent > 100)
		{
			lovePercent = 100;
		}

		loveText.text = lovePercent + "%";

		startButton.transform.gameObject.SetActive(true);
		edButton.transform.gameObject.SetActive(false);
		resetButton.transform.gameObject.SetActive(false);

		// The arrays are indexed from 0 while character ids start at 1. After the first clear, the
		// second photo array replaces this one further down.
		photoImage.sprite = photoImage1Array[Singleton.cId - 1];

		if(nowStoryInt == 0)
		{
			titleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("story_index_op");
		}
		else if(nowStoryInt == 20)
		{
			titleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("story_index_laststory");
		}
		else if(nowStoryInt >= 21) //間の話が終わったとき
		{
			// At 75 percent or more the second ending is selected, and the choice is stored in
			// Singleton.storyEdInt.
			if(lovePercent >= 75)
			{
				Singleton.storyEdInt = 1;
				titleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("story_index_ed2");
			}
			else
			{
				Singleton.storyEdInt = 0;
				titleText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("story_index_ed1");
			}

			// At 22 the ending has been reached, so the start button is swapped for the ending and
			// reset buttons.
			if(nowStoryInt == 22)
			{
				startButton.transform.gameObject.SetActive(false);
				edButton.transform.gameObject.SetActive(true);
				resetButton.transform.gameObject.SetActive(true);

				// The review prompt appears at most once per character, because the flag is saved
				// right after the dialog is shown, whatever the answer.
				if(lovePercent >= 75 && PlayerPrefs.GetInt(Singleton.cId + "_clearReview") == 0) //レビュー促進
				{
					DialogManager.Instance.SetLabel(SmartLocalization.LanguageManager.Instance.GetTextValue("dialog_btn_yes"),  SmartLocalization.LanguageManager.Instance.GetTextValue("dialog_btn_no"), "OK");

					DialogManager.Instance.ShowSelectDialog(SmartLocalization.LanguageManager.Instance.GetTextValue("dialog_clear_title"),
						SmartLocalization.LanguageManager.Instance.GetTextValue("dialog_clear_info"), (result) =>
						{
							if(result.ToString() == "True") 
							{
								Application.OpenURL(Singleton.getAppStoreString());
							} 
							else if(result.ToString() == "False") 
							{
							}
						});

					PlayerPrefs.SetInt(Singleton.cId + "_clearReview", 1);
					PlayerPrefs.Save();
				}
			}
		}
		else
		{
			titleText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("story_index_title"), nowStoryInt);
		}

		if(PlayerPrefs.GetInt(Singleton.cId + "_eventFlg") == 1)
		{
			startButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("story_index_btn_start_2");
		}
		else
		{
			startButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("story_index_btn_start_1");
		}

		// Indices 22 and above show 0 directly instead of reading storyPrice.
		if(nowStoryInt < 22)
		{
			ulong priceUlong = storyPrice[nowStoryInt];

			if(PlayerPrefs.GetInt(Singleton.cId + "_story_clear") > 0)
			{
				priceUlong = priceUlong * 10;
			}

			priceText.text = string.Format("{0:#,0}", priceUlong);
		}
		else
		{
			priceText.text = "0";
		}

		// A free or already bought story shows a dash. "{0:#,0}" formats 0 as "0", so the string
		// test catches free entries such as indices 0 and 21.
		if(priceText.text == "0" || PlayerPrefs.GetInt(Singleton.cId + "_story_id_" + nowStoryInt) == 1)
		{
			priceText.text = "-";
		}

		clearText.text = PlayerPrefs.GetInt(Singleton.cId + "_story_clear") + SmartLocalization.LanguageManager.Instance.GetTextValue("story_index_clear_number");

		if(PlayerPrefs.GetInt(Singleton.cId + "_story_clear") > 0)
		{
			photoImage.sprite = photoImage2Array[Singleton.cId - 1];
		}

		int howtoInt = PlayerPrefs.GetInt (Singleton.cId + "_howto_int");

		// Tutorial step 2 locks the side story button, shows the tutorial window and moves the
		// pointer object 8 units up and down in a loop. Every other step hides the pointer.
		if(howtoInt == 2)
		{
			substoryButton.enabled = false;

			howtoFunction(1);

			iTween.MoveTo(howtoSetObject, iTween.Hash("y", 8f, "time", 0.3f, "easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.pingPong, "islocal", true));
		}
		else
		{
			howtoSetObject.SetActive(false);
		}

		// The shared window sends its Yes, No and OK presses here, and they are resolved through
		// modeNum and howtoModeInt.
		commonWindow.btnYesEvent += commonWindowBtnYesCallback;
		commonWindow.btnNoEvent += commonWindowBtnNoCallback;
		commonWindow.btnOkEvent += commonWindowBtnOkCallback;
	}

	/// <summary>
	/// Opens window type 3 with tutorial text. Mode 1 only shows page 3. Mode 2 plays a sound, adds
	/// 1000 to both score totals, shows page 4 and saves step 3 so that step 2 is not started again
	/// on reload.
	/// </summary>
	private void howtoFunction (int mode) 
	{
		howtoModeInt = mode;

		commonWindow.initWindowFunction(3);

		if(howtoModeInt == 1)
		{
			commonWindow.howtoInfoText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("index_howto_3");
			commonWindow.howtoPhotoImage.sprite = commonWindow.thumbnailHowtoSprite[3];
		}
		else if(howtoModeInt == 2)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");

			Singleton.totalScoreFloat = Singleton.totalScoreFloat + 1000;
			Singleton.allScoreFloat = Singleton.allScoreFloat + 1000;

			commonWindow.howtoInfoText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("index_howto_4");
			commonWindow.howtoPhotoImage.sprite = commonWindow.thumbnailHowtoSprite[4];

			PlayerPrefs.SetInt (Singleton.cId + "_howto_int" , 3);
			PlayerPrefs.Save(); 
		}

		// Dims and disables footer buttons 0 to 4, then restores button 3 so it is the only footer
		// button left active.
		for(int i = 0; i <= 4; i++)
		{	
			commonUI.btnFooterObjectArray[i].GetComponent<Image>().color = new Color(1,1,1,0.5f);
			commonUI.btnFooterObjectArray[i].GetComponent<Button>().enabled = false;			
		}

		//遊びに行くボタン
		commonUI.btnFooterObjectArray[3].GetComponent<Image>().color = new Color(1,1,1,1);
		commonUI.btnFooterObjectArray[3].GetComponent<Button>().enabled = true;

	}

	// Update is called once per frame
	void Update () 
	{
		// Keeps the Yes button's enabled state and error text in step with the score while the
		// purchase window is open.
		if(showWindowBool)
		{
			refleshTextFunction();
		}
	}

	/// <summary>
	/// Free or already bought stories start at once; otherwise the purchase window opens in buy
	/// mode. Story 22 is played with storyModeInt 1 and every other index with 0.
	/// </summary>
	public void btnStartCallback()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");

		if(storyPrice[nowStoryInt] == 0 || PlayerPrefs.GetInt(Singleton.cId + "_story_id_" + nowStoryInt) == 1)
		{
			Singleton.storyCharacterInt = Singleton.cId;
			Singleton.storyIdInt = nowStoryInt;

			if(nowStoryInt == 22)
			{
				Singleton.storyModeInt = 1;
			}
			else
			{
				Singleton.storyModeInt = 0;
			}

			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StoryScene", 0.2f);
		}
		else
		{
			modeNum = 0;

			showWindowBool = true;

			commonWindow.initWindowFunction(1);

			refleshTextFunction();
		}
	}

	/// <summary>
	/// Rebuilds the purchase window from the current index and score. Yes is enabled only when
	/// totalScoreFloat covers the price; otherwise the error text is shown. The second and third
	/// cost rows and the level object are hidden because only one cost row is used.
	/// </summary>
	private void refleshTextFunction()
	{
		//入力データ取得
		ulong priceUlong = storyPrice[nowStoryInt];

		if(PlayerPrefs.GetInt(Singleton.cId + "_story_clear") > 0)
		{
			priceUlong = priceUlong * 10;
		}

		string titleString = SmartLocalization.LanguageManager.Instance.GetTextValue("popup_title_story");

		string nameString = "";

		// Story 20 uses the last-story text; other indices are inserted into the numbered title
		// format.
		if(nowStoryInt != 20)
		{
			nameString = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("story_index_title"), nowStoryInt);
		}
		else
		{
			nameString = SmartLocalization.LanguageManager.Instance.GetTextValue("story_index_laststory");
		}

		string conditionText = "";

		//入力データチェック
		if(Singleton.totalScoreFloat >= priceUlong)
		{
			commonWindow.btnYes.GetComponent<Button>().interactable = true;
		}
		else
		{
			commonWindow.btnYes.GetComponent<Button>().interactable = false;
			conditionText = SmartLocalization.LanguageManager.Instance.GetTextValue("popup_error_heart");
		}


		commonWindow.titleText.text = titleString;
		commonWindow.nameText.text = nameString;

		commonWindow.infoBuyText.text = conditionText;

		commonWindow.sub1Text.text = String.Format("{0:#,0}", priceUlong);
		commonWindow.icon1Image.sprite = commonWindow.iconSprite[0];

		commonWindow.sub2Text.transform.gameObject.SetActive(false);
		commonWindow.icon2Image.transform.gameObject.SetActive(false);

		commonWindow.sub3Text.transform.gameObject.SetActive(false);
		commonWindow.icon3Image.transform.gameObject.SetActive(false);

		commonWindow.photoImage.sprite = commonWindow.thumbnailCharacterSprite[Singleton.cId - 1];

		commonWindow.levelObject.SetActive(false);
	}

	/// <summary>
	/// Opens window type 2 with a confirmation text and switches Yes to reset mode.
	/// </summary>
	public void btnResetCallback()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");

		modeNum = 1;

		commonWindow.initWindowFunction(2);

		commonWindow.infoText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("story_popup_reset");
	}

	public void btnSubstoryCallback()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");

		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StorySubIndexScene", 0.2f);
	}

	public void commonWindowBtnYesCallback(String eventText)
	{		
		Debug.Log(eventText);

		// Yes is disabled first so a repeated press cannot pay twice. In buy mode the price is
		// checked again, and if it is no longer covered the window is refreshed, which re-enables
		// Yes only when the price can be paid.
		commonWindow.btnYes.GetComponent<Button>().interactable = false;

		if(modeNum == 0)
		{
			//入力データ取得
			ulong priceUlong = storyPrice[nowStoryInt];

			if(PlayerPrefs.GetInt(Singleton.cId + "_story_clear") > 0)
			{
				priceUlong = priceUlong * 10;
			}

			//入力データチェック
			if(Singleton.totalScoreFloat >= priceUlong)
			{
				commonWindow.transform.gameObject.SetActive(false);

				//ハートを支払う
				Singleton.totalScoreFloat = Singleton.totalScoreFloat - priceUlong;

				// The bought flag is saved before leaving, so btnStartCallback and Start treat
				// this index as free from then on.
				PlayerPrefs.SetInt(Singleton.cId + "_story_id_" + nowStoryInt, 1);
				PlayerPrefs.Save ();

				Singleton.storyCharacterInt = Singleton.cId;
				Singleton.storyIdInt = nowStoryInt;

				if(nowStoryInt == 22)
				{
					Singleton.storyModeInt = 1;
				}
				else
				{
					Singleton.storyModeInt = 0;
				}

				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StoryScene", 0.2f);
			}
			else
			{
				refleshTextFunction();
			}

		}
		else if(modeNum == 1)
		{
			// Clears affection, story position, the event flag and the 23 per-story bought flags,
			// leaving the clear count and review flag as they are. The scene is then reloaded so
			// Start reads the new values.
			PlayerPrefs.SetInt(Singleton.cId + "_story_love", 0);
			PlayerPrefs.SetInt(Singleton.cId + "_story_id", 0);
			PlayerPrefs.SetInt(Singleton.cId + "_eventFlg", 0);

			for(int i = 0; i < 23; i++)
			{
				PlayerPrefs.SetInt(Singleton.cId + "_story_id_" + i, 0);
			}

			PlayerPrefs.Save ();
			
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StoryIndexScene", 0.2f);
		}
	}

	public void commonWindowBtnNoCallback(String eventText)
	{		
		Debug.Log(eventText);
		showWindowBool = false;
    }

	public void commonWindowBtnOkCallback(String eventText)
	{
		Debug.Log(eventText);		
		showWindowBool = false;

		// Only the first tutorial page chains to the second one, after a 0.1 second delay run as a
		// coroutine started by name.
		if(howtoModeInt == 1)
		{
			StartCoroutine("btnHowtoCallback");
		}
	}

	private IEnumerator btnHowtoCallback ()
	{
		yield return new WaitForSeconds(0.1f);

		howtoFunction(2);
	}
}
