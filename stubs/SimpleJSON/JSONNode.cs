// Stand-in for SimpleJSON: a read-only JSON tree parsed by System.Text.Json; a missing key or index gives an empty node, never an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		enum Kind { Missing, Null, Object, Array, String, Number, Bool }

		readonly Kind mKind;
		readonly string mValue = "";
		readonly string mJson = "";
		readonly List<string> mKeys = new List<string>();
		readonly List<JSONNode> mItems = new List<JSONNode>();

		JSONNode(Kind kind) { mKind = kind; }

		JSONNode(JsonElement e)
		{
			mJson = e.GetRawText();
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					mKind = Kind.Object;
					foreach (JsonProperty p in e.EnumerateObject())
					{
						int at = mKeys.IndexOf(p.Name);
						if (at >= 0) { mItems[at] = new JSONNode(p.Value); continue; }
						mKeys.Add(p.Name);
						mItems.Add(new JSONNode(p.Value));
					}
					break;
				case JsonValueKind.Array:
					mKind = Kind.Array;
					foreach (JsonElement item in e.EnumerateArray()) mItems.Add(new JSONNode(item));
					break;
				case JsonValueKind.String: mKind = Kind.String; mValue = e.GetString(); break;
				case JsonValueKind.Number: mKind = Kind.Number; mValue = mJson; break;
				case JsonValueKind.True: mKind = Kind.Bool; mValue = "true"; break;
				case JsonValueKind.False: mKind = Kind.Bool; mValue = "false"; break;
				default: mKind = Kind.Null; break;
			}
		}

		// The tree of json; null for an empty text. Text that is not JSON throws, as a parse error.
		public static JSONNode Parse(string json)
		{
			if (string.IsNullOrWhiteSpace(json)) return null;
			try
			{
				// This stub parses strictly: text that SimpleJSON's lenient parser reads, such as
				// unquoted values, throws here.
				using (JsonDocument doc = JsonDocument.Parse(json)) return new JSONNode(doc.RootElement);
			}
			catch (JsonException e)
			{
				throw new Exception("JSON Parse: " + e.Message, e);
			}
		}

		public JSONNode this[string key]
		{
			get
			{
				int at = mKind == Kind.Object ? mKeys.IndexOf(key) : -1;
				return at >= 0 ? mItems[at] : new JSONNode(Kind.Missing);
			}
		}

		// An array's element, or an object's value in order.
		public JSONNode this[int index]
		{
			get
			{
				bool has = (mKind == Kind.Array || mKind == Kind.Object) && index >= 0 && index < mItems.Count;
				return has ? mItems[index] : new JSONNode(Kind.Missing);
			}
		}

		public int Count { get { return mItems.Count; } }

		// The text of a string, number or boolean; empty for anything else.
		public string Value { get { return mValue; } }

		public int AsInt
		{
			get
			{
				int i;
				if (int.TryParse(mValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
				double d;
				return double.TryParse(mValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		public float AsFloat
		{
			get
			{
				float f;
				return float.TryParse(mValue, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
			}
		}

		public bool AsBool
		{
			get
			{
				bool b;
				return bool.TryParse(mValue, out b) ? b : !string.IsNullOrEmpty(mValue);
			}
		}

		public static implicit operator string(JSONNode node)
		{
			return ReferenceEquals(node, null) ? null : node.Value;
		}

		// As SimpleJSON, a missing (or JSON null) node equals null.
		public static bool operator ==(JSONNode a, object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.mKind == Kind.Missing || a.mKind == Kind.Null;
			if (b == null) return aNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		public override bool Equals(object obj) { return this == obj; }

		public override int GetHashCode() { return base.GetHashCode(); }

		// The node as JSON text (empty for a missing node).
		public override string ToString() { return mJson; }
	}
}
