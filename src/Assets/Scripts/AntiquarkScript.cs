/*
 * Drives an enemy that, while active, on screen and alive, picks a target each frame and moves
 * toward it. Once within 50 units it steals a quark from that target and plays a one-second death
 * before destroying itself. checkTarget sets targetPosition and one attack flag, checkTargetRange
 * sorts that target into three nested range boxes, and Update dispatches on the smallest box hit.
 * Animation runs through currentState and nextState; transitions, idles and completion delegates
 * all end in currentEqualsNext. Inactive instances are hidden and stopped, and off-screen ones
 * only recheck visibility about once a second.
 */
using System;
using UnityEngine;

public class AntiquarkScript : MonoBehaviour
{
	tk2dAnimatedSprite anim;
	CloudObjectScript cloud;
	QuarkCommander qc;
	QuarkComboTracker qct;
    AudioSource fxPlayer;
    string currentSound;

	public int myAQIndex;
	public int myEnemyIndex;

	GameObject scObject;
	GameObject cloudObject;
	GameObject quarkObject;
	GameObject comboObject;
	GameObject glowEffect;

	public string enemyType;
 
	/// <summary>
	/// Animation state suffixes; the clip played is prefix plus the state, and playTransition moves
	/// currentState toward nextState.
	/// </summary>
	public string currentState = "f";
	public string nextState = "f";
	
	/// <summary>
	/// Compared against a random integer in Start: with 2, Range(0,5) passes on 0 or 1 (2 in 5),
	/// while the NUC1 branch's Range(3,5) yields 3 or 4, so willAttack needs a value above 3 there.
	/// </summary>
	public int chanceOfAttack = 2;
	
	public string prefix;	
	string[] myAnimations;
	string[] myTransitions;
	string[] myIdles;
	
	public char quarkChar;
	public int quarkType;
	
	float hitTimer;
	float deathTimer;
	float onScreenTimer = 1.0f;
	float idleTimer = 5.0f;
	float minIdleTime = 1.0f;
	float maxIdleTime = 4.0f;
	float retreatVelocity = 50.0f; // 50 pixels per second
	float maxAttackVelocity = 500.0f;
	float attackAcceleration = 20.0f; // 20 pixels per second per second.
	float xVelocity;
	float yVelocity;
	float attackVelocity;
	/// <summary>
	/// Half-widths of axis-aligned boxes around the target; range 1 sits inside range 2, which sits
	/// inside range 3, on both axes.
	/// </summary>
	float targetRange3X = 1024;
	float targetRange3Y = 768 ;
	float targetRange2X = 512;
	float targetRange2Y = 512;
	float targetRange1X = 128;
	float targetRange1Y = 128;
	float shakeX;
	float shakeY;
	float bobAngle;
	float bobSpeed;
	float bobAmplitude;
	float bobMax;
	float bobMin;
	float bobAcceleration;
	float bobTimer;
	float weaveAngle;
	float weaveSpeed;
	float weaveAmplitude;
	float weaveMax;
	float weaveMin;
	
	bool isOnScreen;
	bool targetInRange1;
	bool targetInRange2;
	bool targetInRange3;
	bool idlePlaying;
	bool transitionPlaying;
	bool facingRight = true;
	bool scIsToTheRight;
	bool targetIsToTheRight;
	bool turnAnimationExists;
	bool wasHit;
	
	public bool isActive;
	public bool isDead;
	public bool isShaking;
	public bool willAttack;
	public bool bob;
	
	public bool isStatic = true;
	public bool isVisible = true;
	
	public bool attackQueue;
	public bool attackCombo;
	public bool attackAuto;
	public bool attackCloud;
	
	Vector3 vectorToTarget;
	Vector3 vectorVelocity;
	Vector3 targetPosition;
	Vector3 positionBeforeShake;
	Vector3 glowAdjust;
	
	/// <summary>
	/// Home position captured by setupBobAndWeave: the centre for bob and weave and the fallback
	/// target; moved to the death spot in prepareToDie.
	/// </summary>
	Vector3 realPosition;
    
