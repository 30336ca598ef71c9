// Replacement for MiniJSON (outside code that can't be had): parsing handed on to System.Text.Json, writing done here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Parses JSON text into Dictionary&lt;string, object&gt;, List&lt;object&gt;, long (whole
		/// numbers), double (other numbers), bool, string or null. Invalid text or null gives null.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null) {
				return null;
			}
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) {
					return ToObject(doc.RootElement);
				}
			} catch (JsonException) {
				return null;
			} catch (ArgumentException) {
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject()) {
					dict[p.Name] = ToObject(p.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray()) {
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				string raw = e.GetRawText();
				long l;
				if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l)) {
					return l;
				}
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		/// <summary>
		/// Writes dictionaries as objects, lists and arrays as arrays, strings, bools, numbers and
		/// null as themselves; anything else as the string of its ToString.
		/// </summary>
		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			WriteValue(sb, obj);
			return sb.ToString();
		}

		static void WriteValue(StringBuilder sb, object value)
		{
			if (value == null) {
				sb.Append("null");
			} else if (value is string) {
				WriteString(sb, (string)value);
			} else if (value is bool) {
				sb.Append((bool)value ? "true" : "false");
			} else if (value is IDictionary) {
				WriteObject(sb, (IDictionary)value);
			} else if (value is IList) {
				WriteArray(sb, (IList)value);
			} else if (value is char) {
				WriteString(sb, value.ToString());
			} else if (value is float) {
				float f = (float)value;
				// NaN and infinities become null here; MiniJSON writes their ToString text, which
				// is not valid JSON.
				if (float.IsNaN(f) || float.IsInfinity(f)) {
					sb.Append("null");
				} else {
					sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
				}
			} else if (value is double) {
				double d = (double)value;
				if (double.IsNaN(d) || double.IsInfinity(d)) {
					sb.Append("null");
				} else {
					sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
				}
			} else if (value is int || value is long || value is short || value is sbyte || value is byte
				|| value is uint || value is ulong || value is ushort || value is decimal) {
				sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
			} else {
				WriteString(sb, value.ToString());
			}
		}

		static void WriteObject(StringBuilder sb, IDictionary dict)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in dict) {
				if (!first) {
					sb.Append(',');
				}
				first = false;
				WriteString(sb, entry.Key.ToString());
				sb.Append(':');
				WriteValue(sb, entry.Value);
			}
			sb.Append('}');
		}

		static void WriteArray(StringBuilder sb, IList list)
		{
			sb.Append('[');
			bool first = true;
			foreach (object item in list) {
				if (!first) {
					sb.Append(',');
				}
				first = false;
				WriteValue(sb, item);
			}
			sb.Append(']');
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s) {
				switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ') {
						sb.Append("\\u");
						sb.Append(((int)c).ToString("x4"));
					} else {
						sb.Append(c);
					}
					break;
				}
			}
			sb.Append('"');
		}
	}
}
