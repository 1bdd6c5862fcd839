/*
 * Shows bat emitters one at a time. Awake links each emitter back to this group, hides them all,
 * and schedules the first NextBats after a random delay. NextBats stops and hides the current
 * emitter, then turns on a randomly chosen one that differs from the last whenever more than one
 * exists. StopEmit cancels the pending first flight, then hides and mutes every emitter.
 */
using DG.Tweening;
using UnityEngine;

public class CaveBatsGroup : MonoBehaviour
{
	public CaveBats[] batEmitters;
	
	public int initialMinimumDelay = 10;
	public int initialMaximumDelay = 30;

	private int last = -1;
	private CaveBats current;
	private Tween firstFlight;

	void Awake ()
	{
		SetUp();
		HideAll();

		// The int range excludes the maximum, so the default values give a whole-second delay of
		// 10 to 29.
		firstFlight = DOVirtual.DelayedCall(Random.RandomRange(initialMinimumDelay, initialMaximumDelay), NextBats);
	}
	
	void SetUp ()
	{
		foreach(CaveBats bat in batEmitters)
		{
			bat.caveBatsGroup = this;
		}
	}

	public void NextBats ()
	{
		if (current != null) 
		{
			current.StopEmit();
			current.gameObject.SetActive(false);
		}
		
		int index = GetNextIndex();
		last = index;
		
		current = batEmitters[index];
		current.gameObject.SetActive(true);
		
		current.Emit();
	}
	
	private int GetNextIndex ()
	{
		var index = Random.Range(0, batEmitters.Length);
		
		// Rerolls until the index differs from the last one; with a single emitter the same index
		// is allowed again.
		if (index == last && batEmitters.Length > 1)
		{
			return GetNextIndex();
		}
		
		return index;
	}
	
	private void HideAll ()
	{
		foreach(CaveBats bat in batEmitters)
		{
			bat.StopEmit();
			bat.gameObject.SetActive(false);
		}
	}
	
	private void MuteAll ()
	{
		foreach(CaveBats bat in batEmitters)
		{
			bat.MuteBats();
		}
	}
	
	public void StopEmit ()
	{
		firstFlight.Kill();
		HideAll();
		MuteAll();
	}
}
