/*
 * Drives a profile screen. On start it loads localized texts and a costume sheet. Every second it
 * refreshes the status text, up to four archive entries read from PlayerPrefs, and ten cure item
 * buttons. Two purchase flows share the common window: modeNum 1 buys one more held item, up to
 * the stored limit, at curePrice; modeNum 2 raises that limit at cureHavePrice. While a mode is
 * set, Update rewrites the window each frame. The Yes callback spends Singleton.totalScoreFloat,
 * saves the new count and redraws the buttons.
 */
using UnityEngine;
using System;
using System.Collections;
using SocialConnector;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;

public class ProfileScene : MonoBehaviour
{
    public CommonWindowObject commonWindow;
    /// <summary>
    /// Which purchase popup is open: 0 for none, 1 for adding a held item, 2 for raising the limit.
    /// Update and the Yes callback both branch on it.
    /// </summary>
    private int modeNum;
    public LWFPlayer characterObject;
    public Text characterSecText;
    public Text characterTitleText;
    public Text characterInfoText;
    public Button[] cureItemButton;
    public Text statusNumberText;
    public GameObject[] tiredObject;
    /// <summary>
    /// Price of the next held item, indexed by the current held count stored under _cure_have_int;
    /// there are ten entries, one per slot.
    /// </summary>
    ulong[] curePrice = {100, 1000, 10000, 100000, 1000000, 10000000, 100000000, 1000000000, 10000000000, 100000000000 };
    /// <summary>
    /// Price of raising the limit, indexed by the current limit stored under _cure_limit_int; a
    /// limit of 10 or more ends these purchases.
    /// </summary>
    ulong[] cureHavePrice = { 0, 1000, 50000, 100000, 2000000, 4000000, 60000000, 80000000, 1200000000, 1600000000 };

