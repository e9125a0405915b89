/*
 * Turns a Text into a 60-second countdown and restores its original words when the count ends or
 * Stop is called.
 */
using UnityEngine;
using UnityEngine.UI;

//获取验证码按钮上的倒计时
public class NumCountDown : MonoBehaviour {
	const float SECONDS = 60;
	Text _text;
	string _words;
	float _left;
	bool _counting;

	public void Reset() {
		_text = GetComponent<Text> ();
		// The original words are captured only when no count is running, so a restart mid-count
		// never saves a label such as "42s".
		if (!_counting)
			_words = _text.text;
		_left = SECONDS;
		_counting = true;
		Show ();
	}

	public void Stop() {
		// This also covers Stop before any Reset, when _text is still unset.
		if (!_counting)
			return;
		_counting = false;
		_text.text = _words;
	}

	void Update() {
		if (!_counting)
			return;
		_left -= Time.deltaTime;
		if (_left <= 0)
			Stop ();
		else
			Show ();
	}

	void Show() {
		// Rounds up: at 59.5 seconds left it shows "60s", and at 59.0 it shows "59s".
		_text.text = Mathf.CeilToInt (_left) + "s";
	}
}
