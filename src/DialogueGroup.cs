/*
 * Dialogue lines grouped into lists by id, kept in order of addition. Each key is
 * group/id/position, so the third line added to id "intro" in group "a" gets "a/intro/2". GetList
 * returns null for an unknown id.
 */
using System.Collections.Generic;

public class DialogueGroup
{
	private Dictionary<string, List<DialogueData>> _lists = new Dictionary<string, List<DialogueData>>();

	public bool HasList(string id)
	{
		return _lists.ContainsKey(id);
	}

	public List<DialogueData> GetList(string id)
	{
		List<DialogueData> list;
		_lists.TryGetValue(id, out list);
		return list;
	}

	public void Add(string id, string[] fields)
	{
		List<DialogueData> list;

		if (!_lists.TryGetValue(id, out list))
		{
			list = new List<DialogueData>();
			_lists[id] = list;
		}

		list.Add(new DialogueData(fields[0] + "/" + id + "/" + list.Count, fields));
	}
}
