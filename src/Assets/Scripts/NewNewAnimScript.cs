/*
 * Drives the character's tk2d sprite animations from the movement controller's state each frame.
 * Update first samples state and facing through newUpdate, then checks a priority chain of gates:
 * turning, getting up, combo overrides, hurt, and item tosses each return early. After those gates
 * come the jump, fall, idle, run, slide, wall and attack blocks. Many flags are public and are set
 * or cleared both here and by the sprite's animationCompleteDelegate callbacks. Multi-clip
 * sequences such as hurt → spring up → tired → ToF are built by having each callback play the next
 * clip and assign the next callback.
 */
using UnityEngine;

public class NewNewAnimScript : MonoBehaviour {
	
	
	private RaycastCharacterController rcc;
	public QuarkComboTracker qct;
	public CharacterState state;
	public CharacterState lastState;
	public MobileInput mi;
	private tk2dAnimatedSprite anim;
	private bool wasFacingRight;
	private bool isFacingRight;
	
	/// <summary>
	/// Fixed 10-slot queue of clip names walked by playAnim and nextAnim; animIndex starts at -1,
	/// so the first slot checked is index 0.
	/// </summary>
	private string[] animArray;
	private int animIndex;
	private bool inTransition;
	
	public bool fToRun;
	public bool fToWalk;
	public bool runToF;
	public bool runToJump;
	public bool fToJump;
	public bool jumpGuard;
	public bool jumpedToF;
	
	public bool playing;
	public bool isTurning;
	
	public bool tossingUp;
	public bool tossingDown;
	public bool tossingForward;
	public bool tossingBack;
	public bool tossingThrow;
	public bool tossingRun;
	public bool tossingJump;
	
	public bool gettingUp;
	public bool isHurt;
	
	int option = 0;
	public float boredtimer;
	public float patienceTimer;
	
	public string currAttack;
	
	public string currentAnimation;
	public string nextAnimation;
	
	public string transition;
	string facing = "r_";
	
	// Use this for initialization
	void Start () {
		rcc = transform.parent.GetComponent<RaycastCharacterController>();
		anim = GetComponent<tk2dAnimatedSprite>();
		isFacingRight = true;
		wasFacingRight = true;
		anim.FlipX();
		state = rcc.state;
		lastState = state;
		resetAnimArray();
	}
	
	void resetAnimArray(){
		animArray = new string[10];
		animIndex = -1;
	}
	
	
	/// <summary>
	/// Plays the clip only if it is not already playing, so calling it every frame does not restart
	/// it; the completion callback advances the queue if another name is waiting, otherwise it
	/// resets the queue.
	/// </summary>
	void playAnim(string animName){
		
		if(!anim.IsPlaying(animName)){
			anim.Play(animName);
			if(animArray[animIndex + 1] != null){
				
				anim.animationCompleteDelegate = nextAnim;
				
			} else {
				anim.animationCompleteDelegate = doneAnim;
			}
		}
		
		
	}
	
	void nextAnim(tk2dAnimatedSprite sprite, int clipId) {
		if(animArray[animIndex + 1] != null){
			animIndex++;
			playAnim(animArray[animIndex]);
		}
	}
	
	void doneAnim(tk2dAnimatedSprite sprite, int clipId) {
		resetAnimArray();
	}
	
	/// <summary>
	/// Shifts the current controller state into lastState before reading the new one, so later code
	/// can detect the first frame of a state by comparing the two.
	/// </summary>
	void newUpdate(){
		
		lastState = state;
		state = rcc.state;
		
		if(!lastState.Equals(state)){
			Debug.Log("state = "+state);
		}
		wasFacingRight = isFacingRight;
		isFacingRight = mi.direction;
		
		// A change in input direction starts the two-part spin unless a dome or bubble combo
		// override is active.
		if(wasFacingRight != isFacingRight){
			if(isFacingRight){
				facing = "r_";
			}else{
				facing = "r_";
			}
			if(!rcc.comboOverrideDome && !rcc.comboOverrideBubble){
			spinStart();
			}
		}
	}
	
	/// <summary>
	/// First half of a turn; isTurning makes Update return early until ToF clears it, which freezes
	/// every other animation during the spin.
	/// </summary>
	void spinStart(){
		isTurning = true;
		
		string currAnimation = "r_spinstart";
		if(!anim.IsPlaying(currAnimation)){
			anim.Play(currAnimation);
			anim.animationCompleteDelegate = spinEnd;
		}
		
	}
	
