/*
 * Base scene manager singleton: hides an optional placeholder UI camera, finds the scene's BaseUI
 * among its children, and on LoadApplication records its scene type before loading the Application
 * scene.
 */
using UnityEngine;

public class BaseManager : Singleton<BaseManager>
{
	public ApplicationGlobals.SceneType  currentScene;
	public Camera                        tempUICamera;

	public BaseUI  ui { get { return _ui; }}
	
	private BaseUI  _ui;
	
	public T GetUI<T>() where T : BaseUI
	{
		// Direct cast, so it throws if the found UI is not a T.
		return (T)_ui;
	}

	public virtual void UnloadAssets()
	{
		_ui.UnloadAssets();
	}

	protected override void SetProperties()
	{
		if (tempUICamera)
		{
			tempUICamera.gameObject.SetActive(false);
		}
		
		_ui = GetComponentInChildren<BaseUI>();
	}
	
	protected override void Initialize()
	{
		
	}

	protected override void LoadApplication()
	{
		ApplicationGlobals.initialScene = currentScene;
		Application.LoadLevel("Application");
	}
}
