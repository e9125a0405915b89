/*
 * Drives the account-switch panel. InitUI finds the widgets under fixed child paths, wires the
 * four buttons, takes LoginManager.CurUser as the selection and subscribes to the item-click and
 * delete events that list rows raise. SetActive(true) reloads the selection and rebuilds the rows
 * from LoginManager.ListUser, reusing row objects and hiding spare ones. Picking a row changes the
 * selection; deleting one removes it from the manager and clears the selection if it was that
 * user. Login commits the selection as CurUser and raises LoginLocal; Destroy must be called to
 * drop the two subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChangeLoginView {
	GameObject _go;
	//按钮
	Button back;
	Button login;
	Button other;
	Button down;

	Text phone;
	//滚动
	ScrollRect scroll;
	GameObject scrollBg;
	GameObject content;
	GameObject scrollItem;

	/// <summary>
	/// The row picked in the list; it reaches LoginManager.CurUser only when login is pressed.
	/// </summary>
	ZJUserInfo _selectedUser;
	/// <summary>
	/// Row objects kept across rebuilds; the list grows to the largest user count seen and never
	/// shrinks.
	/// </summary>
	List<ChangeLoginItem> _listUser = new List<ChangeLoginItem> ();

	public void InitUI(GameObject go) {
		_go = go;
		scrollBg = UIUtil.FindGOWithName (_go, "bg/login_phone/scrollbg");
		scroll = UIUtil.FindGOWithName (_go, "bg/login_phone/scrollbg/scroll").GetComponent<ScrollRect> ();
		content = UIUtil.FindGOWithName (_go, "bg/login_phone/scrollbg/scroll/Viewport/Content");
		scrollItem = UIUtil.FindGOWithName (_go, "bg/login_phone/item0");
		//phone
		phone = UIUtil.FindGOWithName (_go, "bg/login_phone/kuang/phone").GetComponent<Text> ();
		//按钮
		back = UIUtil.FindGOWithName (_go, "bg/login_phone/back").GetComponent<Button> ();
		back.onClick.AddListener (delegate() {
			this.OnBack();
		});
		login = UIUtil.FindGOWithName (_go, "bg/login_phone/login").GetComponent<Button> ();
		login.onClick.AddListener (delegate() {
			this.OnLogin();
		});
		other = UIUtil.FindGOWithName (_go, "bg/login_phone/other").GetComponent<Button> ();
		other.onClick.AddListener (delegate() {
			this.OnOther();
		});
		down = UIUtil.FindGOWithName (_go, "bg/login_phone/kuang/down").GetComponent<Button> ();
		down.onClick.AddListener (delegate() {
			this.OnDown();
		});
		_selectedUser = LoginManager.Instance.CurUser;
		AddEvent ();
	}

	protected void AddEvent() {
		EventManager.Instance.AddEvent (EventName.LoginChangeItemClick, OnLoginChangeItemClick);
		EventManager.Instance.AddEvent (EventName.LoginChangeDelClick, OnLoginChangeDelClick);
	}
	
	protected void RemoveEvent() {
		EventManager.Instance.RemoveEvent (EventName.LoginChangeItemClick, OnLoginChangeItemClick);
		EventManager.Instance.RemoveEvent (EventName.LoginChangeDelClick, OnLoginChangeDelClick);
	}

	private void OnLoginChangeItemClick(IEventData edata) {
		UserEventData data = edata as UserEventData;
		_selectedUser = data.data;
		InitList ();
		scrollBg.SetActive (false);
	}
	
	private void OnLoginChangeDelClick(IEventData edata) {
		UserEventData data = edata as UserEventData;
		LoginManager.Instance.DelUser (data.data);
		// Reference comparison: the phone label is cleared only when the deleted entry is the same
		// object as the selection.
		if (_selectedUser == data.data) {
			_selectedUser = null;
			phone.text = string.Empty;
		}
		InitList ();
	}

	public void SetActive(bool active) {
		_go.SetActive (active);
		if (active) {
			_selectedUser = LoginManager.Instance.CurUser;
			InitList ();
			scrollBg.SetActive (false);
		}
	}

	protected void InitList() {
		if (_selectedUser != null)
			phone.text = _selectedUser.showPhone;
		List<ZJUserInfo> listUser = LoginManager.Instance.ListUser;
		for (int i = 0; i < listUser.Count; i++) {
			ZJUserInfo user = listUser[i];
			ChangeLoginItem item = null;
			// Index past the existing rows: clone the item0 template and parent it under the
			// scroll content.
			if (i > _listUser.Count - 1) {
				item = new ChangeLoginItem();
				GameObject go = GameObject.Instantiate(scrollItem);
				item.InitUI(go);
				UIUtil.SetParent(go, content);
				_listUser.Add(item);
			}
			else {
				item = _listUser[i];
			}
			item.SetData(user);
		}
		// Spare rows are hidden, not destroyed; e.g. 5 rows and 3 users hides rows 3 and 4.
		for (int i = listUser.Count; i < _listUser.Count; i++) {
			_listUser[i].SetActive(false);
		}
	}
	
	private void OnBack() {
		SetActive(false);
	}
	
	private void OnLogin() {
		LoginManager.Instance.CurUser = _selectedUser;
		EventManager.Instance.TriggerEvent (EventName.LoginLocal, null);
		OnBack ();
	}

	private void OnDown() {
		scrollBg.SetActive( !scrollBg.activeSelf);
	}
	
	private void OnOther() {
		CommonEventData ce = new CommonEventData ();
		// Asks TopLeftHeadScript to switch to the phone-code login panel.
		ce.intValue = TopLeftHeadScript.SUBVIEW_LOGIN;
		EventManager.Instance.TriggerEvent (EventName.LoginSubView, ce);
	}
	
	public void Destroy() {
		RemoveEvent ();
	}
}
