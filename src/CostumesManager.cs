/*
 * Maps the user's current costume to a resource path, using separate folders and a " Home" suffix
 * for the home screen. It also reports which costumes carry gameplay bonuses.
 */
using UnityEngine;

public class CostumesManager
{
	private static bool _initialized;
	
	public static void Initialize ()
	{
		if (!_initialized)
		{
			SetProperties();
		}
	}

	public static string GetCostumePath(bool isGame = true)
	{
		// Example: Pirate with isGame false gives "Home Costumes/Pirate Home". A costume missing
		// from the switch leaves only the folder prefix.
		string path = isGame ? "Costumes/" : "Home Costumes/";

		switch (User.Instance.costume)
		{
			case Costume.Nate:
				path += "Nate";
				break;
			case Costume.NateU2:
				path += "Nate U2";
				break;
			case Costume.NateU3:
				path += "Nate U3";
				break;
			case Costume.NateU4:
				path += "Nate U4";
				break;
			case Costume.Mime:
				path += "Mime";
				break;
			case Costume.Mocap:
				path += "Mocap";
				break;
			case Costume.Pirate:
				path += "Pirate";
				break;
			case Costume.Classy:
				path += "Classy";
				break;
		}

		if (!isGame)
		{
			path += " Home";
		}
		
		return path;
	}

	public static bool IsCostumeMoreCoins()
	{
		return User.Instance.costume == Costume.Pirate;
	}

	public static bool IsCostumeMoreMoves()
	{
		return User.Instance.costume == Costume.Mocap;
	}
	
	private static void SetProperties()
	{
		_initialized = true;
	}
}
