/// <summary>
/// Flags for what the header shows, combined by bitwise or; for example, Back | Orbs is 6.
/// </summary>
[System.Flags]
public enum HeaderType
{
	None = 0,
	Coins = 1,
	Back = 2,
	Orbs = 4,
	Keys = 8,
	PSN = 16,
	Settings = 32
}
