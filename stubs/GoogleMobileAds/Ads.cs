// Stand-in for the Google Mobile Ads plug-in: no ads are fetched or drawn. A request loads at once;
// an interstitial that is shown closes again as if the viewer closed it. Both are recorded.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdSize
	{
		readonly string name;
		AdSize(string name) { this.name = name; }
		public static readonly AdSize Banner = new AdSize("banner");
		public static readonly AdSize Leaderboard = new AdSize("leaderboard");
		public override string ToString() { return name; }
	}

	public enum AdPosition { Bottom }

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdSize size;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; this.size = size; }
		public void LoadAd(AdRequest request) { Engine.Record("ad requested: " + size + " " + adUnitId); }
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;
		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Engine.Record("ad requested: interstitial " + adUnitId);
		}

		public bool IsLoaded() { return loaded; }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			Engine.Record("ad shown: interstitial " + adUnitId);
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; }
	}
}
