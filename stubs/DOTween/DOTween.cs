// Stand-in for DOTween (small working replacement): tweens and sequences that run on the engine's
// game time, advanced once a frame, reading their start values on their first update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

	public abstract class Tween
	{
		internal float duration, position;
		internal bool started, complete, killed, relative;
		internal object target;
		internal TweenCallback onComplete;

		/// <summary>Moves to p seconds from the tween's start; completes once, at the end.</summary>
		internal void Goto(float p)
		{
			if (killed || complete) return;
			if (target is UnityEngine.Object && !(UnityEngine.Object)target)
			{
				killed = true;
				return;
			}
			if (!started)
			{
				started = true;
				Begin();
			}
			Apply(Math.Min(p, duration));
			if (p < duration) return;
			complete = true;
			if (onComplete != null) onComplete();
		}

		internal abstract void Begin();
		internal abstract void Apply(float p);

		internal virtual void KillTarget(object t)
		{
			if (target != null && target.Equals(t)) killed = true;
		}
	}

	public class Tweener : Tween
	{
		internal Action begin;
		internal Action<float> apply;

		internal override void Begin() { begin(); }
		internal override void Apply(float p) { apply(duration <= 0f ? 1f : p / duration); }
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tuple<float, Tween, TweenCallback>> items = new List<Tuple<float, Tween, TweenCallback>>();

		public Sequence Append(Tween t) { return Insert(duration, t); }

		public Sequence Insert(float atPosition, Tween t)
		{
			DOTween.active.Remove(t);
			items.Add(Tuple.Create(atPosition, t, (TweenCallback)null));
			duration = Math.Max(duration, atPosition + t.duration);
			return this;
		}

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			items.Add(Tuple.Create(atPosition, (Tween)null, callback));
			duration = Math.Max(duration, atPosition);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence PrependInterval(float interval)
		{
			for (int i = 0; i < items.Count; i++) items[i] = Tuple.Create(items[i].Item1 + interval, items[i].Item2, items[i].Item3);
			duration += interval;
			return this;
		}

		internal override void Begin() { }

		internal override void Apply(float p)
		{
			foreach (var item in items.OrderBy(i => i.Item1).ToArray())
			{
				if (item.Item1 > p) break;
				if (item.Item2 != null) item.Item2.Goto(p - item.Item1);
				else if (items.Remove(item)) item.Item3();
			}
		}

		internal override void KillTarget(object t)
		{
			base.KillTarget(t);
			foreach (var item in items) if (item.Item2 != null) item.Item2.KillTarget(t);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T SetRelative<T>(this T t) where T : Tween
		{
			t.relative = true;
			return t;
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> active = new List<Tween>();

		internal static Tweener Run<T>(Func<T> get, Action<T> set, Func<T, bool, T> to, Func<T, T, float, T> lerp, float duration, object target)
		{
			Tweener t = new Tweener { duration = duration, target = target };
			T from = default(T), end = default(T);
			t.begin = () => { from = get(); end = to(from, t.relative); };
			// Values move linearly with no easing, unlike DOTween, whose tweens default to
			// Ease.OutQuad.
			t.apply = p => set(lerp(from, end, p));
			active.Add(t);
			return t;
		}

		internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return a + (b - a) * p; }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Run(() => getter(), v => setter(v), (s, rel) => rel ? s + endValue : endValue, Mathf.Lerp, duration, null);
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return Run(() => getter(), v => setter(v), (s, rel) => rel ? s + endValue : endValue, (a, b, p) => (int)Math.Round(a + (b - a) * p), duration, null);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Run(() => getter(), v => setter(v), (s, rel) => endValue, Color.Lerp, duration, null);
		}

		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Run(() => startValue, v => setter(v), (s, rel) => endValue, Mathf.Lerp, duration, null);
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return Run(() => getter(), v => setter(v), (s, rel) => new Color(s.r, s.g, s.b, endValue), Color.Lerp, duration, null);
		}

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			active.Add(s);
			return s;
		}

		/// <summary>Called by the engine once a frame. A tween whose callback throws is killed and
		/// the exception logged, as DOTween's safe mode does.</summary>
		internal static void Update(float deltaTime)
		{
			foreach (Tween t in active.ToArray())
			{
				try
				{
					t.position += deltaTime;
					t.Goto(t.position);
				}
				catch (Exception e)
				{
					t.killed = true;
					Engine.LogException(e);
				}
				if (t.killed || t.complete) active.Remove(t);
			}
		}

		internal static void Kill(object target)
		{
			foreach (Tween t in active.ToArray()) t.KillTarget(target);
		}

		internal static void Clear() { active.Clear(); }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
		{
			return DOTween.Run(() => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), (s, rel) => rel ? s + endValue : endValue, Mathf.Lerp, duration, t);
		}

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
		{
			return DOTween.Run(() => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), (s, rel) => rel ? s + endValue : endValue, Mathf.Lerp, duration, t);
		}

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			return DOTween.Run(() => t.position, v => t.position = v, (s, rel) => rel ? s + endValue : endValue, DOTween.Lerp, duration, t);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return DOTween.Run(() => t.localScale, v => t.localScale = v, (s, rel) => rel ? s + endValue : endValue, DOTween.Lerp, duration, t);
		}

		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// Euler angles are interpolated one component at a time, and every mode but
			// LocalAxisAdd, when not relative, aims at endValue as an absolute angle, so turning
			// from 350 to 10 degrees goes back through 340; in DOTween, Fast takes the shortest
			// way round.
			return DOTween.Run(() => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v),
				(s, rel) => rel || mode == RotateMode.LocalAxisAdd ? s + endValue : endValue, DOTween.Lerp, duration, t);
		}

		/// <summary>Swings about the start scale, dying out, and ends on it.</summary>
		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
		{
			return DOTween.Run(() => t.localScale, v => t.localScale = v, (s, rel) => s,
				(s, e, p) => s + punch * (Mathf.Sin(p * Mathf.PI * (vibrato + 1)) * (1 - p)), duration, t);
		}

		public static void DOKill(this Component t) { DOTween.Kill(t); }
	}
}
