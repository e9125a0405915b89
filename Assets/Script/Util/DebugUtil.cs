/*
 * Turns on debug logging after a tap sequence: each input appends 0, each commit appends 1, and
 * validation compares the string with CODE.
 */
using UnityEngine;

//调试日志：设置界面的隐藏按钮按暗号点击后打开
public static class DebugUtil {
	const string CODE = "00011";
	static bool _logOn;
	static string _taps = string.Empty;

	public static void Log(string msg) {
		if (_logOn)
			Debug.Log(msg);
	}

	public static void CodeInput() {
		_taps += "0";
	}

	public static void CodeCommit() {
		_taps += "1";
	}

	public static void CodeValidate() {
		// Three CodeInput calls followed by two CodeCommit calls match; logging then stays on
		// until the app restarts.
		if (_taps == CODE)
			_logOn = true;
		// The taps are cleared whether or not they match, so every attempt starts fresh.
		_taps = string.Empty;
	}
}
