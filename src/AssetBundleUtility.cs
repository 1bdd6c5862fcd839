/*
 * Downloads the bundle list from ApplicationGlobals.ASSET_BUNDLE_URL, then each listed bundle in
 * turn. The bytes are kept in a static cache, so a later run skips names already downloaded, and
 * each bundle is marked loaded. Callers poll progress and the error message, and one of three
 * static events reports the outcome. Unloading clears only the loaded set; deleting clears the
 * cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleUtility : Singleton<AssetBundleUtility>
{
	private const string BUNDLE_LIST = "bundles.txt";

	public static event Action OnInitializedAndLoadedCallback;
	public static event Action OnFailedToInitializeCallback;
	public static event Action OnFailedToLoadAllBundlesCallback;

	// Downloaded bundles by name, and those loaded from them
	private static Dictionary<string, byte[]> _cache = new Dictionary<string, byte[]>();
	private static Dictionary<string, byte[]> _bundles = new Dictionary<string, byte[]>();

	private float _progress;
	private string _errorMessage = string.Empty;

	public static void UnloadAllAssetBundles()
	{
		_bundles.Clear();
	}

	public static void DeleteAllAssetBundles()
	{
		_cache.Clear();
	}

	public void InitializeAndLoadAllBundles()
	{
		StartCoroutine(LoadAllBundles());
	}

	public float GetDownloadProgress()
	{
		return _progress;
	}

	public string GetErrorMessage()
	{
		return _errorMessage;
	}

	protected override void SetProperties()
	{
		DontDestroyOnLoad(gameObject);
	}

	private IEnumerator LoadAllBundles()
	{
		_progress = 0f;
		_errorMessage = string.Empty;

		WWW list = new WWW(ApplicationGlobals.ASSET_BUNDLE_URL + BUNDLE_LIST);
		yield return list;

		if (list.error != null)
		{
			_errorMessage = "Could not read the asset bundle list: " + list.error;
			if (OnFailedToInitializeCallback != null) OnFailedToInitializeCallback();
			yield break;
		}

		List<string> names = new List<string>();

		foreach (string line in list.text.Split('\n'))
		{
			// Blank lines and surrounding whitespace, including a carriage return from CRLF line
			// ends, are dropped.
			if (line.Trim().Length > 0) names.Add(line.Trim());
		}

		for (int i = 0; i < names.Count; i++)
		{
			string bundle = names[i];

			if (!_cache.ContainsKey(bundle))
			{
				WWW www = new WWW(ApplicationGlobals.ASSET_BUNDLE_URL + bundle);

				while (!www.isDone)
				{
					// For example, with 4 bundles and the second half downloaded, progress is (1 +
					// 0.5) / 4 = 0.375.
					_progress = (i + www.progress) / names.Count;
					yield return null;
				}

				if (www.error != null)
				{
					_errorMessage = "Could not load the asset bundle " + bundle + ": " + www.error;
					if (OnFailedToLoadAllBundlesCallback != null) OnFailedToLoadAllBundlesCallback();
					// The first failed bundle stops the loop; bundles before it stay cached and
					// loaded.
					yield break;
				}

				_cache[bundle] = www.bytes;
			}

			_bundles[bundle] = _cache[bundle];
			_progress = (i + 1f) / names.Count;
		}

		_progress = 1f;
		if (OnInitializedAndLoadedCallback != null) OnInitializedAndLoadedCallback();
	}
}
