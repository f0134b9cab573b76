/*
 * Holds one JSON value of any kind in a single class and writes it back out as JSON text. The type
 * field decides which inst_ field is live, and both Int and Long are kept in inst_long.
 * SetJsonType switches the kind and resets the array and object storage; the indexers and Add call
 * it on demand, so a fresh JsonData becomes an object or an array the first time it is used as
 * one. Object keys are kept in insertion order in object_keys beside the dictionary, and ToJson
 * walks that order through WriteTo and a JsonWriter.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LitJson
{
	/// <summary>
	/// JSON 값 하나(객체, 배열, 문자열, 숫자, bool)를 담는 컨테이너.
	/// </summary>
	public interface IJsonWrapper
	{
		JsonType GetJsonType();
		void SetJsonType(JsonType type);
		string ToJson();
	}

	public class JsonData : IJsonWrapper
	{
		private JsonType					type;
		private string						inst_string;
		private long						inst_long;
		private double						inst_double;
		private bool						inst_boolean;
		private List<JsonData>				inst_array;
		private Dictionary<string, JsonData> inst_object;
		/// <summary>
		/// object_keys and inst_object must hold the same keys; the string setter adds to both, so
		/// every key in the list has a dictionary entry.
		/// </summary>
		private List<string>				object_keys;	// 객체 속성의 순서

		public JsonData() { }
		public JsonData(bool boolean) { type = JsonType.Boolean; inst_boolean = boolean; }
		/// <summary>
		/// Tags the node Int but stores the number in inst_long, the same field the Long
		/// constructor uses.
		/// </summary>
		public JsonData(int number) { type = JsonType.Int; inst_long = number; }
		public JsonData(long number) { type = JsonType.Long; inst_long = number; }
		public JsonData(double number) { type = JsonType.Double; inst_double = number; }
		public JsonData(string str) { type = JsonType.String; inst_string = str; }

		public static implicit operator JsonData(bool data) { return new JsonData(data); }
		public static implicit operator JsonData(int data) { return new JsonData(data); }
		public static implicit operator JsonData(long data) { return new JsonData(data); }
		public static implicit operator JsonData(double data) { return new JsonData(data); }
		public static implicit operator JsonData(string data) { return new JsonData(data); }

		public static explicit operator bool(JsonData data) { return data.inst_boolean; }
		/// <summary>
		/// Double nodes are truncated toward zero, so 2.9 becomes 2 and -2.9 becomes -2; Int and
		/// Long nodes are narrowed from inst_long.
		/// </summary>
		public static explicit operator int(JsonData data) { return data.type == JsonType.Double ? (int)data.inst_double : (int)data.inst_long; }
		public static explicit operator long(JsonData data) { return data.type == JsonType.Double ? (long)data.inst_double : data.inst_long; }
		/// <summary>
		/// Int and Long nodes widen from inst_long, so a node built from 7 reads back as 7.0.
		/// </summary>
		public static explicit operator double(JsonData data) { return data.type == JsonType.Double ? data.inst_double : data.inst_long; }
		public static explicit operator string(JsonData data) { return data.inst_string; }

		public bool IsObject	{ get { return type == JsonType.Object; } }
		public bool IsArray		{ get { return type == JsonType.Array; } }
		public bool IsString	{ get { return type == JsonType.String; } }
		public bool IsInt		{ get { return type == JsonType.Int; } }
		public bool IsLong		{ get { return type == JsonType.Long; } }
		public bool IsDouble	{ get { return type == JsonType.Double; } }
		public bool IsBoolean	{ get { return type == JsonType.Boolean; } }

		public int Count
		{
			get
			{
				// Scalars and uninitialised nodes report 0.
				if (type == JsonType.Array) return inst_array.Count;
				if (type == JsonType.Object) return object_keys.Count;
				return 0;
			}
		}

		public ICollection<string> Keys
		{
			// Reading Keys turns a non-object node into an empty object. The list returned is
			// object_keys itself, so it also shows keys added later.
			get { EnsureObject(); return object_keys; }
		}

		public JsonData this[string prop_name]
		{
			get
			{
				// Even a read turns a non-object node into an empty object, and a missing key then
				// returns null instead of throwing.
				EnsureObject();
				JsonData value;
				inst_object.TryGetValue(prop_name, out value);
				return value;
			}
			set
			{
				EnsureObject();
				// A new key is appended to object_keys once; assigning to an existing key replaces
				// its value and keeps its place.
				if (!inst_object.ContainsKey(prop_name))
					object_keys.Add(prop_name);
				inst_object[prop_name] = value;
			}
		}

		public JsonData this[int index]
		{
			get
			{
				// On an object the index counts in insertion order: after setting "a" and then
				// "b", this[1] returns the value of "b".
				if (type == JsonType.Object)
					return inst_object[object_keys[index]];
				EnsureArray();
				// Any node that is neither an object nor an array is turned into an empty array
				// before indexing.
				return inst_array[index];
			}
			set
			{
				if (type == JsonType.Object)
				{
					inst_object[object_keys[index]] = value;
					return;
				}
				EnsureArray();
				inst_array[index] = value;
			}
		}

		public bool ContainsKey(string key)
		{
			// Unlike the string indexer, this never changes the node's type; a non-object simply
			// answers false.
			return type == JsonType.Object && inst_object.ContainsKey(key);
		}

		public int Add(JsonData value)
		{
			// Returns the new element's position, so the first Add on a fresh node returns 0 and
			// the next returns 1.
			EnsureArray();
			inst_array.Add(value);
			return inst_array.Count - 1;
		}

		public JsonType GetJsonType()
		{
			return type;
		}

		public void SetJsonType(JsonType type)
		{
			// Returning early when the type is unchanged keeps an existing array's or object's
			// contents; any real change drops them.
			if (this.type == type)
				return;
			this.type = type;
			inst_array = null;
			inst_object = null;
			object_keys = null;
			// Only the Array and Object kinds get new, empty storage here.
			if (type == JsonType.Array)
				inst_array = new List<JsonData>();
			else if (type == JsonType.Object)
			{
				inst_object = new Dictionary<string, JsonData>();
				object_keys = new List<string>();
			}
		}

		private void EnsureObject()
		{
			if (type != JsonType.Object)
				SetJsonType(JsonType.Object);
		}

		private void EnsureArray()
		{
			if (type != JsonType.Array)
				SetJsonType(JsonType.Array);
		}

		public string ToJson()
		{
			StringBuilder sb = new StringBuilder();
			WriteTo(new JsonWriter(sb));
			return sb.ToString();
		}

		public override string ToString()
		{
			switch (type)
			{
				case JsonType.String: return inst_string;
				case JsonType.Int:
				case JsonType.Long: return inst_long.ToString();
				// The round-trip "R" format with the invariant culture always uses a dot, so 0.1
				// prints as 0.1 whatever the machine's locale.
				case JsonType.Double: return inst_double.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
				// Booleans print as True or False, the same capitalised text that bool.ToString
				// gives.
				case JsonType.Boolean: return inst_boolean ? "True" : "False";
				case JsonType.Array: return "JsonData array";
				case JsonType.Object: return "JsonData object";
			}
			return "Uninitialized JsonData";
		}

		internal void WriteTo(JsonWriter writer)
		{
			switch (type)
			{
				// An uninitialised node is written through writer.Write(null), the same call
				// WriteItem makes for a null child.
				case JsonType.None: writer.Write(null); break;
				case JsonType.String: writer.Write(inst_string); break;
				case JsonType.Int:
				case JsonType.Long: writer.Write(inst_long); break;
				case JsonType.Double: writer.Write(inst_double); break;
				case JsonType.Boolean: writer.Write(inst_boolean); break;
				case JsonType.Array:
					writer.WriteArrayStart();
					foreach (JsonData item in inst_array)
						WriteItem(writer, item);
					writer.WriteArrayEnd();
					break;
				case JsonType.Object:
					writer.WriteObjectStart();
					// Properties are written in object_keys order, which is the order they were
					// first set, not the dictionary's enumeration order.
					foreach (string key in object_keys)
					{
						writer.WritePropertyName(key);
						WriteItem(writer, inst_object[key]);
					}
					writer.WriteObjectEnd();
					break;
			}
		}

		/// <summary>
		/// Handles null entries in arrays and objects, which the indexers and Add allow, without
		/// calling a method on them.
		/// </summary>
		private static void WriteItem(JsonWriter writer, JsonData item)
		{
			if (item == null)
				writer.Write(null);
			else
				item.WriteTo(writer);
		}
	}
}
