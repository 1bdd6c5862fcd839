using DG.Tweening;
using UnityEngine;

// Active, the gate is open: its bars sink into the floor and the tile can be walked on
public class Gate : BaseMachine
{
	private const float DEPTH = 2f;

	// Set while a block holds the gate; cleared when its trigger activates it
	public bool waitingToActivate;

	protected override void OnInitialized()
	{
		base.OnInitialized();
		UpdateState(true);
	}

	protected override void OnActivated(bool initialState = false)
	{
		waitingToActivate = false;
		MoveBars(initialState);
	}

	protected override void OnDeactivated(bool initialState = false)
	{
		MoveBars(initialState);
	}

	private void MoveBars(bool instant)
	{
		Vector3 position = new Vector3(0, _data.isActive ? -DEPTH : 0, 0);

		// A move still running would carry the bars past an instant change
		_assetModel.DOKill();
		if (instant) _assetModel.localPosition = position;
		else _assetModel.DOLocalMove(position, 0.3f).SetEase(Ease.OutQuad);
	}
}
