/*
 * Base for world environments taken from a pool. On spawn it sets trilight ambient lighting from
 * its colour fields, then writes the shade point's height into each distinct material that uses
 * one named shader. On despawn it stops music and ambience and calls OnRemove. LevelStart and
 * LevelEnd forward to the linked scene, and LevelStart also starts the audio. Subclasses hook
 * OnInitialize, OnRemove and OnUpdate, and Update drives OnUpdate.
 */
using System.Collections.Generic;
using Malee.Hive.Util;
using UnityEngine;

public class BaseEnvironment : GameBehaviour
{
	private const string SHADED_SHADER_NAME = "Uncharted 4/Shaded Diffuse";
	
	public BaseScene scene;
	public Transform shadePoint;
	public SoundClip musicAudio;
	public SoundClip ambienceAudio;
	public Color ambienceSkyColor;
	public Color ambienceEquatorColor;
	public Color ambienceGroundColor;
	public float ambienceIntensity = 1f;
	public RangedFloat decalLowerBound = new RangedFloat(0f, 1f, .45f, .65f, true);
	public RangedFloat decalUpperBound = new RangedFloat(0f, 1f, 1f, 1f, true);

	void OnSpawned ()
	{
		OnInitialize();
		// Runs after OnInitialize so that a subclass's setup is done before the shadow pass.
		InitializeShadow(gameObject);
	}

	void OnDespawned ()
	{
		if (musicAudio != null) musicAudio.Stop();
		if (ambienceAudio != null) ambienceAudio.Stop();
		
		OnRemove();
	}

	void Update ()
	{
		OnUpdate();
	}

	public void LevelStart (bool isSullyIntro)
	{
		scene.LevelStart(isSullyIntro);

		if (musicAudio != null)
		{
			// The intro case uses a Play overload with the clip's own volume and 8f and 0f; the
			// normal case uses the default Play.
			if (isSullyIntro) musicAudio.Play(musicAudio.AudioItem.Volume, 8f, 0f);
			else musicAudio.Play();
		}
		if (ambienceAudio != null) ambienceAudio.Play();
	}

	public void LevelEnd (bool isSullyExit)
	{
		scene.LevelEnd(isSullyExit);
	}
	
	public T GetScene<T> () where T : BaseScene
	{
		// Returns null when the scene is not of type T.
		return scene as T;
	}

	protected virtual void OnInitialize ()
	{
		RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
		RenderSettings.ambientSkyColor = ambienceSkyColor;
		RenderSettings.ambientEquatorColor = ambienceEquatorColor;
		RenderSettings.ambientGroundColor = ambienceGroundColor;
		RenderSettings.fog = false;
		RenderSettings.ambientIntensity = ambienceIntensity;
		
	}
	
	protected virtual void OnRemove () {}
    protected virtual void OnUpdate () {}

	public virtual void InitializeShadow (GameObject rootObject)
	{
		if (shadePoint == null)
		{
			Debug.LogWarning("Cannot initialize shadow in: " + name + " - you'll need to set the shade point to do this");
			return;
		}

		// Tracks materials already handled, so a material shared by many renderers is written only
		// once.
		HashSet<Material> sharedMaterials = new HashSet<Material>();
		
        MeshRenderer[] renderers = rootObject.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < renderers.Length; i++)
        {
            Material shaderMaterial = renderers[i].sharedMaterial;
				
				// Renderers with no material are skipped.
				if (shaderMaterial == null) continue;
            if (sharedMaterials.Contains(shaderMaterial)) continue;

            if (shaderMaterial.shader.name.Equals(SHADED_SHADER_NAME))
            {

                sharedMaterials.Add(shaderMaterial);

                // This writes to sharedMaterial, so it changes the material for every renderer
                // that uses it, not only the ones under rootObject.
                shaderMaterial.SetFloat("_WorldRoot", shadePoint.position.y);

            }
        }
	}
}
