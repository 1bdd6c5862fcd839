/*
 * A LabelButton that also has an icon image.
 */
using UnityEngine.UI;

public class IconLabelButton : LabelButton
{
	public Image icon;
}
