// Declares what the game's Json.NET declarations (src/Newtonsoft/Json/JsonDeclarations.cs) name
// and the Newtonsoft.Json package keeps internal (IXmlNode) or lacks (the ObservableSupport
// event arguments of the engine's Json.NET port).
namespace Newtonsoft.Json.Converters
{
	internal interface IXmlNode
	{
	}
}

namespace Newtonsoft.Json.ObservableSupport
{
	public class AddingNewEventArgs : System.EventArgs
	{
		public object NewObject { get; set; }
	}

	public class NotifyCollectionChangedEventArgs : System.EventArgs
	{
		public NotifyCollectionChangedAction Action { get; private set; }

		public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
		{
			Action = action;
		}
	}

	public class PropertyChangingEventArgs : System.EventArgs
	{
		public string PropertyName { get; private set; }

		public PropertyChangingEventArgs(string propertyName)
		{
			PropertyName = propertyName;
		}
	}
}

namespace LitJson
{
	// The engine's LitJson port asks an object for a key by IsExistKey; the package names it ContainsKey.
	public static class JsonDataSupport
	{
		public static bool IsExistKey(this JsonData data, string key)
		{
			return data.IsObject && data.ContainsKey(key);
		}
	}
}
