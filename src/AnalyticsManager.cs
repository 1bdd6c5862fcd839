// A plain stand-in for the analytics service: the events are printed.
using UnityEngine;

public class AnalyticsManager
{
	public void LogScreen(string screen)
	{
		Debug.Log("Analytics: screen " + screen);
	}

	public void LogMusicSetting(bool isOn)
	{
		Debug.Log("Analytics: music " + (isOn ? "on" : "off"));
	}

	public void LogSoundSetting(bool isOn)
	{
		Debug.Log("Analytics: sound " + (isOn ? "on" : "off"));
	}
}
