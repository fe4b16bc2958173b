using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

// A second player on another device, speaking the server's wire format as the client does.
public class OtherPlayer
{
	static readonly HttpClient http = new HttpClient();
	public int Id;
	public string Sid = "", Nick, AccountId;

	public OtherPlayer(string device, string nick = null)
	{
		var auth = JsonDocument.Parse(Encoding.UTF8.GetString(Post("ActionId=1101&handler=1&LoginType=0&DeviceID=" + device))).RootElement.GetProperty("Data");
		Id = auth.GetProperty("EvvafenId").GetInt32();
		AccountId = auth.GetProperty("AccountId").GetString();
		var login = new BinaryReader(new MemoryStream(Post("ActionId=1151&EvvafenId=" + Id + "&GameToken=" + auth.GetProperty("GameToken").GetString())));
		Skip(login);
		login.ReadInt32();
		login.ReadInt32();
		Str(login);
		login.ReadInt32();
		Sid = Str(login);
		Nick = nick ?? auth.GetProperty("NickName").GetString();
		if (nick != null)
			Post("ActionId=2000&NickName=" + nick);
	}

	static string Str(BinaryReader r)
	{
		return Encoding.UTF8.GetString(r.ReadBytes(r.ReadInt32()));
	}

	// Leaves the reader at the body of the reply's first packet.
	static void Skip(BinaryReader r)
	{
		r.ReadInt32();
		r.ReadInt32();
		r.ReadInt32();
		Str(r);
		r.ReadInt32();
		Str(r);
	}

	// A packet as the client sends it in a save's Data field.
	public static string Data<T>(T packet)
	{
		return System.Uri.EscapeDataString(System.Convert.ToBase64String(ZyGames.Framework.Common.Serialization.ProtoBufUtils.serializerProtoObject(packet)));
	}

	public byte[] Post(string fields)
	{
		var content = new StringContent("MsgId=1&Sid=" + Sid + "&Uid=" + Id + "&" + fields);
		return http.PostAsync(Net.ServerUrl, content).Result.Content.ReadAsByteArrayAsync().Result;
	}
}
