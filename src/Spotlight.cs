/*
 * Runs a spotlight machine that moves one step per turn, in a direction derived from the player's
 * last move according to its spotlight mode. It can also turn its projector in 45-degree steps.
 * Reaching a dock whose rotation and id match hands activation to that dock and switches the
 * spotlight off. Tiles under the spotlight get their shadow receivers turned on when it arrives,
 * and the previous tile's receiver is turned off once the move tween ends. Snapshots store
 * rotation, activation, coordinate and dock; loading restores all but the dock, which is found
 * again from the tile.
 */
using UnityEngine;
using DG.Tweening;

public class Spotlight : BaseMachine, ITurnEntity
{
	public ShadowProjector projector;
	public Transform spotlightEffect;

	/// <summary>
	/// When the spotlight moves off the board, this may name a coordinate with no tile, and
	/// _currentTile is then null.
	/// </summary>
	private PuzzleCoordinate _coordinate;
	public PuzzleCoordinate coordinate
	{
		get { return _coordinate; }
	}

	/// <summary>
	/// The player's coordinate as of the previous turn; the difference from it is the move the
	/// spotlight reacts to. Activation, init and snapshot load reset it, so moves made meanwhile
	/// are not replayed.
	/// </summary>
	private PuzzleCoordinate _playerLastCoordinate;
	private PuzzleTile _currentTile;
	private PuzzleTile _previousTile;

	/// <summary>
	/// Non-null once docked; ExecuteTurn does nothing while it is set.
	/// </summary>
	private SpotlightDock _dock;

	/// <summary>
	/// Set only in OnInitialized, when the starting rotation is above zero.
	/// </summary>
	private bool _shouldRotate;
	private int _currentRotation;

	Vector3 _beamInitialPosition;
	private bool allowOffBoard = true;

	private bool _snapshotIsActive;
	private int _snapshotRotation;
	private PuzzleCoordinate _snapshotCoordinate;
	private SpotlightDock _snapshotDock;
	private PuzzleEntityData _snapshotData = null;

	void OnLevelPreparing()
	{
		_currentTile = PuzzleTilesManager.instance.GetTile(_coordinate);
		CheckInitialActivation();
	}

	public void SaveSnapshot()
	{
		_snapshotIsActive = _data.isActive;
		_snapshotRotation = _data.spotlightRotation;
		_snapshotCoordinate = coordinate;
		_snapshotDock = _dock;
	}

	public void LoadSnapshot()
	{
		_data.SetSpotlightRotation(_snapshotRotation);
		_data.SetActive(_snapshotIsActive);

		_coordinate = _snapshotCoordinate;

		// Cleared so that CheckInitialActivation can re-dock from the restored tile instead of
		// using the saved dock.
		_dock = null;
		_playerLastCoordinate = LevelManager.currentLevelData.board.playerCoordinate;
		_currentTile = PuzzleTilesManager.instance.GetTile(_coordinate);

		transform.position = SpotlightManager.instance.GetPositionFromCoordinate(_coordinate);

		if (_data.spotlightRotation > 0)
		{
			SetRotation();
		}

		CheckInitialActivation();
	}

