// Stands in for SWS (Simple Waypoint System) splineMove: moves its object along a PathManager's
// waypoints at `speed` units per second, in Update, over the engine's frames.
using UnityEngine;

namespace SWS
{
	public class splineMove : MonoBehaviour
	{
		/// <summary>Units per second along the path.</summary>
		public float speed = 5f;

		/// <summary>The path to follow.</summary>
		public PathManager pathContainer;

		/// <summary>
		/// Set: StartMove travels from where the object is to the first waypoint, then along the path
		/// (cleared once the path is reached). Clear: StartMove puts the object on the first waypoint.
		/// </summary>
		public bool moveToPath;

		private Transform[] m_points;
		private int m_next;
		private bool m_moving;

		/// <summary>Starts moving along pathContainer from its first waypoint.</summary>
		public void StartMove()
		{
			if (pathContainer == null)
			{
				Debug.LogWarning(name + ": splineMove has no pathContainer to move along");
				m_moving = false;
				return;
			}
			m_points = pathContainer.GetWaypoints();
			if (m_points.Length == 0)
			{
				Debug.LogWarning(name + ": path " + pathContainer.name + " has no waypoints");
				m_moving = false;
				return;
			}
			m_next = 0;
			if (!moveToPath)
			{
				transform.position = m_points[0].position;
				m_next = 1;
			}
			m_moving = m_next < m_points.Length;
		}

		/// <summary>Halts where it is.</summary>
		public void Stop()
		{
			m_moving = false;
		}

		void Update()
		{
			if (!m_moving)
			{
				return;
			}
			float step = speed * Time.deltaTime;
			Vector3 position = transform.position;
			while (step > 0f && m_next < m_points.Length)
			{
				Transform point = m_points[m_next];
				if (point == null)
				{
					// A destroyed waypoint is skipped.
					m_next++;
					continue;
				}
				Vector3 target = point.position;
				float distance = Vector3.Distance(position, target);
				if (distance <= step)
				{
					position = target;
					step -= distance;
					if (m_next == 0)
					{
						moveToPath = false;
					}
					m_next++;
				}
				else
				{
					position = position + (target - position) * (step / distance);
					step = 0f;
				}
			}
			transform.position = position;
			if (m_next >= m_points.Length)
			{
				// End of the path.
				m_moving = false;
			}
		}
	}
}
