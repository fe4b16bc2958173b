/*
 * Declares the option enums, small interfaces and delegate types that Json.NET serializer,
 * converter, LINQ, schema and utility code refer to. Nothing here holds state or logic. The enums
 * are settings a caller passes in, the interfaces describe line info, contract resolution, value
 * access and wrapped collections, and the delegates fix the shapes of constructors, creators and
 * event handlers. Three enums are [Flags], so their combined members are bitwise unions of the
 * single ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Newtonsoft.Json
{
	public enum ConstructorHandling
	{
		Default = 0,
		AllowNonPublicDefaultConstructor = 1,
	}

	[Flags]
	public enum DefaultValueHandling
	{
		/// <summary>
		/// IgnoreAndPopulate is Ignore | Populate, 1 | 2 = 3, so a flag test for either bit
		/// succeeds on it.
		/// </summary>
		Include = 0,
		Ignore = 1,
		Populate = 2,
		IgnoreAndPopulate = 3,
	}

	public enum Formatting
	{
		None = 0,
		Indented = 1,
	}

	public interface IJsonLineInfo
	{
		bool HasLineInfo();

		int LineNumber { get; }

		int LinePosition { get; }
	}

	public enum MemberSerialization
	{
		OptOut = 0,
		OptIn = 1,
	}

	public enum MissingMemberHandling
	{
		Ignore = 0,
		Error = 1,
	}

	public enum NullValueHandling
	{
		Include = 0,
		Ignore = 1,
	}

	public enum ObjectCreationHandling
	{
		Auto = 0,
		Reuse = 1,
		Replace = 2,
	}

	[Flags]
	public enum PreserveReferencesHandling
	{
		/// <summary>
		/// All is Objects | Arrays = 3.
		/// </summary>
		None = 0,
		Objects = 1,
		Arrays = 2,
		All = 3,
	}

	public enum ReferenceLoopHandling
	{
		Error = 0,
		Ignore = 1,
		Serialize = 2,
	}

	public enum Required
	{
		Default = 0,
		AllowNull = 1,
		Always = 2,
	}

	[Flags]
	public enum TypeNameHandling
	{
		/// <summary>
		/// All is 3, the union of Objects and Arrays only. Auto is the separate bit 4, so
		/// TypeNameHandling.All &amp; TypeNameHandling.Auto is 0 and All does not include Auto.
		/// </summary>
		None = 0,
		Objects = 1,
		Arrays = 2,
		Auto = 4,
		All = 3,
	}
}

namespace Newtonsoft.Json.Converters
{
	internal interface IXmlDeclaration : IXmlNode
	{
		string Version { get; }

		string Encoding { get; set; }

		string Standalone { get; set; }
	}

	internal interface IXmlElement : IXmlNode
	{
		void SetAttributeNode(IXmlNode attribute);

		string GetPrefixOfNamespace(string namespaceURI);
	}

	public enum JsonDateTimeSerializationMode
	{
		Local = 0,
		Utc = 1,
		Unspecified = 2,
		RoundtripKind = 3,
	}
}

namespace Newtonsoft.Json.Linq
{
	public interface IJEnumerable<T> : IEnumerable<T> where T : JToken
	{
		IJEnumerable<JToken> this[object key] { get; }
	}
}

namespace Newtonsoft.Json.ObservableSupport
{
	public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);

	public interface INotifyCollectionChanged
	{
		event NotifyCollectionChangedEventHandler CollectionChanged;
	}

	public interface INotifyPropertyChanging
	{
		event PropertyChangingEventHandler PropertyChanging;
	}

	public enum NotifyCollectionChangedAction
	{
		Add = 0,
		Remove = 1,
		Replace = 2,
		Move = 3,
		Reset = 4,
	}

	public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}

namespace Newtonsoft.Json.Schema
{
	public enum UndefinedSchemaIdHandling
	{
		None = 0,
		UseTypeName = 1,
		UseAssemblyQualifiedName = 2,
	}

	public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}

namespace Newtonsoft.Json.Serialization
{
	public interface IContractResolver
	{
		JsonContract ResolveContract(Type type);
	}

	internal interface IMetadataTypeAttribute
	{
		Type MetadataClassType { get; }
	}

	public interface IValueProvider
	{
		void SetValue(object target, object value);

		object GetValue(object target);
	}

	/// <summary>
	/// Takes constructor arguments as a params array, so one delegate type serves constructors of
	/// any arity.
	/// </summary>
	public delegate object ObjectConstructor<T>(params object[] args);
}

namespace Newtonsoft.Json.Utilities
{
	internal delegate T Creator<T>();

	public delegate object D1();

	internal interface IWrappedCollection : IList
	{
		object UnderlyingCollection { get; }
	}

	internal interface IWrappedDictionary : IDictionary
	{
		object UnderlyingDictionary { get; }
	}

	internal interface IWrappedList : IList
	{
		object UnderlyingList { get; }
	}

	/// <summary>
	/// Takes the target first and the call arguments as a params array.
	/// </summary>
	internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
