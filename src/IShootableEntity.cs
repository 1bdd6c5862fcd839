/*
 * An entity that can be shot and gives the point a shot should hit.
 */
using UnityEngine;

public interface IShootableEntity
{
	void Shot();
	Vector3 GetHitPoint(Vector3 raycastHit, bool missedShot = false);
}
