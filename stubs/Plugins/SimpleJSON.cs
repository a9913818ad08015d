// Stand-in for the SimpleJSON plug-in: JSON.Parse and JSONNode, handing on to System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return new JSONNode(string.IsNullOrEmpty(aJSON) ? null : JsonNode.Parse(aJSON));
		}
	}

	// A missing key or index gives a node whose (string) is null, Count 0 and ToString "".
	public class JSONNode
	{
		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly JsonNode node;

		internal JSONNode(JsonNode node)
		{
			this.node = node;
		}

		public JSONNode this[string aKey]
		{
			get { return new JSONNode(node is JsonObject o && aKey != null && o.TryGetPropertyValue(aKey, out JsonNode v) ? v : null); }
		}

		public JSONNode this[int aIndex]
		{
			get { return new JSONNode(node is JsonArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null); }
		}

		public int Count
		{
			get { return node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0; }
		}

		// The plain value: a string without quotes, a number or bool as its JSON text.
		public string Value
		{
			get
			{
				if (node == null)
					return null;
				if (node is JsonValue v && v.TryGetValue(out string s))
					return s;
				return ToString();
			}
		}

		public override string ToString()
		{
			return node == null ? string.Empty : node.ToJsonString(Options);
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}
	}
}
