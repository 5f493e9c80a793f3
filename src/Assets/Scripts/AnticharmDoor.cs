/*
 * Moves the object in a straight line from where it stood at the attackTarget call onto the
 * target, following the target if it moves. Once the time is up, or at once when it is zero or
 * less, the object snaps there and stops.
 */
using UnityEngine;

public class AnticharmDoor : MonoBehaviour
{
	GameObject target;
	float attackTime;
	float attackTimer;
	Vector3 startPosition;

	// Flies from where it is onto the target, arriving after the given time
	public void attackTarget(GameObject newTarget, float time)
	{
		target = newTarget;
		attackTime = time;
		attackTimer = 0;
		startPosition = transform.position;
	}

	void Update()
	{
		if (target == null)
		{
			return;
		}
		attackTimer += Time.deltaTime;
		if (attackTime <= 0 || attackTimer >= attackTime)
		{
			transform.position = target.transform.position;
			target = null;
			return;
		}
		transform.position = Vector3.Lerp(startPosition, target.transform.position, attackTimer / attackTime);
	}
}
