// Stand-in for the RTLanguage localization library: strings from the text asset "Localization" (key=value lines).
using System.Collections.Generic;
using UnityEngine;

public static class Lingo
{
	private static RTLanguage.Localization _localization;
	public static RTLanguage.Localization localization { get { if (_localization == null) _localization = new RTLanguage.Localization(Resources.Load<TextAsset>("Localization").text); return _localization; }}
}

namespace RTLanguage
{
	public class Localization
	{
		private Dictionary<string, string> _strings = new Dictionary<string, string>();

		internal Localization(string text)
		{
			foreach (string line in text.Split('\n'))
			{
				int i = line.IndexOf('=');
				if (i > 0) _strings[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r');
			}
		}

		// A missing key comes back as the key itself
		public string Get(string key)
		{
			string value;
			return _strings.TryGetValue(key, out value) ? value : key;
		}
	}
}
