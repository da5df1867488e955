// Replacement for the Holoville.HOTween tween library: the calls the game makes. Each frame (scaled
// time) it moves the named property of its target toward the end value, loops, calls OnComplete with
// its params, and drops tweens whose target is destroyed or killed.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only three ease types exist here, while HOTween itself offers many more.
	/// </summary>
	public enum EaseType { EaseOutQuad, Linear, EaseInOutSine }

	public enum LoopType { Restart, Yoyo }

	public class TweenEvent
	{
		public object[] parms;
	}

	public delegate void TweenCallback();

	public delegate void TweenCallbackWParms(TweenEvent e);

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal readonly List<bool> relative = new List<bool>();
		internal EaseType ease;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenCallbackWParms onComplete;
		internal object[] completeParms;
		internal string id;
		internal bool autoPlay = true;

		/// <summary>position or localScale take a Vector3; rotation takes a Vector3 of euler angles.</summary>
		public TweenParms Prop(string property, object endValue, bool isRelative = false)
		{
			props.Add(new KeyValuePair<string, object>(property, endValue));
			relative.Add(isRelative);
			return this;
		}

		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
		public TweenParms Id(string tweenId) { id = tweenId; return this; }
		public TweenParms AutoPlay(bool play) { autoPlay = play; return this; }
		public TweenParms OnComplete(TweenCallback callback) { onComplete = e => callback(); return this; }

		public TweenParms OnComplete(TweenCallbackWParms callback, params object[] parms)
		{
			onComplete = callback;
			completeParms = parms;
			return this;
		}
	}

	public static class HOTween
	{
		class Tween
		{
			public object target;
			public float duration, elapsed;
			public TweenParms parms;
			public bool playing;
			public Vector3[] start;
		}

		static readonly List<Tween> tweens = new List<Tween>();

		static HOTween()
		{
			Host.Updated += Step;
			Host.Resetting += tweens.Clear;
		}

		public static void To(object target, float duration, TweenParms parms)
		{
			Tween t = new Tween { target = target, duration = duration, parms = parms };
			tweens.Add(t);
			if (parms.autoPlay) Begin(t);
		}

		public static void Kill(object target) { tweens.RemoveAll(t => ReferenceEquals(t.target, target)); }

		public static void Play(string id)
		{
			foreach (Tween t in tweens)
				if (t.parms.id == id && !t.playing) Begin(t);
		}

		/// <summary>Host side (not the library's API): how many tweens run on a target.</summary>
		public static int TweensOf(object target) { return tweens.FindAll(t => ReferenceEquals(t.target, target)).Count; }

		static void Begin(Tween t)
		{
			t.playing = true;
			t.start = new Vector3[t.parms.props.Count];
			for (int i = 0; i < t.start.Length; i++) t.start[i] = Get(t.target, t.parms.props[i].Key);
		}

		static void Step()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (t.target is UnityEngine.Object o && o == null) { tweens.Remove(t); continue; }
				if (!t.playing) continue;
				t.elapsed += Time.deltaTime;
				float progress = t.duration > 0 ? t.elapsed / t.duration : 1;
				bool done = t.parms.loops >= 0 && progress >= t.parms.loops;
				int loop = done ? t.parms.loops - 1 : (int)progress;
				float f = done ? 1 : progress - loop;
				if (t.parms.loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
				Apply(t, Ease(t.parms.ease, f));
				if (!done) continue;
				tweens.Remove(t);
				if (t.parms.onComplete != null) t.parms.onComplete(new TweenEvent { parms = t.parms.completeParms });
			}
		}

		static float Ease(EaseType ease, float f)
		{
			if (ease == EaseType.Linear) return f;
			if (ease == EaseType.EaseInOutSine) return (float)(-0.5 * (Math.Cos(Math.PI * f) - 1));
			return -f * (f - 2);
		}

		static void Apply(Tween t, float f)
		{
			for (int i = 0; i < t.start.Length; i++)
			{
				// Every property value is cast to Vector3, so tweening a float or Color property
				// throws here, while HOTween tweens those as well.
				Vector3 value = (Vector3)t.parms.props[i].Value;
				Vector3 end = t.parms.relative[i] ? t.start[i] + value : value;
				Set(t.target, t.parms.props[i].Key, Vector3.Lerp(t.start[i], end, f));
			}
		}

		static MemberInfo Member(object target, string name)
		{
			Type type = target.GetType();
			return (MemberInfo)type.GetProperty(name) ?? type.GetField(name);
		}

		static Vector3 Get(object target, string name)
		{
			MemberInfo m = Member(target, name);
			object value = m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);
			return value is Quaternion q ? q.eulerAngles : (Vector3)value;
		}

		static void Set(object target, string name, Vector3 value)
		{
			MemberInfo m = Member(target, name);
			Type type = m is PropertyInfo p ? p.PropertyType : ((FieldInfo)m).FieldType;
			object boxed = type == typeof(Quaternion) ? (object)Quaternion.Euler(value) : value;
			if (m is PropertyInfo prop) prop.SetValue(target, boxed); else ((FieldInfo)m).SetValue(target, boxed);
		}
	}
}
