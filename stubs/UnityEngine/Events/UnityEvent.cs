// Stand-in for UnityEngine.Events: UnityEvent and UnityAction (runtime listeners).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => m_calls.Add(call);
		public void RemoveListener(UnityAction call) => m_calls.RemoveAll(c => c == call);
		public void RemoveAllListeners() => m_calls.Clear();
		public void Invoke() { foreach (UnityAction c in m_calls.ToArray()) StandIn.Engine.Run(() => { c(); return null; }, c.Target, c.Method.Name); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		/// <summary>
		/// This one-argument event has no RemoveListener in this stub, unlike Unity's, which offers
		/// one.
		/// </summary>
		readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
		public void RemoveAllListeners() => m_calls.Clear();
		public void Invoke(T0 arg) { foreach (var c in m_calls.ToArray()) StandIn.Engine.Run(() => { c(arg); return null; }, c.Target, c.Method.Name); }
	}
}
