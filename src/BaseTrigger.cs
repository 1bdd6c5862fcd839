using System.Collections.Generic;
using UnityEngine;

// A piece that switches the machines linked to it: Toggle, SpotlightDock, PressurePad
public class BaseTrigger : PuzzleEntity
{
	// The part that moves while the trigger is active
	public GameObject animator;

	private List<BaseMachine> _machines = new List<BaseMachine>();

	public void AddMachine(BaseMachine machine)
	{
		_machines.Add(machine);
	}

	public virtual void OnInitialState() {}

	public virtual void Activate(bool initialState = false, bool showSymbols = true)
	{
		_data.SetActive(true);
		foreach (BaseMachine machine in _machines) machine.Activate(initialState);
	}

	public virtual void Deactivate(bool initialState = false, bool showSymbols = true)
	{
		_data.SetActive(false);
		foreach (BaseMachine machine in _machines) machine.Deactivate(initialState);
	}

	public void ResetJustActiveMachines()
	{
		foreach (BaseMachine machine in _machines) machine.ResetJustActive();
	}

	public virtual Vector3 GetHitPoint(Vector3 point, bool missedShot = false)
	{
		return point + Vector3.up;
	}
}
