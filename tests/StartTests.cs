/*
 * Starts the game at Main and checks that the Application scene loads right after it, that the
 * saved music setting is applied and that the reveal flag is cleared.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void MainLoadsTheApplicationFirstThenSetsUpMain()
	{
		PlayerPrefs.SetInt("music", 0);
		HintManager.SetReveal(true);

		StartGame("Main");

		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(ApplicationManager.instance);
		// Carriage returns are stripped so the two log lines match whatever line ending the log
		// uses.
		Assert.Contains("Loading scene: Main\nLoading scene: Application", log.Replace("\r", ""));
		Assert.True(MainManager.instance);
		Assert.False(HintManager.isReveal);
		Assert.False(AudioManager.isMusicOn);
		Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal(1f, AudioController.GetCategoryVolume("SFX"));
		Assert.Contains("News loaded: 3", log);
	}
}
