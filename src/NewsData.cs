using System.Collections.Generic;
using System.Text.Json;

public class NewsData
{
	public Dictionary<string, string> fields { get { return _fields; }}

	private Dictionary<string, string> _fields = new Dictionary<string, string>();

	// One object of the news feed; values other than strings keep their JSON text
	public NewsData(string data)
	{
		using (JsonDocument document = JsonDocument.Parse(data))
		{
			foreach (JsonProperty property in document.RootElement.EnumerateObject())
			{
				_fields[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
			}
		}
	}
}
