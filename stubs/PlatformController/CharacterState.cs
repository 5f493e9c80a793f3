// Stand-in for the Platform Controller asset pack's CharacterState: what the character controller is doing.
public enum CharacterState
{
	IDLE,
	WALKING,
	RUNNING,
	SLIDING,
	JUMPING,
	AIRBORNE,
	FALLING,
	ATTACKING
}
