/*
 * Spawns the current location's effect prefab of the given kind from the puzzle pool, parents it
 * here and places it. The last Awake sets instance.
 */
using UnityEngine;

public class PuzzleEffectsManager : MonoBehaviour
{
	private static PuzzleEffectsManager _instance;
	public static PuzzleEffectsManager instance { get { return _instance; }}

	void Awake()
	{
		_instance = this;
	}

	public void SpawnEffect(PuzzleLocation.Effect type, Vector3 position, Quaternion rotation)
	{
		Transform effect = PuzzleManager.instance.pool.Spawn(PuzzleManager.instance.location.GetEffect(type).effect.transform, transform);
		effect.position = position;
		effect.rotation = rotation;
	}
}
