/*
 * Turns a ring toward a hand each call by blending part of the way there, and on release springs
 * it back to its resting local rotation with a bouncing tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MovableBlockerRing : MonoBehaviour
{
	public void OrientToHand(Vector3 handPos, float ease)
	{
		Vector3 eulerRotation = Quaternion.LookRotation(handPos - transform.position, -Vector3.up).eulerAngles;
		eulerRotation.x += 90;

		Quaternion targetRotation = Quaternion.Euler(eulerRotation);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, ease);
	}

	public void Release()
	{
		Vector3 thisRotation = transform.localEulerAngles;
		// Above 90 degrees of local yaw, y and z are zeroed before the tween, so the ring swings
		// back only around x.
		if(thisRotation.y > 90)
		{
			thisRotation = transform.localEulerAngles;
			thisRotation.y = thisRotation.z = 0f;
			transform.localEulerAngles = thisRotation;
		}
		transform.DOLocalRotate(Vector3.zero, 1.2f, RotateMode.Fast).SetEase(Ease.OutBounce, 2f, 0f);
	}
}
