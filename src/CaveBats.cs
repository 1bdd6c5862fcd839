using DG.Tweening;
using UnityEngine;

// One bat emitter of a CaveBatsGroup
public class CaveBats : MonoBehaviour
{
	public ParticleSystem particles;
	public SoundClip sound;
	public float flightDuration = 6f;
	public CaveBatsGroup caveBatsGroup;

	private Tween _flight;

	public void Emit()
	{
		particles.Play();
		sound.Play();

		// When the flight is over the group sends the next bats
		_flight = DOVirtual.DelayedCall(flightDuration, caveBatsGroup.NextBats);
	}

	public void StopEmit()
	{
		particles.Stop();

		if (_flight != null)
		{
			_flight.Kill();
			_flight = null;
		}
	}

	public void MuteBats()
	{
		sound.Stop();
	}
}
