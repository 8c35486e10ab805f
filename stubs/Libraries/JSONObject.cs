// Stand-in for the JSONObject library: a small JSON tree the game reads the servers' replies with and
// writes its backup fields with. Parsing and writing are done by System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	// The text of a string; for a number or a bool, its text as well.
	public string str;
	public float n;
	// An array's items, or an object's values in the order of keys.
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();

	public JSONObject() { type = Type.OBJECT; }

	// Text that is not JSON gives a NULL object, as the library does; depth and strictness are not used.
	public JSONObject(string text, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
	{
		if (string.IsNullOrWhiteSpace(text)) return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				fill(doc.RootElement);
		}
		catch (JsonException) { type = Type.NULL; list.Clear(); keys.Clear(); }
	}

	JSONObject(JsonElement e) { fill(e); }

	void fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out n);
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				str = e.GetRawText();
				n = (float)e.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				str = e.GetBoolean() ? "true" : "false";
				break;
		}
	}

	public JSONObject GetField(string name)
	{
		int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
		return i >= 0 ? list[i] : null;
	}

	public void AddField(string name, string val)
	{
		if (type != Type.OBJECT) { type = Type.OBJECT; list.Clear(); keys.Clear(); }
		JSONObject v = new JSONObject { type = Type.STRING, str = val };
		float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out v.n);
		keys.Add(name);
		list.Add(v);
	}

	public override string ToString()
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				write(w);
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}

	void write(Utf8JsonWriter w)
	{
		switch (type)
		{
			case Type.OBJECT:
				w.WriteStartObject();
				for (int i = 0; i < keys.Count; i++) { w.WritePropertyName(keys[i]); list[i].write(w); }
				w.WriteEndObject();
				break;
			case Type.ARRAY:
				w.WriteStartArray();
				foreach (JSONObject item in list) item.write(w);
				w.WriteEndArray();
				break;
			case Type.STRING: w.WriteStringValue(str); break;
			case Type.NUMBER: w.WriteRawValue(str); break;
			case Type.BOOL: w.WriteBooleanValue(str == "true"); break;
			default: w.WriteNullValue(); break;
		}
	}
}
