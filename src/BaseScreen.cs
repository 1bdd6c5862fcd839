using UnityEngine;

public class BaseScreen : MonoBehaviour
{
	// Read from the transform, so it holds before the screen first wakes
	protected RectTransform _rectTransform { get { return transform as RectTransform; }}

	private bool _isShown;

	void Awake()
	{
		OnInitialize();
	}

	void Update()
	{
		if (_isShown) OnUpdate();
	}

	public void Show()
	{
		gameObject.SetActive(true);

		if (!_isShown)
		{
			_isShown = true;
			OnShow();
		}
	}

	public void Hide()
	{
		if (_isShown)
		{
			_isShown = false;
			OnHide();
		}

		gameObject.SetActive(false);
	}

	public void SetVisible(bool visible)
	{
		if (visible) Show();
		else Hide();
	}

	// Turns the clicks of the screen's buttons on or off
	protected void SetButtonsClick(bool enabled)
	{
		foreach (BaseButton button in GetComponentsInChildren<BaseButton>(true))
		{
			if (enabled) button.EnableClick();
			else button.DisableClick();
		}
	}

	protected virtual void OnInitialize() {}
	protected virtual void OnShow() {}
	protected virtual void OnHide() {}
	protected virtual void OnUpdate() {}
}
