/// <summary>
/// The outfits the player character can wear.
/// </summary>
public enum Costume
{
	Nate,
	NateU2,
	NateU3,
	NateU4,
	Mime,
	Mocap,
	Pirate,
	Classy
}
