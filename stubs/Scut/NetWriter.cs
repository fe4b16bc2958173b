/*
 * Stands in for the Scut client's NetWriter: collects a request as URL-encoded name=value pairs
 * after MsgId, Sid and Uid; a protobuf body goes as base64 in Data, and sign is the MD5 of the
 * text plus the key. The URL and the reply's content type are kept for the next sends.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class NetWriter
{
	static NetWriter _instance;
	static int _userId;
	static string _sessionId = string.Empty;
	static string _md5Key = string.Empty;
	static int _msgId;

	StringBuilder _params = new StringBuilder();
	byte[] _bodyData;

	public static NetWriter Instance
	{
		get { return _instance ?? (_instance = new NetWriter()); }
	}

	public static int UserID
	{
		get { return _userId; }
	}

	public static string Url { get; private set; }
	public static ResponseContentType ContentType { get; private set; }

	public static void setUserID(int userId)
	{
		_userId = userId;
	}

	public static void setSessionID(string sessionId)
	{
		_sessionId = sessionId ?? string.Empty;
	}

	public static void SetMd5Key(string key)
	{
		_md5Key = key ?? string.Empty;
	}

	public static void SetUrl(string url, ResponseContentType contentType = ResponseContentType.Stream, bool isHttp = false)
	{
		Url = url;
		ContentType = contentType;
	}

	public static void resetData()
	{
		Instance._params.Clear();
		Instance._bodyData = null;
	}

	void Write(string name, string value)
	{
		_params.Append('&').Append(name).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
	}

	public void writeInt32(string name, int value)
	{
		Write(name, value.ToString());
	}

	public void writeInt64(string name, long value)
	{
		Write(name, value.ToString());
	}

	public void writeString(string name, string value)
	{
		Write(name, value);
	}

	public void writeByte(string name, bool value)
	{
		Write(name, value ? "1" : "0");
	}

	public void SetBodyData(byte[] data)
	{
		_bodyData = data;
	}

	public byte[] PostData()
	{
		var text = new StringBuilder();
		text.Append("MsgId=").Append(++_msgId).Append("&Sid=").Append(Uri.EscapeDataString(_sessionId)).Append("&Uid=").Append(_userId);
		text.Append(_params);
		if (_bodyData != null)
		{
			text.Append("&Data=").Append(Uri.EscapeDataString(Convert.ToBase64String(_bodyData)));
		}
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text.ToString() + _md5Key));
		text.Append("&sign=").Append(Convert.ToHexString(hash).ToLowerInvariant());
		return Encoding.UTF8.GetBytes(text.ToString());
	}
}
