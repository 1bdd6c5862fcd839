/*
 * Overlay whose image alpha fades by tween; a fade out hides the overlay once the tween completes.
 */
using DG.Tweening;
using UnityEngine.UI;

public class ApplicationOverlay : BaseOverlay
{
	public Image image;

	public void FadeIn(float duration, float delay, float alpha)
	{
		image.DOFade(alpha, duration).SetDelay(delay);
	}

	public void FadeOut(float duration, float delay)
	{
		image.DOFade(0f, duration).SetDelay(delay).OnComplete(Hide);
	}
}
