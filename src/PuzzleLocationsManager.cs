/*
 * Serializable data for puzzle locations. Each location holds, per tile type, a category of
 * weighted model assets, plus effects keyed by Effect, an environment and scene references.
 * Lookups scan their lists in order and return the first match, or null when nothing matches. The
 * PuzzleLocations asset holds the list, and the manager component only references that asset.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PuzzleLocation
{
	public enum Effect {
		_New = 0,
		BulletSpark = 1,
		ExplosiveExplosion = 2,
		WallExplosion = 3,
		BulletSparkFail = 4,
		DartTrapSmoke = 5
	}
	
	[SerializeField] private PuzzleLocationsManager.Location _location;
	public PuzzleLocationsManager.Location location { get { return _location; }}

	[SerializeField] private List<PuzzleLocationCategory> _categories;
	/// <summary>
	/// Returns the first category whose type matches, or null when none does.
	/// </summary>
	public PuzzleLocationCategory GetCategory (PuzzleTileType type)
	{
		PuzzleLocationCategory category = null;
		foreach (PuzzleLocationCategory c in _categories)
		{
			if (c.type == type)
			{
				category = c;
				break;
			}
		}

		return category;
	}

	[SerializeField] private List<PuzzleLocationEffect> _effects;
	public PuzzleLocationEffect GetEffect (Effect type)
	{
		PuzzleLocationEffect effect = null;
		foreach (PuzzleLocationEffect e in _effects)
		{
			if (e.type == type)
			{
				effect = e;
				break;
			}
		}

		return effect;
	}

	[SerializeField] private PuzzleLocationEnvironment _environment;
	public PuzzleLocationEnvironment environment { get { return _environment; }}

	[SerializeField] private PuzzleLocationReferences _references;
	public PuzzleLocationReferences references { get { return _references; }}
}

[System.Serializable]
public class PuzzleLocationAsset
{
	[SerializeField] private int _probability = 1;
	public int probability { get { return _probability; } }
	
	/// <summary>
	/// Zero means no random rotation.
	/// </summary>
	[SerializeField] private int _randomRotationInterval = 0;
	
	[SerializeField] private Transform _model;
	public Transform model { get { return _model; } }

	public float GetRandomRotation ()
	{
		int randomRotation = 0;

		if (_randomRotationInterval != 0)
		{
			// Integer division: an interval of 90 gives 4 steps, so rotations of 0, 90, 180 or
			// 270; an interval of 100 gives 3 steps, so 0, 100 or 200.
			int intervals = 360/_randomRotationInterval;
			randomRotation = _randomRotationInterval * Random.Range(0, intervals);
		}
		
		return randomRotation;
	}
}

[System.Serializable]
public class PuzzleLocationCategory
{
	[SerializeField] private PuzzleTileType _type;
	public PuzzleTileType type { get { return _type; }}
	
	[SerializeField] private Transform _prefab;
	public Transform prefab { get { return _prefab; }}

	[SerializeField] private List<PuzzleLocationAsset> _assets;
	/// <summary>
	/// Weighted copy of _assets, built at runtime; as a private field without SerializeField it is
	/// not saved.
	/// </summary>
	private List<PuzzleLocationAsset> _assetsProb;
	
	public PuzzleLocationAsset GetRandomAsset ()
	{
		if (_assets == null)
		{
			Debug.LogError("Trying to get an asset that doesn't exist: " + _type);
			return null;
		}
		
		// Built on the first call, with each asset repeated probability times. For example,
		// weights 1 and 3 give chances of 1/4 and 3/4. A weight of zero or less leaves the asset
		// out. Because an empty list is rebuilt, a category with no positive weights rebuilds on
		// every call.
		if (_assetsProb == null || _assetsProb.Count == 0)
		{
			_assetsProb = new List<PuzzleLocationAsset>();
			foreach (PuzzleLocationAsset a in _assets)
			{
				for (int i=0; i<a.probability; i++)
				{
					_assetsProb.Add(a);
				}
			}
		}
		
		int rand = Random.Range(0, _assetsProb.Count);
		
		// With an empty weighted list, Range(0, 0) returns 0, this check fails, and the call logs
		// an error and returns null.
		if (_assetsProb.Count > rand && _assetsProb[rand] != null) 
		{
			return _assetsProb[rand];
		}
		else
		{
			Debug.LogError("Trying to get an asset that doesn't exist, out of range " + _type + " index: " + rand);
			return null;
		}
	}

	public PuzzleLocationAsset GetAssetAtIndex (int index)
	{
		if (_assets == null)
		{
			Debug.LogError("Trying to get an asset that doesn't exist: " + _type);
			return null;
		}
		
		// The index must lie within _assets.
		return _assets[index];
	}
}

[System.Serializable]
public class PuzzleLocationEffect
{
	[SerializeField] private PuzzleLocation.Effect _type;
	public PuzzleLocation.Effect type { get { return _type; }}
	
	[SerializeField] private PuzzleBaseEffect _effect;
	public PuzzleBaseEffect effect { get { return _effect; }}
}

[System.Serializable]
public class PuzzleLocationEnvironment
{
	[SerializeField] private BaseEnvironment _environment;
	public BaseEnvironment environment { get { return _environment; }}
}

[System.Serializable]
public class PuzzleLocationReferences
{
	[SerializeField] private Transform _stack;
	public Transform stack { get { return _stack; }}
	
	[SerializeField] private Transform _dartBullet;
	public Transform dartBullet { get { return _dartBullet; }}
}

public class PuzzleLocations : ScriptableObject
{
	[SerializeField] private List<PuzzleLocation> _locations;

	public PuzzleLocation GetLocation ()
	{
		// Returns the first entry, so the list needs at least one location.
		return _locations[0];
	}
}

public class PuzzleLocationsManager : MonoBehaviour
{
	public enum Location
	{
		Panama,
		Scotland,
		Cave,
		Island,
		Madagascar
	}

	public PuzzleLocations locations;
}
