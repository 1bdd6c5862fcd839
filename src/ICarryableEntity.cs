/*
 * What a carriable entity exposes: its tile type, the carried object, a move, and its data.
 */
using UnityEngine;

public interface ICarryableEntity
{
	PuzzleTileType carryableType { get; }
	Transform carryableObject { get; }
	void MoveTo(Vector3 position);
	GameObject gameObject { get; }
	Transform transform { get; }
	PuzzleEntityData data { get; }
}
