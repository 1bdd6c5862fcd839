/*
 * Holds the reward type, particle system and handle transform for one exit treasure model; it has
 * no behaviour of its own.
 */
using UnityEngine;

public class ExitTreasure : MonoBehaviour
{
	public Level.ExitReward type;
	public ParticleSystem particles;
	public Transform handle;
}
