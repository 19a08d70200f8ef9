// Stand-in for Unity Ads, an ad service that can't be reached here: it shows no video.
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
		// No ad network is reachable, so no video is ready and none finishes unless a test says so.
		public static bool ready;
		public static ShowResult result;

		public static bool IsReady(string placement)
		{
			return ready;
		}

		public static void Show(string placement, ShowOptions options)
		{
			options.resultCallback (result);
		}
	}
}
