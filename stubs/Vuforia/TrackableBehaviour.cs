// Stands in for Vuforia's TrackableBehaviour, ITrackableEventHandler and ImageTargetBehaviour (the SDK's
// image-target components). There is no camera here: TrackerStandIn (the console player's `scan`/`lose`)
// sets the status and this class tells the registered handlers, as the tracker would.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	/// <summary>Receives tracking state changes of a TrackableBehaviour it registered with.</summary>
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	/// <summary>A target the camera can find; keeps its tracking status and its handlers.</summary>
	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status
		{
			NO_POSE,
			LIMITED,
			DETECTED,
			TRACKED,
			EXTENDED_TRACKED
		}

		[SerializeField]
		protected string mTrackableName = "";

		private Status mStatus = Status.NO_POSE;
		private List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();

		/// <summary>The target's name in its data set; the GameObject's name while none is set.</summary>
		public string TrackableName
		{
			get { return string.IsNullOrEmpty(mTrackableName) ? gameObject.name : mTrackableName; }
			set { mTrackableName = value; }
		}

		public Status CurrentStatus
		{
			get { return mStatus; }
		}

		/// <summary>Adds a handler (once); it hears every later status change. Registering calls nothing.</summary>
		public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
		{
			if (trackableEventHandler == null)
			{
				return;
			}
			if (mHandlers == null)
			{
				mHandlers = new List<ITrackableEventHandler>();
			}
			if (!mHandlers.Contains(trackableEventHandler))
			{
				mHandlers.Add(trackableEventHandler);
			}
		}

		/// <summary>Removes a handler; true if it was registered.</summary>
		public bool UnregisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler) => mHandlers != null && mHandlers.Remove(trackableEventHandler);

		/// <summary>
		/// Sets the status and calls every registered handler with (previous, new), in registration order.
		/// Handlers whose component has been destroyed are dropped.
		/// </summary>
		internal void ReportStatus(Status newStatus)
		{
			Status previous = mStatus;
			mStatus = newStatus;
			if (mHandlers == null)
			{
				return;
			}
			foreach (ITrackableEventHandler handler in mHandlers.ToArray())
			{
				Object unityObject = handler as Object;
				if (!ReferenceEquals(unityObject, null) && unityObject == null)
				{
					mHandlers.Remove(handler);
					continue;
				}
				StandIn.Engine.Run(() => { handler.OnTrackableStateChanged(previous, newStatus); return null; }, handler, "OnTrackableStateChanged");
			}
		}
	}

	/// <summary>An image target (a printed sheet or card).</summary>
	public class ImageTargetBehaviour : TrackableBehaviour
	{
	}
}
