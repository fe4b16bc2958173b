using System;

namespace EvvafenStd
{
	// Timestamps are milliseconds since 1970-01-01 UTC; DateTimes are local time.
	public static class NetTimeUtil
	{
		static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static DateTime TimeFromTimestamp(long _timestamp)
		{
			return s_epoch.AddMilliseconds(_timestamp).ToLocalTime();
		}

		public static long TimestampFromDateTime(DateTime _time)
		{
			return (long)(_time.ToUniversalTime() - s_epoch).TotalMilliseconds;
		}

		public static long NowTimeStamp
		{
			get { return TalvoLio.UserManager.Instance.GetServerTimeTick(); }
		}
	}
}
