using System;
using System.Text.Json;

/// <summary>
/// A parsed JSON reply from the server. Values are read as strings: a string as it is, a number or
/// bool as its JSON text, an array or object as its JSON text, and "" when missing or null.
/// </summary>
[Serializable]
public class json
{
	private JsonElement root;

	private json(JsonElement element)
	{
		root = element;
	}

	/// <summary>
	/// Text that is not JSON gives an empty object, so every getString answers "".
	/// </summary>
	public static json fromString(string text)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text ?? string.Empty))
			{
				return new json(doc.RootElement.Clone());
			}
		}
		catch (JsonException)
		{
			return new json(default(JsonElement));
		}
	}

	public virtual string getString(string key)
	{
		JsonElement value;
		if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty(key, out value))
			return string.Empty;
		return asString(value);
	}

	public virtual string getString(int index)
	{
		if (!hasElement(index))
			return string.Empty;
		return asString(root[index]);
	}

	public virtual json getObject(int index)
	{
		if (!hasElement(index))
			return null;
		return new json(root[index]);
	}

	private bool hasElement(int index)
	{
		return root.ValueKind == JsonValueKind.Array && index >= 0 && index < root.GetArrayLength();
	}

	private static string asString(JsonElement value)
	{
		switch (value.ValueKind)
		{
			case JsonValueKind.String:
				return value.GetString();
			case JsonValueKind.Null:
			case JsonValueKind.Undefined:
				return string.Empty;
			default:
				return value.GetRawText();
		}
	}
}
