// Stand-in for the Platform Controller asset pack's Platform: something a RaycastCharacterController stands on,
// which may carry the character (ParentOnStand) and take over its x or y movement.
using UnityEngine;

public class Platform : MonoBehaviour
{
	protected Transform myTransform;

	void Awake()
	{
		myTransform = transform;
	}

	public virtual bool overrideX { get { return false; } }

	public virtual bool overrideY { get { return false; } }

	public virtual Transform ParentOnStand(RaycastCharacterController character)
	{
		return null;
	}
}
