/*
 * Scotland scene with only the base scene behaviour.
 */
using UnityEngine;

public class ScotlandScene : BaseScene
{
}
