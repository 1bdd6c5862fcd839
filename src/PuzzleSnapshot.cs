public class PuzzleSnapshot
{
	private PuzzleBoard _board;
	public PuzzleBoard board { get { return _board; }}

	// Keeps copies of the tiles and entities as they are now, with the player where it stands
	public void Update(PuzzleBoard board, PuzzlePlayer player)
	{
		_board = board.Copy(player.coordinate);
	}
}
