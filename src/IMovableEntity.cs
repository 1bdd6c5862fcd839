// Marks an entity the player can grab and move with it
public interface IMovableEntity
{
}
