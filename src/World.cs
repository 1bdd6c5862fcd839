/// <summary>
/// The worlds a level belongs to, parsed by name from the chapters file.
/// </summary>
public enum World
{
	Panama,
	Scotland,
	Cave,
	Island,
	Madagascar
}
