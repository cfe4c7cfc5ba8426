/*
 * Runs the main play screen, where taps and an optional auto loop add score and distance toward
 * the current story's price, and reaching that price unlocks a story. Awake sends a player without
 * the first-run flag to the story loading scene; otherwise Start rebuilds the screen from
 * PlayerPrefs keys prefixed with Singleton.cId and from static Singleton fields. Update scrolls
 * the ground, runs a one-second tiredness tick, refreshes the distance display and still-image
 * positions, and counts down the fever gauge. Static flags such as countStopBool, tiredBool and
 * tiredStopBool pause different parts of this loop. Many steps continue through iTween oncomplete
 * callbacks, which are called by method name on this object, so those string names must match the
 * methods below.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;
using UnityTweetSharer;

/// <summary>
/// Uses the inspector-assigned objects below together with Singleton statics; the transforms Update
/// moves are assigned in Start, which Unity runs before the first Update.
/// </summary>
public class IndexScene : MonoBehaviour {

	public CommonUIObject commonUI;
	public CommonWindowObject commonWindow;
	public GameObject tapParticlePanel;
	public GameObject tapTextPanel;
	/// <summary>
	/// Length of the fever countdown in seconds; Update shows 5400 as 01:30:00.
	/// </summary>
	private const float feverNeedTime = 5400;
	private List<costume_class.Param> costumeList;
	private List<index_fukidashi_class.Param> fukidashiList;
	public GameObject feverTogeObject;
	public Sprite[] feverTogeSprite;
	public Text feverTimeText;
	public GameObject feverEffectPanel;
	/// <summary>
	/// Seconds left until the fever gauge is full. Update lowers it by frame time, and it is
	/// recomputed from the saved fever key on Start, on resume and when a fever ends.
	/// </summary>
	private float feverTimer=0;
	/// <summary>
	/// True while the gauge is full: Update stops counting down, and btnFeverCallback only starts a
	/// fever when this is set.
	/// </summary>
	private bool feverFullBool=false;
	/// <summary>
	/// Divisor on the enemy loop duration; initFeverFunction sets it to 2, halving the time between
	/// auto-spawned enemies.
	/// </summary>
	private float feverSpeedFloat=1;
	public GameObject fukidashiObject;
	public Text fukidashiText;
	/// <summary>
	/// True from the moment a speech balloon pops in until end2FukidashiFunction runs, so taps do
	/// not restart a balloon that is still showing.
	/// </summary>
	private bool fukidashiModeBool=false;
	public GameObject btnCureObject;
	public GameObject newStagePanel;
	public GameObject newStageText;
	/// <summary>
	/// Fraction of the current second. Update also adds secScoreFloat times this value to the shown
	/// distance, so the figure grows within a second as well as at each tick.
	/// </summary>
	private float oneSecFloat=0;
	public GameObject btnFeverObject;
	public GameObject btnTwetterObject;
	public GameObject howtoSetObject;
	public GameObject[] howtoObject;
	/// <summary>
	/// Taps counted while the saved tutorial step is 0; the tenth tap moves the tutorial to step 1.
	/// The count starts again at 0 whenever the scene loads.
	/// </summary>
	private int howtoTapInt=0;
	/// <summary>
	/// Current tutorial step set by howtoFunction. At step 2 the tiredness penalties and automatic
	/// cure are skipped, so the player must press the cure button; at step 3 OK shows no hint.
	/// </summary>
	private int howtoModeInt=0;
	public GameObject btnMore;
	public Sprite btnMoreSprite;
	public GameObject btnYobikomi;
	public GameObject btnYobikomiBg;
	
	public GameObject yusyaObject;
	public GameObject maouObject;
	public GameObject enemyObject;
	public GameObject backgroundSet;
	public GameObject btnStoryObject;
	public GameObject kyoriObject;
	public GameObject characterSetObject;
	public GameObject rightObject;
	public Transform rightTransform;
	public GameObject leftObject;
	public Transform leftTransform;
	public GameObject exObject;
	public Image kyoriTextImage;
	public Sprite kyoriAyumiSprite;
	public Text kyoriScoreText;
	public Image kyoriSucessImage;
	public Image kyoriFailureImage;
	public GameObject jimenObject;
	public Transform jimenTransform;
	/// <summary>
	/// Index into Singleton.storyPrice and the still list. Start reads it from prefs, or for a
	/// cleared game picks 1 to 18, because the integer Random.Range excludes its upper bound of 19.
	/// </summary>
	private int nowStoryInt=1;
	/// <summary>
	/// While nonzero, Update leaves the two still images where they are, so failure or story
	/// animations are not overwritten every frame.
	/// </summary>
	private int stopCharacterFlgInt=0;
	public GameObject btnAttack;
	/// <summary>
	/// Saved stage plus one. It shortens the auto enemy loop: stage value 1 gives 0.25*(13-1) = 3
	/// seconds per cycle.
	/// </summary>
	private int stageInt=0;
	public GameObject kenObject;
	public Texture[] kenTexture;
	/// <summary>
	/// Nonzero once every story is cleared. The display then shows total distance instead of the
	/// distance left to the next story.
	/// </summary>
	private int clearInt=0;
	/// <summary>
	/// Number of enemies spawned but not yet finished; the hero's attack animation turns off when
	/// it falls back to zero.
	/// </summary>
	private int nowAttackInt=0;
	public GameObject maouTsunoObject;
	public Sprite[] thumbnailStorySprite;
	public GameObject smokeParticle;
	public GameObject btnReview;
	public GameObject btnReviewBg;
	
	void Awake(){
		// A missing first-run flag means a new player: the counters are frozen, default level,
		// cure limit and story id are saved, and the story scene is loaded instead of this one.
		if(PlayerPrefs.GetInt(Singleton.cId+"_opFlg") != 1){
			Singleton.countStopBool=true;
			Singleton.tiredStopBool=true;
			PlayerPrefs.SetInt(Singleton.cId+"_character_level_int",1);
			PlayerPrefs.SetInt(Singleton.cId+"_cure_limit_int",1);
			DateTime stampDate = DateTime.Now;
			// Saves the start time as year/month/day hour:minute:second, with every field after
			// the year padded to two digits, so a month of 3 is written as "03".
			PlayerPrefs.SetString(Singleton.cId+"_start_date",stampDate.Year+"/"+stampDate.Month.ToString().PadLeft(2, '0')+"/"+stampDate.Day.ToString().PadLeft(2, '0')+" "+stampDate.Hour.ToString().PadLeft(2, '0')+":"+stampDate.Minute.ToString().PadLeft(2, '0')+":"+stampDate.Second.ToString().PadLeft(2, '0'));
			PlayerPrefs.SetInt(Singleton.cId+"_story_id",1);
			PlayerPrefs.Save();
			Singleton.storyModeInt=3;
			Application.LoadLevel("StoryLoadingScene");
		}else{
			// runBool is static and survives scene reloads, so score resume and ad objects are
			// created once per app run, not on every return to this scene.
			if(!Singleton.runBool){
				commonUI.resumeScoreFunction();
				Singleton.runBool=true;
				GameObject nendIcon1=(GameObject) Instantiate(Resources.Load("Prefabs/NendIcon"+Singleton.cId+"/NendAdIconNormal_1"));
				GameObject nendIcon2=(GameObject) Instantiate(Resources.Load("Prefabs/NendIcon"+Singleton.cId+"/NendAdIconNormal_2"));
				GameObject admobmanager=(GameObject) Instantiate(Resources.Load("Prefabs/AdMobManager"));
				// Removes Unity's "(Clone)" suffix, because btnMoreCallback finds this object by
				// the exact name "AdMobManager".
				admobmanager.name="AdMobManager";
			}
		}
		// Stays true while this scene exists; OnDestroy sets it back to false.
		Singleton.tiredIndexBool=true;
	}
	
	void OnDestroy(){
		Singleton.tiredIndexBool=false;
	}
	
	/// <summary>
	/// Frame time does not count the time the app spent in the background. On resume the timer is
	/// therefore rebuilt from the saved fever time, whatever the gauge state is.
	/// </summary>
	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus == true) {
		} else {
			feverTimer = IndexScene.feverNeedTime - Singleton.getTimeFunction(Singleton.cId+"_FeverTimeString");
		}
	}
	
	// Update is called once per frame
	void Update () {
		//jimen
		if(!Singleton.tiredBool && !Singleton.countStopBool){
			// The ground moves left 3 units a frame and jumps from -480 back to -200, giving a
			// 280-unit loop. It only scrolls while the player is not tired and the counters are
			// running.
			if(jimenTransform.localPosition.x <= -480){
				jimenTransform.localPosition = new Vector3(-200,jimenTransform.localPosition.y,jimenTransform.localPosition.z);
			}else{
				jimenTransform.localPosition = new Vector3(jimenTransform.localPosition.x-3,jimenTransform.localPosition.y,jimenTransform.localPosition.z);
			}
		}
		const float oneSec=1;
		oneSecFloat+=Time.deltaTime;
		//1sec
		if(oneSecFloat >= oneSec){
			oneSecFloat=0;
			// Tiredness cycle. At second 60 the player becomes tired with a random penalty of 0 to
			// 5. From 61 to 119, every sixth second (66, 72 … 114) deducts score with mode 1. At
			// 120 or later a mode 2 deduction runs, and tiredCureFunction resets the count to 0.
			if(!Singleton.tiredStopBool){
				Singleton.tiredCountInt++;
				//tiredStart
				if(Singleton.tiredCountInt == 60){
					Singleton.tiredPenaltyInt=UnityEngine.Random.Range(0,6);
					Singleton.tiredCounterInt=0;
					Singleton.tiredBool=true;
					tiredInitFunction();
					Singleton.totalTiredFloat++;
				//tiredMiss
				}else if(Singleton.tiredCountInt >= 120 && howtoModeInt != 2){
					Singleton.tiredCounterInt++;
					tiredDeleteScoreFunction(2);
					tiredCureFunction();
				//tired
				}else if(Singleton.tiredCountInt > 60 && Singleton.tiredCountInt%6==0 && howtoModeInt != 2){
					Singleton.tiredCounterInt++;
					tiredDeleteScoreFunction(1);
				}
			}
		}
		//story
		if(!Singleton.countStopBool){
			// After all stories are cleared there is no target, so the running total is shown
			// instead.
			if(clearInt>0){
				kyoriScoreText.text=String.Format("{0:#,0}", (ulong)(Singleton.totalDistanceFloat+(Singleton.secScoreFloat*oneSecFloat)));
			}else{
				// Reaching the current story's price switches the screen into the unlocked-story
				// state.
				if(Singleton.storyPrice[nowStoryInt] <= Singleton.totalDistanceFloat){
					if(!Singleton.countStopBool){
						initStoryFunction();
					}
				}else{
					ulong oldKyoriULong=(ulong)(Singleton.totalDistanceFloat+(Singleton.secScoreFloat*oneSecFloat));
					ulong kyoriULong=0;

					// Both values are unsigned, so subtracting a larger distance would wrap
					// around. With price 1000 and distance 1200 the remaining distance is set to 0
					// instead.
					if(Singleton.storyPrice[nowStoryInt] < oldKyoriULong){
						kyoriULong=0;
					}else{
						kyoriULong=Singleton.storyPrice[nowStoryInt]-oldKyoriULong;
					}
					if(kyoriULong <= 0){
						kyoriULong=0;
						kyoriScoreText.text=String.Format("{0:#,0}", 0);
					}else{
						kyoriScoreText.text=String.Format("{0:#,0}", kyoriULong);
					}

					// Progress from 0 to 1 slides the stills from ±160 to the center. With price
					// 1000 and distance 250, the left still sits at 120 and the right still at
					// -120.
					float percent=(float)oldKyoriULong/(float)Singleton.storyPrice[nowStoryInt];
					if(percent< 0){
						percent=0;
					}else if(percent > 1){
						percent=1;
					}
					
					if(stopCharacterFlgInt == 0){
						leftTransform.localPosition=new Vector3(160-(160*percent),0,0);
						rightTransform.localPosition=new Vector3(-160+(160*percent),0,0);
					}
				}
			}
		}else{
			if(clearInt>0){
				kyoriScoreText.text=String.Format("{0:#,0}", Singleton.totalDistanceFloat);
			}else{
				if(Singleton.storyPrice[nowStoryInt] <= Singleton.totalDistanceFloat){
					if(!Singleton.countStopBool){
						initStoryFunction();
					}
				}else{
					ulong kyoriULong=0;
					if(Singleton.storyPrice[nowStoryInt] < Singleton.totalDistanceFloat){
						kyoriULong=0;
					}else{
						kyoriULong=Singleton.storyPrice[nowStoryInt]-Singleton.totalDistanceFloat;
					}
					if(kyoriULong <= 0){
						kyoriULong=0;
						kyoriScoreText.text=String.Format("{0:#,0}", 0);
					}else{
						kyoriScoreText.text=String.Format("{0:#,0}", kyoriULong);
					}
					
					float percent=(float)Singleton.totalDistanceFloat/(float)Singleton.storyPrice[nowStoryInt];
					if(percent< 0){
						percent=0;
					}else if(percent > 1){
						percent=1;
					}

					if(stopCharacterFlgInt == 0){
						leftTransform.localPosition=new Vector3(160-(160*percent),0,0);
						rightTransform.localPosition=new Vector3(-160+(160*percent),0,0);
					}
				}
			}
		}
		//feverTime
		if(!feverFullBool){
			feverTimer -= Time.deltaTime;
			//feverfull
			if(feverTimer <= 0f && !Singleton.feverRunBool){
				feverTimer=0;
				feverFullBool=true;
				feverTimeText.text="FULL";
				feverTogeObject.GetComponent<Image>().sprite=feverTogeSprite[1];
				
				iTween.RotateTo(feverTogeObject, iTween.Hash("z",-720,"time",6.0,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.loop,"islocal",true));

			}else if(!Singleton.feverRunBool){
				//fevertimer
				double minute = Math.Floor(feverTimer/60);
				double hour = Math.Floor(minute/60);
				minute %= 60;
				double second = Math.Floor(feverTimer%60);
				feverTimeText.text=string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
				
			}else{
				feverTimeText.text=Singleton.feverCountInt+" SEC";
			}
		}
	}
	//cure
	public void tiredBtnCureCallback(){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
		tiredCureFunction();
		startFukidashiFunction("thanks");
		Singleton.totalMassageFloat++;
		// tiredCounterInt is still 0 when the player cured before the first penalty tick, so the
		// random penalty chosen at tiredness start is passed on instead.
		if(Singleton.tiredCounterInt == 0){
			commonUI.tiredDeleteArchiveFunction(Singleton.tiredPenaltyInt,0,0,2);
		}else{
			commonUI.tiredDeleteScoreFunction(0,0,3);
		}
		// With tapScoreFloat 25, the score, the distance and the all-time score each grow by 250,
		// and "+250" floats up.
		ulong addScoreULong=Singleton.tapScoreFloat*10;
		Singleton.totalScoreFloat+=addScoreULong;
		Singleton.totalDistanceFloat+=addScoreULong;
		Singleton.allScoreFloat+=addScoreULong;
		GameObject scoretextobj = (GameObject) Instantiate(Resources.Load("Prefabs/tapScoreText"));
		scoretextobj.transform.parent=tapTextPanel.transform;
		scoretextobj.transform.localPosition=new Vector3(UnityEngine.Random.Range(-48, 48),UnityEngine.Random.Range(0, 64),0);
		scoretextobj.transform.localScale=new Vector3(1,1,1);
		scoretextobj.GetComponent<Text>().text="+"+String.Format("{0:#,0}", addScoreULong);
		// iTween calls destroyObjectFunction by name when the rise ends, removing the floating
		// text object.
		iTween.MoveTo(scoretextobj, iTween.Hash("y", scoretextobj.transform.localPosition.y+8, "time", 1.3, "easetype", iTween.EaseType.easeOutExpo, "islocal", true, "oncomplete", "destroyObjectFunction", "oncompleteparams", scoretextobj, "onCompleteTarget", gameObject));

		// In tutorial step 2, curing is the task being taught, so the tutorial moves on to its
		// final step.
		if(howtoModeInt == 2){
			howtoObject[2].SetActive(false);
			howtoFunction(3);
		}
	}
	//tiredInit
	public void tiredInitFunction(){
		if(Singleton.tiredBool){
			Singleton.countStopBool=true;
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_live_3");
			btnCureObject.SetActive(true);
			commonUI.attentionImage.SetActive(true);
			// Any balloon tween is stopped and the balloon hidden, and fukidashiModeBool is
			// cleared here, because end2FukidashiFunction will no longer run to clear it.
			iTween.Stop(fukidashiObject);
			fukidashiObject.transform.localScale=new Vector3(0,0,0);
			fukidashiModeBool=false;
			// The cure button starts at scale 0 and pops in with an overshoot.
			btnCureObject.transform.localScale=new Vector3(0,0,0);
			iTween.ScaleTo(btnCureObject, iTween.Hash("x",1,"y",1,"z",1,"time",0.3,"easetype",iTween.EaseType.easeOutBack,"islocal",true));
			yusyaObject.GetComponent<Animator>().SetBool("tired",true);
			maouObject.GetComponent<Animator>().SetBool("tired",true);
		}else{
			btnCureObject.SetActive(false);
			commonUI.attentionImage.SetActive(false);
		}
	}
	
	//tired cure
	public void tiredCureFunction(){
		Singleton.countStopBool=false;
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_live_2");
		Singleton.tiredBool=false;
		Singleton.tiredCountInt=0;
		btnCureObject.SetActive(false);
		commonUI.attentionImage.SetActive(false);
		yusyaObject.GetComponent<Animator>().SetBool("tired",false);
		maouObject.GetComponent<Animator>().SetBool("tired",false);
	}
	
	//tiredscore
	public void tiredDeleteScoreFunction(int mode=0){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_tired");
		ulong addScoreULong=commonUI.tiredDeleteScoreFunction(0,0,mode);
		
		GameObject scoretextobj = (GameObject) Instantiate(Resources.Load("Prefabs/tapScoreText"));
		scoretextobj.transform.parent=tapTextPanel.transform;
		scoretextobj.transform.localPosition=new Vector3(UnityEngine.Random.Range(-48, 48),UnityEngine.Random.Range(0, 64),0);
		scoretextobj.transform.localScale=new Vector3(1,1,1);
		scoretextobj.GetComponent<Text>().text="-"+String.Format("{0:#,0}", addScoreULong);
		iTween.MoveTo(scoretextobj, iTween.Hash("y", scoretextobj.transform.localPosition.y+8, "time", 1.3, "easetype", iTween.EaseType.easeOutExpo, "islocal", true, "oncomplete", "destroyObjectFunction", "oncompleteparams", scoretextobj, "onCompleteTarget", gameObject));
	}
	
	// Use this for initialization
	void Start () {
		// A cleared game replays a random story picture; otherwise the saved story id is used.
		clearInt=PlayerPrefs.GetInt(Singleton.cId+"_story_clear");
		if(clearInt == 0){
			nowStoryInt=PlayerPrefs.GetInt(Singleton.cId+"_story_id");
		}else{
			nowStoryInt=UnityEngine.Random.Range(1,19);
		}
		// The still entry holds two comma-separated file names. The third dash-separated part of
		// the first file's base name chooses which image is added to the background last.
		string[] fileStr=Singleton.getStillStringFunction(nowStoryInt-1).Split(',');
		string[] commandStr=fileStr[0].Split('.')[0].Split('-');
		//0は右
		rightObject = (GameObject)Instantiate(Resources.Load("Prefabs/stillImage"));
		rightObject.GetComponent<Image>().sprite = Singleton.ReadSprite("Textures/still/"+fileStr[0], 800, 1024);
		// Each still is tinted solid black, as a silhouette, until initStoryFunction or the
		// all-clear layout turns it back to white.
		rightObject.GetComponent<Image>().color=new Color(0, 0, 0, 1f);
		leftObject = (GameObject)Instantiate(Resources.Load("Prefabs/stillImage"));
		leftObject.GetComponent<Image>().sprite = Singleton.ReadSprite("Textures/still/"+fileStr[1], 800, 1024);
		leftObject.GetComponent<Image>().color=new Color(0, 0, 0, 1f);
		// A newly parented UI object becomes the last child and is drawn on top, so "u" puts the
		// right image over the left, and any other value puts the left image on top.
		if(commandStr[2] == "u"){
			leftObject.transform.parent=backgroundSet.transform;
			rightObject.transform.parent=backgroundSet.transform;
		}else{
			rightObject.transform.parent=backgroundSet.transform;
			leftObject.transform.parent=backgroundSet.transform;
		}
		// These starting positions match zero progress in Update's formula.
		leftObject.transform.localPosition=new Vector3(160,0,0);
		leftObject.transform.localScale=new Vector3(1,1,1);
		rightObject.transform.localPosition=new Vector3(-160,0,0);
		rightObject.transform.localScale=new Vector3(1,1,1);
		leftTransform=leftObject.transform;
		rightTransform=rightObject.transform;
		// The story button bobs continuously, even while hidden, so it is already moving when
		// initStoryFunction shows it.
		iTween.MoveTo(btnStoryObject, iTween.Hash("y",95,"time",1,"easetype",iTween.EaseType.easeInOutQuad,"looptype",iTween.LoopType.pingPong,"islocal", true));
		tiredInitFunction();
		btnStoryObject.SetActive(false);
		kyoriObject.SetActive(true);

		//stocyStart
		if(clearInt == 0){
			// The saved nextStory flag is 1 when a story was unlocked but not yet opened, so a
			// reload returns to the unlocked state even if the distance fell below the price.
			if(Singleton.storyPrice[nowStoryInt] <= Singleton.totalDistanceFloat || PlayerPrefs.GetInt(Singleton.cId+"_nextStory") == 1){
				initStoryFunction();
			}else{
				// Normal BGM is skipped when a fever resumes below or the player is tired, since
				// tiredInitFunction has already switched the music.
				if(!(Singleton.feverCountInt > 0 && PlayerPrefs.GetInt(Singleton.cId+"_nextStory") == 0) && !Singleton.tiredBool){
					SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_live_2");
				}
			}
		}else{
			if(!(Singleton.feverCountInt > 0 && PlayerPrefs.GetInt(Singleton.cId+"_nextStory") == 0) && !Singleton.tiredBool){
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_live_2");
			}
		}

		//jimen
		jimenTransform=jimenObject.transform;
			
		//Language
		SmartCultureInfo systemLanguage = LanguageManager.Instance.GetSupportedSystemLanguage();
		if (systemLanguage != null) {
			LanguageManager.Instance.ChangeLanguage (systemLanguage);
		}
		// An empty saved fever time, as written after a review or a shared post, leaves the timer
		// at 0 so the gauge fills on the first Update.
		if(PlayerPrefs.GetString(Singleton.cId+"_FeverTimeString") != string.Empty){
			feverTimer = IndexScene.feverNeedTime - Singleton.getTimeFunction(Singleton.cId+"_FeverTimeString");
		}else{
			feverTimer=0;
		}
		
		// A sheet named "fukidashi_" plus the character id must exist and have lines; otherwise
		// .list or the balloon's random pick fails.
		fukidashiList = Resources.Load<index_fukidashi_class>("ExcelData/index_fukidashi").sheets.Find(sheet => sheet.name.Equals("fukidashi_"+Singleton.cId)).list;
		fukidashiObject.transform.localScale=new Vector3(0,0,0);
		
		costumeList = Resources.Load<costume_class>("ExcelData/costume").sheets.Find(sheet => sheet.name.Equals("costume_"+Singleton.cId)).list;
		// The saved costume number indexes kenTexture directly, so it must be within the array.
		kenObject.GetComponent<Renderer>().material.mainTexture=kenTexture[PlayerPrefs.GetInt(Singleton.cId+"_character_costume_int")];
		stageInt=PlayerPrefs.GetInt(Singleton.cId+"_stage_int")+1;
		
		iTween.ScaleTo(feverEffectPanel.transform.FindChild("togeImage").gameObject, iTween.Hash("x",1.2f,"y",1.2f,"z",1.2f, "time",0.2, "easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,"islocal",true));
		iTween.ScaleTo(feverEffectPanel.transform.FindChild("textImage").gameObject, iTween.Hash("x",0.8f,"y",0.8f,"z",0.8f, "time",0.2, "easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,"islocal",true));
		
		iTween.RotateTo(btnYobikomiBg, iTween.Hash("z",-720,"time",6.0,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.loop,"islocal",true));
		
		iTween.RotateTo(btnReviewBg, iTween.Hash("z",-720,"time",6.0,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.loop,"islocal",true));
		
		// The share offer only appears while the gauge is counting down, because its reward
		// empties the timer. getNewDateFunction on the saved share date decides whether it may be
		// offered again.
		if(!Singleton.feverRunBool && feverTimer > 0 && Singleton.getNewDateFunction(Singleton.cId+"_YobikomiDate")){
			btnYobikomi.SetActive(true);
			btnReview.SetActive(false);
		}else{
			btnYobikomi.SetActive(false);
			btnReview.SetActive(false);
			// The review offer only appears when the share offer is unavailable by date, the
			// review bonus was never taken, the game is not cleared, the story is at least 5, and
			// the gauge is counting down.
			if(Singleton.getNewDateFunction(Singleton.cId+"_YobikomiDate") == false && PlayerPrefs.GetInt(Singleton.cId+"_ReviewBonus") == 0 && clearInt == 0 && nowStoryInt >= 5 && !Singleton.feverRunBool && feverTimer > 0){
				btnReview.SetActive(true);
			}
		}
		btnMoreMoveFunction(btnMore);
		if(Singleton.getLanguageFunction() != "ja"){
		}
		//AdMob Start
		if(!Singleton.feverRunBool && feverTimer > 0){
			btnMore.SetActive(true);
		}else{
			btnMore.SetActive(false);
		}

		// The new-stage banner slides in from x 320 to 0, waits one second, then leaves toward
		// -320; endNewStageFunction then restores the distance display. The static flag is cleared
		// so the banner only shows once.
		if(Singleton.newStageBool){
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
			newStagePanel.SetActive(true);
			kyoriScoreText.transform.gameObject.SetActive(false);
			kyoriTextImage.transform.gameObject.SetActive(false);
			newStageText.transform.localPosition=new Vector3(320,48,0);
			iTween.MoveTo(newStageText, iTween.Hash("x",0,"time",0.3, "easetype", iTween.EaseType.easeOutQuad,"islocal", true));
			iTween.MoveTo(newStageText, iTween.Hash("x",-320, "delay",1, "time",0.4, "easetype", iTween.EaseType.easeInBack,"islocal", true,"oncomplete", "endNewStageFunction", "oncompleteparams", newStagePanel, "onCompleteTarget", gameObject));
			Singleton.newStageBool=false;
		}else{
			newStagePanel.SetActive(false);
		}
		
		//story failure
		if(Singleton.failureStoryInt == 1){
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_tired");
			Singleton.failureStoryInt=0;
			stopCharacterFlgInt=1;
			leftObject.transform.localPosition=new Vector3(0,0,0);
			rightObject.transform.localPosition=new Vector3(0,0,0);
			iTween.MoveTo(leftObject, iTween.Hash("x",80,"time",1,"easetype",iTween.EaseType.easeOutQuad,"islocal",true));
			iTween.MoveTo(rightObject, iTween.Hash("x",-80,"time",1,"easetype",iTween.EaseType.easeOutQuad,"islocal",true,"oncomplete", "endFailureFunction", "oncompleteparams", rightObject, "onCompleteTarget", gameObject));
			GameObject scoretextobj = (GameObject) Instantiate(Resources.Load("Prefabs/tapScoreText"));
			scoretextobj.transform.parent=tapTextPanel.transform;
			scoretextobj.transform.localPosition=new Vector3(UnityEngine.Random.Range(-48, 48),UnityEngine.Random.Range(0, 64),0);
			scoretextobj.transform.localScale=new Vector3(1,1,1);
			// The floating figure is half the story price, so a price of 1000 shows "-500".
			scoretextobj.GetComponent<Text>().text="-"+String.Format("{0:#,0}", (ulong)((float)Singleton.storyPrice[nowStoryInt]/2));
			iTween.MoveTo(scoretextobj, iTween.Hash("y", scoretextobj.transform.localPosition.y+8, "time", 1.3, "easetype", iTween.EaseType.easeOutExpo, "islocal", true, "oncomplete", "destroyObjectFunction", "oncompleteparams", scoretextobj, "onCompleteTarget", gameObject));
			kyoriScoreText.transform.gameObject.SetActive(false);
			kyoriTextImage.transform.gameObject.SetActive(false);
			kyoriFailureImage.transform.gameObject.SetActive(true);
			kyoriFailureImage.transform.localScale=new Vector3(0,0,0);
			iTween.ScaleTo(kyoriFailureImage.transform.gameObject, iTween.Hash("x",1,"y",1,"z",1,"time",0.6,"easetype",iTween.EaseType.easeOutBack,"islocal",true));
			// Started by name; after 3 seconds it hides the failure image and shows the distance
			// again.
			StartCoroutine("endFailureTextFunction");
		}else{
			kyoriFailureImage.transform.gameObject.SetActive(false);
		}
		
		//story success
		if(Singleton.failureStoryInt == 2){
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
			Singleton.failureStoryInt=0;
			kyoriScoreText.transform.gameObject.SetActive(false);
			kyoriTextImage.transform.gameObject.SetActive(false);
			kyoriSucessImage.transform.gameObject.SetActive(true);
			kyoriSucessImage.transform.localScale=new Vector3(0,0,0);
			iTween.ScaleTo(kyoriSucessImage.transform.gameObject, iTween.Hash("x",1,"y",1,"z",1,"time",0.6,"easetype",iTween.EaseType.easeOutBack,"islocal",true));
			StartCoroutine("endSucessTextFunction");
		}else{
			kyoriSucessImage.transform.gameObject.SetActive(false);
		}
		//feverInit
		if(Singleton.feverCountInt > 0 && PlayerPrefs.GetInt(Singleton.cId+"_nextStory") == 0){
			initFeverFunction();
		}
		//howto
		int howtoStartInt=PlayerPrefs.GetInt(Singleton.cId+"_howto_int");
		// Steps 0 to 2 resume the tutorial. Step 2 sets the tiredness count to 59, so the next
		// tick makes the player tired and the cure lesson can start at once; earlier steps freeze
		// tiredness.
		if(howtoStartInt <= 2){
			if(howtoStartInt == 2){
				Singleton.tiredStopBool=false;
				Singleton.tiredCountInt=59;
			}else{
				Singleton.tiredStopBool=true;
			}
			howtoFunction(howtoStartInt);
			iTween.MoveTo(howtoSetObject, iTween.Hash("y",8,"time",0.3,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,"islocal", true));
		}else{
			howtoSetObject.SetActive(false);
		}
		
		// The shared window's buttons go to the callbacks at the end of this class: Yes shares, No
		// asks for a review, and OK shows the tutorial hint.
		commonWindow.btnYesEvent += commonWindowBtnYesCallback;
		commonWindow.btnNoEvent += commonWindowBtnNoCallback;
		commonWindow.btnOkEvent += commonWindowBtnOkCallback;
		//autoTap
		if(Singleton.secScoreFloat > 0){
			addEnemyLoopFunction();
		}
		//AllClear
		if(clearInt > 0){
			kyoriTextImage.GetComponent<Image>().sprite=kyoriAyumiSprite;
			maouObject.transform.localPosition=new Vector3(-66,15,0);
			maouObject.transform.eulerAngles=new Vector3(0,90,0);
			maouTsunoObject.SetActive(false);
			stopCharacterFlgInt=1;
			backgroundSet.transform.FindChild("backgroundImage").transform.gameObject.SetActive(true);
			backgroundSet.transform.FindChild("backgroundImage").transform.gameObject.GetComponent<Image>().color=new Color(1f,(200f/255f),(200f/255f),1f);
			kyoriObject.GetComponent<Image>().enabled=true;
			
			if(exObject != null){
				exObject.SetActive(true);
			}
			
			if(rightObject != null){
				
				rightObject.transform.localPosition=new Vector3(0,0,0);
				rightObject.GetComponent<Image>().color=new Color(1f,1f,1f,1f);
				leftObject.transform.localPosition=new Vector3(0,0,0);
				leftObject.GetComponent<Image>().color=new Color(1f,1f,1f,1f);
			}
		}
	}
	
	//new-stage
	public void endNewStageFunction(GameObject go){
		newStagePanel.SetActive(false);
		kyoriScoreText.transform.gameObject.SetActive(true);
		kyoriTextImage.transform.gameObject.SetActive(true);
	}

	//story
	IEnumerator endSucessTextFunction(){
		yield return new WaitForSeconds (1.5f);
		// Tiredness only resumes when no story is waiting to be opened.
		if(PlayerPrefs.GetInt(Singleton.cId+"_nextStory") == 0){
			Singleton.tiredStopBool=false;
		}
		kyoriSucessImage.transform.gameObject.SetActive(false);
		kyoriFailureImage.transform.gameObject.SetActive(false);
		kyoriScoreText.transform.gameObject.SetActive(true);
		kyoriTextImage.transform.gameObject.SetActive(true);
		int clearedStoryInt;
		// Cleared players get thumbnail index 18 for the final story, since clearedStoryInt - 1
		// indexes the sprite and text.
		if(clearInt > 0){
			clearedStoryInt=19;
		}else{
			clearedStoryInt=nowStoryInt;
		}

		// Window mode 4 shows the text and thumbnail of the cleared story; its Yes button leads to
		// btnYesTweetFunction and its No button to clearReviewFunction.
		commonWindow.initWindowFunction(4);
		commonWindow.howtoInfoText.text=LanguageManager.Instance.GetTextValue("sucess_info_"+(clearedStoryInt-1));
		commonWindow.howtoPhotoImage.sprite=thumbnailStorySprite[clearedStoryInt-1];
		commonWindow.btnYes.transform.FindChild("Text").GetComponent<Text>().text=LanguageManager.Instance.GetTextValue("sucess_btn_yes");
		commonWindow.btnNo.transform.FindChild("Text").GetComponent<Text>().text=LanguageManager.Instance.GetTextValue("sucess_btn_no");
	}
	
	//story
	IEnumerator endFailureTextFunction(){
		// Same restore as the success path, but after 3 seconds, which leaves time for the failure
		// slide and its pop-in.
		yield return new WaitForSeconds (3);
		if(PlayerPrefs.GetInt(Singleton.cId+"_nextStory") == 0){
			Singleton.tiredStopBool=false;
		}
		kyoriSucessImage.transform.gameObject.SetActive(false);
		kyoriFailureImage.transform.gameObject.SetActive(false);
		kyoriScoreText.transform.gameObject.SetActive(true);
		kyoriTextImage.transform.gameObject.SetActive(true);
	}
	
	//story
	public void endFailureFunction(GameObject go){
		stopCharacterFlgInt=0;
	}
	
	//btnHeart
	public void btnHeartCallback(){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
		Singleton.storyModeInt=0;
		Singleton.storyCharacterInt=Singleton.cId;
		Singleton.storyIdInt=nowStoryInt;
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StoryLoadingScene",0.3f);
	}
	
	//endenemy
	public void endEnemyFunction(GameObject go){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_attack");
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_zan");
		//eff
		GameObject effectparticle = (GameObject) Instantiate(Resources.Load("Prefabs/heartParticle"));
		effectparticle.transform.parent=tapParticlePanel.transform;
        effectparticle.transform.localPosition=new Vector3(UnityEngine.Random.Range(-48, 48),UnityEngine.Random.Range(0, 64),0);
        effectparticle.transform.localScale=new Vector3(1,1,1);
		Destroy(effectparticle, effectparticle.GetComponent<ParticleSystem>().duration);

		// The enemy's animator is turned off so that the random impulse and spin from its
		// rigidbody decide its motion.
		go.GetComponent<Animator>().enabled=false;
		nowAttackInt--;
		// When the last enemy in flight is done, the hero stops attacking; the count is clamped at
		// 0.
		if(nowAttackInt <= 0){
			nowAttackInt=0;
			yusyaObject.GetComponent<Animator>().SetBool("attack",false);
		}
		go.GetComponent<Rigidbody>().AddRelativeForce (new Vector3(-10-UnityEngine.Random.Range(300, -300), 10+UnityEngine.Random.Range(10, 100), -10-UnityEngine.Random.Range(-40, -100)), ForceMode.Impulse);
		go.GetComponent<Rigidbody>().AddRelativeTorque (new Vector3(UnityEngine.Random.Range(360, -360), UnityEngine.Random.Range(360, -360), UnityEngine.Random.Range(360, -360)), ForceMode.Impulse);
	}
	
	//story
	public void initStoryFunction(){
		// Entered when the price is reached. The stills are locked, tiredness is cured, counters
		// and tiredness ticks are frozen, and all music stops.
		stopCharacterFlgInt=1;
		if(Singleton.tiredBool){
			tiredCureFunction();
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
		SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
		Singleton.countStopBool=true;
		Singleton.tiredStopBool=true;
		// Only the first entry, with no story pending and the gauge not full, ends a running fever
		// and restarts the fever countdown from now. StopCoroutine by name works because
		// initFeverFunction starts it by name.
		if(PlayerPrefs.GetInt(Singleton.cId+"_nextStory") == 0 && !feverFullBool){
			SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
			StopCoroutine("startFeverFunction");
			feverSpeedFloat=1;
			feverEffectPanel.SetActive(false);
			Singleton.setTimeFunction(Singleton.cId+"_FeverTimeString");
			feverTimer = IndexScene.feverNeedTime - Singleton.getTimeFunction(Singleton.cId+"_FeverTimeString");
			Singleton.feverCountInt=0;
		}
		
		// Saving the flag lets Start return to this state after a reload until the story is
		// opened.
		PlayerPrefs.SetInt(Singleton.cId+"_nextStory",1);
		PlayerPrefs.Save();
		btnStoryObject.SetActive(true);
		kyoriObject.SetActive(false);

		backgroundSet.transform.FindChild("backgroundImage").transform.gameObject.SetActive(true);
		backgroundSet.transform.FindChild("backgroundImage").transform.gameObject.GetComponent<Image>().color=new Color(1f,(200f/255f),(200f/255f),1f);
		
		btnStoryObject.transform.localScale=new Vector3(0,0,0);
		iTween.ScaleTo(btnStoryObject, iTween.Hash("x",1,"y",1,"z",1,"time",1.2,"easetype",iTween.EaseType.easeOutElastic,"islocal", true));
		
		if(exObject != null){
			exObject.SetActive(true);
		}
		// Any running failure slide is stopped before the stills are centered, which also keeps
		// its endFailureFunction callback from clearing stopCharacterFlgInt.
		iTween.Stop(rightObject);
		rightObject.transform.localPosition=new Vector3(0,0,0);
		rightObject.GetComponent<Image>().color=new Color(1f,1f,1f,1f);
		iTween.Stop(leftObject);
		leftObject.transform.localPosition=new Vector3(0,0,0);
		leftObject.GetComponent<Image>().color=new Color(1f,1f,1f,1f);
		// The two characters walk toward each other over one second; the demon king's tween then
		// calls endMaouMoveFunction.
		iTween.MoveTo(maouObject,iTween.Hash("x",32,"time",1,"easetype",iTween.EaseType.linear,"islocal",true,"oncomplete", "endMaouMoveFunction", "oncompleteparams", maouObject, "onCompleteTarget", gameObject));
		iTween.MoveTo(yusyaObject,iTween.Hash("x",-32,"time",1,"easetype",iTween.EaseType.linear,"islocal",true));
		
		iTween.MoveBy(jimenObject, iTween.Hash("x",-1.4,"time",1.3,"easetype",iTween.EaseType.easeOutQuad,"islocal", true));
		maouObject.GetComponent<Animator>().SetBool("stand",true);
	}
	
	//story
	public void endMaouMoveFunction(GameObject go){
		maouObject.GetComponent<Animator>().SetBool("stand",true);
		yusyaObject.GetComponent<Animator>().SetBool("stand",true);
	}
	
	//moreBtn
	public void btnMoreCallback(){
		// Depends on the object Awake named "AdMobManager". If the interstitial has not loaded, a
		// dialog is shown instead, with an empty callback.
		AdMobManager admobmanager=GameObject.Find("AdMobManager").GetComponent<AdMobManager>();
		if(admobmanager.interstitial2.IsLoaded()){
			admobmanager.interstitial2.Show();
		}else{
			DialogManager.Instance.SetLabel("YES","NO","OK");
			DialogManager.Instance.ShowSubmitDialog(
			string.Empty,
				LanguageManager.Instance.GetTextValue("dialog_loadAd"),(result)=>{
			});
		}
	}
	
	//btnReview
	public void btnReviewCallback(){
		DialogManager.Instance.SetLabel(LanguageManager.Instance.GetTextValue("dialog_btn_review"),LanguageManager.Instance.GetTextValue("dialog_btn_no"),"OK");
		DialogManager.Instance.ShowSelectDialog(
		LanguageManager.Instance.GetTextValue("dialog_review_title"),LanguageManager.Instance.GetTextValue("dialog_review_info"),(result)=>{
			//yes
			if(result.ToString() == "True"){
				btnReview.SetActive(false);
				btnMore.GetComponent<Image>().enabled=false;
				// The review reward empties the fever timer and its saved time, so the gauge fills
				// on the next frame. The bonus flag keeps Start from offering the review again.
				feverTimer=0;
				PlayerPrefs.SetString(Singleton.cId+"_FeverTimeString",string.Empty);
				PlayerPrefs.SetInt(Singleton.cId+"_ReviewBonus",1);
				Singleton.deleteNotificationsFunction();
				PlayerPrefs.Save();
				btnFeverObject.SetActive(false);
				StartCoroutine("endReviewCallback");
			//no
			}else if(result.ToString() == "False"){
			}}
		);
	}

	/// <summary>
	/// The short waits open the store page after the dialog has closed, then show the fever button
	/// again.
	/// </summary>
	IEnumerator endReviewCallback(){
		yield return new WaitForSeconds (0.2f);
		Application.OpenURL(Singleton.getAppStoreString());
		yield return new WaitForSeconds (0.2f);
		btnFeverObject.SetActive(true);
	}
	
	//btnCallback
	public void btnYobikomiCallback(){
		DialogManager.Instance.SetLabel(LanguageManager.Instance.GetTextValue("dialog_btn_tweet"),LanguageManager.Instance.GetTextValue("dialog_btn_no"),"OK");
		DialogManager.Instance.ShowSelectDialog(
		LanguageManager.Instance.GetTextValue("dialog_tweet_title"),LanguageManager.Instance.GetTextValue("dialog_tweet_info"),(result)=>{
			//yes
			if(result.ToString() == "True"){
				StartCoroutine("btnYobikomiRunCallback");
			//no
			}else if(result.ToString() == "False"){
			}}
		);
	}
	
	/// <summary>
	/// The share and ad buttons are hidden before the screenshot and shown again after the post is
	/// started. The 1.2-second wait gives the capture time to be written before the post reads the
	/// file.
	/// </summary>
	IEnumerator btnYobikomiRunCallback(){
		btnYobikomi.SetActive(false);
		btnMore.GetComponent<Image>().enabled=false;
		Application.CaptureScreenshot("image.png");
		
		yield return new WaitForSeconds (1.2f);
		UnityTweetSharer.TweetSharer.Instance.Tweet(LanguageManager.Instance.GetTextValue("tweet_yobikomi"), tweetCallback, string.Empty,Application.persistentDataPath+"/image.png");
		btnYobikomi.SetActive(true);
		btnMore.GetComponent<Image>().enabled=true;
	}

	void tweetCallback(UnityTweetSharer.TweetResult result)
	{
		// A finished post records today's share date for the once-per-date check. Like the review
		// reward, it empties the fever timer so the gauge fills.
		if(result==UnityTweetSharer.TweetResult.Done) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
			btnYobikomi.SetActive(false);
			btnMore.GetComponent<Image>().enabled=false;
			Singleton.setTimeFunction(Singleton.cId+"_YobikomiDate");
			feverTimer=0;
			PlayerPrefs.SetString(Singleton.cId+"_FeverTimeString",string.Empty);
			Singleton.deleteNotificationsFunction();
			PlayerPrefs.Save();
		}
	}

	//MoreBounds
	private void btnMoreMoveFunction(GameObject go){
		// Four staggered tweens, starting at 2, 2.3, 2.6 and 2.9 seconds, shake the button between
		// x 135 and 140. The last one calls this method again, so the shake repeats about every
		// 3.2 seconds.
		iTween.MoveTo(btnMore, iTween.Hash("x",135, "time",0.3, "delay",2,"easetype", iTween.EaseType.linear,"islocal", true));
		iTween.MoveTo(btnMore, iTween.Hash("x",140, "time",0.3, "delay",2.3,"easetype", iTween.EaseType.linear,"islocal", true));
		iTween.MoveTo(btnMore, iTween.Hash("x",135, "time",0.3, "delay",2.6,"easetype", iTween.EaseType.linear,"islocal", true));
		iTween.MoveTo(btnMore, iTween.Hash("x",140, "time",0.3, "delay",2.9,"easetype", iTween.EaseType.linear,"islocal", true,"oncomplete", "btnMoreMoveFunction", "oncompleteparams", btnMore, "onCompleteTarget", gameObject));
	}
	
	//howto
	private void howtoFunction(int mode){
		// Opens the tutorial window with the text and picture for the step, and hides all four
		// hint objects; OK later shows the one for this step.
		howtoModeInt=mode;
		commonWindow.initWindowFunction(3);
		commonWindow.howtoInfoText.text=LanguageManager.Instance.GetTextValue("index_howto_"+mode);
		commonWindow.howtoPhotoImage.sprite=commonWindow.thumbnailHowtoSprite[mode];
		btnFeverObject.SetActive(false);
		btnTwetterObject.SetActive(false);

		for(int i=0;i < 4;i++){
			howtoObject[i].SetActive(false);
		}
		if(mode == 0){
			// Footer buttons 1 to 4 are dimmed to half alpha and disabled, so the player stays on
			// this screen during the tutorial.
			for(int i=1;i <= 4;i++){
				commonUI.btnFooterObjectArray[i].GetComponent<Image>().color=new Color(1f,1f,1f,0.5f);
				commonUI.btnFooterObjectArray[i].GetComponent<Button>().enabled=false;
			}
		}else if(mode == 1){
			for(int i=1;i <= 4;i++){
				commonUI.btnFooterObjectArray[i].GetComponent<Image>().color=new Color(1f,1f,1f,0.5f);
				commonUI.btnFooterObjectArray[i].GetComponent<Button>().enabled=false;
			}
			// Step 1 leaves only footer button 1 usable and hides the attack button. OK is locked
			// for 1.5 seconds so the message cannot be skipped at once.
			commonUI.btnFooterObjectArray[1].GetComponent<Image>().color=new Color(1f,1f,1f,1f);
			commonUI.btnFooterObjectArray[1].GetComponent<Button>().enabled=true;
			btnAttack.SetActive(false);
			commonWindow.btnOk.GetComponent<Button>().enabled=false;
			StartCoroutine("endLockOkFunction");
		}else if(mode == 2){
			for(int i=1;i <= 4;i++){
				commonUI.btnFooterObjectArray[i].GetComponent<Image>().color=new Color(1f,1f,1f,0.5f);
				commonUI.btnFooterObjectArray[i].GetComponent<Button>().enabled=false;
			}
			
		}else if(mode == 3){
			// The last step gives everything back, awards a 1000 bonus, shows text and picture 4,
			// and saves step 3 so Start no longer opens the tutorial.
			for(int i=1;i <= 4;i++){
				commonUI.btnFooterObjectArray[i].GetComponent<Image>().color=new Color(1f,1f,1f,1f);
				commonUI.btnFooterObjectArray[i].GetComponent<Button>().enabled=true;
			}
			btnFeverObject.SetActive(true);
			btnTwetterObject.SetActive(true);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_levelup");
			Singleton.totalScoreFloat+=1000;
			Singleton.allScoreFloat+=1000;
			commonWindow.howtoInfoText.text=LanguageManager.Instance.GetTextValue("index_howto_"+4);
			commonWindow.howtoPhotoImage.sprite=commonWindow.thumbnailHowtoSprite[4];
			PlayerPrefs.SetInt(Singleton.cId+"_howto_int",3);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Unlocks OK after the delay set in step 1.
	/// </summary>
	IEnumerator endLockOkFunction(){
		yield return new WaitForSeconds (1.5f);
		commonWindow.btnOk.GetComponent<Button>().enabled=true;
	}
	
	//TapScore
	public void btnTapScoreCallback(){
		// Taps do nothing while the player is tired or the counters are frozen, for example during
		// a pending story.
		if(!Singleton.tiredBool && !Singleton.countStopBool){
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_heart_1");
			Singleton.totalScoreFloat+=Singleton.tapScoreFloat;
			Singleton.totalDistanceFloat+=Singleton.tapScoreFloat;
			Singleton.totalTapScoreFloat+=Singleton.tapScoreFloat;
			Singleton.allScoreFloat+=Singleton.tapScoreFloat;
			Singleton.totalTapFloat++;
			GameObject scoretextobj = (GameObject) Instantiate(Resources.Load("Prefabs/tapScoreText"));
			scoretextobj.transform.parent=tapTextPanel.transform;
            scoretextobj.transform.localPosition=new Vector3(UnityEngine.Random.Range(-48, 48),UnityEngine.Random.Range(0, 64),0);
			scoretextobj.transform.localScale=new Vector3(1,1,1);
			scoretextobj.GetComponent<Text>().text="+"+String.Format("{0:#,0}", (int)Singleton.tapScoreFloat);
			iTween.MoveTo(scoretextobj, iTween.Hash("y", scoretextobj.transform.localPosition.y+8, "time", 0.3, "easetype", iTween.EaseType.easeOutExpo, "islocal", true, "oncomplete", "destroyObjectFunction", "oncompleteparams", scoretextobj, "onCompleteTarget", gameObject));

			// A new balloon only appears when none is showing and no fever effect is active.
			if(!fukidashiModeBool && !feverEffectPanel.activeSelf){
				startFukidashiFunction();
			}
			
			//howto
			int nowHowtoInt=PlayerPrefs.GetInt(Singleton.cId+"_howto_int");
			if(nowHowtoInt == 0){
				howtoTapInt++;
			}
			// Only counted while the saved step is 0; the tenth tap saves step 1 before the window
			// opens.
			if(nowHowtoInt == 0 && howtoTapInt== 10){
				PlayerPrefs.SetInt(Singleton.cId+"_howto_int",1);
				PlayerPrefs.Save();
				howtoFunction(1);
			}
			// Each accepted tap also sends one enemy.
			addEnemyFunction();
		}
	}
	
	/// <summary>
	/// Target of the floating text's oncomplete; iTween calls it by name, so it works even though
	/// it is private.
	/// </summary>
	private void destroyObjectFunction(GameObject go){
		Destroy(go);
	}
	
	//addEnemy
	private void addEnemyLoopFunction(){
		// The cycle time is 0.25*(13-stageInt)/feverSpeedFloat: 3 seconds at stage value 1 and 1.5
		// seconds during a fever. The speed is read when the tween is created. Each completion
		// calls this method again and spawns one more enemy.
		iTween.MoveTo(characterSetObject,iTween.Hash("x",0,"time",0.25f*(13-stageInt)/feverSpeedFloat,"easetype",iTween.EaseType.easeOutExpo,"islocal",true,"looptype",iTween.LoopType.loop,"oncomplete", "addEnemyLoopFunction", "oncompleteparams", characterSetObject, "onCompleteTarget", gameObject));
		addEnemyFunction();
	}
	
	//addEnemy
	private void addEnemyFunction(){
		// Spawns nothing while tired or frozen, but the loop keeps running and resumes spawning
		// afterwards.
		if(!Singleton.tiredBool && !Singleton.countStopBool){
			nowAttackInt++;
			GameObject kouhai=(GameObject)Instantiate(enemyObject,new Vector3(240,12,0),Quaternion.identity);
			kouhai.transform.parent=characterSetObject.transform;
			kouhai.transform.localScale=new Vector3(1,1,1);
			kouhai.transform.localPosition=new Vector3(240,12,0);
			kouhai.transform.eulerAngles=new Vector3(0,-90,0);
			// Gives the enemy a reference back to this scene.
			kouhai.GetComponent<enemy>().index=this;
			iTween.MoveTo(kouhai,iTween.Hash("x",48,"time",1,"easetype",iTween.EaseType.linear,"islocal",true,"oncomplete", "endEnemyFunction", "oncompleteparams", kouhai, "onCompleteTarget", gameObject));
			// The scale is already 1, so this tween only acts as a half-second delay before
			// endEnemySubFunction starts the hero's attack.
			iTween.ScaleTo(kouhai,iTween.Hash("x",1,"time",0.5,"easetype",iTween.EaseType.linear,"islocal",true,"oncomplete", "endEnemySubFunction", "oncompleteparams", kouhai, "onCompleteTarget", gameObject));
		}
	}
	
	public void endEnemySubFunction(GameObject go){
		yusyaObject.GetComponent<Animator>().SetBool("attack",true);
	}
	
	//fukidashi
	public void startFukidashiFunction(string script=""){
		// The random index is drawn even for the thanks line. An empty list makes it 0, and the
		// list lookup then fails.
		int randomInt=UnityEngine.Random.Range(0,fukidashiList.Count);
		string outputStr;
		if(script == "thanks"){
			outputStr=LanguageManager.Instance.GetTextValue("index_fukidashi_thanks");
		}else{
			// "@name1" in the sheet line is replaced by the saved player name.
			outputStr=fukidashiList[randomInt].script_ja.Replace("@name1",PlayerPrefs.GetString(Singleton.cId+"_playerName"));
		}

		// The marker "¥n" in texts becomes a real line break.
		fukidashiText.text=outputStr.Replace("¥n","\n");
		fukidashiModeBool=true;
		iTween.Stop(fukidashiObject);
		fukidashiObject.transform.localScale=new Vector3(0,0,0);
		// Pops in over 0.3 seconds. end1 then waits 4 seconds and shrinks the balloon, and end2
		// clears fukidashiModeBool.
		iTween.ScaleTo(fukidashiObject, iTween.Hash("x",1,"y",1,"z",1,"time",0.3,"easetype",iTween.EaseType.easeOutBack,"islocal",true, "oncomplete", "end1FukidashiFunction", "oncompleteparams", fukidashiObject, "onCompleteTarget", gameObject));
	}
	
	public void end1FukidashiFunction(){
		iTween.ScaleTo(fukidashiObject, iTween.Hash("x",0,"y",0,"z",0,"delay",4,"time",0.3,"easetype",iTween.EaseType.easeInBack,"islocal",true, "oncomplete", "end2FukidashiFunction", "oncompleteparams", fukidashiObject, "onCompleteTarget", gameObject));
	}
	
	public void end2FukidashiFunction(){
		fukidashiModeBool=false;
	}
	
	//fevercallback
	public void btnFeverCallback(){
		// A fever only starts from a full gauge while the player is not tired and the counters are
		// running.
		if(!Singleton.tiredBool && feverFullBool && !Singleton.countStopBool){
			feverFullBool=false;
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_fever");
			// Sets the count to 60; startFeverFunction then waits 59 seconds before ending the
			// fever.
			Singleton.feverCountInt=60;
			btnMore.SetActive(false);
			btnYobikomi.SetActive(false);
			initFeverFunction();
			commonUI.initFeverFunction();
		}
	}
	
	/// <summary>
	/// Doubles the enemy speed, stops the spinning gauge image and shows the fever effect. The
	/// coroutine is started by name so initStoryFunction can stop it by name.
	/// </summary>
	private void initFeverFunction(){
		feverSpeedFloat=2;
		feverTogeObject.GetComponent<Image>().sprite=feverTogeSprite[0];
		iTween.Stop(feverTogeObject);
		feverEffectPanel.SetActive(true);
		StartCoroutine("startFeverFunction");
	}
	
	IEnumerator startFeverFunction(){
		// Reads feverCountInt when it starts, so a fever resumed by Start ends after its remaining
		// count minus one second.
		yield return new WaitForSeconds (Singleton.feverCountInt-1);
		feverSpeedFloat=1;
		feverEffectPanel.SetActive(false);
		// When the fever ends, the saved fever time is set and the timer rebuilt, so the countdown
		// runs again.
		Singleton.setTimeFunction(Singleton.cId+"_FeverTimeString");
		feverTimer = IndexScene.feverNeedTime - Singleton.getTimeFunction(Singleton.cId+"_FeverTimeString");
	}
	
	//tweetcallback
	public void btnTweetCallback(){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");
		StartCoroutine ("btnSnsCallback");
	}

	IEnumerator btnSnsCallback(){
		// The buttons that were visible are remembered, hidden for the screenshot, then restored.
		// The share button is disabled meanwhile so the capture cannot run twice.
		bool btnMoreBool=false;
		bool btnYobikomiBool=false;
		bool btnReviewBool=false;
		if(btnMore.activeSelf){
			btnMoreBool=true;
		}
		if(btnYobikomi.activeSelf){
			btnYobikomiBool=true;
		}
		if(btnReview.activeSelf){
			btnReviewBool=true;
		}
		btnMore.GetComponent<Image>().enabled=false;
		btnYobikomi.SetActive(false);
		btnTwetterObject.GetComponent<Button>().enabled=false;
		Application.CaptureScreenshot("image.png");
		// Waits for the screenshot file to be written before the share sheet reads it.
		yield return new WaitForSeconds (1.2f);
		SocialConnector.SocialConnector.Share(LanguageManager.Instance.GetTextValue("tweet_index"),string.Empty,Application.persistentDataPath+"/image.png");
		btnTwetterObject.GetComponent<Button>().enabled=true;
		if(btnMoreBool){
			btnMore.GetComponent<Image>().enabled=true;
		}
		if(btnYobikomiBool){
			btnYobikomi.SetActive(true);
		}
		if(btnReviewBool){
			btnReview.SetActive(true);
		}
	}
	
	
	//clearCallback
	public void commonWindowBtnYesCallback(string eventText){
		print (eventText);
		StartCoroutine("btnYesTweetFunction");
	}

	/// <summary>
	/// The Yes button is made non-interactable while the post is prepared, so it cannot be pressed
	/// twice.
	/// </summary>
	IEnumerator btnYesTweetFunction(){
		commonWindow.btnYes.GetComponent<Button>().interactable=false;
		string path = Application.persistentDataPath + "/sucess.png";
		int clearedStoryInt=nowStoryInt;
		if(clearInt > 0){
			clearedStoryInt=19;
		}
		// The story list picture for the cleared story is written as a PNG to the persistent data
		// folder and attached to the post. The index uses 19 when cleared, like the window.
		Sprite sp = Singleton.ReadSprite("Textures/storylist/"+(clearedStoryInt-1)+".png", 320, 240);
		Texture2D tex = sp.texture;
		
		// ピクセル列を取り出しArrayに格納
		byte[] bytes = tex.EncodeToPNG();
		File.WriteAllBytes(path, bytes);
		yield return new WaitForSeconds (0.6f);
		UnityTweetSharer.TweetSharer.Instance.Tweet(LanguageManager.Instance.GetTextValue("sucess_info_"+(clearedStoryInt-1))+LanguageManager.Instance.GetTextValue("tweet_sucess"), tweetCallback2, string.Empty,path);
		commonWindow.btnYes.GetComponent<Button>().interactable=true;
	}

	void tweetCallback2(UnityTweetSharer.TweetResult result)
	{
		// A finished post closes the window and, after an all-clear, asks once for a review.
		if(result==UnityTweetSharer.TweetResult.Done) {
			commonWindow.transform.gameObject.SetActive(false);
			clearReviewFunction();
		}
	}
	
	//clear-review
	public void clearReviewFunction(){
		// The prompt appears only once: the flag is saved as soon as the dialog is shown, whatever
		// the answer.
		if(clearInt > 0 && PlayerPrefs.GetInt(Singleton.cId+"_clearReview",0) == 0){
			DialogManager.Instance.SetLabel(LanguageManager.Instance.GetTextValue("dialog_btn_yes"),LanguageManager.Instance.GetTextValue("dialog_btn_no"),"OK");
			DialogManager.Instance.ShowSelectDialog(
				LanguageManager.Instance.GetTextValue("dialog_clear_title"),LanguageManager.Instance.GetTextValue("dialog_clear_info"),(result)=>{
				//yes
				if(result.ToString() == "True"){
					Application.OpenURL(Singleton.getAppStoreString());
				//no
				}else if(result.ToString() == "False"){
				}}
			);
			PlayerPrefs.SetInt(Singleton.cId+"_clearReview",1);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Declining to share also goes to the one-time review prompt.
	/// </summary>
	public void commonWindowBtnNoCallback(string eventText){
		print (eventText);
		clearReviewFunction();
	}
	
	public void commonWindowBtnOkCallback(string eventText){
		print(eventText);
		// After OK, the hint object for the current tutorial step is shown; step 3 ends the
		// tutorial and has no hint.
		if(howtoModeInt != 3){
			howtoObject[howtoModeInt].SetActive(true);
		}
	}
}