	public void ExecuteTurn()
	{
		if (_dock == null && _data.isActive)
		{
			PuzzleCoordinate direction = null;

			PuzzleCoordinate playerCoord = PuzzleEntitiesManager.instance.player.coordinate;
			PuzzleCoordinate playerMove = playerCoord.Subtract(_playerLastCoordinate);

			if (_playerLastCoordinate != playerCoord)
			{
				// Mode 1 uses the inverted move, 2 its inverted y, 3 its inverted x, 4 the move
				// itself, 5 its y, 6 its x, 7 the move's x with the inverted y, and 8 the inverted
				// x with the move's y. For example, a player move from (2,3) to (2,4) gives (0,1);
				// mode 5 then yields (0,1), and mode 6 yields (0,0), which keeps the spotlight in
				// place while still running the tween.
				if (_data.spotlight == 1)
				{
					direction = playerMove.Inverse();
				}
				else if (_data.spotlight == 2)
				{
					PuzzleCoordinate c = playerMove.Inverse();
					direction = new PuzzleCoordinate(0, c.y);
				}
				else if (_data.spotlight == 3)
				{
					PuzzleCoordinate c = playerMove.Inverse();
					direction = new PuzzleCoordinate(c.x, 0);
				}
				else if (_data.spotlight == 4)
				{
					direction = playerCoord.Subtract(_playerLastCoordinate);
				}
				else if (_data.spotlight == 5)
				{
					direction = new PuzzleCoordinate(0, playerMove.y);
				}
				else if (_data.spotlight == 6)
				{
					direction = new PuzzleCoordinate(playerMove.x, 0);
				}
				else if (_data.spotlight == 7)
				{
					PuzzleCoordinate c = playerMove.Inverse();
					direction = new PuzzleCoordinate(playerMove.x, c.y);
				}
				else if (_data.spotlight == 8)
				{
					PuzzleCoordinate c = playerMove.Inverse();
					direction = new PuzzleCoordinate(c.x, playerMove.y);
				}

				PuzzleCoordinate nextCoordinate = _coordinate.Add(direction);

				// Recorded before moving, so the next turn measures the player's move from here.
				_playerLastCoordinate = playerCoord;

				if (_shouldRotate)
				{
					// A positive x or y turns counter-clockwise, which lowers the rotation. Any
					// other direction, including (0,0), turns clockwise.
					if (direction.x > 0 || direction.y > 0)
					{
						Rotate(false); // going counter-clockwise
					}
					else
					{
						Rotate(true); // going clockwise
					}
				}
				if (!allowOffBoard)
				{
					// On this path the spotlight moves only when the target coordinate has a tile.
					if (PuzzleTilesManager.instance.GetTile(nextCoordinate) != null)
					{
						_coordinate = _coordinate.Add(direction);

						_previousTile = _currentTile;
							
						_currentTile = PuzzleTilesManager.instance.GetTile(_coordinate);

						CheckNextTile();

						transform.DOMove(PuzzleTilesManager.instance.GetPositionFromCoordinate(_coordinate), MOVE_DURATION).SetEase(Ease.OutCubic)
						.OnComplete(OnMoveComplete);

						SpotlightManager.instance.SetShadowRecieverActive(new Vector2(_currentTile.data.coordinate.x, _currentTile.data.coordinate.y), true);
					}
				}
				else
				{
					// Here the spotlight may leave the board. With no tile, the dock check and the
					// shadow receiver are skipped, and SpotlightManager supplies the world
					// position.
					_coordinate = _coordinate.Add(direction);

					_previousTile = _currentTile;

					_currentTile = PuzzleTilesManager.instance.GetTile(_coordinate);
					if(_currentTile)
					{
						CheckNextTile();
						SpotlightManager.instance.SetShadowRecieverActive(new Vector2(_currentTile.data.coordinate.x, _currentTile.data.coordinate.y), true);
					}

					transform.DOMove(SpotlightManager.instance.GetPositionFromCoordinate(_coordinate), MOVE_DURATION).SetEase(Ease.OutCubic)
					.OnComplete(OnMoveComplete);
				}
			}
		}
	}

	protected override void OnInitialized ()
	{
		base.OnInitialized();

		// The starting coordinate comes from where the spotlight was placed in the scene.
		_coordinate = PuzzleTilesManager.instance.GetCoordinateFromPosition(transform.position);
		_playerLastCoordinate = LevelManager.currentLevelData.board.playerCoordinate;

		if (!_data.isActive)
		{
			_assetModel.gameObject.SetActive(false);
		}

		if (_data.spotlightRotation > 0)
		{
			_shouldRotate = true;
			SetRotation();
		}
	}

