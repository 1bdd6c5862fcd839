using UnityEngine;

public class PuzzleTile : MonoBehaviour
{
	// The piece whose type the tile has (a gate, a pad, a wall...), or null
	public PuzzleEntity assignedEntity;

	private PuzzleTileData _data;
	public PuzzleTileData data { get { return _data; }}

	public void Initialize(PuzzleTileData data)
	{
		_data = data;
	}
}
