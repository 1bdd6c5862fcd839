/*
 * Button wrapper that forwards its Button's clicks to OnButtonClick only while clicks are enabled.
 * The listener is attached in Awake, so button must be set by then.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BaseButton : MonoBehaviour
{
	public event Action OnButtonClick;

	public Button button;
	public Image border;
	public Image background;
	public Color colorBorderUp = Color.white;
	public Color colorBackgroundUp = Color.clear;

	private bool _clickEnabled = true;

	void Awake()
	{
		button.onClick.AddListener(OnClick);
	}

	public void EnableClick()
	{
		_clickEnabled = true;
	}

	public void DisableClick()
	{
		_clickEnabled = false;
	}

	private void OnClick()
	{
		if (_clickEnabled && OnButtonClick != null) OnButtonClick();
	}
}
