// Stands in for the Unity engine: Transform (hierarchy, local and world position, rotation, scale).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale are stored local to the parent and turned into world values by
	/// walking up the parent chain on each read or write. Reparenting updates both child lists. If
	/// the object is in the scene and its active state in the hierarchy changes, reparenting also
	/// tells PlayerLoop.
	/// </summary>
	public enum Space { World, Self }

	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

		internal void SetParent(Transform parent, bool worldPositionStays)
		{
			if (m_parent == parent) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = parent;
			if (parent != null)
				parent.m_children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				localScale = parent == null ? s : Div(s, parent.lossyScale);
			}
			if (gameObject.m_inScene && was != gameObject.activeInHierarchy)
				PlayerLoop.ActivationChanged(gameObject, !was);
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index)
		{
			// On a placeholder, an index past the last child makes placeholder children up to it;
			// Unity throws for an index out of range.
			while (gameObject.isPlaceholder && m_children.Count <= index)
				Placeholders.Child(this, "child" + m_children.Count);
			return m_children[index];
		}

		public void DetachChildren()
		{
			foreach (Transform c in m_children.ToArray())
				c.SetParent(null, true);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_children)
					if (c.name == part)
					{
						found = c;
						break;
					}
				if (found == null && t.gameObject.isPlaceholder)
					found = Placeholders.Child(t, part);
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }

		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }

		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, position);
			return m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if (m_parent != null)
				position = m_parent.InverseTransformPoint(position);
			return Div(Quaternion.Inverse(m_localRotation) * (position - m_localPosition), m_localScale);
		}

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				m_localRotation = m_localRotation * q;
			else
				rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation(d);
		}
	}
}
