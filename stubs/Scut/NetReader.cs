/*
 * Stands in for the Scut client's NetReader: reads a reply body field by field in the byte order of
 * the machine (ints, longs, shorts, bytes, floats, DateTime as ticks, strings as a byte count and
 * UTF-8). A record starts with its length; recordEnd skips what the caller left unread. A JSON
 * reply's data is read whole with httpReadValue.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

public class NetReader
{
	byte[] _data;
	int _pos;
	object _jsonData;
	Stack<int> _recordEnds = new Stack<int>();

	public NetReader(byte[] data)
	{
		_data = data ?? new byte[0];
	}

	public NetReader(object jsonData)
	{
		_jsonData = jsonData;
	}

	byte[] Take(int size)
	{
		if (_pos + size > _data.Length)
		{
			throw new IndexOutOfRangeException("NetReader: read past the end at " + _pos);
		}
		_pos += size;
		return _data;
	}

	public int getInt()
	{
		return BitConverter.ToInt32(Take(4), _pos - 4);
	}

	public long getLong()
	{
		return BitConverter.ToInt64(Take(8), _pos - 8);
	}

	public short getShort()
	{
		return BitConverter.ToInt16(Take(2), _pos - 2);
	}

	public byte getByte()
	{
		return Take(1)[_pos - 1];
	}

	public float getFloat()
	{
		return BitConverter.ToSingle(Take(4), _pos - 4);
	}

	public DateTime getDateTime()
	{
		return new DateTime(getLong());
	}

	public string readString()
	{
		int len = getInt();
		if (len <= 0)
		{
			return string.Empty;
		}
		return Encoding.UTF8.GetString(Take(len), _pos - len, len);
	}

	public void recordBegin()
	{
		int len = getInt();
		_recordEnds.Push(_pos + len);
	}

	public void recordEnd()
	{
		if (_recordEnds.Count > 0)
		{
			_pos = _recordEnds.Pop();
		}
	}

	public T httpReadValue<T>()
	{
		return JsonConvert.DeserializeObject<T>(_jsonData as string ?? JsonConvert.SerializeObject(_jsonData));
	}
}
