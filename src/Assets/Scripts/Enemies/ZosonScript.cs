/*
 * Drives one floating enemy through a per-frame state machine whose state names double as
 * animation clip names once the prefix is added. While off camera it stops animating and checks
 * the camera bounds on a timer. Once on screen it bobs, pairs with another visible unpaired enemy
 * of this kind or goes after the decoy, and steps through alert, attack and fight; a finished
 * fight sends each fighter falling into dying(), which handles the landing hit and the dead
 * effect. Shared static state in globals (the on-screen count, zosonArray slots, the decoy)
 * couples the instances, and partners write into each other's target fields. playTransition and
 * currentEqualsNext move currentState toward nextState, finishing through animation-complete
 * callbacks.
 */
using UnityEngine;
using System.Collections;

public class ZosonScript : MonoBehaviour {
	
	tk2dAnimatedSprite anim;
	tk2dCamera camera;
	bool facingRight = true;
	public bool isVisible = true;
	private AudioSource fxPlayer;
	/// <summary>
	/// The object named "Character"; used for proximity hits, the fight catch and the side it is
	/// on.
	/// </summary>
	private GameObject scObject;
	
	/// <summary>
	/// Partner enemy or the decoy; a decoy target keeps myZosonTargetIndex at -1, so only the index
	/// marks a real partner.
	/// </summary>
	GameObject zosonTarget;
	public int myZosonTargetIndex = -1;
	/// <summary>
	/// This instance's slot in globals.zosonArray; partners store each other's slot in
	/// myZosonTargetIndex.
	/// </summary>
	public int myZosonIndex;
	
	public bool trapForYou;
	public int myEnemyIndex;
	private bool placed;
	public bool isOnScreen;
	private bool addedSelfToCount;
	public bool readyToAttack;
	/// <summary>
	/// Seconds left of a fight or decoy attack; while above zero, Update keeps on-screen handling
	/// even off camera.
	/// </summary>
	public float attackTimer;
	/// <summary>
	/// Seconds spent closing in on a target; attack() gives up at 3.
	/// </summary>
	public float stopTryingTimer;
	public bool attackingDecoy;
	public bool attackingZoson;
	/// <summary>
	/// 1 or 2 once a fight ends, choosing the fall, land and dead clips and the land sound; -1
	/// otherwise.
	/// </summary>
	public int fightIndex = -1;
	public string enemyType;
	public string prefix;
	
	GameObject deadEffect;
	
	/// <summary>
	/// Name of the last sound started; playFX ignores a request with the same name, so per-frame
	/// calls play it once.
	/// </summary>
	string currentSound = "NOTHING";
	
	private Vector3 bumpDirection = Vector3.zero;
	/// <summary>
	/// Peak bump speeds for hit power 1, 2 and 3. Speed rises 50 per frame to the peak, then falls
	/// 4 per frame: power 2 gives 8 frames up and 100 down.
	/// </summary>
	private float bumpMaxVelocity1 = 200.0f;
	private float bumpMaxVelocity2 = 400.0f;
	private float bumpMaxVelocity3 = 600.0f;
	private float bumpAcceleration = 50.0f;
	private float bumpDeceleration = 4.0f;
 	private bool bumped;
	private float bumpVelocity;
	private float bumpMaxVelocity;
	
	private float scaleDefault;

	private float hitTimer;
	private float deathTimer;
	
	private float shakeX;
	private float shakeY;
	
	/// <summary>
	/// States and clip names share one vocabulary: the clip played is prefix + state.
	/// </summary>
	public string currentState = "f";
	public string nextState = "f";
	private string[] myAnimations;
	private string[] myTransitions;
	private string[] myIdles;
	
	/// <summary>
	/// Countdown to the next off-screen check; first check after 1 second, then every 0.25.
	/// </summary>
	private float onScreenTimer = 1.0f;
	private float hurtTimer = 5.0f;
	
	private float deadAlpha;
	private float deadY;
	private float deadScale = 64.0f;
	
	private float targetRange3X = 1024.0f;
	private float targetRange3Y = 768.0f;
	private float targetRange2X = 512.0f;
	private float targetRange2Y = 512.0f;
	private float targetRange1X = 128.0f;
	private float targetRange1Y = 128.0f;
	private bool targetInRange1;
	private bool targetInRange2;
	private bool targetInRange3;
	
