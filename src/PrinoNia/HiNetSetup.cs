namespace PrinoNia
{
	public static class HiNetSetup
	{
		static string s_version = string.Empty;

		public static string GetVersion()
		{
			return s_version;
		}

		public static void SetVersion(string _version)
		{
			s_version = _version;
		}
	}

	public static class PlatformUtil
	{
		// 1 : 안드로이드, 2 : ios
		public static int MobileType
		{
			get
			{
#if UNITY_IPHONE
				return 2;
#else
				return 1;
#endif
			}
		}
	}
}
