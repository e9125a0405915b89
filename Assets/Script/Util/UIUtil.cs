/*
 * Helpers for looking up children by path, setting alpha and parenting UI objects.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIUtil {
	public static GameObject FindGOWithName(GameObject go, string path) {
		Transform t = go.transform.Find(path);
		// The path is relative to go, such as "center/panel/vol", and a missing path gives null.
		return t == null ? null : t.gameObject;
	}

	public static T FindComponentWithName<T>(GameObject go, string path) {
		// A missing path throws here, because GetComponent is called on null.
		return FindGOWithName(go, path).GetComponent<T>();
	}

	public static void SetAlpha(Graphic graphic, float alpha) {
		Color color = graphic.color;
		// Color is a struct, so the copy is changed and then written back.
		color.a = alpha;
		graphic.color = color;
	}

	public static void SetParent(GameObject child, GameObject parent) {
		// Passing false keeps the child's local layout instead of its world position, and the
		// scale is then reset to one.
		child.transform.SetParent(parent.transform, false);
		child.transform.localScale = Vector3.one;
	}
}
