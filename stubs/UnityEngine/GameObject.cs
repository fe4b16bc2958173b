// Stands in for the Unity engine: GameObject (tags, layers, activation, components, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true, m_inScene, m_keep;
		Transform m_transform;
		string m_tag = "Untagged";

		/// <summary>
		/// Any int is accepted here; Unity accepts a layer only in the range 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_transform = new Transform();
			Attach(m_transform);
			if (inScene)
				PlayerLoop.Register(this);
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is taken as a tag here, while Unity throws when it is given a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public Animation animation { get { return GetComponent<Animation>(); } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (m_inScene && was != activeInHierarchy)
				PlayerLoop.ActivationChanged(this, !was);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			if (m_inScene)
				PlayerLoop.Register(c);
		}

		// Puts a hierarchy built aside (a clone) into the scene, waking what is active.
		internal void EnterScene()
		{
			foreach (GameObject g in Tree(this))
			{
				g.m_inScene = true;
				PlayerLoop.Register(g);
				foreach (Component c in g.m_components)
					PlayerLoop.Register(c);
			}
			if (activeInHierarchy)
				PlayerLoop.ActivationChanged(this, true);
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.m_transform.m_children.ToArray())
				foreach (GameObject d in Tree(c.gameObject))
					yield return d;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (isPlaceholder && c is MonoBehaviour)
				Placeholders.Fill((MonoBehaviour)c);
			if (m_inScene && activeInHierarchy)
				PlayerLoop.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className) { return AddComponent(PlayerLoop.FindType(className)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
					return c;
			// A prefab's collider asked for by its base type: the characters' capsule.
			if (isPlaceholder && type == typeof(Collider))
				type = typeof(CapsuleCollider);
			// A scene's own tagged script (the player, the spawner, the screen) is never part of a prefab.
			if (isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !(PlayerLoop.Tags.ContainsKey(type) && type.Assembly.GetName().Name == "Game"))
				return AddComponent(type);
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		// Only what is there, even on a placeholder.
		public T[] GetComponents<T>()
		{
			return m_components.FindAll(c => c is T && !c.m_destroyed).ConvertAll(c => (T)(object)c).ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject g in Tree(this))
				if (g.activeInHierarchy)
					foreach (Component c in g.m_components)
						if (type.IsInstanceOfType(c) && !c.m_destroyed)
							return c;
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
				if (t.gameObject.activeInHierarchy)
					foreach (Component c in t.gameObject.m_components)
						if (c is T && !c.m_destroyed)
							return (T)(object)c;
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!PlayerLoop.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in Tree(this))
				if (g.activeInHierarchy)
					any |= PlayerLoop.Send(g, methodName, parameter);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') >= 0)
			{
				string[] parts = name.TrimStart('/').Split('/');
				foreach (GameObject g in PlayerLoop.Objects())
				{
					Transform t = g.transform.m_parent == null && g.name == parts[0] ? g.transform : null;
					for (int i = 1; t != null && i < parts.Length; i++)
						t = t.m_children.Find(c => c.name == parts[i]);
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				return null;
			}
			foreach (GameObject g in PlayerLoop.Objects())
				if (g.name == name && g.activeInHierarchy)
					return g;
			return null;
		}

		/// <summary>
		/// A tag that was never defined just finds nothing in this stub and gives null, unlike
		/// Unity, which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in PlayerLoop.Objects())
				if (g.m_tag == tag && g.activeInHierarchy)
					return g;
			return null;
		}
	}
}
