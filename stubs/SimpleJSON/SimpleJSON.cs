// Replacement for SimpleJSON (outside code that can't be had): a node tree read through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		/// <summary>
		/// Parses JSON text into a node tree; invalid text or null gives null.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			if (aJSON == null) {
				return null;
			}
			try {
				JsonDocumentOptions options = new JsonDocumentOptions();
				options.AllowTrailingCommas = true;
				options.CommentHandling = JsonCommentHandling.Skip;
				using (JsonDocument doc = JsonDocument.Parse(aJSON, options)) {
					return FromElement(doc.RootElement);
				}
			} catch (JsonException) {
				return null;
			} catch (ArgumentException) {
				return null;
			}
		}

		static JSONNode FromElement(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				JSONClass obj = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject()) {
					obj.Set(p.Name, FromElement(p.Value));
				}
				return obj;
			case JsonValueKind.Array:
				JSONArray arr = new JSONArray();
				foreach (JsonElement item in e.EnumerateArray()) {
					arr.Add(FromElement(item));
				}
				return arr;
			case JsonValueKind.String:
				return new JSONData(e.GetString(), true);
			case JsonValueKind.Number:
				// Numbers keep their text.
				return new JSONData(e.GetRawText(), false);
			case JsonValueKind.True:
				return new JSONData("true", false);
			case JsonValueKind.False:
				return new JSONData("false", false);
			default:
				return new JSONNull();
			}
		}
	}

	/// <summary>
	/// Any JSON value. Reading a key or index that is not there gives a missing node, which
	/// compares equal to null and reads as empty, 0 or false.
	/// </summary>
	public abstract class JSONNode
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSON.Parse(aJSON);
		}

		public virtual JSONNode this[string aKey] {
			get { return new JSONMissing(); }
		}

		public virtual JSONNode this[int aIndex] {
			get { return new JSONMissing(); }
		}

		public virtual int Count {
			get { return 0; }
		}

		public virtual string Value {
			get { return ""; }
		}

		public virtual JSONArray AsArray {
			get { return this as JSONArray; }
		}

		public virtual JSONClass AsObject {
			get { return this as JSONClass; }
		}

		public int AsInt {
			get {
				int i;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) {
					return i;
				}
				double d;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
					return (int)d;
				}
				return 0;
			}
		}

		public float AsFloat {
			get {
				float f;
				if (float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) {
					return f;
				}
				return 0f;
			}
		}

		public bool AsBool {
			get {
				bool b;
				if (bool.TryParse(Value, out b)) {
					return b;
				}
				return false;
			}
		}

		// True for a missing node and for a JSON null.
		internal virtual bool IsNull {
			get { return false; }
		}

		internal abstract void Write(StringBuilder sb);

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		public static implicit operator string(JSONNode d)
		{
			return ReferenceEquals(d, null) ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(b, null)) {
				return ReferenceEquals(a, null) || a.IsNull;
			}
			if (ReferenceEquals(a, null)) {
				JSONNode nb = b as JSONNode;
				return !ReferenceEquals(nb, null) && nb.IsNull;
			}
			if (b is string) {
				return !a.IsNull && a.Value == (string)b;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}
	}

	/// <summary>
	/// A string, number or bool. Numbers and bools keep their JSON text as Value.
	/// </summary>
	public class JSONData : JSONNode
	{
		string _value;
		bool _isString;

		internal JSONData(string aValue, bool isString)
		{
			_value = aValue ?? "";
			_isString = isString;
		}

		public override string Value {
			get { return _value; }
		}

		internal override void Write(StringBuilder sb)
		{
			if (_isString) {
				MiniJSON.Json.WriteString(sb, _value);
			} else {
				sb.Append(_value);
			}
		}
	}

	public class JSONArray : JSONNode, IEnumerable<JSONNode>
	{
		List<JSONNode> _list = new List<JSONNode>();

		public override JSONNode this[int aIndex] {
			get {
				if (aIndex < 0 || aIndex >= _list.Count) {
					return new JSONMissing();
				}
				return _list[aIndex];
			}
		}

		public override int Count {
			get { return _list.Count; }
		}

		public void Add(JSONNode aItem)
		{
			_list.Add(aItem ?? new JSONNull());
		}

		public IEnumerator<JSONNode> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < _list.Count; i++) {
				if (i > 0) {
					sb.Append(',');
				}
				_list[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	/// <summary>
	/// A JSON object; keys keep the order they were read in. The int indexer reads the value at
	/// that position.
	/// </summary>
	public class JSONClass : JSONNode
	{
		OrderedDictionary<string, JSONNode> _dict = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string aKey] {
			get {
				JSONNode node;
				if (aKey != null && _dict.TryGetValue(aKey, out node)) {
					return node;
				}
				return new JSONMissing();
			}
		}

		public override JSONNode this[int aIndex] {
			get {
				if (aIndex < 0 || aIndex >= _dict.Count) {
					return new JSONMissing();
				}
				return _dict.GetAt(aIndex).Value;
			}
		}

		public override int Count {
			get { return _dict.Count; }
		}

		internal void Set(string aKey, JSONNode aItem)
		{
			_dict[aKey] = aItem;
		}

		public ArrayList GetKeys()
		{
			return new ArrayList(_dict.Keys);
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> pair in _dict) {
				if (!first) {
					sb.Append(',');
				}
				first = false;
				MiniJSON.Json.WriteString(sb, pair.Key);
				sb.Append(':');
				pair.Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	// A JSON null literal.
	class JSONNull : JSONNode
	{
		internal override bool IsNull {
			get { return true; }
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append("null");
		}
	}

	// What a key or index that is not there reads as: equal to null; as an array or object it is
	// an empty one (not added to the parent).
	class JSONMissing : JSONNode
	{
		internal override bool IsNull {
			get { return true; }
		}

		public override JSONArray AsArray {
			get { return new JSONArray(); }
		}

		public override JSONClass AsObject {
			get { return new JSONClass(); }
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append("null");
		}
	}
}
