public class ChapterSelect : BaseScreen
{
	public void EnableScreenInput()
	{
		foreach (BaseButton button in GetComponentsInChildren<BaseButton>(true))
		{
			button.EnableClick();
		}
	}

	public void DisableScreenInput()
	{
		foreach (BaseButton button in GetComponentsInChildren<BaseButton>(true))
		{
			button.DisableClick();
		}
	}
}
