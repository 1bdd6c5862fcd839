/*
 * Base for board pieces. Initialize stores the data, tile and location category, then calls
 * OnInitialized, which spawns a random model of the category from the puzzle pool under the entity
 * with a random Y rotation. Subclasses can override either choice. SetTile and MoveTo keep the
 * data and the view in step, moving by DOTween over MOVE_DURATION. Taps reach only
 * IInteractableEntity pieces.
 */
using DG.Tweening;
using UnityEngine;

public class PuzzleEntity : MonoBehaviour
{
	public const float MOVE_DURATION = 0.15f;

	public PuzzleEntityData data { get { return _data; }}
	public PuzzleTile assignedTile { get { return _assignedTile; }}

	protected PuzzleEntityData _data;
	protected PuzzleTile _assignedTile;
	protected PuzzleLocationCategory _category;
	protected PuzzleLocationAsset _asset;
	protected Transform _assetModel;
	protected AssetModelDefinition _assetDefinition;
	protected float _glowValue;
	protected BoxCollider _collider;

	public void Initialize(PuzzleEntityData data, PuzzleTile tile, PuzzleLocationCategory category)
	{
		_data = data;
		_assignedTile = tile;
		_category = category;

		OnInitialized();
	}

	// The tile the entity stands on; null while it is carried
	public void SetTile(PuzzleTile tile)
	{
		_assignedTile = tile;
		// A null tile leaves the data's last coordinate in place.
		if (tile) _data.SetCoordinate(tile.data.coordinate);
	}

	public void MoveTo(Vector3 position)
	{
		transform.DOMove(position, MOVE_DURATION);
	}

	// A tap on a piece that answers taps; adjacent is one step up, down, left or right of the player
	void OnMouseDown()
	{
		IInteractableEntity interactable = this as IInteractableEntity;
		if (interactable == null) return;

		// Example: piece (3,2), player (2,2) gives offset (1,0), sum 1, so adjacent. A diagonal
		// (3,3) gives 2. A carried piece has no tile, so it is never adjacent.
		PuzzleCoordinate offset = _assignedTile ? _assignedTile.data.coordinate.Subtract(PuzzleEntitiesManager.instance.player.coordinate) : null;
		interactable.OnTap(offset != null && Mathf.Abs(offset.x) + Mathf.Abs(offset.y) == 1);
	}

	public virtual void Reset(PuzzleEntityData entityData)
	{
		_data.SetActive(entityData.isActive);
		_data.SetState(entityData.state);
	}

	protected virtual void OnInitialized()
	{
		_asset = GetLocationAsset(_category);
		_assetModel = PuzzleManager.instance.pool.Spawn(_asset.model, transform);
		_assetModel.localRotation = Quaternion.Euler(0, GetLocationAssetRotation(), 0);
		_assetDefinition = _assetModel.GetComponent<AssetModelDefinition>();
		_collider = GetComponent<BoxCollider>();
	}

	protected virtual PuzzleLocationAsset GetLocationAsset(PuzzleLocationCategory category)
	{
		return category.GetRandomAsset();
	}

	protected virtual float GetLocationAssetRotation()
	{
		return _asset.GetRandomRotation();
	}
}
