/*
 * Declares debug panel enums for console position, default tabs and pin corners, callbacks for
 * completion and visibility, and the panel's version string.
 */
namespace SRDebugger
{
	public delegate void ActionCompleteCallback(bool success);

	public enum ConsoleAlignment
	{
		Top = 0,
		Bottom = 1,
	}

	public enum DefaultTabs
	{
		SystemInformation = 0,
		Options = 1,
		Console = 2,
		Profiler = 3,
		BugReporter = 4,
	}

	public enum PinAlignment
	{
		TopLeft = 0,
		TopRight = 1,
		BottomLeft = 2,
		BottomRight = 3,
	}

	public static class VersionInfo
	{
		public const string Version = "1.4.6";
	}

	public delegate void VisibilityChangedDelegate(bool isVisible);
}
