// Stand-in for the Unity engine's services: Time, Input, Random, Debug, PlayerPrefs, SystemInfo, RenderSettings, Resources, Application, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox, Trilight, Flat, Custom }
}

namespace UnityEngine.SceneManagement
{
	// Scenes are loaded here through Application.LoadLevel; the namespace is imported by the scripts.
	public static partial class SceneManager {}
}

namespace UnityEngine
{
	public static partial class Time
	{
		public static float deltaTime, unscaledDeltaTime, time;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public enum KeyCode { Space, UpArrow, DownArrow, RightArrow, LeftArrow }

	public static partial class Input
	{
		internal static List<KeyCode> _pressed = new List<KeyCode>(), _down = new List<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
	}

	public static partial class Random
	{
		static System.Random _random = new System.Random();
		public static void InitState(int seed) { _random = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
		/// <summary>
		/// The result never reaches max because NextDouble stays below 1, while Unity's float Range
		/// can return both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
		public static int RandomRange(int min, int max) { return Range(min, max); }
		public static float value { get { return (float)_random.NextDouble(); } }
	}

	public static partial class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static partial class PlayerPrefs
	{
		public static string filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
		internal static Dictionary<string, string> _values;

		static Dictionary<string, string> values
		{
			get
			{
				if (_values == null)
				{
					_values = File.Exists(filePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath)) : new Dictionary<string, string>();
				}
				return _values;
			}
		}

		static string Get(string key) { string v; return values.TryGetValue(key, out v) ? v : null; }
		/// <summary>
		/// Every Set writes the whole file at once, while Unity keeps changes in memory until Save
		/// is called or the application quits.
		/// </summary>
		static void Set(string key, string value) { values[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v == null ? defaultValue : int.Parse(v); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); Save(); }
		public static void Save() { File.WriteAllText(filePath, JsonSerializer.Serialize(values)); }
	}

	public static partial class SystemInfo
	{
		public static string deviceModel = "";
	}

	public static partial class RenderSettings
	{
		public static Rendering.AmbientMode ambientMode;
		public static Color ambientSkyColor, ambientEquatorColor, ambientGroundColor;
		public static float ambientIntensity = 1f;
		public static bool fog;
	}

	public static partial class Application
	{
		public static string loadedLevelName { get { return Engine.loadedScene; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static partial class Resources
	{
		internal static Dictionary<string, Object> _assets = new Dictionary<string, Object>();
		internal static Dictionary<string, Object> _cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (!_assets.TryGetValue(path, out asset) && !_cache.TryGetValue(path, out asset)) asset = LoadFile(path);
			if (asset == null || type.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)asset).GetComponent(type);
			if (asset is Component && type == typeof(GameObject)) return ((Component)asset).gameObject;
			return null;
		}

		static Object LoadFile(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Engine.resourcesPath, path));
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				Object asset;
				// A .png gives an empty Sprite that holds only its name, and any other file found
				// first under that name is read as text.
				if (file.EndsWith(".png")) asset = new Sprite();
				else asset = new TextAsset(File.ReadAllText(file));
				asset.name = Path.GetFileName(path);
				_cache[path] = asset;
				return asset;
			}
			return null;
		}

		public static void UnloadAsset(Object asset)
		{
			foreach (KeyValuePair<string, Object> entry in _cache)
			{
				if (entry.Value == asset) { _cache.Remove(entry.Key); break; }
			}
		}
	}

	public partial class TextAsset : Object
	{
		private string _text;
		public TextAsset(string text) { _text = text; }
		public string text { get { return _text; } }
	}

	public partial class Sprite : Object {}

	public partial class WWW : CustomYieldInstruction
	{
		private string _url;
		private byte[] _bytes;
		private string _error;
		private volatile bool _isDone;

		public WWW(string url)
		{
			_url = url;
			Engine._requests.Add(Task.Run(Fetch));
		}

		async Task Fetch()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
			if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
			try
			{
				using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) })
				using (HttpResponseMessage response = await client.GetAsync(_url))
				{
					_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { _error = e.Message; }
			_isDone = true;
		}

		public bool isDone { get { return _isDone; } }
		public float progress { get { return _isDone ? 1f : 0f; } }
		public string error { get { return _isDone ? _error : null; } }
		public byte[] bytes { get { return _isDone ? _bytes ?? new byte[0] : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public override bool keepWaiting { get { return !_isDone; } }
	}
}