	// Use this for initialization
	void Start()
	{
        fxPlayer = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
        anim = GetComponent<tk2dAnimatedSprite>();
		// Any other enemyType leaves quarkType, quarkChar and prefix at their defaults.
		if (enemyType.Equals("auq"))
		{
			quarkType = globals.UpQ;
			quarkChar = 'U';
			prefix = "auq_";
			
			glowAdjust = Vector3.zero;
		}
		else if (enemyType.Equals("adq"))
		{		
			quarkType = globals.DownQ;		
			quarkChar = 'D';
			prefix = "adq_";
		}
		else if (enemyType.Equals("atq"))
		{
			quarkType = globals.TopQ;		
			quarkChar = 'T';
			prefix = "atq_";
		}
		else if (enemyType.Equals("abq"))
		{
			quarkType = globals.BottomQ;	
			quarkChar = 'B';		
			prefix = "abq_";
		}
        // Starts as a name no sound uses, so the first playFX call is not treated as a repeat.
        currentSound = "NOTHING"; // NONE
		if (isActive)
		{
			// Get references
			scObject = GameObject.Find("Character");
			qc = GameObject.Find("Character").GetComponentInChildren<QuarkCommander>();
            qct = GameObject.Find("GUI").GetComponentInChildren<QuarkComboTracker>();
										
			cloudObject = GameObject.Find("CloudObject");
			cloud = null;
			cloud = cloudObject.GetComponent<CloudObjectScript>();
			if (cloud == null)
			{
				Debug.Log("cloud is null");
			}
			
			glowAdjust = new Vector3(0,-10,1);
			
			// Set up bob and weave variables
			setupBobAndWeave();
			    
		    myAnimations = new string[]{"f","alert","attack","attackdown","attackside","attackup","hit","dead"};
		    // Transition clips are named current + "to" + next; only these three pairs get an
		    // in-between animation, and other state changes switch directly.
		    myTransitions = new string[]{"ftoalert","ftoattack","alerttoattack"};
		    
		    myIdles = new string[]{"idle1","idle2"};	    

		    anim.Play();
			
			resetIdleTimer();
			
			// Outside NUC1 the quark gets a black glow child offset by glowAdjust.
			if (!globals.currentZone.Equals("NUC1"))
			{
				glowEffect = (GameObject)Instantiate(Resources.Load("Effects/QuarkGlow"),transform.position + glowAdjust, Quaternion.identity);
				glowEffect.transform.parent = transform;
				glowEffect.GetComponent<tk2dSprite>().color = Color.black;
				// Determine if quark will attack
				willAttack = UnityEngine.Random.Range(0,5) < chanceOfAttack;
			}
			else
			{		
				// Determine if quark will attack
				willAttack = UnityEngine.Random.Range(3,5) < chanceOfAttack;		
			}
		}		
		else
		{
			// Inactive quarks are made invisible and frozen; Update does nothing for them.
			anim.color = Color.clear;
			anim.Stop();
		}
	}

    /// <summary>
    /// A null sound stops a looping clip. Otherwise it plays a random variant of the named effect,
    /// unless it matches the last effect played, so the same effect never plays twice in a row.
    /// </summary>
    void playFX(string sound)
    {
        if (globals.gameStarted)
        {
            fxPlayer.volume = globals.soundLevel;
            if (sound == null)
            {
                if (fxPlayer.loop)
                {
                    fxPlayer.Stop();
                    fxPlayer.loop = false;
                }
            }
            else
            {
                bool allow = true;
                Debug.Log("current=" + currentSound + "  new=" + sound);
                if (currentSound.Equals(sound))
                {
                    Debug.Log("not playing sound");
                    allow = false;
                }
                else
                {
                    AudioClip clip;
                    if (sound == "LAUGH")
                    {
                        // Integer Range excludes the upper bound, so this picks Laugh_0 to
                        // Laugh_4.
                        clip = (AudioClip) Resources.Load("Sound/Effects/Quark/Laugh_" + UnityEngine.Random.Range(0,5));
                    }
                    else if (sound == "CACKLE")
                    {
                        clip = (AudioClip)Resources.Load("Sound/Effects/Quark/Cackle_" + UnityEngine.Random.Range(0, 7));
                    }
                    else if (sound == "BARK")
                    {
                        clip = (AudioClip)Resources.Load("Sound/Effects/Quark/Bark_" + UnityEngine.Random.Range(0, 6));
                    }
                    else if (sound == "BLOOP")
                    {
                        clip = (AudioClip)Resources.Load("Sound/Effects/Sound/charmBloop3");
                    }
                    else
                    {
                        clip = null;
                        allow = false;
                    }
                    if (allow && clip != null)
                    {
                        Debug.Log("playing " + sound);
                        currentSound = sound;
                        fxPlayer.loop = false;
                        // Raises pitch by 0 to 8 equal-tempered semitones at random; for example,
                        // 4 gives about 1.26.
                        fxPlayer.pitch = Mathf.Pow(1.05946f, UnityEngine.Random.Range(0, 9));
                        fxPlayer.PlayOneShot(clip);
                    }
                }
            }
        }
    }
	
