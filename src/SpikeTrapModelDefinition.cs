/*
 * Spike trap model definition that adds a dangerMeshes renderer group to the base groups; this
 * class does not use that group itself.
 */
using UnityEngine;

public class SpikeTrapModelDefinition : AssetModelDefinition
{
	public Renderer[] dangerMeshes;	
}
