/*
 * Dialogue label shown and hidden by activation. AnimateOut fades the label over a quarter second,
 * then hides the item and calls back.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogueItem : MonoBehaviour
{
	public Text label;

	private Tween _tween;

	// A new line stops the fade of the last one
	public void SetText(string text)
	{
		if (_tween != null) _tween.Kill();

		label.text = text;
		label.SetAlpha(1f);
	}

	public void ShowItem()
	{
		gameObject.SetActive(true);
	}

	public void HideItem()
	{
		gameObject.SetActive(false);
	}

	public void AnimateOut(Action callback)
	{
		// The tween is kept so a SetText arriving mid-fade can kill it.
		_tween = label.DOFade(0f, 0.25f).OnComplete(() =>
		{
			HideItem();
			callback();
		});
	}
}
