/*
 * Keeps the accounts known on this device and marks which one is current, saving both to local
 * storage after every change. Init reads them back and opens the topleftHead view, which Exit
 * later reaches through UIManager, so Init must run first. A tourist login reuses the device's
 * account that has no phone. A phone login sends an SMS code and, on a correct code, reuses or
 * creates an account, or with isBinding attaches the phone to the current account. Results go out
 * as EventManager events carrying CommonEventData.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

//登录管理器：手机验证码登录、游客登录、切换账号
public class LoginManager : Singleton<LoginManager> {
	const string STOREGE_USERS = "loginUsers";
	const string STOREGE_CUR_USER = "loginCurUser";
	List<ZJUserInfo> _listUser = new List<ZJUserInfo> ();
	ZJUserInfo _curUser;
	public bool isBinding;
	public string sendPhone;

	public object Init() {
		_listUser = new List<ZJUserInfo> ();
		string json = StorageUtil.GetString (STOREGE_USERS);
		if (!string.IsNullOrEmpty (json)) {
			foreach (Dictionary<string, object> dic in (object[])JsonReader.Deserialize<object> (json)) {
				ZJUserInfo user = new ZJUserInfo ();
				user.LoadFromDic (dic);
				_listUser.Add (user);
			}
		}
		// The current user is stored as a 1-based list index, and 0 means none. A missing key
		// reads as 0, which makes cur -1, so no user is current; an index past the list, such as 4
		// with 3 users, also gives none.
		int cur = StorageUtil.GetInt (STOREGE_CUR_USER) - 1;
		_curUser = cur >= 0 && cur < _listUser.Count ? _listUser[cur] : null;
		return UIManager.Instance.OpenView ("topleftHead");
	}

	public ZJUserInfo CurUser {
		get { return _curUser; }
		set {
			_curUser = value;
			// Setting the user saves at once, so the stored index always follows the new current
			// user.
			Save ();
		}
	}

	public List<ZJUserInfo> ListUser {
		get { return _listUser; }
	}

	public bool HasUser() {
		return _listUser.Count > 0;
	}

	public void DelUser(ZJUserInfo user) {
		_listUser.Remove (user);
		// Clearing the current user stops Save from storing a removed account. Save recomputes the
		// index, so a current user further down the list stays current after the shift.
		if (_curUser == user)
			_curUser = null;
		Save ();
	}

	void AddUser(ZJUserInfo user) {
		// Contains keeps an account from being listed twice when it logs in again.
		if (!_listUser.Contains (user))
			_listUser.Add (user);
		CurUser = user;
	}

	void Save() {
		StorageUtil.SetString (STOREGE_USERS, JsonWriter.Serialize (_listUser));
		// IndexOf gives -1 for null, so no current user saves 0; a user at index 2 saves 3.
		StorageUtil.SetInt (STOREGE_CUR_USER, _listUser.IndexOf (_curUser) + 1);
	}

	public void LoginTourist() {
		string device = SystemInfo.deviceUniqueIdentifier;
		// Only accounts without a phone match, so a phone account on this device is never reused
		// for a tourist login.
		ZJUserInfo user = _listUser.Find (u => u.device == device && !u.isPhone);
		if (user == null) {
			user = new ZJUserInfo ();
			user.device = device;
		}
		AddUser (user);
		EventManager.Instance.TriggerEvent (EventName.LoginLocal, null);
	}

	public void GetTextCode(string phone, string zone) {
		string error = Phone.SmsCodeService.SendCode (phone, zone);
		CommonEventData data = new CommonEventData ();
		// On success the payload is the string "false", not an error; only the event name tells
		// the two cases apart.
		data.stringValue = error == null ? "false" : error;
		EventManager.Instance.TriggerEvent (error == null ? EventName.LoginGetCode : EventName.LoginError, data);
	}

	public void CommitCode(string code, string phone, string zone) {
		string error = Phone.SmsCodeService.CheckCode (code, phone, zone);
		CommonEventData data = new CommonEventData ();
		if (error != null) {
			data.stringValue = error;
			EventManager.Instance.TriggerEvent (EventName.LoginError, data);
			return;
		}
		// With isBinding and a current user, the phone goes onto that account. Otherwise an
		// account with this phone is reused, or a new one is made for this device.
		ZJUserInfo user = isBinding && _curUser != null ? _curUser : _listUser.Find (u => u.phone == phone);
		if (user == null) {
			user = new ZJUserInfo ();
			user.device = SystemInfo.deviceUniqueIdentifier;
		}
		user.phone = phone;
		// AddUser makes the account current and saves it.
		AddUser (user);
		data.stringValue = "true";
		EventManager.Instance.TriggerEvent (EventName.LoginCommitCode, data);
	}

	//有登录面板打开时关闭它
	public bool Exit() {
		// GetView returns null for a view that was never opened, so this needs Init to have opened
		// topleftHead first.
		TopLeftHeadScript script = ((TopleftHeadView)UIManager.Instance.GetView ("topleftHead")).script;
		if (script.GetLoginMode () == TopLeftHeadScript.SUBVIEW_NONE)
			return false;
		script.SetLoginMode (TopLeftHeadScript.SUBVIEW_NONE);
		return true;
	}

	public void ExitGame() {
		Application.Quit ();
	}
}