	protected override void OnActivated (bool initialState = false)
	{
		base.OnActivated(initialState);

		_playerLastCoordinate = LevelManager.currentLevelData.board.playerCoordinate;
		_assetModel.gameObject.SetActive(true);
		projector.gameObject.SetActive(true);
		spotlightEffect.gameObject.SetActive(true);

		// Killing tweens cancels a pending slide-out from OnDeactivated, whose DeactivateBeam
		// completion would otherwise hide the beam that was just restored.
		spotlightEffect.DOKill();
		spotlightEffect.localPosition = new Vector3(0, 0, 30);
		spotlightEffect.DOLocalMove(Vector3.zero, 0.5f).SetEase(Ease.OutQuad);
	}

	protected override void OnDeactivated (bool initialState = false)
	{
		base.OnDeactivated(initialState);

		_assetModel.gameObject.SetActive(false);
		projector.gameObject.SetActive(false);

		// The beam waits 0.5 s, slides out to local z 30 over 0.5 s, and is then hidden by
		// DeactivateBeam.
		spotlightEffect.DOLocalMove(new Vector3(0, 0, 30), 0.5f).SetEase(Ease.OutQuad)
		.OnComplete(DeactivateBeam)
		.SetDelay(0.5f);
	}

	void CheckInitialActivation()
	{
		if (_currentTile)
		{	
			if (_currentTile.data.type == PuzzleTileType.SpotlightDock)
			{
				SpotlightDock dock = _currentTile.assignedEntity as SpotlightDock;
				// Unlike CheckNextTile, this check does not compare rotation or spotlight id
				// before docking.
				if (dock.ShouldActivate())
				{
					_dock = _currentTile.assignedEntity as SpotlightDock;
					_dock.Activate(true);
					_dock.ResetJustActiveMachines();
				}
			}
			
			SpotlightManager.instance.SetShadowRecieverActive(new Vector2(_currentTile.data.coordinate.x, _currentTile.data.coordinate.y), true);
		}
		if (!data.isActive)
		{
			projector.gameObject.SetActive(false);
			spotlightEffect.gameObject.SetActive(false);
		}
	}

	void CheckNextTile()
	{
		if (_currentTile.data.type == PuzzleTileType.SpotlightDock)
		{
			SpotlightDock dock = _currentTile.assignedEntity as SpotlightDock;

			// The dock must be inactive, willing to activate, and match this spotlight in both
			// rotation and spotlight id. On a match, the dock activates and this spotlight
			// switches itself off.
			if (!dock.data.isActive && dock.ShouldActivate())
			{
				// check for spotlight rotation first -- if it fits then
				// we can activate this dock
				if (dock.data.spotlightRotation == _data.spotlightRotation)
				{
					if (dock.data.spotlightId == _data.spotlightId)
					{
						_dock = dock;
						_dock.Activate(false, true);
                        _data.SetActive(false);
						UpdateState(false);
					}
				}
			}
		}
	}

	void SetRotation()
	{
		// Rotation values 1 to 8 map to 0 through 315 degrees in 45-degree steps; for example, 3
		// gives 90 degrees.
		projector.transform.rotation = Quaternion.Euler(new Vector3(0, (_data.spotlightRotation - 1) * 45, 0));
	}

	void Rotate(bool clockWise)
	{
		if (clockWise) 
		{
			_data.SetSpotlightRotation(_data.spotlightRotation + 1);

			// Rotating clockwise from 8 wraps to 1, and counter-clockwise from 1 wraps to 8.
			if (_data.spotlightRotation > 8)
			{
				_data.SetSpotlightRotation(1);
			}
		} 
		else 
		{
			_data.SetSpotlightRotation(_data.spotlightRotation - 1);

			if (_data.spotlightRotation < 1)
			{
				_data.SetSpotlightRotation(8);
			}
		}

		SetRotation ();
	}

	public void DeactivateBeam()
	{
		spotlightEffect.gameObject.SetActive(false);
	}

	void OnMoveComplete()
	{
		// The previous tile's receiver is turned off only after the tween ends. It is null when
		// the spotlight came from off the board.
		if (_previousTile)
		{
			SpotlightManager.instance.SetShadowRecieverActive(new Vector2(_previousTile.data.coordinate.x, _previousTile.data.coordinate.y), false);
		}
	}
}
