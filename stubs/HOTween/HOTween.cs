// Stand-in for HOTween (small working replacement): the shake the cat uses, run by the DOTween
// stand-in's clock.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum CallbackType { OnComplete }

	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	public class TweenParms
	{
		internal string property;
		internal Vector3 value;

		public TweenParms Prop(string propName, object endVal)
		{
			property = propName;
			value = (Vector3)endVal;
			return this;
		}
	}

	public class Tweener
	{
		internal DG.Tweening.Tweener tween;

		public Tweener ApplyCallback(CallbackType callbackType, TweenDelegate.TweenCallback callback)
		{
			tween.onComplete = () => callback();
			return this;
		}
	}

	public static class HOTween
	{
		public static void Init(bool permanentInstance, bool renameInstance, bool allowEditorPrivileges) { }

		/// <summary>Shakes the named property (Euler angles for a rotation) about its start value by
		/// up to the parms' value, once each period, dying out, and ends on the start value.</summary>
		public static Tweener Shake(object target, float duration, TweenParms parms, float amplitude = 0.1f, float period = 0f)
		{
			PropertyInfo p = target.GetType().GetProperty(parms.property);
			bool euler = p.PropertyType == typeof(Quaternion);
			Func<Vector3> get = () => euler ? ((Quaternion)p.GetValue(target)).eulerAngles : (Vector3)p.GetValue(target);
			Action<Vector3> set = v => p.SetValue(target, euler ? (object)Quaternion.Euler(v) : v);
			Vector3 strength = parms.value;
			return new Tweener
			{
				tween = DG.Tweening.DOTween.Run(get, set, (s, rel) => s,
					(s, e, t) => s + strength * (Mathf.Sin(2 * Mathf.PI * t * duration / period) * (1 - t)), duration, target)
			};
		}
	}
}
