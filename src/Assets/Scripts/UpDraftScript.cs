/*
 * Implements the UUU combo as a moving platform that carries the character upward. Start first
 * casts a short ray for an overhead tile, and if one is found the combo is cancelled on the first
 * Update. Otherwise Start parents the character under this object, turns off its gravity and sets
 * comboOverride. It also stops this collider from hitting quarks, enemies and checkpoints, and
 * derives speeds and lifetime from the QU_ stats. Each Update follows the character's x, checks
 * the ray again, ages the combo, reads keyboard, mouse or touch steering, moves both objects, and
 * steps the animation through uuu_start, uuu_loop and uuu_end. destroyUUU releases the character
 * with the current velocity, restores its state and spawns a pop tagged "UUU" so PopScript can
 * scatter the quarks.
 */
using UnityEngine;

public class UpDraftScript : Platform {
	public float duration; //in seconds
	public float upSpeed, upAcceleration, upMaxSpeed;
	public float xSpeed, xAcceleration, xMaxSpeed, xDirection;
	public Vector3 movement, initialVelocity;
	public bool destroyMe = false;
	private bool hasStarted = false;
	private bool isEnding = false;
	private tk2dAnimatedSprite anim;
	/// <summary>
	/// The platform sits this far above the character; move keeps the character at exactly this
	/// offset below it.
	/// </summary>
	public Vector3 adjustVector = new Vector3(0,145,0);
	private GameObject sc;
	private Rigidbody scr;
	private MobileInput mi;
	private bool touching = false;
	private float age;
	private float xPos;
	private Vector3 position;
	private Vector3 touchPos;
	/// <summary>
	/// Passed on to the spawned PopScript only when it is not NoQ, so PopScript withholds one
	/// matching quark.
	/// </summary>
	public int quarkStolen = globals.NoQ;
	
	public RaycastCharacterController rcc;
	private BoxCollider bc;
	
	//for looking for a touch to make the uuu go towards it
	private float touchTimer = 0;
	

	private AudioSource fxCombo;
	
	void Start () { 
	
	destroyMe = false;
	quarkStolen = globals.NoQ;
		rcc = GameObject.Find("Character").GetComponent<RaycastCharacterController>();
		sc = GameObject.Find("Character");
		scr = sc.GetComponentInChildren<Rigidbody>();
		// The character's velocity at the moment the combo starts seeds both speeds below, so the
		// ride continues the existing motion.
		initialVelocity = rcc.pubVel;
		Debug.Log ("Initial velocity is " + initialVelocity);
		
		//cast a ray from the middle of the character to upwards - if there's a tile above me, destroy this UUU
		Vector3 direction = new Vector3(0,1,1);
		RaycastHit hitUp = new RaycastHit();
		Vector3 origin = new Vector3(transform.position.x,transform.position.y,-50);
		float distance = 10.0f;
		// The ray starts at z = -50 and points along (0,1,1) for 10 units; hitting any collider
		// tagged as a tile cancels the combo before anything is changed.
		if(Physics.Raycast(origin, direction, out hitUp, distance)) {
			if(hitUp.transform.gameObject.tag == "breakableTile" || hitUp.transform.gameObject.tag == "unBreakableTile") {
				Debug.Log ("UUU - hit a tile on start");
				destroyMe = true;
			}
		}
		if(!destroyMe) {
			bc = this.gameObject.GetComponent<BoxCollider>();
			transform.position += adjustVector;
			anim = GetComponent<tk2dAnimatedSprite>(); //cache spriteanimator component on object
			// From here until destroyUUU, the character is a child of this platform with gravity
			// off, and move positions it directly.
			sc.transform.parent = transform;
			sc.transform.localRotation = Quaternion.identity;
			sc.GetComponent<RaycastCharacterController>().comboOverride = true;
			scr.useGravity = false;
			mi = sc.GetComponent<MobileInput>();
			Physics.IgnoreCollision(GameObject.Find("S-CatCC").collider, collider);
			
			upMaxSpeed = 150;
			upSpeed = initialVelocity.y;
			upAcceleration = globals.QU_Strength + 0.5f;
		
			// Example: with sCatMaxVelocity 300 and QU_Strength 2, the horizontal cap is 300 × 6 /
			// 10 = 180.
			xMaxSpeed = globals.sCatMaxVelocity * (globals.QU_Strength + 4) / 10;
			xSpeed = Mathf.Abs(initialVelocity.x);
			xAcceleration = globals.QU_Strength;
			// The sign of the starting x velocity, or 0 when standing still; it is only changed by
			// later input and is used when handing velocity back.
			xDirection = initialVelocity.x != 0 ? initialVelocity.x / Mathf.Abs(initialVelocity.x) : 0;
			
		
			// Example: QU_Stamina 3 gives a lifetime of 4 seconds.
			duration = globals.QU_Stamina/2f + 2.5f;
			anim.Play("uuu_start");
			// startOver sets hasStarted when the start clip finishes, which lets Update switch to
			// the loop.
			anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(startOver);
			
				//sound effect
				fxCombo = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
				fxCombo.volume = globals.soundLevel;
				playFX("START");
				Object.Instantiate(Resources.Load("BurstEffect"),transform.position, Quaternion.identity);
				
			for(int i = 0; i < globals.totalNumberOfQuarks; i++) {
				
			
				if(globals.quarksArray[i] != null && collider != null) {
					Physics.IgnoreCollision(globals.quarksArray[i].collider, collider);
				}
			}
			for(int i = 0; i < globals.totalNumberOfEnemies; i++) {
				if(globals.enemiesArray[i] != null && globals.enemiesArray[i].activeSelf && globals.enemiesArray[i].collider != null && collider != null) {
					Physics.IgnoreCollision(globals.enemiesArray[i].collider, collider);
				}
			}
			for(int i = 0; i < globals.checkpointArray.Length; i++) {
				if(globals.checkpointArray[i] != null && globals.checkpointArray[i].collider != null && collider != null) {
					Physics.IgnoreCollision(globals.checkpointArray[i].collider, collider);
				}
			}
		}
	}
	
