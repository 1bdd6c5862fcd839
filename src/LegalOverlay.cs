/*
 * Legal page that slides in from the right and opens the privacy and terms links through the leave
 * screen. On back, it slides out while the settings menu slides back in from the left. Button
 * input is enabled only when the slide-in completes and is disabled at the start of the slide-out.
 */
using DG.Tweening;
using RTLanguage;
using UnityEngine;
using UnityEngine.UI;
public class LegalOverlay : BaseOverlay
{
    public Text titleLabel;
    public Text descriptionLabel;
    public LabelButton privacyButton;
    public LabelButton termsButton;
    public IconButton backButton;

    private const string privacyURL = "https://www.legal.example/terms-of-use/privacy-policy/";
    private const string endUserURL = "https://www.legal.example/terms-of-use/";

	private HeaderType formerHeaderType;

    protected override void OnInitialize()
    {

    }

    protected override void OnShow()
    {
        privacyButton.OnButtonClick += OnPrivacyClick;
        termsButton.OnButtonClick += OnTermsClick;
        backButton.OnButtonClick += OnBackClick;

        _rectTransform.SetX(2800f);
        // SetUpdate(true) runs the tween independent of Time.timeScale, so it plays even when time
        // is scaled to zero.
        _rectTransform.DOAnchorPos(Vector2.zero, 0.35f).SetUpdate(true).OnComplete(EnableInput);
    }

    protected override void OnHide()
    {
        privacyButton.OnButtonClick -= OnPrivacyClick;
        termsButton.OnButtonClick -= OnTermsClick;
        backButton.OnButtonClick -= OnBackClick;
    }

    private void AnimateOut()
    {
        DisableInput();

        Vector2 pos = new Vector2(2800f, _rectTransform.anchoredPosition.y);
        // Hide runs on completion, which removes the click handlers only after the panel is
        // off-screen.
        _rectTransform.DOAnchorPos(pos, 0.35f).SetUpdate(true).OnComplete(Hide);
    }

    private void DisableInput()
    {
        backButton.DisableClick();
        privacyButton.DisableClick();
        termsButton.DisableClick();
    }

    private void EnableInput()
    {
        backButton.EnableClick();
        privacyButton.EnableClick();
        termsButton.EnableClick();
    }

    private void OnPrivacyClick()
    {
        // The leave screen is given the address before it is shown.
        ApplicationManager.instance.ui.leave.SetURL(privacyURL);
        ApplicationManager.instance.ui.leave.Show();
    }

    private void OnTermsClick()
    {
        ApplicationManager.instance.ui.leave.SetURL(endUserURL);
        ApplicationManager.instance.ui.leave.Show();
    }

    public void OnBackClick()
    {
        ApplicationManager.instance.ui.mainMenu.AnimateInFromHelp();
        AnimateOut();
    }
}
