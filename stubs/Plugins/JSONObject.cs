// Stand-in for the JSONObject plug-in (a JSON tree for Unity scripts): the game's members only,
// with the parsing handed on to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
	private readonly JsonElement element;

	public JSONObject(string str)
	{
		using (JsonDocument document = JsonDocument.Parse(str))
		{
			element = document.RootElement.Clone();
		}
	}

	private JSONObject(JsonElement element)
	{
		this.element = element;
	}

	// A field of an object; null where there is none.
	public JSONObject this[string name] { get { return GetField(name); } }

	// An element of an array; null outside it.
	public JSONObject this[int index]
	{
		get
		{
			if (element.ValueKind != JsonValueKind.Array || index < 0 || index >= element.GetArrayLength()) return null;
			return new JSONObject(element[index]);
		}
	}

	public JSONObject GetField(string name)
	{
		JsonElement field;
		if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(name, out field)) return null;
		return new JSONObject(field);
	}

	// The value of a number; 0 for anything else.
	public float n { get { return element.ValueKind == JsonValueKind.Number ? element.GetSingle() : 0f; } }

	// The text of a string; null for anything else.
	public string str { get { return element.ValueKind == JsonValueKind.String ? element.GetString() : null; } }

	// The elements of an array or the fields of an object.
	public int Count
	{
		get
		{
			if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
			if (element.ValueKind == JsonValueKind.Object)
			{
				int count = 0;
				foreach (JsonProperty property in element.EnumerateObject()) count++;
				return count;
			}
			return 0;
		}
	}
}
