/*
 * Scene root that, on Start, loads the board prefab for the current world and board size from
 * Resources, spawns it under itself through the puzzle pool, and spawns the intro when
 * LevelManager allows it. LevelStart plays the intro only when asked. SpawnIntro and StartIntro
 * are empty hooks, and subclasses use _asset, _foreground, _intro and _sullyAnimator, which are
 * set here.
 */
using DG.Tweening;
using UnityEngine;

public class BaseScene : GameBehaviour
{
	public World world;

	protected Transform _asset;
	protected Transform _foreground;
	protected Transform _intro;
	protected Animator _sullyAnimator;
    
	void Start ()
	{
		SetProperties();
	}

	public virtual void LevelStart (bool showIntro)
	{
		if (showIntro) StartIntro();
	}

	public virtual void LevelEnd (bool isSullyExit) {}

	protected virtual void SetProperties ()
	{
		LoadEnvironment();
		
		if(LevelManager.CanPlayIntro())
		{
			SpawnIntro();
		}
	}
	
	protected virtual void LoadEnvironment ()
	{
		// The level editor uses its chosen world instead of the current level's world.
		World worldName = ApplicationGlobals.isLevelEditor ? ApplicationGlobals.levelEditorWorld : LevelManager.currentLevel.world;
		LevelManager.BoardSize size = LevelManager.GetCurrentBoardSizeType();

		// For example, world Scotland with a size value S gives "Environment/Scotland/Scotland S
		// Board".
		string path = "Environment/" + worldName.ToString() + "/" + worldName.ToString() + " " + size.ToString() + " Board";
		
		Transform asset = Resources.Load<Transform>(path);
		
		_asset = PuzzleManager.instance.pool.Spawn(asset, transform);
		
		
		_foreground = _asset.FindDeepChild("Silhouettes");
		// The "Silhouettes" child is optional; when found it is switched on, and a subclass may
		// hide it again in SpawnIntro.
		if (_foreground != null) _foreground.gameObject.SetActive(true);

		// When the device model name contains either substring, the first light in the board casts
		// no shadows, and Panama and Scotland boards also turn off particle emission.
		if (SystemInfo.deviceModel.Contains("Nexus") || SystemInfo.deviceModel.Contains("SGP"))
		{
			_asset.GetComponentInChildren<Light>().shadows = LightShadows.None;
			if (worldName == World.Panama || worldName == World.Scotland)
			{
				_asset.GetComponentInChildren<ParticleSystem>().enableEmission = false;
			}
		}
		
		if (SystemInfo.deviceModel.Contains("SM-G") || SystemInfo.deviceModel.Contains("HTC"))
		{
			if (worldName == World.Panama || worldName == World.Scotland)
			{
				// These models keep particles but cut emission to 40%; for example, a rate of 50
				// becomes 20.
				_asset.GetComponentInChildren<ParticleSystem>().emissionRate *= .4f;
			}
		}
	}
	
	protected virtual void SpawnIntro ()
	{
	}

	protected virtual void StartIntro ()
	{
	}
}
