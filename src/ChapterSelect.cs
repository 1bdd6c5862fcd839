/// <summary>
/// Chapter select screen whose input methods switch all its buttons' clicks at once.
/// </summary>
public class ChapterSelect : BaseScreen
{
	public void EnableScreenInput()
	{
		SetButtonsClick(true);
	}

	public void DisableScreenInput()
	{
		SetButtonsClick(false);
	}
}
