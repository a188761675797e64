// Stand-in for the Unity engine: Physics.Raycast against box and sphere colliders, Collider, Rigidbody (velocity only), Collision.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = -1, IgnoreRaycastLayer = 1 << 2;
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hit = default(RaycastHit);
			bool any = false;
			foreach (GameObject g in Scene.s_all)
			{
				if (g.m_destroyed || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (Component c in g.m_components)
					if (c is Collider col && col.enabled && !c.m_destroyed && col.Raycast(ray, out RaycastHit h, distance) && (!any || h.distance < hit.distance)) { hit = h; any = true; }
			}
			return any;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>
		/// Only BoxCollider and SphereCollider override bounds and Intersect, so any other collider
		/// has an empty bounds at its position and is never hit by a raycast here, while Unity uses
		/// the collider's real shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			if (!Intersect(ray, out float d, out Vector3 n) || d > maxDistance) return false;
			hit = new RaycastHit { collider = this, point = ray.GetPoint(d), normal = n, distance = d };
			return true;
		}
		internal virtual bool Intersect(Ray ray, out float d, out Vector3 n) { d = 0; n = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
				return b;
			}
		}
		internal override bool Intersect(Ray ray, out float d, out Vector3 n)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center, v = transform.InverseTransformVector(ray.direction);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			n = Vector3.zero; d = 0;
			for (int i = 0; i < 3; i++)
			{
				float h = Math.Abs(size[i] * 0.5f);
				if (Math.Abs(v[i]) < 1e-9f) { if (o[i] < -h || o[i] > h) return false; continue; }
				float t1 = (-h - o[i]) / v[i], t2 = (h - o[i]) / v[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				tmax = Math.Min(tmax, t2);
			}
			if (tmin > tmax || tmin < 0 || axis < 0) return false;
			Vector3 ln = Vector3.zero;
			ln[axis] = v[axis] > 0 ? -1 : 1;
			n = transform.TransformDirection(ln);
			d = tmin;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2); } }
		internal override bool Intersect(Ray ray, out float d, out Vector3 n)
		{
			Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
			d = -b - (float)Math.Sqrt(Math.Max(disc, 0));
			n = (ray.GetPoint(d) - c).normalized;
			return disc >= 0 && q > 0 && d >= 0;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1, drag;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Velocity changes at once here, with Force and Acceleration scaled by the frame step,
		/// whereas Unity accumulates forces and applies them in the next physics step using the
		/// fixed time step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			float dt = Time.deltaTime > 0 ? Time.deltaTime : Host.FrameStep;
			velocity += mode == ForceMode.Force ? force * (dt / mass) : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
		}
		/// <summary>
		/// Move applies no gravity here, since useGravity is read nowhere, and no collision
		/// response, while Unity's physics step does both.
		/// </summary>
		internal void Move(float dt)
		{
			if (isKinematic || m_destroyed) return;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			Vector3 v = velocity;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
			if (v != Vector3.zero) transform.position += v * dt;
			if ((constraints & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation && angularVelocity.sqrMagnitude > 1e-12f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public class Collision
	{
		public Collider collider { get; set; }
		public Vector3 relativeVelocity { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}
}
