/*
 * Island environment that keeps the base lighting setup and renames its GameObject.
 */
using UnityEngine;

public class IslandEnvironment : BaseEnvironment
{
	protected override void OnInitialize ()
	{
		base.OnInitialize ();
		
		name = "Island Environment";
	}
}
