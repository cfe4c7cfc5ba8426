/*
 * Keeps the shared header, footer and score counters for each scene, with all lasting state held
 * in the static Singleton. Awake loads the counters from PlayerPrefs. Pausing or destroying the
 * object writes them back with a pause timestamp. Resuming credits the time away through
 * resumeScoreFunction, which splits it into random fatigue episodes that either use up a stored
 * cure or cost a share of score. Each second, Update adds the per-second score, counts down fever
 * and advances the fatigue counter, which checkTiredFunction turns into a timed stop with repeated
 * penalties. Start styles the title and footer from footerIdString and footerModeNum, and the
 * button callbacks load scenes through FadeManager.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Singleton holds the counters, so they persist across scene loads; each scene's instance reloads
/// them in Awake and saves them on pause or destroy.
/// </summary>
public class CommonUIObject : MonoBehaviour {

	//ページタイトルのオブジェクト
	public GameObject titleObject;
	//共通ヘッダーのオブジェクト
	public GameObject headerObject;
	//共通フッターのオブジェクト
	public GameObject footerObject;
	//経験値のテキストオブジェクト
	public Text expLabel;
	//経験値の毎秒のテキストオブジェクト
	public Text expSecLabel;
	//前ページ戻るボタンのオブジェクト
	public GameObject btnPrevObject;
	//ページタイトルの背景スプライトのオブジェクト
	public Image titleBackgroundSprite;
	//前ページ戻るボタンのスプライトのオブジェクト
	public Image btnPrevImage;
	//ページタイトルのテキストオブジェクト
	public Text titleLabel;
	//％のテキストオブジェクト
	public Text percentLabel;
	//フッターボタンのオブジェクター郡
	public GameObject[] btnFooterObjectArray;

	//表示するステータスの状態
	public int footerModeNum = 0;
	//表示する共通フッター表示/非表示フラグ
	public bool footerEnabledBool = true;
	//ページ識別ID
	public string footerIdString = string.Empty;

	//ポインター状態
	private int nowPointInt = 0;
	//現在の経験値
	private int nowExpInt = 0;
	//現在のレベル
	private int nowLevelInt = 0;
	//一秒カウント
	private float oneSecFloat = 0.0f;
	//疲労時の注意画像オブジェクト
	public GameObject attentionImage;
	//毎秒経験値の端数の累積
	private float countFloat = 0.0f;

	/// <summary>
	/// 初期化処理
	/// </summary>
	void Awake () {
		//頭のオブジェクトを表示（ページにより非表示）
		titleObject.SetActive(true);
		//テキストなしの場合は箱を非表示状態に
		percentLabel.transform.gameObject.SetActive(false);
		//戻るボタンの場合は箱を非表示状態に
		btnPrevObject.SetActive(false);

		//１秒間のスコア算定
		Singleton.setSecScoreFloatFunction();
		//タップした際のスコア算定
		Singleton.setTapScoreFloatFunction();

		//累積経験値
		if( PlayerPrefs.GetString(Singleton.cId + "_totalScoreFloat") != string.Empty ){
			// PlayerPrefs stores only int, float and string, so the large counters are kept as
			// decimal strings. An empty string means the key was never written, and the counter
			// then starts at zero. Any other text that is not an unsigned integer makes
			// Convert.ToUInt64 throw.
			Singleton.totalScoreFloat = System.Convert.ToUInt64(PlayerPrefs.GetString(Singleton.cId + "_totalScoreFloat"));
		}else{
			Singleton.totalScoreFloat = 0;
		}
		//累積歩数
		if( PlayerPrefs.GetString(Singleton.cId + "_totalDistanceFloat") != string.Empty ){
			Singleton.totalDistanceFloat = System.Convert.ToUInt64(PlayerPrefs.GetString(Singleton.cId + "_totalDistanceFloat"));
		}else{
			Singleton.totalDistanceFloat = 0;
		}
		//獲得経験値
		if( PlayerPrefs.GetString(Singleton.cId + "_allScoreFloat") != string.Empty ){
			Singleton.allScoreFloat = System.Convert.ToUInt64(PlayerPrefs.GetString(Singleton.cId + "_allScoreFloat"));
		}else{
			Singleton.allScoreFloat = 0;
		}
		//最高経験値
		if( PlayerPrefs.GetString(Singleton.cId + "_maxScoreFloat") != string.Empty ){
			Singleton.maxScoreFloat = System.Convert.ToUInt64(PlayerPrefs.GetString(Singleton.cId + "_maxScoreFloat"));
		}else{
			Singleton.maxScoreFloat = 0;
		}

		//累積タップ経験値
		Singleton.totalTapScoreFloat = PlayerPrefs.GetFloat(Singleton.cId + "_totalTapScoreFloat");
		//累積タップ回数(float採用)
		Singleton.totalTapFloat = PlayerPrefs.GetFloat(Singleton.cId + "_totalTapFloat");
		//累積疲労回数
		Singleton.totalTiredFloat = PlayerPrefs.GetFloat(Singleton.cId + "_totalTiredFloat");
		//累積マッサージ回数
		Singleton.totalMassageFloat = PlayerPrefs.GetFloat(Singleton.cId + "_totalMassageFloat");
		//累積回復剤回数
		Singleton.totalAutoMassageFloat = PlayerPrefs.GetFloat(Singleton.cId + "_totalAutoMassageFloat");
		//累積削除経験値
		if( PlayerPrefs.GetString(Singleton.cId + "_deleteScoreFloat") != string.Empty ){
			// Removed score is restored the same way as the other string-stored counters, so it
			// keeps growing across sessions.
			Singleton.deleteScoreFloat = System.Convert.ToUInt64(PlayerPrefs.GetString(Singleton.cId + "_deleteScoreFloat"));
		}else{
			Singleton.deleteScoreFloat = 0;
		}

		//フィーバー時間
		Singleton.feverCountInt = PlayerPrefs.GetInt(Singleton.cId + "_feverCountInt");
	}

	/// <summary>
	/// フォーカスがあるかどうか
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		//フォーカスの変化
		if( pauseStatus == true ){
			//データの保存
			saveDataFunction();
		}else{
			//スコアの再計算（累積経験値）
			resumeScoreFunction();
		}
	}

	/// <summary>
	/// アプリが終了した際の処理
	/// </summary>
	void OnDestroy(){
		//データの保存
		saveDataFunction();
	}

	/// <summary>
	/// Credits the seconds since the saved pause time. Returns at once when getTimeFunction gives
	/// 0, which happens when no pause time is stored. Earnings are the rate times the elapsed
	/// seconds, minus the summed penalties, divided by 30. For example, rate 10, 3600 s away and
	/// penalties of 6000 give (36000 - 6000) / 30 = 1000.
	/// </summary>
	public void resumeScoreFunction(){
		//休眠時間がセットされているかどうか
		if( Singleton.getTimeFunction(Singleton.cId + "_pauseTimeString") != 0 ){

			//休眠にセットした時刻
			int sleepTimeInt = Singleton.getTimeFunction(Singleton.cId + "_pauseTimeString");

			//超回復のカウント
			int massageInt = PlayerPrefs.GetInt(Singleton.cId + "_cure_have_int");

			//削除経験値の計算を一括で行う
			ulong deleteScoreFloat = 0;

			//復活時間のカウント
			int resumeSpanInt = sleepTimeInt;

			//疲労時の時間カウント
			int tiredCounterInt = 0;

			//経過時間を３０分～２時間でランダムに疲労させる
			while (resumeSpanInt > 0){
				// Random.Range with int arguments excludes the upper bound, so each episode lasts
				// 1800 to 7200 seconds.
				int randomSleepTimeInt = Random.Range (1800, 7201);
				// An episode counts only if time is still left after subtracting it, so the last
				// partial chunk is not an episode. For example, 5000 s with draws of 2000 then
				// 4000 gives one episode at offset 2000.
				resumeSpanInt = resumeSpanInt - randomSleepTimeInt;

				//経過時間が１以上なら実行
				if( resumeSpanInt > 0 ) {

					//疲労時の時間カウントにもプラス
					tiredCounterInt = tiredCounterInt + randomSleepTimeInt;

					//超回復がまだあるか
					if(massageInt > 0){
						// A stored cure absorbs the whole episode. It is logged with amount 0,
						// auto-cure flag 1 and tiredCounterInt as the offset in seconds from the
						// pause time.
						massageInt--;
						Singleton.totalAutoMassageFloat++;
						//削除データを保存する
						tiredDeleteArchiveFunction(Random.Range(0, 6) , 0 , tiredCounterInt , 1);
					}else{
						// Estimates the score at the moment of the episode (the total plus the
						// rate times the offset, divided by 30) and takes a random share of it. In
						// this call the share is only returned and added up; it is subtracted from
						// the earnings below.
						deleteScoreFloat = deleteScoreFloat + tiredDeleteScoreFunction(
							(ulong)(Singleton.totalScoreFloat + Singleton.secScoreFloat * tiredCounterInt / 30)
							, tiredCounterInt
							);
					}
					
					//疲労回数
					Singleton.totalTiredFloat ++;
				}
			}

			//超回復魔を戻しておく
			if( massageInt < 0 ) { massageInt = 0;}
			// Writes back the cures left after the episodes used them up.
			PlayerPrefs.SetInt(Singleton.cId + "_cure_have_int", massageInt);

			//経過秒数を計算
			ulong getScoreFloat = 0;
			//マイナスになるようなら、0を入れておく
			if( (Singleton.secScoreFloat * sleepTimeInt) < deleteScoreFloat){
				// When penalties exceed the raw earnings, nothing is credited, which keeps the
				// unsigned subtraction from wrapping.
				getScoreFloat = 0;
			}else{
				// The penalties are subtracted before the division by 30, because they were summed
				// at the undivided scale.
				getScoreFloat = (ulong)((Singleton.secScoreFloat * sleepTimeInt - deleteScoreFloat) / 30);
			}
			
			//累積経験値に加算
			Singleton.totalScoreFloat = (Singleton.totalScoreFloat + getScoreFloat);
			//累積歩数に加算
			Singleton.totalDistanceFloat = Singleton.totalDistanceFloat + getScoreFloat;
			//累積経験値（リセットしないデータ）
			if( getScoreFloat > 0 ){
				// allScoreFloat only ever grows; it is not reduced by penalties.
				Singleton.allScoreFloat = Singleton.allScoreFloat + getScoreFloat;
			}


			//マイナスの経験値なら、0としておく
			if(Singleton.totalScoreFloat <= 0) Singleton.totalScoreFloat = 0;
			// Both totals were only increased above, so this clamp and the one above it leave them
			// unchanged.
			if(Singleton.totalDistanceFloat <= 0) Singleton.totalDistanceFloat = 0;

			//削除経験値
			Singleton.deleteScoreFloat = Singleton.deleteScoreFloat + deleteScoreFloat;
			// Caps the removed-score counter at nineteen nines, which is below the ulong maximum.
			if(Singleton.deleteScoreFloat > 9999999999999999999){Singleton.deleteScoreFloat = 9999999999999999999;}

			//保存
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// データを保存する
	/// </summary>
	private void saveDataFunction(){
		//一時停止の時刻をセットする
		Singleton.setTimeFunction(Singleton.cId + "_pauseTimeString");

		//累積経験値
		PlayerPrefs.SetString(Singleton.cId + "_totalScoreFloat" , Singleton.totalScoreFloat.ToString());
		//累積歩数
		PlayerPrefs.SetString(Singleton.cId + "_totalDistanceFloat" , Singleton.totalDistanceFloat.ToString());
		//累積経験値（リセットしないデータ）
		PlayerPrefs.SetString(Singleton.cId + "_allScoreFloat" , Singleton.allScoreFloat.ToString());
		//最高経験値
		if( Singleton.totalScoreFloat >= Singleton.maxScoreFloat ){
			// A total raised between Update's checks (taps, offline earnings) becomes the maximum here.
			Singleton.maxScoreFloat = Singleton.totalScoreFloat;
		}
		// Written after the maximum is refreshed, so the stored maximum is never below the stored
		// total.
		PlayerPrefs.SetString(Singleton.cId + "_maxScoreFloat" , Singleton.maxScoreFloat.ToString());
		//累積タップ経験値
		PlayerPrefs.SetFloat(Singleton.cId + "_totalTapScoreFloat" , Singleton.totalTapScoreFloat);
		//累積タップ回数(float採用)
		PlayerPrefs.SetFloat(Singleton.cId + "_totalTapFloat" , Singleton.totalTapFloat);
		//累積疲労回数
		PlayerPrefs.SetFloat(Singleton.cId + "_totalTiredFloat" , Singleton.totalTiredFloat);
		//累積マッサージ回数
		PlayerPrefs.SetFloat(Singleton.cId + "_totalMassageFloat" , Singleton.totalMassageFloat);
		//累積回復剤回数
		PlayerPrefs.SetFloat(Singleton.cId + "_totalAutoMassageFloat" , Singleton.totalAutoMassageFloat);
		//累積削除経験値
		PlayerPrefs.SetString(Singleton.cId + "_deleteScoreFloat" , Singleton.deleteScoreFloat.ToString());

		//フィーバー時間
		PlayerPrefs.SetInt(Singleton.cId + "_feverCountInt" , Singleton.feverCountInt);

		//保存
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 開始前の処理
	/// </summary>
	void Start () {
		//システム言語が対応している場合はその言語を使用する
		SmartCultureInfo systemLanguage = LanguageManager.Instance.GetSupportedSystemLanguage();
		// Without a supported system language, LanguageManager keeps its current language.
		if (systemLanguage != null)
			LanguageManager.Instance.ChangeLanguage(systemLanguage);

		//フィーバーの処理
		initFeverFunction();

		//フッターのページ移動ボタンを無効状態に
		if( footerModeNum != 0 ){
			// footerModeNum is 1-based. For example, 3 disables element 2, the current page's own
			// button. A value of 0 disables none.
			btnFooterObjectArray[(footerModeNum - 1)].GetComponent<Button>().interactable = false;
		}

		//共通フッターを非表示にする
		if( !footerEnabledBool ){
			// Hides the footer after the button above was set, so a hidden footer keeps that
			// state.
			footerObject.SetActive(false);
		}

		//疲労時の処理
		if( Singleton.tiredBool == true ){
			// The fatigue state lives in Singleton, so a stop that began in an earlier scene still
			// shows here. The fatigue BGM is started only while counting is not stopped.
			if( Singleton.countStopBool == false){
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_live_3");
			}
			// The attention image is always set explicitly, so a scene's default state does not
			// matter.
			attentionImage.SetActive(true);
		}else{
			attentionImage.SetActive(false);
		}

		//GoogleAnalyticsの利用
		if (GoogleAnalytics.instance) {
			//ページがトップの場合
			if( footerIdString == "null" ){
				// The top page is identified by the literal string "null", not a null reference,
				// and is logged as "index".
				GoogleAnalytics.instance.LogScreen("index");
			}else{
				GoogleAnalytics.instance.LogScreen(footerIdString);
			}
		}

		// IDs that are not listed keep the title as the scene set it. Colours are 0–255 channel
		// values divided by 255.
		switch( footerIdString )
		{
			case "null" :
				// On the top page the whole title bar is hidden.
				titleObject.SetActive(false);
				break;
			case "stage" :
				titleLabel.text = "POWER UP";
				titleBackgroundSprite.color = new Color( (244f/255f) , (138f/255f) , (33f/255f) , 1.0f );
				break;
			case "profile" :
				titleLabel.text = "STATUS";
				titleBackgroundSprite.color = new Color( (60f/255f) , (181f/255f) , (181f/255f) , 1.0f );
				break;
			case "costume" :
				titleLabel.text = "EQUIP";
				titleBackgroundSprite.color = new Color( (60f/255f) , (181f/255f) , (181f/255f) , 1.0f );
				//装備画面の場合は、％を表示
				percentLabel.transform.gameObject.SetActive(true);
				// Awake hid the percent label and back button, so each page that needs them turns
				// them back on here.
				btnPrevObject.SetActive(true);
				break;
			case "story" :
				titleLabel.text = "STORY";
				titleBackgroundSprite.color = new Color( (244f/255f) , (138f/255f) , (33f/255f) , 1.0f );
				break;
			case "sidestory" :
				titleLabel.text = "SIDE STORY";
				titleBackgroundSprite.color = new Color( (244f/255f) , (138f/255f) , (33f/255f) , 1.0f );
				btnPrevObject.SetActive(true);
				break;
			case "setting" :
				titleLabel.text = "SETTING";
				titleBackgroundSprite.color = new Color( (60f/255f) , (181f/255f) , (181f/255f) , 1.0f );
				break;
			case "name" :
				titleLabel.text = "YOUR NAME";
				titleBackgroundSprite.color = new Color( (60f/255f) , (181f/255f) , (181f/255f) , 1.0f );
				//チュートリアルの場合だけ戻るボタンを使用する
				if( PlayerPrefs.GetInt(Singleton.cId + "_opFlg") == 1){
					// A value of 1 in _opFlg shows a back button. Otherwise the footer is hidden,
					// which overrides footerEnabledBool.
					btnPrevObject.SetActive(true);
				}else{
					//チュートリアルではないのでフッターを非表示に処理
					footerObject.SetActive(false);

				}
				break;
			case "howto" :
				titleLabel.text = "HOW TO";
				titleBackgroundSprite.color = new Color( (60f/255f) , (181f/255f) , (181f/255f) , 1.0f );
				btnPrevObject.SetActive(true);
				break;
		}

		//画面上のテキストを経験値に差し替えで記述
		expLabel.text = string.Format("{0:#,0}" , (ulong)(Singleton.totalScoreFloat + (Singleton.secScoreFloat * oneSecFloat)));
		//画面上のテキストを１秒間の差し替えで記述
		expSecLabel.text = string.Format("{0:#,0.#}/SEC" , (Singleton.secScoreFloat * Singleton.feverBonusFloat));
	}

	/// <summary>
	/// アップデートで呼び出される処理
	/// </summary>
	void Update () {
		//１秒の計測処理
		oneSecFloat = oneSecFloat + Time.deltaTime;
		// The timer resets to 0 instead of subtracting 1, so overshoot is dropped. For example,
		// 0.98 + 0.05 fires once and the 0.03 is lost.
		if( oneSecFloat >= 1){
			oneSecFloat = 0;

			//トレーニング停止中じゃないなら
			if( Singleton.countStopBool == false ){
				//累積経験値を取得する
				//累積経験値に加算
				int intOffset = 0;
				// Adds up the fractional part of the base rate. Once it reaches 1, the whole part
				// is paid once and the accumulator is cleared. For example, a rate of 2.4 gives
				// 0.4, 0.8, then 1.2, which adds 1 on the third tick.
				countFloat = countFloat + (float)(Singleton.secScoreFloat - (ulong)Singleton.secScoreFloat );
				if( (int)countFloat > 0 ) { intOffset = (int)countFloat; countFloat = 0; }

				// The ulong cast truncates. For example, rate 2.4 with fever 1.5 gives 3.6, which
				// becomes 3. With the offset it gives 4.6, which becomes 4.
				Singleton.totalScoreFloat = Singleton.totalScoreFloat + (ulong)((Singleton.secScoreFloat * Singleton.feverBonusFloat) + intOffset);
				//累積歩数に加算
				Singleton.totalDistanceFloat = Singleton.totalDistanceFloat + (ulong)((Singleton.secScoreFloat * Singleton.feverBonusFloat) + intOffset);
				//累積経験値（リセットしないデータ）
				Singleton.allScoreFloat = Singleton.allScoreFloat + (ulong)((Singleton.secScoreFloat * Singleton.feverBonusFloat) + intOffset);
				//累積経験値の最大値
				if( Singleton.totalScoreFloat > Singleton.maxScoreFloat ){ Singleton.maxScoreFloat = Singleton.totalScoreFloat; }

				//扱える数値の最大値以上の場合
				if(Singleton.totalScoreFloat > 9999999999999999999){Singleton.totalScoreFloat = 9999999999999999999;}
				// The caps stay within ulong, so later additions cannot wrap.
				if(Singleton.totalDistanceFloat > 9999999999999999999){Singleton.totalDistanceFloat = 9999999999999999999;}
				if(Singleton.allScoreFloat > 9999999999999999999){Singleton.allScoreFloat = 9999999999999999999;}

				//扱える数値の最大値以上の場合
				if(Singleton.totalScoreFloat > 9999999999999999999){Singleton.totalScoreFloat = 9999999999999999999;}


				// Fever time counts down one unit per one-second tick, and only while counting is
				// running.
				if( Singleton.feverCountInt > 0){
					Singleton.feverCountInt --;
				}else{
					//フィーバー終了の処理
					if(Singleton.feverRunBool){
						// Records when the fever ended under its own key.
						Singleton.setTimeFunction(Singleton.cId + "_FeverTimeString");

						// Puts back the white labels that initFeverFunction turned yellow.
						expLabel.color = new Color(1, 1, 1, 1.0f);
						expSecLabel.color = new Color(1, 1, 1, 1.0f);

						Singleton.feverRunBool = false;

						// Clearing tiredStopBool lets the fatigue counter below start advancing
						// again.
						Singleton.tiredStopBool = false;
						Singleton.feverCountInt = 0;
						// Resets the multiplier used by the per-second gain and the rate label.
						Singleton.feverBonusFloat = 1f;

						// Returns to the normal BGM after fever.
						SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_live_2");

						//通知の処理
						if( PlayerPrefs.GetInt(Singleton.cId + "_setting_notice") == 0 ){
							//前の通知データを削除する
							Singleton.deleteNotificationsFunction();
							//次の通知データを登録
							Singleton.setNotificationsFunction(5400, LanguageManager.Instance.GetTextValue("notifications_fever"));
						}
					}
				}
			}

			//疲労カウンターを加算
			if(( Singleton.tiredIndexBool == false && Singleton.tiredStopBool == false) ||
			   ( Singleton.countStopBool == false && Singleton.tiredBool == true )){
				// Advances at most once per one-second tick. checkTiredFunction then acts on the
				// new value.
				Singleton.tiredCountInt ++;
				checkTiredFunction();
			}
		}

		// While counting, the label adds the elapsed fraction of a second times the rate, so it
		// climbs smoothly between ticks. For example, total 1000, rate 10 and 0.5 s give 1005. The
		// fever bonus is not part of this estimate.
		if( Singleton.countStopBool == false ){
			//画面上のテキストを経験値に差し替えで記述
			expLabel.text = string.Format("{0:#,0}" , (ulong)(Singleton.totalScoreFloat + (Singleton.secScoreFloat * oneSecFloat)));
			//画面上のテキストを１秒間の差し替えで記述
			expSecLabel.text = string.Format("{0:#,0.#}/SEC" , (Singleton.secScoreFloat * Singleton.feverBonusFloat));
		}else{
			//画面上のテキストを経験値に差し替えで記述
			expLabel.text = string.Format("{0:#,0}" , Singleton.totalScoreFloat);
			//画面上のテキストを１秒間の差し替えで記述
			expSecLabel.text = string.Format("{0:#,0.#}/SEC" , (Singleton.secScoreFloat * Singleton.feverBonusFloat));
		}
	}

	//--------------------------------------その他の仕様
	private void AdfurikunIntersAdCustomClose( int index ){
		// Quits the application only for index 0; other values do nothing.
		if( index == 0 ){
			Application.Quit();
		}
	}

	/// <summary>
	/// 削除スコアの計算
	/// </summary>
	public ulong tiredDeleteScoreFunction(ulong deleteScore = 0 , int dt = 0 , int mode = 0){
		//疲労の割合
		double[] deletePercentFloat = new double[]{0.12f , 0.18f , 0.25f , 0.30f , 0.35f , 0.40f};

		// The six shares are float literals widened to double, so they differ slightly from the
		// decimals written.
		int randomTiredInt = 0;
		//ランダムで項目を決める
		if( mode == 0 ){
			// Mode 0 draws a share at random. Other modes reuse the share picked when the fatigue
			// stop began, so every penalty in one stop uses the same percentage.
			randomTiredInt = Random.Range (0, 6);
		}else{
			randomTiredInt = Singleton.tiredPenaltyInt;
		}

		//削除スコア
		ulong deleteScoreFloat = 0;
		//削除スコアがない場合は算定し直す
		if( deleteScore == 0 ){
			if( mode == 1 || mode == 2 || mode == 3 ){
				// With no amount given, the penalty comes from the current total. Modes 1–3 take a
				// tenth. For example, a total of 100000 at 0.25 gives 2500 in mode 1, but 25000 in
				// mode 0.
				deleteScoreFloat = (ulong)(Singleton.totalScoreFloat * deletePercentFloat[randomTiredInt] / 10);
			}else{
				deleteScoreFloat = (ulong)(Singleton.totalScoreFloat * deletePercentFloat[randomTiredInt]);
			}
			//マイナスにならないように微調整
			if( Singleton.totalScoreFloat < deleteScoreFloat ){
				// Clamps at zero instead of wrapping the unsigned total.
				Singleton.totalScoreFloat = 0;
			}else{
				Singleton.totalScoreFloat = (Singleton.totalScoreFloat - deleteScoreFloat);
			}
			//累積歩数も減算する
			//マイナスにならないように微調整
			if( Singleton.totalDistanceFloat < deleteScoreFloat ){
				// The distance total is reduced by the same amount with the same clamp.
				Singleton.totalDistanceFloat = 0;
			}else{
				Singleton.totalDistanceFloat = Singleton.totalDistanceFloat - deleteScoreFloat;
			}

			//削除経験値
			Singleton.deleteScoreFloat = Singleton.deleteScoreFloat + deleteScoreFloat;
			// Only this branch updates the removed-score counter; resumeScoreFunction adds its own
			// sum.
			if(Singleton.deleteScoreFloat > 9999999999999999999){Singleton.deleteScoreFloat = 9999999999999999999;}
		}else{
			//削除経験値が存在するなら項目の削除比率で削除経験値を算定
			deleteScoreFloat = (ulong)(deleteScore * deletePercentFloat[randomTiredInt]);
		}

		//削除した経験値を残しておく
		if( mode == 0 ){
			// Mode 0 logs the amount as taken.
			tiredDeleteArchiveFunction(randomTiredInt , deleteScoreFloat , dt , 0);
		
		}else if( mode == 2 ){
			// Mode 2 logs ten times the amount, the full-percentage figure. For example, 2500 is
			// logged as 25000.
			tiredDeleteArchiveFunction(randomTiredInt , (deleteScoreFloat * 10) , dt , 0);
		
		}else if( mode == 3 ){
			// Mode 3 logs the amount times the count of penalties in the current stop. Mode 1 logs
			// nothing.
			tiredDeleteArchiveFunction(randomTiredInt , (deleteScoreFloat * (ulong)Singleton.tiredCounterInt) , dt , 0);
		}

		// Returns the amount actually computed, so for modes 1–3 it is the tenth.
		return deleteScoreFloat;
	}

	/// <summary>
	/// 削除経験値の履歴を残しておく
	/// </summary>
	public void tiredDeleteArchiveFunction(int randomTiredInt , ulong deleteScoreFloat , int dt , int autoCure = 0){

		System.DateTime archiveDateTime;
		// A zero offset dates the entry now. Otherwise the entry is dated at the stored pause time
		// plus dt seconds, so offline episodes carry their own time.
		if( dt == 0 ){
			archiveDateTime = System.DateTime.Now;
		}else{
			// DateTime.Parse reads the stored string with the current culture and throws if it
			// cannot be read.
			archiveDateTime = System.DateTime.Parse((PlayerPrefs.GetString(Singleton.cId + "_pauseTimeString"))).AddSeconds(dt);
		}

		// Each entry has the form autoCure-index-amount-MM/DD HH:mm, with every date and time part
		// padded to two digits.
		string deleteString = autoCure + "-" + randomTiredInt + "-" + deleteScoreFloat + "-" + archiveDateTime.Month.ToString().PadLeft(2, '0') + "/" + archiveDateTime.Day.ToString().PadLeft(2, '0') + " " + archiveDateTime.Hour.ToString().PadLeft(2, '0') + ":" + archiveDateTime.Minute.ToString().PadLeft(2, '0');

		//保存されているデータを取得しておく
		string[] deleteArray = PlayerPrefs.GetString(Singleton.cId + "_delete_archive").Split(","[0]);

		// The new entry is put first and at most three older ones are kept, so the archive holds
		// up to four entries.
		for(int i = 0; i < deleteArray.Length; i++){
			if( i < 3 ){
				deleteString = deleteString + "," + deleteArray[i];
			}
		}

		//削除履歴を残しておく
		PlayerPrefs.SetString(Singleton.cId + "_delete_archive" , deleteString);

		//保存
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 疲労時の処理
	/// </summary>
	public void checkTiredFunction(){
		//疲労時に処理
		if(Singleton.tiredCountInt == 60){
			// Sixty ticks after the counter resets, counting stops and the fatigue stop begins.
			// The penalty share is fixed here for the whole stop, and the penalty counter is
			// cleared.
			Singleton.countStopBool = true;

			Singleton.tiredPenaltyInt = Random.Range (0, 6);
			Singleton.tiredCounterInt = 0;
			Singleton.tiredBool = true;

			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_live_3");

			attentionImage.SetActive(true);
			//疲労回数
			Singleton.totalTiredFloat ++;

		//一分間の休憩後
		}else if(Singleton.tiredCountInt >= 120){
			Singleton.countStopBool = false;
			// Counted before the final penalty, so after nine interim penalties it reaches 10.
			Singleton.tiredCounterInt ++;

			//回復時のアラート音
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_tired");

			// Mode 2 takes a final tenth-share from the current total and logs it at full scale.
			tiredDeleteScoreFunction(0 , 0 , 2);

			Singleton.tiredBool = false;
			// Resetting to 0 starts the next 60-tick run toward fatigue.
			Singleton.tiredCountInt = 0;

			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_live_2");

			attentionImage.SetActive(false);

		//追加の削除経験値がある場合は
		}else if( (Singleton.tiredCountInt > 60) && (Singleton.tiredCountInt % 6 == 0) ){

			Singleton.tiredCounterInt ++;

			//ベルなどの効果音
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_index_tired");

			// Mode 1 subtracts without writing to the archive.
			tiredDeleteScoreFunction(0 , 0 , 1);
		}
	}

	/// <summary>
	/// フィーバーの変更
	/// </summary>
	public void initFeverFunction(){
		//フィーバー回数
		if( Singleton.countStopBool == false && Singleton.feverCountInt > 0 ){
			// Runs from Start in every scene, so a fever with time left is reapplied after each
			// scene load, but only while counting is running.
			Singleton.feverRunBool = true;
			// Pausing the fatigue counter during fever relies on the tick condition in Update.
			Singleton.tiredStopBool = true;
			Singleton.feverBonusFloat = 1.5f;

			//フィーバー中
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_live_1");

			// The yellow labels mark fever until Update restores white.
			expLabel.color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
			expSecLabel.color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
		}
	}

	/// <summary>
	/// 1ページ戻るボタンイベント（一部のページのみ使用）
	/// </summary>
	public void btnPrevCallback() {
		// The click sound plays before the scene load, which uses the delay described below.
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");

		//SEを鳴らしたままのページ移動だと音が切れてしまうので音が止められるまでディレイを入れる
		switch( footerIdString )
		{
			case "costume" :
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("ProfileScene" , 0.3f);
				break;
			case "sidestory" :
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StorySubIndexScene" , 0.3f);
				break;
			case "name" :
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("SettingScene" , 0.3f);
				break;
			case "howto" :
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("SettingScene" , 0.3f);
				break;
			// Any page not listed returns to IndexScene.
			default:
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("IndexScene" , 0.3f);
				break;
		}
	}

	/// <summary>
	/// フッターボタンイベント
	/// </summary>
	public void btnFooterCallback(GameObject obj) {
		//クリック効果音を再生
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_common_click");
		
		// Disabling the pressed button blocks repeat taps while the fade runs.
		obj.GetComponent<Button>().interactable = false;

		// Button names must be the digits 1–5. A name that is not a number makes int.Parse throw
		// before any scene loads, and other numbers load nothing.
		switch( int.Parse(obj.name) )
		{
			case 1 :
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("IndexScene" , 0.3f);
				break;
			case 2 :
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Option1Scene" , 0.3f);
				break;
			case 3 :
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("ProfileScene" , 0.3f);
				break;
			case 4 :
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StorySubIndexScene" , 0.3f);
				break;
			case 5 :
				SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("SettingScene" , 0.3f);
				break;
			default:
				break;
		}

		//疲労中かスタミナ画面＆疲労中の場合の広告再生を除外
		if( (Singleton.tiredBool == true && int.Parse(obj.name) == 1) ){ }else{
			//広告親オブジェクト取得する
			AdMobManager admobObj = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();
			//広告の表示
			if(admobObj.interstitial.IsLoaded()) {
				//五回目の場合
				if( Singleton.interAdInt >= 4 ){
					// The counter moves only when an ad is loaded, so every fifth such tap shows
					// it and resets the count.
					admobObj.interstitial.Show();

					Singleton.interAdInt = 0;
				}else{
					Singleton.interAdInt ++;
				}
			}
		}
	}
}
