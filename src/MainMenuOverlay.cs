/*
 * Settings menu overlay. Showing it pauses dialogue, disables the artifact camera and
 * chapter-select input, hides the header and footer, slides the panel up from below and fades in
 * the shared ApplicationOverlay. OnHide undoes most of that, while OnCloseClick also restores the
 * footer and unpauses dialogue before hiding. Help, legal and credits slide the panel out left and
 * deactivate it, and those pages call AnimateInFromHelp to slide it back. The music and sound
 * buttons toggle AudioManager and refresh their icons.
 */
using RTLanguage;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuOverlay : BaseOverlay
{
    public Text versionLabel;
    public LabelButton helpButton;
    public LabelButton rateButton;
    public LabelButton legalButton;
    public LabelButton creditsButton;
    public LabelButton resetPurchasesButton;
    public IconLabelButton musicButton;
    public IconLabelButton soundButton;
    public IconButton closeButton;
    public LabelButton debugButton;
    
    private const string itunesStoreURL = "https://itunes.apple.com/us/app/uncharted-fortune-hunter/id1104415942?ls=1&mt=8";
    private const string androidStoreURL = "https://play.google.com/store/apps/details?id=com.playstation.U4";

    /// <summary>
    /// Covers the rate, legal, music, sound, debug and credits buttons, and is used to block clicks
    /// while the panel slides.
    /// </summary>
    public void DisableScreenInput()
    {
        rateButton.DisableClick();
        legalButton.DisableClick();
        musicButton.DisableClick();
        soundButton.DisableClick();
        debugButton.DisableClick();
        creditsButton.DisableClick();
    }

    public void EnableScreenInput()
    {
        rateButton.EnableClick();
        legalButton.EnableClick();
        musicButton.EnableClick();
        soundButton.EnableClick();
        debugButton.EnableClick();
        creditsButton.EnableClick();
    }

    /// <summary>
    /// TurnOffForHelp deactivated the object, so this reactivates it and slides it in without
    /// calling Show.
    /// </summary>
    public void AnimateInFromHelp()
    {
        gameObject.SetActive(true);
        AnimateInLeft();
    }

    protected override void OnShow()
    {
        // Disabled while the menu is up and re-enabled in OnHide.
        ApplicationManager.instance.ui.artifactCamera.enabled = false;

        // mainUI can be null, so chapter select is only touched when it exists.
        if (MainManager.instance.mainUI != null)
        {
            MainManager.instance.mainUI.chapterSelect.DisableScreenInput();
        }

		// Built from the localized label and APP_VERSION, framed by dashes.
		versionLabel.text = "— " + Lingo.localization.Get("application_version_label") + " " + ApplicationGlobals.APP_VERSION + " —";

        debugButton.Hide();
        helpButton.OnButtonClick += OnHelpClick;
        rateButton.OnButtonClick += OnRateClick;
        legalButton.OnButtonClick += OnLegalClick;
        musicButton.OnButtonClick += OnMusicClick;
        soundButton.OnButtonClick += OnSoundClick;
        closeButton.OnButtonClick += OnCloseClick;
        creditsButton.OnButtonClick += OnCreditsClick;

        // On every show, each listed button's label or icon, border and background are reset to
        // its up-state colors.
        FixButtonColors();

        // AnimateOutLeft leaves these buttons disabled, so showing the menu re-enables them.
        EnableScreenInput();
        // The icon refreshers also log the current setting to analytics, so each show logs both
        // settings.
        UpdateMusicIcon();
        UpdateSoundIcon();

        ApplicationManager.instance.ui.header.SetVisible(false);
        ApplicationManager.instance.ui.footer.Disable();
        ApplicationManager.instance.ui.footer.SetVisible(false);

        // The panel starts 2200 below and eases to the anchored origin over 0.35 s after a 0.2 s
        // delay.
        _rectTransform.SetY(-2200f);
        _rectTransform.DOAnchorPos(Vector2.zero, 0.35f).SetEase(Ease.OutCubic).SetDelay(0.2f);
        ApplicationManager.instance.ui.screenManager.GetScreen <ApplicationOverlay>().Show();
        ApplicationManager.instance.ui.screenManager.GetScreen <ApplicationOverlay>().FadeIn(0.35f, 0f, 0.9f);

        ApplicationManager.instance.analyticsManager.LogScreen("Settings");

        // Paired with the Unpause in OnCloseClick.
        DialogueManager.instance.Pause();

    }

    protected override void OnHide()
    {
        ApplicationManager.instance.ui.artifactCamera.enabled = true;

        if (MainManager.instance.mainUI != null)
        {
            MainManager.instance.mainUI.chapterSelect.EnableScreenInput();           
        }

        helpButton.OnButtonClick -= OnHelpClick;
        rateButton.OnButtonClick -= OnRateClick;
        legalButton.OnButtonClick -= OnLegalClick;
        musicButton.OnButtonClick -= OnMusicClick;
        soundButton.OnButtonClick -= OnSoundClick;
        closeButton.OnButtonClick -= OnCloseClick;
        creditsButton.OnButtonClick -= OnCreditsClick;

        // The header comes back here, but only OnCloseClick restores the footer.
        ApplicationManager.instance.ui.header.SetVisible(true);
        ApplicationManager.instance.ui.screenManager.GetScreen<ApplicationOverlay>().FadeOut(0.15f, 0f);
    }

    private void UpdateMusicIcon()
    {
        if (AudioManager.isMusicOn)
        {
            musicButton.icon.sprite = LibraryManager.GetSprite("icon-lrg-music-on");
            ApplicationManager.instance.analyticsManager.LogMusicSetting(true);
        }
        else
        {
            musicButton.icon.sprite = LibraryManager.GetSprite("icon-lrg-music-off");
            ApplicationManager.instance.analyticsManager.LogMusicSetting(false);
        }
    }

    private void UpdateSoundIcon()
    {
        if (AudioManager.isSFXOn)
        {
            soundButton.icon.sprite = LibraryManager.GetSprite("icon-lrg-sound-on");
            ApplicationManager.instance.analyticsManager.LogSoundSetting(true);
        }
        else
        {
            soundButton.icon.sprite = LibraryManager.GetSprite("icon-lrg-sound-off");
            ApplicationManager.instance.analyticsManager.LogSoundSetting(false);
        }
    }

    private void AnimateOutLeft()
    {
        DisableScreenInput();
        Vector2 pos = new Vector2(-2800f, _rectTransform.anchoredPosition.y);
        // SetUpdate(true) keeps the slide running regardless of timescale, and TurnOffForHelp runs
        // on completion.
        _rectTransform.DOAnchorPos(pos, 0.35f).SetUpdate(true).OnComplete(TurnOffForHelp);
    }

    private void AnimateInLeft()
    {
        DisableScreenInput();
        // The panel starts 2800 to the left and eases to the origin, and the buttons stay disabled
        // until it lands.
        _rectTransform.SetX(-2800f);
        _rectTransform.DOAnchorPos(Vector2.zero, 0.35f).SetUpdate(true).OnComplete(EnableScreenInput);
    }

    private void OnLoginClick()
    {
        if (PSNBinding.signedInPSNId == null || PSNBinding.signedInPSNId == string.Empty)
        {
            PSNBinding.ConnectToPSNWithNewUser();
        }
        else
        {
            PSNBinding.SignOut();
        }
    }

    private void OnHelpClick()
    {
        // The menu slides out as the help screen is shown.
        AnimateOutLeft();
        ApplicationManager.instance.ui.puzzleHelp.Show();
    }

    private void OnRateClick()
    {
        // The leave screen gets the store address before it is shown.
        ApplicationManager.instance.ui.leave.SetURL(androidStoreURL);
        ApplicationManager.instance.ui.leave.Show();
    }

    private void OnResetClick()
    {
    }

    private void OnLegalClick()
    {
        AnimateOutLeft();
        ApplicationManager.instance.ui.legal.Show();
    }

    private void OnMusicClick()
    {
        // The toggle comes first, so the icon reflects the new state.
        AudioManager.ToggleMusic();
        UpdateMusicIcon();
    }

    private void OnSoundClick()
    {
        AudioManager.ToggleSFX();
        UpdateSoundIcon();
    }

    private void OnCreditsClick()
    {
        AnimateOutLeft();
        ApplicationManager.instance.ui.credits.Show();
    }

    /// <summary>
    /// Restores the footer and unpauses dialogue, which OnHide alone does not do, then hides the
    /// menu.
    /// </summary>
    public void OnCloseClick()
    {
        DialogueManager.instance.Unpause();
        ApplicationManager.instance.ui.footer.Enable();
        ApplicationManager.instance.ui.footer.SetVisible(true);
        Hide();
    }

    private void OnDebugClick()
    {
        ApplicationManager.instance.ui.debug.Show();
        Hide();
        ApplicationManager.instance.ui.footer.Disable();
    }

    private void FixButtonColors()
    {
        rateButton.label.color = rateButton.colorBorderUp;
        rateButton.border.color = rateButton.colorBorderUp;
        rateButton.background.color = rateButton.colorBackgroundUp;

        legalButton.label.color = legalButton.colorBorderUp;
        legalButton.border.color = legalButton.colorBorderUp;
        legalButton.background.color = legalButton.colorBackgroundUp;

        musicButton.icon.color = musicButton.colorBorderUp;
        musicButton.border.color = musicButton.colorBorderUp;
        musicButton.background.color = musicButton.colorBackgroundUp;

        soundButton.icon.color = soundButton.colorBorderUp;
        soundButton.border.color = soundButton.colorBorderUp;
        soundButton.background.color = soundButton.colorBackgroundUp;

        debugButton.label.color = debugButton.colorBorderUp;
        debugButton.border.color = debugButton.colorBorderUp;
        debugButton.background.color = debugButton.colorBackgroundUp;
    }

    private void TurnOffForHelp()
    {
        // Called when the slide-out ends; AnimateInFromHelp later reactivates the object.
        gameObject.SetActive(false);
    }
}
