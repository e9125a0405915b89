/*
 * Account record plus the event payload that carries one. A user has a device id and an optional
 * phone. isPhone and showPhone depend on whether phone is empty, and LoadFromDic fills both fields
 * from a parsed dictionary.
 */
using UnityEngine;
using JsonFx.Json;
using System.Collections.Generic;

public class UserEventData : IEventData {
	public ZJUserInfo data;
}

public class ZJUserInfo {
	string _phone = string.Empty;
	//手机同时也是id
	public string device = string.Empty; 


	public string phone {
		get {
			return _phone;
		}
		set {
			_phone = value;
		}
	}

	public string showPhone {
		get {
			string showPhone = string.Empty;
			// Without a phone the last six characters of the device are shown. Otherwise the first
			// run of 11 digits is split 3-4-4, e.g. 12345678901 becomes "123 4567 8901"; strings
			// without 11 consecutive digits stay unchanged.
			if (string.IsNullOrEmpty(phone))
				showPhone = showDevice;
			else
				showPhone = System.Text.RegularExpressions.Regex.Replace (phone, @"(\d{3})(\d{4})(\d{4})", "$1 $2 $3");
			
			return showPhone;
		}
	}

	public bool isPhone {
		get {
			return !string.IsNullOrEmpty (phone);
		}
	}

	public string showDevice {
		get {
			// For a device shorter than six characters the whole string is returned.
			return device.Substring (Mathf.Max(0, device.Length - 6)); 
		}
	}
	
	public void LoadFromDic(Dictionary<string, object> dic) {
		device = dic["device"].ToString();
		phone = dic["phone"].ToString ();
	}

	public void LoadFromQuickUser()
	{
	}
	
}
