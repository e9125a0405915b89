/*
 * Hosts the top-left head button, the three login sub-panels, a loading spinner and a welcome
 * banner. InitUI parks the banner above its rest position, builds LoginView, HasLoginView and
 * ChangeLoginView on their child objects, subscribes to login events and starts with every panel
 * hidden. Panels switch only through SetLoginMode, which the child views reach by raising
 * LoginSubView with a mode constant. A successful code login, local account login or platform
 * login hides the panels and plays the banner: it slides down, holds, then slides back up.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AlvoZo;
using JsonFx.Json;


public class TopLeftHeadScript : MonoBehaviour {
	/// <summary>
	/// Mode values carried in LoginSubView events; any other value leaves every panel as it was but
	/// is still stored as the current mode.
	/// </summary>
	public const int SUBVIEW_NONE = 0;
	public const int SUBVIEW_LOGIN = 1;
	public const int SUBVIEW_HASLOGIN = 3;
	public const int SUBVIEW_CHANGELOGIN = 5;
	
	public const float WELCOME_MOVE_TIME = 1.0f;
	public const float WELCOME_STAY_TIME = 1.5f;
	/// <summary>
	/// While idle, the welcome banner is parked this many units above its rest Y.
	/// </summary>
	public const int WELCOME_MOVE_Y = 240;

	int _loginMode = SUBVIEW_NONE;
	//按钮
	Button head;
	//欢迎
	GameObject welcome;
	Text phone;
	Vector3 welcomePos;

	LoginView loginView;
	HasLoginView hasLoginView;
	ChangeLoginView changeLoginView;
	GameObject goLoading;

	void Start() {
		InitUI (this.gameObject);
	}

	//初始化界面
	public void InitUI(GameObject go) {
		//welcome
		welcome = UIUtil.FindGOWithName (go,"welcome");
		welcomePos = welcome.transform.localPosition;
		// The banner starts 240 units above the position it had in the scene; the tweens bring it
		// back to welcomePos.y.
		Vector3 movePos = new Vector3 (welcomePos.x, welcomePos.y + WELCOME_MOVE_Y, welcomePos.z);
		welcome.transform.localPosition = movePos;
		phone = UIUtil.FindGOWithName (go, "welcome/phone").GetComponent<Text> ();
		//按钮
		head = UIUtil.FindGOWithName (go, "head").GetComponent<Button> ();
		head.onClick.AddListener (delegate() {
			this.OnHead();
		});
		goLoading = UIUtil.FindGOWithName (go, "loading");
		//界面
		GameObject login = UIUtil.FindGOWithName (go, "login");
		GameObject hasLogin = UIUtil.FindGOWithName (go, "haslogin");
		GameObject change = UIUtil.FindGOWithName (go, "change");
		//显示
		loginView = new LoginView ();
		loginView.InitUI (login);
		hasLoginView = new HasLoginView ();
		hasLoginView.InitUI (hasLogin);
		changeLoginView = new ChangeLoginView ();
		changeLoginView.InitUI (change);
		AddEvent ();
		SetLoginMode (SUBVIEW_NONE);
	}
	
	private void OnHead() {
		// With a current user show the account panel, otherwise the switch panel, which
		// SetLoginMode turns into code login when no users are saved.
		SetLoginMode (LoginManager.Instance.CurUser != null ? SUBVIEW_HASLOGIN : SUBVIEW_CHANGELOGIN);
	}

	private void PlayWelcome() {
		if (LoginManager.Instance.CurUser != null)
			phone.text = LoginManager.Instance.CurUser.showPhone;
		PlayWelcomeStart ();
	}
	
	private void PlayWelcomeStart() {
		var tween = welcome.transform.DOLocalMoveY (welcomePos.y, WELCOME_MOVE_TIME);
		tween.SetEase (Ease.OutQuad);
		tween.OnComplete (delegate() {
			this.PlayWelcomeMiddle ();
		});
	}

	/// <summary>
	/// Tweens to the Y the banner already has, so this step only waits WELCOME_STAY_TIME before the
	/// exit slide.
	/// </summary>
	private void PlayWelcomeMiddle() {
		var tween = welcome.transform.DOLocalMoveY (welcomePos.y, WELCOME_STAY_TIME);
		tween.SetEase (Ease.OutQuad);
		tween.OnComplete (delegate() {
			this.PlayWelcomeEnd ();
		});
	}
	
	private void PlayWelcomeEnd() {
		var tween = welcome.transform.DOLocalMoveY (welcomePos.y + WELCOME_MOVE_Y, WELCOME_MOVE_TIME);
		tween.SetEase (Ease.OutQuad);
	}

	public void SetLoginMode(int mode) {
		// The switch panel needs saved accounts, so fall back to code login; e.g. mode 5 with no
		// users becomes 1.
		if (mode == SUBVIEW_CHANGELOGIN && !LoginManager.Instance.HasUser ()) {
			mode = SUBVIEW_LOGIN;
		}
		switch (mode) {
			case SUBVIEW_NONE:
				loginView.SetActive (false);
				hasLoginView.SetActive (false);
				changeLoginView.SetActive (false);
				break;
			case SUBVIEW_LOGIN:
				loginView.SetActive (true);
				hasLoginView.SetActive (false);
				changeLoginView.SetActive (false);
				break;
			case SUBVIEW_HASLOGIN:
				loginView.SetActive (false);
				hasLoginView.SetActive (true);
				changeLoginView.SetActive (false);
				break;
			case SUBVIEW_CHANGELOGIN:
				loginView.SetActive (false);
				hasLoginView.SetActive (false);
				changeLoginView.SetActive (true);
				break;
		}
		// The mode is stored after the fallback, so GetLoginMode reports the panel actually shown.
		_loginMode = mode;
	}

	public int GetLoginMode() {
		return _loginMode;
	}
	
	private void AddEvent() {
		EventManager.Instance.AddEvent (EventName.LoginSubView, OnLoginSubView);
		EventManager.Instance.AddEvent (EventName.LoginLoading, OnLoginLoading);
		EventManager.Instance.AddEvent (EventName.LoginLocal, OnLoginLocal);
		EventManager.Instance.AddEvent (EventName.LoginGetCode, OnLoginGetCode);
		EventManager.Instance.AddEvent (EventName.LoginCommitCode, OnLoginCommitCode);
		EventManager.Instance.AddEvent (EventName.LoginError, OnLoginError);
		EventManager.Instance.AddEvent (EventName.QuickLoginSuccess, OnQuickLoginSuccess);
	}

	private void RemoveEvent() {
		EventManager.Instance.RemoveEvent (EventName.LoginSubView, OnLoginSubView);
		EventManager.Instance.RemoveEvent (EventName.LoginLoading, OnLoginLoading);
		EventManager.Instance.RemoveEvent (EventName.LoginLocal, OnLoginLocal);
		EventManager.Instance.RemoveEvent (EventName.LoginGetCode, OnLoginGetCode);
		EventManager.Instance.RemoveEvent (EventName.LoginCommitCode, OnLoginCommitCode);
		EventManager.Instance.RemoveEvent (EventName.LoginError, OnLoginError);
		EventManager.Instance.RemoveEvent (EventName.QuickLoginSuccess, OnQuickLoginSuccess);
	}
	
	private void OnLoginSubView(IEventData edata) {
		CommonEventData cedata = edata as CommonEventData;
		SetLoginMode (cedata.intValue);
	}

	private void OnLoginLoading(IEventData edata) {
		CommonEventData cedata = edata as CommonEventData;
		goLoading.SetActive (cedata.boolValue);
	}
	
	private void OnLoginLocal(IEventData edata) {
		SetLoginMode (TopLeftHeadScript.SUBVIEW_NONE);
		PlayWelcome ();
	}
	
	private void OnLoginGetCode(IEventData edata) {
		CommonEventData cedata = edata as CommonEventData;
		DebugUtil.Log ("OnLoginGetCode " + cedata.stringValue);
		// The result arrives as a string; only "true" closes the panels and plays the banner.
		if (cedata.stringValue == "true") {
			SetLoginMode (SUBVIEW_NONE);
			PlayWelcome ();
		}
	}
	
	private void OnLoginCommitCode(IEventData edata) {
		CommonEventData cedata = edata as CommonEventData;
		DebugUtil.Log ("OnLoginCommitCode " + cedata.stringValue);
		// Hides the spinner that LoginView turned on, then closes the panels whatever the payload
		// text is.
		goLoading.SetActive (false);
		SetLoginMode (SUBVIEW_NONE);
		PlayWelcome ();
	}
	
	private void OnLoginError(IEventData edata) {
		CommonEventData cedata = edata as CommonEventData;
		DebugUtil.Log ("OnLoginError " + cedata.stringValue);
		// The spinner is hidden but the current panel stays open, and the error text is shown as a
		// floating message.
		goLoading.SetActive (false);
		AlvoZo.Util.ShowFloatMsg (cedata.stringValue);
	}

	private void OnQuickLoginSuccess(IEventData edata) {
		DebugUtil.Log ("OnQuickLoginSuccess!");
		// Platform login leaves the panel mode unchanged and only plays the banner.
		PlayWelcome ();
	}
}
