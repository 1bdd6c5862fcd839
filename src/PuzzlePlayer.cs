using DG.Tweening;
using UnityEngine;

public class PuzzlePlayer : MonoBehaviour
{
	private const float CARRY_HEIGHT = 2f;
	// The hand that a held block's ring turns to, and how far it turns each frame
	private const float HAND_HEIGHT = 1.5f;
	private const float RING_EASE = 0.2f;

	public PuzzleCoordinate coordinate { get { return _coordinate; }}
	// The grabbed block, which moves with the player
	public PuzzleEntity movableEntity { get { return _movableEntity; }}

	private PuzzleCoordinate _coordinate;
	private PuzzleEntity _movableEntity;
	private ICarryableEntity _carryableEntity;

	public void Initialize(PuzzleCoordinate coordinate)
	{
		_coordinate = coordinate;
		transform.position = PuzzleTilesManager.instance.GetPositionFromCoordinate(coordinate);
	}

	// The arrow keys step (up is toward row 0); the let-go key releases the held block, or puts the stone down
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.UpArrow)) Move(new PuzzleCoordinate(0, -1));
		if (Input.GetKeyDown(KeyCode.DownArrow)) Move(new PuzzleCoordinate(0, 1));
		if (Input.GetKeyDown(KeyCode.LeftArrow)) Move(new PuzzleCoordinate(-1, 0));
		if (Input.GetKeyDown(KeyCode.RightArrow)) Move(new PuzzleCoordinate(1, 0));

		if (Input.GetKeyDown(KeyCode.Space))
		{
			if (_movableEntity) (_movableEntity as MovableBlocker).OnRelease();
			else Release();
		}

		if (_movableEntity) _movableEntity.GetComponentInChildren<MovableBlockerRing>().OrientToHand(transform.position + Vector3.up * HAND_HEIGHT, RING_EASE);
	}

	public void Grab(PuzzleEntity entity)
	{
		_movableEntity = entity;
	}

	// Lets the block go and puts what is carried down on the player's tile
	public void Release()
	{
		if (_movableEntity) _movableEntity.GetComponentInChildren<MovableBlockerRing>().Release();
		_movableEntity = null;

		if (_carryableEntity != null)
		{
			PuzzleTile tile = PuzzleTilesManager.instance.GetTile(_coordinate);
			(_carryableEntity as PuzzleEntity).SetTile(tile);
			_carryableEntity.MoveTo(tile.transform.position);
			_carryableEntity = null;

			PuzzleEntitiesManager.instance.UpdatePressurePads();
		}
	}

	// Lifts the entity off its tile and carries it above the player
	public void PickUp(ICarryableEntity carryable)
	{
		_carryableEntity = carryable;
		(carryable as PuzzleEntity).SetTile(null);
		carryable.MoveTo(transform.position + Vector3.up * CARRY_HEIGHT);
	}

	public void Shoot(IShootableEntity target)
	{
		Vector3 targetPosition = (target as Component).transform.position;

		target.Shot();
		PuzzleEffectsManager.instance.SpawnEffect(PuzzleLocation.Effect.BulletSpark, target.GetHitPoint(targetPosition), Quaternion.identity);
	}

	// One step onto a neighbouring tile, pushing or pulling the grabbed block along; it starts a
	// turn, and reaching the exit ends the level
	public bool Move(PuzzleCoordinate direction)
	{
		PuzzleTilesManager tiles = PuzzleTilesManager.instance;
		PuzzleEntitiesManager entities = PuzzleEntitiesManager.instance;

		PuzzleTile tile = tiles.GetTile(_coordinate.Add(direction));
		PuzzleTile blockTile = _movableEntity ? tiles.GetTile(_movableEntity.assignedTile.data.coordinate.Add(direction)) : null;

		bool canMove = entities.IsWalkable(tile) || (_movableEntity && tile == _movableEntity.assignedTile);
		if (!canMove || (_movableEntity && !entities.IsWalkable(blockTile))) return false;

		if (_movableEntity)
		{
			_movableEntity.SetTile(blockTile);
			_movableEntity.MoveTo(blockTile.transform.position);
		}

		_coordinate = tile.data.coordinate;
		LevelManager.currentLevelData.board.SetPlayerCoordinate(_coordinate);
		transform.DOMove(tile.transform.position, PuzzleEntity.MOVE_DURATION);

		if (_carryableEntity != null) _carryableEntity.MoveTo(tile.transform.position + Vector3.up * CARRY_HEIGHT);

		entities.ExecuteTurn();

		if (tile.data.type == PuzzleTileType.Exit) PuzzleManager.instance.EndLevel();

		return true;
	}
}
