// Stands in for the Unity engine: UnityEngine.Object (Unity's null for destroyed objects, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		// Set on what a missing scene or prefab would have held: a blank object of the asked type.
		public bool isPlaceholder;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null)
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly object s_skip = new object();

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if (go == null && original is Component)
				go = ((Component)original).gameObject;
			if (go == null)
			{
				// Any other object comes back as a shallow copy of all its fields, with references
				// shared with the original, unlike Unity, which copies only the serialized data of
				// such an object.
				Object copy = (Object)s_memberwiseClone.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(go, map);
			root.name = go.name + "(Clone)";
			root.transform.localPosition = position ?? go.transform.position;
			root.transform.localRotation = rotation ?? go.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			if (go.isPlaceholder)
				foreach (var pair in map)
					if (pair.Value is MonoBehaviour)
						Placeholders.Fill((MonoBehaviour)pair.Value);
			root.EnterScene();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, false);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_activeSelf = src.m_activeSelf;
			dst.isPlaceholder = src.isPlaceholder;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.isPlaceholder = c.isPlaceholder;
				dst.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_children)
				CloneTree(child.gameObject, map).transform.SetParent(dt, false);
			return dst;
		}

		// Copies what Unity would serialize (for the stand-ins' own classes: every field), remapping
		// references into the copied hierarchy.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			Type type = src.GetType();
			for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Placeholders.StandIn(t) && !Placeholders.Serialized(f)) continue;
					object v = Remap(f.GetValue(src), f.FieldType, map, depth);
					if (v != s_skip)
						f.SetValue(dst, v);
				}
			if (src is Behaviour)
				((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
			if (src is Collider)
				((Collider)dst).m_enabled = ((Collider)src).m_enabled;
		}

		static object Remap(object v, Type type, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || type.IsValueType) return v;
			Object o = v as Object;
			if ((object)o != null)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			if (depth > 7) return s_skip;
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				Array c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++)
				{
					object e = Remap(a.GetValue(i), type.GetElementType(), map, depth + 1);
					if (e == s_skip) return s_skip;
					c.SetValue(e, i);
				}
				return c;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var c = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v)
				{
					object r = Remap(e, type.GetGenericArguments()[0], map, depth + 1);
					if (r == s_skip) return s_skip;
					c.Add(r);
				}
				return c;
			}
			Type vt = v.GetType();
			if (vt.Assembly == typeof(object).Assembly || !vt.IsDefined(typeof(SerializableAttribute), false)) return s_skip;
			object copy = s_memberwiseClone.Invoke(v, null);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			PlayerLoop.DestroyLater(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			// A child object is ignored here without a word; Unity also keeps only root objects
			// across loads, but it logs a warning for a child.
			if (go != null && go.transform.m_parent == null)
				go.m_keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in PlayerLoop.FindAll(type))
				return o;
			return null;
		}
	}
}
