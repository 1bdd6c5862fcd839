/*
 * Apply writes Color, Brightness and Gold into the one MaterialPropertyBlock and sets it on every
 * renderer. ApplyHighlight and ApplyGold change their own fields and then reapply all three
 * values.
 */
using UnityEngine;

// Highlight values of a group of renderers, written through a shared property block
public class MeshHighlight
{
	public Color Color = Color.white;
	public float Brightness;
	public float Gold;

	private Renderer[] _renderers;
	private MaterialPropertyBlock _block;

	public MeshHighlight(Renderer[] renderers, MaterialPropertyBlock block)
	{
		_renderers = renderers;
		_block = block;
	}

	/// <summary>
	/// Lets code write if (highlight), true for any non-null reference.
	/// </summary>
	public static implicit operator bool(MeshHighlight highlight)
	{
		return !ReferenceEquals(highlight, null);
	}

	public void Apply()
	{
		_block.SetColor("_Color", Color);
		_block.SetFloat("_Brightness", Brightness);
		_block.SetFloat("_Gold", Gold);

		foreach (Renderer r in _renderers)
		{
			r.SetPropertyBlock(_block);
		}
	}

	public void ApplyHighlight(float brightness, Color color)
	{
		Brightness = brightness;
		Color = color;
		Apply();
	}

	public void ApplyGold(float gold)
	{
		Gold = gold;
		Apply();
	}
}
