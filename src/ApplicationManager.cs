/*
 * Persistent root that starts the game. On Awake it records itself as the static instance and
 * survives scene loads. Start runs a coroutine that initializes the managers and waits each frame
 * until asset loading finishes. If assets failed, it shows the error and waits for the player to
 * close it, then loads the initial scene. LoadScene first asks the manager set through
 * SetCurrentManager to unload its assets.
 */
using System.Collections;
using UnityEngine;

public class ApplicationManager : MonoBehaviour
{
	public static ApplicationManager instance    { get { return _instance; }}
	public ApplicationUI ui                      { get { return _ui; }}
	public AnalyticsManager analyticsManager     { get { return _analyticsManager; }}

	private static ApplicationManager _instance;
	private ApplicationUI _ui;
	private AnalyticsManager _analyticsManager;
	private BaseManager _currentManager;

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
		_ui = GetComponentInChildren<ApplicationUI>(true);
		_analyticsManager = new AnalyticsManager();
	}

	void Start()
	{
		StartCoroutine(StartApplication());
	}

	public void SetCurrentManager(BaseManager manager)
	{
		_currentManager = manager;
	}

	public void LoadScene(ApplicationGlobals.SceneType scene)
	{
		if (_currentManager != null)
		{
			_currentManager.UnloadAssets();
		}

		// The scene is loaded by its enum name, so each SceneType name must match a scene's name.
		Application.LoadLevel(scene.ToString());
	}

	private IEnumerator StartApplication()
	{
		_ui.initialLoader.SetMessage("Loading");

		AudioManager.Initialize();
		AssetsManager.Initialize();
		CostumesManager.Initialize();
		HintManager.Initialize();
		LevelManager.Initialize();
		LocationManager.Initialize();

		while (!AssetsManager.loadingFinished)
		{
			yield return null;
		}

		_ui.initialLoader.Hide();

		// The player reads why the assets failed and goes on once the message is closed
		if (!AssetsManager.assetsLoaded)
		{
			bool closed = false;
			_ui.loader.OnClose = () => { closed = true; };
			_ui.loader.SetType(LoaderOverlay.LoaderType.Input, AssetsManager.errorMessage);

			while (!closed)
			{
				yield return null;
			}

			_ui.loader.OnClose = null;
		}

		LoadScene(ApplicationGlobals.initialScene);
	}
}
