/*
 * Loading or message overlay set up through SetType. Loader shows a spinner with a fixed title,
 * Message shows a spinner with the given text, and Input shows the text with a close button.
 * Hiding clears the title, raises OnClose and stops any tracking of the news panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoaderOverlay : BaseOverlay
{
    public enum LoaderType
    {
        Loader,
        Message,
        Input
    }

    public Action OnClose;
    public Image spinner;
    public Text titleLabel;
    public LabelButton closeButton;
	public GameObject background;

    private LoaderType _type;
    private bool matchNewsPos;

    public void SetType(LoaderType type, string message = "")
    {
        _type = type;

        // Both are hidden first, so only the chosen type's parts end up visible.
        spinner.Hide();
        closeButton.Hide();

        if (_type == LoaderType.Loader)
        {
            spinner.Show();
            titleLabel.text = "LOADING...";
        }
        else if (_type == LoaderType.Message)
        {
            spinner.Show();
            titleLabel.text = message.ToUpper();
        }
        else if (_type == LoaderType.Input)
        {
            titleLabel.text = message.ToUpper();
            closeButton.Show();
        }

        // An exact match on this message drops the backdrop and pins the overlay to the news
        // panel's position. OnUpdate keeps following that position each frame until the overlay
        // hides.
        if (message == "LOADING NEWS...")
        {
            matchNewsPos = true;
			background.SetActive (false);
            _rectTransform.position = MainManager.instance.mainUI.news.GetComponent<RectTransform>().position;
        }
		else
		{
			background.SetActive (true);
		}

        Show();
    }

    protected override void OnShow()
    {
        closeButton.OnButtonClick += OnCloseClick;
    }

    protected override void OnHide()
    {
        titleLabel.text = string.Empty;
        closeButton.OnButtonClick -= OnCloseClick;

        // OnClose fires on any hide, not only when the close button is pressed.
        if (OnClose != null) OnClose();

        matchNewsPos = false;
    }

    protected override void OnUpdate()
    {
        if (spinner.IsActive())
        {
            Vector3 localEulerAngles = spinner.rectTransform.localEulerAngles;
            localEulerAngles.z += 15f;
            spinner.rectTransform.localEulerAngles = localEulerAngles;
        }

        if (matchNewsPos)
        {
            _rectTransform.position = MainManager.instance.mainUI.news.GetComponent<RectTransform>().position;
        }
    }

    private void OnCloseClick()
    {
        Hide();
    }
}
