/*
 * Drives one enemy creature: each frame, Update chooses between a dying sequence, on-screen
 * behaviour and a throttled off-screen check. On screen it pairs with another visible creature
 * from globals.wosonArray and steps through alert, attack and fight until both are flung into a
 * dead pose. Without a partner it seeks the nearest visible entry of globals.zosonArray and walks
 * toward it, or idles. State lives in two strings: playTransition plays a "currenttonext" clip
 * when one is listed, and the animation-complete callbacks call currentEqualsNext to commit it.
 * Start must run first because it finds the camera, the player object and the audio source, and
 * fills the animation lists.
 */
using UnityEngine;
using System;
using System.Collections;

public class WosonScript : MonoBehaviour {
	// animation poop
	private tk2dAnimatedSprite anim;
	
	// the sprite on the screen changes based on whether or not the camera can see the object
	tk2dCamera camera;
	
	/// <summary>
	/// Name of the last sound that playFX started. A repeated request for the same name is skipped,
	/// except BOOM. The starting value matches no branch, so the first known sound always plays.
	/// </summary>
	string currentSound = "NOTHING";
	/// <summary>
	/// Added in Start rather than taken from the prefab. playFX refreshes its volume from
	/// globals.soundLevel on every call.
	/// </summary>
	private AudioSource fxPlayer;

	// flags
		//isVisible turns off the 3D sprite renderer itself so that Woson's not visible on-screen
		public bool trapForYou, isVisible = true, isOnScreen, readyToAttack;
		/// <summary>
		/// True while this instance is counted in globals.wosonsOnScreen. checkIfOnScreen uses it
		/// so each visibility change adds or removes this creature from the shared count once only.
		/// </summary>
		bool addedSelfToCount;
	
	// booleans describing the status of our friendly neighborhood Wosons
		public bool isCaught, isDead, isAttacking, isFalling, isKicking;
			/// <summary>
			/// Makes walk add to the lifetime STATwosonsInLove statistic at most once per instance.
			/// </summary>
			private bool inLoveAchievement;
			
			
	/// <summary>
	/// scObject is the "Character" object found in Start. wosonTarget or zosonTarget holds the
	/// current pursuit. deadEffect is the glow that dying spawns and that caughtAfterDelay
	/// destroys.
	/// </summary>
	GameObject scObject, wosonTarget, zosonTarget, deadEffect;
	/// <summary>
	/// myWosonTargetIndex of -1 means no partner. fight sets fightIndex to 1 or 2, which selects
	/// the "dead1"/"dead2" state and the groan clip number used by the DEAD sound.
	/// </summary>
	public int myWosonIndex, myEnemyIndex, myWosonTargetIndex = -1, fightIndex = -1; // fightIndex determines whether we die by the Jump or the Spring
	/// <summary>
	/// Seconds left in a decoy or fight, set in attack and counted down in fight. While it is above
	/// zero and no target exists, handleOnScreen keeps calling attack.
	/// </summary>
	public float attackTimer;

	Vector3 vectorToTarget, vectorVelocity, targetPosition;

	public string enemyType;
	
	// mechanisms for perpetuating spritesheet animations
	public string prefix;
	/// <summary>
	/// When set, currentEqualsNext shows the "scared" clip in place of the "f" and "off" clips.
	/// </summary>
	public bool animationOverrideForDaldarex;
	/// <summary>
	/// Clip names without the prefix. Start prepends "won_" at play time, so state "f" plays
	/// "won_f".
	/// </summary>
	string[] myAnimations;		
	/// <summary>
	/// Only transitions named here get an animation. playTransition commits every other state
	/// change immediately.
	/// </summary>
	string[] myTransitions;
	string[] myIdles;
	
	// some variables looongingly waiting to be strobed by Time.deltaTime
		float idleTimer = 5f, alertTimer = 3f, hurtTimer = 5f, hitTimer, deathTimer;
		/// <summary>
		/// attackVelocity grows by attackAcceleration on each attack frame and is capped at
		/// maxAttackVelocity.
		/// </summary>
		float xVelocity, yVelocity, attackVelocity, retreatVelocity;
		float shakeX, shakeY;
		/// <summary>
		/// Fade and rise progress of the death glow: deadAlpha runs from 0 to 1, and deadY is the
		/// glow's starting local height.
		/// </summary>
		float deadAlpha, deadY;
	
	// bob and weave local vars
	Vector3 positionBeforeShake;
	/// <summary>
	/// glowAdjust and positionBeforeShake are declared alongside the bob state.
	/// </summary>
	Vector3 glowAdjust;
	/// <summary>
	/// Base position that bobAndWeave offsets from. releasedFromNet snaps back to it.
	/// </summary>
	Vector3 realPosition;
	
	// Animals are disco!
	float bobAngle, bobSpeed, bobAmplitude, bobMax, bobMin, bobAcceleration, bobTimer;
	float weaveAngle, weaveSpeed, weaveAmplitude, weaveMax, weaveMin;
	
	/// <summary>
	/// transitionPlaying blocks playTransition and kick while a transition, turn or kick clip runs.
	/// It is cleared by currentEqualsNext, or by doneTurning before a kick.
	/// </summary>
	bool idlePlaying, transitionPlaying, turnAnimationExists;
	/// <summary>
	/// currentState is the committed state whose clip is showing. nextState is the requested one,
	/// which playTransition moves into currentState.
	/// </summary>
	public string currentState = "f", nextState = "f";
	/// <summary>
	/// The first off-screen recheck happens after 1 second; handleOffScreen then rechecks every 0.5
	/// seconds.
	/// </summary>
	float onScreenTimer = 1f;	
	
	/// <summary>
	/// bobAndWeave moves the object only when this is true or the creature is fighting.
	/// setupBobAndWeave sets it to false.
	/// </summary>
	public bool bob;
	
	
	// min & max texts are for IDLING and ALERT,
	// not for ATTACK since you can't stop attacking
	// until you've won or lost (e.g. don't change your mind about stomping your ex's new date's teddy)
		float minIdleTime = 4f;
		/// <summary>
		/// Second ranges for resetIdleTimer and resetAlertTimer. For example, idle draws from 40 to
		/// 60 tenths, giving 4.0 to 6.0 seconds.
		/// </summary>
		float maxIdleTime = 6f, minAlertTime = 1f, maxAlertTime = 3f;
		/// <summary>
		/// A fight lasts 2 seconds of countdown in fight. A decoy attack against a target without
		/// this script lasts 1 second.
		/// </summary>
		float maxFightTime = 2f;
		float maxDecoyTime = 1f;
		float maxAttackVelocity = 50f;
		float extraGravity = -200f;
		/// <summary>
		/// Each attack frame adds 1 to attackVelocity, so the cap of 50 is reached after 50 frames.
		/// deadScale sizes the death glow and is re-randomised in dying.
		/// </summary>
		float attackAcceleration = 1f, deadScale = 64f;