	float idleTimer = 5.0f;
	float alertTimer = 3.0f;
	float minIdleTime = 1.0f;
	float maxIdleTime = 4.0f;
	float minAlertTime = 1.0f;
	float maxAlertTime = 3.0f;
	float maxFightTime = 2.0f;
	float maxDecoyTime = 1.0f;
	/// <summary>
	/// Starts at -50 and grows by 10 per attack frame up to 100, scaled by 50 into velocity, so the
	/// first four frames move away from the target (-40 × 50 = -2000) before the charge.
	/// </summary>
	float attackVelocity = -50.0f;
	float retreatVelocity = 50.0f;
	float maxAttackVelocity = 100.0f;
	float attackAcceleration = 10.0f;
	
	bool idlePlaying;
	/// <summary>
	/// Set while an idle, transition or turn clip runs; cleared by currentEqualsNext from the
	/// clip's completion callback.
	/// </summary>
	bool transitionPlaying;
	
	public bool isCaught;
	public bool isDead;
	public bool isAttacking;
	public bool isFalling;
	
	bool turnAnimationExists;
	
	Vector3 vectorToTarget;
	Vector3 vectorVelocity;
	Vector3 targetPosition;
	/// <summary>
	/// Bob offset applied last frame; removed before the next offset is added so offsets never
	/// accumulate.
	/// </summary>
	public Vector3 lastPosition = Vector3.zero;
	
	bool scIsToTheRight;
	
	Vector3 positionBeforeShake;
	
	float bobAngle;
	float bobSpeed;
	float bobAmplitude;
	float bobMax;
	float bobMin;
	float bobAcceleration;
	public bool bob = true;
	float bobTimer;
	
	float weaveAngle;
	float weaveSpeed;
	float weaveAmplitude;
	float weaveMax;
	float weaveMin;
	
	Vector3 glowAdjust;
	/// <summary>
	/// Position saved when netted and restored on release.
	/// </summary>
	public Vector3 realPosition;
	
	// Use this for initialization
	void Start () {
		
		// Both lookups need objects with these exact names in the scene.
		scObject = GameObject.Find("Character");
		
		anim = GetComponent<tk2dAnimatedSprite>();
		camera = GameObject.Find("Camera").GetComponent<tk2dCamera>();
		fxPlayer = gameObject.AddComponent<AudioSource>();
		fxPlayer.volume = globals.soundLevel;
		
		enemyType = "ZOSON";
		prefix = "zon_";
		setupBobAndWeave();
		
		myAnimations = new string[]{"f", "off", "alert", "attack", "dead1", "dead2", "fall1", "fall2", "land1", "land2", "fight", "turn"};
		
		// playTransition plays a clip only when currentState + "to" + nextState appears here; any
		// other change switches state at once.
		myTransitions = new string[]{"ftoalert", "ftoattack", "alerttoattack", "fighttof" };
		
		myIdles = new string[]{"idle1", "idle2"};
		
		turnAnimationExists = true;
		
		anim.Play();
		resetIdleTimer();
		resetAlertTimer();
		// Captured before any bump so squash and stretch return to this scale.
		scaleDefault = transform.localScale.x;
		deadEffect = null;
	}
	
