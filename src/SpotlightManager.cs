/*
 * Collects every ShadowReceiver under the puzzle manager, groups their transforms by tile
 * coordinate and switches them all off; SetShadowRecieverActive later turns a coordinate's group
 * on or off by adding or destroying the component. GetAllShadowRecievers must run first.
 * Separately, CreateBoardWithExtraSpace precomputes world positions for a padded coordinate grid
 * that GetPositionFromCoordinate reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpotlightManager : MonoBehaviour {
	public static SpotlightManager instance;
	public ShadowReceiver[] shadowReceiverList;
	public Dictionary<Vector2, Transform[]> shadowReceivers = new Dictionary<Vector2, Transform[]>();

	private Dictionary<PuzzleCoordinate, Vector3> _boardCoordinates = new Dictionary<PuzzleCoordinate, Vector3> ();
	const float tileSpacing = 2.25f;

	void Awake (){
		instance = this;
	}

	public void GetAllShadowRecievers(){
		shadowReceiverList = PuzzleManager.instance.gameObject.GetComponentsInChildren<ShadowReceiver>(true);

		foreach(ShadowReceiver sr in shadowReceiverList){
			PuzzleTile tile = sr.gameObject.GetComponentInParent<PuzzleTile>();
			// Sentinel meaning no coordinate was found: receivers with neither parent type, or
			// under a MovableBlocker, keep it and are skipped.
			Vector2 emptyVector = new Vector2(float.MinValue, float.MinValue);
			Vector2 key = emptyVector;

			List<Transform> shadowReceiverTransforms = new List<Transform>();

			if(tile){
				key = new Vector2(tile.data.coordinate.x, tile.data.coordinate.y);
			}
			else{ // The tile is not a PuzzleTile instance. Check if it has a PuzzleEntity
				PuzzleEntity entity = sr.gameObject.GetComponentInParent<PuzzleEntity>();
				if( entity && entity.data.type != PuzzleTileType.MovableBlocker)
					key = new Vector2(entity.assignedTile.data.coordinate.x, entity.assignedTile.data.coordinate.y);
			}


			if(key != emptyVector){ // Check to see if the key has been filled with a Tile or Entity coordinate
				// The new transform goes first; any already stored for the same coordinate are
				// appended after it.
				shadowReceiverTransforms.Add(sr.transform);// Since only one shadow reciever is on our ClothPrefab, we need to add it to the list before adding anything else. 
				
				if(shadowReceivers.ContainsKey(key)){
					shadowReceiverTransforms.AddRange(shadowReceivers[key]);
					shadowReceivers[key] = shadowReceiverTransforms.ToArray();
				}
				else{
					shadowReceivers.Add(key, shadowReceiverTransforms.ToArray());
				}
			}
			
		}

		foreach(KeyValuePair<Vector2, Transform[]> entry in shadowReceivers){
			SetShadowRecieverActive(entry.Key, false);
		}
	}

	public void SetShadowRecieverActive(Vector2 tileCoordinate, bool active){
		if(shadowReceivers.ContainsKey(tileCoordinate)){
			foreach(Transform sr in shadowReceivers[tileCoordinate]){
				if(active){
					// The stored arrays hold transforms, not components, so the receiver can be
					// destroyed and recreated repeatedly.
					sr.gameObject.AddComponent<ShadowReceiver>();
				}
				else
				{
					Destroy(sr.gameObject.GetComponent<ShadowReceiver>());
				}
			}
		}
	}

	public void CreateBoardWithExtraSpace(Vector3 padding, int boardWidth, int boardHeight){
		// Covers -width to 2*width-1, e.g. width 4 gives columns -4..7. Rows run along -z: i=1,
		// j=2 with zero padding gives (2.25, 0, -4.5). Calling twice throws on the duplicate Add.
		for (int i = -boardWidth; i < boardWidth + boardWidth; i++) {
			for (int j = -boardHeight; j < boardHeight + boardHeight; j++) {
				var vector = new Vector3(i * tileSpacing, 0, -j * tileSpacing) - padding;
				var coord = new PuzzleCoordinate(i, j);
				_boardCoordinates.Add (coord, vector); 
			}
		}		
	}

	public Vector3 GetPositionFromCoordinate(PuzzleCoordinate coordinate){
		// Throws KeyNotFoundException for coordinates outside the created grid or before it is
		// created.
		return _boardCoordinates [coordinate];
	}
}
