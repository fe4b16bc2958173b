/*
 * Stands in for the Scut client's ProtoBufUtils: turns a packet into protobuf bytes with protobuf-net.
 */
using System.IO;
using ProtoBuf;

namespace ZyGames.Framework.Common.Serialization
{
	public static class ProtoBufUtils
	{
		public static byte[] serializerProtoObject<T>(T obj)
		{
			using (var stream = new MemoryStream())
			{
				Serializer.Serialize(stream, obj);
				return stream.ToArray();
			}
		}
	}
}
