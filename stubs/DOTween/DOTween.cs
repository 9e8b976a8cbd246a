// Stand-in for DOTween (DG.Tweening): a working replacement of the tweens the game makes (fades, fill, scale, camera
// shake, sequences), moved on the engine's frames (scaled time, or unscaled after SetUpdate(true)).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease
	{
		OutQuad,
		Linear,
		InQuint,
		OutQuint,
		OutSine,
		InCubic,
	}

	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal bool unscaled;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool finished;
		internal bool killed;
		internal bool nested;

		// Stops the tween where it is; OnComplete is not called.
		public void Kill()
		{
			killed = true;
		}

		internal abstract bool Targets(UnityEngine.Object target);

		internal abstract bool TargetGone();

		// Moves the tween on by dt; true once it has reached its end, dt then holding the time left over.
		internal abstract bool Step(ref float dt);

		internal bool Advance(ref float dt)
		{
			if (finished || killed)
			{
				return true;
			}
			if (!Step(ref dt))
			{
				return false;
			}
			finished = true;
			if (onComplete != null)
			{
				TweenCallback callback = onComplete;
				DOTween.Guard(() => callback());
			}
			return true;
		}

		internal void Complete()
		{
			float rest = float.PositiveInfinity;
			Advance(ref rest);
		}

		internal static float Eased(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InQuint:
					return t * t * t * t * t;
				case Ease.OutQuint:
					return 1f - MathF.Pow(1f - t, 5f);
				case Ease.OutSine:
					return MathF.Sin(t * MathF.PI / 2f);
				case Ease.InCubic:
					return t * t * t;
				default:
					return 1f - (1f - t) * (1f - t);
			}
		}
	}

	public sealed class Tweener : Tween
	{
		private readonly UnityEngine.Object _target;
		private readonly float _duration;
		private readonly Action _begin;
		private readonly Action<float> _apply;
		private bool _started;
		private float _elapsed;

		// begin reads the start value when the tween first moves; apply sets the value for an eased progress 0..1.
		internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
		{
			_target = target;
			_duration = duration;
			_begin = begin;
			_apply = apply;
			DOTween.Add(this);
		}

		internal override bool Targets(UnityEngine.Object target) => ReferenceEquals(_target, target);

		internal override bool TargetGone() => !ReferenceEquals(_target, null) && _target == null;

		internal override bool Step(ref float dt)
		{
			if (!_started)
			{
				_started = true;
				_begin();
			}
			_elapsed += dt;
			if (_elapsed < _duration)
			{
				_apply(Eased(ease, _elapsed / _duration));
				dt = 0f;
				return false;
			}
			_apply(1f);
			dt = _elapsed - _duration;
			return true;
		}
	}

	public sealed class Sequence : Tween
	{
		private readonly List<Tween> _items = new List<Tween>();
		private int _index;
		internal UnityEngine.Object target;

		public Sequence Append(Tween tween)
		{
			tween.nested = true;
			_items.Add(tween);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			Tweener wait = new Tweener(null, interval, () => { }, t => { });
			wait.nested = true;
			_items.Add(wait);
			return this;
		}

		// A sequence has no target of its own (the tweens inside it keep theirs) until SetTarget gives it one.
		internal override bool Targets(UnityEngine.Object target) => ReferenceEquals(this.target, target);

		internal override bool TargetGone() => _items.Exists(t => t.TargetGone());

		internal override bool Step(ref float dt)
		{
			while (_index < _items.Count)
			{
				if (!_items[_index].Advance(ref dt))
				{
					return false;
				}
				_index++;
			}
			return true;
		}
	}

	public static class DOTween
	{
		private static readonly List<Tween> _tweens = new List<Tween>();
		internal static System.Random Shaker = new System.Random(1);

		internal static void Install()
		{
			_tweens.Clear();
			Shaker = new System.Random(1);
			Engine.TweenStep += Step;
		}

		public static Sequence Sequence()
		{
			Sequence sequence = new Sequence();
			Add(sequence);
			return sequence;
		}

		internal static void Add(Tween tween)
		{
			_tweens.Add(tween);
		}

		// A tween put in a sequence moves with the sequence; a tween whose target was destroyed is dropped.
		private static void Step(float dt, float unscaledDt)
		{
			foreach (Tween tween in _tweens.ToArray())
			{
				if (tween.killed || tween.nested || tween.finished)
				{
					continue;
				}
				if (tween.TargetGone())
				{
					tween.killed = true;
					continue;
				}
				float d = tween.unscaled ? unscaledDt : dt;
				tween.Advance(ref d);
			}
			_tweens.RemoveAll(t => t.killed || t.nested || t.finished);
		}

		// Kills the running tweens that move target, and the sequences set on it; complete first sends them to their end.
		internal static int Kill(UnityEngine.Object target, bool complete)
		{
			int count = 0;
			foreach (Tween tween in _tweens.ToArray())
			{
				if (tween.killed || tween.nested || tween.finished || !tween.Targets(target))
				{
					continue;
				}
				if (complete)
				{
					tween.Complete();
				}
				tween.killed = true;
				count++;
			}
			return count;
		}

		internal static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Engine.ReportException(e);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T tween, Ease ease) where T : Tween
		{
			tween.ease = ease;
			return tween;
		}

		// true: the tween moves in unscaled time (it goes on while Time.timeScale is 0).
		public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
		{
			tween.unscaled = isIndependentUpdate;
			return tween;
		}

		public static Sequence SetTarget(this Sequence sequence, UnityEngine.Object target)
		{
			sequence.target = target;
			return sequence;
		}

		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
		{
			tween.onComplete = action;
			return tween;
		}
	}

	public static class ShortcutExtensions
	{
		private static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = get(), t => set(from + (end - from) * t));
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Float(target, () => target.alpha, v => target.alpha = v, endValue, duration);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return Float(target, () => target.color.a, v =>
			{
				Color c = target.color;
				c.a = v;
				target.color = c;
			}, endValue, duration);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Float(target, () => target.color.a, v =>
			{
				Color c = target.color;
				c.a = v;
				target.color = c;
			}, endValue, duration);
		}

		public static Tweener DOFade(this AudioSource target, float endValue, float duration)
		{
			return Float(target, () => target.volume, v => target.volume = v, endValue, duration);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			return Float(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			Vector3 end = new Vector3(endValue, endValue, endValue);
			return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = from + (end - from) * t);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Float(target, () => target.localScale.x, v =>
			{
				Vector3 s = target.localScale;
				s.x = v;
				target.localScale = s;
			}, endValue, duration);
		}

		// Shakes the camera's local position in x and y: vibrato random offsets a second, up to strength world units,
		// shrinking to nothing; at the end the camera is back where it started.
		public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato)
		{
			Transform transform = target.transform;
			Vector3 start = Vector3.zero;
			int steps = Math.Max(2, (int)MathF.Round(vibrato * duration));
			Vector3[] offsets = new Vector3[steps + 1];
			for (int i = 0; i < steps; i++)
			{
				// Offsets come from Shaker, which Install reseeds with 1, so every run shakes the
				// same way; DOTween itself picks new random offsets each time.
				float angle = (float)(DOTween.Shaker.NextDouble() * 2.0 * Math.PI);
				float reach = strength * (1f - i / (float)steps);
				offsets[i] = new Vector3(MathF.Cos(angle) * reach, MathF.Sin(angle) * reach, 0f);
			}
			offsets[steps] = Vector3.zero;
			Tweener shake = new Tweener(target, duration, () => start = transform.localPosition, t =>
			{
				float at = t * steps;
				int i = Math.Min((int)at, steps - 1);
				transform.localPosition = start + Vector3.Lerp(offsets[i], offsets[i + 1], at - i);
			});
			shake.ease = Ease.Linear;
			return shake;
		}

		// Kills the tweens that move target (complete: first sends them to their end, OnComplete included); returns their number.
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}
}
