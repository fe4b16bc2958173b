using System.IO;
using System.Collections.Generic;

namespace EvvafenStd
{
	public static class HiStdUtil
	{
		// 남은시간 : 1:02:03, 02:03
		public static string TimeFormatedString(long _seconds)
		{
			if (_seconds < 0)
				_seconds = 0;
			long hour = _seconds / 3600;
			long min = _seconds / 60 % 60;
			long sec = _seconds % 60;
			if (hour > 0)
				return string.Format("{0}:{1:00}:{2:00}", hour, min, sec);
			return string.Format("{0:00}:{1:00}", min, sec);
		}

		// 걸리는시간 : 10:30:00
		public static string TimeFormatedPastString(long _seconds)
		{
			if (_seconds < 0)
				_seconds = 0;
			return string.Format("{0:00}:{1:00}:{2:00}", _seconds / 3600, _seconds / 60 % 60, _seconds % 60);
		}

		// 접속안한시간 : 2d, 5h, 12m
		public static string TimeFormatedOnOffline(long _seconds)
		{
			if (_seconds >= 86400)
				return (_seconds / 86400) + "d";
			if (_seconds >= 3600)
				return (_seconds / 3600) + "h";
			return System.Math.Max(1L, _seconds / 60) + "m";
		}

		// _min ~ _max 사이에서 중복없이 _count개를 뽑는다.
		public static bool OutRandomRangeNumber(int _min, int _max, int _count, out List<int> _outList)
		{
			_outList = new List<int>();
			if (_count < 0 || _max < _min || _count > _max - _min + 1)
				return false;

			List<int> pool = new List<int>();
			for (int i = _min; i <= _max; i++)
				pool.Add(i);

			for (int i = 0; i < _count; i++)
			{
				int pick = UnityEngine.Random.Range(i, pool.Count);
				int value = pool[pick];
				pool[pick] = pool[i];
				pool[i] = value;
				_outList.Add(value);
			}
			return true;
		}

		public static bool removeFile(string _path)
		{
			if (!File.Exists(_path))
				return false;
			File.Delete(_path);
			return true;
		}
	}
}
