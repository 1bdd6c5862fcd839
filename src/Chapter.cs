/*
 * A numbered chapter holding its levels. Chapter 0 is the tutorial, and GetLevel returns the first
 * level with a matching index, or null.
 */
using System.Collections.Generic;

public class Chapter
{
	public int index         { get { return _index; }}
	public bool IsTutorial   { get { return _index == 0; }}
	public int LevelCount    { get { return _levels.Count; }}

	private int _index;
	private List<Level> _levels = new List<Level>();

	public Chapter(int index)
	{
		_index = index;
	}

	public Level GetLevel(int index)
	{
		return _levels.Find(level => level.index == index);
	}

	public void AddLevel(Level level)
	{
		_levels.Add(level);
	}
}
