public class Footer : BaseScreen
{
	public void Enable()
	{
		foreach (BaseButton button in GetComponentsInChildren<BaseButton>(true))
		{
			button.EnableClick();
		}
	}

	public void Disable()
	{
		foreach (BaseButton button in GetComponentsInChildren<BaseButton>(true))
		{
			button.DisableClick();
		}
	}
}
