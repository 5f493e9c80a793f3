// Stand-in for the Platform Controller asset pack's RaycastCharacterController: moves its object from its
// RaycastCharacterInput under gravity; rays from the character's body (its first collider) find the ground,
// walls and ceilings. Solid: Platforms, and colliders that are neither triggers nor parts of a rigidbody; never the
// character's own colliders or those that Physics.IgnoreCollision keeps apart from its body.
using System.Collections.Generic;
using UnityEngine;

public class MovementDetails
{
	public float walkSpeed = 150f;
	public float runSpeed = 500f;
	public float acceleration = 3000f;
	public float airAcceleration = 1500f;
	public float friction = 2000f;
	public float gravity = -2000f;
	public float terminalVelocity = -1000f;
}

public class JumpDetails
{
	// The height of a knock-back; a trampoline throws the character this many times as high.
	public float jumpHeight = 128f;
	public float wallSlideSpeed = 100f;
	// True while the character clings to a wall it pushes against in the air.
	public bool wallStick;
}

public class RaycastCharacterController : MonoBehaviour
{
	const float Inset = 2f, Snap = 2f;

	public MovementDetails movement = new MovementDetails();
	public JumpDetails jump = new JumpDetails();
	public CharacterState state = CharacterState.IDLE;
	public Vector3 pubVel;
	public float groundedLookAhead = 4f;
	// While comboOverride or comboOverrideBubble is set something else moves the character; under comboOverrideDome it does not walk.
	public bool comboOverride, comboOverrideBubble, comboOverrideDome;
	public bool kickedByWosonLeft, kickedByWosonRight;
	public bool setVelocityToZero;

	RaycastCharacterInput input;
	bool grounded, launched;
	float wallSide;
	Platform standingOn;
	Transform carrier;

	public RaycastCharacterInput characterInput
	{
		get { if (input == null) input = GetComponent<RaycastCharacterInput>(); return input; }
		set { input = value; }
	}

	public CharacterState State { get { return state; } }

	void Update()
	{
		if (setVelocityToZero)
		{
			pubVel = Vector3.zero;
			setVelocityToZero = false;
		}
		if (kickedByWosonLeft || kickedByWosonRight)
		{
			pubVel = new Vector3((kickedByWosonRight ? 2f : -2f) * movement.runSpeed, LaunchSpeed(jump.jumpHeight), 0f);
			kickedByWosonLeft = kickedByWosonRight = false;
			Launch();
		}
		float dt = Time.deltaTime;
		if (dt <= 0f || comboOverride || comboOverrideBubble) return;

		RaycastCharacterInput ci = characterInput;
		float ix = ci != null && !comboOverrideDome ? ci.x : 0f;
		bool crouch = ci != null && ci.y < 0f;

		if (ci != null && ci.jumpButtonDown && (grounded || jump.wallStick))
		{
			ci.jumpButtonDown = false;
			Camera cam = Camera.main;
			Vector3 v = ci.jumpTapPos - (cam != null ? cam.WorldToScreenPoint(transform.position) : transform.position);
			if (!grounded) v.x = -wallSide * Mathf.Max(Mathf.Abs(v.x), movement.runSpeed);
			pubVel = new Vector3(v.x, v.y, 0f);
			if (v.y > 0f) Launch();
		}

		Platform platform = grounded ? standingOn : null;
		bool holdX = platform != null && platform.overrideX, holdY = platform != null && platform.overrideY;

		if (holdX) pubVel.x = 0f;
		else if (ix != 0f)
		{
			float target = Mathf.Sign(ix) * (grounded && crouch ? movement.walkSpeed : movement.runSpeed);
			pubVel.x = Mathf.MoveTowards(pubVel.x, target, (grounded ? movement.acceleration : movement.airAcceleration) * dt);
		}
		else if (grounded) pubVel.x = Mathf.MoveTowards(pubVel.x, 0f, movement.friction * dt);

		if (!grounded || pubVel.y > 0f)
		{
			pubVel.y += movement.gravity * dt;
			if (pubVel.y < movement.terminalVelocity) pubVel.y = movement.terminalVelocity;
		}
		else pubVel.y = 0f;

		float dx = pubVel.x * dt;
		if (dx != 0f)
		{
			float free = Free(new Vector3(Mathf.Sign(dx), 0f, 0f), Mathf.Abs(dx));
			if (free < Mathf.Abs(dx))
			{
				dx = Mathf.Sign(dx) * free;
				pubVel.x = 0f;
			}
			transform.position += new Vector3(dx, 0f, 0f);
		}

		if (!(holdY && pubVel.y <= 0f))
		{
			float dy = pubVel.y * dt;
			if (dy > 0f)
			{
				float free = Free(Vector3.up, dy);
				if (free < dy)
				{
					dy = free;
					pubVel.y = 0f;
				}
				grounded = false;
				Stand(null);
			}
			else
			{
				RaycastHit ground;
				float gap;
				if (Ground(Mathf.Max(-dy, grounded ? Snap : 0f), out ground, out gap))
				{
					dy = -gap;
					pubVel.y = 0f;
					grounded = true;
					launched = false;
					Stand(ground.collider);
				}
				else
				{
					grounded = false;
					Stand(null);
				}
			}
			transform.position += new Vector3(0f, dy, 0f);
		}

		jump.wallStick = false;
		if (grounded)
		{
			if (ix != 0f && !holdX) state = crouch ? CharacterState.WALKING : CharacterState.RUNNING;
			else state = Mathf.Abs(pubVel.x) > 1f ? CharacterState.SLIDING : CharacterState.IDLE;
		}
		else
		{
			if (pubVel.y > 0f) launched = true;
			state = launched ? CharacterState.AIRBORNE : CharacterState.FALLING;
			if (ix != 0f && pubVel.y <= 0f && Free(new Vector3(Mathf.Sign(ix), 0f, 0f), Snap) < Snap)
			{
				jump.wallStick = true;
				wallSide = Mathf.Sign(ix);
				if (pubVel.y < -jump.wallSlideSpeed) pubVel.y = -jump.wallSlideSpeed;
			}
		}
	}