	void playFX(string sound){
		if(globals.gameStarted){
			fxPlayer.volume = globals.soundLevel;
			// A null request only stops a looping sound and clears looping.
			if(sound == null){
				if(fxPlayer.loop == true){
					fxPlayer.Stop();
					fxPlayer.loop = false;
				}
			}
			else{
				bool playSound = true;
				Debug.Log("current="+currentSound+"  new="+sound);
				if(currentSound.Equals(sound)){
					Debug.Log("not playing sound");
					playSound = false;
				}
				else{
					AudioClip clip;
					if(sound == "FIGHT"){
						clip = (AudioClip)Resources.Load("Sound/Effects/Animal/ZosonFight");
					}
					else if(sound == "GROAN" || sound == "DEAD"){
						// Integer Random.Range excludes its maximum, so this picks groan 1 to 4;
						// the attack sound below picks 1 or 2.
						clip = (AudioClip)Resources.Load("Sound/Effects/Animal/ZosonGroan"+Random.Range(1,5));
					}
					else if(sound == "SWOOSH"){
						clip = (AudioClip)Resources.Load("Sound/Effects/Animal/ZosonSwoosh");
					}
					else if(sound == "DECOY"){
						clip = (AudioClip)Resources.Load("Sound/Effects/Animal/ZosonDecoy");
					}
					else if(sound == "WINGS"){
						clip = (AudioClip)Resources.Load("Sound/Effects/Animal/ZosonWings");
					}
					else if(sound == "ATTACK"){
						clip = (AudioClip)Resources.Load("Sound/Effects/Animal/ZosonAttack"+Random.Range(1,3));
					}
					else if(sound == "LAND"){
						// The land clip number follows fightIndex, so it is only meaningful after
						// a fight set it to 1 or 2.
						clip = (AudioClip)Resources.Load("Sound/Effects/Animal/ZosonLand"+fightIndex);
					}
					else{
						clip = null;
						playSound = false;
					}
					if(playSound && clip != null){
						Debug.Log("playing "+sound);
						currentSound = sound;
						fxPlayer.loop = false;
						// 1.05946 is the equal-tempered semitone ratio, so pitch rises 0 to 4
						// semitones; 4 gives about 1.26.
						fxPlayer.pitch = Mathf.Pow(1.05946f,Random.Range(0,5));
						// Fight and decoy sounds go on the source's own clip so a later call can
						// stop them; others are fire-and-forget one-shots.
						if(sound == "FIGHT" || sound == "DECOY"){
							fxPlayer.clip = clip;
							fxPlayer.Play();					
						}	
						else if(sound == "DEAD"){
							fxPlayer.clip = clip;
							fxPlayer.Play();
							// The death sound layers the groan with a separate kick one-shot.
							fxPlayer.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Animal/WosonKick"));
						}
						else{
							fxPlayer.PlayOneShot(clip);					
						}
					}
				}
			}	
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!globals.paused && globals.gameStarted){
			// A falling or dead enemy skips bumps, targeting and on-screen checks entirely.
			if(isFalling || isDead){
				dying();
			}
			else{
				handleBump();
				// An ongoing attack or fight keeps being driven even after it leaves the camera,
				// so the exchange can finish.
				if(isOnScreen || isAttacking || attackTimer>0 || currentState.Equals("fight") || currentState.Equals("attack")){
						handleOnScreen();
				}
				else{
						handleOffScreen();
				}
			}
			// Logs the starting state once, on the first running frame.
			if(placed == false){
				Debug.Log("FIRST TIME ZOS "+myZosonIndex+" target="+myZosonTargetIndex+"  onscreen="+isOnScreen);
				Debug.Log("isAttacking "+isAttacking+" attackTimer="+attackTimer+"  currentState="+currentState);
				placed = true;
			}
		}
	}
	
	public void wasHit(int power, Vector3 hitPosition){
		Debug.Log("Zoson was hit");
		bumped = true;
		// Power outside 1 to 3 keeps the previous peak; if that is 0, handleBump ignores the hit.
		if(power == 1){
			bumpMaxVelocity = bumpMaxVelocity1;
		}
		if(power == 2){
			bumpMaxVelocity = bumpMaxVelocity2;
		}
		if(power == 3){
			bumpMaxVelocity = bumpMaxVelocity3;
		}
		// Pushes away from the hit point; normalised in handleBump.
		bumpDirection = transform.position - hitPosition;
	}
	
	public void handleBump(){
		// Any active bump overrides rigidbody velocity every frame until speed returns to zero.
		if(bumpMaxVelocity != 0){
			if(bumped){
				playFX("GROAN");
				// Keeps GROAN requested each frame of the ramp-up; currentSound stops it
				// restarting.
				if(bumpVelocity < bumpMaxVelocity){
					bumpVelocity += bumpAcceleration;
				}
				else{
					bumped = false;
				}
			}
			else{
				if(bumpVelocity>0){
					bumpVelocity-=bumpDeceleration;
				}
				else{
					bumpMaxVelocity = 0;
					bumpDirection = Vector3.zero;
				}
			}
			rigidbody.velocity = bumpDirection.normalized*bumpVelocity;
		}
		if(bumpMaxVelocity > 0){
			// Squash and stretch: x grows and y shrinks by 0.03 × sin(10 × speed/peak); at half
			// peak sin(5) ≈ -0.96, so x narrows by about 0.029 and y widens.
			transform.localScale = new Vector3(scaleDefault + 0.03f* Mathf.Sin((bumpVelocity/bumpMaxVelocity)*10),scaleDefault - 0.03f* Mathf.Sin((bumpVelocity/bumpMaxVelocity)*10),scaleDefault);
		}
		else{
			transform.localScale = new Vector3(scaleDefault,scaleDefault, scaleDefault);
		}
	}
	
	private void handleOffScreen(){
		anim.Stop();
		nextState = "off";
		onScreenTimer-=Time.deltaTime;
		if(onScreenTimer<=0){
			onScreenTimer = 0.25f;
			checkIfOnScreen();
		}
	}
	
