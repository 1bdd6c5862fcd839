/*
 * Drives the highlight, gold, glow and extra-brightness looks of a spawned model. Each non-empty
 * renderer group gets a MeshHighlight, and all of them share one MaterialPropertyBlock made in
 * Awake. Instant changes set a value and apply it once. Timed changes run a DOTween tween whose
 * OnUpdate reapplies the value each frame. Only the looping glow tween is stored, so StopGlow,
 * Unload or a new StartGlow can kill it, while gold and extra tweens run to their end.
 */
using UnityEngine;
using DG.Tweening;

public class AssetModelDefinition : MonoBehaviour
{
	[System.Serializable]
	public class Symbol {
		public Transform transform;
		public bool light;
		public Color color = Color.white;
	}
	
	public Renderer[] baseMeshes;
	public Renderer[] goldMeshes;
	public Renderer[] glowMeshes;
	public Renderer[] extraMeshes;

	public Symbol[] symbols;

	/// <summary>
	/// One block is created and handed to all four groups, so they all write through the same
	/// instance.
	/// </summary>
	private MaterialPropertyBlock materialBlock;
	private MeshHighlight baseHighlight;
	private MeshHighlight goldHighlight;
	private MeshHighlight glowHighlight;
	private MeshHighlight extraHighlight;

	private Tweener glowTweener;
	
	void Awake()
	{
		materialBlock = new MaterialPropertyBlock();
		
		// A group with no renderers leaves its highlight null, and the methods below that check
		// the highlight then do nothing for that group.
		if (baseMeshes.Length > 0) baseHighlight = new MeshHighlight(baseMeshes, materialBlock);
		if (goldMeshes.Length > 0) goldHighlight = new MeshHighlight(goldMeshes, materialBlock);
		if (glowMeshes.Length > 0) glowHighlight = new MeshHighlight(glowMeshes, materialBlock);
		if (extraMeshes.Length > 0) extraHighlight = new MeshHighlight(extraMeshes, materialBlock);
	}

	public void Highlight (float brightness, Color color)
	{
		if (baseHighlight)
			baseHighlight.ApplyHighlight(brightness, color);
	}
	
	public void Unhighlight (float brightness, Color color)
	{
		if (baseHighlight)
			baseHighlight.ApplyHighlight(brightness, color);
	}

	public void StartGlow (float glowAmount, Color color, float duration)
	{
		if (glowHighlight)
		{
			glowHighlight.Color = color;
			
			// Yoyo loops forever between the current brightness and glowAmount. The tweener is
			// kept so StopGlow, Unload or the next StartGlow can kill it.
			if (glowTweener != null) glowTweener.Kill();
			glowTweener = DOTween.To(() => glowHighlight.Brightness, t => glowHighlight.Brightness = t, glowAmount, duration)
				.SetLoops(-1, LoopType.Yoyo)
				.SetEase(Ease.InOutQuad)
				.OnUpdate(glowHighlight.Apply);
		}
	}

	public void StopGlow ()
	{
		if (glowHighlight && glowTweener != null)
		{
			glowTweener.Kill();
			glowTweener = null;

			// After the loop is killed, brightness is reset to zero with white so the model does
			// not stay at a mid-pulse value.
			glowHighlight.ApplyHighlight(0f, Color.white);
		}
	}

	public void SetGold (float gold)
	{
		SetGold(gold, 0f);
	}

	public void SetGold (float gold, float duration)
	{
		if (goldHighlight)
		{
			// A zero or negative duration applies the value at once; the one-argument SetGold
			// passes 0 and so always lands here.
			if (duration <= 0f)
			{
				goldHighlight.ApplyGold(gold);
			}
			else
			{
				DOTween.To(() => goldHighlight.Gold, t => goldHighlight.Gold = t, gold, duration)
					.SetEase(Ease.InOutQuad)
					.OnUpdate(goldHighlight.Apply);
			}
		}
	}

	public void SetExtra (float brightness)
	{
		SetExtra(brightness, 0f);
	}

	public void SetExtra (float brightness, float duration)
	{
		if (extraHighlight)
		{
			if (duration <= 0f)
			{
				// Setting Brightness alone changes nothing visible until Apply pushes it to the
				// renderers.
				extraHighlight.Brightness = brightness;
				extraHighlight.Apply();
			}
			else
			{
				DOTween.To(() => extraHighlight.Brightness, t => extraHighlight.Brightness = t, brightness, duration)
					.SetEase(Ease.OutQuad)
					.OnUpdate(extraHighlight.Apply);
			}
		}
	}

	public void SetExtra (Color color)
	{
		extraHighlight.Color = color;
		extraHighlight.Apply();
	}

	public void Unload ()
	{
		if (glowTweener != null)
		{
			glowTweener.Kill();
			glowTweener = null;
		}

		// Despawns only when the puzzle pool is tracking this transform, so calling Unload on an
		// object that is not spawned leaves it alone.
		if (PuzzleManager.instance.pool.IsSpawned(transform))
		{
			PuzzleManager.instance.pool.Despawn(transform);
		}
	}
}
