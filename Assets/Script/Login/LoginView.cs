/*
 * Runs the phone verification-code login panel. Getcode stores the typed phone in
 * LoginManager.sendPhone, restarts the countdown on the button text and requests a code with
 * country code 86. Login shows the loading spinner by raising LoginLoading, then submits the code
 * and phone. Results do not come back to this class; TopLeftHeadScript handles them as
 * LoginCommitCode or LoginError events. Hiding the panel stops the countdown and clears isBinding,
 * which HasLoginView sets before opening this panel to bind a phone.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginView  {
	GameObject _go;
	//按钮
	Button back;
	Button tourist;
	Button getcode;
	Button login;
	//Input
	InputField ipPhone;
	InputField ipCode;
	//倒计时
	NumCountDown cd;

	public void InitUI(GameObject go) {
		_go = go;
		//ipPhone
		ipPhone = UIUtil.FindGOWithName (_go, "bg/login_phone/phone").GetComponent<InputField> ();
		ipCode = UIUtil.FindGOWithName (_go, "bg/login_phone/code").GetComponent<InputField> ();
		//按钮
		back = UIUtil.FindGOWithName (_go, "bg/login_phone/back").GetComponent<Button> ();
		back.onClick.AddListener (delegate() {
			this.OnBack();
		});
		tourist = UIUtil.FindGOWithName (_go, "bg/login_phone/tourist").GetComponent<Button> ();
		tourist.onClick.AddListener (delegate() {
			this.OnTourist();
		});
		getcode = UIUtil.FindGOWithName (_go, "bg/login_phone/getcode").GetComponent<Button> ();
		getcode.onClick.AddListener (delegate() {
			this.OnGetcode();
		});
		cd = UIUtil.FindGOWithName (_go, "bg/login_phone/getcode/Text").GetComponent<NumCountDown>();
		login = UIUtil.FindGOWithName (_go, "bg/login_phone/login").GetComponent<Button> ();
		login.onClick.AddListener (delegate() {
			this.OnLogin();
		});
	}
	
	public void SetActive(bool active) {
		_go.SetActive (active);
		if (active) {
			
			// Guest login is offered only when there are no saved users and no current user.
			if (LoginManager.Instance.HasUser () || LoginManager.Instance.CurUser != null)
				tourist.gameObject.SetActive (false);
			else
				tourist.gameObject.SetActive (true);
			// Only the code field is cleared; the phone typed earlier stays.
			ipCode.text = string.Empty;
		}
		else {
			cd.Stop ();
			LoginManager.Instance.isBinding = false;
		}
	}
	
	private void OnBack() {
		SetActive(false);
	}

	private void OnTourist() {
		DebugUtil.Log ("OnTourist!");
		LoginManager.Instance.LoginTourist ();
	}

	private void OnGetcode() {
		DebugUtil.Log ("OnGetcode!");
		cd.Reset ();
		LoginManager.Instance.sendPhone = ipPhone.text;
		LoginManager.Instance.GetTextCode (LoginManager.Instance.sendPhone, "86");
	}
	
	private void OnLogin() {
		DebugUtil.Log ("OnLogin!");
		CommonEventData cen = new CommonEventData ();
		cen.boolValue = true;
		EventManager.Instance.TriggerEvent (EventName.LoginLoading, cen);
		LoginManager.Instance.sendPhone = ipPhone.text;
		LoginManager.Instance.CommitCode (ipCode.text, LoginManager.Instance.sendPhone, "86");
	}

}
