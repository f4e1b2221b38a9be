// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network, it prints each call; an ad is ready
// once Initialize has run, and Show delivers its result on a later frame.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Finished }

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public enum DebugLevel { Debug }
		static bool initialized;
		public static bool isSupported => true;
		public static DebugLevel debugLevel { get; set; }
		public static bool allowPrecache { get; set; }
		internal static void Reset() => initialized = false;

		public static void Initialize(string appId, bool testMode) {
			Host.Print("ads: initialise " + appId + (testMode ? " in test mode" : ""));
			initialized = true;
		}
		public static bool isReady(string zoneId) => initialized;
		public static void Show(string zoneId, ShowOptions options) {
			Host.Print("ads: showing an ad in " + zoneId);
			Host.Later(() => options.resultCallback?.Invoke(ShowResult.Finished));
		}
	}
}
