// Stand-in for the SimpleJSON library: JSON.Parse and a read-only JSONNode tree, over System.Text.Json.
using System.Linq;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return new JSONNode(JsonNode.Parse(aJSON), false); }
	}

	public class JSONNode
	{
		readonly JsonNode mNode;
		readonly bool mMissing;

		internal JSONNode(JsonNode node, bool missing) { mNode = node; mMissing = missing; }

		// An object's child by position, as SimpleJSON's JSONClass does; a missing entry is a lazy null node.
		public JSONNode this[int aIndex]
		{
			get
			{
				if (mNode is JsonArray a && aIndex >= 0 && aIndex < a.Count) return new JSONNode(a[aIndex], false);
				if (mNode is JsonObject o && aIndex >= 0 && aIndex < o.Count) return new JSONNode(o.ElementAt(aIndex).Value, false);
				return new JSONNode(null, true);
			}
		}

		public JSONNode this[string aKey]
		{
			get
			{
				if (mNode is JsonObject o && o.TryGetPropertyValue(aKey, out JsonNode v)) return new JSONNode(v, false);
				return new JSONNode(null, true);
			}
		}

		public int Count { get { return mNode is JsonObject o ? o.Count : mNode is JsonArray a ? a.Count : 0; } }

		// A string's text or a number's/literal's token; objects, arrays and missing nodes give "".
		public string AsString
		{
			get
			{
				if (!(mNode is JsonValue v)) return "";
				return v.TryGetValue(out string s) ? s : v.ToJsonString();
			}
		}

		public override string ToString() { return mNode == null ? "null" : mNode.ToJsonString(); }

		public static implicit operator string(JSONNode d) { return d == null || d.mMissing ? null : d.AsString; }
	}
}
