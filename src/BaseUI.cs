/*
 * Root of a UI; UnloadAssets unloads every ResourceImage beneath it, inactive ones included.
 */
using Calvano.UI;
using UnityEngine;

public class BaseUI : MonoBehaviour
{
	public void UnloadAssets()
	{
		foreach (ResourceImage image in GetComponentsInChildren<ResourceImage>(true))
		{
			image.UnloadImage();
		}
	}
}
