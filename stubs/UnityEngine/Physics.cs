// Stand-in for Unity's physics queries: no simulation. A ray from Camera.ScreenPointToRay hits the object the
// player taps (StandIn.Pointer), if it has an enabled collider on a layer the mask lets through.
using System;
using StandIn;

namespace StandIn
{
	/// <summary>What is under the finger: set by the player's tap, read by raycasts.</summary>
	public static class Pointer
	{
		public static UnityEngine.GameObject Target;
		public static UnityEngine.Vector3? Point;
		public static UnityEngine.Vector3 HitPoint => Point ?? (Target != null ? Target.transform.position : UnityEngine.Vector3.zero);
	}
}

namespace UnityEngine
{
	public struct Ray
	{
		internal Vector3 m_screen;
		internal bool m_fromScreen;
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; m_screen = default; m_fromScreen = false; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>
		/// Only the built-in layer names are known in this stub, so a user layer named in Unity's
		/// project settings gives -1 here instead of its index.
		/// </summary>
		public static int NameToLayer(string name) { int i = Array.IndexOf(s_names, name); return i >= 0 && name.Length > 0 ? i : -1; }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum ForceMode2D { Force, Impulse }

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
		/// <summary>
		/// Unlike Unity, this stub never tests colliders along the ray. Only a ray made by
		/// ScreenPointToRay can hit, and then only the tapped object. The hit normal is always up.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = default;
			GameObject target = Pointer.Target;
			if (!ray.m_fromScreen || target == null || !target.activeInHierarchy) return false;
			Collider c = target.GetComponent<Collider>();
			if (c == null || !c.enabled || (layerMask & (1 << target.layer)) == 0) return false;
			float distance = Vector3.Distance(ray.origin, Pointer.HitPoint);
			if (distance > maxDistance) return false;
			hit = new RaycastHit { collider = c, point = Pointer.HitPoint, normal = Vector3.up, distance = distance };
			return true;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
		public Vector2 point { get; set; }
		public float distance { get; set; }
		public static implicit operator bool(RaycastHit2D h) => h.collider != null;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		/// <summary>Hits the tapped object's 2D collider when the ray starts where the finger is.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, -5);
		/// <summary>
		/// This stub ignores origin, direction, distance and layerMask, and leaves the hit's
		/// distance at zero. Unity casts along the direction and filters by the mask.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			GameObject target = Pointer.Target;
			if (target == null || !target.activeInHierarchy) return default;
			Collider2D c = target.GetComponent<Collider2D>();
			if (c == null || !c.enabled) return default;
			return new RaycastHit2D { collider = c, point = Pointer.HitPoint };
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class SphereCollider : Collider { public float radius = 0.5f; }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
		public bool isKinematic, useGravity = true;
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		/// <summary>
		/// In this stub, ForceMode.Acceleration still divides by mass, whereas Unity applies it
		/// without mass, and a kinematic body is not left unaffected as it is in Unity.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.deltaTime / mass; }
		/// <summary>Torque about the body's own axes; Acceleration and VelocityChange ignore the mass.</summary>
		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			Vector3 t = transform.rotation * torque;
			// Force and Impulse also ignore mass here, whereas Unity scales them by the body's
			// inertia.
			angularVelocity += mode == ForceMode.VelocityChange || mode == ForceMode.Impulse ? t : t * Time.deltaTime;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
		}
	}

	public class Collision
	{
		public Collision() { }
		/// <summary>A contact with that collider (the player's touch command).</summary>
		public Collision(Collider other) { collider = other; }
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
		public Transform transform => collider != null ? collider.transform : null;
	}

	public class Collider2D : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one, offset; }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	/// <summary>A plain 2D body: gravity and velocity move it each frame; collisions come from the player's touch command.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f, mass = 1f, angularVelocity, drag;
		public bool isKinematic, simulated = true;
		public RigidbodyType2D bodyType;
		public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.deltaTime / mass; }

		/// <summary>One frame of motion: gravity pulls a dynamic body, its velocity moves it.</summary>
		internal void Step(float dt)
		{
			if (!simulated || isKinematic || bodyType != RigidbodyType2D.Dynamic) return;
			velocity += Physics2D.gravity * gravityScale * dt;
			transform.position += (Vector3)(velocity * dt);
		}
	}

	public class Collision2D
	{
		public Collision2D() { }
		/// <summary>A contact with that collider (the player's touch command).</summary>
		public Collision2D(Collider2D other) { collider = other; }
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
		public Transform transform => collider != null ? collider.transform : null;
	}
}
