/*
 * Builds a scrolling list of costume rows for the current character and marks each one as owned,
 * equipped, buyable next or hidden. It also switches the character between two face modes. Start
 * creates one row per entry of the character's costume sheet, wires the row buttons and the shared
 * window's yes, no and ok events, and shows the owned percentage. Opening a purchase sets
 * selectingButtonObject, and while it is set Update redraws the window every frame so
 * affordability follows the live totals. Buying saves ownership and selection to PlayerPrefs and
 * rebuilds the rows. Picking an owned costume saves it and loads ProfileScene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Option2Scene : MonoBehaviour
{

	public CommonUIObject uiSet;
	public CommonWindowObject commonWindow;
	public GameObject scrollPanel;
	/// <summary>
	/// Row the open purchase window refers to, and its name is the costume index. It is set by
	/// btnAddCallback and cleared by a successful purchase or by the no and ok callbacks.
	/// </summary>
	private GameObject selectingButtonObject;
	private int modeItemNum;
	private List<LWFObject> faceArray = new List<LWFObject>();
	/// <summary>
	/// Rows in costume-list order, so btnArray[i] matches costumeList[i]; reloadTextFunction
	/// depends on this.
	/// </summary>
	private List<GameObject> btnArray = new List<GameObject> ();
	public Image faceNormalImage;
	public Image faceImage;
	public Sprite[] faceNormalSprite;
	public Sprite[] faceSprite;
	/// <summary>
	/// For mode 1, index 0 is made interactable and index 1 is not; any other mode reverses this,
	/// so the button for the current mode is the disabled one.
	/// </summary>
	public Button[] faceButton;
	private List<costume_class.Param> costumeList;
	/// <summary>
	/// Indexed by row index, so it needs at least as many entries as the costume sheet has rows.
	/// </summary>
	public Texture[] kenTexture;

	void Start ()
	{
		SmartCultureInfo systemLanguage = LanguageManager.Instance.GetSupportedSystemLanguage(); 
		
		if (systemLanguage != null ) { 
			LanguageManager.Instance.ChangeLanguage(systemLanguage); 
		} 

		// Picks the sheet named "costume_" plus the character id; if none matches, Find returns
		// null and reading .list throws.
		costumeList = Resources.Load<costume_class> ("ExcelData/costume").sheets.Find (
			sheet => sheet.name.Equals ("costume_" + Singleton.cId)).list;

		// SelectFirstFlg records that the first unowned row has been reached; percentCnt counts
		// owned rows.
		int SelectFirstFlg = 0;
		int percentCnt = 0;
		// Rows are 76 units tall, so the content height is 76 times the count; for example, 5
		// costumes give 380.
		scrollPanel.GetComponent<RectTransform> ().sizeDelta = new Vector2 (400, 76 * costumeList.Count);
		for (int i = 0; i < costumeList.Count; i++) {
			GameObject tmpButtonObj = Instantiate (Resources.Load ("Prefabs/option2Panel")) as GameObject;
			// The row name is its index, and the callbacks turn it back into an index with
			// int.Parse.
			tmpButtonObj.name = "" + i;
			tmpButtonObj.transform.parent = scrollPanel.transform;
			tmpButtonObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			tmpButtonObj.transform.localPosition = new Vector3 (0, (i * -76) , 0.0f);
			// Odd rows get a light grey background and a white photo backdrop, which gives
			// alternating stripes.
			if (i % 2 == 1) {
				tmpButtonObj.transform.GetComponent<Image> ().color = new Color (240.0f / 255.0f, 240.0f / 255.0f, 240.0f / 255.0f, (255.0f / 255.0f));
				tmpButtonObj.transform.FindChild("photoBgImage").gameObject.GetComponent<Image> ().color = new Color (255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, (255.0f / 255.0f));
			}
			btnArray.Add (tmpButtonObj);
			Button addButton = tmpButtonObj.transform.FindChild("addButton").gameObject.GetComponent<Button>();
			// addButton is declared inside the loop, so each closure captures its own row's
			// button; the callback then reaches the row through the button's parent.
			addButton.onClick.AddListener(delegate { btnAddCallback(addButton.transform.gameObject); });

			Button selectButton = tmpButtonObj.transform.FindChild("selectButton").gameObject.GetComponent<Button>();
			selectButton.onClick.AddListener(delegate { btnSelectCallback(selectButton.transform.gameObject); });

			GameObject kenImageObj = tmpButtonObj.transform.FindChild("photoBgImage").FindChild ("ken").gameObject;
			kenImageObj.GetComponent<Renderer> ().material.mainTexture = kenTexture[i];

			// The equipped row hides its select button and keeps selectImage; the other rows hide
			// the image. The PlayerPrefs default is 0, so with nothing saved row 0 counts as
			// equipped.
			if (i != PlayerPrefs.GetInt (Singleton.cId + "_character_costume_int")) {
				tmpButtonObj.transform.FindChild ("selectImage").gameObject.SetActive (false);
			} else {
				tmpButtonObj.transform.FindChild ("selectButton").gameObject.SetActive (false);
			}
			if (Singleton.getLanguageFunction () == "ja") {
				tmpButtonObj.transform.FindChild ("titleText").gameObject.GetComponent<Text> ().text = costumeList[i].name_ja;
			} else {
				tmpButtonObj.transform.FindChild ("titleText").gameObject.GetComponent<Text> ().text = costumeList[i].name_en;
			}
			// Row 0 counts as owned whatever its stored flag is.
			if (PlayerPrefs.GetInt (Singleton.cId + "_costume_" +  costumeList[i].id) == 1 || i == 0) {
				tmpButtonObj.transform.FindChild ("photoImage").gameObject.SetActive (false);
				tmpButtonObj.transform.FindChild ("addButton").gameObject.SetActive (false);
				percentCnt++;
			} else {
				kenImageObj.transform.gameObject.SetActive (false);
				// Only the first unowned row keeps its buy button, and later unowned rows show
				// "???" with no buttons, so costumes unlock in list order. For example, with rows
				// 0 and 1 owned, row 2 is buyable and row 3 is hidden.
				if (SelectFirstFlg == 0) {
					tmpButtonObj.transform.FindChild ("selectButton").gameObject.SetActive (false);
					SelectFirstFlg++;
				} else {
					tmpButtonObj.transform.FindChild ("titleText").gameObject.GetComponent<Text> ().text = "???";
					tmpButtonObj.transform.FindChild ("addButton").gameObject.SetActive (false);
					tmpButtonObj.transform.FindChild ("selectButton").gameObject.SetActive (false);
				}
			}
		}

		// The percentage is truncated to an integer, so 2 owned out of 3 shows "66%".
		uiSet.percentLabel.text = ((int)(((float)percentCnt / (float)costumeList.Count)*100.0f)) + "%";

		commonWindow.btnYesEvent += commonWindowBtnYesCallback;
		commonWindow.btnNoEvent += commonWindowBtnNoCallback;
		commonWindow.btnOkEvent += commonWindowBtnOkCallback;

		// The special face sprite is set only after the story is cleared, while the normal face is
		// always set.
		if (PlayerPrefs.GetInt (Singleton.cId + "_story_clear") > 0) {
			faceImage.sprite = faceSprite [Singleton.cId - 1];
		}
		faceNormalImage.sprite = faceNormalSprite[Singleton.cId - 1];

		// Restores the saved face mode, which is 0 when nothing is stored.
		changeTabFunction (PlayerPrefs.GetInt (Singleton.cId + "_character_face_int"));
	}

	void Update(){

		// Redrawing every frame keeps the cost colours, messages and yes button in step with
		// totals that may change while the window is open.
		if(selectingButtonObject){
			refleshTextFunction();
		}
	}

	public void btnTabCallback (GameObject go)
	{
		AudioManager.Instance.PlaySE ("se_common_click");
		// The tab button's name is the mode number.
		int nextMode = int.Parse (go.name);
		// Mode 1 is refused with an info window until the story is cleared, and in that case
		// nothing is saved.
		if (nextMode == 1 && PlayerPrefs.GetInt (Singleton.cId + "_story_clear") == 0) {
			commonWindow.initWindowFunction (0);
			commonWindow.infoText.text = LanguageManager.Instance.GetTextValue ("option2_face_error");
		} else {
			PlayerPrefs.SetInt (Singleton.cId + "_character_face_int", nextMode);
			PlayerPrefs.Save ();

			changeTabFunction (nextMode);
		}
	}

	private void changeTabFunction(int mode){

		if (mode == 1) {
			faceButton[0].interactable = true;
			faceButton[1].interactable = false;
		} else {
			faceButton[0].interactable = false;
			faceButton[1].interactable = true;
		}

		for (int i = 0; i < faceArray.Count; i++) {
			// Clip names use mode + 1, so mode 0 selects "<cId>_1" and mode 1 selects "<cId>_2".
			faceArray [i].GotoAndStopMovie ("face", Singleton.cId + "_" + (mode + 1), false);
			faceArray [i].GotoAndStopMovie ("face_" + Singleton.cId + "_" + (mode + 1), "wait_1_loop", false);
		}
	}
		
	private void refleshTextFunction(){
		int nowButtonNum = int.Parse (selectingButtonObject.name);

		string title = LanguageManager.Instance.GetTextValue ("popup_title_costume");
		string infoBuyText = "";
		string itemName;
		int cost_tap;
		double cost_score;

		if (Singleton.getLanguageFunction () == "ja") {
			itemName = costumeList [nowButtonNum].name_ja;
			selectingButtonObject.transform.FindChild ("titleText").gameObject.GetComponent<Text> ().text = itemName;
		} else {
			itemName = costumeList [nowButtonNum].name_en;
			selectingButtonObject.transform.FindChild ("titleText").gameObject.GetComponent<Text> ().text = itemName;
		}

		cost_tap = costumeList [nowButtonNum].tap;
		cost_score = costumeList [nowButtonNum].heart;

		// A purchase needs both totals to cover both costs, and the yes button's interactable
		// state follows this test.
		if (cost_tap <= Singleton.totalTapFloat && cost_score <= Singleton.totalScoreFloat) {
			commonWindow.btnYes.GetComponent<Button> ().interactable = true;
			infoBuyText = string.Format (LanguageManager.Instance.GetTextValue ("option2_costume_info"), Singleton.toKansuji((ulong)costumeList [nowButtonNum].tap_add));
			commonWindow.infoBuyText.color = new Color (77.0f / 255.0f, 77.0f / 255.0f, 77.0f / 255.0f, 255.0f / 255.0f);
		} else {
			commonWindow.infoBuyText.color = new Color (255.0f / 255.0f, 0.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f);
			commonWindow.btnYes.GetComponent<Button> ().interactable = false;
			// When both totals fall short, both messages are joined on two lines; otherwise only
			// the failing check assigns its message.
			if (Singleton.totalScoreFloat < cost_score && Singleton.totalTapFloat < cost_tap) {
				infoBuyText = LanguageManager.Instance.GetTextValue ("popup_error_tap") + "\n" + LanguageManager.Instance.GetTextValue ("popup_error_heart");
			} else {
				if (Singleton.totalScoreFloat < cost_score) {
					infoBuyText = LanguageManager.Instance.GetTextValue ("popup_error_heart");
				}
				if (Singleton.totalTapFloat < cost_tap) {
					infoBuyText = LanguageManager.Instance.GetTextValue ("popup_error_tap");
				}
			}
		}
		commonWindow.titleText.text = title;
		commonWindow.nameText.text = itemName;
		commonWindow.infoBuyText.text = infoBuyText;
		// "{0:#,0}" adds group separators, so 12000 becomes "12,000".
		commonWindow.sub1Text.text = string.Format("{0:#,0}", cost_tap);
		commonWindow.icon1Image.sprite = commonWindow.iconSprite[3];
		commonWindow.sub2Text.text = string.Format("{0:#,0}", cost_score);
		commonWindow.icon2Image.sprite = commonWindow.iconSprite[0];
		commonWindow.sub3Text.transform.gameObject.SetActive(false);
		commonWindow.icon3Image.transform.gameObject.SetActive(false);
		commonWindow.photoImage.sprite = commonWindow.thumbnailDefaultSprite;
		commonWindow.levelObject.SetActive (false);
	}

	public void reloadTextFunction(){
		int nowButtonNum = int.Parse (selectingButtonObject.name);

		selectingButtonObject.transform.FindChild ("titleText").gameObject.GetComponent<Text>().text = LanguageManager.Instance.GetTextValue ("option2_title_" + nowButtonNum);

		int SelectFirstFlg = 0;
		int percentCnt = 0;
		// Recomputes every row from PlayerPrefs with the same rules as Start. It also switches
		// elements back on explicitly, because an earlier pass may have hidden them.
		for (int i = 0; i < costumeList.Count; i++) {
			GameObject tmpButtonObj = btnArray [i];
			if (i != PlayerPrefs.GetInt (Singleton.cId + "_character_costume_int")) {
				tmpButtonObj.transform.FindChild ("selectImage").gameObject.SetActive (false);
				tmpButtonObj.transform.FindChild ("selectButton").gameObject.SetActive (true);
			} else {
				tmpButtonObj.transform.FindChild ("selectImage").gameObject.SetActive (true);
				tmpButtonObj.transform.FindChild ("selectButton").gameObject.SetActive (false);
			}
			if (Singleton.getLanguageFunction () == "ja") {
				tmpButtonObj.transform.FindChild ("titleText").gameObject.GetComponent<Text> ().text = costumeList [i].name_ja;
			} else {
				tmpButtonObj.transform.FindChild ("titleText").gameObject.GetComponent<Text> ().text = costumeList [i].name_en;
			}
			GameObject kenImageObj = tmpButtonObj.transform.FindChild ("photoBgImage").FindChild ("ken").gameObject;
			if (PlayerPrefs.GetInt (Singleton.cId + "_costume_" +  costumeList[i].id) == 1 || i == 0) {
				tmpButtonObj.transform.FindChild ("photoImage").gameObject.SetActive (false);
				tmpButtonObj.transform.FindChild ("addButton").gameObject.SetActive (false);
				kenImageObj.transform.gameObject.SetActive (true);
				percentCnt++;
			} else {
				kenImageObj.transform.gameObject.SetActive (false);
				tmpButtonObj.transform.FindChild ("photoImage").gameObject.SetActive (true);
				if (SelectFirstFlg == 0) {
					tmpButtonObj.transform.FindChild ("selectButton").gameObject.SetActive (false);
					tmpButtonObj.transform.FindChild ("addButton").gameObject.SetActive (true);
					SelectFirstFlg++;
				} else {
					tmpButtonObj.transform.FindChild ("titleText").gameObject.GetComponent<Text> ().text = "???";
					tmpButtonObj.transform.FindChild ("addButton").gameObject.SetActive (false);
					tmpButtonObj.transform.FindChild ("selectButton").gameObject.SetActive (false);
				}
			}
		}
		uiSet.percentLabel.text = ((int)(((float)percentCnt / (float)costumeList.Count)*100.0f)) + "%";
	}

	public void btnAddCallback(GameObject go){
		AudioManager.Instance.PlaySE ("se_common_click");
		commonWindow.initWindowFunction (1);

		// The clicked button's parent is the row, and the row's name gives the index that
		// refleshTextFunction reads.
		selectingButtonObject = go.transform.parent.transform.gameObject;

		refleshTextFunction ();
	}

	public void btnSelectCallback(GameObject go){
		AudioManager.Instance.PlaySE ("se_common_click");
		// Uses the same ownership test as Start: a stored flag of 1, or row 0.
		if (PlayerPrefs.GetInt (Singleton.cId + "_costume_" +  costumeList[int.Parse(go.transform.parent.name)].id) == 1 || int.Parse(go.transform.parent.name) == 0) {
			PlayerPrefs.SetInt (Singleton.cId + "_character_costume_int", int.Parse (go.transform.parent.name));
			PlayerPrefs.Save ();
			// Saving before the scene load means ProfileScene can read the new costume index.
			FadeManager.Instance.LoadLevel ("ProfileScene", 0.2f);

		} else {
			commonWindow.initWindowFunction (0);
			commonWindow.infoText.text = LanguageManager.Instance.GetTextValue ("option2_costume_error");
		}
	}

	public void commonWindowBtnYesCallback(string eventText){

		Debug.Log (eventText);

		int nowButtonNum = int.Parse (selectingButtonObject.name);
		int cost_tap = costumeList [nowButtonNum].tap;
		double cost_score = costumeList [nowButtonNum].heart;

		// The costs are checked again at confirm time because the totals may have changed since
		// the window opened; if the costume is no longer affordable, the window is redrawn
		// instead.
		if (cost_tap <= Singleton.totalTapFloat && cost_score <= Singleton.totalScoreFloat) {
			commonWindow.gameObject.SetActive (false);
			// Deducts the heart cost from the score total.
			Singleton.totalScoreFloat -= (ulong)cost_score;
			// Marks the costume as owned, equips it and records it as last bought, then saves
			// before the rows are rebuilt.
			PlayerPrefs.SetInt (Singleton.cId + "_costume_" +  costumeList[nowButtonNum].id, 1);
			PlayerPrefs.SetInt (Singleton.cId + "_character_costume_int", nowButtonNum);
			PlayerPrefs.SetInt (Singleton.cId + "_costume_bought", nowButtonNum);
			PlayerPrefs.Save ();
			// reloadTextFunction reads selectingButtonObject, so it must run before that field is
			// cleared below.
			reloadTextFunction ();
			Singleton.setSecScoreFloatFunction ();
			// Clearing the selection stops Update from redrawing the now-hidden window.
			selectingButtonObject = null;
			AudioManager.Instance.PlaySE ("se_index_levelup");
		} else {
			refleshTextFunction ();
		}
	}

	public void commonWindowBtnNoCallback(string eventText){
		Debug.Log (eventText);
		// Cancelling clears the selection so Update stops redrawing the purchase window.
		selectingButtonObject = null;
	}

	public void commonWindowBtnOkCallback(string eventText){
		Debug.Log (eventText);
		// Closing the info window also clears any selection left from an earlier purchase window.
		selectingButtonObject = null;
	}

}
