/// <summary>
/// Puts a line on Nate's item when the line is Nate's and on Sully's item for any other type;
/// showing the screen hides both.
/// </summary>
public class DialogueScreen : BaseScreen
{
	public DialogueItem nateItem;
	public DialogueItem sullyItem;

	public DialogueItem ShowDialogue(DialogueData data)
	{
		DialogueItem item = data.type == DialogueManager.DialogueType.Nate ? nateItem : sullyItem;
		item.SetText(data.text);
		item.ShowItem();
		return item;
	}

	protected override void OnShow()
	{
		nateItem.HideItem();
		sullyItem.HideItem();
	}
}
