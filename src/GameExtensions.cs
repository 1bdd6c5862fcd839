/*
 * Extension helpers for transforms and UI: a recursive child search by name, shortcuts that
 * activate a component's object, anchored position setters, and an alpha setter.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GameExtensions
{
	// Searches every descendant, depth first
	public static Transform FindDeepChild(this Transform parent, string name)
	{
		// A child's own subtree is searched before its later siblings, so with duplicate names the
		// first found in that order wins; null means no descendant matched.
		foreach (Transform child in parent)
		{
			if (child.name == name) return child;

			Transform result = child.FindDeepChild(name);
			if (result != null) return result;
		}

		return null;
	}

	public static void Show(this Component component)
	{
		component.gameObject.SetActive(true);
	}

	public static void Hide(this Component component)
	{
		component.gameObject.SetActive(false);
	}

	public static void SetVisible(this Component component, bool visible)
	{
		component.gameObject.SetActive(visible);
	}

	public static void SetX(this RectTransform rectTransform, float x)
	{
		rectTransform.anchoredPosition = new Vector2(x, rectTransform.anchoredPosition.y);
	}

	public static void SetY(this RectTransform rectTransform, float y)
	{
		rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, y);
	}

	public static float GetWidth(this RectTransform rectTransform)
	{
		return rectTransform.rect.width;
	}

	public static void SetAlpha(this Graphic graphic, float alpha)
	{
		// Color is a struct, so it is copied, changed and written back; assigning graphic.color.a
		// directly would not compile.
		Color color = graphic.color;
		color.a = alpha;
		graphic.color = color;
	}
}