	private void checkIfOnScreen(){
		// The 75-unit margin applies only while already on screen, so the enemy must move further
		// out to leave than to enter, which stops flicker at the edge.
		float boffer = 75;
		if(!isOnScreen){
			boffer =0;
		}
		// The camera position is treated as the bottom-left corner of a native-resolution
		// rectangle.
		if(camera.transform.position.x-boffer<transform.position.x){
			if(transform.position.x<camera.transform.position.x+camera.nativeResolutionWidth+boffer){
				if(camera.transform.position.y-boffer<transform.position.y){
					if(transform.position.y<camera.transform.position.y+camera.nativeResolutionHeight+boffer){
						isOnScreen = true;
					}
					else{ isOnScreen = false;}
				}
				else{ isOnScreen = false;}
			}
			else{isOnScreen = false;}
		}
		else{isOnScreen = false;}
		Vector3 scToMe = scObject.transform.position - transform.position;
		if(scToMe.x>0){
			scIsToTheRight = true;
		}
		else{
			scIsToTheRight = false;
		}
		// The shared on-screen count rises once on entering and falls once on leaving;
		// addedSelfToCount prevents double counting.
		if(!isDead){
			if(isOnScreen){
				if(!addedSelfToCount){
					globals.zosonsOnScreen++;
					addedSelfToCount = true;
					nextState = "f";
					transitionPlaying = false;
					currentEqualsNext();
				}
			}
			else if(addedSelfToCount && !isAttacking){
				globals.zosonsOnScreen--;
				addedSelfToCount = false;
				myZosonTargetIndex = -1;
				zosonTarget = null;
				nextState = "off";
				resetEverything();
			}
		}
		else if(addedSelfToCount){
			globals.zosonsOnScreen--;
			addedSelfToCount = false;
			myZosonTargetIndex = -1;
			zosonTarget = null;
		}
	}
	
	public void resetEverything(){
		myZosonTargetIndex = -1;
		fightIndex = -1;
		readyToAttack = false;
		isAttacking = false;
		attackingDecoy = false;
		nextState = "off";
		idlePlaying = false;
		transitionPlaying = false;
		attackVelocity = -50;
		resetIdleTimer();
		resetAlertTimer();
		attackTimer = 0;
		stopTryingTimer = 0;
		// Starts the move toward "off" right away instead of waiting for the next on-screen frame.
		playTransition();
		targetInRange1 = false; 
		targetInRange2 = false; 
		targetInRange3 = false;
		currentSound = "NOTHING";
	}
	
	private void handleOnScreen(){
		
		// A partner already set, by this instance or by the partner writing into it, goes straight
		// to attacking.
		if(myZosonTargetIndex != -1){
			attack();
		}
		else{
			checkIfOnScreen();
			findAnotherZoson();
			if(myZosonTargetIndex == -1){
				if(globals.decoyOn && globals.decoy != null){
					faceObject(globals.decoy);
					// A wall in the way of the decoy only raises alert; no target is taken.
					if(theresAWallBetweenMeAndThatOtherGuy(globals.decoy.transform.position)){
						nextState = "alert";
					}
					else{
						zosonTarget = globals.decoy;
						myZosonTargetIndex = -1;
						attackingDecoy = true;
						attack();
					}
				}
				else if(attackTimer>0){
					attack();
				}
				else{
					nextState = "f";
					attackingDecoy = false;
					isAttacking = false;
					readyToAttack = false;
					checkIdle();
				}
			}
		}
		bobAndWeave();
		playTransition();
	}
	
	/// <summary>
	/// Candidates must be on screen, alive, not falling, visible and unpaired; the list holds one
	/// slot fewer than the on-screen count because this instance is excluded, and the scan stops
	/// once it is full.
	/// </summary>
	private void findAnotherZoson(){
		if(globals.zosonsOnScreen>1){
			int[] zosonList = new int[globals.zosonsOnScreen-1];
			int h = 0;
			for(int i=0; i<globals.zosonArray.Length; i++){
				if(globals.zosonArray[i] != null && i != myZosonIndex){
					ZosonScript zosonScript = globals.zosonArray[i].GetComponent<ZosonScript>();
					if(zosonScript != null){
						if(zosonScript.isOnScreen && !zosonScript.isDead && !zosonScript.isFalling && zosonScript.myZosonTargetIndex == -1 && zosonScript.isVisible){
							zosonList[h] = zosonScript.myZosonIndex;
							h++;
							if(h == globals.zosonsOnScreen-1){
								i = globals.zosonArray.Length;
							}
						}
					}
				}
			}
			if(h>0){
				int nearestZosonInListIndex = 0;
				int nearestZosonIndex = zosonList[0];
				GameObject nearestZoson = globals.zosonArray[nearestZosonIndex];
				Vector3 vectorToNearestZoson = nearestZoson.transform.position - transform.position;
				bool wall = theresAWallBetweenMeAndThatOtherGuy(nearestZoson.transform.position);
				// Keeps the nearest candidate with a clear line; a clear candidate also replaces a
				// walled first choice even if it is further.
				if(h>1){
					for(int i=1; i<h; i ++){
						GameObject testZoson = globals.zosonArray[zosonList[i]];
						if(testZoson != null){
							Vector3 testZosonVector = testZoson.transform.position - transform.position;
							bool wall2 = theresAWallBetweenMeAndThatOtherGuy(testZoson.transform.position);
							bool magCheck = testZosonVector.magnitude<vectorToNearestZoson.magnitude;
							if(!wall2){
								if(magCheck || wall){
									nearestZosonInListIndex = i;
									nearestZosonIndex = zosonList[i];
									nearestZoson = globals.zosonArray[nearestZosonIndex];
									vectorToNearestZoson = nearestZoson.transform.position - transform.position;
									wall = wall2;
								}
							}
						}
					}
				}
				// If every candidate is behind a wall, no pairing happens this frame.
				if(myZosonTargetIndex == -1 && !wall){
					myZosonTargetIndex = nearestZosonIndex;
					zosonTarget = nearestZoson;
					// The pairing is written into both instances, so the partner skips its own
					// search and attacks next frame.
					zosonTarget.GetComponent<ZosonScript>().zosonTarget = gameObject;
					zosonTarget.GetComponent<ZosonScript>().myZosonTargetIndex = myZosonIndex;
					faceObject(zosonTarget);
				}
			}
		}
	}
	