	// Update is called once per frame
	void Update()
	{
		if (isActive)
		{ 
			if (!globals.paused && globals.gameStarted && !isDead)
			{
				if (isOnScreen)
				{
					playTransition();	
					
					checkTarget();
					checkTargetRange();
					
					// The boxes are nested, so testing the smallest first picks the closest band.
					if (targetInRange1)
					{
						handleHitRange();
					}
					else if (targetInRange2)
					{	
						handleAlertRange();
					}
					else 
					{
						if (targetInRange3)
						{
							handleScreenRange();
						}
						
						checkIdle();
					}	
				}
				else
				{		
					handleOffScreenRange();
				}
			}
			else if (isDead)
			{
				dying();
			}
		}
		else
		{
		}
	}
	
	void handleAlertRange()
	{
		attack();
	}
	
	/// <summary>
	/// Chooses the target in priority order: a queued combo holding this quark type, an auto combo
	/// using its letter, a live missile or combo object, then the cloud. If none applies, the
	/// target is home.
	/// </summary>
	void checkTarget()
	{
		// Determine here before every update so the character
		// doesn't move until the quark has moved
		
		attackQueue = false;
		if (globals.comboInQueue)
		{
			// While a combo is queued, all three slots are checked; otherwise only the first
			// quarkComboCount slots are.
			if (qct.quarkCombo[2] == quarkType || qct.quarkCombo[1] == quarkType || qct.quarkCombo[0] == quarkType)
			{
				targetPosition = scObject.transform.position;
				attackQueue = true;
			}
		}
		else if (qct.quarkComboCount == 2)
		{
			if (qct.quarkCombo[1] == quarkType || qct.quarkCombo[0] == quarkType)
			{
				targetPosition = scObject.transform.position;
				attackQueue = true;
			}
		}
		else if (qct.quarkComboCount == 1)
		{
			if (qct.quarkCombo[0] == quarkType)
			{
				targetPosition = scObject.transform.position;
				attackQueue = true;
			}
		}
		else {
			attackQueue = false;
		}
		
		if (!attackQueue)
		{
			// Auto combos count only while the commander has no currentBBU or currentBUU.
			if (globals.comboInUse != null && (qc.currentBBU == null && qc.currentBUU == null))
			{
				if (globals.comboInUse[0] == quarkChar || globals.comboInUse[1] == quarkChar || globals.comboInUse[2] == quarkChar)
				{
					targetPosition = scObject.transform.position;
					attackAuto = true;
				}
				else
				{
					attackAuto = false;
				}
			}
			else 
			{
				attackAuto = false;
			}		
		}
		
		if (!attackQueue && !attackAuto)
		{			
			attackCombo = false;

			if (quarkType == globals.UpQ || quarkType == globals.DownQ)
			{
				// The last non-null missile wins, and a matching combo below overrides any
				// missile.
				for (int i=0; i<globals.maxNumberOfMissiles; i++)
				{
					if (qc.missileArray[i] != null)
					{
						targetPosition = qc.missileArray[i].transform.position;
						comboObject = qc.missileArray[i];	
						attackCombo = true;
					}
				}
			}
			
			for (int i=0; i < globals.maxNumberOfCombos; i++)
			{
				if (qc.comboArray[i] != null)
				{
					GameObject o = qc.comboArray[i];
					// The first three tag characters are quark letters, e.g. a 'D' quark matches
					// "DUU".
					if (o.tag[0] == quarkChar || o.tag[1] == quarkChar || o.tag[2] == quarkChar)
					{
						targetPosition = o.transform.position;
						comboObject = o;	
						attackCombo = true;
					}
				}
			}
		}
		
		if (!attackQueue && !attackAuto && !attackCombo) 
		{					
			if (globals.quarkCount[quarkType] > 0)
			{
				targetPosition = cloud.getPositionOfQuark(quarkType);
				attackCloud = true;
				// A zero vector from the cloud means no quark of this type was found there.
				if (targetPosition == Vector3.zero)
				{
					targetPosition = realPosition;
					attackCloud = false;
				}
			}
			else 
			{
				targetPosition = realPosition;
				attackCloud = false;
			}
		}
	}
	
