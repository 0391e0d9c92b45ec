// Stand-in for the JSONObject library (a JSON value with fields in the order added): parsing and
// printing hand on to System.Text.Json. Only the members the game calls.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

public class JSONObject
{
	JsonNode node;
	// the names of an object's fields, in order
	public List<string> keys = new List<string>();

	public JSONObject() { node = new JsonObject(); }
	public JSONObject(string json) : this(json, -2, false, false) { }
	// maxDepth, storeExcessLevels and strict are the library's options; the text is parsed whole
	public JSONObject(string json, int max_depth, bool store_excess_levels, bool strict)
	{
		try { node = JsonNode.Parse(json); }
		catch (JsonException) { node = null; }
		if (node is JsonObject o) foreach (KeyValuePair<string, JsonNode> field in o) keys.Add(field.Key);
	}
	JSONObject(JsonNode value)
	{
		node = value;
		if (node is JsonObject o) foreach (KeyValuePair<string, JsonNode> field in o) keys.Add(field.Key);
	}

	public JSONObject this[string name] { get { return GetField(name); } }
	public JSONObject this[int index]
	{
		get { return node is JsonArray a && index >= 0 && index < a.Count ? new JSONObject(a[index]) : null; }
	}
	public JSONObject GetField(string name)
	{
		return node is JsonObject o && o.TryGetPropertyValue(name, out JsonNode value) ? new JSONObject(value) : null;
	}

	public void AddField(string name, string value) { add(name, JsonValue.Create(value)); }
	public void AddField(string name, bool value) { add(name, JsonValue.Create(value)); }
	void add(string name, JsonNode value)
	{
		if (!(node is JsonObject o)) return;
		if (!o.ContainsKey(name)) keys.Add(name);
		o[name] = value;
	}

	public string Print(bool pretty) { return node == null ? "null" : node.ToJsonString(new JsonSerializerOptions { WriteIndented = pretty }); }
	public override string ToString() { return Print(false); }
}