	public override bool overrideX {
		get {return true;}
	}
	
	public override bool overrideY {
		get {return true;}
	}
	
	/// <summary>
	/// All sounds share the scene's FXPlayer source, at half the sound level and a random 0 to 4
	/// semitone rise.
	/// </summary>
	void playFX(string sound) {
		fxCombo.volume = globals.soundLevel * 0.5f;
		fxCombo.pitch = Mathf.Pow(1.05946f, Random.Range(0, 5));
		fxCombo.loop = false;
		
		if(sound.Equals("START")) {
			fxCombo.clip = (AudioClip) Resources.Load("Sound/Effects/Sound/Combo_" + Random.Range(0,2));
			fxCombo.Play();
		} else if(sound.Equals("LOOP")) {
			fxCombo.clip = (AudioClip) Resources.Load("Sound/Effects/Quark/Whimper_" + Random.Range(0,10));
			fxCombo.Play();
		} else if(sound.Equals("END")) {
			// END stops the looping whimper before the one-shot, so the two do not overlap.
			fxCombo.Stop();
			fxCombo.PlayOneShot((AudioClip) Resources.Load("Sound/Effects/Quark/Ouch_" + Random.Range(0,9)));
		}
	}
	
	void Update() {
		if(destroyMe || globals.isDead) {
			destroyUUU();
		} else {
			
				// Keeps the platform on the character's x with z at 0 before this frame's move.
				transform.position = new Vector3(sc.transform.position.x,transform.position.y,0);
		
			//cast a ray from the middle of the character to upwards - if there's a tile above me, destroy this UUU
			Vector3 direction = new Vector3(0,1,1);
			RaycastHit hitUp = new RaycastHit();
			Vector3 origin = new Vector3(transform.position.x,transform.position.y,-50);
			float distance = 10.0f;
			if(Physics.Raycast(origin, direction, out hitUp, distance)) {
				if(hitUp.transform.gameObject.tag == "breakableTile" || hitUp.transform.gameObject.tag == "unBreakableTile") {
					Debug.Log ("UUU - hit a tile on update");
					destroyMe = true;
				}
			}
			updateAge();

			getInput();
			
			if(touching) {
				Debug.Log ("xPos = " + xPos + "   xSpeed = " + xSpeed);
			}
			
			move();
			if(hasStarted) {
				if(isEnding) {
					if(!anim.IsPlaying("uuu_end")) {
						
						playFX("END");
		
						anim.Play("uuu_end");
						anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(end);
					}
				} else {
					if(!anim.IsPlaying("uuu_loop")) {
						// The whimper starts only when entering the loop from another clip, not
						// every time the loop restarts.
						if(!anim.CurrentClip.name.Equals("uuu_loop")) {
							playFX("LOOP");
						}
						anim.Play("uuu_loop");
						anim.animationCompleteDelegate = null;
					}
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider col) {
		Debug.Log ("hitSomething " + col.collider.tag);
		if(col.collider.CompareTag("unBreakableTile") || col.collider.CompareTag("breakableTile") || col.collider.CompareTag("Floor")) {
			Debug.Log ("it's a tile");
		}
	}
	
	//if we run into another one of this combo while it's active, reset the age, do stuff, and become the other attribute
	//(wanna declare this to know whether or not another combo is in use - as it's regularUUU or UUUinREAlWORLD... )
	public void resetAge() {
		// Subtracting a full duration rather than resetting to zero extends the ride: with
		// duration 4 and age 3, age becomes -1, giving 5 more seconds.
		age -= duration;
		Object.Instantiate(Resources.Load("BurstEffect"),transform.position, Quaternion.identity);
		GameObject createPop = (GameObject)Object.Instantiate(Resources.Load("PopEffect"),transform.position, Quaternion.identity);
		// A second UUU merging in spawns its own pop tagged "UUU" for its quarks.
		createPop.tag = "UUU";
	}
	
	void updateAge() {
		if(age <= duration) {
			age+=Time.deltaTime;
			
			// Restarts the whimper whenever the shared source falls silent, for as long as the
			// combo lasts.
			if(!fxCombo.isPlaying) {
				playFX("LOOP");
			}
			
		} else {
			
			// Once age passes duration, Update plays uuu_end; end then decides whether to finish
			// or loop again.
			isEnding = true;
		}
	}
	
	void move() {
		position = transform.position;
		transform.position = new Vector3(moveAlongX(position), moveAlongY(position), 0);
		sc.transform.position = transform.position - adjustVector;
		
		// Above y = 128, with locked electrons remaining, the ride ends with a "locked" message, 3
		// damage and a camera shake; Destroy takes effect only at the end of the frame, so these
		// lines still run.
		if(transform.position.y > 128 && globals.electronsStillLocked > 0) { //if rocket touches ceiling
			destroyUUU();
			GameObject gui = GameObject.Find("GUI");
			QuarkComboTracker tracker = gui.GetComponent<QuarkComboTracker>();
			tracker.makeBigWord("locked");
			globals.hurtSC(3);
			globals.cameraShake1 = true;
		}
	}
	
	float moveAlongY(Vector3 position) {
		// Speed changes are applied per frame and are not scaled by frame time. Example: with
		// acceleration 2.5, a falling speed of -100 gains 50 per frame until it reaches 0 or more,
		// then 12.5 per frame until it reaches 150. Values between 150 and 225 are clamped to 150,
		// and values above 225 drop by 50 per frame.
		if(upSpeed > upMaxSpeed * 1.5f) {
			upSpeed -= upAcceleration*20;
		} else if(upSpeed < upMaxSpeed) {
			if(upSpeed < 0) {
				upSpeed += upAcceleration*20;
			} else {
				upSpeed += upAcceleration * 5f;
			}
		} else {
			upSpeed = upMaxSpeed;
		}
		return position.y + upSpeed * Time.deltaTime;
	}
	float moveAlongX(Vector3 position) {
		
		// Nonzero input sets the facing and tells MobileInput which way to turn; with no input,
		// xDirection keeps its last value.
		if(xPos > 0) {
			xDirection = 1;
			mi.directionIs(true);
		} 
		if (xPos < 0) {
			xDirection = -1;
			mi.directionIs(false);
		}
		
		if(xSpeed > xMaxSpeed * 1.5f) {
			xSpeed -= xAcceleration*20;
		} else if(xSpeed < xMaxSpeed) {
			if(xSpeed < 0) {
				xSpeed += xAcceleration*20;
			} else {
				xSpeed += xAcceleration * 5f;
			}
		} else {
			xSpeed = xMaxSpeed;
		}
		// Horizontal motion is input times speed, so with xPos 0 the platform does not drift
		// sideways even while xSpeed keeps ramping.
		return position.x + (xPos *  xSpeed) * Time.deltaTime;
	}
	
	void startOver(tk2dAnimatedSprite sprite, int clipId) {
		hasStarted = true;
	}
	
	void end(tk2dAnimatedSprite sprite, int clipId) {
		// If resetAge pulled age back under duration while the end clip played, the loop resumes;
		// otherwise destruction happens on the next Update.
		if(age <= duration) { //if we get another combo mid-end, re-initialize the loop
			isEnding = false;
		} else {
			destroyMe = true;
		}
	}
	
	// it's moving - parent
	public override Transform ParentOnStand (RaycastCharacterController character) {
		return myTransform;
	}
	
	/*methods of movement*/
	
	void getInput() {
		// On PC, the mouse is treated as a touch only while the horizontal axis reads 0.
		if(globals.isPC) {
			xPos = Input.GetAxis("Horizontal");
			
			if(xPos == 0) {
				if(Input.GetMouseButtonDown(0)) {
					TouchDown(Input.mousePosition);
				} else if(Input.GetMouseButtonUp(0)) {
					TouchUp(Input.mousePosition);
				} else if(Input.GetMouseButton(0)) {
					TouchUpdate(Input.mousePosition);
				}
			}
		} else {
			// On mobile, xPos is cleared each frame and touches are ignored while MobileInput
			// reports a swipe.
			xPos = 0;
			if(!mi.swiping) { //deal with touches only if player is not touching something else
				foreach (Touch touch in Input.touches) {
					if(touch.phase == TouchPhase.Began) {
						TouchDown(touch.position);
					} else if(touch.phase == TouchPhase.Ended) {
						TouchUp(touch.position);
					} else {
						TouchUpdate(touch.position);
					}
				}
			}
		}
		
		if(touching && !mi.swiping) {
			// A touch held longer than 0.25 s steers at full strength toward the side of the
			// screen it is on, relative to the platform's screen position.
			if(touchTimer > 0.25f) {
				if(touchPos.x > Camera.main.WorldToScreenPoint(transform.position).x) {
					xPos = 1;
				} else {
					xPos = -1;
				}
			}
		}
		
	}
	
	void TouchDown(Vector2 pos) {
		touching = true;
		touchTimer = 0;
		touchPos = pos;
	}
	
	void TouchUpdate(Vector2 pos) {
		touching = true;
		// The hold time grows only on frames that report an ongoing touch; TouchDown and TouchUp
		// reset it to zero.
		touchTimer+= Time.deltaTime;
		touchPos = pos;
	}
	
	void TouchUp(Vector2 pos) {
		touching = false;
		touchTimer = 0;
	}
	
	void destroyUUU() {
		transform.position = new Vector3(transform.position.x,transform.position.y,0);
		sc.transform.position = new Vector3(sc.transform.position.x,sc.transform.position.y,0);
		sc.transform.parent = null;
		// Hands the combo's current speed back to the character, so leaving the ride keeps its
		// momentum.
		rcc.pubVel = new Vector3(xSpeed*xDirection,upSpeed,0);

		sc.GetComponent<RaycastCharacterController>().comboOverride = false;
		scr.useGravity = true;
		Debug.Log ("Destroying UUU");
		GameObject popper = (GameObject)Object.Instantiate(Resources.Load("PopEffect"),transform.position, Quaternion.identity);
		PopScript popScript = popper.GetComponent<PopScript>();
		if(quarkStolen != globals.NoQ) {
			popScript.quarkStolen = quarkStolen;
		}
		// The tag is read by PopScript on its first Update as the letters U, U, U.
		popper.tag = "UUU";
		Object.Instantiate(Resources.Load("BurstEffect"),transform.position, Quaternion.identity);
		if(globals.comboInUse == null) {
			Debug.Log ("This shouldnt be null");
		} else if(globals.comboInUse.Equals("UUU")) {
			globals.comboInUse = null;
		}
		GameObject.Find("Character").GetComponentInChildren<MobileInput>().JUMPKEY();
		Destroy(this.gameObject);
	}
}
