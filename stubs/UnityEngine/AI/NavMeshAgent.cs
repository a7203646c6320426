// Stand-in for UnityEngine.AI.NavMeshAgent: no navigation mesh, the agent moves straight toward its destination at speed.
using StandIn;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		Vector3 m_destination;
		bool m_hasPath;
		public float speed = 3.5f, angularSpeed = 120f, acceleration = 8f, stoppingDistance, radius = 0.5f, baseOffset;
		public bool updateRotation = true, updatePosition = true, autoBraking = true, isStopped;
		public Vector3 velocity { get; private set; }
		public Vector3 destination { get => m_destination; set => SetDestination(value); }
		public float remainingDistance => m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f;

		public bool SetDestination(Vector3 target)
		{
			if (!enabled || !gameObject.activeInHierarchy) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
			m_destination = target; m_hasPath = true;
			NavMeshAgents.Track(this);
			return true;
		}
		public void Stop() { isStopped = true; }

		/// <summary>One frame of straight movement toward the destination.</summary>
		internal void Step(float dt)
		{
			if (!m_hasPath || !enabled || isStopped || !gameObject.activeInHierarchy) { velocity = Vector3.zero; return; }
			Vector3 pos = transform.position, to = m_destination - pos;
			to.y = 0;
			float d = to.magnitude;
			if (d <= Mathf.Max(stoppingDistance, 1e-3f)) { velocity = Vector3.zero; return; }
			// Full speed is reached at once and the agent faces its heading at once. acceleration,
			// angularSpeed, autoBraking, radius and baseOffset are never read here, while Unity's
			// agent accelerates and turns with them.
			float step = Mathf.Min(speed * dt, d);
			Vector3 dir = to / d;
			if (updatePosition) transform.position = pos + dir * step;
			if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
			velocity = dir * speed;
		}
	}
}

namespace StandIn
{
	internal static class NavMeshAgents
	{
		static readonly System.Collections.Generic.List<UnityEngine.AI.NavMeshAgent> s_agents = new System.Collections.Generic.List<UnityEngine.AI.NavMeshAgent>();
		internal static void Track(UnityEngine.AI.NavMeshAgent a) { if (!s_agents.Contains(a)) s_agents.Add(a); }
		internal static void Step(float dt)
		{
			s_agents.RemoveAll(a => a == null);
			foreach (var a in s_agents.ToArray()) a.Step(dt);
		}
		internal static void Clear() => s_agents.Clear();
	}
}