	private bool theresAWallBetweenMeAndThatOtherGuy(Vector3 otherPos){
		Vector3 rayOrigin = transform.position;
		Vector3 rayDirection =  otherPos - transform.position;
		float rayDistance = rayDirection.magnitude;
		// Only hits tagged as breakable or unbreakable tiles count as walls.
		RaycastHit[] hits = Physics.RaycastAll(rayOrigin,rayDirection,rayDistance);
		foreach (RaycastHit h in hits) {
			if(h.transform.gameObject.tag == "breakableTile" || h.transform.gameObject.tag == "unBreakableTile"){	
				Debug.Log("There's a wall");
				return true;
			}
		}
		return false;
	}
	
	private void faceObject(GameObject myObject){
		if(myObject != null){
			bool right = targetIsToTheRight(myObject.transform.position);
			faceRight(right);
		}
	}
	
	private void facePosition(Vector3 myTarget){
		bool right = targetIsToTheRight(myTarget);
		faceRight(right);
	}
	
	private bool targetIsToTheRight(Vector3 myTarget){
		if(myTarget.x < transform.position.x){
			return false;
		}
		return true;
	}
	
	private void faceRight(bool right){
		
		if(right != facingRight){
			facingRight = right;
			
			// The turn clip's callback sets nextState to "f", ending the turn in the base state.
			if(turnAnimationExists && !isDead){
				if(!anim.IsPlaying(prefix + "turn")){
					transitionPlaying = true;
					anim.Play(prefix + "turn");
					anim.animationCompleteDelegate = doneTurning;
				}
			}
			// The sprite flips at once even while the turn clip plays.
			anim.FlipX();
		}
	}
	
	/// <summary>
	/// Advances one step per call: f to alert, alert to attack, then charge or fight.
	/// </summary>
	private void attack(){
		
		isAttacking = true;
		
		if(!readyToAttack){
			faceObject(zosonTarget);
		}
		if(currentState.Equals("f")){
			nextState = "alert";
		}
		else if(currentState.Equals("alert")){
			nextState = "attack";
		}
		else if(currentState.Equals("attack")){
			if(zosonTarget != null){
				ZosonScript otherZoson = zosonTarget.GetComponent<ZosonScript>();
				bool time = false;
				// A target without this script is the decoy; charging starts at once with the
				// decoy timer.
				if(otherZoson == null){ // target is a decoy
					time = true;
					attackingDecoy = true;
					attackTimer = maxDecoyTime;
				}
				else if(attackingDecoy || otherZoson.attackingDecoy){
					maxDecoyTime = 0;
					attackingDecoy = false;
					readyToAttack = false;
					nextState = "alert";
				}
				else{
					readyToAttack = true;
					// Two zosons charge only once both have reached attack and set readyToAttack.
					if(otherZoson.readyToAttack){
						time = true;
						attackTimer = maxFightTime;
					}
				}
				if(time){
					Vector3 targetPos = zosonTarget.transform.position;
					vectorToTarget = targetPos - transform.position;
					attackVelocity += attackAcceleration;
					if(attackVelocity >= maxAttackVelocity){
						attackVelocity = maxAttackVelocity;
					}
					// Within 100 units the pair stops and starts fighting.
					if(vectorToTarget.magnitude<100.0f){
						nextState = "fight";
						attackVelocity = 0;
						rigidbody.velocity = Vector3.zero;
						stopTryingTimer = 0;
						fight();
					}
					else{
						rigidbody.velocity = vectorToTarget.normalized*attackVelocity*50;
						if(stopTryingTimer < 3){
							stopTryingTimer = stopTryingTimer + Time.deltaTime;
						}
						else{
							// Giving up resets the timer to 2, so another second of charging
							// passes before the next check; the enemy resets only if it is now off
							// screen.
							stopTryingTimer = 2;
							rigidbody.velocity = Vector3.zero;
							attackVelocity = 0;
							checkIfOnScreen();
							if(!isOnScreen){
								resetEverything();
							}
						}
					}
				}
			}
			else{ // my target is gone
				attackingDecoy = false;
				isAttacking = false;
				readyToAttack = false;
				attackTimer = 0 ;
				nextState = "f";
				playTransition();
			} 
		}
		else if(currentState.Equals("fight")){
			// A fight begun on the decoy that has since gained a partner snaps back to alert and
			// re-faces the partner.
			if(attackingDecoy && myZosonTargetIndex != -1){
				maxDecoyTime = 0;
				attackingDecoy = false;
				readyToAttack = false;
				attackingDecoy = false;
				isAttacking = false;
				attackTimer = 0;
				maxDecoyTime = 0;
				nextState = "alert";
				readyToAttack = false;
				attackVelocity = 0;
				rigidbody.velocity = Vector3.zero;
				currentEqualsNext();
				faceObject(zosonTarget);
			}
			else{
				fight();
			}
		}
	}
	
