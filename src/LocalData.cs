/*
 * Loads chapters and dialogue from pipe-separated text assets in Resources the first time Chapters
 * or Dialogue is read, and keeps them in static fields. Loading chapters also fills the cutscene
 * table. ReadLines skips blank and #-comment lines and splits each line into at most a given
 * number of fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalData
{
	private const string CHAPTERS_PATH = "Data/Chapters";
	private const string DIALOGUE_PATH = "Data/Dialogue";

	public static Dictionary<string, DialogueGroup> Dialogue
	{
		get
		{
			if (_dialogue == null) LoadDialogue();
			return _dialogue;
		}
	}

	public static List<Chapter> Chapters
	{
		get
		{
			if (_chapters == null) LoadChapters();
			return _chapters;
		}
	}

	private static Dictionary<string, DialogueGroup> _dialogue;
	private static List<Chapter> _chapters;
	private static Dictionary<Level, LevelCutscene> _cutscenes;

	public static LevelCutscene GetCutscene(Level level)
	{
		LevelCutscene cutscene;
		// _cutscenes stays null until Chapters has been read, and this lookup throws then. A level
		// without a cutscene gives null.
		_cutscenes.TryGetValue(level, out cutscene);
		return cutscene;
	}

	// Lines: chapter|level|world|cutscene (1 when the level opens with one)|exit treasure
	private static void LoadChapters()
	{
		_chapters = new List<Chapter>();
		_cutscenes = new Dictionary<Level, LevelCutscene>();

		foreach (string[] fields in ReadLines(CHAPTERS_PATH, 5))
		{
			int chapterIndex = int.Parse(fields[0]);

			// Chapters sit at their own index: a first line for chapter 2 adds chapters 0, 1 and
			// 2, so lines can come in any order and gaps give empty chapters.
			while (_chapters.Count <= chapterIndex)
			{
				_chapters.Add(new Chapter(_chapters.Count));
			}

			Level level = new Level(_chapters[chapterIndex], int.Parse(fields[1]), Enum.Parse<World>(fields[2]), Enum.Parse<ExitTreasures.TreasureType>(fields[4]));
			_chapters[chapterIndex].AddLevel(level);

			if (fields[3] == "1") _cutscenes[level] = new LevelCutscene(level);
		}
	}

	// Lines: group|id|type|interaction|duration|delay|singular|text, in the order they play
	private static void LoadDialogue()
	{
		_dialogue = new Dictionary<string, DialogueGroup>();

		foreach (string[] fields in ReadLines(DIALOGUE_PATH, 8))
		{
			DialogueGroup group;

			if (!_dialogue.TryGetValue(fields[0], out group))
			{
				group = new DialogueGroup();
				_dialogue[fields[0]] = group;
			}

			group.Add(fields[1], fields);
		}
	}

	private static List<string[]> ReadLines(string path, int fieldCount)
	{
		List<string[]> result = new List<string[]>();

		foreach (string line in Resources.Load<TextAsset>(path).text.Split('\n'))
		{
			string text = line.Trim();
			if (text.Length == 0 || text.StartsWith("#")) continue;

			// The count keeps further '|' inside the last field, e.g. dialogue text. A line with
			// fewer fields gives a shorter array, and reading a missing index throws.
			result.Add(text.Split('|', fieldCount));
		}

		return result;
	}
}
