/*
 * On Start, switches on one randomly chosen silhouette and switches off all the others.
 */
using UnityEngine;

public class ForegroundSilhouette : MonoBehaviour
{
	public Transform[] silhouettes;
	
	void Start ()
	{
		SelectSilhouette();
	}
	
	void SelectSilhouette ()
	{
		// The int range excludes the maximum, so each index from 0 to Length-1 is equally likely.
		int rand = Random.Range(0, silhouettes.Length);
		
		for (int i=0; i<silhouettes.Length; ++i)
		{
			silhouettes[i].gameObject.SetActive(i == rand);
		}
	}
}
