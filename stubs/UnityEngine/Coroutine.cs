// Stands in for the Unity engine: coroutine handles and what a coroutine can wait on.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_name;
		internal object m_wait;
		internal int m_frame;
		internal float m_until;
		internal bool m_done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	// Waited on as a nested coroutine: the caller resumes once keepWaiting turns false.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;

		public bool allowSceneActivation = true;

		public bool isDone { get { return m_done; } }

		public float progress { get { return m_progress; } }
	}
}
