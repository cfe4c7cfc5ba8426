/*
 * Loads a bottom banner and two interstitial ads from the single persistent instance when it
 * wakes, choosing each ad unit id by Singleton.cId. Each interstitial reloads itself after it
 * closes: its close handler sets a flag and calls the request method, which destroys the closed
 * ad, creates and loads a new one, subscribes the handler again and clears the flag. Both
 * interstitials write the shared request field, so it holds whichever request was built last.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using CYVELIA;
using GoogleMobileAds.Api;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}
public class AdMobManager : SingletonMonoBehaviour<AdMobManager>
{

	// Admob対応---------------------------------
	public InterstitialAd interstitial;	// インスタンスの宣言
	public InterstitialAd interstitial2;	// 単価用動画広告用
	public AdRequest request;

	bool is_close_interstitial = false;
	bool is_close_interstitial2 = false;

	// AdMob対応ここまで-----------------------------

	void Awake()
	{
		//一つしかない場合の処理
		if(this != SingletonMonoBehaviour<AdMobManager>.Instance)
		{
			// Only this component is destroyed, not its GameObject; the return keeps a duplicate
			// from requesting ads.
			Destroy(this);
			return;
		}

		// Keeps the manager, its ads and their close handlers alive across scene loads.
		DontDestroyOnLoad(this.gameObject);

		//  AdMob対応
		RequestInterstitial();

		RequestInterstitial2();

		RequestBanner();
	}

	void Update () {
	}


	//バナー広告リクエスト **********************
	public void RequestBanner(){
		string adUnitId = string.Empty;

		// 顧客ごとに広告IDの分岐
		switch(Singleton.cId){
		case (int)Define.CID.RED:
			adUnitId = "YOUR_BANNER_AD_UNIT_ID";
			break;
		case (int)Define.CID.BLUE:
			break;

		}	

		BannerView bannerView;

		// 機種判定
		if(SystemInfo.deviceModel.Contains("iPad"))
		{
			bannerView = new BannerView(adUnitId, AdSize.Leaderboard , AdPosition.Bottom);
		}else
		{
			bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		}
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}


	//テレビサイズ広告リクエスト **********************
	public void RequestInterstitial(){
		string adUnitId = string.Empty;

		// 顧客ごとに広告IDの分岐
		switch(Singleton.cId){
		case (int)Define.CID.RED:
			adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
			break;

		case (int)Define.CID.BLACK:
			break;

		case (int)Define.CID.BLUE:
			break;

		case (int)Define.CID.WHITE:
			break;

		case (int)Define.CID.GREEN:
			break;


		}
		// The flag is true only after a close, so the first call from Awake skips Destroy while
		// interstitial is still null.
		if (is_close_interstitial) {
			interstitial.Destroy();
		}

		// テレビサイズ広告の生成
		interstitial = new InterstitialAd(adUnitId);
		// 広告リクエストの生成
		request = new AdRequest.Builder().Build();

		// テレビサイズ広告のリクエストを行う
		interstitial.LoadAd(request);

		interstitial.AdClosed += HandleAdClosed;
		is_close_interstitial = false;
	}

	// 閉じられた時の処理
	void HandleAdClosed(object sender, EventArgs e){
		// Setting the flag first makes RequestInterstitial destroy the closed ad before replacing
		// it.
		is_close_interstitial = true;
		RequestInterstitial();
	}




	//もう一つのテレビサイズ広告リクエスト **********************
	public void RequestInterstitial2(){
		
		string adUnitId = string.Empty;
		
		// 顧客ごとに広告IDの分岐
		switch(Singleton.cId){
		case (int)Define.CID.RED:
			adUnitId = "YOUR_INTERSTITIAL2_AD_UNIT_ID";
			break;
			
		case (int)Define.CID.BLACK:
			break;
			
		case (int)Define.CID.BLUE:
			break;
			
		case (int)Define.CID.WHITE:
			break;
			
		case (int)Define.CID.GREEN:
			break;
			
		}
		// ２つ目はここで行ってる
		if (is_close_interstitial2) {
			interstitial2.Destroy();
		}
		
		// テレビサイズ広告の生成
		interstitial2 = new InterstitialAd(adUnitId);
		// 広告リクエストの生成
		request = new AdRequest.Builder().Build();
		
		// テレビサイズ広告のリクエストを行う
		interstitial2.LoadAd(request);
		
		interstitial2.AdClosed += HandleAdClosed2;
		is_close_interstitial2 = false;
	}
	
	// 閉じられた時の処理
	void HandleAdClosed2(object sender, EventArgs e){
		is_close_interstitial2 = true;
		RequestInterstitial2();
	}

}