	/// <summary>
	/// If the character faces the quark, is attacking and the quark isn't already hit, the quark is
	/// hit only within 128 units of straight-line distance; farther away nothing happens that
	/// frame. In any other case it attacks.
	/// </summary>
	void handleHitRange()
	{	
		if ((scIsFacingMe() && globals.isAttacking) && !wasHit)
		{
			if ((scObject.transform.position - transform.position).magnitude < targetRange1X)
			{
				hit();
			}
		}
		else
		{
			attack();
		}	
	}
	
	/// <summary>
	/// hitTimer 1 boosts the bob and weave swing, and wasHit blocks further hits until that timer
	/// runs out and the character stops attacking.
	/// </summary>
	void hit()
	{
		hitTimer = 1.0f;
		wasHit = true;
		bobAndWeave();
		if (!anim.IsPlaying(prefix + "hit"))
		{	
			anim.Play(prefix + "hit");					
			anim.animationCompleteDelegate = doneIdle;
		}	
	}
	
	/// <summary>
	/// With a target, it closes in only when willAttack holds and the target is within range 2, or
	/// always within range 1. Otherwise it heads home in alert.
	/// </summary>
	void attack()
	{		
		if (attackQueue || attackAuto || attackCombo  || attackCloud)
		{	// Has target		
			// Only attack if there is something to attack.
			if ((willAttack && targetInRange2) || targetInRange1)
			{
				move();
				// vectorToTarget here is the field set by move, measured before this frame's step.
				if ((vectorToTarget).magnitude < 50)
				{
					prepareToDie();					
				}
				else
				{
					nextState = "attack";
                    playFX("BARK");
				}
			}
			else
			{
				targetPosition = realPosition;
				move();
				nextState = "alert";
                playFX("CACKLE");
			}
		}
		else
		{	// No target
			targetPosition = realPosition;
			handleScreenRange();
		}
		
	}
	
	/// <summary>
	/// With no target, it bobs in place and may idle.
	/// </summary>
	void handleScreenRange()
	{
		nextState = "f";
		
		if (bob)
		{
			bobAndWeave();
		}

		checkIdle();
	}
	
	/// <summary>
	/// Throttles checkIfOnScreen to about once per second of game time.
	/// </summary>
	void handleOffScreenRange()
	{
		onScreenTimer -= Time.deltaTime;
		if (onScreenTimer <= 0.0f)
		{
			onScreenTimer = 1.0f;
			checkIfOnScreen();
		}
	}
	
	void checkIfOnScreen()
	{
		// Distance is measured from home, not the current position, and compared as a radius
		// against OverrideScreenWidth.
		Vector3 vectorToTarget = (scObject.transform.position - realPosition);
		isOnScreen = vectorToTarget.magnitude <= globals.OverrideScreenWidth; 
		scIsToTheRight = (vectorToTarget.x > 0.0f);
	}


