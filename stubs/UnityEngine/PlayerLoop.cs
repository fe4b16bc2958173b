// Stands in for the Unity engine's player loop: the host (or a test) drives frames with Tick and
// names, per scene, the root scripts a scene would hold (Scenes). Messages go by reflection as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		// Scene name -> the root scripts it holds; each gets a GameObject named after its type.
		public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>();
		// Root script type -> the tag its scene object carries.
		public static readonly Dictionary<Type, string> Tags = new Dictionary<Type, string>();
		// Root script type -> the name its scene object carries, where it is not the type's name.
		public static readonly Dictionary<Type, string> Names = new Dictionary<Type, string>();
		// Resources path of a prefab (or "path/child" for a child of it) -> the scripts it holds.
		public static readonly Dictionary<string, Type[]> Prefabs = new Dictionary<string, Type[]>();
		// "Type.field" of a script -> the path of the field's object under the script's object,
		// where the scene did not hold it as a direct child ("/Root/path": an object of the scene's other roots); null for a
		// prefab the script copies; "" for one the scene left empty.
		public static readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
		// "Type.field" (or "Type.field/child") of a script -> the scripts the field's object (or its child) holds.
		public static readonly Dictionary<string, Type[]> FieldScripts = new Dictionary<string, Type[]>();
		// Script type name -> the layer of the hit collider its prefab holds as first child; "Type.field" -> the layer of the field's objects;
		// a Resources folder -> the layer of its prefabs.
		public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>();
		// Animator state (or "parameter=value") -> the clip it plays, with the clip's events.
		public static readonly Dictionary<string, AnimationClip> Clips = new Dictionary<string, AnimationClip>();
		// Run on each script of a scene or a prefab once its fields are filled: the host sets there what the
		// prefab's widgets would hold (a button's index and handler).
		public static Action<MonoBehaviour> Filled;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Component> s_components = new List<Component>();
		static readonly HashSet<Object> s_registered = new HashSet<Object>();
		static readonly List<MonoBehaviour> s_toStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> s_toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static string s_pendingLevel;
		static AsyncOperation s_pendingOp;
		static bool s_inTick;
		internal static float s_levelTime;
		internal static string s_level = "";
		internal static int s_levelIndex = -1;

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float time, repeat;
		}

		// Runs once a frame before the scripts' Update: the network client hands on the replies it received.
		public static event Action Frame;

		// Every GameObject of the scene (active or not), roots and children.
		public static List<GameObject> Objects() { return new List<GameObject>(s_objects); }

		public static void Tick(float dt)
		{
			// A frame takes real time, as on a device: the sockets' replies come in between frames
			// rather than after the loop has run far ahead of them.
			System.Threading.Thread.Sleep(1);
			s_inTick = true;
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledTime += dt;
			Time.realtimeSinceStartup += dt;
			float scaled = dt * Time.timeScale;
			Time.time += scaled;
			RunStarts();
			// Nothing caps the number of fixed steps: a long dt runs every step it covers, unlike
			// Unity, which limits a frame's catch-up by Time.maximumDeltaTime.
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Simulate();
			}
			Time.deltaTime = scaled;
			RunStarts();
			Frame?.Invoke();
			Each("Update");
			Resume();
			RunInvokes();
			Animator.UpdateAll();
			Each("LateUpdate");
			for (int i = 0; i < s_toDestroy.Count; i++)
				if (s_toDestroy[i].Value <= Time.time)
				{
					Object o = s_toDestroy[i].Key;
					s_toDestroy.RemoveAt(i--);
					DestroyNow(o);
				}
			s_inTick = false;
			if (s_pendingOp != null)
			{
				s_pendingOp.m_progress = 0.9f;
				if (s_pendingOp.allowSceneActivation)
				{
					AsyncOperation op = s_pendingOp;
					s_pendingOp = null;
					DoLoad(s_pendingLevel);
					op.m_progress = 1f;
					op.m_done = true;
				}
			}
			else if (s_pendingLevel != null)
				DoLoad(s_pendingLevel);
		}

		internal static void LoadLevel(string name)
		{
			if (!Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			// Outside a frame the scene loads at once, unlike Unity, whose LoadScene finishes in
			// the next frame; inside one, the load waits until the frame's end.
			if (s_inTick)
				s_pendingLevel = name;
			else
				DoLoad(name);
		}

		internal static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			if (!Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return op;
			}
			s_pendingLevel = name;
			s_pendingOp = op;
			return op;
		}

		static void DoLoad(string name)
		{
			s_pendingLevel = null;
			foreach (GameObject g in s_objects.ToArray())
				if (g.transform.m_parent == null && !g.m_keep)
					DestroyNow(g);
			s_level = name;
			// The index is the name's position among the Scenes keys, where Unity takes it from
			// the build settings.
			s_levelIndex = new List<string>(Scenes.Keys).IndexOf(name);
			s_levelTime = Time.time;
			var created = new List<GameObject>();
			foreach (Type t in Scenes[name])
			{
				string objName;
				var g = new GameObject(Names.TryGetValue(t, out objName) ? objName : t.Name, false);
				g.isPlaceholder = true;
				string tag;
				if (Tags.TryGetValue(t, out tag))
					g.tag = tag;
				var c = (Component)Activator.CreateInstance(t, true);
				g.Attach(c);
				Placeholders.Fill(c as MonoBehaviour);
				created.Add(g);
			}
			var kept = s_objects.ToArray();
			// Unity loads every object of the scene before the first Awake.
			foreach (GameObject g in created)
				foreach (GameObject d in GameObject.Tree(g))
				{
					Register(d);
					foreach (Component c in d.m_components)
						Register(c);
				}
			foreach (GameObject g in created)
				g.EnterScene();
			foreach (GameObject g in kept)
				if (!g.m_destroyed)
					Send(g, "OnLevelWasLoaded", s_levelIndex);
		}

		internal static void Register(GameObject g)
		{
			g.m_inScene = true;
			if (s_registered.Add(g))
				s_objects.Add(g);
		}

		internal static void Register(Component c)
		{
			if (s_registered.Add(c))
				s_components.Add(c);
		}

		internal static List<Object> FindAll(Type type)
		{
			var list = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject g in s_objects)
					if (g.activeInHierarchy) list.Add(g);
				return list;
			}
			foreach (Component c in s_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed && c.gameObject.activeInHierarchy)
					list.Add(c);
			return list;
		}

		internal static List<Component> Components() { return s_components; }

		internal static Type FindType(string name)
		{
			Type t;
			if (!s_types.TryGetValue(name, out t))
			{
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					foreach (Type x in a.GetTypes())
						if ((x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x))
							t = x;
				s_types[name] = t;
			}
			return t;
		}

		// Awake and, where enabled, OnEnable: at AddComponent time or when first made active.
		internal static void Wake(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || m.m_awake) return;
			m.m_awake = true;
			Call(m, "Awake");
			if (m.m_enabled && !m.m_destroyed && m.gameObject.activeInHierarchy)
				Enabled(m);
		}

		internal static void Enabled(MonoBehaviour m)
		{
			Call(m, "OnEnable");
			if (!m.m_started && !s_toStart.Contains(m))
				s_toStart.Add(m);
		}

		internal static void ActivationChanged(GameObject root, bool active)
		{
			foreach (GameObject g in GameObject.Tree(root))
			{
				bool chain = true;
				for (Transform t = g.transform; t != root.transform; t = t.m_parent)
					chain &= t.gameObject.m_activeSelf;
				if (!chain || g.m_destroyed) continue;
				foreach (Component c in g.m_components.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m == null || m.m_destroyed) continue;
					if (active)
					{
						if (!m.m_awake)
							Wake(m);
						else if (m.m_enabled)
							Enabled(m);
					}
					else
					{
						if (m.m_awake && m.m_enabled)
							Call(m, "OnDisable");
						StopCoroutines(m, x => true);
					}
				}
			}
		}

		static void RunStarts()
		{
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour m in s_toStart.ToArray())
				{
					if (m.m_destroyed || m.m_started)
						s_toStart.Remove(m);
					else if (m.isActiveAndEnabled)
					{
						m.m_started = true;
						s_toStart.Remove(m);
						Call(m, "Start");
						again = true;
					}
				}
			}
		}

		static void Each(string message)
		{
			foreach (Component c in s_components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.m_started && !m.m_destroyed && m.isActiveAndEnabled)
					Call(m, message);
			}
		}

		internal static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] ms;
			if (!s_methods.TryGetValue((type, name), out ms))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1 && !list.Exists(x => x.GetParameters().Length == mi.GetParameters().Length))
							list.Add(mi);
				s_methods[(type, name)] = ms = list.ToArray();
			}
			return ms;
		}

		static MethodInfo Pick(MethodInfo[] ms, object arg)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo mi in ms)
			{
				ParameterInfo[] ps = mi.GetParameters();
				if (ps.Length == 0)
					none = mi;
				else if (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))
					one = mi;
			}
			return arg != null ? one ?? none : none ?? one;
		}

		static object Run(MethodInfo mi, MonoBehaviour target, object arg)
		{
			try
			{
				object r = mi.Invoke(target, mi.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator && !target.m_destroyed)
					StartCoroutine(target, (IEnumerator)r, mi.Name);
				return r;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Call(MonoBehaviour m, string message)
		{
			MethodInfo mi = Pick(Methods(m.GetType(), message), null);
			if (mi != null)
				Run(mi, m, null);
		}

		internal static void Call(MonoBehaviour m, string message, object arg)
		{
			MethodInfo mi = Pick(Methods(m.GetType(), message), arg);
			if (mi != null)
				Run(mi, m, arg);
		}

		static void Invoke(MonoBehaviour m, string name)
		{
			MethodInfo mi = Pick(Methods(m.GetType(), name), null);
			if (mi == null)
				Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + name + " couldn't be called.");
			else
				Run(mi, m, null);
		}

		internal static bool Send(GameObject g, string message, object arg)
		{
			bool any = false;
			foreach (Component c in g.m_components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m.m_destroyed) continue;
				MethodInfo mi = Pick(Methods(m.GetType(), message), arg);
				if (mi == null) continue;
				any = true;
				Run(mi, m, arg);
			}
			return any;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!m.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = m, m_routine = routine, m_name = name };
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (true)
			{
				bool more;
				try
				{
					more = c.m_routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (!more || c.m_done)
				{
					c.m_done = true;
					s_coroutines.Remove(c);
					return;
				}
				object y = c.m_routine.Current;
				if (y is IEnumerator)
					y = StartCoroutine(c.m_owner, (IEnumerator)y, null);
				if (y is Coroutine && ((Coroutine)y).m_done)
					continue;
				c.m_wait = y;
				c.m_frame = Time.frameCount;
				if (y is WaitForSeconds)
					c.m_until = Time.time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			object w = c.m_wait;
			if (Time.frameCount <= c.m_frame) return false;
			if (w is WaitForSeconds) return Time.time >= c.m_until;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Anything else yielded, null or another instruction, resumes at the next frame's pass
			// after Update; Unity resumes WaitForEndOfFrame late in the same frame and
			// WaitForFixedUpdate after a physics step.
			return true;
		}

		static void Resume()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (c.m_owner.m_destroyed)
				{
					c.m_done = true;
					s_coroutines.Remove(c);
				}
				else if (Ready(c))
					Step(c);
			}
		}

		internal static void StopCoroutines(MonoBehaviour m, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if ((object)c.m_owner == m && which(c))
				{
					c.m_done = true;
					s_coroutines.Remove(c);
				}
		}

		internal static void AddInvoke(MonoBehaviour m, string name, float time, float repeat)
		{
			s_invokes.Add(new Invocation { owner = m, name = name, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour m, string name)
		{
			s_invokes.RemoveAll(i => (object)i.owner == m && (name == null || i.name == name));
		}

		static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(i) || Time.time < i.time) continue;
				if (i.repeat < 0f || i.owner.m_destroyed)
					s_invokes.Remove(i);
				else
					i.time = Math.Max(i.time + i.repeat, Time.time);
				if (!i.owner.m_destroyed)
					Invoke(i.owner, i.name);
			}
		}

		internal static void DestroyLater(Object o, float t)
		{
			s_toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (GameObject d in new List<GameObject>(GameObject.Tree(g)))
				{
					bool active = d.activeInHierarchy;
					foreach (Component c in d.m_components.ToArray())
						DestroyComponent(c, active);
					d.m_destroyed = true;
					s_objects.Remove(d);
					s_registered.Remove(d);
				}
				if (g.transform.m_parent != null)
					g.transform.m_parent.m_children.Remove(g.transform);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				// Destroying a Transform is skipped silently here, where Unity logs an error and
				// keeps it.
				if (comp is Transform) return;
				DestroyComponent(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.m_components.Remove(comp);
				return;
			}
			o.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.m_destroyed) return;
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && m.m_awake)
			{
				if (active && m.m_enabled)
					Call(m, "OnDisable");
				Call(m, "OnDestroy");
			}
			if (m != null)
			{
				StopCoroutines(m, x => true);
				CancelInvoke(m, null);
				s_toStart.Remove(m);
			}
			c.m_destroyed = true;
			s_components.Remove(c);
			s_registered.Remove(c);
		}
	}

	// Blank stand-ins for what a scene or a prefab would have held; each is marked isPlaceholder.
	static class Placeholders
	{
		static readonly List<MonoBehaviour> s_filling = new List<MonoBehaviour>();

		// The engine's and plug-ins' own classes, whose fields the stand-ins handle themselves.
		internal static bool StandIn(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		internal static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		internal static Transform Child(Transform parent, string name)
		{
			var g = new GameObject(name, parent.gameObject.m_inScene);
			g.isPlaceholder = true;
			g.transform.SetParent(parent, false);
			return g.transform;
		}

		static Transform Place(MonoBehaviour m, FieldInfo f)
		{
			string key = f.DeclaringType.Name + "." + f.Name, path;
			Transform t = !PlayerLoop.Fields.TryGetValue(key, out path) ? Child(m.transform, f.Name) : path == null ? ((GameObject)Asset(typeof(GameObject), f.Name)).transform
				: path.StartsWith("/") ? SceneObject(path) : m.transform.Find(path);
			Type[] scripts;
			if (PlayerLoop.FieldScripts.TryGetValue(key, out scripts))
				foreach (Type script in scripts)
					t.gameObject.AddComponent(script);
			foreach (var child in PlayerLoop.FieldScripts)
				if (child.Key.StartsWith(key + "/"))
					foreach (Type script in child.Value)
						t.Find(child.Key.Substring(key.Length + 1)).gameObject.AddComponent(script);
			return t;
		}

		// "/Root/path": under the scene's root object of that name, active or not.
		static Transform SceneObject(string path)
		{
			string[] parts = path.Split('/', 3);
			return PlayerLoop.Objects().Find(g => g.transform.m_parent == null && g.name == parts[1]).transform.Find(parts[2]);
		}

		internal static Object Asset(Type type, string name)
		{
			if (type == typeof(GameObject))
				return new GameObject(name, false) { isPlaceholder = true };
			if (type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
			Object o;
			try
			{
				o = (Object)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				o = (Object)RuntimeHelpers.GetUninitializedObject(type);
			}
			o.name = name;
			o.isPlaceholder = true;
			return o;
		}

		// Fills the null serialized engine-object fields of a script that a scene or a placeholder holds.
		internal static void Fill(MonoBehaviour m)
		{
			if (m == null || s_filling.Count > 2) return;
			s_filling.Add(m);
			try
			{
				int layer;
				if (PlayerLoop.Layers.TryGetValue(m.GetType().Name, out layer))
				{
					Transform hinge = m.transform.GetChild(0);
					hinge.gameObject.layer = layer;
					hinge.GetComponent<Collider>();
				}
				for (Type t = m.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					if (StandIn(t)) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!Serialized(f)) continue;
						Type ft = f.FieldType;
						object old = f.GetValue(m);
						if (ft == typeof(LayerMask) && ((LayerMask)old).value == 0)
							f.SetValue(m, new LayerMask { value = ~0 });
						// An array the script sizes is filled in by its prefab: each empty element gets a placeholder.
						else if (old is Array a && typeof(Object).IsAssignableFrom(ft.GetElementType()))
						{
							Type et = ft.GetElementType();
							for (int i = 0; i < a.Length; i++)
								if (a.GetValue(i) == null)
								{
									Transform c = et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et) ? Child(m.transform, f.Name + i) : null;
									if (c != null && PlayerLoop.Layers.TryGetValue(t.Name + "." + f.Name, out layer))
										c.gameObject.layer = layer;
									a.SetValue(c == null ? Asset(et, f.Name + i) : et == typeof(GameObject) ? c.gameObject : c.gameObject.GetComponent(et), i);
								}
						}
						else if (old != null && !(old is Object)) { }
						else if (ft == typeof(string))
							f.SetValue(m, "");
						else if (ft.IsArray && ft.GetArrayRank() == 1)
							f.SetValue(m, Array.CreateInstance(ft.GetElementType(), 0));
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
							f.SetValue(m, Activator.CreateInstance(ft));
						else if (typeof(Object).IsAssignableFrom(ft) && (Object)old == null && !(PlayerLoop.Fields.TryGetValue(t.Name + "." + f.Name, out string path) && path == ""))
						{
							Object v = s_filling.Find(x => ft.IsInstanceOfType(x));
							if (v == null && ft == typeof(GameObject))
								v = Place(m, f).gameObject;
							else if (v == null && typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
							{
								Transform p = Place(m, f);
								v = ft == typeof(Transform) ? p : p.gameObject.m_components.Find(ft.IsInstanceOfType) ?? p.gameObject.AddComponent(ft);
							}
							else if (v == null)
								v = Asset(ft, f.Name);
							if (v != null)
								f.SetValue(m, v);
						}
					}
				}
				// A script that takes trigger messages sits on a trigger collider in its prefab.
				if (!StandIn(m.GetType()) && m.gameObject.GetComponents<Collider>().Length == 0
					&& (PlayerLoop.Methods(m.GetType(), "OnTriggerEnter").Length > 0 || PlayerLoop.Methods(m.GetType(), "OnTriggerExit").Length > 0))
				{
					// The base Collider is added as is, acting as a box of the object's scale;
					// Unity cannot add the base Collider class.
					Collider c = m.gameObject.AddComponent<Collider>();
					c.isTrigger = true;
					c.isPlaceholder = true;
				}
				PlayerLoop.Filled?.Invoke(m);
			}
			finally
			{
				s_filling.Remove(m);
			}
		}
	}
}
