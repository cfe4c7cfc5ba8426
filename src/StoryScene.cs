/*
 * Plays one scripted story sheet as a visual-novel scene. Start chooses a sheet name from the
 * Singleton story state and the PlayerPrefs flags, may restore a resume snapshot, loads the rows
 * from the "ExcelData/story" asset and shows the current row. nextScriptFunction applies one row:
 * text, speaker name, background, extra image, still, two LWF characters, audio and effects. In
 * mode 0 it also saves a snapshot, then moves nowScriptIdInt forward. The Next button either shows
 * the next row or, at the end, updates progress preferences and loads another scene. Choice rows
 * wait for btnSelectCallback, which records the love value and jumps to the matching branch.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Linq;
using System;
using SmartLocalization;

/// <summary>
/// Its public callbacks are wired to UI buttons. The now* fields hold what is on screen, so it can
/// be written into the resume snapshot and read back.
/// </summary>
public class StoryScene : MonoBehaviour
{
    #region "Inspector"
    public CommonUIObject commonUIObject;

    /// <summary>
    /// Effect 1 shakes entries 0 and 1, so the array needs at least two.
    /// </summary>
    public GameObject[] contentsPanel;

    public GameObject scriptPanel;
    public GameObject scriptFullPanel;
    public GameObject buttonPanel;
    public GameObject namePanel;
    /// <summary>
    /// Needs three entries, filled from the select_1..select_3 script cells of a "select" row.
    /// </summary>
    public Text[] buttonLabel;
    public Text scriptLabel;
    public Text scriptFullLabel;
    public Text nameLabel;
    public GameObject nameBackgroundSprite;

    public GameObject backgroundPanel;
    /// <summary>
    /// Index 0 holds the slot 1 character and index 1 the slot 2 character. Row zoom values scale
    /// these panels, not the LWF objects inside them.
    /// </summary>
    public GameObject[] characterPanel;
    public GameObject extraPanel;
    /// <summary>
    /// Hidden while a row is being applied. nextScriptEndFunction turns it back on when the 0.3 s
    /// iTween timer completes.
    /// </summary>
    public GameObject nextScriptButton;
    public Image backgroundSprite;
    public Image extraSprite;
    #endregion

    /// <summary>
    /// The last character cell applied to slot 1: a full "id_frame" value, "dummy", or empty. Only
    /// the part before the first underscore is compared to decide whether the LWF data must be
    /// reloaded.
    /// </summary>
    private string nowCharacter1String = string.Empty;
    private string nowCharacter2String = string.Empty;
    /// <summary>
    /// Rows of the loaded sheet. nowScriptIdInt indexes into this list.
    /// </summary>
    private List<story_class.Param> scriptData = new List<story_class.Param>();
    private GameObject character1Object, character2Object;
    public LWFPlayer character1Prefab, character2Prefab;
    private GameObject[] characterCacheObject = new GameObject[3];
    /// <summary>
    /// nowScriptIdInt is the next row to show. It stays on a "select" row until a choice is made.
    /// nowSelectLoveInt is the love value of the last choice and decides the ending branch.
    /// nowScriptFormat is 1 for the full-screen text panel and 0 otherwise.
    /// </summary>
    private int nowScriptIdInt, nowSelectLoveInt, nowScriptFormat;
    /// <summary>
    /// Zoom values carried by the resume snapshot. 0 means no zoom is set.
    /// </summary>
    private float nowZoom_1Float, nowZoom_2Float;
    /// <summary>
    /// Resource names last applied for background, extra, BGM and still. They are emptied when a
    /// row clears them with "delete" or "stop".
    /// </summary>
    private string nowBackgroundString = string.Empty, nowExtraString = string.Empty, nowBgmString = string.Empty, nowStillString = string.Empty;
    /// <summary>
    /// Set by Start after a snapshot is restored. The first nextScriptFunction call uses it once
    /// and clears it.
    /// </summary>
    private bool resumeBool = false;
    /// <summary>
    /// leftObject holds the current still-image instance created by setStillFunction.
    /// </summary>
    private GameObject rightObject, leftObject, exObject;
    public GameObject btnSkipObject, btnExitObject, stillObject;
    public ParticleSystem heartParticle;

    #region "Button Callback"
    /// <summary>
    /// The Skip button is only shown when _opFlg is not 1 (see Start). The Next button is hidden so
    /// no row can advance during the fade.
    /// </summary>
    public void btnSkipCallback()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");
        nextScriptButton.SetActive(false);

        FadeManager.Instance.LoadLevel("NameScene", 0.3f);
    }

    /// <summary>
    /// The Exit button is only shown when _opFlg is 1 and storyModeInt is not 0.
    /// </summary>
    public void btnExitCallback()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");
        nextScriptButton.SetActive(false);

        FadeManager.Instance.LoadLevel("StorySubIndexScene", 0.3f);
    }
    #endregion
    /// <summary>
    /// Undoes Awake: both Singleton stop flags are true only while this scene exists. BGM started
    /// by the rows is stopped on leaving.
    /// </summary>
    void OnDestroy()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();

        Singleton.countStopBool = false;
        Singleton.tiredStopBool = false;
    }
    /// <summary>
    /// Runs before Start, so the stop flags are set before any row is shown.
    /// </summary>
    void Awake()
    {
        Singleton.countStopBool = true;
        Singleton.tiredStopBool = true;
        SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
    }
    private void Start()
    {
        // Switches to the system language if SmartLocalization supports it. Otherwise the current
        // language stays.
        SmartCultureInfo systemLanguage = LanguageManager.Instance.GetSupportedSystemLanguage();
        if (systemLanguage != null)
        {
            LanguageManager.Instance.ChangeLanguage(systemLanguage);
        }

        stillObject.SetActive(false);
       
        // The default sheet name is "character_id". For example, character 2 and story id 5 give
        // "2_5".
        string storyStr = string.Empty + Singleton.storyCharacterInt + "_" + Singleton.storyIdInt;

        if (Singleton.storyModeInt == 2)
        {
            storyStr = string.Empty + Singleton.storyCharacterInt + "_" + Singleton.storyIdInt;
        }
        else if (Singleton.storyIdInt >= 21)
        {
            // Outside mode 2, story ids of 21 and above use an ending sheet. storyEdInt 1 picks
            // "_21b" and any other value picks "_21a". For example, character 3, id 22 and
            // storyEdInt 0 give "3_21a".
            if (Singleton.storyEdInt == 1)
            {
                storyStr = string.Empty + Singleton.storyCharacterInt + "_21b";
            }
            else
            {
                storyStr = string.Empty + Singleton.storyCharacterInt + "_21a";
            }
        }

        // Both buttons start hidden. The branches below show at most one of them.
        btnExitObject.SetActive(false);
        btnSkipObject.SetActive(false);
        // In mode 0 with _opFlg 1 the story can be resumed. If _eventFlg is 1, an earlier run did
        // not finish and its snapshot is restored. Otherwise the flag is set now and cleared again
        // when the story ends in btnNextScriptCallback.
        if (PlayerPrefs.GetInt(Singleton.cId + "_opFlg") == 1 && Singleton.storyModeInt == 0)
        {
            if (PlayerPrefs.GetInt(Singleton.cId + "_eventFlg") == 1)
            {
                // The snapshot is the 13 comma-separated fields written at the end of
                // nextScriptFunction, in this same order. Because commas separate the fields, no
                // saved name may contain one.
                string[] resumeArray = PlayerPrefs.GetString(Singleton.cId + "_resumeStory").Split(","[0]);
                // storyStr was already built above. So these restored ids affect later reads of
                // Singleton (the still path, the story-18 checks, the next snapshot), not which
                // sheet loads.
                Singleton.storyCharacterInt = int.Parse(resumeArray[0]);
                Singleton.storyIdInt = int.Parse(resumeArray[1]);
                // The snapshot is written before nowScriptIdInt advances, so resuming shows again
                // the row that was on screen when it was saved.
                nowScriptIdInt = int.Parse(resumeArray[2]);
                nowSelectLoveInt = int.Parse(resumeArray[3]);
                nowScriptFormat = int.Parse(resumeArray[4]);
                nowCharacter1String = resumeArray[5];
                nowCharacter2String = resumeArray[6];
                nowBackgroundString = resumeArray[7];
                nowZoom_1Float = float.Parse(resumeArray[8]);
                nowZoom_2Float = float.Parse(resumeArray[9]);
                nowExtraString = resumeArray[10];
                nowBgmString = resumeArray[11];
                nowStillString = resumeArray[12];

                resumeBool = true;
            }
            else
            {
                PlayerPrefs.SetInt(Singleton.cId + "_eventFlg", 1);
                PlayerPrefs.Save();
            }
        }
        else if (PlayerPrefs.GetInt(Singleton.cId + "_opFlg") != 1)
        {
            // When _opFlg is not 1, the fixed sheet "1_0" plays with Skip, whatever the Singleton
            // ids are. Its end leads to NameScene.
            btnSkipObject.SetActive(true);

            storyStr = "1_0";
        }
        else
        {
            // The remaining case is _opFlg 1 with a mode other than 0: a replay that can be left
            // with Exit.
            btnExitObject.SetActive(true);
        }

		// The sheet name is logged as the analytics screen name only when a GoogleAnalytics
		// instance exists.
		if (GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen(storyStr);
		}

        Debug.Log(storyStr);

        // List.Find returns null when no sheet has this name, and reading .list then throws.
        story_class data = Resources.Load<story_class>("ExcelData/story");
        scriptData = data.sheets.Find(sheet => sheet.name.Equals(storyStr)).list;

        // Shows row 0, or the restored row when resuming.
        nextScriptFunction();
    }

    /// <summary>
    /// The image path comes from Singleton.storyIdInt, not from the row's still cell; that cell
    /// only decides whether to show or remove. For id 7 the path is "Textures/story_still/7.png",
    /// and for id 0 nothing is created.
    /// </summary>
    public void setStillFunction()
    {
        int storyIdInt = Singleton.storyIdInt;
        if (storyIdInt != 0)
        {
            // The previous still is removed first, so only one still instance and its texture
            // exist at a time.
            deleteStillFunction();
            leftObject = Instantiate(Resources.Load("Prefabs/stillImage")) as GameObject;
            leftObject.GetComponent<Image>().sprite = Singleton.ReadSprite("Textures/story_still/" + storyIdInt + ".png", 1600, 2048);
            leftObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            // Parented under stillObject with local position and scale reset, so the image sits at
            // the container's origin at scale 1.
            leftObject.transform.parent = stillObject.transform;
            leftObject.transform.localPosition = new Vector3(0, 0, 0);
            leftObject.transform.localScale = new Vector3(1, 1, 1);
        }

        // Always ends hidden. nextScriptFunction turns stillObject back on after this call.
        stillObject.SetActive(false); 
    }
    
    /// <summary>
    /// Destroys the sprite's texture at once with DestroyImmediate, then schedules the instance
    /// itself for destruction. Nothing happens when no still has been created.
    /// </summary>
    public void deleteStillFunction()
    {
        if (leftObject != null)
        {
            DestroyImmediate(leftObject.GetComponent<Image>().sprite.texture);
            Destroy(leftObject);
        }
    }

    public void btnNextScriptCallback()
	{
        nextScriptButton.SetActive(false);

        // The story ends when the index has run past the last row or the current row's status is
        // "end".
        if (scriptData.Count <= nowScriptIdInt || scriptData[nowScriptIdInt].status == "end")
        {
            nextScriptButton.SetActive(false);

            // With _opFlg not 1 this was the "1_0" sheet, so control goes to NameScene.
            if (PlayerPrefs.GetInt(Singleton.cId + "_opFlg") == 1)
            {
                if (Singleton.storyModeInt == 0)
                {
                    // Cleared so the next Start in mode 0 does not restore a finished story.
                    PlayerPrefs.SetInt(Singleton.cId + "_eventFlg", 0);
                    
                    //親密度分岐MAX失敗値計算
                    if (nowSelectLoveInt == 3 || nowSelectLoveInt == 0)
                    {
                        //キャラクター顔開放
                        if (PlayerPrefs.GetInt(Singleton.cId + "_story_id") == 18)
                        {
                            // Only when _story_id is 18: _story_clear goes up by one. On the first
                            // clear (old value 0), _character_face_int is set to 1.
                            int clearInt = PlayerPrefs.GetInt(Singleton.cId + "_story_clear");

                            PlayerPrefs.SetInt(Singleton.cId + "_story_clear", clearInt + 1);

                            if (clearInt == 0)
                            {
                                PlayerPrefs.SetInt(Singleton.cId + "_character_face_int", 1);
                            }
                        }

						// When the last choice's love value is 0 or 3, the distance is reset to 0
						// in memory and in prefs, and _story_id moves forward by one (for example
						// 18 to 19). failureStoryInt becomes 2.
						Singleton.totalDistanceFloat = 0;
                        PlayerPrefs.SetString(Singleton.cId + "_totalDistanceFloat", "0");
                        PlayerPrefs.SetInt(Singleton.cId + "_nextStory", 0);

                        PlayerPrefs.SetInt(Singleton.cId + "_story_id", PlayerPrefs.GetInt(Singleton.cId + "_story_id") + 1);
                        
                        PlayerPrefs.Save();

                        Singleton.failureStoryInt = 2; //ストーリー経験値
                    }
                    else
                    {
						// For any other love value, the distance becomes half of storyPrice at the
						// current _story_id, truncated by the ulong cast. For example, a price of
						// 301 gives 150. _story_id is left unchanged and failureStoryInt becomes
						// 1.
						Singleton.totalDistanceFloat = (ulong)(Singleton.storyPrice[PlayerPrefs.GetInt(Singleton.cId + "_story_id")] / 2f);
                        PlayerPrefs.SetString(Singleton.cId + "_totalDistanceFloat", Singleton.totalDistanceFloat.ToString());
                        PlayerPrefs.SetInt(Singleton.cId + "_nextStory", 0);

                        PlayerPrefs.Save();

                        Singleton.failureStoryInt = 1;
                    }

                    // Mode 0 goes on to IndexLoadingScene. Every other mode returns to
                    // StorySubIndexScene.
                    FadeManager.Instance.LoadLevel("IndexLoadingScene", 0.3f);
                }
                else if (Singleton.storyModeInt == 2)
                {
                    FadeManager.Instance.LoadLevel("StorySubIndexScene", 0.3f);
                }
                else
                {
                    FadeManager.Instance.LoadLevel("StorySubIndexScene", 0.3f);
                }
            }
            else
            {
                FadeManager.Instance.LoadLevel("NameScene", 0.3f);
            }
        }
        else
        {
            // The old text is made transparent before the next row fades its own text in.
            scriptLabel.color = new Color(1f, 1f, 1f, 0f);
            scriptFullLabel.color = new Color(1f, 1f, 1f, 0f);

            nextScriptButton.SetActive(false);
            nextScriptFunction();
        }
	}

    /// <summary>
    /// Applies the row at nowScriptIdInt, which must be a valid index, then moves the index on. It
    /// is called from Start, the Next button and btnSelectCallback.
    /// </summary>
    private void nextScriptFunction()
    {
        // Runs on every row so textures replaced below can be released.
        GC.Collect();
        Resources.UnloadUnusedAssets();

        // For most visual cells, an empty value keeps what is on screen, while "delete" (or "stop"
        // for audio) clears it.
        string nameStr = scriptData[nowScriptIdInt].name;
        string statusStr = scriptData[nowScriptIdInt].status;
        string scriptStr = scriptData[nowScriptIdInt].script;
        int scriptFormatInt = scriptData[nowScriptIdInt].script_format;
        string backgroundStr = scriptData[nowScriptIdInt].background;
        float zoom1Float = scriptData[nowScriptIdInt].zoom_1, zoom2Float = scriptData[nowScriptIdInt].zoom_2;
        string character1Str = scriptData[nowScriptIdInt].character_1, character2Str = scriptData[nowScriptIdInt].character_2;
        string extraStr = scriptData[nowScriptIdInt].extra;
        int effectInt = scriptData[nowScriptIdInt].effect;
        string bgmStr = scriptData[nowScriptIdInt].bgm;
        string seStr = scriptData[nowScriptIdInt].se;
        string select1ScriptStr = scriptData[nowScriptIdInt].select_1_script;
        string select2ScriptStr = scriptData[nowScriptIdInt].select_2_script;
        string select3ScriptStr = scriptData[nowScriptIdInt].select_3_script;
        string stillStr = scriptData[nowScriptIdInt].still; 

        //レジューム復帰
        if (resumeBool)
        {
            // The first row after a resume fills its empty cells from the snapshot, so the saved
            // scene is rebuilt. For example, a saved background "room" with an empty background
            // cell reloads "room".
            if (character1Str == string.Empty)
            {
                character1Str = nowCharacter1String;
            }

            if (character2Str == string.Empty)
            {
                character2Str = nowCharacter2String;
            }

            // A script format of 0 is treated as an empty cell here.
            if (scriptFormatInt == 0)
            {
                scriptFormatInt = nowScriptFormat;
            }

            if (backgroundStr == string.Empty)
            {
                backgroundStr = nowBackgroundString;
            }

            if (zoom1Float == 0)
            {
                zoom1Float = nowZoom_1Float;
            }

            if (zoom2Float == 0)
            {
                zoom2Float = nowZoom_2Float;
            }

            if (extraStr == string.Empty)
            {
                extraStr = nowExtraString;
            }

            if (bgmStr == string.Empty)
            {
                bgmStr = nowBgmString;
            }

            if (stillStr == string.Empty)
            {
                stillStr = nowStillString;
            }

            // The now* fields are emptied so that only what the code below applies gets recorded
            // again.
            nowCharacter1String = string.Empty;
            nowCharacter2String = string.Empty;
            nowScriptFormat = 0;
            nowBackgroundString = string.Empty;
            nowZoom_1Float = 0;
            nowZoom_2Float = 0;
            nowExtraString = string.Empty;
            nowBgmString = string.Empty;
            nowStillString = string.Empty;

            resumeBool = false;
        }

        // A "select" row shows three choices and does not start the timer, so the Next button
        // stays hidden until one is picked. Other rows start a zero-length move delayed 0.3 s,
        // used as a timer that calls nextScriptEndFunction.
        if (statusStr == "select")
        {
            buttonPanel.SetActive(true);

            buttonLabel[0].text = select1ScriptStr;
            buttonLabel[1].text = select2ScriptStr;
            buttonLabel[2].text = select3ScriptStr;
        }
        else
        {
            buttonPanel.SetActive(false);

			iTween.MoveTo(gameObject, iTween.Hash("x", 0, "delay", 0.3f, "time", 0.0f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "nextScriptEndFunction"));
        }
        // Puts the player name in place of "@name1" and turns the literal "¥n" marker into a line
        // break.
        scriptStr = scriptStr.Replace("@name1", PlayerPrefs.GetString(Singleton.cId + "_playerName")).Replace("¥n", "\n");

        // Format 1 uses the full panel, while 0 or 2 use the normal panel. Any other value keeps
        // the previous panel and nowScriptFormat.
        if (scriptFormatInt == 1)
        {
            scriptFullPanel.SetActive(true);
            scriptPanel.SetActive(false);

            nowScriptFormat = 1;
        }
        else if (scriptFormatInt == 0 || scriptFormatInt == 2)
        {
            scriptFullPanel.SetActive(false);
            scriptPanel.SetActive(true);

            nowScriptFormat = 0;
        }

        if (nowScriptFormat == 1)
        {
            scriptFullLabel.text = scriptStr;
        }
        else
        {
            scriptLabel.text = scriptStr;
        }

        scriptLabel.color = new Color(1f, 1f, 1f, 0f);
        scriptFullLabel.color = new Color(1f, 1f, 1f, 0f);

        // Fades the text in over 0.3 s. UpdateHandler receives values from 0 to 255 and divides
        // them by 255 to get alpha.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 255, "time", 0.3f, "onupdate", "UpdateHandler"));

        if (nameStr != string.Empty)
        {
            namePanel.SetActive(true);

            // "@name1" as a speaker name means the saved player name.
            if (nameStr == "@name1")
            {
                nameLabel.text = PlayerPrefs.GetString(Singleton.cId + "_playerName");
            }
            else
            {
                nameLabel.text = nameStr;
            }

            // Names longer than 5 characters get 14 px per character plus 32; for example, 7
            // characters give 130. Shorter names use a fixed width of 96.
            if (nameLabel.text.Length > 5)
            {
                namePanel.GetComponent<RectTransform>().sizeDelta = new Vector2((14 * nameLabel.text.Length) + 32, 32);
            }
            else
            {
                namePanel.GetComponent<RectTransform>().sizeDelta = new Vector2(96, 32);
            }
        }
        else
        {
            namePanel.SetActive(false);
        }

        // An empty background cell leaves the current background. "delete" hides it. Any other
        // value is loaded from Textures/story/bg/.
        if (backgroundStr == "delete")
        {
            backgroundSprite.transform.gameObject.SetActive(false);
            nowBackgroundString = string.Empty;
        }
        else if (backgroundStr != string.Empty)
        {
            backgroundSprite.transform.gameObject.SetActive(true);
            backgroundSprite.sprite = Singleton.ReadSprite("Textures/story/bg/" + backgroundStr, 1600, 2048);
            nowBackgroundString = backgroundStr;
        }

        // The extra image follows the same three cases as the background, from
        // Textures/story/extra/.
        if (extraStr == "delete")
        {
            extraSprite.transform.gameObject.SetActive(false);
            nowExtraString = string.Empty;
        }
        else if (extraStr != string.Empty)
        {
            extraSprite.transform.gameObject.SetActive(true);
            extraSprite.sprite = Singleton.ReadSprite("Textures/story/extra/" + extraStr, 1600, 2048);
            nowExtraString = extraStr;
        }

        // setStillFunction hides stillObject at its end, so the SetActive(true) must come after
        // that call.
        if (stillStr == "delete")
        {
            stillObject.SetActive(false);
            deleteStillFunction();

            nowStillString = string.Empty;
        }
        else if (stillStr != string.Empty)
        {
            setStillFunction();

            stillObject.SetActive(true);
            nowStillString = stillStr;
        }

        Debug.Log(Singleton.storyIdInt + "aa" + nowScriptIdInt);
        
        // "delete" and "dummy" both destroy the slot 1 object and reset the panel scale to 1.
        // "dummy" is remembered so the layout below treats the slot as taken.
        if (character1Str == "delete")
        {
            characterPanel[0].transform.localScale = new Vector3(1, 1, 1);
            nowCharacter1String = string.Empty;

            Destroy(character1Object);
            Debug.Log("del1");
        }
        else if (character1Str == "dummy")
        {
            characterPanel[0].transform.localScale = new Vector3(1, 1, 1);
            nowCharacter1String = "dummy";

            Destroy(character1Object);
        }
        else if (character1Str != string.Empty)
        {
            // Cells have the form "id_frame". The id picks the LWF data and the frame goes to
            // GotoAndStopMovie on "_root". A cell without an underscore has no [1] element and
            // throws.
            string[] nowCharacter1Array = nowCharacter1String.Split("_"[0]);
            string[] character1Array = character1Str.Split("_"[0]);
            Debug.Log(nowCharacter1Array[0] + "aaa" + character1Array[0]);
            // A new id destroys the old object and loads new LWF data. The same id, such as "2b_1"
            // followed by "2b_3", only changes the frame on the existing object.
            if (nowCharacter1Array[0] != character1Array[0])
            {
                Destroy(character1Object);

                nowCharacter1String = character1Str;

                character1Object = (GameObject)(Instantiate(Resources.Load("Prefabs/lwfObject")));
                // For id "1a" the data path is "LWFData/story/1a/1a".
                character1Object.GetComponent<LWFPlayer>().Load("LWFData/story/" + character1Array[0] + "/" + character1Array[0]);
                character1Object.transform.parent = characterPanel[0].transform;
                character1Object.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                // This is the single-character position. The layout block below may move it.
                character1Object.transform.localPosition = new Vector3(-200, 180, 1);

                character1Object.GetComponent<LWFPlayer>().GotoAndStopMovie("_root", character1Array[1], false);
                
                // For story 18 from row 20 on, id "1a" also sets its hair and face movies to frame
                // 2. nowScriptIdInt is still the row being shown here.
                if (Singleton.storyIdInt == 18 && nowScriptIdInt >= 20 && character1Array[0] == "1a")
                {
                    character1Object.GetComponent<LWFPlayer>().GotoAndStopMovie("hair", 2, false);
                    character1Object.GetComponent<LWFPlayer>().GotoAndStopMovie("face", 2, false);
                }
            }
            else
            {
                character1Object.GetComponent<LWFPlayer>().GotoAndStopMovie("_root", character1Array[1], false);
            }
        }

        // Slot 2 follows the same rules as slot 1, under characterPanel[1].
        if (character2Str == "delete")
        {
            characterPanel[1].transform.localScale = new Vector3(1, 1, 1);
            nowCharacter2String = string.Empty;
            
            Destroy(character2Object);
            Debug.Log("del2");
        }
        else if (character2Str == "dummy")
        {
            characterPanel[1].transform.localScale = new Vector3(1, 1, 1);
            nowCharacter2String = "dummy";

            Destroy(character2Object);
        }
        else if (character2Str != string.Empty)
        {
            string[] nowCharacter2Array = nowCharacter2String.Split("_"[0]);
            string[] character2Array = character2Str.Split("_"[0]);

            if (nowCharacter2Array[0] != character2Array[0])
            {
                Destroy(character2Object);

                nowCharacter2String = character2Str;

                character2Object = (GameObject)(Instantiate(Resources.Load("Prefabs/lwfObject")));
                character2Object.GetComponent<LWFPlayer>().Load("LWFData/story/" + character2Array[0] + "/" + character2Array[0]);
                character2Object.transform.parent = characterPanel[1].transform;
                character2Object.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                character2Object.transform.localPosition = new Vector3(-200, 180, 1);

                character2Object.GetComponent<LWFPlayer>().GotoAndStopMovie("_root", character2Array[1], false);

                if (Singleton.storyIdInt == 18 && nowScriptIdInt >= 20 && character2Array[0] == "1a")
                {
                    character2Object.GetComponent<LWFPlayer>().GotoAndStopMovie("hair", 2, false);
                    character2Object.GetComponent<LWFPlayer>().GotoAndStopMovie("face", 2, false);
                }
            }
            else
            {
                character2Object.GetComponent<LWFPlayer>().GotoAndStopMovie("_root", character2Array[1], false);
            }
        }
        // Layout in x: a single character sits at -200, and two sit at -280 and -120. A dummy in
        // slot 1 puts character 2 at -280; a dummy in slot 2 puts character 1 at -120.
        if (nowCharacter1String == "dummy")
        {
            character2Object.transform.localPosition = new Vector3(-280, 180, 1);
        }
        else if (nowCharacter2String == "dummy")
        {
            character1Object.transform.localPosition = new Vector3(-120, 180, 1);
        }
        else if (nowCharacter1String != string.Empty && nowCharacter2String != string.Empty)
        {
            character1Object.transform.localPosition = new Vector3(-280, 180, 1);
            character2Object.transform.localPosition = new Vector3(-120, 180, 1);
        }
        else
        {
            if (nowCharacter1String != string.Empty)
            {
                character1Object.transform.localPosition = new Vector3(-200, 180, 1);
            }

            if (nowCharacter2String != string.Empty)
            {
                character2Object.transform.localPosition = new Vector3(-200, 180, 1);
            }
        }

        // Zoom scales the whole panel. Values of 0 or below leave the scale unchanged; only
        // "delete" and "dummy" reset it to 1.
        if (zoom1Float > 0)
        {
            characterPanel[0].transform.localScale = new Vector3(zoom1Float, zoom1Float, zoom1Float);
        }

        if (zoom2Float > 0)
        {
            characterPanel[1].transform.localScale = new Vector3(zoom2Float, zoom2Float, zoom2Float);
        }

        // "stop" stops the BGM and clears the saved name. Any other non-empty cell plays that BGM
        // and records it for the snapshot.
        if (bgmStr == "stop")
        {
            nowBgmString = string.Empty;

            SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
        }
        else if (bgmStr != string.Empty)
        {
            Debug.Log(bgmStr);
            nowBgmString = bgmStr;

            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(bgmStr);
        }

        // Sound effects are not recorded in the snapshot.
        if (seStr == "stop")
        {
            SingletonMonoBehaviour<AudioManager>.Instance.StopSE();
        }
        else if (seStr != string.Empty)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(seStr);
        }

        // Effect 1 is a shake. Four zero-length moves at 0, 0.1, 0.2 and 0.3 s set the local x of
        // six objects to 10, -10, 10 and then 0, so they end back at x 0. Effect 2 plays the heart
        // particles and a level-up sound.
        if (effectInt == 1)
        {
            iTween.MoveTo(contentsPanel[0], iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.0f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(contentsPanel[1], iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.0f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(commonUIObject.transform.gameObject, iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.0f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(backgroundPanel, iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.0f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(extraPanel, iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.0f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(stillObject, iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.0f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));

            iTween.MoveTo(contentsPanel[0], iTween.Hash("x", -10, "y", 0, "z", 0, "delay", 0.1f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(contentsPanel[1], iTween.Hash("x", -10, "y", 0, "z", 0, "delay", 0.1f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(commonUIObject.transform.gameObject, iTween.Hash("x", -10, "y", 0, "z", 0, "delay", 0.1f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(backgroundPanel, iTween.Hash("x", -10, "y", 0, "z", 0, "delay", 0.1f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(extraPanel, iTween.Hash("x", -10, "y", 0, "z", 0, "delay", 0.1f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(stillObject, iTween.Hash("x", -10, "y", 0, "z", 0, "delay", 0.1f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            
            iTween.MoveTo(contentsPanel[0], iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.2f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(contentsPanel[1], iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.2f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(commonUIObject.transform.gameObject, iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.2f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(backgroundPanel, iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.2f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(extraPanel, iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.2f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(stillObject, iTween.Hash("x", 10, "y", 0, "z", 0, "delay", 0.2f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            
            iTween.MoveTo(contentsPanel[0], iTween.Hash("x", 0, "y", 0, "z", 0, "delay", 0.3f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(contentsPanel[1], iTween.Hash("x", 0, "y", 0, "z", 0, "delay", 0.3f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(commonUIObject.transform.gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "delay", 0.3f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(backgroundPanel, iTween.Hash("x", 0, "y", 0, "z", 0, "delay", 0.3f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(extraPanel, iTween.Hash("x", 0, "y", 0, "z", 0, "delay", 0.3f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
            iTween.MoveTo(stillObject, iTween.Hash("x", 0, "y", 0, "z", 0, "delay", 0.3f, "time", 0.0f, "easetype", iTween.EaseType.linear, "islocal", true));
        }
        else if (effectInt == 2)
        {
            heartParticle.Play();
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
        }

        // Only mode 0 saves a snapshot. It is taken after the row is applied and before the index
        // advances, with fields in the order Start parses them.
        if (Singleton.storyModeInt == 0)
        {
            string storySaveStr = string.Empty + Singleton.storyCharacterInt + "," + Singleton.storyIdInt + "," + nowScriptIdInt + "," + nowSelectLoveInt + "," + nowScriptFormat + "," + nowCharacter1String + "," + nowCharacter2String + "," + nowBackgroundString + "," + nowZoom_1Float + "," + nowZoom_2Float + "," + nowExtraString + "," + nowBgmString + "," + nowStillString;
            PlayerPrefs.SetString(Singleton.cId + "_resumeStory", storySaveStr);
            PlayerPrefs.Save();
        }

        // A "select" row keeps the index, so btnSelectCallback can read its love values and start
        // its branch search from it.
        if (scriptData[nowScriptIdInt].status != "select")
        {
            nowScriptIdInt++;
        }

        // Rows marked select_1..select_3 are reached only through a choice. When plain progress
        // lands on one, the index skips ahead to the next "normal" row. For example, with statuses
        // [select, select_1, select_1, select_2, normal], finishing row 2 lands on row 3 and jumps
        // to row 4.
        if (nowScriptIdInt < scriptData.Count)
        {
            if (scriptData[nowScriptIdInt].status == "select_1" || scriptData[nowScriptIdInt].status == "select_2" || scriptData[nowScriptIdInt].status == "select_3")
            {
                changeNextScriptIdFunction("normal");
            }
        }
    }

    /// <summary>
    /// The oncomplete target of the 0.3 s timer started for non-select rows and after a choice.
    /// </summary>
    private void nextScriptEndFunction()
    {
        nextScriptButton.SetActive(true);
    }

    private void UpdateHandler(float value)
    {
        scriptLabel.color = new Color(1f, 1f, 1f, value / 255f);
        scriptFullLabel.color = new Color(1f, 1f, 1f, value / 255f);
    }

    /// <summary>
    /// Returns a number for a part name ("hair", "option1", "option2") and a two-character id. The
    /// first character is the kind and the second the letter. Unmatched pairs give 1. For example,
    /// ("hair","3b") gives 4, ("option1","1a") gives 5, and ("option2","1a") gives 1. An id2
    /// shorter than two characters throws in Substring.
    /// </summary>
    private int getCharaIdFunction(string id1, string id2)
    {
        int returnInt = 1;
        string kindStr = id2.Substring(0, 1);
        string numStr = id2.Substring(1, 1);

        if (kindStr == "1")
        {
            if (id1 == "hair")
            {
                if (numStr == "a")
                {
                    returnInt = 2;
                }
                else if (numStr == "b")
                {
                    returnInt = 2;
                }
                else if (numStr == "c")
                {
                    returnInt = 1;
                }
            }
            else if (id1 == "option1")
            {
                if (numStr == "a")
                {
                    returnInt = 5;
                }
                else if (numStr == "b")
                {
                    returnInt = 1;
                }
                else if (numStr == "c")
                {
                    returnInt = 1;
                }
            }
        }
        else if (kindStr == "2")
        {
            if (id1 == "hair")
            {
                if (numStr == "a")
                {
                    returnInt = 3;
                }
                else if (numStr == "b")
                {
                    returnInt = 1;
                }
            }
            else if (id1 == "option1")
            {
                if (numStr == "a")
                {
                    returnInt = 2;
                }
                else if (numStr == "b")
                {
                    returnInt = 1;
                }
            }
            else if (id1 == "option2")
            {
                if (numStr == "a")
                {
                    returnInt = 2;
                }
                else if (numStr == "b")
                {
                    returnInt = 1;
                }
            }
        }
        else if (kindStr == "3")
        {
            if (id1 == "hair")
            {
                if (numStr == "a")
                {
                    returnInt = 3;
                }
                else if (numStr == "b")
                {
                    returnInt = 4;
                }
                else if (numStr == "c")
                {
                    returnInt = 1;
                }
                else if (numStr == "d")
                {
                    returnInt = 4;
                }
                else if (numStr == "e")
                {
                    returnInt = 1;
                }
            }
        }
        else if (kindStr == "4")
        {
            if (id1 == "hair")
            {
                if (numStr == "a")
                {
                    returnInt = 2;
                }
                else if (numStr == "b")
                {
                    returnInt = 2;
                }
                else if (numStr == "c")
                {
                    returnInt = 2;
                }
                else if (numStr == "d")
                {
                    returnInt = 1;
                }
            }
            else if (id1 == "option1")
            {
                if (numStr == "a")
                {
                    returnInt = 4;
                }
                else if (numStr == "b")
                {
                    returnInt = 4;
                }
                else if (numStr == "c")
                {
                    returnInt = 4;
                }
                else if (numStr == "d")
                {
                    returnInt = 1;
                }
            }
        }
        else if (kindStr == "5")
        {
            if (id1 == "hair")
            {
                if (numStr == "a")
                {
                    returnInt = 2;
                }
                else if (numStr == "b")
                {
                    returnInt = 1;
                }
            }
            else if (id1 == "option1")
            {
                if (numStr == "a")
                {
                    returnInt = 3;
                }
                else if (numStr == "b")
                {
                    returnInt = 2;
                }
            }
        }

        return returnInt;
    }

    /// <summary>
    /// Scans forward from the current row, which is included, to the first row with the given
    /// status. If no row matches, the index runs past the list and the access throws.
    /// </summary>
    private void changeNextScriptIdFunction(string statusStr)
    {
        while (scriptData[nowScriptIdInt].status != statusStr)
        {
            nowScriptIdInt++;
        }
    }

    /// <summary>
    /// The button object's name must be "0", "1" or "2". It picks the love column here and the
    /// branch "select_N" below, and any other name fails in int.Parse.
    /// </summary>
    public void btnSelectCallback(GameObject obj)
    {
        Debug.Log(obj.name);

        buttonPanel.SetActive(false);

        //分岐数値
        int selectInt = 0;

        if (obj.name == "0")
        {
            selectInt = scriptData[nowScriptIdInt].select_1_love;
        }
        else if (obj.name == "1")
        {
            selectInt = scriptData[nowScriptIdInt].select_2_love;
        }
        else if (obj.name == "2")
        {
            selectInt = scriptData[nowScriptIdInt].select_3_love;
        }

        // The love value adds up in the _story_love pref. nowSelectLoveInt keeps only this choice,
        // which btnNextScriptCallback uses to pick the ending branch.
        PlayerPrefs.SetInt(Singleton.cId + "_story_love", PlayerPrefs.GetInt(Singleton.cId + "_story_love") + selectInt);
        PlayerPrefs.Save();

        nowSelectLoveInt = selectInt;

        // A love value of 3 plays the level-up sound, and every other value plays the tired sound.
        if (selectInt == 3)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_tired");
        }

        // For example, button "1" looks for "select_2" starting at the select row. The first row
        // of that branch is then shown, which moves the index past it.
        changeNextScriptIdFunction("select_" + (int.Parse(obj.name) + 1));
        nextScriptFunction();

			// Starts the 0.3 s timer that brings the Next button back after a choice.
			iTween.MoveTo(gameObject, iTween.Hash("x", 0, "delay", 0.3f, "time", 0.0f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "nextScriptEndFunction"));

    }
}
