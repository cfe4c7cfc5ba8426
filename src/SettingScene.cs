/*
 * Settings screen with toggles for BGM, sound effects and notifications, stored in PlayerPrefs
 * under keys prefixed with Singleton.cId. It also has a row of buttons whose GameObject names are
 * parsed as integers to choose a scene, web page, share or dialog. Start reads the stored values
 * to hide each toggle's "off" image. Each toggle flips its value, updates that image, applies the
 * change and saves.
 */
using UnityEngine;
using SocialConnector;
using UnityEngine.UI;
using SmartLocalization;

public class SettingScene : MonoBehaviour
{
    public Button noticeButton;
    public Button seButton;
    public Button bgmButton;

    /// <summary>
    /// Each holds 1.0 for on and 0.0 for off. A missing key reads as 0, so the off image stays
    /// shown until a toggle writes 1.
    /// </summary>
    public float seVolumeFloat, bgmVolumeFloat;
    private void Start()
    {
        var currentLanguage = LanguageManager.Instance.GetSupportedSystemLanguage();
        if (currentLanguage != null)
            LanguageManager.Instance.ChangeLanguage(currentLanguage);
        bgmVolumeFloat = PlayerPrefs.GetFloat(Singleton.cId + "_bgmVolumeFloat");
        seVolumeFloat = PlayerPrefs.GetFloat(Singleton.cId + "_seVolumeFloat");

        if (bgmVolumeFloat == 1.0f)
            bgmButton.transform.Find("off").GetComponent<Image>().enabled = false;
        if (seVolumeFloat == 1.0f)
            seButton.transform.Find("off").GetComponent<Image>().enabled = false;
        // Notices use the reverse encoding: 0 means on and hides the off image, 1 means off.
        if (PlayerPrefs.GetInt(Singleton.cId + "_setting_notice") == 0)
            noticeButton.transform.Find("off").GetComponent<Image>().enabled = false;
    }
    public void btnBgmCallback()
    {
        
        // Any value other than exactly 1 counts as off, so the first press from an unset key turns
        // BGM on.
        if(bgmVolumeFloat == 1)
        {
            bgmVolumeFloat = 0.0f;
            bgmButton.transform.Find("off").GetComponent<Image>().enabled = true;
        }
        else
        {
            bgmVolumeFloat = 1.0f;
            bgmButton.transform.Find("off").GetComponent<Image>().enabled = false;
        }
        
        // Applied to the AudioManager before the click sound plays and before the value is saved.
        AudioManager.Instance.SetBGMVolume(bgmVolumeFloat);
        AudioManager.Instance.PlaySE("se_common_click");
        PlayerPrefs.SetFloat(Singleton.cId + "_bgmVolumeFloat", bgmVolumeFloat);
        PlayerPrefs.Save();
    }
    public void btnSeCallback()
    {
        if(seVolumeFloat == 1)
        {
            seVolumeFloat = 0.0f;
            seButton.transform.Find("off").GetComponent<Image>().enabled = true;
        }
        else
        {
            seVolumeFloat = 1.0f;
            seButton.transform.Find("off").GetComponent<Image>().enabled = false;
        }
        AudioManager.Instance.SetSEVolume(seVolumeFloat);
        AudioManager.Instance.PlaySE("se_common_click");
        PlayerPrefs.SetFloat(Singleton.cId + "_seVolumeFloat", seVolumeFloat);
        PlayerPrefs.Save();
    }
    public void btnNoticeCallback()
    {
        AudioManager.Instance.PlaySE("se_common_click");
        // Turning notices off stores 1 and calls Singleton.deleteNotificationsFunction; turning
        // them on stores 0 and shows a dialog whose result is ignored.
        if (PlayerPrefs.GetInt(Singleton.cId + "_setting_notice") == 0)
        {
            PlayerPrefs.SetInt(Singleton.cId + "_setting_notice", 1);
            noticeButton.transform.Find("off").GetComponent<Image>().enabled = true;
            Singleton.deleteNotificationsFunction();
        }
        else
        {
            PlayerPrefs.SetInt(Singleton.cId + "_setting_notice", 0);
            noticeButton.transform.Find("off").GetComponent<Image>().enabled = false;
            DialogManager.Instance.SetLabel("YES", "NO", "OK");
            DialogManager.Instance.ShowSubmitDialog(string.Empty, LanguageManager.Instance.GetTextValue("dialog_notifications"), result =>
            {
            });
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Dispatches on the pressed button's name, which must parse as an integer. 0 and 1 load
    /// scenes, 2, 4 and 6 open web pages, 3 shares, and 5 asks before opening the store page. Other
    /// numbers do nothing.
    /// </summary>
    public void btnSettingCallback(GameObject btn)
    {
        AudioManager.Instance.PlaySE("se_common_click");
        if (int.Parse(btn.name) == 0)
        {
            FadeManager.Instance.LoadLevel("HowtoScene", 0.2f);
        }
        else if (int.Parse(btn.name) == 1)
        {
            FadeManager.Instance.LoadLevel("NameScene", 0.2f);
        }
        else if (int.Parse(btn.name) == 2)
        {
            Application.OpenURL("http://sp.bridaro.jp/idol/");
        }
        else if (int.Parse(btn.name) == 3)
        {
            SocialConnector.SocialConnector.Share(LanguageManager.Instance.GetTextValue("tweet_share"), string.Empty, string.Empty);
        }
        else if (int.Parse(btn.name) == 4)//お問い合わせボタン
        {
            string[] appNameArray = { "PQ", "AI", "YAMABUKI", "FUJI", "TSUBAKI" };
            // cId minus 1 indexes appNameArray, so cId must be 1 to 5. The OS and device model are
            // URL-escaped into the query.
            string support = string.Format("http://faq.bridaro.jp/app/pq/?{0}%20Support:&%20%3Cbr%3E%3Cbr%3EOS:%20{1}%3Cbr%3EDevice:%20{2}", appNameArray[Singleton.cId-1], WWW.EscapeURL(SystemInfo.operatingSystem), WWW.EscapeURL(SystemInfo.deviceModel));
            Application.OpenURL(support);
        }
        else if (int.Parse(btn.name) == 5)
        {
            //複数選択ポップアップ
            DialogManager.Instance.SetLabel(LanguageManager.Instance.GetTextValue("dialog_btn_yes"), LanguageManager.Instance.GetTextValue("dialog_btn_no"), "OK");
            DialogManager.Instance.ShowSelectDialog(LanguageManager.Instance.GetTextValue("dialog_clear_title"), LanguageManager.Instance.GetTextValue("dialog_clear2_info"),
            result =>
            {
                // The result is compared through its string form, so only a value printing "True"
                // opens the address from Singleton.getAppStoreString.
                if (result.ToString() == "True")
                {
                    Application.OpenURL(Singleton.getAppStoreString());
                }
            }
            );
        }
        else if(int.Parse(btn.name) == 6)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=jp.welverio.flower4");
        }
    }
}
