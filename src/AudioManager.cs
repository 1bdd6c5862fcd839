/*
 * Keeps two on/off audio settings in static flags: music, and a second flag covering the UI, SFX,
 * Ambience and VO categories. Both are loaded from player prefs once and pushed to AudioController
 * as volume 0 or 1. The Toggle methods flip a flag through the matching Mute or Unmute call and
 * then save it. Calling Mute or Unmute directly changes the volume without saving.
 */
using UnityEngine;
using Calvano.Util;

public class AudioManager
{
	private static string MUSIC_PREFS = "music";
	private static string SFX_PREFS = "sfx";
	
	private static bool _initialized;
	public static bool isMusicOn { get { return _isMusicOn; }}
	public static bool isSFXOn { get { return _isSFXOn; }}

	private static bool _isMusicOn;
	private static bool _isSFXOn;
	
	public static void Initialize()
	{
		if (!_initialized)
		{
			SetProperties();
		}
	}

	public static void ToggleMusic()
	{
		if (_isMusicOn)
		{
			MuteMusic();
		}
		else
		{
			UnmuteMusic();
		}
		
		// Saves after Mute/Unmute has updated the flag, so the stored value is the new state.
		PlayerPrefsUtil.SaveBoolFromInt(MUSIC_PREFS, _isMusicOn);
	}

	public static void MuteMusic()
	{
		_isMusicOn = false;
		AudioController.SetCategoryVolume("Music", 0);
	}
	
	public static void UnmuteMusic()
	{
		_isMusicOn = true;
		AudioController.SetCategoryVolume("Music", 1);
	}

	public static void ToggleSFX()
	{
		if (_isSFXOn)
		{
			MuteSFX();
		}
		else
		{
			UnmuteSFX();
		}
		
		PlayerPrefsUtil.SaveBoolFromInt(SFX_PREFS, _isSFXOn);
	}
	
	public static void MuteSFX()
	{
		_isSFXOn = false;
		AudioController.SetCategoryVolume("UI", 0);
		AudioController.SetCategoryVolume("SFX", 0);
		AudioController.SetCategoryVolume("Ambience", 0);
		AudioController.SetCategoryVolume("VO", 0);
	}
	
	public static void UnmuteSFX()
	{
		_isSFXOn = true;
		AudioController.SetCategoryVolume("UI", 1);
		AudioController.SetCategoryVolume("SFX", 1);
		AudioController.SetCategoryVolume("Ambience", 1);
		AudioController.SetCategoryVolume("VO", 1);
	}

	public static void Play(string name)
	{
		AudioController.Play(name);
	}

	/// <summary>
	/// Re-sends the current flags to AudioController, for example after a scene has loaded, so
	/// category volumes match the settings.
	/// </summary>
	public static void UpdateAudioVolume()
	{
		if (_isMusicOn)
		{
			UnmuteMusic();
		}
		else
		{
			MuteMusic();
		}
		
		if (_isSFXOn)
		{
			UnmuteSFX();
		}
		else
		{
			MuteSFX();
		}
	}

	private static void SetProperties()
	{
		_initialized = true;
		// Both settings default to on when nothing has been saved yet.
		_isMusicOn = PlayerPrefsUtil.GetBoolFromInt(MUSIC_PREFS, true);
		_isSFXOn = PlayerPrefsUtil.GetBoolFromInt(SFX_PREFS, true);
	}
}
