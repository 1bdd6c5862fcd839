// Active while the player, a block or a stone stands on it
public class PressurePad : BaseTrigger
{
	public void UpdatePressed()
	{
		PuzzleEntitiesManager entities = PuzzleEntitiesManager.instance;
		bool pressed = entities.player.coordinate == _data.coordinate || entities.GetMovable(_assignedTile);

		if (pressed && !_data.isActive) Activate();
		else if (!pressed && _data.isActive) Deactivate();
	}
}