    private List<costume_class.Param> costumeList;
    public Sprite[]
        tiredSprite,
        cureItemImage;
    /// <summary>
    /// Accumulates frame time so the status, archive slots and buttons are refreshed about once per
    /// second instead of every frame.
    /// </summary>
    private float oneSecFloat;
    public GameObject kenObject;
    public Texture[] kenTexture;
    private void Start()
    {
        var currentLanguage = LanguageManager.Instance.GetSupportedSystemLanguage();
        if (currentLanguage != null)
            LanguageManager.Instance.ChangeLanguage(currentLanguage);

        // The sheet named "costume_" plus Singleton.cId must exist, because the result of Find is
        // read through .list directly.
        var costumeData = Resources.Load<costume_class>("ExcelData/costume");
        costumeList = costumeData.sheets.Find((costume_class.Sheet sheet) => sheet.name.Equals("costume_" + Singleton.cId)).list;

        changeCharacterFunction();
        changeCureFunction();

        characterTitleText.text = LanguageManager.Instance.GetTextValue("profile_name_" + Singleton.cId);
        characterInfoText.text = LanguageManager.Instance.GetTextValue("profile_info_" + Singleton.cId);


        resetTiredFunction();

        // Every window button routes back into this scene through these events, so modeNum must be
        // set before the window is opened.
        commonWindow.btnYesEvent += commonWindowBtnYesCallback;
        commonWindow.btnNoEvent += commonWindowBtnNoCallback;
        commonWindow.btnOkEvent += commonWindowBtnOkCallback;

        statusNumberText.text = Singleton.getStatusString();
    }
    private void Update()
    {
        oneSecFloat += Time.deltaTime;
        if (oneSecFloat >= 1.0f)
        {
            // Reset to zero rather than reduced by one second, so time beyond the second is
            // dropped.
            oneSecFloat = 0.0f;
            statusNumberText.text = Singleton.getStatusString();
            resetTiredFunction();
            changeCureFunction();
        }
        // Runs every frame while a popup is open, so the Yes button turns on as soon as the score
        // reaches the price.
        if (modeNum==1)
            resetAddTextFunction();
        else if (modeNum == 2)
            resetHaveTextFunction();
    }
    /// <summary>
    /// Reads a comma-separated list from _delete_archive and fills four slots; entries past the
    /// fourth are ignored and unused slots are hidden. Each entry is dash-separated: field 0 is the
    /// kind, field 1 indexes tiredSprite, field 2 is a score used by kind 0, and field 3 is the
    /// leading text. For example "0-2-1500-Name" shows Name, a newline, "-" and the result of
    /// Singleton.toKansuji(1500), with tiredSprite[2].
    /// </summary>
    private void resetTiredFunction()
    {
        if (PlayerPrefs.GetString(Singleton.cId + "_delete_archive") != string.Empty)
        {
            // Splitting on the single character ','.
            string[] archiveArray = PlayerPrefs.GetString(Singleton.cId + "_delete_archive").Split(","[0]);
            for (int i = 0; i < 4; i++)
            {
                if (i < archiveArray.Length)
                {
                    tiredObject[i].SetActive(true);
                    string[] entryArray = archiveArray[i].Split("-"[0]);
                    // The icon is hidden first and shown again only for kind 1.
                    tiredObject[i].transform.FindChild("iconImage").gameObject.SetActive(false);
                    string entryString = string.Empty;
                    if (entryArray[0] == "1")
                    {
                        entryString = entryArray[3] + "\n" + LanguageManager.Instance.GetTextValue("profile_tired_auto");
                        tiredObject[i].transform.FindChild("iconImage").gameObject.SetActive(true);
                    }
                    else if (entryArray[0] == "2")
                    {
                        entryString = entryArray[3] + "\n" + LanguageManager.Instance.GetTextValue("profile_tired_massage");
                    }
                    else if (entryArray[0] == "0")
                    {
                        entryString = entryArray[3] + "\n-" + getTiredDeleteTextFunction(ulong.Parse(entryArray[2]));
                    }
                    else
                    {
                        // Any kind other than 0, 1 or 2, including an empty entry, hides the slot.
                        tiredObject[i].SetActive(false);
                    }
                    // An empty kind skips this block, so an entry with no dash-separated fields is
                    // never indexed at field 1. A non-empty unknown kind still gets an empty text
                    // and a sprite on its hidden slot.
                    if (entryArray[0] != string.Empty)
                    {
                        tiredObject[i].transform.FindChild("Text").gameObject.GetComponent<Text>().text = entryString;
                        tiredObject[i].transform.FindChild("Image").gameObject.GetComponent<Image>().sprite = tiredSprite[int.Parse(entryArray[1])];
                    }

                }
                else
                {
                    tiredObject[i].SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                tiredObject[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Used only for kind-0 archive entries, turning the stored score into display text through
    /// Singleton.toKansuji.
    /// </summary>
    private string getTiredDeleteTextFunction(ulong score)
    {
        return Singleton.toKansuji(score);
    }
    private void changeCharacterFunction(string mode = "")
    {
        // "{0:#,0}" rounds to a whole number with thousands separators, so 12345 shows as
        // "12,345/TAP".
        characterSecText.text = string.Format("{0:#,0}/TAP", Singleton.tapScoreFloat);
        // The stored costume number indexes kenTexture directly and is applied to kenObject's
        // material.
        kenObject.GetComponent<Renderer>().material.mainTexture = kenTexture[PlayerPrefs.GetInt(Singleton.cId + "_character_costume_int")];
    }
    /// <summary>
    /// Compares each button index i with the stored limit L and held count H. Index L gets image 0
    /// and is the only enabled button. Indexes above L get image 3. Indexes below L get image 2
    /// when H &gt;= i+1, otherwise image 1. For example, L=3 and H=1 gives button 0 image 2,
    /// buttons 1 and 2 image 1, button 3 image 0 and enabled, and buttons 4 to 9 image 3.
    /// </summary>
    private void changeCureFunction()
    {
        for (int i = 0; i < 10; i++)
        {
            // Every button is disabled first, so after the loop only the one at the limit index
            // can be pressed.
            cureItemButton[i].enabled = false;
            if (PlayerPrefs.GetInt(Singleton.cId + "_cure_limit_int") == i)
            {
                cureItemButton[i].GetComponent<Image>().sprite = cureItemImage[0];
                cureItemButton[i].enabled = true;
            }
            else if (PlayerPrefs.GetInt(Singleton.cId + "_cure_limit_int") < i)
                cureItemButton[i].GetComponent<Image>().sprite = cureItemImage[3];
            else if (PlayerPrefs.GetInt(Singleton.cId + "_cure_limit_int") > i)
            {
                if (PlayerPrefs.GetInt(Singleton.cId + "_cure_have_int") >= (i + 1)){
                    cureItemButton[i].GetComponent<Image>().sprite = cureItemImage[2];
                }
                else{
                    cureItemButton[i].GetComponent<Image>().sprite = cureItemImage[1];
                }
            }
        }
    }

    /// <summary>
    /// Fills the common window for buying one held item at price curePrice[H]; at H &gt;= 10 the
    /// price is 0 and the level row is hidden. Yes is enabled only when totalScoreFloat covers the
    /// price and H is below the limit L. At the limit, the limit message shows and the price is
    /// cleared. Example: H=2, L=3, score 5000 gives price 10,000, Yes disabled, and the heart error
    /// message.
    /// </summary>
    public void resetAddTextFunction()
    {
        int haveInt = PlayerPrefs.GetInt(Singleton.cId + "_cure_have_int");
        int limitInt = PlayerPrefs.GetInt(Singleton.cId + "_cure_limit_int");
        ulong priceUlong;

        if (haveInt >= curePrice.Length)
        {
            priceUlong = 0;
            commonWindow.levelObject.SetActive(false);
        }
        else
        {
            priceUlong = curePrice[haveInt];
            commonWindow.levelObject.SetActive(true);
        }

        string titleStr = LanguageManager.Instance.GetTextValue("popup_title_add_massage");
        string nameStr = LanguageManager.Instance.GetTextValue("profile_massage_title");

        string infoBuyString = string.Empty;

        if (Singleton.totalScoreFloat >= priceUlong && haveInt < limitInt)
        {
            commonWindow.btnYes.GetComponent<Button>().interactable = true;
        }
        else if (haveInt >= limitInt)
        {
            Debug.Log("max");
            commonWindow.btnYes.GetComponent<Button>().interactable = false;
            infoBuyString = LanguageManager.Instance.GetTextValue("popup_error_limit");
            priceUlong = 0;
        }
        else
        {
            Debug.Log("cant");
            infoBuyString = LanguageManager.Instance.GetTextValue("popup_error_heart");
            commonWindow.btnYes.GetComponent<Button>().interactable = false;
        }

        commonWindow.titleText.text = titleStr;
        commonWindow.nameText.text = nameStr;
        commonWindow.infoBuyText.text = infoBuyString;
        commonWindow.levelText.text = haveInt.ToString();

        // A price of 0, either from the end of the array or from the limit branch, is shown as "-"
        // instead of a number.
        if (priceUlong == 0)
            commonWindow.sub1Text.text = "-";
        else
            commonWindow.sub1Text.text = string.Format("{0:#,0}", priceUlong);

        commonWindow.icon1Image.sprite = commonWindow.iconSprite[0];


        // Only the first price row is used, so rows two and three are hidden.
        commonWindow.sub2Text.transform.gameObject.SetActive(false);
        commonWindow.icon2Image.transform.gameObject.SetActive(false);

        commonWindow.sub3Text.transform.gameObject.SetActive(false);
        commonWindow.icon3Image.transform.gameObject.SetActive(false);
        
        commonWindow.photoImage.sprite = commonWindow.thumbnailCureSprite;
        commonWindow.levelImage.sprite = commonWindow.levelSprite[2];
    }
    /// <summary>
    /// Fills the same window for raising the limit, priced by cureHavePrice[L]; the level text
    /// shows L. Example: L=2 with a score of 60,000 gives price 50,000 and an enabled Yes button.
    /// </summary>
    public void resetHaveTextFunction()
    {
        int limitInt = PlayerPrefs.GetInt(Singleton.cId + "_cure_limit_int");
        ulong priceUlong;

        if (limitInt >= cureHavePrice.Length)
            {
            priceUlong = 0;
            commonWindow.levelObject.SetActive(false);
        }
        else
        {
            priceUlong = cureHavePrice[limitInt];
            commonWindow.levelObject.SetActive(true);
        }

        string titleStr = LanguageManager.Instance.GetTextValue("popup_title_have_massage");
        string nameStr = LanguageManager.Instance.GetTextValue("profile_massage_title");

        string infoBuyString = string.Empty;

        if (Singleton.totalScoreFloat >= priceUlong && limitInt < 10)
        {
            commonWindow.btnYes.GetComponent<Button>().interactable = true;
        }
        else if (limitInt >= 10)
        {
            Debug.Log("max2");
        }
        else
        {
            Debug.Log("cant2");
            infoBuyString = LanguageManager.Instance.GetTextValue("popup_error_heart");
            commonWindow.btnYes.GetComponent<Button>().interactable = false;
        }

        commonWindow.titleText.text = titleStr;
        commonWindow.nameText.text = nameStr;
        commonWindow.infoBuyText.text = infoBuyString;
        commonWindow.levelText.text = limitInt.ToString();

        if (priceUlong == 0)
            commonWindow.sub1Text.text = "-";
        else
            commonWindow.sub1Text.text = string.Format("{0:#,0}", priceUlong);

        commonWindow.icon1Image.sprite = commonWindow.iconSprite[0];


        commonWindow.sub2Text.transform.gameObject.SetActive(false);
        commonWindow.icon2Image.transform.gameObject.SetActive(false);

        commonWindow.sub3Text.transform.gameObject.SetActive(false);
        commonWindow.icon3Image.transform.gameObject.SetActive(false);

        commonWindow.photoImage.sprite = commonWindow.thumbnailCureSprite;
        commonWindow.levelImage.sprite = commonWindow.levelSprite[2];
    }
    public void btnCharacterCostumeCallback()
    {
        AudioManager.Instance.PlaySE("se_common_click");
        // Loads Option2Scene with a 0.2 second fade.
        FadeManager.Instance.LoadLevel("Option2Scene", 0.2f);
    }
    public void btnCureAddCallback()
    {
        AudioManager.Instance.PlaySE("se_common_click");
        // The mode is set before the window is built, so Update and the Yes callback use the
        // add-item pricing.
        modeNum = 1;
        commonWindow.initWindowFunction(1);
        resetAddTextFunction();
    }
    public void btnCureHaveCallback(GameObject go)
    {
        AudioManager.Instance.PlaySE("se_common_click");
        // Mode 2 routes Update and the Yes callback to the limit pricing.
        modeNum = 2;
        commonWindow.initWindowFunction(1);
        resetHaveTextFunction();
    }
    public void btnRankingCallback(GameObject btn)
    {
        AudioManager.Instance.PlaySE("se_common_click");
    }
    public void btnStatusShareCallback()
    {
        AudioManager.Instance.PlaySE("se_common_click");
        // The coroutine is started by its name as a string, so renaming btnSnsCallback would stop
        // this call from finding it.
        StartCoroutine("btnSnsCallback");
    }
    IEnumerator btnSnsCallback()
    {
        yield return new WaitForSeconds(.3f);
        // The tweet_profile text is the format string, and the all-time score with thousands
        // separators fills its {0} slot.
        SocialConnector.SocialConnector.Share(String.Format(LanguageManager.Instance.GetTextValue("tweet_profile") + "\n", String.Format("{0:#,0}", Singleton.allScoreFloat)), string.Empty, string.Empty);
    }
    /// <summary>
    /// Applies the purchase for the current mode, checking the same condition the window shows.
    /// Mode 1 subtracts curePrice[H] and stores H+1. The window closes when H+1 reaches L;
    /// otherwise it is refreshed for the next item. Example: H=1, L=3, score 2000 leaves a score of
    /// 1000, H=2, and the window open at a 10,000 price. Mode 2 subtracts cureHavePrice[L], stores
    /// L+1 and closes the window.
    /// </summary>
    public void commonWindowBtnYesCallback(string eventText)
    {
        Debug.Log(eventText);
        if (modeNum==1)
        {
            int haveInt = PlayerPrefs.GetInt(Singleton.cId + "_cure_have_int");
            int limitInt = PlayerPrefs.GetInt(Singleton.cId + "_cure_limit_int");

            if (Singleton.totalScoreFloat >= curePrice[haveInt] && haveInt < limitInt)
            {
                Singleton.totalScoreFloat -= curePrice[haveInt];
                PlayerPrefs.SetInt(Singleton.cId + "_cure_have_int", haveInt + 1);
                // Saved at once, and the buttons are redrawn from the new stored value on the next
                // line.
                PlayerPrefs.Save();
                changeCureFunction();
                if (haveInt + 1 >= limitInt)
                    commonWindow.gameObject.SetActive(false);
                else
                    resetAddTextFunction();
                commonWindow.particleBuy.Play();
                AudioManager.Instance.PlaySE("se_index_levelup");
            }
            else if (haveInt >= limitInt)
            {
                Debug.Log("max");
            }
            else
            {
                Debug.Log("cant");
            }
        }
        else if (modeNum == 2)
        {
            int limitInt = PlayerPrefs.GetInt(Singleton.cId + "_cure_limit_int");

            if (Singleton.totalScoreFloat >= cureHavePrice[limitInt] && limitInt < 10)
            {
                Singleton.totalScoreFloat -= cureHavePrice[limitInt];
                PlayerPrefs.SetInt(Singleton.cId + "_cure_limit_int", limitInt + 1);
                PlayerPrefs.Save();
                changeCureFunction();
                Debug.Log("have2");
                commonWindow.gameObject.SetActive(false);
                AudioManager.Instance.PlaySE("se_index_levelup");
            }
            else if (limitInt >= 10)
            {
                Debug.Log("max2");
            }
            else
            {
                Debug.Log("cant2");
            }
        }
        
    }
    public void commonWindowBtnNoCallback(string eventText)
    {
        Debug.Log(eventText);
        // Clearing the mode stops Update from rewriting the closed window.
        modeNum = 0;
    }
    public void commonWindowBtnOkCallback(string eventText)
    {
        Debug.Log(eventText);
        modeNum = 0;
    }
}
