/*
 * Builds a PuzzleBoard either by parsing level text or by copying a snapshot's board.
 */
using System;
using System.Collections.Generic;

public class PuzzleLevelData
{
	private PuzzleBoard _board;
	public PuzzleBoard board { get { return _board; }}

	// Lines: "player x y", "row <one character a tile>" from the top row down, and one
	// "Type x y [key=value ...]" line an entity
	public PuzzleLevelData(string data)
	{
		// Stays null if the text has no player line.
		PuzzleCoordinate player = null;
		List<PuzzleTileData> tiles = new List<PuzzleTileData>();
		List<PuzzleEntityData> entities = new List<PuzzleEntityData>();
		int width = 0;
		int height = 0;

		foreach (string line in data.Split('\n'))
		{
			// Splitting also on tabs and \r handles indentation and Windows line ends. Empty lines
			// give no parts.
			string[] parts = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) continue;

			if (parts[0] == "player")
			{
				player = new PuzzleCoordinate(int.Parse(parts[1]), int.Parse(parts[2]));
			}
			else if (parts[0] == "row")
			{
				// Width becomes the last row's length. A character's index in TILE_CHARS is its
				// type, e.g. 'W' at 6 is Wall. An unknown character gives -1.
				width = parts[1].Length;
				for (int x = 0; x < width; x++)
				{
					tiles.Add(new PuzzleTileData((PuzzleTileType)PuzzleBoard.TILE_CHARS.IndexOf(parts[1][x]), new PuzzleCoordinate(x, height)));
				}
				height++;
			}
			else
			{
				// Any other first word starts an entity line.
				entities.Add(new PuzzleEntityData(parts));
			}
		}

		_board = new PuzzleBoard(width, height, player, tiles, entities);
	}

	public PuzzleLevelData(PuzzleSnapshot snapshot)
	{
		// Copying keeps later play from changing the snapshot's board.
		_board = snapshot.board.Copy(snapshot.board.playerCoordinate);
	}
}
