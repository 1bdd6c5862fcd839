/// <summary>
/// A tile's type and grid position. Only the type can change, and Copy gives a new object sharing
/// the immutable coordinate.
/// </summary>
public class PuzzleTileData
{
	private PuzzleTileType _type;
	private PuzzleCoordinate _coordinate;
	public PuzzleTileType type { get { return _type; }}
	public PuzzleCoordinate coordinate { get { return _coordinate; }}

	public PuzzleTileData(PuzzleTileType type, PuzzleCoordinate coordinate)
	{
		_type = type;
		_coordinate = coordinate;
	}

	public void SetType(PuzzleTileType type)
	{
		_type = type;
	}

	public PuzzleTileData Copy()
	{
		return new PuzzleTileData(_type, _coordinate);
	}
}
