/*
 * Adds to BaseButton a public UI Text reference named label.
 */
using UnityEngine.UI;

public class LabelButton : BaseButton
{
	public Text label;
}
