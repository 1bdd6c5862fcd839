/*
 * A pooled particle effect: on OnSpawned it plays, then returns itself to the puzzle pool after
 * duration seconds.
 */
using System.Collections;
using UnityEngine;

public class PuzzleBaseEffect : MonoBehaviour
{
	public ParticleSystem particles;
	public float duration = 2f;

	void OnSpawned()
	{
		particles.Play();
		StartCoroutine(DespawnWhenDone());
	}

	private IEnumerator DespawnWhenDone()
	{
		yield return new WaitForSeconds(duration);
		PuzzleManager.instance.pool.Despawn(transform);
	}
}
