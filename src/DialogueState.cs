/// <summary>
/// A completion flag; Complete sets it, and nothing here clears it.
/// </summary>
public class DialogueState
{
	public bool completed;

	public void Complete()
	{
		completed = true;
	}
}