	//
	// Targeting ranges
	//
		float targetRange3X = 1024f;
		float targetRange3Y = 768f;
		float targetRange2X = 512f;
		float targetRange2Y = 512f;
		float targetRange1X = 128f;
		float targetRange1Y = 128f;
		bool targetInRange1;
		bool targetInRange2;
		bool targetInRange3;
		/// <summary>
		/// Set by checkIfOnScreen from the Character's x. kick uses it to decide whether to kick or
		/// turn first.
		/// </summary>
		bool scIsToTheRight;
		bool targetIsToTheRight;
		bool facingRight = true;
		
	/// <summary>
	/// Setup order matters: the camera, scObject and fxPlayer must exist before checkIfOnScreen and
	/// playFX run below.
	/// </summary>
	void Start() {
		scObject = GameObject.Find("Character");

		anim = GetComponent<tk2dAnimatedSprite>();
		
		camera = GameObject.Find("Camera").GetComponent<tk2dCamera>();

		fxPlayer = gameObject.AddComponent<AudioSource>();
		fxPlayer.volume = globals.soundLevel;
		
		enemyType = "WOSON";
		prefix = "won_";
		
		//bob + weave values
		//including Time.deltaTime in BOB_AND_WEAVE
		//makes the velocity values more human-friendly.
		setupBobAndWeave();
		
		// Animation state names (currentState is drawn from myAnimations), the transitions
		// (checked by playTransition) and the idle clips (drawn at random by checkIdle).
		myAnimations = new String[] {"f", "getup", "zoson", "off", "alert", "scared", "attack", "dead1", "dead2", "fall", "kick", "fight", "turn", "walk"};
		myTransitions = new String[]{"ftoalert", "ftoattack", "alerttoattack", "attacktof", "alerttof", "ftoscared", "scaredtoattack", "ftozoson", "zosontof"};
		myIdles = new String[]{"idle1"};
		
		// With this set, faceRight plays the "turn" clip and waits for doneTurning.
		turnAnimationExists = true;
		
		anim.Play();
		resetIdleTimer();
		resetAlertTimer();
		
		// If the creature starts visible, this adds it to globals.wosonsOnScreen and requests
		// state "f".
		checkIfOnScreen();

		// Passing false re-enables collision between this collider and S-CatCC.
		Physics.IgnoreCollision(GameObject.Find("S-CatCC").collider, collider, false);
		deadEffect = null;

		// this is the only Woson in the first snow level whose purpose in life is NOT
		// to harass Steve but to partner with him.
		if (globals.currentZone.Equals("ZTQ1")) {
			// In zone ZTQ1, once the net task is done this creature is removed. Otherwise it
			// starts already lying in the dead2 pose.
			if (globals.taskArray[globals.TASKusedNet]) {
				Destroy(gameObject);
			} else {
				nextState = "dead2";
			
				if (!anim.IsPlaying(prefix + "dead2")) {
					anim.Play(prefix + "dead2");
					anim.animationCompleteDelegate = null;
				}
				// Shifts the body down one unit to sit in the dead pose.
				transform.position -= new Vector3(0f, 1f, 0f);
				
				// Commits "dead2" without a transition. The clip is already playing, so
				// currentEqualsNext does not restart it.
				currentEqualsNext();
	
				// Keeps dying's nextState at "dead2" on every frame.
				fightIndex = 2; // dead2 suits this Woson best
	
				// CIRCUMVENT NORMAL WALK TO DEATH BEHAVIOUR
				isDead = true;
				// Because isDead is already true, dying skips its first-time block: no shake, no
				// random deadScale and no DEAD sound. With 0.8 the glow settles at scale 0.56 and
				// rises 280 units.
				deadScale = 0.8f;
						
				gameObject.GetComponent<EnemyScript>().isDead = true;
	
				// Flips the sprite without changing facingRight.
				anim.FlipX();
				
				// The default argument disables collision with S-CatCC while this creature lies
				// dead.
				Physics.IgnoreCollision(GameObject.Find("S-CatCC").collider, collider);
				
			}
		}
	}
	
