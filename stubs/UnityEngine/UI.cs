// Stand-in for Unity's UI (UnityEngine.UI, .Events, .EventSystems) and the SceneManagement
// namespace: graphics, text, buttons that a pointer click invokes, input fields and scroll views.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			_listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in _listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}
	}

	public class Image : Graphic
	{
		public enum Type
		{
			Simple,
			Sliced
		}

		public Sprite sprite;
		public Type type;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}

	public class ScrollRect : Behaviour
	{
	}

	public class Button : Behaviour, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (enabled)
				onClick.Invoke();
		}

		// Runtime listeners are not copied with the object, as in Unity.
		internal override Component CloneFor(GameObject go)
		{
			Button c = (Button)base.CloneFor(go);
			c.onClick = new ButtonClickedEvent();
			return c;
		}
	}
}
