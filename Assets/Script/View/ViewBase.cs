/*
 * Base of every view. UIManager calls InitUI once with the instantiated prefab, then Show and
 * Close on each open and close.
 */
using UnityEngine;
using UnityEngine.UI;

//界面基类：UIManager按名字创建并打开
public class ViewBase {
	public GameObject GO { get; private set; }

	public virtual void InitUI(GameObject go) {
		// A subclass that overrides InitUI must call this, or GO stays null and every lookup
		// fails.
		GO = go;
	}

	public GameObject FindGO(string path) {
		return UIUtil.FindGOWithName(GO, path);
	}

	public T FindComponent<T>(string path) {
		return UIUtil.FindComponentWithName<T>(GO, path);
	}

	public void SetLangText(string path, string key) {
		// The path must hold a Text component, or this throws.
		FindComponent<Text>(path).text = LangUtil.GetText(key);
	}

	public virtual void Show() {
		GO.SetActive(true);
	}

	public virtual void Close() {
		// Hiding keeps the object and its state for the next Show, while Destroy removes it for
		// good.
		GO.SetActive(false);
	}

	public virtual void Destroy() {
		GameObject.Destroy(GO);
	}
}
