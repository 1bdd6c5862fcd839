public class SullyDropBehavior
{
	private const int FIRST_DROP_SECONDS = 3600;

	// One hour for the first drop, one more hour for each drop already made
	public static int GetTimerForNextDrop(int drops)
	{
		return FIRST_DROP_SECONDS * (drops + 1);
	}
}
