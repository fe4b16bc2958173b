/*
 * Part of the game server stand-in: reads the protobuf packets the client saves without their
 * contracts (field number to raw value), merges a save into what the account holds, and writes
 * the friend entries one account's request adds to another's list.
 */
using ProtoBuf;

class Msg
{
	public List<KeyValuePair<int, object>> Fields = new List<KeyValuePair<int, object>>();

	public static Msg Parse(byte[] data)
	{
		var msg = new Msg();
		var state = ProtoReader.State.Create(new ReadOnlyMemory<byte>(data), null);
		try
		{
			int field;
			while ((field = state.ReadFieldHeader()) > 0)
			{
				switch (state.WireType)
				{
					case WireType.Varint:
					case WireType.Fixed64:
						msg.Fields.Add(new KeyValuePair<int, object>(field, state.ReadInt64()));
						break;
					case WireType.Fixed32:
						msg.Fields.Add(new KeyValuePair<int, object>(field, (long)state.ReadInt32()));
						break;
					case WireType.String:
						msg.Fields.Add(new KeyValuePair<int, object>(field, state.AppendBytes(null)));
						break;
					default:
						state.SkipField();
						break;
				}
			}
		}
		finally
		{
			state.Dispose();
		}
		return msg;
	}

	/// A message whose fields 1, 2, ... hold the values (numbers as varints, strings as UTF-8).
	public static byte[] Encode(params object[] values)
	{
		var stream = new MemoryStream();
		for (int i = 0; i < values.Length; i++)
		{
			byte[] text = values[i] is string s ? System.Text.Encoding.UTF8.GetBytes(s) : null;
			Varint(stream, (ulong)((i + 1) << 3 | (text != null ? 2 : 0)));
			Varint(stream, text != null ? (ulong)text.Length : (ulong)Convert.ToInt64(values[i]));
			if (text != null)
			{
				stream.Write(text);
			}
		}
		return stream.ToArray();
	}

	/// The message with field set to value (numbers as varints, bytes length-delimited).
	public byte[] With(int field, long value)
	{
		var stream = new MemoryStream();
		Fields.RemoveAll(f => f.Key == field);
		Fields.Add(new KeyValuePair<int, object>(field, value));
		foreach (var f in Fields)
		{
			byte[] bytes = f.Value as byte[];
			Varint(stream, (ulong)(f.Key << 3 | (bytes != null ? 2 : 0)));
			Varint(stream, bytes != null ? (ulong)bytes.Length : (ulong)(long)f.Value);
			if (bytes != null)
			{
				stream.Write(bytes);
			}
		}
		return stream.ToArray();
	}

	static void Varint(Stream stream, ulong value)
	{
		for (; value >= 0x80; value >>= 7)
		{
			stream.WriteByte((byte)(value | 0x80));
		}
		stream.WriteByte((byte)value);
	}

	public object Get(int field)
	{
		object value = null;
		foreach (var f in Fields)
		{
			if (f.Key == field)
			{
				value = f.Value;
			}
		}
		return value;
	}

	/// Elements of a repeated field: sub-messages, or a scalar as field 0 of a one-field message.
	public List<Msg> All(int field)
	{
		var list = new List<Msg>();
		foreach (var f in Fields)
		{
			if (f.Key == field)
			{
				list.Add(f.Value is byte[] bytes ? Parse(bytes) : new Msg { Fields = { new KeyValuePair<int, object>(0, f.Value) } });
			}
		}
		return list;
	}

	string Key(int[] keyFields)
	{
		return string.Join("|", keyFields.Select(k => Get(k) is byte[] b ? Convert.ToBase64String(b) : Convert.ToString(Get(k))));
	}

	/// saveType (field 1) 100, or 9999 where whole9999, saves everything; otherwise the listed repeated
	/// fields are updated element by element (3 deletes), keyed by the given element fields, and every
	/// other field takes the new value.
	public static Msg Merge(Msg old, Msg save, Dictionary<int, int[]> keys, bool whole9999)
	{
		long saveType = save.Get(1) is long t ? t : 0;
		if (old == null || keys == null || saveType == 100 || (saveType == 9999 && whole9999))
		{
			return save;
		}
		var merged = new Msg();
		var newFields = new HashSet<int>(save.Fields.Select(f => f.Key));
		foreach (var f in old.Fields)
		{
			if (keys.ContainsKey(f.Key))
			{
				string key = Parse((byte[])f.Value).Key(keys[f.Key]);
				if (save.Fields.Any(n => n.Key == f.Key && Parse((byte[])n.Value).Key(keys[f.Key]) == key) == false)
				{
					merged.Fields.Add(f);
				}
			}
			else if (newFields.Contains(f.Key) == false)
			{
				merged.Fields.Add(f);
			}
		}
		foreach (var f in save.Fields)
		{
			if (keys.ContainsKey(f.Key) == false || saveType != 3)
			{
				merged.Fields.Add(f);
			}
		}
		return merged;
	}
}
