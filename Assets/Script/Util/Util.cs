/*
 * Entry points for rating, sharing, more games and toasts, passing on to Phone.Platform, PGSdk and
 * the UI views.
 */
using UnityEngine;

namespace AlvoZo
{
	//平台相关：评分、分享、更多游戏、提示
	public static class Util
	{
		public static void ShowRate()
		{
			Phone.Platform.ShowRate();
		}

		public static void ShowShareImg(string score, GameObject go, ShareTextType type)
		{
			string url = PGSdk.GetShareUrl();
			// The screenshot is made from go before go is destroyed. The share text is the score,
			// a space and the share URL, for example "128 " followed by the URL.
			string file = ShareView.instance.GenShareScreen(score, go, type, url);
			GameObject.Destroy(go);
			Phone.Platform.Share(file, score + " " + url);
		}

		public static void ShowOtherGames()
		{
			// The cast requires the othergames view to be an OtherGamesView. Its list is refilled
			// from the config on every open.
			OtherGamesView view = (OtherGamesView)UIManager.Instance.OpenView("othergames");
			view.SetData(PGSdk.GetGameList());
		}

		public static void ShowFloatMsg(string msg)
		{
			PGSdk.ShowFloatMsg(msg);
		}
	}
}
