using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}

			return _instance;
		}
	}

	void Awake()
	{
		_instance = this as T;

		// The Application scene is loaded once its manager has woken
		if (ApplicationManager.instance == null)
		{
			LoadApplication();
		}
		else
		{
			SetProperties();
		}
	}

	void Start()
	{
		Initialize();
	}

	protected virtual void SetProperties()
	{

	}

	protected virtual void Initialize()
	{

	}

	// Singletons of the Application scene have nothing to load: they set up at once
	protected virtual void LoadApplication()
	{
		SetProperties();
	}
}
