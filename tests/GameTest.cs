using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game through the host, as a fresh launch: saved data in a new file, the managers not yet initialized.
public abstract class GameTest : IDisposable
{
	static ContentServer _server;
	readonly StringWriter _log = new StringWriter();
	readonly TextWriter _console = Console.Out;

	protected GameTest()
	{
		PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		Restart();
		Console.SetOut(_log);
		if (_server == null) _server = ContentServer.Start(Path.Combine(AppContext.BaseDirectory, "www"), 0);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + _server.port);
	}

	protected string log { get { return _log.ToString(); } }
	protected ApplicationUI ui { get { return ApplicationManager.instance.ui; } }

	// As a new launch: the static managers and the user are read again from the saved data
	protected static void Restart()
	{
		foreach (Type type in new[] { typeof(AudioManager), typeof(AssetsManager), typeof(CostumesManager), typeof(HintManager), typeof(LevelManager), typeof(LocationManager) })
		{
			type.GetField("_initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		}
		typeof(User).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Engine.Reset();
	}

	protected static void StartGame(string scene = "Main", float seconds = 1f)
	{
		Host.Start(scene);
		Engine.Run(seconds);
	}

	protected static void Click(BaseButton button)
	{
		button.button.onClick.Invoke();
	}

	public void Dispose()
	{
		Console.SetOut(_console);
		Assert.Empty(Engine.exceptions);
	}
}
