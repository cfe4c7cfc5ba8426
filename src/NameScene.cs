/*
 * Lets the player enter or edit a name, stored in PlayerPrefs under keys prefixed with
 * Singleton.cId. Start applies a supported system language, shifts both windows when no name has
 * been confirmed yet, prefills the field and subscribes to the common window's buttons. A
 * non-empty confirmation sets the flag, saves and fades to IndexScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SmartLocalization;

public class NameScene : MonoBehaviour {
	public InputField[] nameUiInput;
	public CommonWindowObject commonWindowObject;
	public GameObject nameObject;

	// Use this for initialization
	void Start () {
		SmartCultureInfo systemLanguage = LanguageManager.Instance.GetSupportedSystemLanguage();
		if(systemLanguage != null) {
			LanguageManager.Instance.ChangeLanguage(systemLanguage);
		}

		// The flag becomes 1 only in btnOkCallback, so until a name is confirmed both windows sit
		// 30 units lower.
		if(PlayerPrefs.GetInt(Singleton.cId + "_opFlg") != 1){
			commonWindowObject.transform.localPosition = new Vector3(0.0f, -30.0f, 0.0f);
			nameObject.transform.localPosition = new Vector3(0.0f, -30.0f, 0.0f);
		}

		setNameFunction();

		commonWindowObject.btnYesEvent += commonWindowBtnYesCallback;
		commonWindowObject.btnNoEvent += commonWindowBtnNoCallback;
		commonWindowObject.btnOkEvent += commonWindowBtnOkCallback;
	}

	// Update is called once per frame
	void Update () {
	}

	public void btnAutoCallback(){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_common_click");
		// Setting both the field and its text component shows the localized default at once.
		nameUiInput[0].text = LanguageManager.Instance.GetTextValue("name_text");
		nameUiInput[0].textComponent.text = LanguageManager.Instance.GetTextValue("name_text");
	}

	public void btnOkCallback(){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_common_click");
		// Empty input opens the common window in mode 0 with a localized error instead of saving.
		if(nameUiInput[0].text == string.Empty){
			commonWindowObject.initWindowFunction(0);
			commonWindowObject.infoText.text = LanguageManager.Instance.GetTextValue("error_name");
		}else{
			Singleton.countStopBool = false;
	  		PlayerPrefs.SetInt(Singleton.cId + "_opFlg", 1);
			PlayerPrefs.SetString (Singleton.cId + "_playerName", nameUiInput[0].text);
			// Writes the flag and name out before the scene change.
			PlayerPrefs.Save ();
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("IndexScene", 0.3f);
		}
	}

	void setNameFunction(){
		nameUiInput[0].text = PlayerPrefs.GetString(Singleton.cId + "_playerName");
		nameUiInput[0].textComponent.text = PlayerPrefs.GetString(Singleton.cId + "_playerName");
	}

	/// <summary>
	/// All three window handlers only log the event text.
	/// </summary>
	public void commonWindowBtnYesCallback(string eventText){
		Debug.Log (eventText);
	}

	public void commonWindowBtnNoCallback(string eventText){
		Debug.Log (eventText);
	}

	public void commonWindowBtnOkCallback(string eventText){
		Debug.Log (eventText);
	}
}
