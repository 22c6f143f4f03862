// Replacement for LitJson's JsonMapper (not LitJson's code): ToJson writes an object's public fields in declaration
// order (arrays, lists, dictionaries and nested objects too; enums as numbers); ToObject reads JSON text into JsonData.
// The JSON work is done by Newtonsoft.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
	public static class JsonMapper
	{
		public static string ToJson(object obj)
		{
			return ToToken(obj).ToString(Formatting.None);
		}

		public static JsonData ToObject(string json)
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
			{
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				return new JsonData(JToken.ReadFrom(reader));
			}
		}

		static JToken ToToken(object value)
		{
			switch (value)
			{
				case null:
					return JValue.CreateNull();
				case JsonData data:
					return data.Token.DeepClone();
				case Enum _:
					return new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
				case string _:
				case char _:
				case decimal _:
				case DateTime _:
					return new JValue(value);
				case IDictionary dictionary:
					JObject map = new JObject();
					foreach (DictionaryEntry entry in dictionary)
					{
						map[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = ToToken(entry.Value);
					}
					return map;
				case IEnumerable list:
					return new JArray(list.Cast<object>().Select(ToToken));
			}
			if (value.GetType().IsPrimitive)
			{
				return new JValue(value);
			}
			JObject result = new JObject();
			foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken))
			{
				result[field.Name] = ToToken(field.GetValue(value));
			}
			return result;
		}
	}
}
