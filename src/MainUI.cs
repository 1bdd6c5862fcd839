using System.Collections.Generic;
using UnityEngine;

public class MainUI : BaseUI
{
	public RectTransform news;
	public ChapterSelect chapterSelect;

	void Start()
	{
		// Started on its own, the scene is replaced by the Application scene at the end of this frame
		if (!ApplicationManager.instance) return;

		ApplicationManager.instance.ui.header.SetHeader(HeaderType.Coins | HeaderType.Orbs | HeaderType.Keys | HeaderType.PSN | HeaderType.Settings, true);
		MainManager.instance.OnNewsLoaded += OnNewsLoaded;
		ApplicationManager.instance.ui.loader.SetType(LoaderOverlay.LoaderType.Message, "LOADING NEWS...");
		MainManager.instance.LoadNews();
	}

	private void OnNewsLoaded(List<NewsData> items)
	{
		MainManager.instance.OnNewsLoaded -= OnNewsLoaded;
		Debug.Log("News loaded: " + items.Count);
		ApplicationManager.instance.ui.loader.Hide();
	}
}
