/*
 * A reusable pop-up dialog that hides itself on Start and reopens with a scale-in animation
 * whenever initWindowFunction is called, which picks the visible content panel and button set by
 * mode. Each button callback plays a click sound and raises its event. The No and Ok callbacks
 * then hide the dialog, while Yes leaves it open. Each event must have a subscriber before its
 * button is pressed, since invoking an event with no subscribers throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonWindowObject : MonoBehaviour 
{
	//Ok/Yesボタン
	public GameObject btnYes;

	//Noボタン
	public GameObject btnNo;
	
	//Okボタン
	public GameObject btnOk;

	//WinodwObj
	public GameObject windowSetObject;
	
	//文字パネル
	public GameObject textPanel;
	//文字テキストハンドル
	public Text infoText;
	
	//使い方パネル
	public GameObject howtoPanel;
	//使い方写真テキストハンドル
	public Image howtoPhotoImage;
	//使い方文字テキストハンドル
	public Text howtoInfoText;
	
	//購入パネル
	public GameObject buyPanel;
	//写真ハンドル
	public Image photoImage;
	//タイトルテキストハンドル
	public Text titleText;
	//名前テキストハンドル
	public Text nameText;
	//説明テキストハンドル
	public Text infoBuyText;
	
	//アイコン1～3ハンドル
	public Image icon1Image;
	public Image icon2Image;
	public Image icon3Image;
	
	//アイコン下テキスト1～3ハンドル
	public Text sub1Text;
	public Text sub2Text;
	public Text sub3Text;
	
	//アイコン1～3の画像配列
	public Sprite[] iconSprite;
	
	//プレイヤーレベルオブジェクト
	public GameObject levelObject;
	//プレイヤーレベルテキストハンドル
	public Text levelText;
	//プレイヤーレベル画像
	public Image levelImage;
	//レベル画像
	public Sprite[] levelSprite;

	//購入時のパーティクル
	public ParticleSystem particleBuy;

	//サムネイル画像
	//Default
	public Sprite thumbnailDefaultSprite;
	//Cure
	public Sprite thumbnailCureSprite;
	//Stage
	public Sprite[] thumbnailStageSprite;
	//Medal
	public Sprite[] thumbnailMedalSprite;
	//Character
	public Sprite[] thumbnailCharacterSprite;
	//Howto
	public Sprite[] thumbnailHowtoSprite;
	

	/// <summary>
	/// The delegate takes one string. The callbacks always pass a fixed label, so handlers cannot
	/// tell which dialog raised them.
	/// </summary>
	public event Window_Handler btnYesEvent;
	public event Window_Handler btnNoEvent;
	public event Window_Handler btnOkEvent;



	void Start()
	{
		// Keeps the dialog invisible until initWindowFunction opens it. If that call comes before
		// this object's first Start, Start hides it again.
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	//ウィンドウのタイプ別表示
	public void initWindowFunction(int mode=0)
	{
		gameObject.SetActive(true);

		// Resetting scale to zero makes the tween grow from nothing on every open, even when a
		// previous open left it at full size.
		windowSetObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

		// Over 0.3 s, easeOutBack overshoots slightly past scale 1 and settles back. islocal makes
		// it act on localScale.
		iTween.ScaleTo(windowSetObject, iTween.Hash(
			"x",			1.0f, 
			"y", 			1.0f, 
			"z", 			1.0f,
			"time", 		0.3f,
			
			//イージングをEaseOutBackに設定
			"easetype", 	iTween.EaseType.easeOutBack,
			"islocal", 		true
		));



		// Labels are reset to the common yes/no texts on every open because mode 4 replaces them.
		// Without this, its labels would carry over to later dialogs.
		btnYes.transform.FindChild("Text").GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("common_btn_yes");
		btnNo.transform.FindChild("Text").GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("common_btn_no");


		// Mode 0 shows text with Ok, 1 the buy panel with Yes/No, 2 text with Yes/No, 3 the how-to
		// panel with Ok, and 4 the how-to panel with Yes/No. Any other value leaves the previous
		// layout unchanged.
		if(mode==0)
		{
			textPanel.SetActive(true);
			buyPanel.SetActive(false);
			howtoPanel.SetActive(false);

			btnYes.SetActive(false);
			btnNo.SetActive(false);
			btnOk.SetActive(true);
		}
		else if(mode==1)
		{
			textPanel.SetActive(false);
			buyPanel.SetActive(true);
			howtoPanel.SetActive(false);

			btnYes.SetActive(true);
			btnNo.SetActive(true);
			btnOk.SetActive(false);
		}
		else if(mode==2)
		{
			textPanel.SetActive(true);
			buyPanel.SetActive(false);
			howtoPanel.SetActive(false);

			btnYes.SetActive(true);
			btnNo.SetActive(true);
			btnOk.SetActive(false);
		}
		else if(mode==3)
		{
			textPanel.SetActive(false);
			buyPanel.SetActive(false);
			howtoPanel.SetActive(true);

			btnYes.SetActive(false);
			btnNo.SetActive(false);
			btnOk.SetActive(true);
		}
		else if(mode==4)
		{
			textPanel.SetActive(false);
			buyPanel.SetActive(false);
			howtoPanel.SetActive(true);

			btnYes.SetActive(true);
			btnNo.SetActive(true);
			btnOk.SetActive(false);

			btnYes.transform.FindChild("Text").GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("sucess_btn_yes");
			btnNo.transform.FindChild("Text").GetComponent<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("sucess_btn_no");
		}


	}

	//------------
	//Yesボタン
	//------------
	public void btnYesCallback()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");
		// The dialog stays open, so the Yes handler decides whether to close it.
		btnYesEvent("YesTest");
		
	}
	
	//------------
	//Noボタン
	//------------
	public void btnNoCallback()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");
		btnNoEvent("NoTest");
		// Hiding comes after the event, so handlers run while the dialog is still active.
		gameObject.SetActive(false);
	}

	//------------
	//Okボタン
	//------------
	public void btnOkCallback()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");
		btnOkEvent("OkTest");
		gameObject.SetActive(false);
	}






}
