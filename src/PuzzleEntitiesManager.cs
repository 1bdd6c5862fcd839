/*
 * Builds the pieces of a board and keeps them in one list that the player's moves query and
 * update. CreateEntities spawns the player and each piece, links each machine to its trigger, and
 * only then lets each trigger set its initial state, so every link exists first. GetMovable and
 * IsWalkable answer the player's move checks. ExecuteTurn runs each turn piece before the pressure
 * pads read where things stand.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleEntitiesManager : MonoBehaviour
{
	private static PuzzleEntitiesManager _instance;
	public static PuzzleEntitiesManager instance { get { return _instance; }}
	public PuzzlePlayer player { get { return _player; }}

	private PuzzlePlayer _player;
	private List<PuzzleEntity> _entities = new List<PuzzleEntity>();

	void Awake()
	{
		_instance = this;
	}

	public void CreateEntities(PuzzleBoard board)
	{
		GameObject player = new GameObject("Player");
		player.transform.SetParent(transform);
		_player = player.AddComponent<PuzzlePlayer>();
		_player.Initialize(board.playerCoordinate);

		foreach (PuzzleEntityData data in board.entities)
		{
			PuzzleLocationCategory category = PuzzleManager.instance.location.GetCategory(data.type);
			PuzzleTile tile = PuzzleTilesManager.instance.GetTile(data.coordinate);

			Transform entityTransform = PuzzleManager.instance.pool.Spawn(category.prefab, transform);
			entityTransform.position = PuzzleTilesManager.instance.GetPositionFromCoordinate(data.coordinate);

			// A tile belongs to the piece of its own type; blocks, stones and lights only stand on it
			PuzzleEntity entity = entityTransform.GetComponent<PuzzleEntity>();
			if (tile.data.type == data.type) tile.assignedEntity = entity;

			entity.Initialize(data, tile, category);
			_entities.Add(entity);
		}

		// Machines are linked to the trigger at the coordinate their data names
		foreach (PuzzleEntity entity in _entities)
		{
			BaseMachine machine = entity as BaseMachine;
			// A machine with no trigger coordinate stays unlinked and is switched by nothing here.
			if (machine && machine.data.trigger != null)
			{
				// The tile at that coordinate must carry a BaseTrigger as its assigned entity, or
				// AddMachine is called on null.
				BaseTrigger trigger = PuzzleTilesManager.instance.GetTile(machine.data.trigger).assignedEntity as BaseTrigger;
				trigger.AddMachine(machine);
			}
		}

		foreach (PuzzleEntity entity in _entities)
		{
			BaseTrigger trigger = entity as BaseTrigger;
			if (trigger) trigger.OnInitialState();
		}
	}

	// The block or stone standing on the tile, or null
	public PuzzleEntity GetMovable(PuzzleTile tile)
	{
		foreach (PuzzleEntity entity in _entities)
		{
			// Returns the first match in list order, so only one movable is expected per tile.
			if (entity.assignedTile == tile && (entity is IMovableEntity || entity is ICarryableEntity)) return entity;
		}

		return null;
	}

	public bool IsWalkable(PuzzleTile tile)
	{
		// A coordinate off the board gives a null tile, which counts as not walkable, as do walls,
		// toggles and tiles holding a block or stone.
		if (!tile || tile.data.type == PuzzleTileType.Wall || tile.data.type == PuzzleTileType.Toggle || GetMovable(tile)) return false;

		// An open gate and a raised elevator can be crossed
		if (tile.data.type == PuzzleTileType.Gate || tile.data.type == PuzzleTileType.Elevator) return tile.assignedEntity.data.isActive;

		return true;
	}

	public void RemoveEntity(PuzzleEntity entity)
	{
		_entities.Remove(entity);
		// Dropping the data too means snapshots copied later from the level board no longer hold
		// the piece.
		LevelManager.currentLevelData.board.entities.Remove(entity.data);
	}

	// Runs after each move of the player
	public void ExecuteTurn()
	{
		foreach (PuzzleEntity entity in _entities)
		{
			ITurnEntity turnEntity = entity as ITurnEntity;
			if (turnEntity != null) turnEntity.ExecuteTurn();
		}

		// Pads update after every turn piece has acted, so they see this turn's final positions.
		UpdatePressurePads();
	}

	public void UpdatePressurePads()
	{
		foreach (PuzzleEntity entity in _entities)
		{
			PressurePad pad = entity as PressurePad;
			if (pad) pad.UpdatePressed();
		}
	}
}
