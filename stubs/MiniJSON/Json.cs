// Stand-in for MiniJSON as shipped with the Facebook SDK (Facebook.MiniJSON.Json). Parsing and writing are
// handed to System.Text.Json; values come back as MiniJSON gives them: Dictionary<string, object>,
// List<object>, long, double, string, bool or null (null also for text that is not JSON).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					// An integer too large for a long comes back here as a double, where MiniJSON
					// gives 0 for it.
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
					Write(w, obj);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object v)
		{
			if (v == null) w.WriteNullValue();
			else if (v is string s) w.WriteStringValue(s);
			else if (v is bool b) w.WriteBooleanValue(b);
			else if (v is IDictionary d)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry de in d)
				{
					w.WritePropertyName(de.Key.ToString());
					Write(w, de.Value);
				}
				w.WriteEndObject();
			}
			else if (v is IEnumerable list)
			{
				w.WriteStartArray();
				foreach (object item in list) Write(w, item);
				w.WriteEndArray();
			}
			else if (v is char c) w.WriteStringValue(c.ToString());
			else if (v is float || v is double || v is decimal) w.WriteNumberValue(System.Convert.ToDouble(v));
			else if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long) w.WriteNumberValue(System.Convert.ToInt64(v));
			else if (v is ulong ul) w.WriteNumberValue(ul);
			else w.WriteStringValue(v.ToString());
		}
	}
}
