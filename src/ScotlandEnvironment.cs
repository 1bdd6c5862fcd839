/*
 * Scotland environment that keeps the base lighting setup and renames its GameObject.
 */
using UnityEngine;

public class ScotlandEnvironment : BaseEnvironment
{
	protected override void OnInitialize ()
	{
		base.OnInitialize ();
		
		name = "Scotland Environment";
	}
}