	void checkTargetRange()
	{
		targetInRange1 = false;
		targetInRange2 = false;
		targetInRange3 = false;

		// Target can either be an object in motion or it can be my starting position.
		// These can only occur if there isn't another combo target

		Vector3 vectorToTarget = (targetPosition - transform.position);
		targetIsToTheRight = (vectorToTarget.x > 0.0f);
		faceTarget();

		float xDist = Mathf.Abs(vectorToTarget.x);
		float yDist = Mathf.Abs(vectorToTarget.y);

		if (isOnScreen)
		{
			targetInRange1 = xDist < targetRange1X && yDist < targetRange1Y;
			targetInRange2 = xDist < targetRange2X && yDist < targetRange2Y;
			targetInRange3 = xDist < targetRange3X && yDist < targetRange3Y;
		}
		else
		{
			targetInRange1 = false;
			targetInRange2 = false;
			targetInRange3 = false;
		}
	}
	
	void faceTarget()
	{
		// Faces the target while chasing; otherwise faces the character.
		if (attackAuto || attackQueue || attackCombo || attackCloud)
		{
			faceRight(targetIsToTheRight);
		}
		else
		{
			faceRight(scIsToTheRight);
		}
	}
	
	bool scIsFacingMe()
	{
		bool isFacingMe = !(scIsToTheRight == scObject.GetComponentInChildren<RaycastCharacterInput>().direction);
		return isFacingMe;
	}
	
	void faceRight(bool right)
	{
		// Flips only on a change of side, so repeated calls don't toggle the sprite.
		if (right != facingRight)
		{			
			facingRight = right;
			
			// play turn animation
			if (turnAnimationExists && !anim.IsPlaying(prefix + "turn"))
			{
				anim.Play(prefix + "turn");					
				anim.animationCompleteDelegate = doneIdle;
			}
			
			// Flip		
			anim.FlipX();
		}
	}
	
	
	
	void resetIdleTimer()
	{
		// Yields a duration between 1.0 and 4.0 seconds, e.g. 25.3 / 10 = 2.53.
		idleTimer = UnityEngine.Random.Range(minIdleTime * 10.0f, maxIdleTime * 10.0f) / 10.0f;
	}
	
	/// <summary>
	/// Counts down; at zero, in state "f", it plays a random idle whose completion calls doneIdle.
	/// In any other state it just rearms the timer.
	/// </summary>
	void checkIdle()
	{
		if (idleTimer > 0.0f)
		{
			idleTimer -= Time.deltaTime;
		}
		else if (!idlePlaying)
		{
			if (currentState.Equals("f"))
			{
				// Play one of the idles
				idlePlaying = true;
				// Integer Range excludes the length, so the index is 0 or 1.
				int i = UnityEngine.Random.Range(0, myIdles.Length);
				string s = prefix + myIdles[i];
				anim.Play(s);					
				anim.animationCompleteDelegate = doneIdle;
			}
			else 
			{
				resetIdleTimer();
			}
		}
	}
	
	void doneIdle(tk2dAnimatedSprite sprite, int clipId)
	{
		// Refreshes on-screen status and the character's side before returning to the state clip.
		checkIfOnScreen();
		currentEqualsNext();
	}
	
	
	
	
	/// <summary>
	/// Without a matching transition the state switches at once. Otherwise the transition clip
	/// plays, and transitionPlaying blocks further changes until doneTransition fires.
	/// </summary>
	void playTransition()
	{
		// if transition exists for current to next then play that animation ...
		if (!transitionPlaying && !currentState.Equals(nextState))
		{
			bool transitionExists = false;
			string sc = currentState + "to" + nextState;
			for (int i=0; i<myTransitions.Length; i++)
			{
				if (myTransitions[i].Equals(sc))
				{
					transitionExists = true;
				}
			}
			
			if (!transitionExists)
			{
				currentEqualsNext();
			}
			else
			{
				transitionPlaying = true;
				anim.Play(prefix + sc);					
				anim.animationCompleteDelegate = doneTransition;
			}
		}
	}
	