	/// <summary>
	/// The sprite is mirrored between the two spin clips, so the second half plays with the new
	/// facing.
	/// </summary>
	void spinEnd(tk2dAnimatedSprite sprite, int clipId){
		
		anim.FlipX();
		string currAnimation = facing+"spinend";
		if(!anim.IsPlaying(currAnimation)){
			anim.Play(currAnimation);
			anim.animationCompleteDelegate = ToF;
		}
	}
	
	/// <summary>
	/// Common end point of spins, hurt recovery and landings; it releases the isTurning and
	/// gettingUp gates and the landing latch.
	/// </summary>
	void ToF(tk2dAnimatedSprite sprite, int clipId){
		if(isTurning){
			isTurning = false;
		}
		gettingUp = false;
		jumpedToF = false;
	}
	
	// Update is called once per frame
	void Update () {
		newUpdate();
		
		// The gates below are checked in priority order; each returns early, so a later block
		// cannot replace a clip started by an earlier one.
		if(isTurning){
			return;
		} 
		if(gettingUp){//prevent any other animations from playing while chilling on the ground.
			return;
		}
		if(rcc.comboOverride || rcc.comboOverrideBubble){
			if(!anim.IsPlaying(facing+"dangle")){
				anim.Play(facing+"dangle");
				anim.animationCompleteDelegate = jumpUnGuard;
			}
			return;
		}
		if(rcc.comboOverrideDome){
			if(!anim.IsPlaying(facing+"ftocrouch") && !anim.IsPlaying(facing+"crouch")){
				anim.Play(facing+"ftocrouch");
				anim.animationCompleteDelegate = crouchDome;
			}
			return;
		}
		
		//smash a weasel into the ground when it thinks u suck
		if(mi.hurting){//from enemy
			// Cancels any item toss so its flags cannot resume once the hurt sequence ends.
			tosspot();
			isHurt = true;
			int hurtAmount = mi.hurtAmount;
			// Clamps the amount to 1-3 so the clip name ends in hit1 to hit3; e.g. hurtAmount 5
			// becomes 3 and plays hit3.
			if(hurtAmount > 3){//prevent "hit4" animation from playing.
				hurtAmount = 3;
			}
								
			globals.canMove = false;
			mi.hurting = false;
			// gettingUp blocks all later animation logic until ToF runs at the end of the recovery
			// chain.
			gettingUp = true;
			
			
			// A fall shakes the camera and chooses the recovery by severity: below 3 goes straight
			// to downspringup, while 3 plays down first, then springToF chains to downspringup,
			// TiredToF and ToF.
			if(globals.fall){
				globals.cameraShake1 = true;
				globals.fall = false;
				if(hurtAmount < 3){
					anim.Play(facing+"downspringup");
					anim.animationCompleteDelegate = TiredToF;
				}else{
					anim.Play(facing+"down");
					anim.animationCompleteDelegate = springToF;
				}
			}else if(!anim.IsPlaying(facing+"hit"+hurtAmount)){
				anim.Play("r_hit"+hurtAmount);
				anim.animationCompleteDelegate = springToF;
				mi.hurting=false;
				gettingUp = true;
			}
			return;
		
		}
		
		//item moves.......
		if(tossingForward){
			if(!anim.IsPlaying(facing+"matterforward")){
				anim.Play(facing+"matterforward");
				anim.animationCompleteDelegate = comboTossEnd;
			}
			return;
		}
		if(tossingBack){
			if(!anim.IsPlaying(facing+"matterback")){
				anim.Play(facing+"matterback");
				anim.animationCompleteDelegate = comboTossEnd;
			}
			return;
		}
		if(tossingThrow){
			if(!anim.IsPlaying(facing+"matterthrow")){
				anim.Play(facing+"matterthrow");
				anim.animationCompleteDelegate = comboTossEnd;
			}
			return;
		}
		//end item moves.......
		
		//jump from standstill.
		if(runToJump && !jumpGuard){
			if(!anim.IsPlaying(facing+"runtojump")){
				anim.Play(facing+"runtojump");
				anim.animationCompleteDelegate = jumpUnGuard;
			}		
		}else if(fToJump && !jumpGuard){
			if(!anim.IsPlaying(facing+"tojump")){
				anim.Play(facing+"tojump");
				anim.animationCompleteDelegate = jumpUnGuard;
			}
		}else if(jumpGuard && state.Equals(CharacterState.AIRBORNE)){
			if(globals.comboInQueue){
				if(!anim.IsPlaying(facing+"jumpcombine")){
					anim.Play(facing+"jumpcombine");
					anim.animationCompleteDelegate = null; // stay in this mode until leaving jump anim
				}
			}else if(!anim.IsPlaying(facing+"jump")){
				anim.Play(facing+"jump");
				anim.animationCompleteDelegate = null; // stay in this mode until leaving jump anim
				
			}
			
		}
		//jump with momentum.
		if(!jumpGuard && state.Equals(CharacterState.AIRBORNE)){
			if(globals.comboInQueue){
				if(!anim.IsPlaying(facing+"jumpcombine")){
					anim.Play(facing+"jumpcombine");
					anim.animationCompleteDelegate = null; // stay in this mode until leaving jump anim
				}
			}else if(!anim.IsPlaying(facing+"jump")){
				anim.Play(facing+"jump");
				anim.animationCompleteDelegate = null; // stay in this mode until leaving jump anim
				
			}
		}
		
		// jumpedToF stops the roll from replacing the landing clip in the frames after a landing.
		if(state.Equals(CharacterState.FALLING) && !anim.IsPlaying(facing+"roll") && !jumpedToF){
			anim.Play(facing+"roll");
			anim.animationCompleteDelegate = null; // stay in this mode until leaving fall anim or landing	
		}
		
		
		
		//idle
		if(state.Equals(CharacterState.IDLE)){
			
			// A full quark queue (canAddQuark false) takes priority over every other idle
			// animation.
			if(!qct.canAddQuark){ //if queue is full	
				if(!anim.IsPlaying(facing+"combine")){
					anim.Play(facing+"combine");
					anim.animationCompleteDelegate = null;
				}
			}else if(lastState.Equals(CharacterState.AIRBORNE) || jumpedToF){
				if(!anim.IsPlaying(facing+"jumptof")){
					anim.Play(facing+"jumptof");
					jumpedToF = true;
					anim.animationCompleteDelegate = ToF;
				}
				
			}else if(boredtimer < patienceTimer){
				if(!anim.IsPlaying(facing+"bounce")){
					anim.Play(facing+"bounce");
					anim.animationCompleteDelegate = null;
				}
				boredtimer++;
			}else if(boredtimer >= patienceTimer){
				// The frame that picks the option plays nothing; Random.Range with ints excludes
				// the upper bound, so option is 1 to 4, and the matching clip starts on the next
				// idle frame.
				if(!playing){// select a random animation.   bored, idle1, idle2, idle3
					option = Random.Range(1, 5);
					playing = true;
				}else if(option == 1){
					if(!anim.IsPlaying(facing+"bored")){
						anim.Play(facing+"bored");
						anim.animationCompleteDelegate = notBoredAnymore;
					}
				}else if(option == 2){
					if(!anim.IsPlaying(facing+"idle1")){
						anim.Play(facing+"idle1");
						anim.animationCompleteDelegate = notBoredAnymore;
					}
				}else if(option == 3){
					if(!anim.IsPlaying(facing+"idle2")){
						anim.Play(facing+"idle2");
						anim.animationCompleteDelegate = notBoredAnymore;
					}
				}else if(option == 4){
					if(!anim.IsPlaying(facing+"idle3")){
						anim.Play(facing+"idle3");
						anim.animationCompleteDelegate = notBoredAnymore;
					}
				}
			}
		}else{
			// Any non-idle state restarts the patience count.
			boredtimer = 0;
		}
		
		if(state.Equals(CharacterState.RUNNING) || state.Equals(CharacterState.WALKING)){//run & crawl
			
			if(globals.comboInQueue){
				if(!anim.IsPlaying(facing+"runcombine")){
					anim.Play(facing+"runcombine");
					anim.animationCompleteDelegate = null;
				}
			}else if(state.Equals(CharacterState.RUNNING)){
				// On the first RUNNING frame the ftorun clip plays and fToRun suppresses the
				// looping run clip until fToRunning clears it.
				if(!lastState.Equals(CharacterState.RUNNING)){
					fToRun = true;
					if(!anim.IsPlaying(facing+"ftorun")){
						anim.Play(facing+"ftorun");
						anim.animationCompleteDelegate = fToRunning;
					}
				}else{
					jumpedToF = false;
					if(!fToRun && !anim.IsPlaying(facing+"run")){
						anim.Play(facing+"run");
						anim.animationCompleteDelegate = null; // play forever	
					}
				}
			}else if(!lastState.Equals(CharacterState.WALKING)){
				fToWalk = true;
				if(!anim.IsPlaying(facing+"ftocrouch")){
					anim.Play(facing+"ftocrouch");
					anim.animationCompleteDelegate = fToWalking;
				}
			}else{
				jumpedToF = false;
				if(!fToWalk && !anim.IsPlaying(facing+"crawl")){
					anim.Play(facing+"crawl");
					anim.animationCompleteDelegate = null; // play forever	
				}
			}
			
		}
		
		if(state.Equals(CharacterState.SLIDING)){
			if(globals.comboInQueue){
				if(!anim.IsPlaying(facing+"combine")){
					anim.Play(facing+"combine");
					anim.animationCompleteDelegate = null;
				}
			}else if(lastState.Equals(CharacterState.AIRBORNE) || jumpedToF){
				if(!anim.IsPlaying(facing+"jumptof")){
					anim.Play(facing+"jumptof");
					jumpedToF = true;
					anim.animationCompleteDelegate = ToF;
				}
			}else if(rcc.pubVel.x > 490 || rcc.pubVel.x < -490){
				if(!anim.IsPlaying(facing+"stop")){
					anim.Play(facing+"stop");
					anim.animationCompleteDelegate = StoppingToF;	
				}	
			}else if(!anim.IsPlaying(facing+"f") && !anim.IsPlaying(facing+"stop")){
				anim.Play(facing+"f");
				anim.animationCompleteDelegate = null;	
			}
			
		}
		
		// This block is not gated, so a wall stick replaces any clip started above in the same
		// frame; when the wall clip finishes, fToJump is set and the take-off branch runs.
		if(rcc.jump.wallStick){
			if(!anim.IsPlaying(facing+"wall")){
				anim.Play(facing+"wall");
				anim.animationCompleteDelegate = ftoJump;
			}
		}
		
		// Touching ground clears every jump flag so the next jump starts its take-off sequence
		// again.
		if(rcc.IsGrounded(rcc.groundedLookAhead,true)){
			jumpGuard = false;
			runToJump = false;
			fToJump = false;
		}
		
		if(state.Equals(CharacterState.ATTACKING)){
			
			// A new attack is chosen only when none of the five is playing; Random.Range(1,6)
			// yields 1 to 5.
			if(!anim.IsPlaying("r_short_attack1") && !anim.IsPlaying("r_short_attack2") && !anim.IsPlaying("r_short_attack3") && !anim.IsPlaying("r_short_attack4") && !anim.IsPlaying("r_short_attack5")){
				currAttack = "r_short_attack"+Random.Range(1,6);
				Debug.Log(currAttack);
				anim.Play(currAttack);
				anim.animationCompleteDelegate = attackEnd;
			}
			
		}
		
	}
	