	public bool IsGrounded(float offset, bool ignoreVelocity)
	{
		if (!ignoreVelocity && pubVel.y > 0f) return false;
		RaycastHit ground;
		float gap;
		return Ground(offset, out ground, out gap);
	}

	public void trampoline(float height)
	{
		pubVel.y = LaunchSpeed(height * jump.jumpHeight);
		Launch();
	}

	float LaunchSpeed(float height)
	{
		return Mathf.Sqrt(2f * Mathf.Abs(movement.gravity) * height);
	}

	void Launch()
	{
		grounded = false;
		launched = true;
		Stand(null);
	}

	// Standing on a Platform: it may carry the character as its child.
	void Stand(Collider ground)
	{
		standingOn = ground != null ? PlatformOf(ground) : null;
		Transform t = standingOn != null ? standingOn.ParentOnStand(this) : null;
		if (t == carrier) return;
		if (carrier != null && transform.parent == carrier) transform.parent = null;
		carrier = t;
		if (t != null) transform.parent = t;
	}

	static Platform PlatformOf(Collider c)
	{
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			Platform p = t.GetComponent<Platform>();
			if (p != null) return p;
		}
		return null;
	}

	Collider BodyCollider()
	{
		foreach (Collider c in GetComponentsInChildren<Collider>())
			if (c.enabled) return c;
		return null;
	}

	// The body stands where the character is: a script moving the collider's object (an animation) does not move the rays.
	Bounds Body()
	{
		Collider c = BodyCollider();
		return c != null ? new Bounds(transform.position + c.bounds.center - c.transform.position, c.bounds.size) : new Bounds(transform.position, Vector3.zero);
	}

	bool Solid(Collider c, Collider body)
	{
		if (c.transform.IsChildOf(transform) || Physics.IsIgnored(body, c)) return false;
		return PlatformOf(c) != null || !c.isTrigger && c.attachedRigidbody == null;
	}

	// Rays start inside the body: across its width for vertical rays, across its height (above the feet) for horizontal ones.
	static List<Vector3> Origins(Bounds b, bool horizontal)
	{
		Vector3 c = b.center, e = b.extents;
		if (horizontal)
			return new List<Vector3> { new Vector3(c.x, c.y - e.y * 0.5f, c.z), c, new Vector3(c.x, c.y + e.y - Mathf.Min(Inset, e.y), c.z) };
		float inset = Mathf.Min(Inset, e.x);
		return new List<Vector3> { new Vector3(c.x - e.x + inset, c.y, c.z), c, new Vector3(c.x + e.x - inset, c.y, c.z) };
	}

	bool Cast(Bounds body, bool horizontal, Vector3 dir, float length, out RaycastHit nearest)
	{
		Collider self = BodyCollider();
		bool found = false;
		nearest = default(RaycastHit);
		foreach (Vector3 o in Origins(body, horizontal))
			foreach (RaycastHit hit in Physics.RaycastAll(o, dir, length))
				if (Solid(hit.collider, self))
				{
					if (!found || hit.distance < nearest.distance) nearest = hit;
					found = true;
					break;
				}
		return found;
	}

	// How far the body can move along dir (a unit x or y vector), up to dist, before it meets something solid.
	float Free(Vector3 dir, float dist)
	{
		Bounds b = Body();
		bool horizontal = dir.x != 0f;
		float half = horizontal ? b.extents.x : b.extents.y;
		RaycastHit hit;
		if (!Cast(b, horizontal, dir, half + dist, out hit)) return dist;
		return Mathf.Min(dist, Mathf.Max(0f, hit.distance - half));
	}

	// Ground within reach below the feet; gap is how far below them it lies (negative when the feet sank into it).
	bool Ground(float reach, out RaycastHit ground, out float gap)
	{
		Bounds b = Body();
		gap = 0f;
		if (!Cast(b, false, Vector3.down, b.extents.y + reach, out ground)) return false;
		gap = ground.distance - b.extents.y;
		return true;
	}
}