	private void fight(){
		// The character within 128 units on both axes is flagged as caught in the fight.
		if(Mathf.Abs(transform.position.x - scObject.transform.position.x) < 128 & Mathf.Abs(transform.position.y - scObject.transform.position.y) < 128){
			GameObject.Find("Character").GetComponentInChildren<NewAnimScript>().caughtInBosonFight = true;
			Debug.Log("boson fight boson fight boson fight boson fight boson fight boson fight");
		}
		if(attackingDecoy){
			// The decoy is destroyed once; afterwards only the timer runs before returning to "f".
			if(globals.decoy != null){
				playFX("DECOY");
				globals.decoy.GetComponent<BaseScript>().destroyMe();
				globals.decoy = null;
				globals.decoyOn = false;
				zosonTarget = null;
			}
			if(attackTimer>0){
				attackTimer-=Time.deltaTime;
			}
			else{
				nextState = "f";
				myZosonTargetIndex = -1;
				isAttacking = false;
				attackingDecoy = false;
				playTransition();
			}
		}
		else{
			playFX("FIGHT");
			if(gameObject.layer != 0){
				gameObject.layer = 0;
			}
			if(attackTimer>0){
				attackTimer-=Time.deltaTime;
			}
			else{
				// Both fighters run this with their own timers; the higher slot index flies right
				// as fightIndex 2, the lower left as 1.
				if(myZosonIndex>myZosonTargetIndex){
					fightIndex = 2;
					rigidbody.velocity = new Vector3(500,-5,0);
				}
				else{
					fightIndex = 1;
					rigidbody.velocity = new Vector3(-500,-200,0);
				}
				// The collider moves down and grows for the fall; with gravity on and isFalling
				// set, Update sends later frames to dying().
				SphereCollider c = gameObject.GetComponent<SphereCollider>();
				c.radius = 60;
				c.center = new Vector3(0,-55,0);
				
				rigidbody.useGravity = true;
				isFalling = true;
				GetComponent<EnemyScript>().isDead = true;
			}
		}
	}
	
