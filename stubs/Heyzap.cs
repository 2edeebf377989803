// Stand-in for the Heyzap ads SDK: Start loads one interstitial and one video.
namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void Start(string publisherId, int options)
		{
			HZInterstitialAd.ad.Load();
			HZVideoAd.ad.Load();
		}
	}

	public static class HZInterstitialAd
	{
		internal static readonly AdSlot ad = new AdSlot("Heyzap interstitial");

		public static bool IsAvailable() => ad.IsLoaded();

		public static void Show() => ad.Show();
	}

	public static class HZVideoAd
	{
		internal static readonly AdSlot ad = new AdSlot("Heyzap video");

		public static bool IsAvailable() => ad.IsLoaded();

		public static void Show() => ad.Show();
	}
}
