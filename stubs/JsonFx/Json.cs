// Stand-in for JsonFx.Json, handing on to System.Text.Json. As object, JSON gives object[] for
// arrays, Dictionary<string, object> for objects and int for whole numbers that fit.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace JsonFx.Json
{
	public static class JsonWriter
	{
		static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value.GetType(), _options);
		}
	}

	public static class JsonReader
	{
		public static T Deserialize<T>(string json)
		{
			// Only casts the untyped value, while JsonFx itself builds a T from the JSON.
			return (T)ToObject(JsonDocument.Parse(json).RootElement);
		}

		static object ToObject(JsonElement e)
		{
			int i;
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					return e.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
				case JsonValueKind.Array:
					return e.EnumerateArray().Select(ToObject).ToArray();
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					return e.TryGetInt32(out i) ? (object)i : e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
