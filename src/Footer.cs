/// <summary>
/// Footer screen whose Enable and Disable switch all its buttons' clicks.
/// </summary>
public class Footer : BaseScreen
{
	public void Enable()
	{
		SetButtonsClick(true);
	}

	public void Disable()
	{
		SetButtonsClick(false);
	}
}
