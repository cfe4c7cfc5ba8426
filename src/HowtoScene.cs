/*
 * Pages through a fixed set of instruction screens. Each button plays a click, steps the page
 * number with wrap-around, and redraws the localized text, page counter and picture from that
 * number.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class HowtoScene : MonoBehaviour
{
	public Image photoImage;
	public Sprite[] photoSprite;
	public Text infoLabel;
	public Text pageLabel;
	int nowPageInt = 1;
	int totalPageInt = 4;

	void Awake ()
	{

	}

	void Start ()
	{
		// Switches to the device language only when the localization manager supports it;
		// otherwise the current language stays.
		SmartCultureInfo systemLanguage = LanguageManager.Instance.GetSupportedSystemLanguage ();
		if (systemLanguage != null) {
			LanguageManager.Instance.ChangeLanguage (systemLanguage);
		}
		changePageFunction ();
	}

	void changePageFunction ()
	{
		infoLabel.text = LanguageManager.Instance.GetTextValue ("howto_info_" + nowPageInt);
		pageLabel.text = nowPageInt + "/" + totalPageInt;
		// Pages run from 1 to totalPageInt, so photoSprite needs at least that many entries.
		photoImage.sprite = photoSprite [nowPageInt - 1];
	}

	public void btnNextCallback ()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_common_click");
		nowPageInt++;
		// Wraps forward, e.g. page 4 of 4 goes to 1; the Prev button wraps 1 back to 4.
		if (nowPageInt > totalPageInt) {
			nowPageInt = 1;
		}
		changePageFunction ();
	}

	public void btnPrevCallback ()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se_common_click");
		nowPageInt--;
		if (nowPageInt < 1) {
			nowPageInt = totalPageInt;
		}
		changePageFunction ();
	}
}
