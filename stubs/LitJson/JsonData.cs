// Replacement for LitJson's JsonData (not LitJson's code): a JSON value held as a Newtonsoft.Json JToken, with what
// the game uses: implicit conversion from string, [int] on arrays and on objects (the i-th field), Count,
// explicit (int) and (bool), and ToString (a scalar's value, or the JSON text of an array/object).
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
	public class JsonData
	{
		internal readonly JToken Token;

		internal JsonData(JToken token)
		{
			Token = token;
		}

		public int Count
		{
			get
			{
				if (Token is JContainer container)
				{
					return container.Count;
				}
				throw new InvalidOperationException("JsonData is not an array or an object");
			}
		}

		public JsonData this[int index]
		{
			get
			{
				switch (Token)
				{
					case JObject obj:
						return new JsonData(obj.Properties().ElementAt(index).Value);
					case JArray array:
						return new JsonData(array[index]);
				}
				throw new InvalidOperationException("JsonData is not an array or an object");
			}
		}

		public static implicit operator JsonData(string value)
		{
			return new JsonData(new JValue(value));
		}

		public static explicit operator int(JsonData data)
		{
			return (int)data.Token;
		}

		public static explicit operator bool(JsonData data)
		{
			return (bool)data.Token;
		}

		public override string ToString()
		{
			if (Token is JValue value)
			{
				return Convert.ToString(value.Value, CultureInfo.InvariantCulture) ?? "";
			}
			return Token.ToString(Formatting.None);
		}
	}
}
