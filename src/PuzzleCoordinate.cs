/// <summary>
/// An immutable grid position; Add, Subtract and Inverse return new instances. == compares x and y,
/// two nulls are equal and one null is not, and Equals uses it, so equal coordinates match as
/// dictionary keys. Hash example: (1,2) gives 1*397 ^ 2 = 399.
/// </summary>
public class PuzzleCoordinate
{
	private int _x;
	private int _y;
	public int x { get { return _x; }}
	public int y { get { return _y; }}

	public PuzzleCoordinate(int x, int y)
	{
		_x = x;
		_y = y;
	}

	public PuzzleCoordinate Add(PuzzleCoordinate other)
	{
		return new PuzzleCoordinate(_x + other.x, _y + other.y);
	}

	public PuzzleCoordinate Subtract(PuzzleCoordinate other)
	{
		return new PuzzleCoordinate(_x - other.x, _y - other.y);
	}

	public PuzzleCoordinate Inverse()
	{
		return new PuzzleCoordinate(-_x, -_y);
	}

	public static bool operator ==(PuzzleCoordinate a, PuzzleCoordinate b)
	{
		if (ReferenceEquals(a, b)) return true;
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(PuzzleCoordinate a, PuzzleCoordinate b)
	{
		return !(a == b);
	}

	public override bool Equals(object other)
	{
		return this == other as PuzzleCoordinate;
	}

	public override int GetHashCode()
	{
		return _x * 397 ^ _y;
	}
}
