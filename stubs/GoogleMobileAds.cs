// Stand-in for the Google Mobile Ads (AdMob) SDK and its demo script, which the scene's Admob object
// carries: each request loads one ad.
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		internal readonly AdSlot ad = new AdSlot("AdMob rewarded video");

		public bool IsLoaded() => ad.IsLoaded();

		public void Show() => ad.Show();
	}
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
	readonly AdSlot interstitial = new AdSlot("AdMob interstitial");

	public void RequestInterstitial() => interstitial.Load();

	public void ShowInterstitial() => interstitial.Show();

	public void RequestRewardBasedVideo() => RewardBasedVideoAd.Instance.ad.Load();
}
