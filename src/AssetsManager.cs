/*
 * Starts one asset bundle download and load through the AssetBundleUtility singleton, and turns
 * its three outcome callbacks into static flags that callers poll. Initialize subscribes the
 * handlers and then starts loading. Whichever handler fires sets loadingFinished, records success
 * or the utility's error message, and unsubscribes all three. On success the loaded bundles are
 * also unloaded through ClearReferences.
 */
using UnityEngine;

public class AssetsManager
{
	private static bool _initialized;
	public static bool loadingFinished { get { return _loadingFinished; }}
	public static bool assetsLoaded { get { return _assetsLoaded; }}
	public static string errorMessage { get { return _errorMessage; }}
	private static bool _loadingFinished;
	private static bool _assetsLoaded;
	private static string _errorMessage;
	
	public static void Initialize()
	{
		if (!_initialized)
		{
			_initialized = true;
			_loadingFinished = false;
			_assetsLoaded = false;
			// Handlers are attached before loading starts so that an outcome raised during
			// InitializeAndLoadAllBundles is not missed.
			AssetBundleUtility.OnInitializedAndLoadedCallback += OnAssetBundlesLoaded;
			AssetBundleUtility.OnFailedToInitializeCallback += OnAssetBundlesFailedToInitialize;
			AssetBundleUtility.OnFailedToLoadAllBundlesCallback += OnAssetBundlesFailedToLoad;
			_errorMessage = string.Empty;
			Singleton<AssetBundleUtility>.instance.InitializeAndLoadAllBundles();
		}
	}
	
	public static float GetDownloadProgress()
	{
		return Singleton<AssetBundleUtility>.instance.GetDownloadProgress();
	}
	
	public static void ClearReferences()
	{
		AssetBundleUtility.UnloadAllAssetBundles();
	}
	
	private static void DeleteAllAssets()
	{
		Debug.LogError("[Development Only] Clearing Asset Bundles Cache");
		AssetBundleUtility.DeleteAllAssetBundles();
	}
	
	private static void RemoveListeners()
	{
		// Every outcome handler calls this. Because _initialized stays true, Initialize never
		// subscribes again, so later utility outcomes never reach this class.
		AssetBundleUtility.OnInitializedAndLoadedCallback -= OnAssetBundlesLoaded;
		AssetBundleUtility.OnFailedToInitializeCallback -= OnAssetBundlesFailedToInitialize;
		AssetBundleUtility.OnFailedToLoadAllBundlesCallback -= OnAssetBundlesFailedToLoad;
	}
	
	// AssetBundleUtility Callbacks
	private static void OnAssetBundlesLoaded()
	{
		_loadingFinished = true;
		_assetsLoaded = true;
		RemoveListeners();
		ClearReferences();
	}
	
	private static void OnAssetBundlesFailedToLoad()
	{
		_loadingFinished = true;
		_assetsLoaded = false;
		_errorMessage = Singleton<AssetBundleUtility>.instance.GetErrorMessage();
		RemoveListeners();
	}

	private static void OnAssetBundlesFailedToInitialize()
	{
		Debug.LogError("ASSET BUNDLES FAILED TO INITIALIZE!");
		Debug.LogError("You can handle this here if you want to progress without assets.");
		_loadingFinished = true;
		_assetsLoaded = false;
		_errorMessage = Singleton<AssetBundleUtility>.instance.GetErrorMessage();
		RemoveListeners();
	}
}
