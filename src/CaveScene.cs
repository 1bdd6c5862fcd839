/// <summary>
/// Cave scene that finds the "Cave Bats" group in the board spawned by the base load, so that
/// OnLevelEnd can stop those bats.
/// </summary>
public class CaveScene : BaseScene
{
	protected CaveBatsGroup bats;

	void OnLevelEnd ()
	{
		if (bats != null) bats.StopEmit();
	}

	protected override void LoadEnvironment ()
	{
		base.LoadEnvironment ();

		bats = _asset.FindDeepChild("Cave Bats").GetComponent<CaveBatsGroup>();
	}
}
