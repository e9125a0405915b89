/*
 * Creates, caches and shows views by name. The first OpenView for a name finds the matching View
 * class by reflection, instantiates its prefab under a lazily made Canvas root, and keeps both.
 * Later opens reuse them. _openViews records the open order, which CloseLastView uses to close the
 * newest view other than the arena.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//界面管理器：界面的类名为 名字+View
public class UIManager : Singleton<UIManager> {
	GameObject _root;
	Dictionary<string, ViewBase> _views = new Dictionary<string, ViewBase>();
	List<string> _openViews = new List<string>();

	public ViewBase OpenView(string name) {
		ViewBase view = GetView(name);
		if (view == null) {
			view = (ViewBase)Activator.CreateInstance(FindViewType(name));
			GameObject go = ResManager.Instance.LoadPrefab(name);
			go.name = name;
			UIUtil.SetParent(go, Root);
			_views[name] = view;
			view.InitUI(go);
		}
		// Moving the view to last sibling draws it above the other views.
		view.GO.transform.SetAsLastSibling();
		_openViews.Remove(name);
		// Removing before adding keeps each name listed once, at the newest position.
		_openViews.Add(name);
		view.Show();
		return view;
	}

	public ViewBase GetView(string name) {
		ViewBase view;
		_views.TryGetValue(name, out view);
		return view;
	}

	//关闭界面，保留下次打开
	public void DestroyView(string name) {
		// Only a view that is currently open is closed. The view and its object stay cached for
		// the next OpenView.
		if (_openViews.Remove(name))
			_views[name].Close();
	}

	//关闭最后打开的界面（主界面除外）
	public bool CloseLastView() {
		// Refuses when nothing is open or the newest view is "arena", so back never closes the
		// main view.
		if (_openViews.Count == 0 || _openViews[_openViews.Count - 1] == "arena")
			return false;
		DestroyView(_openViews[_openViews.Count - 1]);
		return true;
	}

	GameObject Root {
		get {
			if (_root == null) {
				// Created on first use; every view prefab is parented under this Canvas.
				_root = new GameObject("UIRoot");
				_root.AddComponent<Canvas>();
			}
			return _root;
		}
	}

	static Type FindViewType(string name) {
		foreach (Type type in typeof(UIManager).Assembly.GetTypes()) {
			// The match ignores case, so the name "arena" finds a ViewBase subclass named
			// ArenaView; the first match found wins.
			if (typeof(ViewBase).IsAssignableFrom(type) && string.Equals(type.Name, name + "View", StringComparison.OrdinalIgnoreCase))
				return type;
		}
		// A name with no matching view type throws here, before any prefab is loaded.
		throw new ArgumentException("no view named " + name);
	}
}
