using UnityEngine;

public class PuzzleTilesManager : MonoBehaviour
{
	// As SpotlightManager lays the board: 2.25 units apart, rows along -z
	private const float TILE_SPACING = 2.25f;

	private static PuzzleTilesManager _instance;
	public static PuzzleTilesManager instance { get { return _instance; }}

	private PuzzleTile[,] _tiles;

	void Awake()
	{
		_instance = this;
	}

	public void CreateTiles(PuzzleBoard board)
	{
		_tiles = new PuzzleTile[board.boardWidth, board.boardHeight];

		foreach (PuzzleTileData data in board.tiles)
		{
			// Pieces stand on a plain floor; item holders and the exit have tiles of their own
			PuzzleTileType type = (data.type == PuzzleTileType.ItemHolder || data.type == PuzzleTileType.Exit) ? data.type : PuzzleTileType.Floor;
			PuzzleLocationCategory category = PuzzleManager.instance.location.GetCategory(type);

			Transform tile = PuzzleManager.instance.pool.Spawn(category.prefab, transform);
			tile.position = GetPositionFromCoordinate(data.coordinate);

			PuzzleLocationAsset asset = category.GetRandomAsset();
			Transform model = PuzzleManager.instance.pool.Spawn(asset.model, tile);
			model.localRotation = Quaternion.Euler(0, asset.GetRandomRotation(), 0);

			PuzzleTile puzzleTile = tile.GetComponent<PuzzleTile>();
			puzzleTile.Initialize(data);
			if (data.type == PuzzleTileType.Exit) tile.GetComponent<ExitTreasures>().SetTreasure(LevelManager.currentLevel.exitTreasure);
			_tiles[data.coordinate.x, data.coordinate.y] = puzzleTile;
		}
	}

	public PuzzleTile GetTile(PuzzleCoordinate coordinate)
	{
		if (coordinate.x < 0 || coordinate.y < 0 || coordinate.x >= _tiles.GetLength(0) || coordinate.y >= _tiles.GetLength(1))
		{
			return null;
		}

		return _tiles[coordinate.x, coordinate.y];
	}

	public Vector3 GetPositionFromCoordinate(PuzzleCoordinate coordinate)
	{
		return new Vector3(coordinate.x * TILE_SPACING, 0, -coordinate.y * TILE_SPACING);
	}

	public PuzzleCoordinate GetCoordinateFromPosition(Vector3 position)
	{
		return new PuzzleCoordinate(Mathf.RoundToInt(position.x / TILE_SPACING), Mathf.RoundToInt(-position.z / TILE_SPACING));
	}

	// Takes the tile's piece off and leaves a plain floor. despawnEntity hides the piece,
	// removeData drops it from the level data, so a snapshot no longer holds it.
	public void ClearTile(PuzzleTile tile, bool despawnEntity, bool removeData)
	{
		PuzzleEntity entity = tile.assignedEntity;

		if (entity)
		{
			if (despawnEntity) PuzzleManager.instance.pool.Despawn(entity.transform);
			if (removeData) PuzzleEntitiesManager.instance.RemoveEntity(entity);
		}

		tile.assignedEntity = null;
		tile.data.SetType(PuzzleTileType.Floor);
	}
}
