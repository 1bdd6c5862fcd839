/// <summary>
/// Tells whether a tile's current data type is ItemHolder.
/// </summary>
public class PuzzleHelper
{
	public static bool IsItemHolder(PuzzleTile tile)
	{
		return tile.data.type == PuzzleTileType.ItemHolder;
	}
}
