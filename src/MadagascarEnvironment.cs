/*
 * Madagascar environment that keeps the base lighting setup and renames its GameObject.
 */
using UnityEngine;

public class MadagascarEnvironment : BaseEnvironment
{
	protected override void OnInitialize ()
	{
		base.OnInitialize ();
		
		name = "Madagascar Environment";
	}
}
