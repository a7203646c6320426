// Stands in for iTween, the third-party tweening library: a small working replacement written from the
// calls in src/. MoveTo / ScaleTo add an iTween component to the target that eases the position (or
// scale) over the engine's frames with Time.deltaTime, calls `oncomplete` by SendMessage and then
// removes itself. Hash keys used by src/: position (Vector3 or Transform), path (Vector3[]), scale,
// time, delay, easeType, loopType, islocal, oncomplete, oncompletetarget, oncompleteparams.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>Easing curves; each maps the elapsed fraction t (0..1) to the travelled fraction.</summary>
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		spring,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic
	}

	/// <summary>none: play once; loop: restart from the start; pingPong: go back and forth.</summary>
	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	private enum Kind
	{
		Move,
		Scale
	}

	private const float DefaultTime = 1f;
	private const EaseType DefaultEase = EaseType.easeOutExpo;

	/// <summary>Every tween not yet finished or stopped, for Stop().</summary>
	private static readonly List<iTween> s_running = new List<iTween>();

	private GameObject m_owner;
	private Kind m_kind;
	private float m_time = DefaultTime;
	private float m_delayLeft;
	private EaseType m_ease = DefaultEase;
	private LoopType m_loop = LoopType.none;
	private bool m_local;

	// Where to go: a fixed point, a Transform read when the tween begins, or a path of points.
	private Vector3 m_endValue;
	private Transform m_endTransform;
	private Vector3[] m_path;

	private string m_onComplete;
	private bool m_hasCompleteTarget;
	private GameObject m_onCompleteTarget;
	private bool m_hasCompleteParams;
	private object m_onCompleteParams;

	// Runtime state.
	private bool m_begun;
	private bool m_finished;
	private bool m_reverse;
	private float m_elapsed;
	private Vector3[] m_route;
	private float[] m_routeDistance;

	#region Public API

	/// <summary>Builds the argument table from key, value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args == null)
		{
			return table;
		}
		if (args.Length % 2 != 0)
		{
			throw new ArgumentException("iTween.Hash needs key, value pairs; it got an odd number of arguments (" + args.Length + ").");
		}
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>Moves target to `position`, or through the points of `path` in order.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (args == null)
		{
			throw new ArgumentNullException("args");
		}
		object path = Get(args, "path");
		object position = Get(args, "position");
		if (path == null && position == null)
		{
			throw new ArgumentException("iTween.MoveTo needs a \"position\" or a \"path\".");
		}
		iTween tween = Launch(target, Kind.Move, args);
		if (path != null)
		{
			tween.m_path = ToPoints(path, tween.m_local);
		}
		else if (position is Transform)
		{
			tween.m_endTransform = (Transform)position;
		}
		else
		{
			tween.m_endValue = ToVector3(position, "position");
		}
	}

	/// <summary>Scales target to `scale` (a Vector3 or a Transform's local scale).</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		if (args == null)
		{
			throw new ArgumentNullException("args");
		}
		object scale = Get(args, "scale");
		if (scale == null)
		{
			throw new ArgumentException("iTween.ScaleTo needs a \"scale\".");
		}
		iTween tween = Launch(target, Kind.Scale, args);
		if (scale is Transform)
		{
			tween.m_endTransform = (Transform)scale;
		}
		else
		{
			tween.m_endValue = ToVector3(scale, "scale");
		}
	}

	/// <summary>Scales target to scale over time seconds with the default ease.</summary>
	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	/// <summary>Stops every running tween where it is; no oncomplete is sent.</summary>
	public static void Stop()
	{
		foreach (iTween tween in s_running.ToArray())
		{
			tween.Halt();
		}
	}

	/// <summary>Stops the tweens running on target (not on its children).</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in s_running.ToArray())
		{
			if (ReferenceEquals(tween.m_owner, target))
			{
				tween.Halt();
			}
		}
	}

	#endregion

	#region Set-up

	private static iTween Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null)
		{
			throw new ArgumentNullException("target");
		}

		// A new tween of the same kind on the same object replaces the running one.
		foreach (iTween running in s_running.ToArray())
		{
			if (ReferenceEquals(running.m_owner, target) && running.m_kind == kind)
			{
				running.Halt();
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween.m_owner = target;
		tween.m_kind = kind;
		Register(tween);

		object value;
		if ((value = Get(args, "time")) != null)
		{
			tween.m_time = Math.Max(0f, ToFloat(value, "time"));
		}
		if ((value = Get(args, "delay")) != null)
		{
			tween.m_delayLeft = Math.Max(0f, ToFloat(value, "delay"));
		}
		if ((value = Get(args, "easetype")) != null)
		{
			tween.m_ease = ToEnum<EaseType>(value, "easeType");
		}
		if ((value = Get(args, "looptype")) != null)
		{
			tween.m_loop = ToEnum<LoopType>(value, "loopType");
		}
		if ((value = Get(args, "islocal")) != null)
		{
			tween.m_local = Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}
		if ((value = Get(args, "oncomplete")) != null)
		{
			tween.m_onComplete = value.ToString();
		}
		if (Contains(args, "oncompletetarget"))
		{
			value = Get(args, "oncompletetarget");
			Component component = value as Component;
			tween.m_hasCompleteTarget = true;
			tween.m_onCompleteTarget = !ReferenceEquals(component, null) ? component.gameObject : value as GameObject;
			if (value != null && ReferenceEquals(tween.m_onCompleteTarget, null))
			{
				throw new ArgumentException("iTween: \"oncompletetarget\" must be a GameObject, not " + value.GetType().Name + ".");
			}
		}
		if (Contains(args, "oncompleteparams"))
		{
			tween.m_hasCompleteParams = true;
			tween.m_onCompleteParams = Get(args, "oncompleteparams");
		}
		return tween;
	}

	private static void Register(iTween tween)
	{
		if (!s_running.Exists(t => ReferenceEquals(t, tween)))
		{
			s_running.Add(tween);
		}
	}

	private static void Unregister(iTween tween)
	{
		s_running.RemoveAll(t => ReferenceEquals(t, tween));
	}

	/// <summary>Looks a key up ignoring case ("easeType" and "easetype" are the same key).</summary>
	private static object Get(Hashtable args, string key)
	{
		foreach (DictionaryEntry entry in args)
		{
			string name = entry.Key as string;
			if (name != null && string.Equals(name, key, StringComparison.OrdinalIgnoreCase))
			{
				return entry.Value;
			}
		}
		return null;
	}

	private static bool Contains(Hashtable args, string key)
	{
		foreach (DictionaryEntry entry in args)
		{
			string name = entry.Key as string;
			if (name != null && string.Equals(name, key, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
		}
		return false;
	}

	private static float ToFloat(object value, string key)
	{
		try
		{
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}
		catch (Exception e) when (e is FormatException || e is InvalidCastException)
		{
			throw new ArgumentException("iTween: \"" + key + "\" must be a number, not " + value + ".", e);
		}
	}

	private static T ToEnum<T>(object value, string key) where T : struct
	{
		if (value is T)
		{
			return (T)value;
		}
		T parsed;
		if (value is string && Enum.TryParse<T>((string)value, true, out parsed) && Enum.IsDefined(typeof(T), parsed))
		{
			return parsed;
		}
		throw new ArgumentException("iTween: \"" + key + "\" must be an iTween." + typeof(T).Name + " or its name, not " + value + ".");
	}

	private static Vector3 ToVector3(object value, string key)
	{
		if (value is Vector3)
		{
			return (Vector3)value;
		}
		throw new ArgumentException("iTween: \"" + key + "\" must be a Vector3 or a Transform, not " + value.GetType().Name + ".");
	}

	private static Vector3[] ToPoints(object value, bool local)
	{
		Vector3[] points = value as Vector3[];
		if (points != null)
		{
			return (Vector3[])points.Clone();
		}
		Transform[] transforms = value as Transform[];
		if (transforms != null)
		{
			points = new Vector3[transforms.Length];
			for (int i = 0; i < transforms.Length; i++)
			{
				points[i] = local ? transforms[i].localPosition : transforms[i].position;
			}
			return points;
		}
		throw new ArgumentException("iTween: \"path\" must be a Vector3[] or Transform[], not " + value.GetType().Name + ".");
	}

	#endregion

	#region Running

	void Awake()
	{
		m_owner = gameObject;
		Register(this);
	}

	void Update()
	{
		if (m_finished)
		{
			return;
		}

		float dt = Time.deltaTime;
		if (!m_begun)
		{
			m_delayLeft -= dt;
			if (m_delayLeft > 0f)
			{
				return;
			}
			// The part of this frame after the delay ran out counts toward the tween.
			dt = -m_delayLeft;
			Begin();
		}

		m_elapsed += dt;
		if (m_time <= 0f || m_elapsed >= m_time)
		{
			// End of a pass: the value sits exactly on the end for this frame.
			Apply(1f);
			if (m_loop == LoopType.none)
			{
				Finish();
				return;
			}
			// A looping tween starts its next pass on the next frame.
			m_elapsed = 0f;
			if (m_loop == LoopType.pingPong)
			{
				m_reverse = !m_reverse;
			}
			SendOnComplete();
			return;
		}
		Apply(m_elapsed / m_time);
	}

	void OnDestroy()
	{
		m_finished = true;
		Unregister(this);
	}

	/// <summary>Reads the start value and fixes the route when the delay is over.</summary>
	private void Begin()
	{
		m_begun = true;
		Vector3 start = Current();
		Vector3[] targets;
		if (m_path != null)
		{
			targets = m_path;
		}
		else if (!ReferenceEquals(m_endTransform, null))
		{
			if (m_endTransform == null)
			{
				// The Transform it was sent to is gone: stay where it is.
				targets = new Vector3[] { start };
			}
			else if (m_kind == Kind.Scale)
			{
				targets = new Vector3[] { m_endTransform.localScale };
			}
			else
			{
				targets = new Vector3[] { m_local ? m_endTransform.localPosition : m_endTransform.position };
			}
		}
		else
		{
			targets = new Vector3[] { m_endValue };
		}

		m_route = new Vector3[targets.Length + 1];
		m_route[0] = start;
		Array.Copy(targets, 0, m_route, 1, targets.Length);
		m_routeDistance = new float[m_route.Length];
		for (int i = 1; i < m_route.Length; i++)
		{
			m_routeDistance[i] = m_routeDistance[i - 1] + Vector3.Distance(m_route[i - 1], m_route[i]);
		}
	}

	/// <summary>Sets the value at elapsed fraction t of the current pass.</summary>
	private void Apply(float t)
	{
		float eased = Ease(m_ease, t);
		Vector3 value = PointOnRoute(m_reverse ? 1f - eased : eased);
		if (m_kind == Kind.Scale)
		{
			transform.localScale = value;
		}
		else if (m_local)
		{
			transform.localPosition = value;
		}
		else
		{
			transform.position = value;
		}
	}

	private Vector3 Current()
	{
		if (m_kind == Kind.Scale)
		{
			return transform.localScale;
		}
		return m_local ? transform.localPosition : transform.position;
	}

	/// <summary>
	/// The point at fraction f of the route's length, walking the points in order. Fractions outside
	/// 0..1 (back and elastic overshoot) extend the first or last segment.
	/// </summary>
	private Vector3 PointOnRoute(float f)
	{
		int last = m_route.Length - 1;
		float total = m_routeDistance[last];
		if (total <= 0f)
		{
			return m_route[last];
		}
		float distance = f * total;
		int segment = 1;
		while (segment < last && m_routeDistance[segment] < distance)
		{
			segment++;
		}
		Vector3 from = m_route[segment - 1];
		Vector3 to = m_route[segment];
		float length = m_routeDistance[segment] - m_routeDistance[segment - 1];
		if (length <= 0f)
		{
			return to;
		}
		float local = (distance - m_routeDistance[segment - 1]) / length;
		return from + (to - from) * local;
	}

	private void Finish()
	{
		m_finished = true;
		Unregister(this);
		Destroy(this);
		SendOnComplete();
	}

	private void Halt()
	{
		if (m_finished)
		{
			return;
		}
		m_finished = true;
		Unregister(this);
		Destroy(this);
	}

	private void SendOnComplete()
	{
		if (string.IsNullOrEmpty(m_onComplete))
		{
			return;
		}
		GameObject receiver = m_hasCompleteTarget ? m_onCompleteTarget : m_owner;
		if (receiver == null)
		{
			return;
		}
		if (m_hasCompleteParams)
		{
			receiver.SendMessage(m_onComplete, m_onCompleteParams);
		}
		else
		{
			receiver.SendMessage(m_onComplete);
		}
	}

	#endregion

	#region Easing curves

	private static float Ease(EaseType ease, float t)
	{
		double x = t;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return (float)In(x, 2);
			case EaseType.easeOutQuad: return (float)Out(x, 2);
			case EaseType.easeInOutQuad: return (float)InOut(x, 2);
			case EaseType.easeInCubic: return (float)In(x, 3);
			case EaseType.easeOutCubic: return (float)Out(x, 3);
			case EaseType.easeInOutCubic: return (float)InOut(x, 3);
			case EaseType.easeInQuart: return (float)In(x, 4);
			case EaseType.easeOutQuart: return (float)Out(x, 4);
			case EaseType.easeInOutQuart: return (float)InOut(x, 4);
			case EaseType.easeInQuint: return (float)In(x, 5);
			case EaseType.easeOutQuint: return (float)Out(x, 5);
			case EaseType.easeInOutQuint: return (float)InOut(x, 5);
			case EaseType.easeInSine: return (float)(1.0 - Math.Cos(x * Math.PI / 2.0));
			case EaseType.easeOutSine: return (float)Math.Sin(x * Math.PI / 2.0);
			case EaseType.easeInOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1.0) / 2.0);
			case EaseType.easeInExpo: return x <= 0.0 ? 0f : (float)Math.Pow(2.0, 10.0 * x - 10.0);
			case EaseType.easeOutExpo: return x >= 1.0 ? 1f : (float)(1.0 - Math.Pow(2.0, -10.0 * x));
			case EaseType.easeInOutExpo:
				if (x <= 0.0) return 0f;
				if (x >= 1.0) return 1f;
				return x < 0.5 ? (float)(Math.Pow(2.0, 20.0 * x - 10.0) / 2.0) : (float)((2.0 - Math.Pow(2.0, -20.0 * x + 10.0)) / 2.0);
			case EaseType.easeInCirc: return (float)(1.0 - Math.Sqrt(Math.Max(0.0, 1.0 - x * x)));
			case EaseType.easeOutCirc: return (float)Math.Sqrt(Math.Max(0.0, 1.0 - (x - 1.0) * (x - 1.0)));
			case EaseType.easeInOutCirc:
				return x < 0.5
					? (float)((1.0 - Math.Sqrt(Math.Max(0.0, 1.0 - 4.0 * x * x))) / 2.0)
					: (float)((Math.Sqrt(Math.Max(0.0, 1.0 - (2.0 - 2.0 * x) * (2.0 - 2.0 * x))) + 1.0) / 2.0);
			case EaseType.spring:
				// Step response of a damped spring: overshoots, rings and settles exactly on 1 at t = 1.
				return (float)(1.0 - Math.Exp(-6.0 * x) * Math.Cos(4.5 * Math.PI * x));
			case EaseType.easeInBounce: return (float)(1.0 - BounceOut(1.0 - x));
			case EaseType.easeOutBounce: return (float)BounceOut(x);
			case EaseType.easeInOutBounce:
				return x < 0.5 ? (float)((1.0 - BounceOut(1.0 - 2.0 * x)) / 2.0) : (float)((1.0 + BounceOut(2.0 * x - 1.0)) / 2.0);
			case EaseType.easeInBack: return (float)BackIn(x);
			case EaseType.easeOutBack: return (float)(1.0 - BackIn(1.0 - x));
			case EaseType.easeInOutBack:
				return x < 0.5 ? (float)(BackIn(2.0 * x, 1.70158 * 1.525) / 2.0) : (float)((2.0 - BackIn(2.0 - 2.0 * x, 1.70158 * 1.525)) / 2.0);
			case EaseType.easeInElastic: return (float)(1.0 - ElasticOut(1.0 - x));
			case EaseType.easeOutElastic: return (float)ElasticOut(x);
			case EaseType.easeInOutElastic:
				return x < 0.5 ? (float)((1.0 - ElasticOut(1.0 - 2.0 * x)) / 2.0) : (float)((1.0 + ElasticOut(2.0 * x - 1.0)) / 2.0);
			default: return t;
		}
	}

	/// <summary>Polynomial ease-in t^n.</summary>
	private static double In(double t, int n)
	{
		return Math.Pow(t, n);
	}

	/// <summary>Polynomial ease-out 1 - (1 - t)^n.</summary>
	private static double Out(double t, int n)
	{
		return 1.0 - Math.Pow(1.0 - t, n);
	}

	/// <summary>Polynomial ease-in for the first half, ease-out for the second.</summary>
	private static double InOut(double t, int n)
	{
		return t < 0.5 ? Math.Pow(2.0 * t, n) / 2.0 : 1.0 - Math.Pow(2.0 - 2.0 * t, n) / 2.0;
	}

	/// <summary>Ball dropped on the floor: four bounces of shrinking height (gravity parabolas).</summary>
	private static double BounceOut(double t)
	{
		const double k = 7.5625;
		const double d = 2.75;
		if (t < 1.0 / d)
		{
			return k * t * t;
		}
		if (t < 2.0 / d)
		{
			t -= 1.5 / d;
			return k * t * t + 0.75;
		}
		if (t < 2.5 / d)
		{
			t -= 2.25 / d;
			return k * t * t + 0.9375;
		}
		t -= 2.625 / d;
		return k * t * t + 0.984375;
	}

	/// <summary>Pulls back by about 10 % before going forward (overshoot constant s).</summary>
	private static double BackIn(double t, double s = 1.70158)
	{
		return t * t * ((s + 1.0) * t - s);
	}

	/// <summary>Exponentially decaying sine wave around the end value.</summary>
	private static double ElasticOut(double t)
	{
		if (t <= 0.0) return 0.0;
		if (t >= 1.0) return 1.0;
		return Math.Pow(2.0, -10.0 * t) * Math.Sin((t * 10.0 - 0.75) * (2.0 * Math.PI / 3.0)) + 1.0;
	}

	#endregion
}
