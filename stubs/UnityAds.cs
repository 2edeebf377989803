// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): Initialize loads one video, and a
// shown video always plays to its end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static readonly AdSlot video = new AdSlot("Unity Ads video");

		public static void Initialize(string gameId, bool testMode)
		{
			video.Load();
		}

		public static bool IsReady(string placementId = null)
		{
			return video.IsLoaded();
		}

		public static void Show(string placementId = null, ShowOptions options = null)
		{
			if (!video.IsLoaded())
				return;
			video.Show();
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
