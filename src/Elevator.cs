using DG.Tweening;
using UnityEngine;

// Active, the elevator is level with the board; inactive, it is lowered by HEIGHT
public class Elevator : BaseMachine
{
	public float HEIGHT = 1.5f;

	protected override void OnInitialized()
	{
		base.OnInitialized();
		UpdateState(true);
	}

	protected override void OnActivated(bool initialState = false)
	{
		Move(initialState);
	}

	protected override void OnDeactivated(bool initialState = false)
	{
		Move(initialState);
	}

	// What stands on the elevator goes up and down with it
	private void Move(bool instant)
	{
		Vector3 position = PuzzleTilesManager.instance.GetPositionFromCoordinate(_data.coordinate);
		position.y = _data.isActive ? 0 : -HEIGHT;

		if (instant)
		{
			transform.position = position;
		}
		else
		{
			transform.DOMove(position, 0.3f);

			PuzzleEntity passenger = PuzzleEntitiesManager.instance.GetMovable(_assignedTile);
			if (passenger) passenger.MoveTo(position);
		}
	}
}
