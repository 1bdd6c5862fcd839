/*
 * Cave environment that keeps the base lighting setup and renames its GameObject.
 */
using UnityEngine;

public class CaveEnvironment : BaseEnvironment
{
	protected override void OnInitialize ()
	{
		base.OnInitialize ();
		
		name = "Cave Environment";
	}
}
