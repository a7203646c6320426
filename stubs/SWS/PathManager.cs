// Stands in for SWS (Simple Waypoint System) PathManager: a path made of waypoint Transforms.
// src/SWS/PathIndicator.cs is the project's own and is not redeclared here.
using UnityEngine;

namespace SWS
{
	public class PathManager : MonoBehaviour
	{
		/// <summary>The path's points in order; when empty, the children of this object in order.</summary>
		public Transform[] waypoints;

		void Awake()
		{
			GetWaypoints();
		}

		/// <summary>The waypoints, taken from the children when none are set.</summary>
		internal Transform[] GetWaypoints()
		{
			if (waypoints == null || waypoints.Length == 0)
			{
				Transform[] children = new Transform[transform.childCount];
				for (int i = 0; i < children.Length; i++)
				{
					children[i] = transform.GetChild(i);
				}
				waypoints = children;
			}
			return waypoints;
		}
	}
}
