// Stand-in for SimpleJSON (the single-file JSON parser, not served here), handed on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public class JSONNode
	{
		internal readonly JsonNode node;
		internal JSONNode(JsonNode theNode) { node = theNode; }

		/// <summary>A missing key or index gives an empty node, as SimpleJSON does.</summary>
		public JSONNode this[string key] => new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out JsonNode n) ? n : null);
		public JSONNode this[int index] => new JSONNode(node is JsonArray a && index >= 0 && index < a.Count ? a[index] : null);
		public int Count => node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0;
		public string Value => node is JsonValue ? node.ToString() : string.Empty;
		public int AsInt => int.TryParse(Value, out int v) ? v : 0;
		public JSONArray AsArray => node is JsonArray ? new JSONArray(node) : null;
		public override string ToString() => node?.ToJsonString() ?? string.Empty;
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonNode theNode) : base(theNode) { }
	}

	public static class JSON
	{
		/// <summary>The parsed tree, or null for empty or broken text.</summary>
		public static JSONNode Parse(string aJSON)
		{
			try { return string.IsNullOrEmpty(aJSON) ? null : new JSONNode(JsonNode.Parse(aJSON)); }
			catch (JsonException) { return null; }
		}
	}
}
