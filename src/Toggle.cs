/*
 * Trigger whose disk is the target. While it holds its disk (state 0), a tap makes the player
 * shoot it, and a shot flips it between active and inactive. Activate and Deactivate add to the
 * base behaviour by switching the animator, playing the spin sound, and calling
 * ResetJustActiveMachines after a one-frame delay. The collider is resized by state, and SetGong
 * returns the trigger to state 0 with its disk shown. GetHitPoint puts hits on the disk face.
 */
using DG.Tweening;
using UnityEngine;

public class Toggle : BaseTrigger, IInteractableEntity, IShootableEntity
{
	public SoundClip spinSound;
	public SoundClip placeGongSound;
	
	private Transform _disk;

	public override void OnInitialState ()
	{
		base.OnInitialState ();
		
		_disk = transform.FindDeepChild("Disk");
		
		// State 0 shows the disk, and any other state hides it.
		if (_data.state == 0) _disk.gameObject.SetActive(true);
		else _disk.gameObject.SetActive(false);
		
		if (_data.isActive) Activate(true);
		
		UpdateCollider();
	}

	public override void Reset (PuzzleEntityData entityData)
	{
		base.Reset (entityData);
		
		if (_data.isActive) Activate(true, false);
		else Deactivate(true, false);
	}

	public override void Activate (bool initialState = false, bool showSymbols = true)
	{
		base.Activate(initialState, showSymbols);
		
		animator.SetActive(true);
		
		// The delay is this frame's deltaTime, so the reset runs roughly one frame after the
		// activation.
		DOVirtual.DelayedCall(Time.deltaTime, ResetJustActiveMachines);
		
		if (spinSound != null) spinSound.Play();
	}
	
	public override void Deactivate (bool initialState = false, bool showSymbols = true)
	{
		base.Deactivate(initialState, showSymbols);
		
		animator.SetActive(false);
		
		DOVirtual.DelayedCall(Time.deltaTime, ResetJustActiveMachines);
		
		if (spinSound != null) spinSound.Play();
	}
	
	public void Shot ()
	{
		if (_data.state == 0)
		{
			// A shot does anything only in state 0; in other states it is ignored.
			if (_data.isActive) Deactivate(false, true);
			else Activate(false, true);
		}
	}

	public override Vector3 GetHitPoint (Vector3 raycastHit, bool missedShot = false)
	{
		Vector3 position = raycastHit;
		
		if (missedShot)
			position = raycastHit;
		else if (_disk != null)
		{
			// Random offset of up to 0.3 in the disk's local space. Local z is +0.3 when active
			// and -0.3 when inactive, which picks the face that gets hit.
			float x = Random.Range(-.3f, .3f);
			float y = Random.Range(-.3f, .3f);
			
			if (_data.isActive)
				position = _disk.TransformPoint(x, y, .3f);
			else
				position = _disk.TransformPoint(x, y, -.3f);
		}
		else
			position = raycastHit + Vector3.up *(_data.isActive ? 1f : 1.4f);
		
		return position;
	}

	public void SetGong ()
	{
		_data.SetState(0);
		_disk.gameObject.SetActive(true);
		UpdateCollider();

		if (placeGongSound != null) placeGongSound.Play();
	}
	
	private void UpdateCollider ()
	{
		// State 0 uses height 3.4 centred at 1.7, so the box spans 0 to 3.4; other states use
		// height 2.7 centred at 1.35, spanning 0 to 2.7.
		if (_data.state == 0)
		{
			_collider.center = new Vector3(0f, 1.7f, -.4f);
			_collider.size = new Vector3(1.6f, 3.4f, 1.35f);
		}
		else
		{
			_collider.center = new Vector3(0f, 1.35f, -.4f);
			_collider.size = new Vector3(1.6f, 2.7f, 1.35f);
		}
	}

	public void OnTap (bool isPlayerAdjacent)
	{
		
		// The tutorial is told about the tap, and the tap still goes on to the shoot check.
		if (TutorialManager.HasTutorial())
		{
			TutorialManager.ExecuteTapInput(this);
		}
		if (_data.state == 0) PuzzleEntitiesManager.instance.player.Shoot(this);
	}
}
