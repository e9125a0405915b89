/*
 * Bootstraps the game. Start runs a coroutine that sets the language and a 60 fps target and
 * notifies the platform SDK. It then initialises the resource, audio, table, event and login
 * managers in that order, waiting for each, before opening the arena view. Update handles the
 * Escape/back key: it closes the top view first, else lets the login manager close a dialog, else
 * asks for a second press within three seconds to exit.
 */
using UnityEngine;
using System.Collections;
using AlvoZo;

public class StartUp : MonoBehaviour {
	/// <summary>
	/// A tick is 100 ns, so 3000 ms is 30,000,000 ticks, the same unit as DateTime.Now.Ticks.
	/// </summary>
	const long CLICK_AGAIN_EXIT_TIME = 3000 * System.TimeSpan.TicksPerMillisecond;//安卓返回按钮在∆t 3s内点击两次可退出游戏 
	long _btnBackTick;


	void Start () {
		StartCoroutine (InitGame());
	}

	void Update() {
		//直接退出
		if (Input.GetKeyUp (KeyCode.Escape)) {
			bool closed = UIManager.Instance.CloseLastView();
			// Exit handling starts only after the tables are initialised.
			if (closed == false && TableManager.Instance.IsInit()) {
				bool closedDialog = LoginManager.Instance.Exit();
				if (closedDialog == false) {
					long time = System.DateTime.Now.Ticks;
					// _btnBackTick starts at 0, so the first press always records the time and
					// shows the hint; only a second press within 3 s exits.
					if (time - _btnBackTick > CLICK_AGAIN_EXIT_TIME) {
						_btnBackTick = time;
						PGSdk.ShowFloatMsg (LangUtil.GetText ("clickagain"));
					}
					else
						LoginManager.Instance.ExitGame ();
				}
			}
		}
	}

	IEnumerator InitGame() {
		LangUtil.SetLanguage (Application.systemLanguage);
		Application.targetFrameRate  = 60;
		PGSdk.OnStart ();
		PGSdk.LogLogin ();

		//资源管理器的初始化
		yield return ResManager.Instance.Init ();
		//音频管理器的初始化
		yield return AudioManager.Instance.Init ();
       // 表格管理器的管理
		yield return TableManager.Instance.Init ();
       // 事件管理器的初始化
		yield return EventManager.Instance.Init ();
         //登录管理器的管理
		yield return LoginManager.Instance.Init ();
        //界面管理器的打开
		yield return UIManager.Instance.OpenView ("arena");
	}
}
