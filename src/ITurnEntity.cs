/// <summary>
/// An entity that carries out its own step each turn.
/// </summary>
public interface ITurnEntity
{
	void ExecuteTurn();
}
