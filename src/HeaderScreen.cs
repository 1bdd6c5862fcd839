/*
 * Drives the top bar. SetHeader chooses which parts are visible from a flag set and shows or hides
 * the bar. UpdateStats copies the user's orbs, coins and keys into the labels, either at once or
 * through tweens that count up from the value already on screen. The back button can slide in or
 * out and is disabled while it moves. The PSN button toggles sign-in, and its check or cross mark
 * follows PSNBinding's signed-in id.
 */
using System;
using System.Collections;
using DG.Tweening;
using RTLanguage;
using UnityEngine;
using UnityEngine.UI;

public class HeaderScreen : BaseScreen
{
    public event Action OnBackButtonClick;
    
    private HeaderType _type;
    /// <summary>
    /// These hold the values currently shown, not the user's. Each tween step updates them, so they
    /// lag the user's values until a tween ends or UpdateStats runs without animation.
    /// </summary>
    private int _coins = 0;
    private int _orbs = 0;
    
    public RectTransform background;
    public RectTransform keys;
    public Image keysIcon;
    public Text keysLabel;
    public RectTransform coins;
    public Image coinsIcon;
    public Text coinsLabel;
    public RectTransform orbs;
    public Image orbsIcon;
    public Text orbsLabel;
    public IconButton PSNButton;
    public Image PSNButtonCheck;
    public Image PSNButtonCross;
    public Button backButton;
    public IconButton settingsButton;
    public SoundClip avatarClickSound;
    public SoundClip backClickSound;
    public SoundClip leftArrowClickSound;
    public SoundClip rightArrowClickSound;

    public HeaderType headerType { get { return _type; } }

    /// <summary>
    /// None hides the bar and returns before any stats update. Any other value is tested bit by
    /// bit, so Coins | Back shows just those two parts and hides the rest.
    /// </summary>
    public void SetHeader(HeaderType type, bool updateStats = false, bool animateStats = false)
    {
        _type = type;

        if (type == HeaderType.None)
        {
            Hide();
            return;
        }

        if (updateStats) UpdateStats(animateStats);

        background.Show();
        coins.SetVisible((type & HeaderType.Coins) != 0);
        backButton.SetVisible((type & HeaderType.Back) != 0);
        orbs.SetVisible((type & HeaderType.Orbs) != 0);
        keys.SetVisible((type & HeaderType.Keys) != 0);
        PSNButton.SetVisible((type & HeaderType.PSN) != 0);
        settingsButton.SetVisible((type & HeaderType.Settings) != 0);

        Show();
    }

    public void UpdateStats(bool animate)
    {
        if (animate)
        {
            // Passing the difference makes the tween land on the user's value: shown 200 and user
            // 250 gives +50, which counts 200 up to 250 over 0.5 s.
            IncrementOrbs(User.Instance.orbs - _orbs, 0.5f);
            IncrementCoins(User.Instance.coins - _coins, 0.5f);
        }
        else
        {
            _orbs = User.Instance.orbs;
            _coins = User.Instance.coins;
            
            SetOrbsLabel(_orbs);
            SetCoinLabel(_coins);
        }
        // Keys are never animated; both branches end with this direct label update.
        keysLabel.text = User.Instance.keys.ToString();
    }

    public void IncrementCoins(int count, float duration = 0.5f, float delay = 0f)
    {
        // The target is the shown value plus count, e.g. 100 + 50 = 150, and OnUpdate rewrites the
        // label with the tweened value on each step.
        int newCount = _coins + count;
        DOTween.To(() => _coins, x => _coins = x, newCount, duration).SetEase(Ease.OutQuad).OnUpdate(() => { SetCoinLabel(_coins); }).SetDelay(delay);

    }

    public void IncrementOrbs(int count, float duration = 0.5f, float delay = 0f)
    {
        int newCount = _orbs + count;
        DOTween.To(() => _orbs, x => _orbs = x, newCount, duration).SetEase(Ease.OutQuad).OnUpdate(() => { SetOrbsLabel(_orbs); }).SetDelay(delay);
    }