	private void dying(){
		isAttacking = false;
		// Still moving downward means still falling; the first frame that is not counts as the
		// landing.
		if(rigidbody.velocity.y<0 && isDead == false){
			nextState = "fall"+fightIndex;
			playFX("DEAD");
			playTransition();
		}
		else{
			if(isDead == false){
				
				playFX("LAND");
				// The landing hurts the character if within 128 units across and 64 units of a
				// point 100 below the enemy.
				if(Mathf.Abs(transform.position.x - scObject.transform.position.x) < 128 & Mathf.Abs(transform.position.y-100 - scObject.transform.position.y) < 64){
					Debug.Log("Gotcha SC!");
					globals.hurtSC(3);
					globals.fall = true;
				}
				Debug.Log("DDDDDDDDDDEEEEEEEAAAAAAAADDDDDDD x="+(transform.position.x - scObject.transform.position.x) + "  y="+(transform.position.y-100 - scObject.transform.position.y));
				if(gameObject.layer != 0){
					gameObject.layer = 0;
				}
				if(transform.position.z < 1){
					transform.position = new Vector3(transform.position.x, transform.position.y,1);
				}
				globals.cameraShake1 = true;
				// Integer range 75 to 99, so deadScale is 0.75 to 0.99.
				deadScale = (float)Random.Range(75,100)/100.0f;
				isDead = true;
				gameObject.GetComponent<EnemyScript>().isDead = true;
				checkIfOnScreen();
			}
			// The dead clip is requested every frame; playTransition does nothing once the state
			// matches.
			nextState = "dead"+fightIndex;
			playTransition();
			// With deadScale 0.8, boomX is 0.4 and boomY is 51.2.
			float boomX = 0.5f*deadScale;
			float boomY = 64.0f*deadScale;
			if(deadEffect == null){
				// The effect starts nearly zero-sized and transparent, parented so it follows the
				// body.
				deadEffect = (GameObject)Instantiate(Resources.Load("Effects/DeadEffect"),transform.position,Quaternion.identity);
				deadEffect.transform.localScale = new Vector3(0.01f,0.01f,1);
				deadEffect.transform.parent = transform;
				deadEffect.GetComponent<tk2dAnimatedSprite>().color = new Color(1,1,1,0);
				deadAlpha = 0;
				deadY = deadEffect.transform.localPosition.y;
			}
			else if(deadAlpha<1){
				// Fades in over a quarter second while growing to 1.1 times its final size and
				// rising.
				deadAlpha+=Time.deltaTime*4.0f;
				if(deadAlpha>1){ deadAlpha = 1;}
				deadEffect.transform.localScale = new Vector3(deadAlpha*boomX*1.1f,deadAlpha*boomX*1.1f,1);
				Vector3 deadEffectPosition = deadEffect.transform.localPosition;
				deadEffectPosition.y = deadY + (boomY*deadAlpha*1.1f);
				deadEffect.transform.localPosition = deadEffectPosition;
				deadEffect.GetComponent<tk2dAnimatedSprite>().color = new Color(1,1,1,deadAlpha);
				
			}
			else if(deadEffect.transform.localScale.x != boomX){
				deadEffect.transform.localScale = new Vector3(boomX,boomX,1);
				Vector3 deadEffectPosition = deadEffect.transform.localPosition; 
				deadEffectPosition.y = deadY + boomY;
				deadEffect.transform.localPosition = deadEffectPosition;
			}
		}
	}
	
	public void caughtInNet(){
		// An attacking enemy can't be netted.
		if(!isAttacking){
			isCaught = true;
			realPosition = transform.position;
			StartCoroutine(caughtAfterDelay());
		}
	}
	
	public IEnumerator caughtAfterDelay(){
		myZosonTargetIndex = -1;
		zosonTarget = null;
		
		// Waits until the next frame before hiding.
		yield return new WaitForSeconds(0);
		
		if(!isAttacking){
			isVisible = false;
			anim.color = new Color(0,0,0,0);
			// A live enemy goes to alert while hidden and is restored by releasedFromNet.
			if(!isDead){	
				nextState = "alert";						
				playFX("DECOY");
			}
			else{
				// A dead enemy is removed from the cache, the counts and its array slot before
				// being destroyed.
				globals.mCache.removeEnemy(transform.position, globals.enemyTypes.ZOSON,myEnemyIndex);
				checkIfOnScreen();
				globals.totalNumberOfZosons--;
				globals.zosonArray[myZosonIndex] = null;
				// Zones whose name starts with 'B' don't count toward bosonsLoose.
				if(globals.currentZone[0] != 'B'){
					globals.bosonsLoose--;
				}
				// Clearing the last enemy of both kinds reports the clear, sets task flags and
				// saves them.
				if(globals.totalNumberOfWosons == 0 && globals.totalNumberOfZosons == 0){
					GameObject.Find("GUI").GetComponent<QuarkComboTracker>().cleared("bosons");
					if(globals.bosonsLoose == 0){
						globals.taskArray[globals.TASKclearedAllBosons] = true;
					}
					if(globals.gluonsLoose == 0 && globals.leptonsLoose==0 && globals.bosonsLoose == 0){
						Debug.Log("ACHIEVEMENT Absolute Zero");
						Achievements.Unlock(Achievements.EAchievement.AbsoluteZero);
						globals.taskArray[globals.TASKclearedAllRogues] = true;
					}
					globals.player.saveTasksOnly();
				}
				Destroy(deadEffect);
				Destroy(gameObject);
			}
		}
	}
	
	
	public void releasedFromNet(Vector3 newPosition){
		if(!isDead){
			playFX("LAND");
			isVisible = true;
			transform.position = realPosition;
			anim.color = new Color(1,1,1,1);
			isCaught = false;
		}
	}
	
