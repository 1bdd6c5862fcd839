/*
 * Asks before following a link: SetURL stores the address, showing subscribes both buttons and
 * hiding unsubscribes them, confirm opens the address, and either button closes the overlay.
 */
using UnityEngine;

public class LeaveOverlay : BaseOverlay
{
	public LabelButton confirmButton;
	public LabelButton cancelButton;

	private string _url;

	public void SetURL(string url)
	{
		_url = url;
	}

	protected override void OnShow()
	{
		confirmButton.OnButtonClick += OnConfirmClick;
		cancelButton.OnButtonClick += OnCancelClick;
	}

	protected override void OnHide()
	{
		// Removing here pairs with OnShow, so reshowing adds no second handler.
		confirmButton.OnButtonClick -= OnConfirmClick;
		cancelButton.OnButtonClick -= OnCancelClick;
	}

	private void OnConfirmClick()
	{
		Application.OpenURL(_url);
		Hide();
	}

	private void OnCancelClick()
	{
		Hide();
	}
}
