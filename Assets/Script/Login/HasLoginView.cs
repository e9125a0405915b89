/*
 * Shows the signed-in account panel with the current user's display phone and one button whose
 * caption and action depend on whether that user has a phone number. For a phone user it deletes
 * the user, clears CurUser and asks the host to open the switch panel. For a device-only user it
 * sets LoginManager.isBinding and opens the code login panel so a phone can be bound. Panel
 * changes go out as LoginSubView events carrying a TopLeftHeadScript mode constant.
 */
using UnityEngine;
using UnityEngine.UI;

public class HasLoginView {
	GameObject _go;
	//按钮
	Button back;
	Button del;
	Button change;
	//text
	Text phone;
	Text delText;

	public void InitUI(GameObject go) {
		_go = go;
		//phone
		phone = UIUtil.FindGOWithName (_go, "bg/login_phone/phone").GetComponent<Text> ();
		//按钮
		back = UIUtil.FindGOWithName (_go, "bg/login_phone/back").GetComponent<Button> ();
		back.onClick.AddListener (delegate() {
			this.OnBack();
		});
		del = UIUtil.FindGOWithName (_go, "bg/login_phone/del").GetComponent<Button> ();
		del.onClick.AddListener (delegate() {
			this.OnDel();
		});
		delText = UIUtil.FindComponentWithName<Text> (del.gameObject, "Text");
		change = UIUtil.FindGOWithName (_go, "bg/login_phone/change").GetComponent<Button> ();
		change.onClick.AddListener (delegate() {
			this.OnChange();
		});
	}
	
	public void SetActive(bool active) {
		_go.SetActive (active);
		if (active) {
			// With no current user the labels keep whatever text they had before.
			if (LoginManager.Instance.CurUser != null) {
				phone.text = LoginManager.Instance.CurUser.showPhone;
				if (LoginManager.Instance.CurUser.isPhone)
					delText.text = "注 销";
				else
					delText.text = "绑 定";
			}
		}
	}
	
	private void OnBack() {
		SetActive(false);
	}
	
	private void OnDel() {
		// Requires CurUser to be non-null, since it is read directly.
		if (LoginManager.Instance.CurUser.isPhone) {
			LoginManager.Instance.DelUser (LoginManager.Instance.CurUser);
			LoginManager.Instance.CurUser = null;
			CommonEventData ce = new CommonEventData ();
			ce.intValue = TopLeftHeadScript.SUBVIEW_CHANGELOGIN;
			EventManager.Instance.TriggerEvent (EventName.LoginSubView, ce);
		}
		else {
			CommonEventData ce = new CommonEventData ();
			ce.intValue = TopLeftHeadScript.SUBVIEW_LOGIN;
			LoginManager.Instance.isBinding = true;
			EventManager.Instance.TriggerEvent (EventName.LoginSubView, ce);
		}
	}

	private void OnChange() {
		CommonEventData ce = new CommonEventData ();
		ce.intValue = TopLeftHeadScript.SUBVIEW_CHANGELOGIN;
		EventManager.Instance.TriggerEvent (EventName.LoginSubView, ce);
	}

}