	void resetIdleTimer(){
		// Float Random.Range, so 1.0 to 4.0 seconds; the alert timer below gives 1.0 to 3.0.
		idleTimer = Random.Range(minIdleTime*10,maxIdleTime*10)/10.0f;
	}
	
	void resetAlertTimer(){
		alertTimer = Random.Range(minAlertTime*10,maxAlertTime*10)/10.0f;
	}
	
	void checkIdle(){
		
		if(idleTimer>0){
			idleTimer -= Time.deltaTime;
		}
		else if(idlePlaying==false){
			// Idles play only in "f"; in other states the timer just re-arms.
			if(currentState.Equals("f")){
				// play idle
				playFX("GROAN");
				idlePlaying = true;
				int randomIdle = Random.Range(0,myIdles.Length);
				string animation = prefix + myIdles[randomIdle];
				anim.Play(animation);
				anim.animationCompleteDelegate = doneIdle;
			}
			else{
				// don't do anything
				resetIdleTimer();
			}
		}
	}
	
	void doneIdle(tk2dAnimatedSprite sprite, int clipId){
		// The idle clip ends by rechecking the screen and replaying the current state's clip.
		checkIfOnScreen();
		currentEqualsNext();
	}
	
	void playTransition(){
		if(transitionPlaying==false && !currentState.Equals(nextState)){
			bool transitionExists = false;
			// For example "f" to "alert" builds "ftoalert", which is listed and plays with the
			// attack sound; "alert" to "f" is not listed, so the switch is instant.
			string transition = currentState + "to" + nextState;
			for(int i=0;i<myTransitions.Length; i++){
				if(myTransitions[i].Equals(transition)){
					transitionExists = true;
				}
			}
			if(transitionExists == false){
				currentEqualsNext();
			}
			else{
				if(nextState.Equals("alert")){
					playFX("ATTACK");
				}
				if(nextState.Equals("attack")){
					playFX("SWOOSH");
				}
				transitionPlaying = true;
				anim.Play(prefix + transition);
				anim.animationCompleteDelegate = doneTransition;
			}
		}
	}
	
	void doneTransition(tk2dAnimatedSprite sprite, int clipId){
		currentEqualsNext();
	}
	
	void doneTurning(tk2dAnimatedSprite sprite, int clipId){
		nextState = "f";
		currentEqualsNext();
	}
	
	/// <summary>
	/// Commits the pending state, clears the idle and transition flags and re-arms both timers.
	/// </summary>
	void currentEqualsNext(){
		currentState = nextState;
		transitionPlaying = false;
		idlePlaying = false;
		if(anim.IsPlaying(prefix+currentState) == false){
			anim.Play(prefix+currentState);
			// Drops the completion callback so the state clip doesn't trigger the previous
			// handler.
			anim.animationCompleteDelegate = null;
		}
		resetIdleTimer();
		resetAlertTimer();
	}
	
	public void setupBobAndWeave(){
		bobAngle = 0.0f;
		// Integer ranges give speeds of 0.01 to 1.99 radians per second and amplitudes of 0.01 to
		// 19.99 units.
		bobSpeed = Random.Range(1,200)/100.0f;
		bobAmplitude = Random.Range(1,2000)/100.0f;
		weaveAngle = 0.0f;
		weaveSpeed = Random.Range(1,200)/100.0f;
		weaveAmplitude = Random.Range(1,2000)/100.0f;
		bobMax = 30.0f;
		// bobMin and weaveMin hold the resting amplitudes; bobAndWeave adds bobMax or weaveMax on
		// top during a fight.
		bobMin = bobAmplitude;
		weaveMax = 30.0f;
		weaveMin = weaveAmplitude;
		bobTimer = 0;
		bobAcceleration = 2.0f;
		bob = true;
		
		realPosition = transform.position;
	}
	
	void bobAndWeave(){
		float shouldBob = 1.0f;
		float att =0;
		// During a fight, amplitude rises by 30 and both angles jump 2 radians per frame, giving a
		// rapid shake.
		if(nextState.Equals("fight")){
			att = 1;
			bobAngle += 2.0f;
			weaveAngle += 2.0f;
		}
		bobAmplitude = bobMin + bobMax*att;
		weaveAmplitude = weaveMin + weaveMax*att;
		bobAngle += bobSpeed*Time.deltaTime;
		weaveAngle += weaveSpeed*Time.deltaTime;
		Vector3 newPosition = new Vector3(weaveAmplitude*Mathf.Sin(weaveAngle)*shouldBob,bobAmplitude*Mathf.Sin(bobAngle)*shouldBob,0);
		
		// Only the change in offset moves the object, so physics movement and the bob combine.
		transform.position -= lastPosition;
		transform.position += newPosition;
		lastPosition = newPosition;
	}
	
	
	
	
}
