/*
 * Holds a destructible wall. Break spawns an explosion half a unit above the tile, clears the tile
 * and marks the wall destroyed. On initialization one of four slab children is chosen at random
 * and shown. The data state selects which location asset is used and how it is rotated, matching
 * single, between, corner or junction wall shapes.
 */
using UnityEngine;
using DG.Tweening;

public class Wall : PuzzleEntity, IDestructableEntity
{
	private bool _isDestroyed;

	public void Break()
	{
        PuzzleEffectsManager.instance.SpawnEffect(PuzzleLocation.Effect.WallExplosion,
            PuzzleTilesManager.instance.GetPositionFromCoordinate(_assignedTile.data.coordinate) + Vector3.up * 0.5f,
            Quaternion.Euler(0, 0, 0));

        PuzzleTilesManager.instance.ClearTile(_assignedTile, true, true);
        _isDestroyed = true;
    }

	public bool IsDestroyed()
	{
		return _isDestroyed;
	}

	protected override void OnInitialized()
	{
		base.OnInitialized();

        // Random.Range with int arguments excludes the upper bound, so the index is 0 to 3 and
        // exactly one slab stays visible.
        int mainSlabIndex = Random.Range(0, 4);
        for (int i = 0; i < 4; i++)
        {
            _assetModel.FindDeepChild("Slab" + i).gameObject.SetActive(i == mainSlabIndex);
        }
	}

    protected override PuzzleLocationAsset GetLocationAsset(PuzzleLocationCategory category)
    {
        // State 2 always uses asset 2, and the other listed states pick at random within a pair.
        // Unlisted states fall back to asset 0.
        int assetIndex = 0;
        switch (_data.state)
        {
            case 0: // single
            case 1:
            case 9:
            case 10:
                assetIndex = GetRandomAsset(0, 1);
                break;

            case 2: // between
                assetIndex = 2;
                break;

            case 3: // corner
            case 4:
                assetIndex = GetRandomAsset(3, 4);
                break;

            case 5: // junction
            case 6:
            case 7:
            case 8:
                assetIndex = GetRandomAsset(5, 6);
                break;
        }

        return category.GetAssetAtIndex(assetIndex);
    }

    protected override float GetLocationAssetRotation()
    {
        // Angles are in degrees; for example, state 3 returns 90 and state 5 returns 180. Unlisted
        // states get 0.
        switch (_data.state)
        {
            case 2: // between
            case 4: // corner
            case 8: // junction
            case 9:
                return 0;

            case 0: // single
            case 6:
                return -90;


            case 3: // corner
            case 7:
            case 10:
                return 90;

            case 1:
            case 5:
                return 180;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Chooses uniformly among the given indexes, because the upper bound of Random.Range equals
    /// the array length and is excluded.
    /// </summary>
    int GetRandomAsset(params int[] indexes)
    {
        return indexes[Random.Range(0, indexes.Length)];
    }
}
