/*
 * The player's saved profile, one lazily loaded static instance. The first read of Instance
 * deserializes it from JSON in PlayerPrefs, or starts a new User. Save writes the whole object
 * back. IncludeFields is needed because all the data is in public fields, which System.Text.Json
 * skips otherwise.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class User
{
	private const string PREFS_KEY = "user";
	private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	public static User Instance
	{
		get
		{
			if (_instance == null) Load();
			return _instance;
		}
	}

	private static User _instance;

	public Costume costume;
	public int orbs;
	public int coins;
	public int keys;
	public bool hasTreasureMap;
	public bool hasRegisteredForNotifcations;
	public GameState gameState = new GameState();
	public Dictionary<string, DialogueState> dialogueStates = new Dictionary<string, DialogueState>();
	public Dictionary<int, ChapterState> chapterStates = new Dictionary<int, ChapterState>();

	public static void Save()
	{
		PlayerPrefs.SetString(PREFS_KEY, JsonSerializer.Serialize(Instance, _jsonOptions));
		PlayerPrefs.Save();
	}

	public DialogueState CreateDialogueState(DialogueData data)
	{
		DialogueState state;

		// States are made on first request and then reused by key; they reach storage only on
		// Save.
		if (!dialogueStates.TryGetValue(data.key, out state))
		{
			state = new DialogueState();
			dialogueStates[data.key] = state;
		}

		return state;
	}

	public bool HasDialogueState(DialogueData data)
	{
		return dialogueStates.ContainsKey(data.key);
	}

	public DialogueState GetDialogueState(DialogueData data)
	{
		// Throws for an unknown key; check HasDialogueState first.
		return dialogueStates[data.key];
	}

	public ChapterState GetChapterState(Chapter chapter)
	{
		ChapterState state;

		if (!chapterStates.TryGetValue(chapter.index, out state))
		{
			state = new ChapterState();
			chapterStates[chapter.index] = state;
		}

		return state;
	}

	private static void Load()
	{
		_instance = PlayerPrefs.HasKey(PREFS_KEY) ? JsonSerializer.Deserialize<User>(PlayerPrefs.GetString(PREFS_KEY), _jsonOptions) : new User();
	}
}