	void doneTransition(tk2dAnimatedSprite sprite, int clipId)
	{
		currentEqualsNext();
	}
	
	/// <summary>
	/// Plays the state's clip and clears the completion delegate so a finished idle or transition
	/// doesn't fire again; also clears both playing flags and rearms the idle timer.
	/// </summary>
	void currentEqualsNext()
	{
		currentState = nextState;	
		transitionPlaying = false;
		idlePlaying = false;
		
	
		if (!anim.IsPlaying(prefix + currentState))
		{
			anim.Play(prefix + currentState);			
			anim.animationCompleteDelegate = null;		
		}
		
		resetIdleTimer();
	}
	
	
	/// <summary>
	/// Each integer draw is 1 to 499, giving speeds and base amplitudes of 0.01 to 4.99. It must
	/// run before realPosition is read, since it captures the home position.
	/// </summary>
	public void setupBobAndWeave()
	{
		bobAngle = 0.0f;
		bobSpeed = UnityEngine.Random.Range(1, 500)/100.0f;
		bobAmplitude = UnityEngine.Random.Range(1, 500)  / 100.0f;
		
		
		weaveAngle = 0.0f;
		weaveSpeed = UnityEngine.Random.Range(1, 500) / 100.0f;
		weaveAmplitude = UnityEngine.Random.Range(1, 500) / 100.0f;
		
		bobMax = 30.0f;
		bobMin = bobAmplitude;
		
		weaveMax = 30.0f;
		weaveMin = weaveAmplitude;
		
		bobTimer = 0.0f;
		bobAcceleration = 2.0f;
		
		bob = true;
		realPosition = this.transform.position;
	}
	
	/// <summary>
	/// hitTimer decays at 1.5 per second, so a hit lasts about 0.67 s. The amplitude grows by 30
	/// times hitTimer, e.g. base 2 at hitTimer 0.5 gives 17. The factor m oscillates rapidly just
	/// after a hit and settles toward sin(1). The position is set directly around realPosition.
	/// </summary>
	void bobAndWeave()
	{
		float m = 1.0f;
		if (hitTimer > 0.0f)
		{
			hitTimer -= Time.deltaTime * 1.5f;
			m = Mathf.Sin(1.0f / (1.0f - hitTimer) / (1.0f - hitTimer));
		}
		else
		{
			if (!globals.isAttacking && wasHit)
			{
				wasHit = false;
			}
		}
		
		// sway left and right as you go
		bobAmplitude = bobMin + bobMax * hitTimer;
		weaveAmplitude = weaveMin + weaveMax * hitTimer;

		
		bobAngle += bobSpeed * Time.deltaTime;
		weaveAngle += weaveSpeed * Time.deltaTime;

		Vector3 newOffset = new Vector3(weaveAmplitude * Mathf.Sin(weaveAngle) * m, bobAmplitude * Mathf.Sin(bobAngle) * m, 0.0f);
		targetPosition = realPosition + newOffset;
		this.transform.position = targetPosition;
	}

	/// <summary>
	/// Velocity gains 10 units per frame toward the target, and each step is capped at 10 units, so
	/// the path lags turns. Within 10 units it snaps onto the target. Steps are per frame and not
	/// scaled by Time.deltaTime.
	/// </summary>
	void move()
	{		
		vectorToTarget = targetPosition - transform.position;
		if (vectorToTarget.magnitude > 10.0f)
		{
			vectorVelocity += vectorToTarget.normalized * 10.0f;			
			
			if (vectorVelocity.magnitude > 10.0f)
			{
				transform.position += vectorVelocity.normalized * 10f;
			}
			else
			{
				transform.position += vectorVelocity;
			}			
		}
		else
		{
			transform.position = targetPosition;
		}		
	}
	
