/*
 * Full-screen loading overlay. SetMessage sets an upper-case title and shows it, a random
 * background image loads and fades in, and the spinner turns while it is active. Hiding unloads
 * the image and clears the title.
 */
using Calvano.UI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InitialLoaderOverlay : BaseOverlay
{
    public ResourceImage image;
    public Image spinner;
    public Text titleLabel;

    public void SetMessage(string message = "")
    {
        titleLabel.text = message.ToUpper();
        Show();
    }

    protected override void OnShow()
    {
        image.OnImageLoaded += OnImageLoaded;
        LoadImage();
    }

    protected override void OnHide()
    {
        image.OnImageLoaded -= OnImageLoaded;
        image.UnloadImage();
        titleLabel.text = string.Empty;
    }

    protected override void OnUpdate()
    {
        if (spinner.IsActive())
        {
            Vector3 localEulerAngles = spinner.rectTransform.localEulerAngles;
            // The spinner turns a fixed 15 degrees per frame, so its speed follows the frame rate.
            localEulerAngles.z += 15f;
            spinner.rectTransform.localEulerAngles = localEulerAngles;
        }
    }

    private void LoadImage()
    {
        // Random.Range with ints excludes the upper bound, so the suffix is 1 to 4.
        string path = "Initial Loader/loading-start-0" + Random.Range(1, 5);
        image.LoadImage(path);
    }

    private void OnImageLoaded()
    {
        image.content.SetAlpha(0f);
        image.content.DOFade(1f, 0.75f);
    }
}
