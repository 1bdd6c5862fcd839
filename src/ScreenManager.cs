/*
 * Finds a child screen of type T, including inactive ones.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour
{
	public T GetScreen<T>() where T : BaseScreen
	{
		return GetComponentInChildren<T>(true);
	}
}
