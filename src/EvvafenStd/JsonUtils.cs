using Newtonsoft.Json;

namespace EvvafenStd
{
	public static class JsonUtils
	{
		public static T Deserialize<T>(string _json)
		{
			return JsonConvert.DeserializeObject<T>(_json);
		}
	}
}
