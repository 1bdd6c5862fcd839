using System;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleBoard
{
	// One character a tile type, in the order of PuzzleTileType
	public const string TILE_CHARS = ".HXBSTWLDPGE";

	private int _boardWidth;
	private int _boardHeight;
	private PuzzleCoordinate _playerCoordinate;
	private List<PuzzleTileData> _tiles;
	private List<PuzzleEntityData> _entities;

	public int boardWidth { get { return _boardWidth; }}
	public int boardHeight { get { return _boardHeight; }}
	public PuzzleCoordinate playerCoordinate { get { return _playerCoordinate; }}
	public List<PuzzleTileData> tiles { get { return _tiles; }}
	public List<PuzzleEntityData> entities { get { return _entities; }}

	public PuzzleBoard(int boardWidth, int boardHeight, PuzzleCoordinate playerCoordinate, List<PuzzleTileData> tiles, List<PuzzleEntityData> entities)
	{
		_boardWidth = boardWidth;
		_boardHeight = boardHeight;
		_playerCoordinate = playerCoordinate;
		_tiles = tiles;
		_entities = entities;
	}

	// The player keeps it where it stands as it moves
	public void SetPlayerCoordinate(PuzzleCoordinate coordinate)
	{
		_playerCoordinate = coordinate;
	}

	public PuzzleBoard Copy(PuzzleCoordinate playerCoordinate)
	{
		return new PuzzleBoard(_boardWidth, _boardHeight, playerCoordinate, _tiles.ConvertAll(t => t.Copy()), _entities.ConvertAll(e => e.Copy()));
	}

	// Prints the tiles with the blocks, stones and lights over them and the player as @
	public void DebugBoard()
	{
		char[][] rows = new char[_boardHeight][];
		for (int y = 0; y < _boardHeight; y++) rows[y] = new char[_boardWidth];

		foreach (PuzzleTileData t in _tiles) rows[t.coordinate.y][t.coordinate.x] = TILE_CHARS[(int)t.type];
		foreach (PuzzleEntityData e in _entities)
		{
			// The other pieces are drawn by their tiles
			if (e.type == PuzzleTileType.MovableBlocker || e.type == PuzzleTileType.Stone || e.type == PuzzleTileType.Spotlight)
			{
				rows[e.coordinate.y][e.coordinate.x] = TILE_CHARS[(int)e.type];
			}
		}
		rows[_playerCoordinate.y][_playerCoordinate.x] = '@';

		Debug.Log(string.Join("\n", Array.ConvertAll(rows, r => new string(r))));
	}
}
