/*
 * Converts objects to and from JSON text by reflection and wraps that for packets. Writing runs
 * ToJson into WriteValue, which picks a form from the runtime type and emits tokens through
 * JsonWriter. Plain objects use the public members listed by GetMetadata, which caches one list
 * per type. Reading runs the nested Parser to build a JsonData tree, then ReadValue converts it to
 * the target type. The packet methods add compression and encryption around this, and ToObject can
 * pass the result's server_status to the static callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace LitJson
{
	public class JsonException : Exception
	{
		public JsonException(string message) : base(message) { }
		public JsonException(string message, Exception inner) : base(message, inner) { }
	}

	/// <summary>
	/// 객체 <-> JSON 변환. 공개 필드와 읽기/쓰기 공개 속성을 이름 그대로 쓴다.
	/// enum 은 정수, DateTime 은 ISO 8601 문자열("o"), byte[] 는 숫자 배열, Dictionary 는 키를 문자열로 한 객체.
	///
	/// 패킷 인코딩 (ToPacketJson / ToPacketObject, HTTP 와 PVP/채팅 소켓 공통):
	///   text = ToJson(packet)
	///   compress 이면 text = CompressData(text)            : Base64( zlib(RFC 1950)( UTF-8(text) ) )
	///   key 가 비어 있지 않으면 text = PacketEncrypt.AES_encrypt(text, key) : Base64( AES-256-CBC, IV 0, PKCS7 )
	/// 읽을 때는 반대 순서(복호화 -> 압축 해제 -> JSON).
	/// </summary>
	public class JsonMapper
	{
		/// <summary>
		/// Limits recursion in both directions: each container level adds one, so nesting deeper
		/// than 64 levels, or a reference cycle, ends in JsonException instead of a stack overflow.
		/// </summary>
		private const int MAX_DEPTH = 64;

		/// <summary>
		/// Single process-wide callback; each call replaces the previous one, and while it is null
		/// ToObject skips the server status check.
		/// </summary>
		private static Action<int> serverCheckCallback;
		/// <summary>
		/// Filled lazily by GetMetadata and shared by writing and reading, so a type is reflected
		/// only once; every access locks on this dictionary.
		/// </summary>
		private static readonly Dictionary<Type, List<PropertyMetadata>> metadataCache = new Dictionary<Type, List<PropertyMetadata>>();

		/// <summary>
		/// 응답 패킷의 server_status 를 받아 서버 점검 여부를 처리할 콜백 (SceneChanger 가 등록)
		/// </summary>
		public static void SetCallback_ServerCheck(Action<int> callback)
		{
			serverCheckCallback = callback;
		}

		#region 패킷
		/// <summary>
		/// 패킷 객체를 서버로 보낼 문자열로 만든다. logPacket 이면 평문 JSON 을 로그로 남긴다.
		/// </summary>
		public static string ToPacketJson<T>(T obj, string key = "", bool compress = false, bool logPacket = false)
		{
			// Serializing first lets the log show the plain JSON before compression and encryption
			// change it.
			string json = ToJson(obj);
			if (logPacket)
				UnityEngine.Debug.Log("[Packet] " + (obj == null ? "null" : obj.GetType().Name) + " " + json);

			// Compression runs before encryption, and DecodePacketJson undoes them in reverse, so
			// sender and reader must agree on both the compress flag and the key.
			if (compress)
				json = CompressData(json);
			if (!string.IsNullOrEmpty(key))
				json = PacketEncrypt.AES_encrypt(json, key);
			return json;
		}

		/// <summary>
		/// ToPacketJson 이 만든 문자열을 객체로 되돌린다. checkServerStatus 이면 server_status 를 콜백으로 알린다.
		/// 비어 있거나 읽을 수 없는 응답은 default(null) 를 돌려준다.
		/// </summary>
		public static T ToPacketObject<T>(string text, string key = "", bool compress = false, bool checkServerStatus = true)
		{
			// For a value-type T, default(T) is the zero value rather than null.
			if (string.IsNullOrEmpty(text))
				return default(T);
			// Any exception from decryption, Base64, zlib, parsing, conversion or the server
			// status callback is logged and turned into default(T).
			try
			{
				return ToObject<T>(DecodePacketJson(text, key, compress), checkServerStatus);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogWarning("[Packet] unreadable " + typeof(T).Name + ": " + e.Message);
				return default(T);
			}
		}

		/// <summary>
		/// 패킷 문자열을 평문 JSON 으로 되돌린다 (복호화 후 압축 해제).
		/// </summary>
		public static string DecodePacketJson(string text, string key, bool compress)
		{
			// Empty text passes through unchanged, including null.
			if (string.IsNullOrEmpty(text))
				return text;
			if (!string.IsNullOrEmpty(key))
			{
				text = PacketEncrypt.AES_decrypt(text, key);
				// An empty decryption result counts as failure, so a wrong key surfaces as
				// JsonException rather than as empty JSON.
				if (string.IsNullOrEmpty(text))
					throw new JsonException("packet decryption failed");
			}
			if (compress)
				text = DecompressData(text);
			return text;
		}

		public static string CompressData(string text)
		{
			byte[] data = Encoding.UTF8.GetBytes(text ?? string.Empty);
			using (MemoryStream ms = new MemoryStream())
			{
				// leaveOpen keeps ms usable after the zlib stream is disposed at the end of this
				// statement, and that disposal flushes the final block and checksum before
				// ms.ToArray reads the bytes.
				using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true))
					z.Write(data, 0, data.Length);
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		public static string DecompressData(string text)
		{
			// Text that is not Base64 throws FormatException here.
			byte[] data = Convert.FromBase64String(text);
			using (MemoryStream input = new MemoryStream(data))
			using (ZLibStream z = new ZLibStream(input, CompressionMode.Decompress))
			using (StreamReader reader = new StreamReader(z, Encoding.UTF8))
				return reader.ReadToEnd();
		}
		#endregion

		#region 쓰기
		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			StringBuilder sb = new StringBuilder();
			JsonWriter writer = new JsonWriter(sb);
			writer.PrettyPrint = prettyPrint;
			WriteValue(obj, writer, 0);
			return sb.ToString();
		}

		private static void WriteValue(object obj, JsonWriter writer, int depth)
		{
			// Depth is checked before anything is written, so a too-deep value fails without
			// emitting a partial level.
			if (depth > MAX_DEPTH)
				throw new JsonException("Max allowed object depth reached while trying to export from type " + obj.GetType());

			if (obj == null) { writer.Write(null); return; }

			if (obj is JsonData) { ((JsonData)obj).WriteTo(writer); return; }
			// A string is also IEnumerable, so it must be caught here; otherwise it would come out
			// as an array of one-character strings.
			if (obj is string) { writer.Write((string)obj); return; }
			if (obj is bool) { writer.Write((bool)obj); return; }
			if (obj is char) { writer.Write(obj.ToString()); return; }
			// An enum is written as its underlying integer, e.g. a member with value 3 becomes 3.
			// A ulong-based enum stays ulong through WriteInteger.
			if (obj is Enum) { WriteInteger(Convert.ChangeType(obj, Enum.GetUnderlyingType(obj.GetType())), writer); return; }
			if (obj is float) { writer.Write((float)obj); return; }
			if (obj is double) { writer.Write((double)obj); return; }
			if (obj is decimal) { writer.Write((decimal)obj); return; }
			// The "o" round-trip format keeps the DateTimeKind, and ReadString parses it back with
			// RoundtripKind.
			if (obj is DateTime) { writer.Write(((DateTime)obj).ToString("o", CultureInfo.InvariantCulture)); return; }
			// A TimeSpan is written as a tick count; ReadNumber rebuilds it with new
			// TimeSpan(ticks).
			if (obj is TimeSpan) { writer.Write(((TimeSpan)obj).Ticks); return; }
			// Every remaining primitive here is an integer type and goes out as a long, or as a
			// ulong.
			if (obj.GetType().IsPrimitive) { WriteInteger(obj, writer); return; }

			// Dictionaries are enumerable too, so this test must come before the IEnumerable
			// branch.
			if (obj is IDictionary)
			{
				writer.WriteObjectStart();
				foreach (DictionaryEntry entry in (IDictionary)obj)
				{
					object k = entry.Key;
					// Enum keys become their underlying number as text and other keys go through
					// Convert.ToString, e.g. int key 5 becomes "5". ReadObject turns both forms
					// back with ReadString.
					writer.WritePropertyName(k is Enum ? Convert.ChangeType(k, Enum.GetUnderlyingType(k.GetType())).ToString()
						: Convert.ToString(k, CultureInfo.InvariantCulture));
					WriteValue(entry.Value, writer, depth + 1);
				}
				writer.WriteObjectEnd();
				return;
			}

			// Arrays, lists and sets become JSON arrays; byte[] comes out as numbers because each
			// byte is a primitive.
			if (obj is IEnumerable)
			{
				writer.WriteArrayStart();
				foreach (object item in (IEnumerable)obj)
					WriteValue(item, writer, depth + 1);
				writer.WriteArrayEnd();
				return;
			}

			// Members are written in GetMetadata order: fields first, then properties.
			writer.WriteObjectStart();
			foreach (PropertyMetadata p in GetMetadata(obj.GetType()))
			{
				writer.WritePropertyName(p.Info.Name);
				object value = p.IsField ? ((FieldInfo)p.Info).GetValue(obj) : ((PropertyInfo)p.Info).GetValue(obj, null);
				WriteValue(value, writer, depth + 1);
			}
			writer.WriteObjectEnd();
		}

		private static void WriteInteger(object value, JsonWriter writer)
		{
			// ulong is kept apart because values above long.MaxValue would overflow
			// Convert.ToInt64.
			if (value is ulong)
				writer.Write((ulong)value);
			else
				writer.Write(Convert.ToInt64(value, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// 공개 인스턴스 필드와, get/set 이 모두 공개인 속성(인덱서 제외)
		/// </summary>
		private static List<PropertyMetadata> GetMetadata(Type type)
		{
			// The lock covers the whole build, so concurrent first calls for one type still store
			// a single list.
			lock (metadataCache)
			{
				List<PropertyMetadata> list;
				if (metadataCache.TryGetValue(type, out list))
					return list;

				list = new List<PropertyMetadata>();
				foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					PropertyMetadata p = new PropertyMetadata();
					p.Info = f;
					p.IsField = true;
					p.Type = f.FieldType;
					list.Add(p);
				}
				foreach (PropertyInfo pi in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					// GetGetMethod and GetSetMethod without arguments return only public
					// accessors, so get-only properties and those with a private setter are
					// neither written nor read.
					if (pi.GetIndexParameters().Length > 0 || pi.GetGetMethod() == null || pi.GetSetMethod() == null)
						continue;
					PropertyMetadata p = new PropertyMetadata();
					p.Info = pi;
					p.IsField = false;
					p.Type = pi.PropertyType;
					list.Add(p);
				}
				metadataCache[type] = list;
				return list;
			}
		}
		#endregion

		#region 읽기
		public static T ToObject<T>(string json)
		{
			return ToObject<T>(json, false);
		}

		/// <summary>
		/// checkServerStatus 이면 결과 객체의 server_status 를 서버 점검 콜백으로 알린다.
		/// </summary>
		public static T ToObject<T>(string json, bool checkServerStatus)
		{
			T result = (T)ToObject(json, typeof(T));
			if (checkServerStatus && result != null && serverCheckCallback != null)
			{
				// Uses the result's runtime type, so a server_status field declared on a derived
				// class is still found; results without the field skip the callback.
				FieldInfo f = result.GetType().GetField("server_status", BindingFlags.Public | BindingFlags.Instance);
				if (f != null)
					serverCheckCallback(Convert.ToInt32(f.GetValue(result)));
			}
			return result;
		}

		public static object ToObject(string json, Type type)
		{
			if (json == null)
				throw new JsonException("json text is null");
			// The text must hold exactly one JSON value, and trailing non-whitespace throws.
			JsonData data = new Parser(json).ParseDocument();
			return ReadValue(data, type, 0);
		}

		private static object ReadValue(JsonData data, Type type, int depth)
		{
			if (depth > MAX_DEPTH)
				throw new JsonException("Max allowed object depth reached while trying to import to type " + type);

			// Asking for JsonData returns the parsed subtree untouched.
			if (type == typeof(JsonData) || type == typeof(IJsonWrapper))
				return data;

			Type underlying = Nullable.GetUnderlyingType(type);
			// JSON null becomes the default instance for non-nullable value types (0, false) and
			// null otherwise. After this, Nullable<T> is unwrapped, so int? reads like int.
			if (data == null)
			{
				if (type.IsValueType && underlying == null)
					return Activator.CreateInstance(type);
				return null;
			}
			if (underlying != null)
				type = underlying;

			// An object target keeps scalars as plain CLR values and leaves arrays and objects as
			// JsonData.
			if (type == typeof(object))
				return ToPlain(data);

			switch (data.GetJsonType())
			{
				case JsonType.String:
					return ReadString((string)data, type);
				case JsonType.Boolean:
					if (type == typeof(bool)) return (bool)data;
					// A boolean going into a numeric type becomes 1 or 0, e.g. true into an int
					// field gives 1.
					return Convert.ChangeType((bool)data ? 1 : 0, type, CultureInfo.InvariantCulture);
				case JsonType.Int:
				case JsonType.Long:
				case JsonType.Double:
					return ReadNumber(data, type);
				case JsonType.Array:
					return ReadArray(data, type, depth);
				case JsonType.Object:
					return ReadObject(data, type, depth);
			}
			// Reached only when the node's JsonType is none of the cases above.
			throw new JsonException("Can't assign value to type " + type);
		}

		private static object ReadString(string s, Type type)
		{
			if (type == typeof(string)) return s;
			// An empty string gives '\0', and longer strings keep only their first character.
			if (type == typeof(char)) return s.Length > 0 ? s[0] : '\0';
			if (type == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			// Matching ignores case, and numeric text is accepted too, so enum dictionary keys
			// written as numbers read back.
			if (type.IsEnum) return Enum.Parse(type, s, true);
			if (type == typeof(bool)) return bool.Parse(s);
			// Other targets convert with invariant culture, e.g. "12" into int gives 12; a string
			// that does not fit throws FormatException.
			return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
		}

		private static object ReadNumber(JsonData data, Type type)
		{
			// Boxed as double or long to match how Parser stored the number.
			object number = data.IsDouble ? (double)data : (object)(long)data;
			if (type.IsEnum)
				return Enum.ToObject(type, Convert.ChangeType(number, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture));
			if (type == typeof(string))
				return data.ToString();
			if (type == typeof(TimeSpan))
				return new TimeSpan((long)data);
			if (type == typeof(bool))
				return (long)data != 0;
			// Parser stores a ulong above long.MaxValue as a long with the same bits, so the
			// unchecked cast restores it, e.g. -1 becomes 18446744073709551615.
			if (type == typeof(ulong) && !data.IsDouble)
				return unchecked((ulong)(long)data);
			// Out-of-range values throw OverflowException, e.g. 300 into byte. A double going into
			// an integer type is rounded half to even, so 2.5 gives 2.
			return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
		}

		private static object ReadArray(JsonData data, Type type, int depth)
		{
			Type elemType;
			if (type.IsArray)
			{
				elemType = type.GetElementType();
				// The array is sized exactly to the JSON element count.
				Array array = Array.CreateInstance(elemType, data.Count);
				for (int i = 0; i < data.Count; i++)
					array.SetValue(ReadValue(data[i], elemType, depth + 1), i);
				return array;
			}

			Type listType = type;
			elemType = typeof(object);
			// The element type is the first generic argument. IList<T> or IEnumerable<T> targets
			// are built as List<T>, and non-generic interfaces as List<object>.
			if (type.IsGenericType)
			{
				elemType = type.GetGenericArguments()[0];
				if (type.IsInterface)
					listType = typeof(List<>).MakeGenericType(elemType);
			}
			else if (type.IsInterface)
				listType = typeof(List<object>);

			IList list = CreateInstance(listType) as IList;
			// Any target that does not implement IList, such as HashSet<T>, ends here.
			if (list == null)
				throw new JsonException("Type " + type + " can't act as an array");
			for (int i = 0; i < data.Count; i++)
				list.Add(ReadValue(data[i], elemType, depth + 1));
			return list;
		}

		private static object ReadObject(JsonData data, Type type, int depth)
		{
			// Covers classes implementing IDictionary and the IDictionary<,> interface; a
			// non-generic dictionary gets string keys and object values.
			if (typeof(IDictionary).IsAssignableFrom(type) || (type.IsInterface && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)))
			{
				Type keyType = typeof(string), valueType = typeof(object);
				Type dictType = type;
				if (type.IsGenericType)
				{
					keyType = type.GetGenericArguments()[0];
					valueType = type.GetGenericArguments()[1];
					if (type.IsInterface)
						dictType = typeof(Dictionary<,>).MakeGenericType(keyType, valueType);
				}
				IDictionary dict = (IDictionary)CreateInstance(dictType);
				foreach (string k in data.Keys)
					dict[ReadString(k, keyType)] = ReadValue(data[k], valueType, depth + 1);
				return dict;
			}

			// Interfaces and abstract classes other than dictionaries cannot be built.
			if (type == typeof(object) || type.IsInterface || type.IsAbstract)
				throw new JsonException("Can't create an instance of type " + type);

			object obj = CreateInstance(type);
			foreach (PropertyMetadata p in GetMetadata(type))
			{
				// Only members present in the JSON are assigned; the rest keep whatever
				// CreateInstance left, and unknown JSON keys are ignored.
				if (!data.ContainsKey(p.Info.Name))
					continue;
				object value = ReadValue(data[p.Info.Name], p.Type, depth + 1);
				if (p.IsField)
					((FieldInfo)p.Info).SetValue(obj, value);
				else
					((PropertyInfo)p.Info).SetValue(obj, value, null);
			}
			return obj;
		}

		private static object CreateInstance(Type type)
		{
			// Uses the parameterless constructor even when it is not public. Without one, the
			// object is created with no constructor or field initializer run, so every field
			// starts as zero or null.
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		private static object ToPlain(JsonData data)
		{
			if (data == null) return null;
			switch (data.GetJsonType())
			{
				case JsonType.String: return (string)data;
				case JsonType.Boolean: return (bool)data;
				// Numbers keep the width they were parsed with, so a small integer comes back as
				// int and a large one as long.
				case JsonType.Int: return (int)data;
				case JsonType.Long: return (long)data;
				case JsonType.Double: return (double)data;
			}
			return data;
		}
		#endregion

		/// <summary>
		/// JSON 텍스트를 JsonData 트리로 읽는다. null 값은 C# null 이 된다.
		/// </summary>
		private class Parser
		{
			private readonly string s;
			/// <summary>
			/// Read cursor shared by all parse methods; each one leaves it just past the text it
			/// consumed.
			/// </summary>
			private int pos;

			public Parser(string text) { s = text; }

			public JsonData ParseDocument()
			{
				JsonData value = ParseValue();
				SkipWhite();
				if (pos < s.Length)
					throw Error("unexpected text after the value");
				return value;
			}

			private JsonException Error(string msg)
			{
				return new JsonException("Invalid JSON at " + pos + ": " + msg);
			}

			private void SkipWhite()
			{
				// char.IsWhiteSpace accepts more characters than JSON's four whitespace
				// characters.
				while (pos < s.Length && char.IsWhiteSpace(s[pos]))
					pos++;
			}

			/// <summary>
			/// Skips whitespace and peeks at the next character without consuming it.
			/// </summary>
			private char Next()
			{
				SkipWhite();
				if (pos >= s.Length)
					throw Error("unexpected end");
				return s[pos];
			}

			private void Expect(char c)
			{
				if (Next() != c)
					throw Error("'" + c + "' expected");
				pos++;
			}

			private JsonData ParseValue()
			{
				char c = Next();
				if (c == '{') return ParseObject();
				if (c == '[') return ParseArray();
				if (c == '"') return new JsonData(ParseString());
				if (c == '-' || char.IsDigit(c)) return ParseNumber();
				if (Word("true")) return new JsonData(true);
				if (Word("false")) return new JsonData(false);
				// JSON null yields C# null rather than a JsonData node, which ReadValue and
				// ToPlain both handle.
				if (Word("null")) return null;
				throw Error("value expected");
			}

			private bool Word(string w)
			{
				// Only the literal's own characters are matched, so "truex" consumes "true" and
				// the stray 'x' fails at the next separator check.
				if (string.CompareOrdinal(s, pos, w, 0, w.Length) != 0)
					return false;
				pos += w.Length;
				return true;
			}

			private JsonData ParseObject()
			{
				Expect('{');
				JsonData obj = new JsonData();
				obj.SetJsonType(JsonType.Object);
				// An empty object is handled here; a trailing comma such as {"a":1,} fails with
				// "property name expected".
				if (Next() == '}') { pos++; return obj; }
				while (true)
				{
					if (Next() != '"')
						throw Error("property name expected");
					string name = ParseString();
					Expect(':');
					obj[name] = ParseValue();
					char c = Next();
					// The separator is consumed before it is checked; anything other than ',' or
					// '}' throws.
					pos++;
					if (c == '}') return obj;
					if (c != ',') throw Error("',' or '}' expected");
				}
			}

			private JsonData ParseArray()
			{
				Expect('[');
				JsonData arr = new JsonData();
				arr.SetJsonType(JsonType.Array);
				if (Next() == ']') { pos++; return arr; }
				while (true)
				{
					arr.Add(ParseValue());
					char c = Next();
					pos++;
					if (c == ']') return arr;
					if (c != ',') throw Error("',' or ']' expected");
				}
			}

			private string ParseString()
			{
				// Callers call this only with the cursor on the opening quote.
				pos++;	// "
				StringBuilder sb = new StringBuilder();
				while (true)
				{
					if (pos >= s.Length)
						throw Error("unterminated string");
					char c = s[pos++];
					if (c == '"')
						return sb.ToString();
					if (c != '\\')
					{
						sb.Append(c);
						continue;
					}
					if (pos >= s.Length)
						throw Error("unterminated string");
					char e = s[pos++];
					switch (e)
					{
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case 't': sb.Append('\t'); break;
						case 'b': sb.Append('\b'); break;
						case 'f': sb.Append('\f'); break;
						case 'u':
							if (pos + 4 > s.Length)
								throw Error("bad \\u escape");
							// Takes exactly four hex digits; non-hex text throws FormatException
							// from int.Parse. A surrogate pair arrives as two escapes and is
							// appended unit by unit.
							sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber));
							pos += 4;
							break;
						// Any other escaped character stands for itself, which covers \", \\ and
						// \/.
						default: sb.Append(e); break;
					}
				}
			}

			private JsonData ParseNumber()
			{
				int start = pos;
				bool real = false;
				// Digits, signs, '.', 'e' and 'E' are taken in any order and validity is left to
				// TryParse, e.g. "1-2" ends in "bad number".
				while (pos < s.Length)
				{
					char c = s[pos];
					if (c == '.' || c == 'e' || c == 'E')
						real = true;
					else if (!(char.IsDigit(c) || c == '-' || c == '+'))
						break;
					pos++;
				}
				string numberText = s.Substring(start, pos - start);
				if (!real)
				{
					long l;
					if (long.TryParse(numberText, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
						return (l >= int.MinValue && l <= int.MaxValue) ? new JsonData((int)l) : new JsonData(l);
					ulong u;	// long 을 넘는 ulong 은 같은 비트의 long 으로 담는다
					if (ulong.TryParse(numberText, NumberStyles.Integer, CultureInfo.InvariantCulture, out u))
						return new JsonData(unchecked((long)u));
				}
				double d;
				// Reached for reals and for integers beyond ulong, e.g. 1e3 gives 1000.0.
				if (!double.TryParse(numberText, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					throw Error("bad number " + numberText);
				return new JsonData(d);
			}
		}
	}
}
