// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return m_gameObject.transform; } }

		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Collider collider { get { return GetComponent<Collider>(); } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public Animation animation { get { return GetComponent<Animation>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Camera camera { get { return GetComponent<Camera>(); } }

		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		/// <summary>
		/// Goes through the GameObject, so on a placeholder object it can add and return the
		/// requested component where Unity would give null.
		/// </summary>
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }

		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }

		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }

		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				MonoBehaviour m = this as MonoBehaviour;
				if (m != null && m.m_awake && !m_destroyed && gameObject.m_inScene && gameObject.activeInHierarchy)
				{
					if (value)
						PlayerLoop.Enabled(m);
					else
						PlayerLoop.Call(m, "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awake, m_started;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }

		public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutines(this, c => c == routine); }

		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
	}
}
