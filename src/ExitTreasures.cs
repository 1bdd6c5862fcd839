/*
 * Shows only the treasure model that matches a requested type and hides the others. The shown
 * model is exposed as bind.
 */
using UnityEngine;

public class ExitTreasures : MonoBehaviour
{
	[System.Serializable]
	private class ExitTreasure {
		public GameObject bind;
		public TreasureType type;
	}
	
	public enum TreasureType {
		Gem,
		SuperGem,
		MapPiece,
		Artifact_0,
		Artifact_1,
		Artifact_2,
		Artifact_3,
		Artifact_4,
		Artifact_5,
	}
	
	[SerializeField]
	private ExitTreasure[] treasures;
	
	private GameObject _bind;
	public GameObject bind
	{
		get { return _bind; }
		// Assigning bind also activates that object, so the matching model becomes visible.
		private set {
			_bind = value;
			_bind.SetActive(true);
		}
	}

	public void SetTreasure (TreasureType type)
	{
		// If several entries share the type, the last match ends up as bind. If none match, all
		// models are hidden and bind keeps its earlier value.
		foreach (ExitTreasure t in treasures)
		{
			if (t.type == type)
			{
				bind = t.bind;
			}
			else
			{
				t.bind.SetActive(false);
			}
		}
	}
}
