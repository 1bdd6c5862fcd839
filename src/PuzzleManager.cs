using System.Collections;
using UnityEngine;

public class PuzzleManager : BaseManager
{
	public static PuzzleManager instance { get { return _instance as PuzzleManager; }}
	public PathologicalGames.SpawnPool pool { get { return _pool; }}
	public PuzzleLocation location { get { return _location; }}

	public PuzzleLocationsManager locationsManager;

	private PathologicalGames.SpawnPool _pool;
	private PuzzleLocation _location;
	private BaseEnvironment _environment;

	public void EndLevel()
	{
		Debug.Log("Level end: " + LevelManager.currentLevel.index);
		_environment.LevelEnd(false);
		gameObject.BroadcastMessage("OnLevelEnd");
		DialogueManager.instance.EndLevel(LevelManager.currentLevel);
	}

	// Leaving the scene: the environment goes back to its pool, which stops its music and ambience
	public override void UnloadAssets()
	{
		base.UnloadAssets();
		_pool.Despawn(_environment.transform);
	}

	protected override void SetProperties()
	{
		base.SetProperties();

		_pool = PathologicalGames.PoolManager.Pools["Puzzle"];
		PuzzleBoard board = LevelManager.currentLevelData.board;

		// The environment's scene loads the board scenery when it starts
		_location = locationsManager.locations.GetLocation();
		_environment = _pool.Spawn(_location.environment.environment.transform, transform).GetComponent<BaseEnvironment>();

		PuzzleTilesManager.instance.CreateTiles(board);
		PuzzleEntitiesManager.instance.CreateEntities(board);

		SpotlightManager.instance.CreateBoardWithExtraSpace(Vector3.zero, board.boardWidth, board.boardHeight);
		SpotlightManager.instance.GetAllShadowRecievers();

		gameObject.BroadcastMessage("OnLevelPreparing");

		StartCoroutine(StartLevel());

		ApplicationManager.instance.SetCurrentManager(this);
	}

	// Waits a frame, so the scene has started (and spawned its intro) before the level starts
	private IEnumerator StartLevel()
	{
		yield return null;

		bool isIntro = LevelManager.CanPlayIntro();
		_environment.LevelStart(isIntro);

		// The intro plays once: its cutscene is viewed from now on
		if (isIntro)
		{
			LevelCutscene cutscene = LocalData.GetCutscene(LevelManager.currentLevel);
			User.Instance.GetChapterState(cutscene.chapter).ViewCutscene(cutscene);
			User.Save();
		}

		DialogueManager.instance.StartLevel(LevelManager.currentLevel);
		gameObject.BroadcastMessage("OnLevelReady");
	}
}
