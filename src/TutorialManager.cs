public class TutorialManager
{
	public static bool HasTutorial()
	{
		return LevelManager.currentLevel.chapter.IsTutorial;
	}

	// Records the tapped piece as the player's tutorial step
	public static void ExecuteTapInput(PuzzleEntity entity)
	{
		User.Instance.gameState.tutorialTaps.Add(entity.data.type);
	}
}
