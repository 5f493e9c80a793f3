/*
 * Drives one electron enemy as a per-frame state machine. It sleeps, wakes, charges at the
 * scientist, a cloud quark or a placed trap, feasts, retreats, dances for a decoy and dies, with a
 * sprite animation and a sound for each. Update passes range flags from checkSCRange into
 * checkState, which either starts a transition when nextState differs from currentState or runs
 * the handler for the current state. Handlers write nextState, and playTransition and its callback
 * doneTransition commit it; wasHit and waitForHit set currentState directly. State is shared with
 * globals and with the character, cloud and camera found by name in Start, which must run before
 * anything else.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ElectronScript : MonoBehaviour
{
	/// <summary>
	/// Sprite whose clip is swapped by every state; its completion delegate is reassigned by
	/// faceRight, checkIdle and playTransition, so only the most recent one fires.
	/// </summary>
	tk2dAnimatedSprite anim;
	tk2dCamera camera;
	AudioSource fxPlayer;
	/// <summary>
	/// Name of the last sound requested; playFX skips a request equal to it, so handlers can ask
	/// for their sound every frame without restarting it.
	/// </summary>
	string currentSound="NOTHING";
	/// <summary>
	/// Volume falls linearly between these two distances from the scientist; see checkVolume.
	/// </summary>
	float outerDistance = 1200f;
	float innerDistance = 256f;
	float volumeLevel;
	RaycastCharacterController sc;
	CloudObjectScript cloud;
	QuarkCommander qc;
	/// <summary>
	/// Seconds the electron waits after claiming a trap before it blows itself up on it; only ever
	/// counted down in checkState.
	/// </summary>
	float trapTimer = 0.5f;
		
	/// <summary>
	/// Set outside this class to send this electron after the global trap; checkState clears it
	/// once the trap has been triggered.
	/// </summary>
	public bool trapForYou;
	GameObject trap;
	
	GameObject quarkTarget;
	
	GameObject scObject;
	
	GameObject zapEffect;
	GameObject zipEffect;
	GameObject deadEffect;
	
	/* A state machine controlls the enemies behaviour. The following are my states
	 * Asleep
	 * Alert
	 * Attack
	 */
	public int myElectronIndex;
	public int myEnemyIndex;
	
	/// <summary>
	/// State numbers double as indexes into spriteAnims, so they must stay 0 to stateDEAD with no
	/// gaps.
	/// </summary>
	public int stateASLEEP=0;
	public int stateASLEEPTOALERT =1;
	public int stateALERTTOASLEEP=2;
	public int stateALERT=3;
	public int stateATTACK=4;
	public int stateFEAST=5;
	public int stateFEASTTOASLEEP=6;
	public int stateTURN=7;
	public int stateDANCE=8;
	public int stateRETREAT=9;

	public int stateHIT=10;
	public int stateOFF=11;
	public int stateDEAD=12;

	/// <summary>
	/// currentState is the state being run; nextState is the one requested. They differ only while
	/// a change is pending or its transition animation is playing.
	/// </summary>
	public int currentState;
	public int nextState;
	string[] spriteAnims;
			
	/// <summary>
	/// Count of idle clips per state; checkIdle picks a suffix from 1 to this count.
	/// </summary>
	public int idlesASLEEP=1; //Number of Idles
	public int idlesALERT = 3; //Number of Idles
	
	/// <summary>
	/// Which cloud quark type the charge is aimed at, or globals.NoQ when it is aimed at the
	/// scientist or a trap.
	/// </summary>
	public int cloudToAttack = globals.NoQ;
	
	/// <summary>
	/// Wind-up time before a charge; handleAttack counts it down from maxAttackTime while shaking.
	/// </summary>
	float attackTimer = 0;
	float attackVelocity;
	float idleTimer = 5;
	float alertTimer = 6;
	
	float maxAttackTime = 0.75f;
	float minIdleTime = 1;
	float maxIdleTime = 4;
	float minAlertTime = 2;
	float maxAlertTime = 6;
	float minFeastCount = 5;
	float maxFeastCount = 10;
	/// <summary>
	/// Distance to the nearest tile or floor ahead, refreshed by clearShotAtSC; under 32 it makes a
	/// charging electron turn round.
	/// </summary>
	float distanceToBrick = 999;
	float retreatVelocity = 50;
	float maxAttackVelocity =2000;
	float attackAcceleration=100;
	float shakeX;
	float shakeY;
	
	
	float deadAlpha;
	float deadY;
	

	
	/// <summary>
	/// Starts at zero, so the first off-screen frame checks visibility at once; after that it is
	/// polled once a second.
	/// </summary>
	float onScreenTimer = 0f;
	
	/// <summary>
	/// Three nested detection boxes around the electron, in world units. All share a vertical reach
	/// of 96, and each X reach covers the one below, so range 1 implies ranges 2 and 3.
	/// </summary>
	float scRange3X = 1024;
	float scRange3Y = 96;
	
	float scRange2X = 512;
	float scRange2Y = 96;
	
	float scRange1X = 256;
	float scRange1Y = 96;

	bool scInRange1 = false;
	bool scInRange2 = false;
	bool scInRange3 = false;
	bool gotSC = false;
	
	bool gotQuark;
	bool idlePlaying;
	bool transitionPlaying;
	bool facingRight;
	bool scIsToTheRight;
	
	/// <summary>
	/// Appended to the attack and feast clip names. The value "nothing" marks that no target has
	/// been chosen yet, which makes handleAttack call chooseQuarkTarget.
	/// </summary>
	public string cloudString = "nothing";
	
	bool hitWithCombo;
	

	
	public bool isVisible = true;
    public bool isOnScreen;
	public bool isDead;
	public bool isShaking;
	public bool isCaught;
	public bool isZipping;
	
	/// <summary>
	/// Offset from the last shake step; it is removed before the next offset is added and when the
	/// charge starts, so shaking never drifts the electron.
	/// </summary>
	Vector3 vectorToTarget;
	Vector3 positionBeforeShake;
	
	void Start ()
	{
		// The electron owns its own AudioSource, so its sounds never cut off another enemy's.
		fxPlayer=gameObject.AddComponent<AudioSource>();
		// Sized stateDEAD+1, which is 13 slots, one per state number.
		spriteAnims = new string[stateDEAD+1];
		spriteAnims[stateASLEEP] = "eon_asleep";
		spriteAnims[stateASLEEPTOALERT] = "eon_asleeptoalert";
		spriteAnims[stateALERTTOASLEEP] = "eon_alerttoasleep";
		spriteAnims[stateALERT] = "eon_alert";
		spriteAnims[stateATTACK] = "eon_attack";
		spriteAnims[stateFEAST] = "eon_feast";
		spriteAnims[stateFEASTTOASLEEP] = "eon_feasttoasleep";
		spriteAnims[stateTURN] = "eon_turn";
		spriteAnims[stateDANCE] = "eon_hop";
		spriteAnims[stateRETREAT] = "eon_hop";
		spriteAnims[stateHIT] = "eon_hit";
		spriteAnims[stateOFF] = "eon_off";
		spriteAnims[stateDEAD] = "eon_dead";
			
		// Start is called only once in the lifetime of the behaviour.
		scObject = GameObject.Find("Character");
		// The scientist is looked up by the object name "Character"; Start throws if it is absent,
		// and every later method relies on scObject and sc.
		sc = scObject.GetComponent<RaycastCharacterController>();
		qc = GameObject.Find("Character").GetComponentInChildren<QuarkCommander>();
		
		#region Find the cloud
		cloud = null;
		cloud = GameObject.Find("CloudObject").GetComponent<CloudObjectScript>();
		camera = GameObject.Find("Camera").GetComponentInChildren<tk2dCamera>();
		trapForYou = false;
		#endregion
		// Standing collider, 80 high, with its centre raised 40 so it sits on the feet; handleDead
		// swaps it for a lower box.
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		if (boxCollider != null) {
			boxCollider.center = new Vector3(0, 40, 0);
			boxCollider.size = new Vector3(40, 80, 50);
		}
		
		anim = GetComponent<tk2dAnimatedSprite>();
		anim.Play();
				
		// Timers get random lengths before the first frame. resetIdleTimer also sets isOnScreen,
		// which Update needs.
		resetIdleTimer();
		resetAlertTimer();
		resetAttackTimer();
		
		
		// Charge streak effect, parented to the electron 32 units up and made invisible; zip fades
		// it in only at high speed.
		zipEffect = (GameObject) Instantiate(Resources.Load("Effects/ZipEffect"), transform.position, Quaternion.identity);
		zipEffect.transform.localScale = new Vector3(0.5f,0.5f, 1);
		zipEffect.transform.localPosition += new Vector3(0,32,0);
		zipEffect.transform.parent = transform; 
		zipEffect.GetComponent<tk2dSprite>().color=Color.clear;
		
		deadEffect = null;
		
		checkIfOnScreen();
	}
	
	/// <summary>
	/// Linear falloff. For example, at distance 728 the level is (1200 - 728) / (1200 - 256) = 472
	/// / 944 = 0.5. Anything nearer than 256 is 1, and anything beyond 1200 is 0.
	/// </summary>
	void checkVolume() {
		float distance = (scObject.transform.position - transform.position).magnitude;
		if (distance < innerDistance)
			volumeLevel = 1;
		else if (distance > outerDistance)
			volumeLevel = 0;
		else
			volumeLevel = (outerDistance - distance) / (outerDistance - innerDistance);
	}
	
	/// <summary>
	/// Plays a named effect at the distance-scaled volume. A null name stops a looping clip and
	/// clears currentSound. An unknown name plays nothing and leaves currentSound as it was.
	/// </summary>
	void playFX(string sound)
	{
		if (globals.gameStarted) {
		
			fxPlayer.volume=globals.soundLevel * volumeLevel;
			if (sound==null)
			{
				if (fxPlayer.loop) {
					fxPlayer.Stop();
					fxPlayer.loop = false;
				}
				currentSound = "NOTHING";
			}
			else
			{
				bool unique = true;
				// Repeat requests are dropped here, so a handler's sound plays once per entry into
				// the state rather than once per frame.
				if (currentSound.Equals(sound))
				{
					unique = false;
				}
				else
				{
					// Loop is cleared before the clip is chosen, so a new clip goes through
					// PlayOneShot below and can overlap one still sounding.
					fxPlayer.loop=false;
					AudioClip audioClip;
					if (sound=="BARK") {
						// The integer Random.Range excludes its upper bound, so this picks clip 0,
						// 1 or 2; the whimper below picks 1 or 2.
						audioClip = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronBark"+UnityEngine.Random.Range(0,3));
					}
					else if (sound=="ATTACK") {
						audioClip = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronAttack");
					}
					else if (sound=="DIE") {
						audioClip = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronDie");
					}
					else if (sound=="FEAST") {
						audioClip = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronFeast");
					}
					else if (sound=="GROWL") {
						audioClip = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronGrowl");
					}
					else if (sound=="SNORE") {
						audioClip = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronSnore1");
					}
					else if (sound=="SNORT") {
						audioClip = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronSnore2");
					}
					else if (sound=="WHIMPER") {
						audioClip = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronWhimper"+UnityEngine.Random.Range(1,3));
					}
					else {
						audioClip = null;
						unique = false;
					}
					
					if (unique && audioClip != null)
					{
						
						currentSound = sound;
						// The integer power 0 to 4 gives pitches from 1 up to about 1.26, so
						// repeated sounds vary.
						fxPlayer.pitch = Mathf.Pow(1.05946f, UnityEngine.Random.Range(0,5));
						if (fxPlayer.loop) {
							fxPlayer.clip = audioClip;
							fxPlayer.Play();
						}
						else 
							fxPlayer.PlayOneShot(audioClip);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the streak only in the upper half of the speed range. At attackVelocity 1500 with a
	/// maximum of 2000, zipFactor is (1500 - 1000) / 1000 = 0.5, giving alpha 0.25 and scale (0.5,
	/// 0.25, 1). At full speed it reaches alpha 0.5 and scale (1, 0.5, 1).
	/// </summary>
	void zip() { //turn zipping effect on and off during high speed attack
		if (currentState.Equals(stateATTACK)) {
			if (attackVelocity > maxAttackVelocity/2) {
				float zipFactor = ((attackVelocity - maxAttackVelocity/2) / (maxAttackVelocity/2));
				zipEffect.GetComponent<tk2dSprite>().color = new Color(0,1,1,0.5f*zipFactor);
				zipEffect.transform.localScale = new Vector3(zipFactor,0.5f*zipFactor,1);
				isZipping = true;
			}
			else {
				zipEffect.GetComponent<tk2dSprite>().color = Color.clear;
				isZipping = false;
			}
		}
		else {
			zipEffect.GetComponent<tk2dSprite>().color = Color.clear;
			isZipping = false;		
		}
	}
	
	// Update is called every frame, if the MonoBehaviour is enabled.
	void Update ()
	{
		// Volume is refreshed even while paused or off screen, so the next sound starts at the
		// right level.
		checkVolume();
		if (!globals.paused && globals.gameStarted) {
			// isOnScreen is only refreshed by checkIfOnScreen, which runs from resetIdleTimer and
			// from handleOffScreen's once-a-second poll.
			if (isOnScreen) {
				zip();
				checkSCRange();
				checkState();
			}
			else
				handleOffScreen();
		}
	}
	
	void checkState() {
		isZipping = false;
		// While caught in a net isVisible is false, so the electron freezes until releasedFromNet.
		if (isVisible) {
			if (isOnScreen) {
		
				//if there is an active trap, then go after the trap instead of scientist
				if ( trapForYou ) {
					if (trap == null) {
						// The global trap is claimed and cleared in one step, so only the first
						// electron to get here takes it. Without a global trap this frame, it
						// tries again next frame.
						if (globals.trapOn && globals.trap != null) {
							Debug.Log("Electron just assigned a trap");
							trap = globals.trap;
							globals.trap = null;
							globals.trapOn = false;
						}
						Debug.Log("Got trap");
					}
					else if (currentState == stateATTACK) { //have already arrived at the trap
						quarkTarget = trap;
						handleAttack();
					}
					else if (trapTimer > 0) {
						trapTimer -= Time.deltaTime; //pause so that player has time to place trap
					}
					else if ((currentState != stateHIT) && (currentState != stateDEAD)) {
						wasHit(2); //boom
						
						trapForYou = false;
						
						trap.GetComponent<BaseScript>().trigger();
						
						
					}
				}
				else {
					if ((currentState != stateDEAD) && (currentState != stateHIT)) {
						// An active decoy overrides whatever the handlers requested, every frame,
						// unless the electron is hit or dead.
						if (globals.decoyOn) {
							nextState = stateDANCE;
						}
					}
				
			
					// A pending change is passed to playTransition; the state handlers run only
					// once currentState has caught up with nextState.
					if (currentState != nextState)
					{
						playTransition();
					}
					else
					{
						if (currentState==stateASLEEP)
						{
							handleAsleep();
						}
						else if (currentState==stateALERT)
						{
							handleAlert();
						}
						else if (currentState==stateATTACK)
						{
							handleAttack();
						}
						else if (currentState==stateFEAST)
						{
							handleFeast();
						}
						else if (currentState==stateDANCE)
						{
							handleDance();
						}
						else if (currentState==stateRETREAT)
						{
							handleRetreat();
						}
						else if (currentState==stateHIT)
						{
							handleHit();
						}
						else if (currentState==stateDEAD)
						{
							handleDead();
						}
						else if (currentState==stateOFF)
						{
							//do nothing
						}
					}
				}
			}
			else
				handleOffScreen();
		}
	}
	
	/// <summary>
	/// Only nextState is set here, so the switch to stateOFF is committed by playTransition when
	/// checkState next runs. The animation is stopped on each call until then.
	/// </summary>
	void handleOffScreen() {
		//put enemy to sleep, back to nominal state
		if (currentState != stateDEAD) {
			if(currentState != stateOFF) {
				anim.Stop();
				nextState = stateOFF;
			}
			onScreenTimer -= Time.deltaTime;
			if (onScreenTimer <= 0) { //2nd check on enemies every second
				onScreenTimer = 1f;
				checkIfOnScreen();
				if (isOnScreen) {
					// Coming back on screen asks for sleep. If currentState is already asleep,
					// playTransition does nothing.
					nextState = stateASLEEP;
					playTransition(); //wakes electron up
				}
			}
		}
	}
	

	/// <summary>
	/// The visible area is the camera position plus its native resolution, widened by 64 on each
	/// side. With the camera at x 1000 and a width of 1024, the electron counts as on screen for
	/// 936 &lt; x &lt; 2088. The scientist's side is refreshed too.
	/// </summary>
	public void checkIfOnScreen() {
		float margin = 64; //give 64 extra pixels on each side
		if ((camera.transform.position.x - margin < transform.position.x) && (transform.position.x < camera.transform.position.x + camera.nativeResolutionWidth + margin)) {
			if ((camera.transform.position.y - margin < transform.position.y) && (transform.position.y < camera.transform.position.y + camera.nativeResolutionHeight + margin)) {
				isOnScreen = true;
			}
			else {
				isOnScreen = false;
			}
		}
		else {
			isOnScreen = false;
		}
		
		Vector3 scToMe = scObject.transform.position - transform.position;
		scIsToTheRight = (scToMe.x > 0);
	}
	
	/// <summary>
	/// Asleep, the electron is a gravity-bound sleeper that stops moving sideways but keeps any
	/// fall.
	/// </summary>
	void handleAsleep() {
		playFX("SNORE");
		rigidbody.useGravity = true;
		rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, rigidbody.velocity.z);
		
		checkIdle();
		
		// A sneaking scientist never wakes it. Otherwise range 2 is tested last and wins, so a
		// scientist within 512 gives alert and one between 512 and 1024 gives an attack straight
		// away.
		if (!scIsBeingSneaky()) {
			if(scInRange3) {
				nextState = stateATTACK;
			}
			if (scInRange2) {
				nextState = stateALERT;
			}
		}
	}
	
	/// <summary>
	/// Hides a live electron and queues alert for release. A dead one is removed from the level:
	/// counters, statistics, achievements and zone tasks are updated, then the object is destroyed.
	/// </summary>
	public void caughtInNet() {
		isVisible = false;
		isCaught = true;
		if (!isDead) {
			playFX("GROWL");
			nextState = stateALERT;
			anim.color = new Color(0,0,0,0);
			if (zipEffect != null)
				zipEffect.GetComponent<tk2dSprite>().color = Color.clear;
		}
		else {
			globals.mCache.removeEnemy(transform.position, globals.enemyTypes.ELECTRON, myEnemyIndex);
			anim.color = new Color(0,0,0,0);
			
			globals.totalNumberOfElectrons--;
			globals.player.playerData.STATelectronsCollected++; //sc
			// The count is compared after the increment, so the unlock call first happens on the
			// 51st electron and repeats for every one after it.
			if (globals.player.playerData.STATelectronsCollected > 50)
			{
				Debug.Log("ACHIEVEMENT 50 electrons");
				Achievements.Unlock(Achievements.EAchievement.PositivelyShocking);
			}
			// The slot in the global electron array is emptied so other code stops addressing this
			// instance.
			globals.electronArray[myElectronIndex] = null;

			// sc: does not exist except in LEP levels?
			if (globals.currentZone[0] != 'L') {
				globals.leptonsLoose -= 1;
			}
			
			// sc: this is so that looser class enemies don't repopulate leptons
			if (globals.currentZone[0] == 'B') {
				globals.leptonsInBosonZone -= 1;
			}

			Debug.Log("----------------------- Electron "+myElectronIndex+" Enemy "+myEnemyIndex+" has just been carted off");
				
			//if all leptons are clear, wait until next collision to populate new ones
			if ((globals.totalNumberOfElectrons == 0) && (globals.totalNumberOfMuons == 0)) {
				GameObject.Find("GUI").GetComponent<QuarkComboTracker>().cleared("leptons");
				
				// sc: leave on zone the conditional task for later task-check
				if (globals.leptonsLoose == 0)
				{
					globals.taskArray[globals.TASKclearedAllLeptons]=true;
				}
				
				if (globals.gluonsLoose == 0 && globals.leptonsLoose == 0 && globals.bosonsLoose == 0)
				{
					Debug.Log("ACHIEVEMENT Absolute Zero");
					Achievements.Unlock(Achievements.EAchievement.AbsoluteZero);
					globals.taskArray[globals.TASKclearedAllRogues]=true;
				}
				globals.player.saveTasksOnly();
			}
			Debug.Log("totalElectrons="+globals.totalNumberOfElectrons);
						
			if (globals.currentZone.Equals("ZTL3") && (globals.totalNumberOfElectrons <= 0))
			{
				globals.taskArray[globals.TASKclearFrankLeptons] = true;
				GameObject.Find("Level").GetComponent<TileCreationScript>().updateTaskDetails();
				globals.player.saveData(false);
			}
			if (globals.currentZone.Equals("BOS4") && (globals.totalNumberOfElectrons <= 0) && globals.totalNumberOfMuons <= 0)
			{
				globals.taskArray[globals.TASKclearHiggsLeptons] = true;
				GameObject.Find("Level").GetComponent<TileCreationScript>().updateTaskDetails();
				globals.player.saveData(false);
			}
			
			// The zip effect is a child, but it is destroyed explicitly before its parent.
			Destroy(zipEffect);
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Only live electrons come back. The new position is flattened to z 0, and alert is queued so
	/// the electron reacts straight away.
	/// </summary>
	public void releasedFromNet(Vector3 newPosition) {
		if (!isDead) {
			isCaught = false;
			playFX("BARK");
			isVisible = true;
			transform.position = new Vector3(newPosition.x, newPosition.y, 0);
			nextState = stateALERT;
			
			anim.color = new Color(1,1,1,1);
		}
	}
	
	/// <summary>
	/// Staying alert wipes any previous target (cloudString back to "nothing"), the hit flags and
	/// the cloud scare, and floats the electron with gravity off while alertTimer runs.
	/// </summary>
	void handleAlert() {
		playFX("GROWL");
		rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, rigidbody.velocity.z);
		
		positionBeforeShake = Vector3.zero;
		checkIdle();
		faceSC();
		gotSC = false;
		gotQuark = false;
		rigidbody.useGravity = false;
		cloudString = "nothing";
		cloudToAttack = globals.NoQ;
		cloud.scareCloud(false);
		alertTimer -= Time.deltaTime;

		// Once nextState changes, the following frames go to playTransition instead of here, so
		// only the first coin flip takes effect.
		if (scInRange1) {
			if (UnityEngine.Random.Range(0,2)==1)
			{
				nextState = stateATTACK;
			}
			else
			{
				nextState = stateRETREAT;
			}
		}
		else {
			if (alertTimer <= 0) {
				if (scInRange2) {
					nextState = stateATTACK;
				}
				else {
					nextState = stateASLEEP;
				}
			}
		} 
	}
	
	/// <summary>
	/// Target priority is the claimed trap, then a random quark type whose cloud holds a live top
	/// quark within 64 units vertically, then the scientist. For example, if types 0 and 2 qualify,
	/// index is 2 and Random.Range(0, 2) picks either.
	/// </summary>
	void chooseQuarkTarget() {
		int[] closestQuarkIndex = new int[4];
		int index=0;
		GameObject tempQuarkTarget;
		if (trap != null) { //absolute priority on traps
			quarkTarget = trap;
			cloudString = string.Empty;
			cloudToAttack = globals.NoQ;
		}
		else {
			for(int target=0; target<4; target++) {
				// A type qualifies only with a positive global count and at least one quark in the
				// cloud. The last entry in that type's list is the one used.
				if (globals.quarkCount[target] > 0) {
					if ((cloud.numberOfQuarksInCloud[target] > 0) && (cloud.QuarkObjectsInCloud[target][cloud.numberOfQuarksInCloud[target]-1] != null)) {
						tempQuarkTarget = cloud.QuarkObjectsInCloud[target][cloud.numberOfQuarksInCloud[target]-1];
						if(Mathf.Abs(tempQuarkTarget.transform.position.y - transform.position.y) < 64) {
							closestQuarkIndex[index++] = target;
						}
		
					}
				}
			}
					
			// No nearby quark means the charge goes at the scientist. cloudString becomes empty
			// here, not "nothing", so handleAttack will not choose again.
			if(index == 0) { 
				Debug.Log("Attack SC");
				cloudString = string.Empty ;
				quarkTarget = scObject;
			}
			else {
				cloudToAttack = closestQuarkIndex[UnityEngine.Random.Range(0, index)];
				
				if (cloudToAttack == globals.BottomQ) {
					cloudString = "bottom";
					quarkTarget = cloud.QuarkObjectsInCloud[cloudToAttack][cloud.numberOfQuarksInCloud[cloudToAttack] -1];
				}
				else if (cloudToAttack == globals.DownQ) {
					cloudString = "down";
					quarkTarget = cloud.QuarkObjectsInCloud[cloudToAttack][cloud.numberOfQuarksInCloud[cloudToAttack] -1];
				}
				else if (cloudToAttack == globals.TopQ) {
					cloudString = "top";
					quarkTarget = cloud.QuarkObjectsInCloud[cloudToAttack][cloud.numberOfQuarksInCloud[cloudToAttack] -1];
				}
				else if (cloudToAttack == globals.UpQ) {
					cloudString = "up";
					quarkTarget = cloud.QuarkObjectsInCloud[cloudToAttack][cloud.numberOfQuarksInCloud[cloudToAttack] -1];
				}
				else {
					Debug.Log("Attack SC");
					quarkTarget = scObject;
					cloudString = string.Empty;
					 
				}
			}
		}
	}
	
	/// <summary>
	/// A quark type can be emptied by another electron mid-charge. In that case the target is
	/// dropped and chosen again.
	/// </summary>
	void checkQuarkTarget() {
		//make sure that there is a cloud in current quark target
		

		if ((cloudToAttack == globals.BottomQ) && (cloud.numberOfQuarksInCloud[globals.BottomQ] == 0)) {
			cloudToAttack = globals.NoQ;
		}
		if ((cloudToAttack == globals.DownQ) && (cloud.numberOfQuarksInCloud[globals.DownQ] == 0)) {
			cloudToAttack = globals.NoQ;
		}
		if ((cloudToAttack == globals.TopQ) && (cloud.numberOfQuarksInCloud[globals.TopQ] == 0)) {
			cloudToAttack = globals.NoQ;
		}
		if ((cloudToAttack == globals.UpQ) && (cloud.numberOfQuarksInCloud[globals.UpQ] == 0)) {
			cloudToAttack = globals.NoQ;
		}
		
		if(cloudToAttack == globals.NoQ) {
			chooseQuarkTarget();
		}
	}
	
	/// <summary>
	/// Spawns a free-standing zap effect at the electron, 32 units up and not parented, so it does
	/// not follow the electron.
	/// </summary>
	void zap() {
		zapEffect = (GameObject) Instantiate(Resources.Load("Effects/ZapEffect"), transform.position, Quaternion.identity);
		zapEffect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		zapEffect.transform.position += new Vector3(0, 32, 0);
		zapEffect.GetComponent<tk2dSprite>().color=Color.white;
	}
	
	/// <summary>
	/// Amplitude grows as the wind-up runs out. At attackTimer 0.75 it is 1.25, and the integer
	/// range -1 to 0 gives the X jitter. At 0.25 it is 3.75, giving -3 to 2. Y swings along a sine
	/// of the amplitude.
	/// </summary>
	void shake() { //animate enemy shaking before attack
		isShaking = true;
		float shakeAmp = (1 - attackTimer)*5;
		shakeY = Mathf.Sin(shakeAmp*20)*shakeAmp;
		shakeX = UnityEngine.Random.Range(-(int)shakeAmp,(int)shakeAmp);
		transform.localPosition -= positionBeforeShake;
		positionBeforeShake = new Vector3(shakeX, shakeY, 0);
		transform.localPosition += positionBeforeShake;

	}
	
	/// <summary>
	/// A charge has three phases: wind-up shaking, a run at the target until reached (gotQuark),
	/// and a coast in the facing direction that slows to alert or feast.
	/// </summary>
	void handleAttack() {
		playFX("ATTACK");
		cloud.scareCloud(true); //animates DecayScareCloud quadrants as if electron was scaring as he zips around
		rigidbody.useGravity = false;
		// With the scientist close, the wind-up is cut to one frame: the timer is set to this
		// frame's delta, which the subtraction below brings to zero. The charge then starts at
		// full speed.
		if (attackTimer > 0 && scInRange1) {
			attackTimer = Time.deltaTime;
			faceSC();
		}
		if (attackTimer > 0) {
			faceSC();
			attackTimer -= Time.deltaTime;
			shake();

			if(attackTimer <= 0) {
				attackVelocity = maxAttackVelocity;
			}
		}
		else {
			isShaking = false;
			transform.localPosition -= positionBeforeShake;
			positionBeforeShake = Vector3.zero;
			// A target is picked once, on the first charge frame after the wind-up, unless it was
			// destroyed.
			if (cloudString.Equals("nothing") || quarkTarget == null) {
				chooseQuarkTarget();
			}
									
			if (!gotQuark) {
				if (!anim.IsPlaying(spriteAnims[stateATTACK])) {
					anim.Play(spriteAnims[stateATTACK]);
				}
				// Easy maps skip retargeting, so there an electron keeps charging at a quark type
				// even after its cloud empties.
				if (globals.currentMapDifficulty > globals.diffEasy) {
					checkQuarkTarget ();
				}

				// Only horizontal distance counts, so the electron flies level and reaches a
				// target that is above or below it.
				Vector3 toQuark = new Vector3(quarkTarget.transform.position.x - transform.position.x, 0, 0);
				attackAccelerate(true);
				// Reached when the gap is smaller than one frame's travel. At 2000 units per
				// second and a 0.016 s frame, that is 32 units.
				if (toQuark.magnitude < attackVelocity*Time.deltaTime) {
					gotQuark=true;
					if (cloudToAttack == globals.NoQ) {
						// When aimed at a trap, arriving kills the electron and sets the trap off.
						if( quarkTarget == trap && quarkTarget != null) {
							
							wasHit(2); //boom
							trap.GetComponent<BaseScript>().trigger();
							
						}
						else {
							QuarkCommander qc = GameObject.Find("Character").GetComponentInChildren<QuarkCommander>();
							// A dome around the scientist kills the electron instead of letting it
							// hurt the scientist.
							if(qc.currentDTT != null){
								wasHit(2);
							}
							else if (scInRange1 && !gotSC) {
								// With the scientist's TTT object present, that object gets a push
								// of 300 away along X plus 150 up instead of the scientist taking
								// damage. gotSC limits it to once per charge.
								if(qc.currentTTT != null) { //give scintist a boost
									float dir = Mathf.Clamp (scObject.transform.position.x-transform.position.x, -1, 1);
									qc.currentTTT.rigidbody.velocity += new Vector3(300*dir, 150, 0); 
									gotSC = true;
								}
								else {
									globals.hurtSC(2);
									Debug.Log("Electron is hurting SC index=" + myElectronIndex);
									gotSC = true;
								}
							
							}
						}
					}
					Debug.Log(spriteAnims[stateATTACK]+cloudString);
					anim.Play(spriteAnims[stateATTACK]+cloudString);
					// A cloud target is eaten and removed from the cloud once, at the moment of
					// arrival.
					if (cloudToAttack != globals.NoQ) {
						CloudQuarkScript cloudQ = quarkTarget.GetComponentInChildren<CloudQuarkScript>();
							cloudQ.eat();
						
						cloud.removeQuarkFromCloud(cloudToAttack);
						playFX("BARK");

					}
				}
				else {
					Vector3 newVelocity = toQuark.normalized*attackVelocity;
					if (scInRange1) {
						float targetX = scObject.transform.position.x-transform.position.x;
						// A charge at a cloud quark hurts the scientist in passing when the
						// scientist lies ahead in the direction of travel. The check compares the
						// distance with the velocity itself, so at 1500 any scientist inside range
						// 1 qualifies.
						if (targetX < 0 && newVelocity.x < 0 || targetX >= 0 && newVelocity.x >= 0) {
							float x = Mathf.Abs(targetX);
							if (cloudToAttack != globals.NoQ && x < Mathf.Abs(newVelocity.x)) {
                                if (GameObject.Find("Character").GetComponentInChildren<QuarkCommander>().currentDTT != null) {
    								wasHit(2);
    								rigidbody.velocity = new Vector3(0, 500, 0);
                                }
                                else if (!gotSC) {
                                    globals.hurtSC(1);
                                    gotSC = true;
                                    playFX("BARK");
                                }
							}
						}
					}
					rigidbody.velocity = newVelocity;
				}
			}
			else {
				// Coasting after the hit, the electron keeps its facing direction at
				// attackVelocity.
				if (!anim.IsPlaying(spriteAnims[stateATTACK]+cloudString)) {
					anim.Play(spriteAnims[stateATTACK]+cloudString);
				}
				float direction = -1;
				if (facingRight) {
					direction = 1;
				}
				Vector3 vect = new Vector3(direction, 0, 0);
				
				rigidbody.velocity = vect*attackVelocity;
				// A wall within 32 ahead reverses direction with no turn animation, unlike
				// faceRight.
				if (distanceToBrick < 32) {
					facingRight = !facingRight;
					anim.FlipX();
					zipEffect.GetComponent<tk2dSprite>().FlipX();
					
					rigidbody.velocity = -vect*attackVelocity;
				}
				else {
					if (!scInRange1) {
						// Slowing takes 200 per frame, so from 2000 it takes 10 frames to stop.
						// The state that follows depends on whether a quark was eaten.
						attackAccelerate(false);
						if (attackVelocity <= 0) {
							if (cloudToAttack == globals.NoQ) {
								nextState = stateALERT;
							}
							else {
								nextState = stateFEAST;
							}
						}
					}
					else {
						attackAccelerate(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Steps are per frame and not scaled by time, and the clamp is applied on the next call. For
	/// example, 1950 becomes 2050 for one frame and then 2000, and 100 slowing becomes -100 and
	/// then 0.
	/// </summary>
	void attackAccelerate(bool accel) {
		if (accel) {
			if (attackVelocity >= maxAttackVelocity) {
				attackVelocity = maxAttackVelocity;
			} 
			else{
				attackVelocity+= attackAcceleration;
			}
		}
		else {
			if (attackVelocity <= 0) {
				attackVelocity = 0;
			}
			else {
				attackVelocity -= attackAcceleration*2;
			}
		}
	}
	
	/// <summary>
	/// Feasting reuses alertTimer as its duration, 2 to 6 seconds as set when the transition
	/// committed. The feast clip is chosen by the eaten quark's suffix.
	/// </summary>
	void handleFeast() {
		playFX("FEAST");
		gotQuark = false;
		gotSC = false;
		rigidbody.useGravity = true;
		rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, rigidbody.velocity.z);
		
		if (!anim.IsPlaying(spriteAnims[stateFEAST]+cloudString)) {
			anim.Play(spriteAnims[stateFEAST]+cloudString);
		}
		// When the feast ends the target is cleared. A close scientist gets attacked again;
		// otherwise the electron goes back to sleep.
		alertTimer -= Time.deltaTime;
		if (alertTimer <= 0) {
			cloudString = "nothing";
			cloudToAttack = globals.NoQ;
			if (scInRange1) {
				nextState = stateATTACK;
			}
			else {
				nextState = stateASLEEP;
			}
		}
	}
	
	/// <summary>
	/// Flees away from the scientist at a fixed 100 units per second. The hop clip replays while
	/// the scientist stays in range 1, and when it ends out of range the electron returns to alert.
	/// </summary>
	void handleRetreat() {
		playFX("WHIMPER");
		float direction;
		if (scIsToTheRight) {
			direction = -1;
			faceRight(false);
		}
		else {
			direction = 1;
			faceRight(true);
		}
		
		rigidbody.velocity = new Vector3(attackAcceleration*direction, 0, 0);
		
		if (!anim.IsPlaying(spriteAnims[stateRETREAT])) {
			if (scInRange1) {
				anim.Play(spriteAnims[stateRETREAT]);
			}
			else {
				nextState = stateALERT;
			}
		}
	}
	
	/// <summary>
	/// Faces away from the scientist and stands still while the decoy lasts, then asks for sleep.
	/// </summary>
	void handleDance() {
		float direction;
		if (scIsToTheRight) {
			direction = -1;
			faceRight(false);
		}
		else {
			direction = 1;
			faceRight(true);
		}
		rigidbody.velocity = new Vector3(0, 0, 0);
		
		if (globals.decoyOn) {
			if (!anim.IsPlaying(spriteAnims[stateDANCE])) {
				anim.Play(spriteAnims[stateDANCE]);
			}
		}
		else {
			nextState = stateASLEEP;
		}
	}
	
	/// <summary>
	/// While hit, gravity takes over, and both this script and EnemyScript report the electron as
	/// dead.
	/// </summary>
	void handleHit() {
		rigidbody.useGravity = true;
		isDead = true;
		gameObject.GetComponent<EnemyScript>().isDead = true;
	}
	
	/// <summary>
	/// The first call spawns the death effect and lowers the collider to a 30-high box. Later calls
	/// fade it in at 4 per second, about a quarter second. It overshoots to scale 0.275 and rise
	/// 35.2, and then settles at 0.25 and 32.
	/// </summary>
	void handleDead() {
		float maxScale = 0.25f;
		float maxRise = 32;
		if (deadEffect == null) {
			rigidbody.useGravity = true;
			isDead = true;
			gameObject.GetComponent<EnemyScript>().isDead = true;
			
			deadEffect = (GameObject) Instantiate(Resources.Load("Effects/DeadEffect"), transform.position, Quaternion.identity);
			deadEffect.transform.localScale = new Vector3(0.01f, 0.01f, 1);
			deadEffect.transform.parent = transform; 
			
			deadEffect.GetComponent<tk2dAnimatedSprite>().color=new Color(1,1,1,0);
			deadAlpha = 0;
			Vector3 temp = deadEffect.transform.localPosition;
			deadY = temp.y;
			
			BoxCollider boxCollider = GetComponent<BoxCollider>();
			if (boxCollider != null) {
				boxCollider.center = new Vector3(0, 15, 0);
				boxCollider.size = new Vector3(40, 30, 50);
			}

			cloud.scareCloud(false);
		}
		else if (deadAlpha < 1) { //fade in
			deadAlpha += Time.deltaTime*4;
			if (deadAlpha > 1)
				deadAlpha = 1;
			deadEffect.transform.localScale = new Vector3(deadAlpha*maxScale*1.1f, deadAlpha*maxScale*1.1f, 1);
			Vector3 temp = deadEffect.transform.localPosition;
			temp.y = deadY + maxRise*deadAlpha*1.1f; //factor of 1.1 to go 10% past maxRise so looks like float on dome when reaching top
			deadEffect.transform.localPosition = temp;
			deadEffect.GetComponent<tk2dAnimatedSprite>().color=new Color(1,1,1,deadAlpha);
		}
		else if (deadEffect.transform.localScale.x != maxScale) { //float up
			deadEffect.transform.localScale = new Vector3(maxScale,maxScale, 1);
			Vector3 temp = deadEffect.transform.localPosition;
			temp.y = deadY + maxRise;
			deadEffect.transform.localPosition = temp;
		}
	}
	
	//small delay so enemy can finish falling motion and the Hit animation can finish before Respawn is triggered.
	public void wasHitWithDelay(int power) {
		// The coroutine is started by name, so renaming waitForHit breaks this call.
		StartCoroutine("waitForHit");
	}
	
	/// <summary>
	/// After 0.3 seconds, marks the electron hit with death queued, the same state change as wasHit
	/// but without the knock-up or sounds.
	/// </summary>
	public IEnumerator waitForHit() {
		yield return new WaitForSeconds(0.3f);
		Debug.Log("Am I Being Hit?");
		currentState = stateHIT;
		nextState = stateDEAD;
		rigidbody.useGravity = true;
		isDead = true;
		gameObject.GetComponent<EnemyScript>().isDead = true;
	}
	/// <summary>
	/// Sets the hit state directly, with death queued, so the next checkState runs playTransition's
	/// death branch. Power below 5 knocks the electron up at 500. Higher power is recorded as a
	/// combo hit.
	/// </summary>
	public void wasHit(int power) {
		Debug.Log("Am I Being Hit?");
		currentState = stateHIT;
		nextState = stateDEAD;
		if (power < 5) {
			rigidbody.velocity = new Vector3(0, 500, 0);
			hitWithCombo = false;
		}
		else
			hitWithCombo = true;
		// Both sounds are one-shots, so the death cry overlaps the whimper. The whimper is skipped
		// if it was already the current sound.
		playFX("WHIMPER");
		playFX("DIE");
		rigidbody.useGravity = true;
		isDead = true;
		gameObject.GetComponent<EnemyScript>().isDead = true;
	}

	bool scIsBeingSneaky() {
		// Standing still sideways, walking or crouching counts as sneaking, and being airborne
		// cancels it.
		bool sneaky = (sc.pubVel.x == 0 || sc.state == CharacterState.WALKING || globals.crouchPressed || globals.crouchForced);
		if (sc.state == CharacterState.AIRBORNE) {
			sneaky = false;
		}
		return sneaky;
	}
	
	void faceSC() {
		faceRight(scIsToTheRight);
	}
	
	/// <summary>
	/// Turning flips the sprite and the streak together and plays the turn clip. doneIdle then
	/// restores the state's own clip.
	/// </summary>
	void faceRight(bool right) {
		if (right != facingRight) { //if we're not already walking this way, lets walk
			facingRight = right;
			anim.FlipX();
			zipEffect.GetComponent<tk2dSprite>().FlipX();
			anim.Play(spriteAnims[stateTURN]);
			anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(doneIdle);
		}
	}
	
	/// <summary>
	/// Casts up to range 3 ahead, along the sign of the electron's velocity when moving, otherwise
	/// toward the scientist; with neither it defaults to the left. The ray starts one unit up, at
	/// the scientist's depth. It returns true only when the scientist is hit nearer than any tile
	/// or floor, and it also records distanceToBrick.
	/// </summary>
	bool clearShotAtSC() {
		Vector3 direction = new Vector3(-1, 0, 0);
		if (rigidbody.velocity.x != 0) { //look in the direction you're walking
			if (rigidbody.velocity.x > 0) {
				direction = new Vector3(1, 0, 0);
			}
		}
		else if (scIsToTheRight) {
			direction = new Vector3(1, 0, 0);
		}
		
		Vector3 enemyPosition = new Vector3(transform.position.x, transform.position.y+1, sc.transform.position.z);
		// Sentinel distances mark "not hit". 99999 left in dome means no player collider was
		// found.
		float dome=99999;
		float rock=99998;
		float scientist = 99997;
		foreach (RaycastHit hit in Physics.RaycastAll(enemyPosition, direction, scRange3X)) {
			if (hit.collider.tag.Equals("Player")) {
				dome = hit.distance;
                // A dome within 80 ahead kills the electron, throws it up and bumps the dome, and
                // this happens as a side effect of the sight check.
                if ((qc.currentDTT != null) && dome < 80 && !isDead)  { //if perceive dome, most dangerous, take damage, bounce high and die
					wasHit(2);
					rigidbody.useGravity = true;
					rigidbody.velocity = new Vector3(0,500,0);
					qc.currentDTT.GetComponent<DomeScript>().bump();
					Debug.Log("hit a dome");
				}
			}
			else if (hit.collider.tag.Equals("breakableTile") || hit.collider.tag.Equals("unBreakableTile") || hit.collider.tag.Equals("Floor")) {
				if (hit.distance < rock)
					rock = hit.distance;
			}
			else if (hit.collider.tag.Equals("BDD") || hit.collider.tag.Equals("BBD") || hit.collider.tag.Equals("BDU")) {
				// Hitting one of these tagged objects within 32 kills the electron and tells that
				// object it hit an enemy.
				if (hit.distance <= 32) {
					wasHit(2);
					(hit.transform).gameObject.GetComponent<BaseScript>().hitEnemy();
					rigidbody.useGravity = true;
					rigidbody.velocity = new Vector3(0,500,0);
				}
			}
			else {
			}
		}
		distanceToBrick = rock;
		if (dome == 99999)
			return false;
		if (dome < rock)
			return true;
		return false;
	}
	
	/// <summary>
	/// The flags stay false unless the scientist is in clear sight or within 64 horizontally. For
	/// example, at dx 300 and dy 50 with a clear shot, range 1 fails (300 ≥ 256) while ranges 2 and
	/// 3 pass.
	/// </summary>
	void checkSCRange() {
		scInRange1 = false;
		scInRange2 = false;
		scInRange3 = false;
		
		Vector3 scToMe = scObject.transform.position - transform.position;
		scIsToTheRight = (scToMe.x > 0);
		float scX = Mathf.Abs(scToMe.x);
		float scY = Mathf.Abs(scToMe.y);
		if (clearShotAtSC() || scX < 64) {
			scInRange1 = (scX < scRange1X && scY < scRange1Y);
			scInRange2 = (scX < scRange2X && scY < scRange2Y);
			scInRange3 = (scX < scRange3X && scY < scRange3Y);
		}
	}

	void resetAttackTimer() {
		attackTimer=maxAttackTime;
	}
	
	void resetAlertTimer() {
		alertTimer = UnityEngine.Random.Range(minAlertTime, maxAlertTime);
	}
	
	/// <summary>
	/// Also rechecks whether the electron is on screen, which keeps isOnScreen current during
	/// normal play.
	/// </summary>
	void resetIdleTimer() {
		idleTimer = UnityEngine.Random.Range(minIdleTime, maxIdleTime);
		checkIfOnScreen();
	}
	
	/// <summary>
	/// When the timer runs out, sleep or alert plays a random idle clip, such as eon_alert_idle2,
	/// with a snort or bark. idlePlaying blocks another until doneIdle. Other states just restart
	/// the timer.
	/// </summary>
	void checkIdle() {
		if (idleTimer>0) {
			idleTimer -= Time.deltaTime;
		}	
		else if (!idlePlaying) {
			if (currentState == stateASLEEP || currentState == stateALERT) {
				idlePlaying = true;
				int idleChoice = 1;
				if (currentState == stateASLEEP) {
					idleChoice = UnityEngine.Random.Range(0,idlesASLEEP)+1;
					playFX("SNORT");
				}
				else if (currentState == stateALERT) {
					idleChoice = UnityEngine.Random.Range(0,idlesALERT)+1;
					playFX("BARK");
				}
				string idleAnimation = spriteAnims[currentState] + "_idle" + idleChoice.ToString();
				anim.Play(idleAnimation);
				anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(doneIdle);
			}
			else {
				resetIdleTimer();
			}
		}
	}

	/// <summary>
	/// Completion callback for idle and turn clips: it restarts the idle countdown and goes back to
	/// the current state's loop clip.
	/// </summary>
	void doneIdle(tk2dAnimatedSprite sprite, int clipId) {
		idlePlaying = false;
		resetIdleTimer();
		if (!anim.IsPlaying(spriteAnims[currentState])) {
			anim.Play(spriteAnims[currentState]);
			anim.animationCompleteDelegate = null;
		}
	}
	
	/// <summary>
	/// Does nothing while a transition clip is playing, so checkState can call it every frame.
	/// Pairs with a transition clip wait for doneTransition. Any other pair commits nextState at
	/// once and resets all three timers.
	/// </summary>
	void playTransition() {
		if (!transitionPlaying && currentState != nextState) {
			string spriteAnim=null;
			if (currentState == stateASLEEP && nextState == stateALERT) {
				spriteAnim = spriteAnims[stateASLEEPTOALERT];
			}
			else if (currentState == stateALERT && nextState == stateASLEEP) {
				spriteAnim = spriteAnims[stateALERTTOASLEEP];
			}
			else if (currentState == stateALERT && nextState == stateASLEEP) {
				spriteAnim = spriteAnims[stateALERTTOASLEEP];
			}
			else if (currentState == stateFEAST && nextState == stateASLEEP) {
				spriteAnim = spriteAnims[stateFEASTTOASLEEP];;
			}
			else if (currentState == stateALERT && nextState == stateRETREAT) {
				spriteAnim = spriteAnims[stateALERTTOASLEEP];
			}
			else if (currentState == stateRETREAT && nextState == stateALERT) {
				spriteAnim = spriteAnims[stateASLEEPTOALERT];
			}
			else if (nextState == stateOFF) {
				Debug.Log("state is off");
			}
			else if (nextState == stateDEAD) {
				// Death first shows the hit clip with currentState set to hit; doneTransition then
				// commits dead.
				Debug.Log("NEXT STATE = DEAD?");
				spriteAnim=spriteAnims[stateHIT];
				currentState = stateHIT;
			}
			if (spriteAnim == null) {
				Debug.Log("myanim = null");
				currentState = nextState;
				transitionPlaying = false;
				anim.Play(spriteAnims[currentState]);
				Debug.Log("playing anim " + currentState);
				resetIdleTimer();
				resetAlertTimer();
				resetAttackTimer();
			}
			else {
				transitionPlaying = true;
				anim.Play(spriteAnim);
				anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(doneTransition);
			}
		}
	}
	
	/// <summary>
	/// Commits the pending state once its transition clip ends and gives the new state fresh
	/// timers.
	/// </summary>
	void doneTransition(tk2dAnimatedSprite sprite, int clipId) {
		transitionPlaying = false;
		currentState = nextState;
		if (!anim.IsPlaying(spriteAnims[currentState])) {
			anim.Play(spriteAnims[currentState]);
			anim.animationCompleteDelegate = null;
		}
		resetAttackTimer();
		resetIdleTimer();
		resetAlertTimer();
	}
}
