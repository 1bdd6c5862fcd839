/*
 * A BaseButton that also has an icon image.
 */
using UnityEngine.UI;

public class IconButton : BaseButton
{
	public Image icon;
}
