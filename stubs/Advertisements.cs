// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt: a video is
// always ready, and showing it answers Finished unless a test's own call sets another result.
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
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady(string placementId) => true;

		public static void Show(string placementId, ShowOptions options) => options.resultCallback?.Invoke(result);
	}
}
