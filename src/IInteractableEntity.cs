/// <summary>
/// An entity that reacts to a tap and is told whether the player is adjacent.
/// </summary>
public interface IInteractableEntity
{
	void OnTap(bool isPlayerAdjacent);
}
