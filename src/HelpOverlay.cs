/*
 * Help menu overlay that opens the puzzle help or FAQ screens. On back, it slides the settings
 * menu back in and then hides itself.
 */
using UnityEngine;

public class HelpOverlay : BaseOverlay
{
    public LabelButton gameButton;
    public LabelButton cardButton;
    public LabelButton faqButton;
    public IconLabelButton backButton;

    protected override void OnShow()
    {
        // Handlers are added on show and removed on hide, so repeated shows don't stack duplicate
        // subscriptions.
        gameButton.OnButtonClick += OnGameClick;
        faqButton.OnButtonClick += OnFaqClick;
        backButton.OnButtonClick += OnBackClick;
    }

    protected override void OnHide()
    {
        gameButton.OnButtonClick -= OnGameClick;
        faqButton.OnButtonClick -= OnFaqClick;
        backButton.OnButtonClick -= OnBackClick;
    }

    private void OnGameClick()
    {
        ApplicationManager.instance.ui.puzzleHelp.Show();
    }

    private void OnFaqClick()
    {
        ApplicationManager.instance.ui.faq.Show();
    }

    private void OnBackClick()
    {
        // As from the legal page, the settings menu slides back in
        ApplicationManager.instance.ui.mainMenu.AnimateInFromHelp();
        Hide();
    }
}
