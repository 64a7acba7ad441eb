// Stand-in for the Unity Ads 1.x SDK (UnityEngine.Advertisements): always supported and ready; a shown ad finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool allowPrecache;

		public static bool isSupported { get { return true; } }

		public static bool isInitialized { get; private set; }

		public static void Initialize(string appId, bool testMode) { isInitialized = true; }

		public static bool isReady(string zoneId) { return true; }

		public static void Show(string zoneId, ShowOptions options) { options.resultCallback(ShowResult.Finished); }
	}
}
