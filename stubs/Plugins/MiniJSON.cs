// Stand-in for the MiniJSON plugin: Json.Serialize/Deserialize handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Objects give Dictionary<string,object>, arrays List<object>, whole numbers long, other numbers double.
		// Invalid JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Read(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement v in e.EnumerateArray()) list.Add(Read(v));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			MemoryStream ms = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Write(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		static void Write(Utf8JsonWriter w, object v)
		{
			if (v == null) w.WriteNullValue();
			else if (v is string) w.WriteStringValue((string)v);
			else if (v is bool) w.WriteBooleanValue((bool)v);
			else if (v is char) w.WriteStringValue(v.ToString());
			else if (v is float) w.WriteNumberValue((float)v);
			else if (v is double) w.WriteNumberValue((double)v);
			else if (v is decimal) w.WriteNumberValue((decimal)v);
			else if (v is ulong) w.WriteNumberValue((ulong)v);
			else if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long)
				w.WriteNumberValue(Convert.ToInt64(v));
			else if (v is IDictionary)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry de in (IDictionary)v)
				{
					w.WritePropertyName(de.Key.ToString());
					Write(w, de.Value);
				}
				w.WriteEndObject();
			}
			else if (v is IEnumerable)
			{
				w.WriteStartArray();
				foreach (object o in (IEnumerable)v) Write(w, o);
				w.WriteEndArray();
			}
			else w.WriteStringValue(v.ToString());
		}
	}
}
