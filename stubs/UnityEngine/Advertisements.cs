// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched or shown; Show writes a line
// that the ad ran and reports it finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId)
		{
			initialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return initialized;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("ad: " + placementId + " ran to the end");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
