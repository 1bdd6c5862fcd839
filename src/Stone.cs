/*
 * Holds a carryable stone. At level preparation it presses a pressure pad beneath it. A player
 * standing adjacent can pick it up by tapping, but only when the stone's tile counts as an item
 * holder. Its handle transform is exposed as the object a carrier attaches to. Reset restores
 * saved data and snaps the stone back onto its tile.
 */
using UnityEngine;
using DG.Tweening;

public class Stone : PuzzleEntity, ICarryableEntity, IInteractableEntity
{
	private Transform _carryableObject;

	public PuzzleTileType carryableType
	{
		get { return _data.type; }
	}

	public Transform carryableObject
	{
		get { return _carryableObject; }
	}

	void OnLevelPreparing()
	{
		CheckInitialActivation();
	}

	public override void Reset(PuzzleEntityData entityData)
	{
		_data.SetActive(entityData.isActive);
		_data.SetState(entityData.state);
		transform.position = PuzzleTilesManager.instance.GetPositionFromCoordinate(_assignedTile.data.coordinate);
	}

	protected override void OnInitialized ()
	{
		base.OnInitialized();

		// The handle is searched for by name anywhere under the model, so the model needs a child
		// named Handle.
		_carryableObject = _assetModel.FindDeepChild("Handle");
	}

	void CheckInitialActivation()
	{
        if (_assignedTile.data.type == PuzzleTileType.PressurePad)
		{
			BaseTrigger trigger = _assignedTile.assignedEntity as BaseTrigger;
			trigger.Activate(true);
			trigger.ResetJustActiveMachines();
		}
	}

	public void OnTap (bool isPlayerAdjacent)
	{
		if (isPlayerAdjacent && PuzzleHelper.IsItemHolder(_assignedTile))
		{
			PuzzleEntitiesManager.instance.player.PickUp(this);

			if (TutorialManager.HasTutorial())
			{
				TutorialManager.ExecuteTapInput(this);
			}
		}
	}

	/// <summary>
	/// The explicit interface members forward to the entity's own MoveTo, gameObject, transform and
	/// data.
	/// </summary>
	void ICarryableEntity.MoveTo(Vector3 position)
	{
		MoveTo(position);
	}

	GameObject ICarryableEntity.gameObject { get { return gameObject; } }
	Transform ICarryableEntity.transform { get { return transform; } }
	PuzzleEntityData ICarryableEntity.data { get { return data; } }
}
