// Stands in for the Unity engine: legacy Animation and the Animator, state only. Clips are not
// sampled; a state runs its clip's length (1 s for a blank clip) at its speed on the game clock.
// The Animator raises the events of the clips PlayerLoop.Clips gives its states, after Update.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// WrapMode values match Unity's.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend, Additive }

	// An event at a time in a clip: its function gets the string argument where one is set, else the int.
	public sealed class AnimationEvent
	{
		public string functionName, stringParameter;
		public int intParameter;
		public float time;
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// A settable field that defaults to 1 s here; Unity's AnimationClip.length is read-only
		/// and comes from the clip's curves.
		/// </summary>
		public float length = 1f;
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];
		public AnimationClip() { }
	}

	public class RuntimeAnimatorController : Object { }

	public class AnimationState
	{
		internal bool m_enabled;
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time, weight = 1f;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		internal bool Looping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

		// Runs the state dt seconds; gives back the seconds left over when it ends.
		internal float Advance(float dt)
		{
			if (!m_enabled || dt <= 0f) return 0f;
			time += dt * speed;
			if (Looping || speed == 0f || (speed > 0f ? time < length : time > 0f)) return 0f;
			float left = (speed > 0f ? time - length : -time) / Math.Abs(speed);
			m_enabled = false;
			time = 0f;
			return left;
		}
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		readonly List<AnimationState> m_queue = new List<AnimationState>();
		readonly List<AnimationState> m_clones = new List<AnimationState>();
		/// <summary>
		/// States advance only when a member below calls Sync, by the game time since the last
		/// call, and no clip events are sent; Unity's Animation advances every frame and raises its
		/// clips' events.
		/// </summary>
		float m_last = Time.time;
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;

		void Sync()
		{
			float dt = Time.time - m_last;
			m_last = Time.time;
			if (!enabled) return;
			float left = 0f;
			foreach (AnimationState s in m_states.Values)
				left = Math.Max(left, s.Advance(dt));
			foreach (AnimationState s in m_clones)
				left = Math.Max(left, s.Advance(dt));
			m_clones.RemoveAll(s => !s.m_enabled);
			while (m_queue.Count > 0 && !Any())
			{
				AnimationState next = m_queue[0];
				m_queue.RemoveAt(0);
				next.m_enabled = true;
				m_clones.Add(next);
				left = next.Advance(left);
				m_clones.RemoveAll(s => !s.m_enabled);
			}
		}

		bool Any()
		{
			foreach (AnimationState s in m_states.Values)
				if (s.m_enabled) return true;
			return m_clones.Count > 0;
		}

		AnimationState State(string name)
		{
			AnimationState s;
			if (!m_states.TryGetValue(name, out s))
				m_states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name, isPlaceholder = true }, wrapMode = wrapMode };
			return s;
		}

		public AnimationState this[string name] { get { Sync(); return State(name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			Sync();
			m_states[newName] = new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode };
		}

		public AnimationClip GetClip(string name) { return State(name).clip; }

		public bool isPlaying { get { Sync(); return Any(); } }

		public bool IsPlaying(string name)
		{
			Sync();
			AnimationState s;
			return (m_states.TryGetValue(name, out s) && s.m_enabled) || m_clones.Exists(c => c.name == name);
		}

		public bool Play()
		{
			string name = clip != null ? clip.name : null;
			if (name == null)
				foreach (string n in m_states.Keys) { name = n; break; }
			return Play(name ?? "Take 001");
		}

		public bool Play(string animation)
		{
			Sync();
			AnimationState target = State(animation);
			foreach (AnimationState s in m_states.Values)
				if (s != target && s.layer == target.layer) { s.m_enabled = false; s.time = 0f; }
			m_clones.Clear();
			target.m_enabled = true;
			target.weight = 1f;
			return true;
		}

		/// <summary>
		/// Switches at once with no fade; Unity's CrossFade fades the other states out over
		/// fadeLength, 0.3 s when it is not given.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		/// <summary>
		/// The weight is set at once and fadeLength is ignored, unlike Unity, which blends toward
		/// targetWeight over fadeLength.
		/// </summary>
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			Sync();
			AnimationState s = State(animation);
			s.m_enabled = true;
			s.weight = targetWeight;
		}

		public AnimationState PlayQueued(string animation)
		{
			Sync();
			AnimationState src = State(animation);
			var q = new AnimationState { name = animation, clip = src.clip, speed = src.speed, layer = src.layer, wrapMode = src.wrapMode, blendMode = src.blendMode };
			m_queue.Add(q);
			Sync();
			return q;
		}

		public void Stop()
		{
			Sync();
			foreach (AnimationState s in m_states.Values) { s.m_enabled = false; s.time = 0f; }
			m_clones.Clear();
			m_queue.Clear();
		}

		public void Stop(string name)
		{
			Sync();
			AnimationState s;
			if (m_states.TryGetValue(name, out s)) { s.m_enabled = false; s.time = 0f; }
			m_clones.RemoveAll(c => c.name == name);
		}

		public void Rewind()
		{
			Sync();
			foreach (AnimationState s in m_states.Values) s.time = 0f;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string m_name;
		internal float m_time;
		public bool IsName(string name) { return name == m_name; }
		public int shortNameHash { get { return Animator.StringToHash(m_name); } }
		public int nameHash { get { return shortNameHash; } }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_name); } }
		/// <summary>
		/// Always 1 here, so normalizedTime is the seconds since Play times speed; Unity gives the
		/// playing clip's length and divides by it.
		/// </summary>
		public float length { get { return 1f; } }
		public float normalizedTime { get { return m_time; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> m_params = new Dictionary<int, object>();
		readonly Dictionary<int, float> m_layerWeights = new Dictionary<int, float>();
		readonly Dictionary<string, float> m_clipTimes = new Dictionary<string, float>();
		string m_state = "";
		float m_start;
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public Vector3 lookAtPosition;
		public float lookAtWeight;

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}

		T Get<T>(int id) { object v; return m_params.TryGetValue(id, out v) && v is T ? (T)v : default(T); }
		public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { m_params[id] = value; }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		public void SetBool(string name, bool value) { m_params[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_params[id] = value; }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_params[id] = value; }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		public void SetTrigger(string name) { m_params[StringToHash(name)] = true; }
		public void SetTrigger(int id) { m_params[id] = true; }
		public void ResetTrigger(string name) { m_params.Remove(StringToHash(name)); }

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			m_state = stateName;
			m_clipTimes.Remove(stateName);
			m_start = Time.time - normalizedTime / (speed == 0f ? 1f : speed);
		}
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// layerIndex is ignored, so every layer reports the one state entered by Play; Unity
			// keeps a current state for each layer.
			return new AnimatorStateInfo { m_name = m_state, m_time = (Time.time - m_start) * speed };
		}

		// A state is one Play entered, or "parameter=value" for the state a parameter holding that value leads to.
		bool In(string state)
		{
			int i = state.IndexOf('=');
			object v;
			if (i < 0) return state == m_state;
			return m_params.TryGetValue(StringToHash(state.Substring(0, i)), out v) && string.Equals(v.ToString(), state.Substring(i + 1), StringComparison.OrdinalIgnoreCase);
		}

		// Runs the clips of the states the animator is in by this frame's time, sending each event passed
		// to the object's scripts; a looping clip raises its events every cycle, another once from its entry.
		internal static void UpdateAll()
		{
			foreach (Component c in PlayerLoop.Components().ToArray())
			{
				Animator a = c as Animator;
				if (a == null || !a.isActiveAndEnabled) continue;
				foreach (KeyValuePair<string, AnimationClip> state in PlayerLoop.Clips)
				{
					if (!a.In(state.Key)) { a.m_clipTimes.Remove(state.Key); continue; }
					AnimationClip clip = state.Value;
					float from, to;
					a.m_clipTimes.TryGetValue(state.Key, out from);
					a.m_clipTimes[state.Key] = to = from + Time.deltaTime * a.speed;
					bool loop = clip.wrapMode == WrapMode.Loop;
					for (float cycle = loop ? (float)Math.Floor(from / clip.length) * clip.length : 0f; cycle < to && (loop || cycle == 0f); cycle += clip.length)
						foreach (AnimationEvent e in clip.events)
							if (cycle + e.time >= from && cycle + e.time < to && !a.m_destroyed)
								a.gameObject.SendMessage(e.functionName, (object)e.stringParameter ?? e.intParameter);
				}
			}
		}

		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { lookAtWeight = weight; }
		public void SetLayerWeight(int layerIndex, float weight) { m_layerWeights[layerIndex] = weight; }
	}
}
