/*
 * Plays, stops and looks up the audio entry named audioID through the static AudioController; the
 * longer Play adds volume, delay and fade-in.
 */
using UnityEngine;

public class SoundClip : MonoBehaviour
{
	public string audioID;

	public AudioItem AudioItem { get { return AudioController.GetAudioItem(audioID); }}

	public void Play()
	{
		AudioController.Play(audioID);
	}

	public void Play(float volume, float fadeIn, float delay)
	{
		AudioController.Play(audioID, volume, delay).FadeIn(fadeIn);
	}

	public void Stop()
	{
		AudioController.Stop(audioID);
	}
}
