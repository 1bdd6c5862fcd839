public class SpotlightDock : BaseTrigger
{
	// A block or a stone on the dock keeps the light out
	public bool ShouldActivate()
	{
		return !PuzzleEntitiesManager.instance.GetMovable(_assignedTile);
	}
}
