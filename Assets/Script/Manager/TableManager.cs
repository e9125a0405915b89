/*
 * Loads the lang CSV table into memory and looks up a text by key and column.
 */
using System.Collections.Generic;
using UnityEngine;

//表格管理器：语言表 key,English,Chinese
public class TableManager : Singleton<TableManager> {
	Dictionary<string, string[]> _lang;

	public object Init() {
		_lang = new Dictionary<string, string[]>();
		string[] lines = Resources.Load<TextAsset>("Tables/lang").text.Split('\n');
		// Starts at 1 to skip the header row. Lines are split on '\n' and the '\r' is trimmed, so
		// CRLF files also work.
		for (int i = 1; i < lines.Length; i++) {
			string[] cells = lines[i].TrimEnd('\r').Split(',');
			// Rows with fewer than three cells, such as blank lines, are skipped. A repeated key
			// keeps its last row.
			if (cells.Length > 2)
				_lang[cells[0]] = cells;
		}
		return null;
	}

	public bool IsInit() {
		return _lang != null;
	}

	//column: 1 English, 2 Chinese
	public string GetLang(string key, int column) {
		string[] cells;
		if (_lang == null || !_lang.TryGetValue(key, out cells))
			return key;
		// Returns the key itself when the table is not loaded or the key is missing. For the row
		// "k,a,b", column 2 gives "b".
		return cells[column];
	}
}
