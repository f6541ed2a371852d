/*
 * Converts values to and from the JSON text exchanged with native code. _Serialize walks a value
 * into tokens and sends wrappers as class and uuid pairs. _FromToken maps tokens back to plain
 * values, object arrays, dictionaries or cached wrappers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TELREVIK.iOS.Native.Foundation;

namespace TELREVIK.iOS.Native.Internals
{

/// <summary>
/// Writes and reads the JSON that crosses the native boundary; a wrapper goes as
/// {"class":"&lt;native class&gt;","uuid":"&lt;uuid&gt;"}.
/// </summary>
public static class _Serializer
{
	#region Internal
	public static string _Serialize(object value)
	{
		return _ToToken(value).ToString(Formatting.None);
	}

	/// <summary>
	/// Parses a string; any other value is handed back as it is.
	/// </summary>
	public static object _Deserialize(object value)
	{
		string json = value as string;
		if (json == null) return value;
		// For example, "[1,2.5]" comes back as an object array holding a long 1 and a double 2.5.
		return _FromToken(JToken.Parse(json));
	}

	static JToken _ToToken(object value)
	{
		if (value == null) return JValue.CreateNull();
		_IosBaseClass obj = value as _IosBaseClass;
		if (obj != null) return new JObject(new JProperty("class", obj._className), new JProperty("uuid", obj.Uuid));
		// Strings are caught before the IEnumerable test because a string enumerates its chars and
		// would otherwise become an array of one-letter values.
		if (value is string) return new JValue(value);
		IEnumerable list = value as IEnumerable;
		if (list != null)
		{
			JArray array = new JArray();
			foreach (object item in list) array.Add(_ToToken(item));
			return array;
		}
		return new JValue(value);
	}

	internal static object _FromToken(JToken token)
	{
		switch (token.Type)
		{
		case JTokenType.Null: return null;
		case JTokenType.Integer: return token.Value<long>();
		case JTokenType.Float: return token.Value<double>();
		case JTokenType.Boolean: return token.Value<bool>();
		case JTokenType.String: return token.Value<string>();
		case JTokenType.Array:
			List<object> items = new List<object>();
			foreach (JToken item in token) items.Add(_FromToken(item));
			return items.ToArray();
		}
		JObject jobj = (JObject)token;
		if (jobj["class"] != null && jobj["uuid"] != null)
		{
			Type type;
			// A class name that was never registered falls back to NSObject, so the value still
			// arrives as a cached wrapper, just of the base type.
			if (!_ObjectCache._types.TryGetValue((string)jobj["class"], out type)) type = typeof(NSObject);
			return _ObjectCache._Create(type, (string)jobj["uuid"]);
		}
		Dictionary<string, object> dict = new Dictionary<string, object>();
		foreach (JProperty property in jobj.Properties()) dict[property.Name] = _FromToken(property.Value);
		return dict;
	}
	#endregion
}

}
