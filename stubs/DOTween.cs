// Stand-in for the DOTween tweening library (DG.Tweening): tweens stepped each engine frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate T DOGetter<T>();
	public delegate void DOSetter<T>(T value);
	public delegate void TweenCallback();

	public enum Ease { Linear, OutQuad, InOutQuad, OutCubic, OutExpo, OutBounce }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast }

	public class Tween
	{
		internal bool killed;

		/// <summary>
		/// DOTween's Kill also takes a complete flag, which this stub lacks, so a killed tween
		/// always stops where it is and never fires OnComplete.
		/// </summary>
		public void Kill() { killed = true; }
	}

	public class Tweener : Tween
	{
		internal UnityEngine.Object target;
		private bool _isIndependentUpdate, _started;
		private float _duration, _delay, _time;
		private int _loops = 1;
		private LoopType _loopType;
		private Ease _ease = Ease.OutQuad;
		private Action _startup;
		private Action<float> _apply;
		private TweenCallback _onUpdate, _onComplete;

		internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
		{
			this.target = target;
			_duration = duration;
			_startup = startup;
			_apply = apply;
		}

		public Tweener SetEase(Ease ease) { _ease = ease; return this; }
		// Amplitude and period shape only elastic eases
		public Tweener SetEase(Ease ease, float amplitude, float period) { _ease = ease; return this; }
		public Tweener SetLoops(int loops, LoopType loopType) { _loops = loops; _loopType = loopType; return this; }
		public Tweener SetDelay(float delay) { _delay = delay; return this; }
		public Tweener SetUpdate(bool isIndependentUpdate) { _isIndependentUpdate = isIndependentUpdate; return this; }
		public Tweener OnUpdate(TweenCallback action) { _onUpdate = action; return this; }
		public Tweener OnComplete(TweenCallback action) { _onComplete = action; return this; }

		internal void Step()
		{
			if (!ReferenceEquals(target, null) && !target) { killed = true; return; }
			_time += _isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
			if (_time < _delay) return;
			// The start value is read once the delay is over
			if (!_started) { _started = true; if (_startup != null) _startup(); }
			float p = _time - _delay;
			bool done = _duration <= 0f || _loops >= 0 && p >= _duration * _loops;
			int loop = done ? _loops - 1 : (int)(p / _duration);
			float f = done ? 1f : p / _duration - loop;
			if (_loopType == LoopType.Yoyo && loop % 2 == 1) f = 1f - f;
			if (_apply != null) _apply(Evaluate(f));
			if (_onUpdate != null) _onUpdate();
			if (done) { killed = true; if (_onComplete != null) _onComplete(); }
		}

		private float Evaluate(float x)
		{
			switch (_ease)
			{
				case Ease.Linear: return x;
				case Ease.OutQuad: return -x * (x - 2f);
				case Ease.InOutQuad: return x < .5f ? 2f * x * x : -2f * x * x + 4f * x - 1f;
				case Ease.OutCubic: x -= 1f; return x * x * x + 1f;
				case Ease.OutExpo: return x >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * x);
			}
			if (x < 1f / 2.75f) return 7.5625f * x * x;
			if (x < 2f / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + .75f; }
			if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + .9375f; }
			x -= 2.625f / 2.75f;
			return 7.5625f * x * x + .984375f;
		}
	}

	internal class DOTweenComponent : MonoBehaviour
	{
		internal List<Tweener> tweens = new List<Tweener>();

		void Update()
		{
			// Tweens made during this step wait for the next frame
			int count = tweens.Count;
			for (int i = 0; i < count; i++)
				if (!tweens[i].killed) tweens[i].Step();
			tweens.RemoveAll(t => t.killed);
		}
	}

	public static class DOTween
	{
		private static DOTweenComponent _component;

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return To(null, getter, setter, endValue, duration);
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			int s = 0;
			return Add(null, duration, () => s = getter(), e => setter((int)Math.Round(s + (endValue - s) * e)));
		}

		internal static Tweener To(UnityEngine.Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float s = 0f;
			return Add(target, duration, () => s = getter(), e => setter(s + (endValue - s) * e));
		}

		internal static Tweener To(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			Vector3 s = Vector3.zero;
			return Add(target, duration, () => s = getter(), e => setter(s + (endValue - s) * e));
		}

		internal static Tweener Add(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
		{
			if (!_component)
			{
				_component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
				UnityEngine.Object.DontDestroyOnLoad(_component.gameObject);
			}
			Tweener t = new Tweener(target, duration, startup, apply);
			_component.tweens.Add(t);
			return t;
		}

		internal static int Kill(UnityEngine.Object target)
		{
			int count = 0;
			if (_component)
				foreach (Tweener t in _component.tweens)
					if (!t.killed && t.target == target) { t.killed = true; count++; }
			return count;
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback)
		{
			// As in DOTween, a delayed call ignores the time scale
			return DOTween.Add(null, delay, null, null).SetUpdate(true).OnComplete(callback);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.To(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// Fast takes the shortest way round on each axis
			Vector3 s = Vector3.zero, c = Vector3.zero;
			return DOTween.Add(target, duration, () =>
			{
				s = target.localEulerAngles;
				c = new Vector3(Shortest(endValue.x - s.x), Shortest(endValue.y - s.y), Shortest(endValue.z - s.z));
			}, e => target.localRotation = Quaternion.Euler(s + c * e));
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			return DOTween.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return DOTween.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
		}

		/// <summary>
		/// DOTween's DOKill accepts an optional complete flag that this stub leaves out, so the
		/// tweens it flags always stay at their current values.
		/// </summary>
		public static int DOKill(this Component target)
		{
			return DOTween.Kill(target);
		}

		private static float Shortest(float angle)
		{
			angle = (angle % 360f + 360f) % 360f;
			return angle > 180f ? angle - 360f : angle;
		}
	}
}
