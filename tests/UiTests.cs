/*
 * Drives the settings menu, its credits, legal and help pages, the header bar and the loader
 * overlays with simulated clicks and stepped engine time. The tests check layout, audio state,
 * saved preferences and the lines each action writes to the shared log. Most tests begin through
 * StartGame("Main"), and OpenMenu also opens the settings overlay. Engine.Run advances time so
 * that slide, fade and count-up animations can be checked partway through or after they end.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class UiTests : GameTest
{
	/// <summary>
	/// Reads a private static string field of T through reflection so the test can compare against
	/// it. A missing name makes GetField return null, and the following call then throws.
	/// </summary>
	static string Const<T>(string name) { return (string)typeof(T).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
	/// <summary>
	/// Counts the non-overlapping matches of s in the log. Escaping makes characters such as '.'
	/// match literally.
	/// </summary>
	int Count(string s) { return Regex.Matches(log, Regex.Escape(s)).Count; }

	/// <summary>
	/// Runs one full second after the settings click, so assertions see the menu after it has
	/// finished opening.
	/// </summary>
	MainMenuOverlay OpenMenu()
	{
		StartGame("Main");
		Click(ui.header.settingsButton);
		Engine.Run(1);
		return ui.mainMenu;
	}

	[Fact]
	public void SettingsMenuTakesOverTheScreenTogglesAudioRatesAndCloses()
	{
		// Sound is saved as off, so the first sound click is expected to turn it on. Music keeps
		// its default of on, as the first music icon check shows.
		PlayerPrefs.SetInt("sfx", 0);
		MainMenuOverlay menu = OpenMenu();

		Assert.True(menu.gameObject.activeSelf);
		// A zero anchored position means the menu sits fully on screen. While it is open, the
		// header and footer are hidden, dialogue is paused and the artifact camera is disabled.
		Assert.Equal(Vector2.zero, ((RectTransform)menu.transform).anchoredPosition);
		Assert.False(ui.header.gameObject.activeSelf);
		Assert.False(ui.footer.gameObject.activeSelf);
		Assert.True(DialogueManager.instance.isPaused);
		Assert.False(ui.artifactCamera.enabled);
		Assert.Equal(0.9f, ui.screenManager.GetScreen<ApplicationOverlay>().image.color.a, 3);
		Assert.Equal("— Version 1.0.0 —", menu.versionLabel.text);
		Assert.Equal("icon-lrg-music-on", menu.musicButton.icon.sprite.name);
		Assert.Equal("icon-lrg-sound-off", menu.soundButton.icon.sprite.name);

		// Each toggle changes the runtime flag, the category volume, the saved preference and the
		// button icon together.
		Click(menu.musicButton);
		Assert.False(AudioManager.isMusicOn);
		Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		Assert.Equal("icon-lrg-music-off", menu.musicButton.icon.sprite.name);
		Click(menu.soundButton);
		Assert.True(AudioManager.isSFXOn);
		// Sound covers four categories, and all of them return to full volume.
		foreach (string category in new[] { "UI", "SFX", "Ambience", "VO" }) Assert.Equal(1f, AudioController.GetCategoryVolume(category));
		Assert.Equal(1, PlayerPrefs.GetInt("sfx", 0));
		Assert.Equal("icon-lrg-sound-on", menu.soundButton.icon.sprite.name);

		// Rating goes through the leave overlay. Only confirming logs an OpenURL line, and the
		// address comes from a private constant.
		Click(menu.rateButton);
		Assert.True(ui.leave.gameObject.activeSelf);
		Click(ui.leave.confirmButton);
		Assert.Contains("OpenURL: " + Const<MainMenuOverlay>("androidStoreURL"), log);
		Assert.False(ui.leave.gameObject.activeSelf);

		int plays = 0;
		// Inactive children are included because the footer is hidden while the menu is open.
		ui.footer.GetComponentInChildren<LabelButton>(true).OnButtonClick += () => plays++;
		Click(menu.closeButton);
		Engine.Run(0.5f);
		// A single counted click shows the footer button responds again once the menu has closed.
		Click(ui.footer.GetComponentInChildren<LabelButton>());
		Assert.Equal(1, plays);
		Assert.False(menu.gameObject.activeSelf);
		Assert.True(ui.header.gameObject.activeSelf);
		Assert.True(ui.footer.gameObject.activeSelf);
		Assert.False(DialogueManager.instance.isPaused);
		Assert.True(ui.artifactCamera.enabled);
		Assert.False(ui.screenManager.GetScreen<ApplicationOverlay>().gameObject.activeSelf);

		// Opened again, each button answers once
		Click(ui.header.settingsButton);
		// Music was turned off earlier, so one click turning it back on shows the handler ran once
		// after reopening.
		Click(menu.musicButton);
		Assert.True(AudioManager.isMusicOn);
	}

	[Fact]
	public void SubPagesSlideTheMenuOutLeftWithItsInputOffAndTheHeaderHidden()
	{
		MainMenuOverlay menu = OpenMenu();
		// Each pair is a menu button and the page it opens. The page must be active as soon as the
		// button is clicked.
		foreach (var page in new Tuple<LabelButton, BaseOverlay>[] { Tuple.Create(menu.creditsButton, ui.credits), Tuple.Create(menu.legalButton, (BaseOverlay)ui.legal), Tuple.Create(menu.helpButton, (BaseOverlay)ui.puzzleHelp) })
		{
			Click(page.Item1);
			Assert.True(page.Item2.gameObject.activeSelf);
			// Music starts on, so it staying on shows this click was ignored: menu input goes off
			// as soon as a page opens.
			Click(menu.musicButton);
			Assert.True(AudioManager.isMusicOn);
			Engine.Run(0.5f);
			Assert.False(menu.gameObject.activeSelf);
			// After the half-second slide, the menu is parked 2800 units to the left and
			// deactivated.
			Assert.Equal(-2800f, ((RectTransform)menu.transform).anchoredPosition.x);
			Assert.False(ui.header.gameObject.activeSelf);
			Assert.True(DialogueManager.instance.isPaused);
			page.Item2.Hide();

			// Sound staying on across all three passes shows that a click during the slide back in
			// is ignored too.
			menu.AnimateInFromHelp();
			Click(menu.soundButton);
			Assert.True(AudioManager.isSFXOn);
			Engine.Run(0.5f);
			Assert.Equal(Vector2.zero, ((RectTransform)menu.transform).anchoredPosition);
		}
		Click(menu.creditsButton);
		Engine.Run(0.5f);
		// The first Button inside credits closes the page. The tuple checks its closed state and
		// the menu's return to zero together.
		ui.credits.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
		Engine.Run(0.5f);
		Assert.Equal((false, Vector2.zero), (ui.credits.gameObject.activeSelf, ((RectTransform)menu.transform).anchoredPosition));
		// Help and close stay clickable while the others are off
		Click(menu.legalButton);
		Click(menu.helpButton);
		Assert.True(ui.puzzleHelp.gameObject.activeSelf);
		// Closing from this state still brings the header back.
		Click(menu.closeButton);
		Assert.True(ui.header.gameObject.activeSelf);
	}

	[Fact]
	public void LegalPageOpensPrivacyAndTermsThroughTheLeaveOverlayAndBackSlidesTheMenuIn()
	{
		MainMenuOverlay menu = OpenMenu();
		Click(menu.legalButton);
		Engine.Run(0.5f);
		LegalOverlay legal = ui.legal;
		Assert.Equal(Vector2.zero, ((RectTransform)legal.transform).anchoredPosition);

		// Confirming privacy logs one URL. Cancelling terms hides the leave overlay without
		// logging, so the count stays at one.
		Click(legal.privacyButton);
		Click(ui.leave.confirmButton);
		Click(legal.termsButton);
		Click(ui.leave.cancelButton);
		Assert.False(ui.leave.gameObject.activeSelf);
		Assert.Equal(1, Count("OpenURL: "));
		Click(legal.termsButton);
		Click(ui.leave.confirmButton);
		// The trailing newline keeps the terms address from matching as a prefix of the longer
		// privacy address.
		Assert.Contains("OpenURL: https://www.legal.example/terms-of-use/privacy-policy/\n", log.Replace("\r", ""));
		Assert.Contains("OpenURL: https://www.legal.example/terms-of-use/\n", log.Replace("\r", ""));

		Click(legal.backButton);
		// After Back, a privacy click no longer opens the leave overlay, so legal input is off as
		// soon as the page starts leaving.
		Click(legal.privacyButton);
		Assert.False(ui.leave.gameObject.activeSelf);
		Assert.True(menu.gameObject.activeSelf);
		Engine.Run(0.5f);
		Assert.False(legal.gameObject.activeSelf);
		// Legal is parked 2800 units to the right, opposite to the side where the menu goes.
		Assert.Equal(2800f, ((RectTransform)legal.transform).anchoredPosition.x);
		Assert.Equal(Vector2.zero, ((RectTransform)menu.transform).anchoredPosition);
		// Music turning off shows the menu accepts input again once it is back in place.
		Click(menu.musicButton);
		Assert.False(AudioManager.isMusicOn);
	}

	[Fact]
	public void HelpPageShowsFaqAndBackSlidesTheMenuIn()
	{
		Click(OpenMenu().helpButton);
		Engine.Run(0.5f);
		HelpOverlay help = ui.puzzleHelp;
		Click(help.faqButton);
		Assert.True(ui.faq.gameObject.activeSelf);
		// Closing the FAQ returns to the help page, not to the menu.
		ui.faq.GetComponentInChildren<UnityEngine.UI.Button>().onClick.Invoke();
		Assert.True(!ui.faq.gameObject.activeSelf && help.gameObject.activeSelf);
		Click(help.backButton);
		Assert.False(help.gameObject.activeSelf);
		Engine.Run(0.5f);
		Assert.True(ui.mainMenu.gameObject.activeSelf);
		Assert.Equal(Vector2.zero, ui.mainMenu.GetComponent<RectTransform>().anchoredPosition);
	}

	[Fact]
	public void HeaderShowsTheFlaggedPartsAndSignInTogglesTickAndCross()
	{
		// Signing out first makes the cross the expected starting icon.
		PSNBinding.SignOut();
		StartGame("Main");
		HeaderScreen header = ui.header;
		// Main's header is the OR of five flags. Back is not among them, so the back button is
		// hidden.
		Assert.Equal(HeaderType.Coins | HeaderType.Orbs | HeaderType.Keys | HeaderType.PSN | HeaderType.Settings, header.headerType);
		Assert.True(header.coins.gameObject.activeSelf && header.orbs.gameObject.activeSelf && header.keys.gameObject.activeSelf && header.PSNButton.gameObject.activeSelf && header.settingsButton.gameObject.activeSelf);
		Assert.False(header.backButton.gameObject.activeSelf);
		Assert.True(header.PSNButtonCross.gameObject.activeSelf);
		Assert.False(header.PSNButtonCheck.gameObject.activeSelf);

		// Each click toggles sign-in and swaps the tick and the cross. After the second click
		// there is no signed-in id.
		Click(header.PSNButton);
		Assert.True(header.PSNButtonCheck.gameObject.activeSelf);
		Assert.False(header.PSNButtonCross.gameObject.activeSelf);
		Click(header.PSNButton);
		Assert.Null(PSNBinding.signedInPSNId);
		Assert.True(header.PSNButtonCross.gameObject.activeSelf);

		// Only flagged parts are shown: Coins | Back shows coins and back and hides the other
		// four.
		header.SetHeader(HeaderType.Coins | HeaderType.Back);
		Assert.True(header.coins.gameObject.activeSelf && header.backButton.gameObject.activeSelf);
		Assert.False(header.orbs.gameObject.activeSelf || header.keys.gameObject.activeSelf || header.PSNButton.gameObject.activeSelf || header.settingsButton.gameObject.activeSelf);

		User.Instance.coins = 7;
		// With true as the second argument the header is hidden. The coins label still reads 0
		// although coins were set to 7.
		header.SetHeader(HeaderType.None, true);
		Assert.False(header.gameObject.activeSelf);
		Assert.Equal("0", header.coinsLabel.text);
	}

	[Fact]
	public void HeaderStatsJumpOrCountFromTheShownValueAndKeysJump()
	{
		StartGame("Main");
		HeaderScreen header = ui.header;
		User.Instance.orbs = 40; User.Instance.coins = 10; User.Instance.keys = 2;
		// Passing false writes the values straight to the labels.
		header.UpdateStats(false);
		Assert.Equal(new[] { "40", "10", "2" }, new[] { header.orbsLabel.text, header.coinsLabel.text, header.keysLabel.text });

		User.Instance.orbs = 100; User.Instance.coins = 30; User.Instance.keys = 5;
		// Passing true makes keys jump at once, while orbs and coins count up from the shown 40
		// and 10. At 0.2 s they lie strictly between the old and new values, and by 0.6 s they
		// read 100 and 30.
		header.UpdateStats(true);
		Assert.Equal("5", header.keysLabel.text);
		Engine.Run(0.2f);
		int orbs = int.Parse(header.orbsLabel.text), coins = int.Parse(header.coinsLabel.text);
		Assert.InRange(orbs, 41, 99);
		Assert.InRange(coins, 11, 29);
		Engine.Run(0.4f);
		Assert.Equal(new[] { "100", "30" }, new[] { header.orbsLabel.text, header.coinsLabel.text });
	}

	[Fact]
	public void HeaderBackRaisesItsEventAlwaysButSoundsOnlyWhenNotSliding()
	{
		StartGame("Main");
		HeaderScreen header = ui.header;
		header.SetHeader(HeaderType.Back);
		int backs = 0;
		header.OnBackButtonClick += () => backs++;
		RectTransform back = (RectTransform)header.backButton.transform;
		float x = back.localPosition.x;

		// At rest, a click both raises the event and plays the click sound.
		header.backButton.onClick.Invoke();
		Assert.Equal(1, Count("Audio: play backClickSound"));

		// BackButtonIn first moves the button right by its width plus 20, then slides it back to x
		// over the given time. A click during the slide raises the event but plays no sound.
		header.BackButtonIn(0.5f);
		Assert.Equal(x + back.rect.width + 20f, back.localPosition.x);
		header.backButton.onClick.Invoke();
		Engine.Run(0.5f);
		Assert.Equal(x, back.localPosition.x, 3);
		header.backButton.onClick.Invoke();

		// Halfway through BackButtonOut, the button lies between one unit past x and the offset
		// end.
		header.BackButtonOut(0.5f);
		Engine.Run(0.25f);
		Assert.InRange(back.localPosition.x, x + 1f, x + back.rect.width + 20f);
		header.backButton.onClick.Invoke();
		Engine.Run(0.3f);
		Assert.Equal(x, back.localPosition.x);
		Assert.True(header.backButton.enabled);
		// Four clicks raise four events, but only the two made at rest play a sound.
		Assert.Equal(4, backs);
		Assert.Equal(2, Count("Audio: play backClickSound"));
	}

	[Fact]
	public void LoaderShowsTheAssetErrorWithACloseButtonAndGoesOnWhenClosed()
	{
		// Pointing http_proxy at a closed local port is expected to make asset loading fail. The
		// game then stays in the Application scene with the error shown.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1");
		StartGame("Main");
		LoaderOverlay loader = ui.loader;
		Assert.Equal("Application", Application.loadedLevelName);
		Assert.True(loader.gameObject.activeSelf);
		// The title is the error in upper case, shown with a close button and background instead
		// of the spinner.
		Assert.Equal(AssetsManager.errorMessage.ToUpper(), loader.titleLabel.text);
		Assert.NotEmpty(AssetsManager.errorMessage);
		Assert.True(loader.closeButton.gameObject.activeSelf && loader.background.activeSelf);
		Assert.False(loader.spinner.gameObject.activeSelf);

		// Closing carries on into Main, clears OnClose and logs zero news items.
		Click(loader.closeButton);
		Engine.Run(1);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Null(loader.OnClose);
		Assert.Contains("News loaded: 0", log);
	}

	[Fact]
	public void LoaderTypesShowTheirPartsAndOnlyTheNewsMessageFollowsTheNewsPanel()
	{
		StartGame("Main");
		LoaderOverlay loader = ui.loader;
		int closes = 0;
		loader.OnClose = () => closes++;

		loader.SetType(LoaderOverlay.LoaderType.Input, "Hello");
		// The Loader type ignores the text passed to it and shows LOADING... with the spinner and
		// no close button.
		loader.SetType(LoaderOverlay.LoaderType.Loader, "ignored");
		Assert.Equal("LOADING...", loader.titleLabel.text);
		Assert.True(loader.spinner.gameObject.activeSelf);
		Assert.False(loader.closeButton.gameObject.activeSelf);
		float z = loader.spinner.rectTransform.localEulerAngles.z;
		// One engine step turns the spinner by 15 degrees.
		Engine.Step();
		Assert.Equal(z + 15f, loader.spinner.rectTransform.localEulerAngles.z, 2);

		RectTransform news = MainManager.instance.mainUI.news;
		// With this exact text the background is hidden and the loader follows the news panel's
		// position on each step.
		loader.SetType(LoaderOverlay.LoaderType.Message, "LOADING NEWS...");
		Assert.Equal("LOADING NEWS...", loader.titleLabel.text);
		Assert.False(loader.background.activeSelf);
		news.position = new Vector3(30, 40, 0);
		Engine.Step();
		Assert.Equal(news.position, loader.transform.position);

		// Hide clears the title. Another message is upper-cased, so Saving becomes SAVING, and it
		// shows the background and spinner without following the panel.
		loader.Hide();
		Assert.Equal(string.Empty, loader.titleLabel.text);
		loader.SetType(LoaderOverlay.LoaderType.Message, "Saving");
		Assert.Equal("SAVING", loader.titleLabel.text);
		Assert.True(loader.background.activeSelf && loader.spinner.gameObject.activeSelf);
		news.position = new Vector3(70, 80, 0);
		Engine.Step();
		Assert.NotEqual(news.position, loader.transform.position);

		loader.SetType(LoaderOverlay.LoaderType.Input, "Closed");
		Click(loader.closeButton);
		Assert.False(loader.gameObject.activeSelf);
		// A count of two means OnClose also ran once before this click.
		Assert.Equal(2, closes);
	}

	[Fact]
	public void InitialLoaderShowsTheMessageAndFadesAnImageIn()
	{
		// Starting through Host and taking one step catches the initial loader while it is still
		// showing.
		Host.Start("Main");
		Engine.Step();
		InitialLoaderOverlay initial = ui.initialLoader;
		UnityEngine.UI.Image image = initial.image.content;
		Assert.True(initial.gameObject.activeSelf);
		Assert.Equal("LOADING", initial.titleLabel.text);
		// The sprite is one of four loading images, both at start and after SetMessage.
		Assert.Matches("^loading-start-0[1-4]$", image.sprite.name);
		Assert.Equal(0f, image.color.a);
		// The image fades from alpha 0 to 1. At 0.4 s it is partway, and by 0.9 s it is opaque,
		// the overlay has closed and the title is empty.
		Engine.Run(0.4f);
		Assert.InRange(image.color.a, 0.1f, 0.99f);
		Engine.Run(0.5f);
		Assert.Equal(1f, image.color.a);
		Assert.False(initial.gameObject.activeSelf);
		Assert.Equal(string.Empty, initial.titleLabel.text);
		initial.SetMessage();
		Assert.Matches("^loading-start-0[1-4]$", image.sprite.name);
	}
}
