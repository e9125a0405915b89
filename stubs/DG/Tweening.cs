// Stand-in for DOTween (DG.Tweening): transform tweens updated each frame by a MonoBehaviour of
// their own; a tween reaches its end value at the end of its duration, then OnComplete runs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only three eases exist here; DOTween has many more.
	/// </summary>
	public enum Ease
	{
		Linear,
		OutQuad,
		OutBack
	}

	public class Tween
	{
		internal static readonly List<Tween> active = new List<Tween>();
		static GameObject _updater;

		internal Transform target;
		internal float duration;
		internal float elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;

		internal Tween(Transform target, float duration)
		{
			this.target = target;
			this.duration = duration;
			active.Add(this);
			if (_updater == null)
			{
				_updater = new GameObject("[DOTween]");
				_updater.AddComponent<TweenUpdater>();
			}
		}

		public Tween SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		/// <summary>
		/// isIndependentUpdate is ignored and tweens always advance by Time.deltaTime, whereas
		/// DOTween with true runs the tween on unscaled time, free of Time.timeScale.
		/// </summary>
		public Tween SetUpdate(bool isIndependentUpdate)
		{
			return this;
		}

		public Tween OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		internal virtual void Apply(float t)
		{
		}

		internal void Complete(bool withCallbacks)
		{
			active.Remove(this);
			Apply(1);
			if (withCallbacks && onComplete != null)
				onComplete();
		}

		internal void Advance(float deltaTime)
		{
			if (target.destroyed)
			{
				active.Remove(this);
				return;
			}
			elapsed += deltaTime;
			if (elapsed >= duration)
				Complete(true);
			else
				Apply(Evaluate(elapsed / duration));
		}

		float Evaluate(float t)
		{
			switch (ease)
			{
				case Ease.OutQuad:
					return 1 - (1 - t) * (1 - t);
				case Ease.OutBack:
					const float s = 1.70158f;
					t -= 1;
					return t * t * ((s + 1) * t + s) + 1;
				default:
					return t;
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Func<Vector3> _getter;
		readonly Action<Vector3> _setter;
		readonly Func<Vector3, Vector3> _end;
		bool _started;
		Vector3 _from;
		Vector3 _to;

		internal Tweener(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter, Func<Vector3, Vector3> end)
			: base(target, duration)
		{
			_getter = getter;
			_setter = setter;
			_end = end;
		}

		internal override void Apply(float t)
		{
			if (!_started)
			{
				_started = true;
				_from = _getter();
				_to = _end(_from);
			}
			_setter(t >= 1 ? _to : Vector3.Lerp(_from, _to, t));
		}
	}

	class TweenUpdater : MonoBehaviour
	{
		void Update()
		{
			foreach (Tween tween in Tween.active.ToArray())
			{
				if (Tween.active.Contains(tween))
					tween.Advance(Time.deltaTime);
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () => target.localPosition, v => target.localPosition = v, from => endValue);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, duration, () => target.localPosition, v => target.localPosition = v, from => new Vector3(from.x, endValue, from.z));
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () => target.localScale, v => target.localScale = v, from => endValue);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return new Tweener(target, duration, () => target.localScale, v => target.localScale = v, from => new Vector3(endValue, from.y, from.z));
		}

		// Ends the target's tweens at once.
		public static int DOComplete(this Transform target, bool withCallbacks = false)
		{
			List<Tween> tweens = Tween.active.FindAll(t => t.target == target);
			foreach (Tween tween in tweens)
				tween.Complete(withCallbacks);
			return tweens.Count;
		}
	}
}
