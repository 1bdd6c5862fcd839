// Stand-in for the audio plug-in's AudioController: keeps category volumes and what plays, and logs it; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

public class AudioController
{
	private static Dictionary<string, float> _categoryVolumes = new Dictionary<string, float>();
	private static Dictionary<string, AudioObject> _playing = new Dictionary<string, AudioObject>();

	public static void SetCategoryVolume(string category, float volume)
	{
		_categoryVolumes[category] = volume;
	}

	public static float GetCategoryVolume(string category)
	{
		float volume;
		return _categoryVolumes.TryGetValue(category, out volume) ? volume : 1f;
	}

	public static AudioObject Play(string audioID)
	{
		return Play(audioID, 1f, 0f);
	}

	/// <summary>
	/// The stub ignores delay, while the toolkit's AudioController waits that long before it starts
	/// playback.
	/// </summary>
	public static AudioObject Play(string audioID, float volume, float delay)
	{
		Debug.Log("Audio: play " + audioID);
		AudioObject audio = new AudioObject { audioID = audioID, volume = volume };
		_playing[audioID] = audio;
		return audio;
	}

	public static void Stop(string audioID)
	{
		_playing.Remove(audioID);
	}

	public static bool IsPlaying(string audioID)
	{
		return _playing.ContainsKey(audioID);
	}

	public static AudioItem GetAudioItem(string audioID)
	{
		return new AudioItem { Name = audioID };
	}
}

public class AudioObject
{
	public string audioID;
	public float volume;

	public void FadeIn(float seconds)
	{
		Debug.Log("Audio: fade in " + audioID + " over " + seconds + " s");
	}

	public void Stop()
	{
		AudioController.Stop(audioID);
	}
}

public class AudioItem
{
	public string Name;
	public float Volume = 1f;
}