	void crouchDome(tk2dAnimatedSprite sprite, int clipId){
		if(!anim.IsPlaying(facing+"crouch")){
			anim.Play(facing+"crouch");
		}
	}
	
	void fToRunning(tk2dAnimatedSprite sprite, int clipId){
		fToRun = false;
	}
	
	void fToWalking(tk2dAnimatedSprite sprite, int clipId){
		fToWalk = false;
	}
	
	void jumpUnGuard(tk2dAnimatedSprite sprite, int clipId){
		jumpGuard = true;
		runToJump = false;
		fToJump = false;
	}
	
	void ftoJump(tk2dAnimatedSprite sprite, int clipId){
		fToJump = true;
	}
	
	void jumpToF(tk2dAnimatedSprite sprite, int clipId){
		jumpGuard = false;
		anim.Play(facing+"jumptof");
		anim.animationCompleteDelegate = ToF;
	}
	
	/// <summary>
	/// The delegate is assigned even if downspringup is already playing, so the chain still
	/// continues to TiredToF.
	/// </summary>
	void springToF(tk2dAnimatedSprite sprite, int clipId){
		if(!anim.IsPlaying(facing+"downspringup")){
			anim.Play(facing+"downspringup");
		}
		anim.animationCompleteDelegate = TiredToF;
	}
	
	void TiredToF(tk2dAnimatedSprite sprite, int clipId){
		anim.Play(facing+"tiredtof");
		anim.animationCompleteDelegate = ToF;
	}
	
	void StoppingToF(tk2dAnimatedSprite sprite, int clipId){
		anim.Play(facing+"stoptof");
		anim.animationCompleteDelegate = null;
	}
	
	void notBoredAnymore(tk2dAnimatedSprite sprite, int clipId){
		boredtimer = 0;
		playing = false;
	}
	
	void attackEnd(tk2dAnimatedSprite sprite, int clipId){
		globals.willAttack = false;
	}
	
	void comboTossEnd(tk2dAnimatedSprite sprite, int clipId){
		tosspot();
	}

	/// <summary>
	/// Clears every toss flag at once; it is public and is also called from the hurt branch and
	/// comboTossEnd.
	/// </summary>
	public void tosspot(){
		tossingForward = false;
		tossingBack = false;
		tossingUp = false;
		tossingDown = false; 
		tossingThrow = false;
		tossingRun = false;
		tossingJump = false;
		
	}
}