    public void BackButtonIn(float moveDuration)
    {
        StartCoroutine(BackButtonInMovement(moveDuration));
    }

    public void BackButtonOut(float moveDuration)
    {
        StartCoroutine(BackButtonOutMovement(moveDuration));
    }

    protected override void OnInitialize()
    {
        backButton.onClick.AddListener(OnBackButtonClickHandler);
        PSNBinding.Instance.OnSignIN += CheckSignInStatus;
        
		PSNButton.OnButtonClick += OnPSNClick;
        settingsButton.OnButtonClick += OnSettingsClick;

    }

    protected override void OnShow()
    {
        CheckSignInStatus();
    }

    protected override void OnHide()
    {

    }

    private void SetCoinLabel(int value)
    {
        coinsLabel.text = value.ToString();
    }

    private void SetOrbsLabel(int value)
    {
        orbsLabel.text = value.ToString();
    }

    private IEnumerator BackButtonInMovement(float moveDuration)
    {
        backButton.enabled = false;
        RectTransform backButtonRectTransform = backButton.GetComponent<RectTransform>();
        // The current position is the resting spot. The button is pushed right by its width plus
        // 20 and eases back, so x 0 with width 100 starts at 120.
        float targetX = backButtonRectTransform.localPosition.x;
        backButtonRectTransform.SetX(backButtonRectTransform.localPosition.x + backButtonRectTransform.GetWidth() + 20f);
        backButton.transform.DOLocalMoveX(targetX, moveDuration).SetEase(Ease.OutExpo);

        yield return new WaitForSeconds(moveDuration);

        // The Button component stays disabled for the whole slide, so it takes no clicks until the
        // slide ends.
        backButton.enabled = true;
    }

    private IEnumerator BackButtonOutMovement(float moveDuration)
    {
        backButton.enabled = false;
        RectTransform backButtonRectTransform = backButton.GetComponent<RectTransform>();
        float startX = backButtonRectTransform.localPosition.x;
        float targetX = backButtonRectTransform.localPosition.x + backButtonRectTransform.GetWidth() + 20f;
        backButton.transform.DOLocalMoveX(targetX, moveDuration).SetEase(Ease.OutExpo);

        yield return new WaitForSeconds(moveDuration);

        backButton.enabled= true;

        // Snaps back to the resting x after the slide-out, so a later BackButtonIn reads the real
        // resting spot as its target.
        backButtonRectTransform.localPosition = new Vector2(startX, backButtonRectTransform.localPosition.y);

    }

    private void OnBackButtonClickHandler()
    {
        if (OnBackButtonClick != null) OnBackButtonClick();

        // Listeners run first, and the sound only plays while the button component is enabled.
        if (backClickSound != null && backButton.enabled )
        {
            backClickSound.Play();
        }
    }

    private void CheckSignInStatus()
    {
       
        // A null or empty id counts as signed out and shows the cross. This check runs on every
        // show and on each OnSignIN event.
        if (PSNBinding.signedInPSNId == null || PSNBinding.signedInPSNId == string.Empty)
        {
            PSNButtonCheck.Hide();
            PSNButtonCross.Show();
        }
        else
        {
            PSNButtonCheck.Show();
            PSNButtonCross.Hide();
        }

    }
        
    private void OnPSNClick()
    {
        // When signed out, this starts a new-user connection; when signed in, it signs out.
        if (PSNBinding.signedInPSNId == null || PSNBinding.signedInPSNId == string.Empty)
        {
            PSNBinding.ConnectToPSNWithNewUser();
        }
        else
        {
            PSNBinding.SignOut();
        }

    }

    private void OnSettingsClick()
    {
        ApplicationManager.instance.ui.mainMenu.Show();
    }


}
