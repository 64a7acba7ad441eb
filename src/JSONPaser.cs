/*
 * Hashtable to JSON text and back; nested objects become Hashtables, arrays ArrayLists.
 */
using System.Collections;
using System.Text.Json;

public class JSONPaser
{
	/// <summary>
	/// System.Text.Json writes each entry by its runtime type.
	/// </summary>
	public static string Encoding(Hashtable table)
	{
		return JsonSerializer.Serialize(table);
	}

	public static Hashtable Decoding(string json)
	{
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			// A root that is not an object makes this cast throw, as with an array or a string; a
			// root of null yields null.
			return (Hashtable)ToObject(document.RootElement);
		}
	}

	private static object ToObject(JsonElement element)
	{
		switch (element.ValueKind)
		{
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty property in element.EnumerateObject())
			{
				table[property.Name] = ToObject(property.Value);
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in element.EnumerateArray())
			{
				list.Add(ToObject(item));
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			long number;
			// Whole numbers that fit a long come back as long; others, such as 1.5 or 1e20, come
			// back as double.
			if (element.TryGetInt64(out number))
			{
				return number;
			}
			return element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		}

		// JSON null, and any kind not handled above, maps to null.
		return null;
	}
}
