// Stand-in for the Chartboost ad service: no ads are fetched. Each call is printed; a show makes an
// impression visible, and onBackPressed closes a visible one and returns true, else false.
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		static bool visible;

		static CBBinding() { Host.Resetting += () => visible = false; }

		static void Log(string call) { Host.Print("chartboost", call); }

		public static void init() { Log("init"); }
		public static void cacheInterstitial(string location) { Log("cacheInterstitial"); }
		public static void cacheMoreApps() { Log("cacheMoreApps"); }
		public static void showInterstitial(string location) { Log("showInterstitial"); visible = true; }
		public static void showMoreApps() { Log("showMoreApps"); visible = true; }
		public static bool isImpressionVisible() { return visible; }

		public static bool onBackPressed()
		{
			bool closed = visible;
			visible = false;
			Log("onBackPressed " + closed);
			return closed;
		}
	}
}
