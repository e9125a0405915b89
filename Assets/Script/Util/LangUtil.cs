/*
 * Picks the column of the language table from the system language and reads texts through
 * TableManager.
 */
using UnityEngine;

//多语言
public static class LangUtil {
	const int ENGLISH = 1;
	const int CHINESE = 2;
	static int _column = ENGLISH;

	public static void SetLanguage(SystemLanguage language) {
		// All three Chinese variants use column 2, and every other language uses English.
		bool chinese = language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional;
		_column = chinese ? CHINESE : ENGLISH;
	}

	public static string GetText(string key) {
		// Falls back to the key itself when the table lacks it.
		return TableManager.Instance.GetLang(key, _column);
	}
}
