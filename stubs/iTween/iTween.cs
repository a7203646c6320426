// Small working replacement of the iTween tweening library: MoveTo/ScaleTo with the Hash arguments the scripts use
// (position or path, time, delay, easeType, loopType, islocal, oncomplete, oncompletetarget), Stop. A tween is a
// component on the target that moves it over the engine's frames and removes itself when done.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutQuad, easeOutCubic, easeInOutSine, easeOutExpo, linear }
	public enum LoopType { none, pingPong }

	static readonly List<iTween> s_running = new List<iTween>();

	bool m_scale, m_local, m_begun, m_reverse;
	float m_time = 1f, m_delay, m_elapsed;
	EaseType m_ease = EaseType.easeOutExpo;
	LoopType m_loop;
	object m_end;
	string m_onComplete;
	GameObject m_onCompleteTarget;
	Vector3[] m_route;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves the target to "position" (a point or a Transform), or through the points of "path" in order.</summary>
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, false, args, args["path"] ?? args["position"]);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, true, args, args["scale"]);
	public static void ScaleTo(GameObject target, Vector3 scale, float time) => ScaleTo(target, Hash("scale", scale, "time", time));

	/// <summary>Stops every running tween where it is; no oncomplete is sent.</summary>
	public static void Stop() { foreach (iTween t in s_running.ToArray()) t.Halt(); }
	public static void Stop(GameObject target) { foreach (iTween t in s_running.ToArray()) if (t.gameObject == target) t.Halt(); }

	static void Launch(GameObject target, bool scale, Hashtable args, object end)
	{
		// A new tween of the same kind on an object replaces the running one.
		foreach (iTween running in s_running.ToArray()) if (running.gameObject == target && running.m_scale == scale) running.Halt();
		iTween t = target.AddComponent<iTween>();
		t.m_scale = scale;
		t.m_end = end;
		if (args["time"] != null) t.m_time = System.Convert.ToSingle(args["time"]);
		if (args["delay"] != null) t.m_delay = System.Convert.ToSingle(args["delay"]);
		if (args["easeType"] != null) t.m_ease = (EaseType)args["easeType"];
		if (args["loopType"] != null) t.m_loop = (LoopType)args["loopType"];
		t.m_local = args["islocal"] is bool b && b;
		t.m_onComplete = args["oncomplete"] as string;
		t.m_onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
		s_running.Add(t);
	}

	void Halt() { s_running.Remove(this); Destroy(this); }
	void OnDestroy() => s_running.Remove(this);

	Vector3 Value { get => m_scale ? transform.localScale : m_local ? transform.localPosition : transform.position; set { if (m_scale) transform.localScale = value; else if (m_local) transform.localPosition = value; else transform.position = value; } }

	void Update()
	{
		float dt = Time.deltaTime;
		if (!m_begun)
		{
			if ((m_delay -= dt) > 0f) return;
			// The route starts from where the target is when the delay is over.
			dt = -m_delay;
			m_begun = true;
			var route = new List<Vector3> { Value };
			if (m_end is Vector3[] path) route.AddRange(path);
			else if (m_end is Transform end) route.Add(m_scale ? end.localScale : m_local ? end.localPosition : end.position);
			else route.Add((Vector3)m_end);
			m_route = route.ToArray();
		}
		m_elapsed += dt;
		if (m_elapsed < m_time) { Value = Along(Ease(m_elapsed / m_time)); return; }
		// End of a pass: the value sits exactly on the end for this frame.
		Value = Along(1f);
		if (m_loop == LoopType.none) Halt();
		else { m_elapsed = 0f; m_reverse = !m_reverse; }
		if (m_onComplete != null && m_onCompleteTarget) m_onCompleteTarget.SendMessage(m_onComplete, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The point at fraction f of the route's length (reversed on a ping-pong's way back).</summary>
	Vector3 Along(float f)
	{
		if (m_reverse) f = 1f - f;
		float total = 0f;
		for (int i = 1; i < m_route.Length; i++) total += Vector3.Distance(m_route[i - 1], m_route[i]);
		float left = f * total;
		for (int i = 1; i < m_route.Length; i++)
		{
			float length = Vector3.Distance(m_route[i - 1], m_route[i]);
			if (left <= length || i == m_route.Length - 1) return length <= 0f ? m_route[i] : Vector3.LerpUnclamped(m_route[i - 1], m_route[i], left / length);
			left -= length;
		}
		return m_route[0];
	}

	float Ease(float t)
	{
		switch (m_ease)
		{
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
			case EaseType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
			case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * t);
			default: return t;
		}
	}
}
