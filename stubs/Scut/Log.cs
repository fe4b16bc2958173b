/*
 * Stands in for the Scut client's ZyGames.Framework.Common.Log: the client's error log, written
 * to the engine's console.
 */
namespace ZyGames.Framework.Common.Log
{
	public static class TraceLog
	{
		public static void WriteError(string format, params object[] args)
		{
			UnityEngine.Debug.LogError(string.Format(format, args));
		}
	}
}
