// Stand-in for the Platform Controller asset pack's RaycastCharacterInput: the input a RaycastCharacterController reads.
using UnityEngine;

public class RaycastCharacterInput : MonoBehaviour
{
	public float x, y;
	public bool jumpButtonHeld, jumpButtonDown;
	// Facing right.
	public bool direction;
	// Where the jump aims, in screen space: the character's screen position plus the jump's velocity.
	public Vector3 jumpTapPos;
}
