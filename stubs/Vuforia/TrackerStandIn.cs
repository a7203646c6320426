// Stands in for the Vuforia tracker seeing (or losing) a printed sheet through the phone camera: the
// console player's `scan <target>` / `lose <target>` call this hook instead.
using System;
using UnityEngine;

namespace Vuforia
{
	public static class TrackerStandIn
	{
		/// <summary>
		/// The camera sees the target: every active TrackableBehaviour whose TrackableName or GameObject
		/// name is targetName becomes TRACKED and tells its handlers. Returns whether any matched.
		/// </summary>
		public static bool Scan(string targetName)
		{
			return Report(targetName, TrackableBehaviour.Status.TRACKED);
		}

		/// <summary>The target leaves the camera view: matching trackables become NO_POSE.</summary>
		public static bool Lose(string targetName)
		{
			return Report(targetName, TrackableBehaviour.Status.NO_POSE);
		}

		private static bool Report(string targetName, TrackableBehaviour.Status status)
		{
			if (string.IsNullOrEmpty(targetName))
			{
				return false;
			}
			bool matched = false;
			foreach (TrackableBehaviour trackable in UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>())
			{
				if (trackable == null || !trackable.enabled || !trackable.gameObject.activeInHierarchy)
				{
					continue;
				}
				if (string.Equals(trackable.TrackableName, targetName, StringComparison.Ordinal)
					|| string.Equals(trackable.gameObject.name, targetName, StringComparison.Ordinal))
				{
					matched = true;
					trackable.ReportStatus(status);
				}
			}
			return matched;
		}
	}
}
