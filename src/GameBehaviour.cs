/*
 * An empty MonoBehaviour subclass that adds nothing.
 */
using UnityEngine;

public class GameBehaviour : MonoBehaviour
{
}
