/*
 * Loads a sprite by name from the Icons folder under Resources.
 */
using UnityEngine;

public class LibraryManager
{
	public static Sprite GetSprite(string name)
	{
		return Resources.Load<Sprite>("Icons/" + name);
	}
}
