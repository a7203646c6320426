// Stand-in for Unity's coroutines, yield instructions and Invoke: the engine resumes them each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal StandIn.CoroutineScheduler.Routine m_routine; }
	public sealed class WaitForSeconds : YieldInstruction { internal float m_seconds; public WaitForSeconds(float seconds) { m_seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
}

namespace StandIn
{
	public sealed class CoroutineScheduler
	{
		internal sealed class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public IEnumerator root;
			public object wait;
			public int frame;
			public float until;
			public bool done;
		}

		readonly List<Routine> m_routines = new List<Routine>();

		internal void Clear() => m_routines.Clear();

		internal Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var r = new Routine { owner = owner, root = routine };
			r.stack.Push(routine);
			var handle = new Coroutine { m_routine = r };
			m_routines.Add(r);
			Step(r);
			return handle;
		}

		void Step(Routine r)
		{
			while (!r.done)
			{
				if (r.stack.Count == 0) { r.done = true; break; }
				IEnumerator top = r.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Engine.Report(ex, r.owner, "coroutine"); r.done = true; break; }
				if (!moved) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator e && !(y is CustomYieldInstruction)) { r.stack.Push(e); continue; }
				r.wait = y;
				r.frame = Time.frameCount;
				if (y is WaitForSeconds w) r.until = Time.time + w.m_seconds;
				return;
			}
			m_routines.Remove(r);
		}

		bool Ready(Routine r, bool endOfFrame)
		{
			object w = r.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			switch (w)
			{
				case WaitForSeconds _: return Time.time >= r.until - 1e-5f;
				case Coroutine c: return c.m_routine == null || c.m_routine.done;
				case CustomYieldInstruction cy: return !cy.keepWaiting;
				case AsyncOperation op: return op.isDone;
				// A yield of null, WaitForFixedUpdate or any other value resumes in the first Tick
				// after the next frame's Update. In Unity, WaitForFixedUpdate resumes right after
				// the next FixedUpdate instead.
				default: return Time.frameCount > r.frame;
			}
		}

		internal void Tick(bool endOfFrame)
		{
			foreach (Routine r in m_routines.ToArray())
			{
				if (r.done) continue;
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { r.done = true; m_routines.Remove(r); continue; }
				if (Ready(r, endOfFrame)) Step(r);
			}
		}

		internal void Stop(MonoBehaviour owner, Coroutine c) { if (c?.m_routine != null) Kill(c.m_routine); }
		internal void Stop(MonoBehaviour owner, IEnumerator e) { foreach (Routine r in m_routines.Where(x => x.owner == (object)owner && x.root == e).ToArray()) Kill(r); }
		internal void StopByName(MonoBehaviour owner, string name)
		{
			foreach (Routine r in m_routines.Where(x => x.owner == (object)owner && x.root.GetType().Name.Contains("<" + name + ">")).ToArray()) Kill(r);
		}
		internal void StopAll(MonoBehaviour owner) { foreach (Routine r in m_routines.Where(x => ReferenceEquals(x.owner, owner)).ToArray()) Kill(r); }
		void Kill(Routine r) { r.done = true; m_routines.Remove(r); }
	}

	public sealed class InvokeScheduler
	{
		sealed class Entry { public MonoBehaviour owner; public string name; public float at, rate; }
		readonly List<Entry> m_entries = new List<Entry>();

		internal void Clear() => m_entries.Clear();
		internal void Add(MonoBehaviour owner, string name, float time, float rate) => m_entries.Add(new Entry { owner = owner, name = name, at = Time.time + time, rate = rate });
		internal void Cancel(MonoBehaviour owner, string name) => m_entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (name == null || e.name == name));

		internal void Tick()
		{
			foreach (Entry e in m_entries.ToArray())
			{
				if (e.owner == null) { m_entries.Remove(e); continue; }
				if (Time.time < e.at - 1e-5f || !e.owner.gameObject.activeInHierarchy) continue;
				if (e.rate > 0) e.at += e.rate; else m_entries.Remove(e);
				Engine.Invoke(e.owner, e.name, null);
			}
		}
	}
}
