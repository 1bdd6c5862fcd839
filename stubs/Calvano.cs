// Stand-in for the Calvano utility library: PlayerPrefsUtil and ResourceImage.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Calvano.Util
{
	public static class PlayerPrefsUtil
	{
		public static bool GetBoolFromInt(string key, bool defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
		}

		public static void SaveBoolFromInt(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}

namespace Calvano.UI
{
	public class ResourceImage : MonoBehaviour
	{
		public Image content;

		public event Action OnImageLoaded;

		public void LoadImage(string path)
		{
			content.sprite = Resources.Load<Sprite>(path);
			if (OnImageLoaded != null) OnImageLoaded();
		}

		public void UnloadImage()
		{
			Resources.UnloadAsset(content.sprite);
			content.sprite = null;
		}
	}
}