	/// <summary>
	/// Marks this quark and its EnemyScript dead, then takes the quark from whichever source the
	/// attack flags name. It spawns the unscaled-gravity pop sprite at 0.6 scale, re-homes
	/// realPosition at the death spot and starts a one-second deathTimer for dying.
	/// </summary>
	void prepareToDie()
	{
		isDead = true;
		gameObject.GetComponent<EnemyScript>().isDead = true;
		nextState = "dead";
		// Steal the quark
		if (attackQueue)
        {
            qct.cancelCombo(true, quarkType);
        }
		else if (attackAuto)
		{
			qc.cancelAutoCombos(quarkType);
		}
		else if (attackCombo)
		{
			// DDU and DUU objects carry MissileScript and DTU carries GrenadeScript; other tags
			// use BaseScript if present.
			if (comboObject.tag.Equals("DDU") || comboObject.tag.Equals("DUU"))
			{
				comboObject.GetComponent<MissileScript>().quarkStolen = quarkType;
				comboObject.GetComponent<MissileScript>().destroyMe();
			}
			else if (comboObject.tag.Equals("DTU"))
			{
				comboObject.GetComponent<GrenadeScript>().quarkStolen = quarkType;
				Debug.Log("quarkType = " + quarkType);
				comboObject.GetComponent<GrenadeScript>().destroyMe();
			}
			else
			{
				BaseScript b = comboObject.GetComponent<BaseScript>();
				if (b != null)
				{
					b.quarkStolen = quarkType;
					b.destroyMe();
				}
			}
		}

		else if (attackCloud)
		{
			cloud.removeQuarkFromCloud(quarkType);		
			playFX("BLOOP");
		}
		
		quarkObject = (GameObject)Instantiate(Resources.Load("QPop"), transform.position, Quaternion.identity);
		quarkObject.GetComponent<tk2dAnimatedSprite>().Play("Q" + quarkChar + "_POP");
		quarkObject.transform.localScale = new Vector3(0.6f,0.6f,1.0f);
		quarkObject.rigidbody.useGravity = false;
		
		realPosition = transform.position;
		deathTimer = 1.00f;
	}
	
	/// <summary>
	/// Over one second, the antiquark and the popped quark rise by 128 * (1 - t)^2 (32 units at t =
	/// 0.5). They swing in mirror image by 50 * t * sin(1/t^2), which oscillates faster as t
	/// shrinks.
	/// </summary>
	void dying()
	{		
		deathTimer -= Time.deltaTime;
		// Ends at 0.01 rather than zero, where 1/t^2 would blow up.
		if (deathTimer <= 0.01f)
   		{
			destroyMe();
		}
		else
		{				
			if (!anim.IsPlaying(prefix + "dead"))
			{
				anim.Play(prefix + "dead");	
				anim.animationCompleteDelegate = null;						
			}
		
			// Pop the quark out of antiquark and have the quark spin or burst into other components
			tk2dAnimatedSprite s = quarkObject.GetComponent<tk2dAnimatedSprite>();
			if (!s.IsPlaying("Q" + quarkChar + "_POP"))
			{		
				s.Play("Q" + quarkChar + "_POP");
				s.animationCompleteDelegate = null;
			}
			quarkObject.rigidbody.useGravity = false;
			float c = Mathf.Sin(1.0f / deathTimer/deathTimer);
		
		
			float m = -1.0f;
			if (targetIsToTheRight)
			{
				m = 1.0f;
			}
		
			quarkObject.transform.position = realPosition + new Vector3(-m * 50.0f * (deathTimer) * c, 128.0f * (1.0f -deathTimer) * (1.0f- deathTimer), 0.0f);
			transform.position = realPosition + new Vector3(m * 50.0f * (deathTimer) * c, 128.0f * (1.0f - deathTimer) * (1.0f - deathTimer), 0.0f);
		
			// Both sprites flip at each swing peak, where the sine nears ±1.
			if (c >= 0.99f || c <= -0.99f)
			{
				anim.FlipX();
				s.FlipX();
			}
		}
	}
	
	/// <summary>
	/// Leaves a black burst at the current spot and removes both the popped quark and this object.
	/// </summary>
	void destroyMe()
	{    
		GameObject burstObject = (GameObject) Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);
		burstObject.GetComponent<BurstScript>().burstColor = Color.black;
		
		Destroy(quarkObject);
		Destroy(gameObject);
	}
}
