/*
 * Holds lists of handlers keyed by event name and calls them in the order they were added when an
 * event fires.
 */
using System;
using System.Collections.Generic;

//事件管理器
public class EventManager : Singleton<EventManager> {
	Dictionary<EventName, List<Action<IEventData>>> _events = new Dictionary<EventName, List<Action<IEventData>>>();

	public object Init() {
		return null;
	}

	public void AddEvent(EventName name, Action<IEventData> handler) {
		if (!_events.ContainsKey(name))
			_events[name] = new List<Action<IEventData>>();
		// Duplicates are allowed, so a handler added twice runs twice, and RemoveEvent removes
		// only one copy.
		_events[name].Add(handler);
	}

	public void RemoveEvent(EventName name, Action<IEventData> handler) {
		if (_events.ContainsKey(name))
			_events[name].Remove(handler);
	}

	public void TriggerEvent(EventName name, IEventData data) {
		if (!_events.ContainsKey(name))
			return;
		// The loop runs over a copy of the list, so handlers may add or remove handlers during
		// dispatch without breaking it. A handler removed mid-dispatch still runs this time.
		foreach (Action<IEventData> handler in _events[name].ToArray())
			handler(data);
	}
}
