/*
 * Scene manager for the main menu. It caches its MainUI and spawn pool, reapplies audio settings,
 * resets the hint flags and game state, and registers itself with ApplicationManager. LoadNews
 * downloads the feed text, splits it into one string per top-level object, and hands a NewsData
 * list to OnNewsLoaded subscribers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainManager : BaseManager
{
	public const  string   NEWS_URL = "http://news.game.example/feed.json";
	public static MainManager instance { get { return _instance as MainManager; }}
	public  MainUI  mainUI               { get { return _mainUI; }}
	public  PathologicalGames.SpawnPool  pool   { get { return _pool; }}
	public  Camera  artifactCamera;

	public event System.Action<List<NewsData>>  OnNewsLoaded;
	
	private MainUI _mainUI;
	private PathologicalGames.SpawnPool _pool;

	public void LoadNews()
	{
		StartCoroutine(LoadNewsInternal());
	}

	protected override void SetProperties()
	{
		// Runs first so the base class has found the UI that GetUI<MainUI> casts.
		base.SetProperties();
		
		// Cache references
		_mainUI = GetUI<MainUI>();
		_pool = PathologicalGames.PoolManager.Pools["Main"];
		artifactCamera.gameObject.SetActive(false);
		
		// Update music
		AudioManager.UpdateAudioVolume();

		// Reset hints
		HintManager.SetReveal(false);
		HintManager.SetResolve(false);
		
		// Clear tutorials
		User.Instance.gameState.Clear();
		
		ApplicationManager.instance.SetCurrentManager(this);
	}

	private IEnumerator LoadNewsInternal()
	{
		WWW www = new WWW(NEWS_URL);
		yield return www;
		ParseData(www.text);
	}

	private void ParseData(string data)
	{
		List<NewsData> result = new List<NewsData>();
		List<string> list = new List<string>();
		int startCount = 0;
		int endCount = 0;
		int listIndex = 0;
		list.Add(string.Empty);
		
		// Skips the first and last characters, such as an array's enclosing brackets, and counts
		// braces so that a piece ends when its closing brace balances. For example, [{a:{b}},{c}]
		// yields {a:{b}} and {c}; the comma before {c} is dropped because it would start an empty
		// piece.
		for (int x = 1; x < data.Length - 1; x++)
		{
			if (list[listIndex] == string.Empty)
			{
				if (data[x] != ',')
				{
					list[listIndex] += data[x].ToString();
				}
			}
			else
			{
				list[listIndex] += data[x].ToString();
			}
			
			if (data[x] == '{')
			{
				startCount++;
			}
			
			if (data[x] == '}')
			{
				endCount++;
				if (endCount == startCount)
				{
					startCount = 0;
					endCount = 0;
					list.Add(string.Empty);
					listIndex++;
				}
			}
		}
		
		// Removes the empty piece opened after the last object.
		if (list[list.Count - 1] == string.Empty) list.RemoveAt(list.Count - 1);
		
		foreach (var item in list)
		{
			result.Add(new NewsData(item));
		}
		
		if (OnNewsLoaded != null)
		{
			OnNewsLoaded(result);
		}
	}
}
