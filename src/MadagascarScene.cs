/*
 * Madagascar scene that spawns an intro prefab from Resources in place of the foreground
 * silhouettes. StartIntro shows the intro, plays its intro music when it has a SullyIntroSequence,
 * and sets the animator's Play trigger 0.7 seconds later. OnLevelReady hides the intro 8 seconds
 * after it is called.
 */
using DG.Tweening;
using UnityEngine;

public class MadagascarScene : BaseScene
{
	void OnLevelReady ()
	{
		if (_intro != null) DOVirtual.DelayedCall(8f, () => _intro.gameObject.SetActive(false));
	}

	protected override void SetProperties ()
	{
		base.SetProperties ();
	}

	protected override void SpawnIntro ()
	{
		// The silhouettes are hidden because the intro takes their place in the foreground.
		if (_foreground != null) _foreground.gameObject.SetActive(false);
		
		string path = "Environment/Sully Intro";
		Transform intro = Resources.Load<Transform>(path);
		_intro = PuzzleManager.instance.pool.Spawn(intro, transform);
		
		// StartIntro uses this animator, so SpawnIntro must run before the intro is started.
		_sullyAnimator = _intro.GetComponentInChildren<Animator>();
	}

	protected override void StartIntro ()
	{
		_intro.gameObject.SetActive(true);
		
		var intro = _intro.GetComponent<SullyIntroSequence>();
		if (intro != null)
		{
			intro.introMusic.Play();
		}

		DOVirtual.DelayedCall(0.7f, () => {
			_sullyAnimator.SetTrigger("Play");
		});
	}
}
