// Stand-ins for the ad networks: the AdMob plug-in (admob.Admob) for interstitials and Unity Ads
// (UnityEngine.Advertisements) for rewarded videos. Showing an ad prints it; a video is watched
// to the end.
using System;

namespace admob
{
	public class Admob
	{
		static Admob _instance;
		bool _interstitialLoaded;

		public static Admob Instance()
		{
			if (_instance == null)
				_instance = new Admob();
			return _instance;
		}

		public void initAdmob(string bannerId, string interstitialId)
		{
		}

		public void loadInterstitial()
		{
			_interstitialLoaded = true;
		}

		public bool isInterstitialReady()
		{
			return _interstitialLoaded;
		}

		public void showInterstitial()
		{
			_interstitialLoaded = false;
			Console.WriteLine("ad: interstitial shown");
		}
	}
}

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
		static bool _initialized;

		public static bool isSupported
		{
			get { return true; }
		}

		public static void Initialize(string gameId)
		{
			_initialized = true;
		}

		public static bool IsReady()
		{
			return _initialized;
		}

		public static void Show(ShowOptions options)
		{
			Console.WriteLine("ad: rewarded video shown");
			if (options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
