// Stands in for Vuforia's VuforiaARController (the AR session's started/paused notifications). It is
// started when the scene's VuforiaBehaviour starts and stopped when that is destroyed.
using System;
using System.Collections.Generic;

namespace Vuforia
{
	public class VuforiaARController
	{
		private static readonly VuforiaARController s_instance = new VuforiaARController();

		private readonly List<Action> m_startedCallbacks = new List<Action>();
		private readonly List<Action<bool>> m_pauseCallbacks = new List<Action<bool>>();
		private bool m_started;

		public static VuforiaARController Instance
		{
			get { return s_instance; }
		}

		/// <summary>Called each time Vuforia starts; at once if it has already started.</summary>
		public void RegisterVuforiaStartedCallback(Action callback)
		{
			if (callback == null)
			{
				return;
			}
			m_startedCallbacks.Add(callback);
			if (m_started)
			{
				callback();
			}
		}

		/// <summary>Called with true when the app pauses and false when it resumes.</summary>
		public void RegisterOnPauseCallback(Action<bool> callback)
		{
			if (callback != null)
			{
				m_pauseCallbacks.Add(callback);
			}
		}

		internal void NotifyStarted()
		{
			m_started = true;
			foreach (Action callback in Live(m_startedCallbacks))
			{
				callback();
			}
		}

		internal void NotifyStopped()
		{
			m_started = false;
		}

		internal void NotifyPaused(bool paused)
		{
			foreach (Action<bool> callback in Live(m_pauseCallbacks))
			{
				callback(paused);
			}
		}

		/// <summary>Drops callbacks whose target component has been destroyed; returns a copy of the rest.</summary>
		private static T[] Live<T>(List<T> callbacks) where T : Delegate
		{
			callbacks.RemoveAll(d =>
			{
				UnityEngine.Object target = d.Target as UnityEngine.Object;
				return !ReferenceEquals(target, null) && target == null;
			});
			return callbacks.ToArray();
		}
	}
}
