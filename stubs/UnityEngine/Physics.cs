// Stands in for the Unity engine's physics: colliders as world bounds, Physics.Raycast against them,
// and trigger/collision contacts found each fixed step by PlayerLoop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal bool m_enabled = true;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		public bool isTrigger;

		internal Rigidbody attachedRigidbody { get { return (Rigidbody)gameObject.m_components.Find(c => c is Rigidbody && !c.m_destroyed); } }

		public Bounds bounds
		{
			get
			{
				Vector3 min, max;
				Extent(out min, out max);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal virtual Vector3 Size(Vector3 scale) { return scale; }

		internal virtual Vector3 Center() { return Vector3.zero; }

		/// <summary>
		/// Extents ignore the transform's rotation: the scaled size is centred on the transformed
		/// center, unlike Unity, whose world bounds enclose the rotated shape.
		/// </summary>
		internal void Extent(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 half = Size(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))) * 0.5f;
			Vector3 c = transform.TransformPoint(Center());
			min = c - half;
			max = c + half;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;

		internal override Vector3 Size(Vector3 scale) { return Vector3.Scale(size, scale); }

		internal override Vector3 Center() { return center; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		/// <summary>
		/// Spheres and capsules count here as the boxes around them, for raycasts and contacts
		/// alike, where Unity tests the real shape.
		/// </summary>
		internal override Vector3 Size(Vector3 scale)
		{
			float d = 2f * radius * Math.Max(scale.x, Math.Max(scale.y, scale.z));
			return new Vector3(d, d, d);
		}

		internal override Vector3 Center() { return center; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;

		internal override Vector3 Size(Vector3 scale)
		{
			float d = 2f * radius * Math.Max(scale.x, Math.Max(scale.y, scale.z));
			Vector3 s = new Vector3(d, d, d);
			s[direction] = Math.Max(height * scale[direction], d);
			return s;
		}

		internal override Vector3 Center() { return center; }
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public struct LayerMask
	{
		public int value;
	}

	public class Physics
	{
		const int DefaultRaycastLayers = ~4;

		static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Active()
		{
			var list = new List<Collider>();
			foreach (Component c in PlayerLoop.Components())
			{
				Collider col = c as Collider;
				if (col != null && col.m_enabled && !col.m_destroyed && col.gameObject.activeInHierarchy)
					list.Add(col);
			}
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 o = ray.origin, d = ray.direction;
			bool hit = false;
			foreach (Collider c in Active())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min, max;
				c.Extent(out min, out max);
				// A ray that starts inside a box hits it at distance 0, unlike Unity, whose
				// raycasts miss a collider that contains the origin.
				float near = 0f, far = distance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f)
					{
						if (o[i] < min[i] || o[i] > max[i]) near = far + 1f;
						continue;
					}
					float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					near = Math.Max(near, t1);
					far = Math.Min(far, t2);
				}
				if (near > far || (hit && near >= hitInfo.distance)) continue;
				hit = true;
				hitInfo.collider = c;
				hitInfo.distance = near;
				hitInfo.point = o + d * near;
			}
			return hit;
		}

		// One fixed step: OnTriggerEnter/Stay/Exit and OnCollisionEnter between overlapping colliders.
		internal static void Simulate()
		{
			List<Collider> cols = Active();
			var min = new Vector3[cols.Count];
			var max = new Vector3[cols.Count];
			for (int i = 0; i < cols.Count; i++)
				cols[i].Extent(out min[i], out max[i]);
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					bool trigger = a.isTrigger || b.isTrigger;
					// Triggers fire here with no Rigidbody on either side; Unity needs one for
					// trigger messages too.
					if (a.gameObject == b.gameObject || (!trigger && a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
					if (max[i].x < min[j].x || max[j].x < min[i].x || max[i].y < min[j].y || max[j].y < min[i].y || max[i].z < min[j].z || max[j].z < min[i].z) continue;
					var key = (a, b);
					now.Add(key);
					bool enter = !s_touching.Contains(key);
					if (trigger)
						Both(a, b, enter ? "OnTriggerEnter" : "OnTriggerStay", b, a);
					else if (enter)
					{
						// Only OnCollisionEnter is sent here, and nothing is pushed apart; Unity
						// also sends OnCollisionStay and OnCollisionExit and resolves the overlap.
						Vector3 ca = (min[i] + max[i]) * 0.5f, cb = (min[j] + max[j]) * 0.5f;
						Vector3 lo = Vector3.zero, hi = Vector3.zero, n = Vector3.zero;
						int axis = 0;
						for (int k = 0; k < 3; k++)
						{
							lo[k] = Math.Max(min[i][k], min[j][k]);
							hi[k] = Math.Min(max[i][k], max[j][k]);
							if (hi[k] - lo[k] < hi[axis] - lo[axis]) axis = k;
						}
						n[axis] = ca[axis] >= cb[axis] ? 1f : -1f;
						Vector3 p = (lo + hi) * 0.5f;
						Both(a, b, "OnCollisionEnter",
							new Collision { collider = b, contacts = new[] { new ContactPoint { point = p, normal = n } } },
							new Collision { collider = a, contacts = new[] { new ContactPoint { point = p, normal = -n } } });
					}
				}
			foreach (var key in s_touching)
				if (!now.Contains(key) && (key.Item1.isTrigger || key.Item2.isTrigger) && cols.Contains(key.Item1) && cols.Contains(key.Item2))
					Both(key.Item1, key.Item2, "OnTriggerExit", key.Item2, key.Item1);
			s_touching.Clear();
			s_touching.UnionWith(now);
		}

		static void Both(Collider a, Collider b, string message, object toA, object toB)
		{
			if (!a.m_destroyed)
				PlayerLoop.Send(a.gameObject, message, toA);
			if (!b.m_destroyed)
				PlayerLoop.Send(b.gameObject, message, toB);
		}
	}
}
