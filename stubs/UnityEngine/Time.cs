// Stands in for the Unity engine: Time, driven by PlayerLoop.Tick.
namespace UnityEngine
{
	/// <summary>
	/// timeSinceLevelLoad counts from the time PlayerLoop stored at the last level load.
	/// </summary>
	public class Time
	{
		static float s_timeScale = 1f, s_fixedDeltaTime = 0.02f;

		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		public static float unscaledTime { get; internal set; }

		public static float realtimeSinceStartup { get; internal set; }

		internal static float fixedTime { get; set; }

		public static float timeSinceLevelLoad { get { return time - PlayerLoop.s_levelTime; } }

		public static int frameCount { get; internal set; }

		public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }

		public static float fixedDeltaTime { get { return s_fixedDeltaTime; } set { s_fixedDeltaTime = value; } }
	}
}
