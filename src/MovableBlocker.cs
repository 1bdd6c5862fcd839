/*
 * Keeps a grabbable block on the puzzle board. At level preparation it presses a pressure pad
 * beneath it, or holds an active gate under it closed. Reset restores saved data and snaps it back
 * onto its tile, with a height that depends on that tile. Blocks whose starting state is above
 * zero show an extra mesh and step through shaded states on each turn in which the player is
 * holding them. A tap or grab from an adjacent player hands the block to the player's Grab.
 */
using UnityEngine;
using DG.Tweening;

public class MovableBlocker : PuzzleEntity, IInteractableEntity, IMovableEntity, ITurnEntity
{
	/// <summary>
	/// Set once in OnInitialized from the starting state; it gates both the extra mesh and the
	/// per-turn state cycling.
	/// </summary>
	private bool _updateTurn;

	private float initialYPosition;

	private void OnLevelPreparing ()
	{
		CheckInitialActivation();
	}

	public override void Reset(PuzzleEntityData entityData)
	{
		_data.SetActive(entityData.isActive);
		_data.SetState(entityData.state);

		// Stops any running tween, so a movement still in flight cannot overwrite the snapped
		// position.
		transform.DOKill();
		transform.position = PuzzleTilesManager.instance.GetPositionFromCoordinate(_assignedTile.data.coordinate);

		if (_assignedTile.data.type == PuzzleTileType.Gate)
		{
			Gate gate = _assignedTile.assignedEntity as Gate;

			if (gate.data.isActive)
			{
				// temporarily mask the gate as deactive.
				// only activate it when pressure pad is stepped on
				gate.data.SetActive(false);
				gate.waitingToActivate = true;
				gate.UpdateState(true);
			}
		}

		Vector3 targetPosition = transform.position;
		// An active elevator keeps the block at ground height, and an inactive one lowers it by
		// the elevator's HEIGHT. For example, with HEIGHT 1 the block ends at y -1.
		if (_assignedTile.data.type == PuzzleTileType.Elevator)
		{
			Elevator elevator = _assignedTile.assignedEntity as Elevator;
			if (elevator.data.isActive)
			{
				targetPosition.y = 0;
			}
			else
			{
				targetPosition.y = -elevator.HEIGHT;
			}
		}
		else
		{
			targetPosition.y = 0;
		}

		transform.position = targetPosition;

		UpdateState();

	}

	public void ExecuteTurn()
	{
		if (_updateTurn)
		{
			// The state advances only while the player's grabbed entity is this block, so it moves
			// one step per turn of being held.
			if ((PuzzleEntitiesManager.instance.player.movableEntity != null) && (PuzzleEntitiesManager.instance.player.movableEntity == this))
			{
				IncrementState();
				UpdateState();
			}
		}
	}

	protected override void OnInitialized()
	{
		base.OnInitialized();

		_glowValue = 0.15f;
		
		// With a starting state of 0 the block never cycles, because IncrementState only runs when
		// this is true.
		_updateTurn = (_data.state > 0);

		if (_updateTurn)
		{
			_assetDefinition.extraMeshes[0].gameObject.SetActive(true);
			UpdateState();
		}
		else
		{
			_assetDefinition.extraMeshes[0].gameObject.SetActive(false);
		}

		initialYPosition = transform.position.y;
	}

	void CheckInitialActivation()
	{
		if (_assignedTile.data.type == PuzzleTileType.PressurePad)
		{
			BaseTrigger trigger = _assignedTile.assignedEntity as BaseTrigger;
			trigger.Activate(true);
			trigger.ResetJustActiveMachines();
		}
		else if (_assignedTile.data.type == PuzzleTileType.Gate)
		{
			Gate gate = _assignedTile.assignedEntity as Gate;
			if (gate.data.isActive)
			{
				gate.data.SetActive(false);
				gate.waitingToActivate = true;
			}
		}
	}

	/// <summary>
	/// Wraps to 1 rather than 0, so a cycling block never reaches state 0 again. For example, with
	/// statesCount 5 the states run 1, 2, 3, 4, then back to 1.
	/// </summary>
	void IncrementState()
	{
		int newState = _data.state;

		newState++;
		if (newState >= _data.statesCount)
		{
			newState = 1;
		}

		_data.SetState(newState);
	}

	/// <summary>
	/// States 1 to 4 give progressively darker greys; any other state, including 0, keeps white.
	/// </summary>
	void UpdateState()
	{
		Color stateColor = Color.white;
		switch (_data.state)
		{
			case 1:
				stateColor = new Color(0.9f, 0.9f, 0.9f);
				break;
			case 2:
				stateColor = new Color(0.6f, 0.6f, 0.6f);
				break;
			case 3:
				stateColor = new Color(0.3f, 0.3f, 0.3f);
				break;
			case 4:
				stateColor = new Color(0.0f, 0.0f, 0.0f);
				break;
		}

		_assetDefinition.SetExtra(stateColor);
	}

	public void OnTap(bool isPlayerAdjacent)
	{
		if (isPlayerAdjacent)
		{
			// We're overriding the behaviour of "OnTap" to perform "OnGrab" instead.
			OnGrab(true);

			if (TutorialManager.HasTutorial())
			{
				TutorialManager.ExecuteTapInput(this);
			}
		}
	}

	public void OnGrab(bool isPlayerAdjacent)
	{
		if (isPlayerAdjacent)
		{
			PuzzleEntitiesManager.instance.player.Grab(this);
		}
	}

	public void OnRelease()
	{
		PuzzleEntitiesManager.instance.player.Release();
	}
}
