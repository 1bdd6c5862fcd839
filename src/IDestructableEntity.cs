/// <summary>
/// An entity that can be broken and asked whether it is.
/// </summary>
public interface IDestructableEntity
{
	void Break();
	bool IsDestroyed();
}