	/// <summary>
	/// A null sound stops only a looping clip. A known name loads its clip from Resources, and an
	/// unknown name plays nothing. Requests are ignored before the game starts.
	/// </summary>
	void playFX(string sound) {
		
		if (globals.gameStarted) {
			fxPlayer.volume = globals.soundLevel;
			AudioClip clip;
			
			if (sound == null) {
				if (fxPlayer.loop) {
					fxPlayer.Stop();
					fxPlayer.loop = false;
				}
				
			} else {
				bool go=true;
				
				Debug.Log("current="+currentSound+"  new="+sound);
				
				// Prevents the per-frame FIGHT calls in fight from restarting the clip. BOOM is
				// exempt so that each exploded tile is heard.
				if (currentSound.Equals(sound) && sound != "BOOM") {
					Debug.Log("not playing sound");
					go = false;
				} else {
					if (sound == "FIGHT") {
						clip = Resources.Load("Sound/Effects/Animal/WosonFight1") as AudioClip;
					} else if (sound == "GROAN") {
						// The integer Random.Range excludes its maximum, so this picks groans 1 to
						// 4. SQUEAL below picks 1 or 2.
						clip = Resources.Load("Sound/Effects/Animal/WosonGroan"+UnityEngine.Random.Range(1, 5)) as AudioClip;
					} else if (sound == "KICK") {
						clip = Resources.Load("Sound/Effects/Animal/WosonKick") as AudioClip;
					} else if (sound == "LOVE") {
						clip = Resources.Load("Sound/Effects/Animal/WosonLove") as AudioClip;
					} else if (sound == "TURN") {
						clip = Resources.Load("Sound/Effects/Animal/WosonNotice") as AudioClip;
					} else if (sound == "SQUEAL") {
						clip = Resources.Load("Sound/Effects/Animal/WosonSqueal"+UnityEngine.Random.Range(1, 3)) as AudioClip;
					} else if (sound == "DEAD") {
						// The death groan number follows fightIndex, so dead1 and dead2 sound
						// different.
						clip = Resources.Load("Sound/Effects/Animal/WosonGroan"+fightIndex) as AudioClip;
					} else if (sound == "BOOM") {
						clip = Resources.Load("Sound/Effects/Sound/Boom") as AudioClip;
					} else {
						clip = null;
						go = false;
					}
					
					if (go && clip != null) {
						Debug.Log("playing "+sound);
						currentSound = sound;
						// currentSound changes only when a clip actually starts. The pitch is
						// raised by 0 to 4 equal-tempered semitones (ratio 1.05946 per step), so 4
						// steps give about 1.26.
						fxPlayer.loop = false;
						// why set fxPlayer.clip instead of just using fxPlayer.Play(clip)?
							// we are calling fxPlayer.Stop() right above if sound==null,
							// and Stop() forgets all settings set with Play() ! #BusinessFace
						fxPlayer.pitch = Mathf.Pow(1.05946f, UnityEngine.Random.Range(0, 5));

						// FIGHT and SQUEAL are set as fxPlayer.clip, so a later Play on this
						// source replaces them. DEAD plays the groan as the clip plus a one-shot
						// kick; the other sounds are one-shots.
						if (sound == "FIGHT" || sound == "SQUEAL") {
							fxPlayer.clip = clip;
							fxPlayer.Play();
						} else if (sound == "DEAD") {
							fxPlayer.clip = clip;
							fxPlayer.Play();
							fxPlayer.PlayOneShot(Resources.Load("Sound/Effects/Animal/WosonKick") as AudioClip);
						} else {
							fxPlayer.PlayOneShot(clip);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A paused or not-yet-started game forces isOnScreen false. After resuming, frames go through
	/// handleOffScreen until its timer calls checkIfOnScreen again.
	/// </summary>
	void Update() {
		if (!globals.paused && globals.gameStarted) {
			if (nextState.Equals("dead1") || nextState.Equals("dead2") || isDead) {
				dying();
			} else {
				if (isOnScreen) {
					handleOnScreen();
				} else {
					handleOffScreen();
				}
			}
		} else {
			isOnScreen = false;
		}
	}
	
	/// <summary>
	/// power is not used. The flag makes handleOnScreen route to kick, and currentEqualsNext clears
	/// it once a clip completes.
	/// </summary>
	public void wasHit(int power) {
		if (!isAttacking && !isDead) {
			isKicking = true;		
		}
		Debug.Log("Woson was hit");
	}
	
	/// <summary>
	/// The kick lands only when facing away from the Character. Otherwise faceRight turns the
	/// creature, and doneTurning calls kick again while isKicking holds. Within 256 by 128 units
	/// the Character is knocked back and hurtSC(9) is called. Out of range, scHitPoints is raised
	/// by one; currentEqualsNext calls hurtSC(1) when the kick clip completes.
	/// </summary>
	void kick() {
		if (!transitionPlaying) {
			if (facingRight != scIsToTheRight) {
				if (!anim.IsPlaying(prefix+"kick")) {
					anim.Play(prefix+"kick");
					transitionPlaying = true;
					anim.animationCompleteDelegate = doneTransition;
					if (Mathf.Abs(scObject.transform.position.x - transform.position.x) < 256f) {
						if (Mathf.Abs(scObject.transform.position.y - transform.position.y) < 128f) {
							globals.cameraShake3 = true;
							if (scIsToTheRight) {
								scObject.GetComponent<RaycastCharacterController>().kickedByWosonRight = true;
							} else {
								scObject.GetComponent<RaycastCharacterController>().kickedByWosonLeft = true;
							}
							
							globals.kickedByWoson = true;
							globals.hurtSC(9);
							playFX("KICK");
						} else {
							globals.scHitPoints++;
						}
					} else {
						globals.scHitPoints++;
					}
				}
			} else {
				faceRight(!facingRight);
			}
		}
	}
	
	/// <summary>
	/// Casts from 160 units above this creature. For a creature from wosonArray the direction is
	/// measured from its own position, so the ray aims 160 units above the target. For a zoson the
	/// ray runs straight to the target. Any tile-tagged hit counts, so the unsorted order of
	/// RaycastAll does not matter.
	/// </summary>
	bool theresAWallBetweenMeAndThatOtherGuy(Vector3 otherGuyPos, bool itsAWoson) {
		Vector3 extra = new Vector3(0f, 160f, 0f);
		Vector3 up = transform.position + extra;
		Vector3 direction = otherGuyPos - transform.position;
		if (!itsAWoson) {
			direction = otherGuyPos - up;
		}
		float distance = direction.magnitude;
		
		RaycastHit[] hits;
  		RaycastHit hit = new RaycastHit();  		
  		hits = Physics.RaycastAll(up, direction, distance);
  		
		for (int i=0; i<hits.Length; i++) {
			hit = hits[i];
			
			if (hit.transform.gameObject.tag == "breakableTile" || hit.transform.gameObject.tag == "unBreakableTile") {
				Debug.Log("There's a wall");
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Last tile acted on in each band, so the same breakable tile is not exploded again on the
	/// next call.
	/// </summary>
	GameObject lastLowTile, lastHighTile;
	
	/// <summary>
	/// Casts 12 horizontal rays at heights 16, 48, ... 368 toward the target's x. Rows 0 to 5 (up
	/// to 176) form the low band and rows 6 to 11 the high band, and the nearest tile by x is kept
	/// per band. A kept tile within the collider width plus 5 is exploded if breakable. If
	/// unbreakable, the method returns false and walk stays put.
	/// </summary>
	bool clearThePath(Vector3 otherGuyPos, bool bustBricks) {
		GameObject lowTile = null, highTile = null;
		bool dontWalkOffCliff = true;
		
		for (int rows=0; rows<12; rows++) {
			//check all vertical tile pairs for each tile row of your height
			
			Vector3 extra = new Vector3(0f, 32*rows+16, 0f);
			Vector3 up = transform.position + extra;
			Vector3 direction = new Vector3(otherGuyPos.x - transform.position.x, 0f, 0f);
			// The rays are purely horizontal and end at the target's x, so tiles beyond the target
			// are ignored.
			float distance = direction.magnitude;
			float lowDistance = 9999, highDistance = 9999;
			RaycastHit[] hits;
	  		RaycastHit hit = new RaycastHit();
	  		
	  		hits = Physics.RaycastAll(up, direction, distance);
	
	  		for (int i=0; i<hits.Length; i++) {
	  			hit = hits[i];
	  			
				if (hit.transform.gameObject.tag == "breakableTile" || hit.transform.gameObject.tag == "unBreakableTile") {
		   			
		   			if (rows < 6) {  // lowTile rows
		   				Debug.Log("GOT A LOWTILE");
						float distanceToTile = hit.transform.position.x - transform.position.x;
						
						if (Mathf.Abs(distanceToTile) < lowDistance) {
							lowTile = hit.transform.gameObject;
							lowDistance = Mathf.Abs(distanceToTile);
						}
					} else {
						Debug.Log("GOT A HIGHTILE");
						float distanceToTile = hit.transform.position.x - transform.position.x;
						
						if (Mathf.Abs(distanceToTile) < highDistance) {
							highTile = hit.transform.gameObject;
							highDistance = Mathf.Abs(distanceToTile);
						}
					}
				}
			}
		}
		
		if (lowTile != null) {
			float distance = lowTile.transform.position.x - transform.position.x;
	
			if (Mathf.Abs(distance) <= collider.bounds.size.x+5f) {
				if (lowTile.tag == "breakableTile") {
					if (!lowTile.Equals(lastLowTile)) {
						
						float direction = distance/Mathf.Abs(distance);
	
						// The low tile is exploded at this creature's height plus 64, while the
						// high tile below is exploded at the tile's own position.
						GameObject.Find("Level").GetComponentInChildren<TileCreationScript>().explodeXY(lowTile.transform.position.x, transform.position.y+64f, 1);
	
						globals.cameraShake1 = true;
						playFX("BOOM");
					}
					lastLowTile = lowTile;
					
				} else {
					dontWalkOffCliff = false;
				}
			} else {
				Debug.Log("distance.x="+distance+" collider.bounds="+collider.bounds.size.x);
			}
		}
		if (highTile != null) {
			float distance = highTile.transform.position.x - transform.position.x;
	
			if (Mathf.Abs(distance) <= collider.bounds.size.x+5f) {
				if (highTile.tag == "breakableTile") {
					if (!highTile.Equals(lastHighTile)) {
						
						float direction = distance/Mathf.Abs(distance);
	
						GameObject.Find("Level").GetComponentInChildren<TileCreationScript>().explodeXY(highTile.transform.position.x, highTile.transform.position.y, 1);
	
						globals.cameraShake1 = true;
						playFX("BOOM");
					}
					lastHighTile = highTile;
				} else {
					dontWalkOffCliff = false;
				}
			} else {
				Debug.Log("distance.x="+distance+" collider.bounds="+collider.bounds.size.x);
			}
		}
		return dontWalkOffCliff;
	}
	
	/// <summary>
	/// Once readyToAttack is set, the creature keeps attacking even if its partner leaves the
	/// screen, dies or is walled off. Before that, any of those conditions drops the partner.
	/// Without a partner, a search runs only if another creature is counted on screen, because the
	/// count includes this one.
	/// </summary>
	void handleOnScreen() {
		//
		// DIFFERENT TREATMENT FOR WOSON AND ZOSON TARGETS
		//
		if (myWosonTargetIndex != -1) {
			zosonTarget = null;
			if (readyToAttack) {
				isAttacking = true;
				attack();
			} else if (!wosonTarget.GetComponent<WosonScript>().isOnScreen || wosonTarget.GetComponent<WosonScript>().isDead || wosonTarget.GetComponent<WosonScript>().isCaught || theresAWallBetweenMeAndThatOtherGuy(wosonTarget.transform.position, true)) {
				myWosonTargetIndex = -1;
				wosonTarget = null;
				nextState = "f";
				isAttacking = false;
				playTransition();
				if (isKicking) {
							
					kick();
				}
			} else {
				if (!readyToAttack) {
					targetIsToTheRight = wosonTarget.transform.position.x - transform.position.x > 0;
					faceTarget();
				}
				isAttacking = true;
				attack();
			}
		} else {
			isAttacking = false;
			
			//
			// BE ATTRACTED TO OTHER_BOSONS ONLY IF OTHER_BOSONS EXIST BESIDES YOUR_OWN_SELF.
			//
			if (globals.wosonsOnScreen > 1) {
				findNearestWoson();
			}
			
			if (wosonTarget == null) {
				if (isKicking) {
					kick();
				} else {
					if (zosonTarget != null) {
						if (zosonTarget.GetComponent<ZosonScript>().isDead || !zosonTarget.GetComponent<ZosonScript>().isOnScreen || theresAWallBetweenMeAndThatOtherGuy(zosonTarget.transform.position, false)) {
							findNearestZoson();
						}
					} else {
						findNearestZoson();
					}
					if (zosonTarget != null) {
						targetIsToTheRight = zosonTarget.transform.position.x - transform.position.x > 0;
						faceTarget();
						nextState = "zoson";

						if (theresAWallBetweenMeAndThatOtherGuy(zosonTarget.transform.position, false)) {
							Debug.Log("woson "+myWosonIndex+" detects a zoson behind wall");
						} else {

							Debug.Log("woson "+myWosonIndex+" is after a zoson");
							walk();
						}
					} else if (attackTimer > 0f) {
						attack();
					} else {
						nextState = "f";
						
						checkIfOnScreen();
						
						if (!animationOverrideForDaldarex) {
							checkIdle();
						}
					}
				}
			}
		}
		
		// Attackers skip the visibility check, so a charge that crosses the screen edge does not
		// drop the partner.
		if (!isAttacking) {
			checkIfOnScreen();
		}
		bobAndWeave();
		playTransition();
	}

	void findNearestWoson() {
		findNearestBoson(true);
	}
	void findNearestZoson() {
		findNearestBoson(false);
	}
	
	/// <summary>
	/// Collects visible, living creatures other than this one. For wosons they must also be within
	/// 4 tiles vertically. The scan stops once it has found one fewer than the on-screen count:
	/// with wosonsOnScreen at 3 it stops after 2 others. Indexes come from getCreatureIndex and are
	/// used to look back into the array.
	/// </summary>
	void findNearestBoson(bool lookingForWoson) {
		int bosonType;
		int bosonsOnScreen;
		GameObject[] bosonArray;
		
		if (lookingForWoson) {
			bosonsOnScreen = globals.wosonsOnScreen;
			bosonType = globals.totalNumberOfWosons;
			bosonArray = globals.wosonArray;
		} else {
			bosonsOnScreen = globals.zosonsOnScreen;
			bosonType = globals.totalNumberOfZosons;
			bosonArray = globals.zosonArray;
		}
		
		int xx=0;
		int[] bosonsOnScreenIndexes = new int[bosonsOnScreen];
		for (int i=0; i<bosonArray.Length; i++) {
			if (bosonArray[i] != null) {
				EnemyScript gl = bosonArray[i].GetComponent<EnemyScript>();
				
				if (gl != null && !bosonArray[i].Equals(gameObject) && gl.checkIfOnScreen() && !gl.checkIfDead()) {
					bool lookClose = true;
					
					if (lookingForWoson) {
						if (Mathf.Abs(transform.position.y - gl.transform.position.y) > globals.tileSize*4) {
							lookClose = false;
						}
					}
					
					if (lookClose) {
						bosonsOnScreenIndexes[xx++] = gl.getCreatureIndex();
						if (xx == bosonsOnScreen-1) {
							i=bosonArray.Length;
						}
					}
				}
			}
		}
		
		// check through the other currently-on-screen Wosons and decide which one is worthy of my attention.
		if (xx == 0) {
			// No other Wosons or Zosons on screen.
		} else {
			// The first candidate is the starting pick. A later candidate replaces it only if it
			// is not walled off and not claimed, and it is either closer or the current pick is
			// walled. For example, a first candidate 300 away behind a wall loses to a second one
			// 500 away in the open.
			int i1 = 0;
			int wosonArrayIndex = bosonsOnScreenIndexes[0];
			GameObject woson = bosonArray[wosonArrayIndex];
			
			Vector3 distance = woson.transform.position - transform.position;
			bool wosonBehindWall = theresAWallBetweenMeAndThatOtherGuy(woson.transform.position, lookingForWoson);
			
			bool wosonAlreadyTargeted = false;
			
			if (lookingForWoson) {
				WosonScript haha = woson.GetComponent<WosonScript>();
				if (haha) {
					// A creature counts as claimed when it targets someone other than this one. A
					// first candidate lacking this script is also treated as claimed.
					wosonAlreadyTargeted = (haha.myWosonTargetIndex != -1 && haha.myWosonTargetIndex != myWosonIndex && haha.myWosonIndex != myWosonIndex);
				} else {
					wosonAlreadyTargeted = true;
				}
			}
			
			if (xx > 1) {
				for (int j=1; j<xx; j++) {
					GameObject woson2 = bosonArray[bosonsOnScreenIndexes[j]];
					
					if (woson2 != null) {
						Vector3 distance2 = woson2.transform.position - transform.position;
						bool wosonBehindWall2 = theresAWallBetweenMeAndThatOtherGuy(woson2.transform.position, lookingForWoson);
						
						bool distanceIsLessThanFirstFoundWoson = distance2.magnitude < distance.magnitude;
						
						bool woson2AlreadyTargeted = false;
						
						if (lookingForWoson) {
							WosonScript haha = woson2.GetComponent<WosonScript>();
							if (haha) {
								woson2AlreadyTargeted = (haha.myWosonTargetIndex != -1 && haha.myWosonTargetIndex != myWosonIndex && haha.myWosonIndex != myWosonIndex);
							}
						}
						
						// but only if he isn't behind a wall (beginning with woson index 1)
						if (!wosonBehindWall2 && !woson2AlreadyTargeted) {
							if (distanceIsLessThanFirstFoundWoson || wosonBehindWall) {
								i1 = j;
								wosonArrayIndex = bosonsOnScreenIndexes[j];
								woson = bosonArray[wosonArrayIndex];
								distance = woson.transform.position - transform.position;
								wosonBehindWall = wosonBehindWall2;
								wosonAlreadyTargeted = woson2AlreadyTargeted;
							}
						}
					}
				}
			}
			if (lookingForWoson) {
				if (!wosonAlreadyTargeted && !wosonBehindWall) {
					// Pairing is written to both sides, so the partner's handleOnScreen also sees
					// a target and attacks back.
					if (myWosonTargetIndex == -1) {
						myWosonTargetIndex = wosonArrayIndex;
						wosonTarget = woson;
						wosonTarget.GetComponent<WosonScript>().wosonTarget = gameObject;
						wosonTarget.GetComponent<WosonScript>().myWosonTargetIndex = myWosonIndex;
					}
					targetIsToTheRight = wosonTarget.transform.position.x - transform.position.x > 0;
					zosonTarget = null;
				}
			} else {
				if (!wosonBehindWall) {
					zosonTarget = woson;
				} else {
					zosonTarget = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Acts only with a zoson target and no attack under way. Beyond 400 units in x the creature
	/// moves at ±100 x velocity, keeping its y velocity, once facing the target and once
	/// clearThePath allows it. Otherwise it turns first. Within 400 units it switches to "zoson"
	/// and counts toward the ten-pair achievement.
	/// </summary>
	void walk() {
		if (zosonTarget != null && !isAttacking) {
			targetIsToTheRight = zosonTarget.transform.position.x - transform.position.x > 0;
			if (Mathf.Abs((zosonTarget.transform.position.x - transform.position.x)) > 400f) {
				bool clearThePathAhead = clearThePath(zosonTarget.transform.position, false);
				
				if (clearThePathAhead) {
					nextState = "walk";
					
					if (facingRight && targetIsToTheRight) {
						rigidbody.velocity = new Vector3(100f, rigidbody.velocity.y, 0f);
					} else if (!facingRight && !targetIsToTheRight) {
						rigidbody.velocity = new Vector3(-100f, rigidbody.velocity.y, 0f);
					} else {
						faceTarget();
					}
				}
			} else {
				nextState = "zoson";
					if (!inLoveAchievement) {
						inLoveAchievement = true;
						globals.player.playerData.STATwosonsInLove++;
					
						if (globals.player.playerData.STATwosonsInLove >= 10) {
							Debug.Log("ACHIEVEMENT Fall in love");
							Achievements.Unlock(Achievements.EAchievement.Ten_A_plus_B);
						}
				}
			}
		}
	}
	
	/// <summary>
	/// Branches on the committed currentState but only requests nextState. playTransition later
	/// commits it, so each step waits for its transition clip. In alert, a partner with this script
	/// makes the creature ready, and it moves to attack only when the partner is ready too.
	/// </summary>
	void attack() {
		if (currentState.Equals("walk") || currentState.Equals("zoson")) {
			nextState = "f";
			faceTarget();
		} else if (currentState.Equals("f") || currentState.Equals("off")) {
			nextState = "alert";
		} else if (currentState.Equals("alert")) {
			if (wosonTarget != null) {
				
				// if seek & decoy (woson->food instead of woson->woson), change state to attack and decoy for 1 second instead of fighting
				if (!wosonTarget.GetComponent<WosonScript>()) {
					attackTimer = maxDecoyTime;
					nextState = "attack";
					
				// otherwise, it's a woson wanting to fight you, so only go to fight if your target
				// is ready to fight right back at you.
				} else {
					readyToAttack = true;
					if (wosonTarget.GetComponent<WosonScript>().readyToAttack) {
						attackTimer = maxFightTime;
						nextState = "attack";
					}
				}
			} else {
				attackTimer = 0f;
				nextState = "f";
			}
		} else if (currentState.Equals("attack")) {
			if (wosonTarget == null) {
				nextState = "f";
			} else {
				Vector3 targetPosition = wosonTarget.transform.position;
				clearThePath(targetPosition, true);
				
				vectorToTarget = targetPosition - transform.position;
		
				vectorToTarget.z = 0f;
				// Velocity is added on every frame, so the push compounds. After three frames,
				// 1+2+3 = 6 units/s have been added toward the target before other forces.
				attackVelocity += attackAcceleration;
				
				if (attackVelocity >= maxAttackVelocity) {
					attackVelocity = maxAttackVelocity;
				}
				
				// Within 200 units both partners switch to fighting. Layer 0 is set here as it is
				// in dying.
				if (vectorToTarget.magnitude < 200f) {
					nextState = "fight";
					
					if (gameObject.layer != 0) {
						gameObject.layer = 0;
					}
					
					fight();
				} else {
					
					rigidbody.velocity += vectorToTarget.normalized * attackVelocity;
				}
			}
		} else if (currentState.Equals("fight")) {
			fight();
		}
	}

	/// <summary>
	/// The Character is flagged caughtInBosonFight when within 256 units on both axes. After
	/// attackTimer runs out, the higher index is flung right into dead2 and the lower one left into
	/// dead1. With partners 4 and 2, creature 4 flies right and 2 flies left. Gravity and a box
	/// shrunk to 90% let the body fall; the new nextState sends Update to dying.
	/// </summary>
	void fight() {
		playFX("FIGHT");
		
		if (Mathf.Abs(transform.position.x - scObject.transform.position.x) < 256f & Mathf.Abs(transform.position.y - scObject.transform.position.y) < 256f) {
			GameObject.Find("Character").GetComponentInChildren<NewAnimScript>().caughtInBosonFight = true;
			Debug.Log("boson fight boson fight boson fight boson fight boson fight boson fight");
		}
		
		if (attackTimer > 0f) {
			playFX("FIGHT");
			attackTimer -= Time.deltaTime;
			globals.cameraShake1 = true;
			bobAndWeave();
		} else {
			if (myWosonIndex > myWosonTargetIndex) {
				fightIndex = 2;
				rigidbody.velocity = new Vector3(900f, 150f, 0f);
			} else {
				fightIndex = 1;
				rigidbody.velocity = new Vector3(-1000f, 300f, 0f);
			}
			Physics.IgnoreCollision(GameObject.Find("S-CatCC").collider, collider);
			
			BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
			
			boxCollider.size = new Vector3(boxCollider.size.x*0.9f, boxCollider.size.y*0.9f, boxCollider.size.z);
			
			rigidbody.useGravity = true;
			
			nextState = "dead"+fightIndex;
		}
	}

	/// <summary>
	/// Keeps requesting "off" and, through onScreenTimer, rechecks visibility at most twice a
	/// second instead of every frame.
	/// </summary>
	void handleOffScreen() {
		nextState = "off";
		onScreenTimer -= Time.deltaTime;
		
		// check again every 0.5 seconds
		if (onScreenTimer <= 0f) {
			playTransition();
			bobAndWeave();
			onScreenTimer = 0.5f;
			checkIfOnScreen();
		}
	}
	
	/// <summary>
	/// On the first call it marks itself dead, picks deadScale from 0.75 to 0.99 and keeps z no
	/// smaller than the Character's z plus 0.01. On later frames the glow fades in at 4 per second
	/// (0.25 s), growing and rising to 1.1 times its target. It then snaps back: with deadScale 0.8
	/// it peaks at scale 0.616 and 308 units up, then settles at 0.56 and 280.
	/// </summary>
	void dying() {
		isAttacking = false;
		
		if (!isDead) {
			
			if (gameObject.layer != 0) {
				gameObject.layer = 0;
			}
			
			if (transform.position.z < scObject.transform.position.z) {
				transform.position = new Vector3(transform.position.x, transform.position.y, scObject.transform.position.z+0.01f);
			}
			globals.cameraShake3 = true;
			deadScale = UnityEngine.Random.Range(75, 100)/100f;
			
			isDead = true;
			gameObject.GetComponent<EnemyScript>().isDead = true;
			Debug.Log("dead");
			playFX("DEAD");
		}
		checkIfOnScreen();
		
		nextState = "dead"+fightIndex;
		
		playTransition();

		float deadGlowScale = 0.7f*deadScale;
		float deadFlyHeight = 350f*deadScale;

		if (deadEffect == null) {
			deadEffect = (GameObject) Instantiate(Resources.Load("Effects/DeadEffect"), transform.position, Quaternion.identity);
			deadEffect.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
			deadEffect.transform.parent = transform;

			deadEffect.GetComponent<tk2dAnimatedSprite>().color = new Color(1f, 1f, 1f, 0f);
			
			deadAlpha = 0f;

			Vector3 blah = deadEffect.transform.localPosition;
			deadY = blah.y;
		} else if (deadAlpha < 1f) {
			deadAlpha += Time.deltaTime * 4;
			
			
			if (deadAlpha > 1f) {
				deadAlpha = 1f;
			}
					
			deadEffect.transform.localScale = new Vector3(deadAlpha*deadGlowScale*1.1f, deadAlpha*deadGlowScale*1.1f, 1f);
			
			Vector3 blah = deadEffect.transform.localPosition;
			blah.y = deadY+deadFlyHeight*deadAlpha*1.1f;
			deadEffect.transform.localPosition = blah;

			deadEffect.GetComponent<tk2dAnimatedSprite>().color = new Color(1f, 1f, 1f, deadAlpha);
		} else if (deadEffect.transform.localScale.x != deadGlowScale) {
			deadEffect.transform.localScale = new Vector3(deadGlowScale, deadGlowScale, 1f);
			Vector3 blah = deadEffect.transform.localPosition;
			blah.y = deadY+deadFlyHeight;
			deadEffect.transform.localPosition = blah;
		}
	}

	// caught in a net!
	public void caughtInNet() {
		// no caughtInNet when Woson is attacking and players hasn't gotten close enough to touch the Woson
		// (cure for glitch where a woson attacking a target you also happen to be trying to grab is already
		// calling grabEnemy when Steve gets the mouse button pressed - so the Woson fades out, gets caught,
		// never appears again and just sits where you leave him until you reload the level.
		if (!isAttacking) {
			// Is ignored while attacking. Sets the net task flag immediately, then finishes after
			// the delay.
			globals.taskArray[globals.TASKusedNet] = true;
			isCaught = true;
			StartCoroutine(caughtAfterDelay());
		}
	}
	
	/// <summary>
	/// Clears this side's partner at once. After 0.3 seconds a living creature is hidden and set to
	/// alert, waiting for releasedFromNet. A dead one is removed from the cache and from
	/// globals.wosonArray before Destroy, so searches stop seeing it. Only zones whose name does
	/// not start with 'B' reduce bosonsLoose.
	/// </summary>
	public IEnumerator caughtAfterDelay() {
		// wait for woson to be visually caught by net and stop decoying (seek&decoy when not attacking)
		myWosonTargetIndex = -1;
		wosonTarget = null;
		yield return new WaitForSeconds(0.3f);
		
		if (!isAttacking) {
			isVisible = false;
			anim.color = new Color(0f, 0f, 0f, 0f);
			
			if (!isDead) {
				nextState = "alert";
				playFX("SQUEAL");
			} else {
				globals.mCache.removeEnemy(transform.position, globals.enemyTypes.WOSON, myEnemyIndex);
				
				// With isDead true, this removes the creature from globals.wosonsOnScreen if it
				// was counted.
				checkIfOnScreen();
				
				globals.totalNumberOfWosons--;
				globals.wosonArray[myWosonIndex] = null;
				
				if(globals.currentZone[0] != 'B')
				{
					globals.bosonsLoose--;
				}
				
				if (globals.totalNumberOfWosons == 0 && globals.totalNumberOfZosons == 0) {
					GameObject.Find("GUI").GetComponent<QuarkComboTracker>().cleared("bosons");
						
					if (globals.bosonsLoose == 0) {
						globals.taskArray[globals.TASKclearedAllBosons] = true;
					}
					
					if (globals.gluonsLoose == 0 && globals.leptonsLoose == 0 && globals.bosonsLoose == 0) {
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
	
	/// <summary>
	/// newPosition is not used. Forcing currentState to "alert" with nextState "f" makes
	/// playTransition play "alerttof".
	/// </summary>
	public void releasedFromNet(Vector3 newPosition) {
		if (!isDead) {
			isVisible = true;
			globals.cameraShake3 = true;
			
			transform.position = realPosition;
			
			anim.color = new Color(1f, 1f, 1f, 1f);
			isCaught = false;
			currentState = "alert";
			nextState = "f";
			playTransition();
		}
	}
	
	/// <summary>
	/// The camera position is treated as the bottom-left corner of a nativeResolution-sized view.
	/// The margin adds hysteresis: a counted creature stays visible up to 75 units past the sides
	/// and 150 below, while an uncounted one must be fully inside. With camera x 1000 and width
	/// 1024, visible x is 925 to 2099 versus 1000 to 2024.
	/// </summary>
	void checkIfOnScreen() {
		// 75 pixel margin since the animation facing the camera
		// is usually 150 by 300 pixels but 100% transparent on the edges.
		float margin = 75f;
		if (!isOnScreen) {
			//no margin while off-screen
			margin = 0f;
		}
		if (camera.transform.position.x-margin < transform.position.x && transform.position.x < camera.transform.position.x + camera.nativeResolutionWidth+margin) {
	  		if (camera.transform.position.y - 2f*margin < transform.position.y && transform.position.y < camera.transform.position.y + camera.nativeResolutionHeight) {
				isOnScreen = true;
	
			} else {
				isOnScreen = false;
			}
		} else {
			isOnScreen = false;
		}
		
		Vector3 distance = scObject.transform.position - transform.position;
		
		scIsToTheRight = distance.x > 0;
		
		if (!isDead) {
			if (isOnScreen) {
				if (!addedSelfToCount) {
					globals.wosonsOnScreen++;
					addedSelfToCount = true;
					nextState = "f";
				}
			} else {
				if (addedSelfToCount) {
					globals.wosonsOnScreen--;
					addedSelfToCount = false;
					myWosonTargetIndex = -1;
					wosonTarget = null;
					nextState = "off";
				}
			}
		} else {
			if (addedSelfToCount) {
					globals.wosonsOnScreen--;
					addedSelfToCount = false;
					myWosonTargetIndex = -1;
					wosonTarget = null;
			}
			
		}
	}
	
	/// <summary>
	/// Turns only while a partner exists or any zoson is counted on screen.
	/// </summary>
	void faceTarget() {
		if (myWosonTargetIndex != -1 || globals.zosonsOnScreen > 0) {
			faceRight(targetIsToTheRight);
		}
	}
	
	/// <summary>
	/// facingRight and the sprite flip change at once. A turn clip already playing is not
	/// restarted; otherwise doneTurning runs when it completes.
	/// </summary>
	void faceRight(bool right) {
		if (right != facingRight) {
			facingRight = right;
			if (turnAnimationExists) {
				if (!anim.IsPlaying(prefix+"turn")) {
					transitionPlaying = true;
					anim.Play(prefix+"turn");
					playFX("TURN");
					anim.animationCompleteDelegate = doneTurning;
				}
			}
			anim.FlipX();
		}
	}
	
	void resetIdleTimer() {
		// The float Random.Range on tenths yields 4.0 to 6.0 seconds; resetAlertTimer below yields
		// 1.0 to 3.0.
		idleTimer = UnityEngine.Random.Range(minIdleTime*10, maxIdleTime*10) / 10;
	}

	void resetAlertTimer() {
		alertTimer = UnityEngine.Random.Range(minAlertTime*10, maxAlertTime*10) / 10;
	}
	
	/// <summary>
	/// Counts down only while handleOnScreen is idle. An idle clip plays only from state "f". Other
	/// states restart the timer instead of leaving it stuck at zero.
	/// </summary>
	void checkIdle() {
		if (idleTimer > 0f) {
			idleTimer -= Time.deltaTime;
		} else {
			if (!idlePlaying) {
				if (myIdles.Length > 0) {
					if (currentState.Equals("f")) {
						playFX("GROAN");
						idlePlaying = true;
	
						int i = UnityEngine.Random.Range(0, myIdles.Length);
						string s = prefix+myIdles[i];
						anim.Play(s);
						anim.animationCompleteDelegate = doneIdle;
					} else {
						// RESET IDLE TIMER IF YOU'RE NOT USING IT NOW SO YOU CAN IDLE DURING FALL AND GETUP WITHOUT BEING STUCK OTHERWISE.
						resetIdleTimer();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Commits nextState, which is usually "f", so the base clip replays and both timers restart.
	/// </summary>
	void doneIdle(tk2dAnimatedSprite sprite, int clipId) {
		playFX("GROAN");
		
		checkIfOnScreen();
		currentEqualsNext();
	}
	
	/// <summary>
	/// Builds a name such as "ftoalert". If it is listed, the clip plays and doneTransition commits
	/// later. If not, for example "attacktofight", the state changes at once.
	/// </summary>
	void playTransition() {
		if (!transitionPlaying && !currentState.Equals(nextState)) {
			bool animationExists = false;
			
			string animationName = currentState+"to"+nextState;
			
			for (int i=0; i<myTransitions.Length; i++) {
				if (myTransitions[i].Equals(animationName)) {
					animationExists= true;
				}
			}
			
			if (!animationExists) {
				currentEqualsNext();
			} else {
			
				if (nextState.Equals("alert")) {
					playFX("SQUEAL");
				}
				
				transitionPlaying = true;
				anim.Play(prefix+animationName);
				
				anim.animationCompleteDelegate = doneTransition;
			}
		}
	}
	
	void doneTransition(tk2dAnimatedSprite sprite, int clipId) {
		currentEqualsNext();
	}
	
	/// <summary>
	/// After a turn caused by a kick request, the creature now faces away and kick runs again. Any
	/// other turn returns to "f".
	/// </summary>
	void doneTurning(tk2dAnimatedSprite sprite, int clipId) {
		if (isKicking) {
			transitionPlaying = false;
			kick();
		} else {
			nextState = "f";
			currentEqualsNext();
		}
	}
	
	/// <summary>
	/// This is the single place where state commits. It clears the transition lock and the idle
	/// flag, restarts both timers, and ends a pending kick with hurtSC(1). The state's clip is
	/// restarted only if it is not already playing.
	/// </summary>
	void currentEqualsNext() {
		
		currentState = nextState;

		transitionPlaying = false;
		
		if (isKicking) {
			isKicking = false;
			globals.hurtSC(1);
		}
		idlePlaying = false;
		
		if (animationOverrideForDaldarex && (currentState.Equals("f") || currentState.Equals("off"))) {
			anim.Play(prefix+"scared");
			anim.animationCompleteDelegate = null;
		} else {
			if (!anim.IsPlaying(prefix+currentState)) {
				anim.Play(prefix+currentState);
				anim.animationCompleteDelegate = null;
				
				// but the sound effect only happens once.
				if (nextState.Equals("alert")) {
					playFX("SQUEAL");
				}
			}
		}

					
		resetIdleTimer();
		resetAlertTimer();
	}
	
	/// <summary>
	/// Speeds come out between 0.01 and 1.99 and amplitudes between 0.01 and 19.99, from integer
	/// ranges that exclude their maximum. The min values keep these amplitudes as the resting base.
	/// </summary>
	public void setupBobAndWeave() {
		
		// BOB AND WEAVE RANDOMIZATOR
		bobAngle = 0f;
		bobSpeed = UnityEngine.Random.Range(1, 200)/100f;
		bobAmplitude = UnityEngine.Random.Range(1, 2000)/100f;
		
		weaveAngle = 0f;
		weaveSpeed = UnityEngine.Random.Range(1, 200)/100f;
		weaveAmplitude = UnityEngine.Random.Range(1, 2000)/100f;
		
		bobMax = 30f;
		bobMin = bobAmplitude;
		
		weaveMax = 30f;
		weaveMin = weaveAmplitude;
		
		bobTimer = 0f;
		bobAcceleration = 2f;
		
		bob = false;
		
		realPosition = transform.position;
	}
	
	void bobAndWeave() {
		// While gravity moves the body outside a fight, the base follows it. Otherwise the
		// position is pinned around the stored base.
		if (rigidbody.useGravity && !nextState.Equals("fight")) {
			realPosition = transform.position;
		}
		
		float scale = 1f;
		
		float flashlightMultiplier = 0f;
		
		if (nextState.Equals("fight")) {
			flashlightMultiplier = 1f;
				
			// Fighting adds 2 radians per call plus 30 to each amplitude. A weave amplitude of 5
			// becomes 35, which turns the sway into violent shaking.
			bobAngle += 2f;
			weaveAngle += 2f;
		}
		
		if (bob || nextState.Equals("fight")) {
			bobAmplitude = bobMin + bobMax * flashlightMultiplier;
			weaveAmplitude = weaveMin + weaveMax * flashlightMultiplier;
			
			bobAngle += bobSpeed*Time.deltaTime;
			weaveAngle += weaveSpeed*Time.deltaTime;
			
			Vector3 adjust = new Vector3(weaveAmplitude*Mathf.Sin(weaveAngle)*scale, bobAmplitude*Mathf.Sin(bobAngle)*scale, 0f);
			
			targetPosition = realPosition + adjust;
			
			// Writes the position directly instead of adding velocity, so any physics motion is
			// overwritten on frames where this runs.
			transform.position = targetPosition;
		}
		
	}
}
