/*
 * Drives the player character's sprite animation, sound effects, hit reactions and melee hit
 * detection from the movement controller's state and shared globals flags. Update runs once per
 * frame as a priority chain: conversation, the poison cycle, hurt or dead reactions, then turning,
 * revival, getting up, combo and dome poses, attacks, bubble tosses, take-offs and finally the
 * per-state clips, with early returns cutting off everything below them. Multi-step sequences are
 * chained through the sprite's completion callback: transition clips install the method to run
 * when they end, and those callbacks, ToF above all, clear the flags that gate the next frame.
 * playFX owns one added AudioSource for effects and looks up a shared voice source lazily.
 * hitOrMiss runs as a coroutine for each strike, testing globals.enemiesArray against boxes
 * projected along the character's velocity and against walls.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Expects a RaycastCharacterController on the parent object and a tk2dAnimatedSprite plus a
/// BoxCollider on this object; mi and qct are dereferenced without null checks, so they must be
/// assigned before Start and Update run.
/// </summary>
public class NewAnimScript : MonoBehaviour {
	/// <summary>
	/// Movement controller on the parent; its state, velocity, combo override flags and wall-stick
	/// flag decide which clip plays.
	/// </summary>
	private RaycastCharacterController rcc;
	public QuarkComboTracker qct;

    /// <summary>
    /// Effects source created in Start; it holds one clip at a time, so starting any effect
    /// replaces whatever was playing, including the run loop.
    /// </summary>
    AudioSource fxCat;
    /// <summary>
    /// Voice line source, found by name the first time a voiced attack hit plays and cached
    /// afterwards.
    /// </summary>
    AudioSource voicePlayer;

    /// <summary>
    /// Index of the last voice line chosen for ATTACKHIT, so the same line is not picked twice in a
    /// row.
    /// </summary>
    int lastRandomSound;
	/// <summary>
	/// Update saves state into lastState before copying the controller's new state, so comparing
	/// the two detects transitions such as landing (AIRBORNE to IDLE) or starting to run.
	/// </summary>
	public CharacterState state;
	public CharacterState lastState;
	public MobileInput mi;
	private tk2dAnimatedSprite anim;
    /// <summary>
    /// True while a BOSONFIGHT scream is the latest effect; the poison and capture branches check
    /// it so the scream is not restarted every frame.
    /// </summary>
    bool screaming;
    
    /// <summary>
    /// Armed on the first poisoning while its task entry is still false; ToF turns it into the
    /// POISON dialogue once the character recovers.
    /// </summary>
    bool firstPoison;
    
    /// <summary>
    /// Seconds into the current poison cycle; zero means a new cycle must start. A cycle lasts 1.2
    /// seconds and ends with damage.
    /// </summary>
    float poisonTimer;
    /// <summary>
    /// Seconds since a Woson kick began; burst particles spawn only while it is below 0.5, and it
    /// is reset to zero on revival.
    /// </summary>
    float burstTimer;
    
    public bool caughtInBosonFight;
    public bool caughtByMuon;

    /// <summary>
    /// fToRun and fToWalk are raised when a stand-to-run or stand-to-crouch clip starts and cleared
    /// by their completion callbacks, blocking the steady run or crawl clip until then; the jump
    /// flags below control take-off clips.
    /// </summary>
    public bool fToRun;
    public bool fToWalk;
		public bool runToF;
    public bool runToJump;
    public bool fToJump;
    public bool jumpGuard;
    /// <summary>
    /// Marks a landing in progress, so IDLE and SLIDING keep choosing the landing branch until ToF
    /// or continued running clears it.
    /// </summary>
    public bool jumpedToF;

    /// <summary>
    /// Direction reported by mi this frame and last frame; a mismatch flips the sprite and may
    /// start a spin clip.
    /// </summary>
    public bool currDirection;
    public bool prevDirection;

	/// <summary>
	/// True from the moment a bored idle variant is chosen until notBoredAnymore runs after that
	/// clip ends.
	/// </summary>
	public bool playing;

	/// <summary>
	/// While true Update returns right after the direction check, so nothing replaces the spin; ToF
	/// clears it.
	/// </summary>
	public bool isTurning;

	/// <summary>
	/// Bubble toss requests; each one, while set, holds its matter clip until ToF or tosspot clears
	/// all of them.
	/// </summary>
	public bool tossingUp;
	public bool tossingDown;
	public bool tossingForward;
	public bool tossingBack;
	public bool tossingThrow;
	public bool tossingRun;
	public bool tossingJump;

	/// <summary>
	/// gettingUp blocks normal clip selection in Update while a hurt, fall or poison clip plays;
	/// ToF is what clears it.
	/// </summary>
	public bool gettingUp;
	public bool isHurt;

	/// <summary>
	/// Set by fToWalking after the crouch-down clip and cleared by ToF once crouch is released, or
	/// by the crouch-to-run transition; it also picks the collider size each frame.
	/// </summary>
	public bool isCrouching;
	/// <summary>
	/// Bored idle variant, 1 to 4.
	/// </summary>
	private int option;

	/// <summary>
	/// boredtimer counts Update frames (not seconds) spent standing still with nothing else to do;
	/// once it reaches patienceTimer a random idle variant plays.
	/// </summary>
	public float boredtimer;
	public float patienceTimer;
	/// <summary>
	/// Built as facing + "attack" + attackIndex + a suffix; attackIndex (1 to 5) stays fixed from
	/// the start clip through the loop and end clips.
	/// </summary>
	public string currAttack;
	private int attackIndex;

	/// <summary>
	/// Prefix of every clip name; Update assigns "sc_r_" in both direction branches, so left and
	/// right use the same clips and facing is shown only through FlipX.
	/// </summary>
	public string facing = "sc_r_";
  /// <summary>
  /// Remembers that a death reaction was shown, so the frame on which globals.isDead turns false
  /// can play the get-up sequence once.
  /// </summary>
  private bool isDeadLocal;
	// Use this for initialization
	void Start () {
		//get movement controller
    rcc = transform.parent.GetComponent<RaycastCharacterController>();
		anim = this.GetComponent<tk2dAnimatedSprite>();
		//set initial directions of characters for update
		prevDirection = mi.direction;
		currDirection = mi.direction;
		//sprites are created backwards, so this fixes their initial direction
    anim.FlipX();

		// Starting with lastState equal to state means the first frame is not read as a
		// transition.
		state = rcc.state;
		lastState = state;

		isHurt = false;

    // Volume is set here and again on every playFX call, so later changes to globals.soundLevel
    // apply from the next sound.
    fxCat = gameObject.AddComponent<AudioSource>();
    fxCat.volume = globals.soundLevel;
	}

	/// <summary>
	/// Plays a named effect on fxCat. Null stops only a looping clip (the run loop) and lets
	/// one-shot sounds finish; nothing at all happens before globals.gameStarted.
	/// </summary>
	void playFX(string sound)
	{
        if (globals.gameStarted)
        {
            fxCat.volume = globals.soundLevel;
            
            if (sound == null)
            {
                if (fxCat.loop)
                {
                    fxCat.Stop();
                    fxCat.loop = false;
                }
            }
            else
            if (sound == "RUN")
            {
                // RUN restarts the loop even when it is already playing, which is why callers
                // guard it with an IsPlaying check on a run clip.
                fxCat.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/SC_runLoop");
                fxCat.loop = true;
                fxCat.pitch = 1f;
                fxCat.Play();
            }
            else
            {
                fxCat.pitch = 1f;
                if (sound == "JUMP")
                {
                    // JUMP is skipped while the jump clip is already loaded, so two take-off
                    // frames in a row give one sound; because the clip stays loaded, the next jump
                    // sounds only after another effect has replaced it.
                    if (fxCat.clip == null || !fxCat.clip.Equals((AudioClip)Resources.Load("Sound/Effects/Sound/SC_jump3")))
                    {
                        fxCat.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/SC_jump3");
                        fxCat.loop = false;
                        fxCat.Play();
                    }
                }
                else
                {
                    if (sound == "LAND")
                    {
                        fxCat.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/SC_land");
                    }
                    else
                    if (sound == "SPIN")
                    {
                        fxCat.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/SC_spin");
                    }
                    else
                    if (sound == "COMBO")
                    {
                        // Integer Random.Range excludes the upper bound, so this picks Combo_0 or
                        // Combo_1.
                        fxCat.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Combo_" +Random.Range(0,2));
                    }
                    else
                    if (sound == "BOSONFIGHT")
                    {
                        screaming = true;
                        fxCat.clip = (AudioClip)Resources.Load("Sound/Effects/Voice/SC_Augh" + Random.Range(0, 3));
                        // Pitch is 1 + r/500 - 0.1 for r in 0..99, so it lies between 0.9 and
                        // 1.098; r = 50 gives exactly 1.0.
                        fxCat.pitch = 1f + (((float)Random.Range(0,100))/500f - 0.1f);
                    }
                    else
                    if (sound == "ATTACK")
                    {
                        fxCat.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/SC_SwooshMiss");
                        // Pitch is 1.05946 raised to a whole power from 0 to 6; power 0 leaves it
                        // at 1, power 2 gives about 1.1225.
                        fxCat.pitch = Mathf.Pow(1.05946f, Random.Range(0, 7));
                    }
                    else
                    if (sound == "FALL")
                    {
                        fxCat.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/SC_jump2");
                        // Same curve with powers 0 to 4, topping out near 1.26.
                        fxCat.pitch = Mathf.Pow(1.05946f, Random.Range(0, 5));
                    }
                    else
                    if (sound == "FALLPLATFORM")
                    {
            			fxCat.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Boing");
                        fxCat.pitch = Mathf.Pow(1.05946f, Random.Range(0, 5));
                    }
                    else
                    {
            			if (sound == "ATTACKHIT")
            			{
        			        // On average one hit in five also plays a voice line on the shared
        			        // voice source.
        			        if (Random.Range(0, 5) == 0)
        			        {
        			            int r = Random.Range(0, 5);
        			            // Nudging a repeat to the next index keeps consecutive lines
        			            // distinct; with lastRandomSound 4, a roll of 4 becomes 0.
        			            if (r == lastRandomSound)
        			            {
        			                r = (r + 1) % 5;
        			            }
        			            lastRandomSound = r;
        			            string conversation;
        			            if (r == 0)
        			            {
        			                conversation = "SC0609";
        			            }
        			            else if (r == 1)
        			            {
        			                conversation = "SC0610";
        			            }
        			            else if (r == 2)
        			            {
        			                conversation = "SC0508";
        			            }
        			            else if (r == 3)
        			            {
        			                conversation = "SC0611";
        			            }
        			            else
        			            {
        			                conversation = "SC0608";
        			            }
        			            if (voicePlayer == null)
        			            {
        			                voicePlayer = GameObject.Find("VoicePlayer").GetComponent<AudioSource>();
				            }
        			            voicePlayer.volume = globals.voiceLevel;
        			            voicePlayer.clip = (AudioClip)Resources.Load("Sound/Conversations/sc/" + conversation);
        			            voicePlayer.Play();
        			        }
                        	fxCat.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/SC_AttackHit_" + Random.Range(0, 3));
                        	fxCat.pitch = Mathf.Pow(1.05946f, Random.Range(0, 5));
                    	}
            	    }
                    // Every one-shot branch, ATTACKHIT included, falls through to here; loop is
                    // cleared because the source may still carry the run loop's setting.
                    fxCat.loop = false;
                    fxCat.Play();
                }
                // Any effect other than the scream ends the scream state, while RUN and null leave
                // screaming untouched.
                if (sound != "BOSONFIGHT")
                {
                    screaming = false;  
                }
            }
        }
	}

	// Update is called once per frame
	void Update () {
        // During conversations only the run loop is stopped and toss requests cleared; movement
        // state is not read, so the current clip keeps playing.
        if (globals.inConversation)
        {
            playFX(null);
            tosspot();
        }
        else
		{
        // Poison takes over the whole frame: the hurt, attack and state logic below does not run
        // while globals.poisoned is set.
        if (globals.poisoned)
        {
            // A zero timer starts a cycle: movement is locked, the water clip plays with
            // poisonLoop as its callback, and the timer is pushed above zero so this block runs
            // once per cycle.
            if (poisonTimer == 0)
            {
                globals.canMove = false;
                anim.Play(facing + "water");
                anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(poisonLoop);
                if (!screaming)
                {
                    playFX("BOSONFIGHT");
                }
                poisonTimer += Time.deltaTime;
            }
            else
            {
                poisonTimer += Time.deltaTime;
                // Death cancels poisoning and restores the normal color, letting the death
                // reaction run on the next frame.
                if (globals.isDead)
                {
                    //i'm dead
                    globals.poisoned = false;
                    poisonTimer = 0;
                    anim.color = Color.white;
                }
                else
                if (poisonTimer < 1)
                {
                        // Red and blue fade out over the first second; at 0.5 s the color is (0.5,
                        // 1, 0.5, 1), a pale green.
                        anim.color = new Color(1 - poisonTimer, 1, 1 - poisonTimer, 1);
                }
                else
                if (poisonTimer < 1.2f)
                {
                    // Between 1.0 and 1.2 s green and alpha fall together from 1 to 0; at 1.1 s
                    // both are 0.5.
                    anim.color = new Color(0, (1.2f - poisonTimer)*5, 0, (1.2f - poisonTimer)*5);
                }
                else
                {
                    // After 1.2 s the cycle ends with 10 damage and a zeroed timer, so the next
                    // frame starts another cycle while globals.poisoned stays set.
                    poisonTimer = 0;
                    globals.hurtSC(10);
                    anim.color = Color.white;
                }
            }
        }
        else { 
            // lastState must be saved before the new state is read, or no transition would ever be
            // seen.
            lastState = state;
						state = rcc.state;
            if (globals.kickedByWoson)
            {
                burstTimer += Time.deltaTime;
                if (burstTimer < 0.5f)
                {
                    // Particles scatter in a box around the character: x offset -32..31, y 0..99,
                    // z -1..1, with each scale axis between 1.0 and 1.9.
                    GameObject burst = (GameObject)Instantiate(Resources.Load("BurstEffect"),
                    transform.position   + new Vector3(Random.Range(0, 64) - 32, Random.Range(0, 100), Random.Range(0, 3) - 1), Quaternion.identity);
                    burst.transform.localScale = new Vector3(Random.Range(10, 20) / 10f, Random.Range(10, 20) / 10f, 1);
                    burst.GetComponent<BurstScript>().burstColor = Color.cyan;
                }
            }
            // Hurt, dead or captured: tosses are cancelled, movement is locked and a reaction clip
            // is chosen; ToF later gives movement back.
            if (mi.hurting || globals.isDead || caughtInBosonFight || caughtByMuon)
            {
                tosspot();
                globals.canMove = false;
                isHurt = true;
            
                // Severity is hurtAmount capped at 3, so 5 becomes 3, and death always counts as
                // 3; values below 3 choose the soft reactions, 3 the hard ones.
                int num;
                if (!globals.isDead)
                {
                    num = mi.hurtAmount;
                    if (num > 3)
                    {
                        num = 3;
                    }
                    // Clearing mi.hurting here consumes a hit on the frame it arrives.
                    mi.hurting = false;
                    gettingUp = true;
                }
                else //if is dead
                {
                    num = 3;
                    gettingUp = true;
		      			isDeadLocal = true;
                }
                // Falls take priority over the other reactions and also shake the camera; both
                // fall flags are cleared so the reaction is chosen once.
                if (globals.fall || globals.fallOnPlatform)
                {
                    globals.cameraShake1 = true;
                    if (globals.fall)
                    {
                        playFX("FALL");
                    }
                    else if (globals.fallOnPlatform)
                    {
                        playFX("FALLPLATFORM");
                    }
                    globals.fall = false;
                    // A fatal fall plays hithard with no callback, leaving the character down
                    // until revival.
                    if (globals.isDead)
                    {
                        if (!anim.IsPlaying(facing + "hithard"))
                        {
                            anim.Play(facing+"hithard");
                            mi.hurting = false;
                            gettingUp = true;
                            anim.animationCompleteDelegate = null;
                        }
                    }
                    else
                    if (num < 3)
                    {
                        anim.Play(facing + "downtof");
                        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
                    }
                    else
                    {
                        anim.Play(facing + "downtotired");
                        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(springToF);
                    }
                    globals.fallOnPlatform = false;
                }
                else
                if (globals.poisonState > 0||globals.poisoned||caughtInBosonFight||caughtByMuon)
                {
                    Debug.Log("poison animation, taskArray=" + globals.taskArray[globals.TASKfirstPoison]);
                    // The damage of 1 and the scream happen only when the water clip starts, not
                    // on every frame it plays.
                    if (!anim.IsPlaying(facing + "water"))
                    {
                        anim.Play(facing + "water");
                        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(poisonLoop);
                        mi.hurting = false;
                        gettingUp = true;

                    if (!globals.taskArray[globals.TASKfirstPoison])
                    {
                        firstPoison = true;
                    }

                    if (!screaming)
                    {
                        playFX("BOSONFIGHT");
                    }
                    globals.hurtSC(1);
                    }
                }
                else
                if (num >= 3)
                {
                    Debug.Log("playing hit3");
                    if (!anim.IsPlaying(facing + "hithard"))
                    {
                        anim.Play(facing + "hithard");
                        if (globals.kickedByWoson)
                        {
                            anim.animationCompleteDelegate = null;
                        }
                        else
                        {
                            anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(springToF);
                        }
                        mi.hurting = false;
                        gettingUp = true;
                    }
                }
                else
                {
                    Debug.Log("playing hit2");
                    if (!anim.IsPlaying(facing + "hitsoft"))
                    {
                        anim.Play(facing + "hitsoft");
                        // A soft hit returns to the standing state through ToF when its clip ends.
                        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
                        mi.hurting = false;
                        gettingUp = true;
                    }
                }	
                // Runs after the reaction was chosen and overrides its callback: in chase levels
                // ToF runs at once so the character keeps going, elsewhere the callback is removed
                // so no clip end can lift the death pose.
                if (globals.isDead)
                {
                    if (globals.chaseLevel)
                    {
                        ToF(anim,0);
                        Debug.Log("Animation complete set to RUN on death chase");
                        jumpGuard = false;
                    }
                    else
                    {
                        anim.animationCompleteDelegate = null;
                        Debug.Log("Animation complete set to null");
                    }
                }	 
            }
            else
            {
				    // Direction is read only outside the hurt branch, so turning is ignored during
				    // reactions.
				    currDirection = mi.direction;
		    
				    if (currDirection)
				    {
							facing = "sc_r_";
				    }
				    else
				    {
					    facing = "sc_r_";
				    }

				    // Each direction change flips the sprite; the spin plays only when no dome or
				    // bubble combo override holds the pose, and the crouch spin wins over the
				    // combine spin when both apply.
				    if (currDirection != prevDirection)
				    {
					    anim.FlipX();
					    if (!rcc.comboOverrideDome && !rcc.comboOverrideBubble)
					    {
						    isTurning = true;
						    string turn = facing + "spin";
						    if (globals.comboInQueue)
						    {
							    turn = facing + "combinespin";
						    }
						    if (isCrouching)
						    {
							    turn=facing+"crouchspin";
						    }
						    anim.Play(turn);
						    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
                playFX("SPIN");
					    }
					    else
					    {
						    isTurning = false;
					    }
				    }
				    // Updating prevDirection here makes a held direction trigger one turn, not one
				    // per frame.
				    prevDirection = currDirection;

				    //if I'm turning, HALT
				    if (isTurning)
				    {
					    // Returning here also skips the collider resize at the end of Update for
					    // this frame.
					    return;
				    }
            // Revival leaves the death pose through downtotired, TiredToF, tiredtof and ToF; chase
            // levels skip the clip because ToF already ran at death. burstTimer is zeroed so the
            // next Woson kick shows particles again.
            if (isDeadLocal&&!globals.isDead)
            {
                if(!globals.chaseLevel && !anim.IsPlaying(facing + "downtotired"))
                {
                    anim.Play(facing + "downtotired");
                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(TiredToF);
                }
                isDeadLocal = false;
                burstTimer = 0;
            }
				    // gettingUp stays true until ToF runs, so reaction clips are never replaced by
				    // movement clips.
				    if (gettingUp)
				    {
					    //do nothing because we are getting up
					    return;
				    }
				    if (globals.quarkTube)
				    {
					    if (!anim.IsPlaying(facing + "talktogive"))
					    {
						    anim.Play(facing + "talktogive");
					    }
					    return;
				    }
                    //if I have or am giving a combo
				    if (rcc.comboOverride||rcc.comboOverrideBubble)
				    {
				        if (!anim.IsPlaying(facing + "dangle"))
				        {
                            anim.Play(facing + "dangle");
                            anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(jumpUnGuard);
                        }
				        return;
				    }
                    //if I am crouching because of a dome
                    if (rcc.comboOverrideDome)
                    {
                        // Checking both clip names keeps the crouch-down transition from replaying
                        // once crouchDome has moved on to the crouch clip.
                        if (!anim.IsPlaying(facing + "ftocrouch")
                            && !anim.IsPlaying(facing + "crouch"))
                        {
                            anim.Play(facing + "ftocrouch");
                            anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(crouchDome);
                        }
                        return;
                    }

                    //if I'm attacking, play the attack animations
				    if (globals.attackPressed||globals.willAttack||globals.isAttacking)
				    {
                        if (!globals.isAttacking)
				        {
                            // Running and jumping attacks are single clips whose hits are checked
                            // at once by hitOrMiss; attackEnd finishes them.
                            if (state == CharacterState.RUNNING)
					        {
                                if (!anim.IsPlaying(facing + "attackrun"))
                                {
                                    anim.Play(facing + "attackrun");
                                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(attackEnd);
                                    StartCoroutine("hitOrMiss");
                                    globals.willAttack = false;
                                    globals.isAttacking = true;
                                }

					        }
					        else
					        if (state == CharacterState.AIRBORNE)
					        {
                                if (!anim.IsPlaying(facing + "attackjump"))
                                {
                                    anim.Play(facing + "attackjump");
                                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(attackEnd);
                                    StartCoroutine("hitOrMiss");
                                    globals.willAttack = false;
                                    globals.isAttacking = true;
                                }
                            }
					        else
                            if (!globals.willAttack && !anim.IsPlaying(facing + "attack1_start") && !anim.IsPlaying(facing + "attack2_start")&&
                                    !anim.IsPlaying(facing + "attack3_start") && !anim.IsPlaying(facing + "attack4_start") && !anim.IsPlaying(facing + "attack5_start"))
					        {
                                attackIndex = Random.Range(1, 6);
                                currAttack=facing + "attack" + attackIndex + "_start";
                                anim.Play(currAttack);
                                anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(attackLoop);
                                globals.willAttack = true;
					        }
				        }
				    }
				    else
				    {
				        //if the player is holding a bubble to toss
				        if (tossingForward)
				        {
				            if (!anim.IsPlaying(facing + "matterforward"))
				            {
				                anim.Play(facing + "matterforward");
				                anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
                                playFX("COMBO");
				            }
				            return;
				        }
				        if (tossingBack)
				        {
						    playFX(null);
				            if (!anim.IsPlaying(facing + "matterbackward"))
				            {
				                anim.Play(facing + "matterbackward");
				                anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
                                playFX("COMBO");
				            }
				            return;
				        }
				        if (tossingUp)
				        {
						    playFX(null);
				            if (!anim.IsPlaying(facing + "matterup"))
				            {
				                anim.Play(facing + "matterup");
				                anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
                                playFX("COMBO");
				            }
				            return;
				        }
				        if (tossingDown)
				        {
						    playFX(null);
				            if (!anim.IsPlaying(facing + "matterdown"))
				            {
				                anim.Play(facing + "matterdown");
				                anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
                                playFX("COMBO");
				            }
				            return;
				        }
				        if (tossingThrow)
				        {
						    playFX(null);
				            if (!anim.IsPlaying(facing + "matterthrow"))
				            {
				                anim.Play(facing + "matterthrow");
				                anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
                                playFX("SPIN");
				            }
				            return;
				        }
				        //when the player can jump and they do
					    if (runToJump && !jumpGuard)
					    {
		                    playFX(null);
						    if (!anim.IsPlaying(facing + "runtojump"))
						    {
							    anim.Play(facing + "runtojump");
							    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(jumpUnGuard);
							    playFX("JUMP");
						    }
                        }
					    else
					    if (fToJump && !jumpGuard)
					    {
						    if (!anim.IsPlaying(facing + "ftojump"))
						    {
							    anim.Play(facing + "ftojump");
							    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(jumpUnGuard);
							    playFX("JUMP");
						    }
					    }
			            else
					    //when S-Cat is in the air
					    if (state.Equals(CharacterState.AIRBORNE))
					    {
		                    playFX(null);
			                isCrouching = false;
						    if (globals.comboInQueue)
						    {
							    if (!anim.IsPlaying(facing + "jumpcombine"))
							    {
                                    if(!anim.CurrentClip.name.Equals(facing + "spin"))
                                    {
			                            playFX("JUMP");
                                    }

								    anim.Play(facing + "jumpcombine");
								    anim.animationCompleteDelegate = null;
							    }
						    }
						    else
						    {
							    if (!anim.IsPlaying(facing + "jump"))
							    {
                                    if(!anim.CurrentClip.name.Equals(facing + "spin"))
                                    {
                                        playFX("JUMP");
                                    }
								    anim.Play(facing + "jump");
								    anim.animationCompleteDelegate = null;
							    }
						    }
					    }
			            // From here each state check is a separate if, not part of the chain
			            // above, so these run even on frames that started a take-off clip.
			            if (state.Equals(CharacterState.FALLING))
					    {
		                    playFX(null);
						    // While a landing is in progress the roll clip is not started.
						    if (!anim.IsPlaying(facing + "roll")&&!jumpedToF)
						    {
							    anim.Play(facing + "roll");
							    anim.animationCompleteDelegate = null;
						    }
					    }
			            //when S-Cat is sitting still
			            if (state.Equals(CharacterState.IDLE))
					    {
		                    playFX(null);
		                    // When qct reports that no quark can be added, standing still shows
		                    // the combine pose, or crouch if crouch is held or forced, ahead of
		                    // landing, crouching or idling.
		                    if(!qct.canAddQuark)
		                    {
			                    if (globals.crouchPressed||globals.crouchForced)
			                    {
				                    if (!anim.IsPlaying(facing + "crouch"))
				                    {
					                    anim.Play(facing + "crouch");
					                    anim.animationCompleteDelegate = null;
				                    }
			                    }
			                    else
			                    if (!anim.IsPlaying(facing + "combine"))
			                    {
				                    anim.Play(facing + "combine");
				                    anim.animationCompleteDelegate = null;
			                    }
		                    }
		                    else
		                    if (lastState.Equals(CharacterState.AIRBORNE)||jumpedToF)
		                    {
			                    if (!anim.IsPlaying(facing + "jumptof"))
			                    {
			                        playFX("LAND");
				                    anim.Play(facing + "jumptof");
				                    jumpedToF = true;
				                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
			                    }
		                    }
		                    else
		                    if (globals.crouchPressed||globals.crouchForced)
		                    {
			                    // fToWalk stays up until fToWalking runs after the crouch-down
			                    // clip; that blocks the plain crouch clip and then sets
			                    // isCrouching.
			                    if (!isCrouching)
			                    {
				                    fToWalk = true;
				                    if (!anim.IsPlaying(facing + "ftocrouch"))
				                    {
					                    anim.Play(facing + "ftocrouch");
					                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(fToWalking);
				                    }
			                    }
			                    else
			                    {
				                    if (!fToWalk && !anim.IsPlaying(facing + "crouch"))
				                    {
					                    anim.Play(facing + "crouch");
					                    anim.animationCompleteDelegate = null;
				                    }
			                    }
		                    }
		                    else
		                    {
			                    // Releasing crouch plays crouchtof; ToF then clears isCrouching
			                    // only if crouch is neither held nor forced.
			                    if (isCrouching)
			                    {
				                    if (!anim.IsPlaying(facing + "crouchtof"))
				                    {
					                    anim.Play(facing + "crouchtof");
					                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
				                    }
			                    }
			                    else
			                    {
			                        // Bounce lasts patienceTimer frames; with patienceTimer 300 at
			                        // 60 frames per second that is five seconds.
			                        if (boredtimer < patienceTimer)
			                        {
				                        if (!anim.IsPlaying(facing + "bounce"))
				                        {
					                        anim.Play(facing + "bounce");
					                        anim.animationCompleteDelegate = null;
				                        }
				                        boredtimer++;
			                        }
			                        else
			                        if (boredtimer >= patienceTimer)
			                        {
				                        // The first bored frame only picks a variant 1 to 4; its
				                        // clip starts on the next frame, and notBoredAnymore
				                        // resets the counter when it ends.
				                        if (!playing)
				                        {
					                        option = Random.Range(1, 5);
					                        playing = true;
				                        }
				                        else
				                        {
					                        if (!anim.IsPlaying(facing + "idle" + option))
					                        {
						                        anim.Play(facing + "idle" + option);
						                        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(notBoredAnymore);
					                        }
				                        }
			                        }
			                    }
		                    }
			            }
			            else
						{
			                // Any frame not spent idle restarts the bored count.
			                boredtimer = 0;
						}

			            //if S-Cat is running
			            if (state.Equals(CharacterState.RUNNING) || state.Equals(CharacterState.WALKING))
					    {
		                    // Paused while moving: the run loop is stopped.
		                    if (globals.paused)
				            {
					            playFX(null);
				            }

		                    if (globals.comboInQueue)
		                    {
			                    if (!anim.IsPlaying(facing + "runcombine"))
			                    {
				                    anim.Play(facing + "runcombine");
				                    anim.animationCompleteDelegate = null;
				                    playFX("RUN");
			                    }
		                    }
		                    else
		                    if (state.Equals(CharacterState.RUNNING))
		                    {
			                    // Entering RUNNING from another state picks a transition: crouch
			                    // to stand, landing, or the run clip with fToRunning, which clears
			                    // fToRun and restarts the run sound when it completes.
			                    if (!(lastState.Equals(CharacterState.RUNNING)))
			                    {
				                    if (isCrouching)
				                    {
					                    if (!anim.IsPlaying(facing + "crouchtof"))
					                    {
						                    anim.Play(facing + "crouchtof");
						                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
						                    isCrouching = false;
					                    }
				                    }
			                        else
				                    {
                                        fToRun = true;
					                    if (lastState.Equals(CharacterState.AIRBORNE))
					                    {
						                    if (!anim.IsPlaying(facing + "jumptof"))
						                    {
							                    anim.Play(facing + "jumptof");
							                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
                                                playFX("LAND");
						                    }
					                    }
                                        else
                                        {
						                    if (!anim.IsPlaying(facing + "run"))
						                    {
							                    anim.Play(facing + "run");
												anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(fToRunning);
                                                playFX("RUN");
						                    }
                                        }
				                    }
			                    }
			                    else
			                    {
				                    jumpedToF = false;
				                    // While fToRun is still up the run clip is left alone, except
				                    // after runcombine or dangle, which fall back to running.
				                    if (!fToRun || anim.IsPlaying(facing + "runcombine")
				                        || anim.IsPlaying(facing + "dangle"))
				                    {
					                    if (!anim.IsPlaying(facing + "run"))
					                    {
											anim.Play(facing + "run");
											anim.animationCompleteDelegate = null;
                                            playFX("RUN");
					                    }
				                    }
			                    }
		                    }
		                    else
		                    {
			                    // WALKING is shown as crawling: the character crouches down first,
			                    // then plays crawl with the effects source stopped.
			                    if (!isCrouching)
			                    {
				                    fToWalk = true;
				                    if (!anim.IsPlaying(facing + "ftocrouch"))
				                    {
					                    anim.Play(facing + "ftocrouch");
					                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(fToWalking);
				                    }
			                    }
			                    else
			                    {
				                    jumpedToF = false;
				                    if (!fToWalk && !anim.IsPlaying(facing + "crawl"))
				                    {
					                    anim.Play(facing + "crawl");
					                    anim.animationCompleteDelegate = null;
                                        playFX(null);
				                    }
			                    }
		                    }
			            }
		                // Sliding picks combine, crouch, landing, stop or standing, in that order
		                // of priority.
		                if (state.Equals(CharacterState.SLIDING))
			            {
		                    playFX(null);
		                    if (globals.comboInQueue)
		                    {
			                    if (!anim.IsPlaying(facing + "combine"))
			                    {
				                    anim.Play(facing + "combine");
				                    anim.animationCompleteDelegate = null;
			                    }
		                    }
		                    else
		                    if (isCrouching)
		                    {
			                    if (!anim.IsPlaying(facing + "crouch"))
			                    {
			                        playFX("LAND");
				                    anim.Play(facing + "crouch");
				                    anim.animationCompleteDelegate = null;
			                    }
		                    }
		                    else
		                    if (lastState.Equals(CharacterState.AIRBORNE)||jumpedToF)
		                    {
			                    if (!anim.IsPlaying(facing + "jumptof"))
			                    {
			                        playFX("LAND");
				                    anim.Play(facing + "jumptof");
				                    jumpedToF = true;
				                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
			                    }
		                    }
		                    else
		                    //if S-Cat is moving quickly
		                    if (rcc.pubVel.x > 490f || rcc.pubVel.x < -490f)
		                    {
			                    if (!anim.IsPlaying(facing + "stop"))
			                    {
			                        playFX("LAND");
				                    anim.Play(facing + "stop");
				                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(StoppingToF);
			                    }
		                    }
		                    else
		                    if (!anim.IsPlaying(facing + "f") && !anim.IsPlaying(facing + "stop"))
		                    {
			                    anim.Play(facing + "f");
			                    anim.animationCompleteDelegate = null;
		                    }
			            }
		                //if S-Cat is wall sticking
			            if (rcc.jump.wallStick)
					    {
					        // Wall stick holds the wall clip; when it ends ftoJump raises fToJump,
					        // so a later frame plays the standing take-off.
					        if (!anim.IsPlaying(facing + "wall"))
					        {
					            anim.Play(facing + "wall");
					            anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ftoJump);
					        }
					    }

                        //reset any jump checks when he's on the ground
                        if (rcc.IsGrounded(rcc.groundedLookAhead, true))
                        {
                            // Grounded frames lower the guard and both take-off flags, so the next
                            // jump plays its take-off again.
                            jumpGuard = false;
                            runToJump = false;
                            fToJump = false;
                        }
				    }
				    if (isCrouching)
				    {
					    //lower collider when crouched
					    BoxCollider collider = gameObject.collider as BoxCollider;
        				// Both sizes keep the bottom edge at local y 0: crouched center 30 minus
        				// half of 60, standing center 48 minus half of 96.
        				collider.center = new Vector3(2, -18+48, 0);
				        collider.size = new Vector3(80, 60, 0);
				    }
				    else
				    {
					    //make it taller when he's not
					    BoxCollider collider = gameObject.collider as BoxCollider;
        				collider.center = new Vector3(2, 48, 0);
				        collider.size = new Vector3(80, 96, 0);
				    }
        		}
        		}
        }
	}

	//method that loops the poison grumble and checks for when it's ok to make
	//S-Cat stand up
	void poisonLoop(tk2dAnimatedSprite sprite, int clipId)
	{
        // Completion callback of the water clip. While the cause lasts, or while airborne, the
        // clip restarts from frame 1 with itself as callback; a Boson capture costs 1 more damage
        // per loop, and both capture flags are cleared, so captures continue only if set again.
        if (caughtInBosonFight || caughtByMuon||globals.poisoned||state == CharacterState.AIRBORNE)
        {
            anim.Play(facing + "water");
            anim.PlayFromFrame(1);
            anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(poisonLoop);
            if (caughtInBosonFight)
            {
                globals.hurtSC(1);
            }
            caughtInBosonFight = false;
            caughtByMuon = false;
            mi.hurting = false;
            gettingUp = true;
        }
        else
        {
            // Once the cause is gone, poisonState is reset unless poison is still being touched,
            // and the character stands up through downtotired and TiredToF.
            if (!globals.touchingPoison)
            {
                globals.poisonState = 0;
            }
            anim.Play(facing + "downtotired");
            anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(TiredToF);

        }
		
	}

	//method that loops the attack animations
	void attackLoop(tk2dAnimatedSprite sprite, int clipId)
	{
        // Completion callback of ground attack clips: while the button is held and no strike is in
        // progress, the same variant's loop clip repeats; on release the end clip plays with
        // attackEnd, isAttacking is raised and hitOrMiss checks for hits.
        if (globals.attackPressed && !globals.isAttacking)
        {
            currAttack = facing + "attack" + attackIndex + "_loop";
            if (!anim.IsPlaying(currAttack))
            {
                anim.Play(currAttack);
                anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(attackLoop);
            }
            globals.willAttack = true;
        }
        else
        {
            currAttack = facing + "attack" + attackIndex + "_end";
            if (!anim.IsPlaying(currAttack))
            {
                anim.Play(currAttack);
                anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(attackEnd);
            }
            globals.willAttack = false;
            globals.isAttacking = true;
            StartCoroutine("hitOrMiss");

        }
	}
			
			/// <summary>
			/// Starts the coroutine named waitForHit by string; power is not passed on.
			/// </summary>
			public void wasHitWithDelay(int power)
			{
			    StartCoroutine("waitForHit");
			}
			
			//this function checks to see if a target is present for a hit and
			//bounces S-Cat accordingly
            IEnumerator hitOrMiss()
			{   float delayTime = 0.0f;
				float xDirection = -1.0f;
				if (mi.direction)
					xDirection = 1.0f;

				// Velocity is scaled so sCatMaxVelocity maps to 64 units and clamped to ±64;
				// moving at half the maximum in x gives an offset of 32.
				Vector3 punchDirection = new Vector3(rcc.pubVel.x/globals.sCatMaxVelocity*64, rcc.pubVel.y/globals.sCatMaxVelocity*64, 0);

				punchDirection.y = Mathf.Clamp(punchDirection.y, -64, 64);
				punchDirection.x = Mathf.Clamp(punchDirection.x, -64, 64);
				Debug.Log("punchDirection = "+punchDirection);

				Bounds scBounds = GameObject.Find("S-CatCC").renderer.bounds;

                Vector3 aeOffset = new Vector3(64, 64, -10);
                // The effect spawns 64 units ahead in the facing direction, 64 up, and at z -10
                // relative to this object.
                Vector3 spawnEffectPos = transform.position + new Vector3(aeOffset.x * xDirection, aeOffset.y, aeOffset.z);


                // sizeOfBounds is 2 in every state, so the box centers move up to 128 units along
                // the velocity; the large box is four times the character's bounds size, the small
                // one twice.
                float sizeOfBounds = 2.0f;

                if (state == CharacterState.AIRBORNE)
                {
                    delayTime = 0.0f;
                    sizeOfBounds = 2.0f;

                }
                if (state == CharacterState.RUNNING)
                {
                    delayTime = 0.0f;
                    sizeOfBounds = 2.0f;
                }

                Bounds myBigFakeBounds = new Bounds(scBounds.center + punchDirection*sizeOfBounds, 
                                                             scBounds.size * 2 * sizeOfBounds);
                Bounds myFakeBounds = new Bounds(scBounds.center + punchDirection*sizeOfBounds, 
                                                             scBounds.size * sizeOfBounds);

                

				// The boxes and spawn position were computed before this wait, so they use the
				// position at the start of the strike.
				yield return new WaitForSeconds(delayTime);

				GameObject ae = 
                    (GameObject)Instantiate(Resources.Load("AttackEffect"), 
                                            spawnEffectPos, 
                                            Quaternion.identity);
                if (!mi.direction)
                {
                    ae.GetComponent<tk2dAnimatedSprite>().FlipX();
                }
				
                Debug.Log("----------scfake bounds = "+myFakeBounds);
                // Null slots in enemiesArray are skipped by shifting the index while i counts live
                // enemies; for [A, null, B] with totalNumberOfEnemies 2, i = 0 reads A and i = 1
                // skips the null and reads B at index 2.
                int enemyNulls = 0;
				
				bool somebodyWasHit = false;
                for (int i = 0; i < globals.totalNumberOfEnemies; i++)
                {
					bool wasHit = false;
					while((i+enemyNulls) < globals.enemiesArray.Length && globals.enemiesArray[i+enemyNulls] == null)
					{
						enemyNulls++;
					}
                    if (i+enemyNulls < globals.enemiesArray.Length)
                    {
                        //get a reference to a specific enemy
                        GameObject myEnemy = globals.enemiesArray[i+enemyNulls];

                        if (myEnemy != null)
                        {
                            
                            
                            //set up a sprite bounds rectangle for it
                            Bounds enBounds = myEnemy.renderer.bounds;

                            ElectronScript electron = myEnemy.GetComponent<ElectronScript>();
                            if (electron
                                && electron.isZipping)
                            {
                                // A zipping electron's bounds are doubled, widening the chance to
                                // hit it.
                                enBounds = new Bounds(enBounds.center, enBounds.size * 2);
                            }

						            
						            // hitCollider counts regardless of the aim boxes: overlapping
						            // colliders, or centers closer than 128 units.
						            bool hitCollider = false;
						            if (myEnemy.activeSelf && myEnemy.collider)
						            {
								            // collider is this object's own BoxCollider, the one
								            // Update resizes, so crouching changes what overlaps
								            // here.
								            if (collider.bounds.Intersects(myEnemy.collider.bounds))
								            {
									            hitCollider = true;
								            }
						            }
						            if ((myEnemy.transform.position - transform.position).magnitude < 128)//128 is sc's collider+upper boson collider
						            {
								            hitCollider = true;
						            }
                            //check if it's inside of S-Cat's hit detection rectangle
                            if (myBigFakeBounds.Intersects(enBounds) || hitCollider)
                            {
                                EnemyScript myEnemyScript = myEnemy.GetComponent<EnemyScript>();

                                //check if it is an anti-atom (we don't need to bounce off them, right?
                                if (myEnemyScript != null && !myEnemyScript.isAnAntiquark)
                                {
						            if (myFakeBounds.Intersects(enBounds)||hitCollider)
						            {
                                        wasHit = true;
						            }

                        	            //now, if the enemy isn't caught, destroy it

                                    if (wasHit && !theresAWallBetweenMeAndThatOtherPosition(myEnemy.transform.position) && !myEnemy.GetComponent<EnemyScript>().checkIfCaught())
                                    {
                                        ae.GetComponent<AttackEffectScript>().wasHit = true;
                                        myEnemyScript.wasHit(2);
                                        Debug.Log("HIT");
										somebodyWasHit = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Running past the array ends the loop by jumping i to the total.
                        i = globals.totalNumberOfEnemies;
                    }

                } 
				// One sound per strike, whatever the number of enemies hit.
				if (somebodyWasHit)
				{
				    playFX("ATTACKHIT");
				}
				else
				{
				    playFX("ATTACK");
				}
			}

    //method that checks to see if the S-Cat's hit effect will retrieve a hit
    //this gets around the fact that S-Cat can hit enemies through walls
    private bool theresAWallBetweenMeAndThatOtherPosition(Vector3 otherGuyPos)
    {

        // Casts a ray from 80 units above this object's pivot toward the other position, reaching
        // no further than it; only the first collider on the ray is examined, and true comes back
        // only when that collider is tagged breakableTile or unBreakableTile.
        Debug.Log("Checking to see if there's a wall between me and that other guy");
        Debug.Log("Other guy pos "+otherGuyPos + "  my pos "+transform.position);
        Vector3 offset = new Vector3(0, 80, 0);

        Vector3 start = transform.position + offset;
        // end is a direction vector, not a point; its length limits the ray so objects beyond the
        // target are ignored.
        Vector3 end = otherGuyPos - start;
        float distance = end.magnitude;
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast(start, end, out hit, distance))
        {
            if (hit.transform.gameObject.tag == "breakableTile" || hit.transform.gameObject.tag == "unBreakableTile")
            {
                Debug.Log("Yerp");
                return true;
            }
            else
            {
                Debug.Log("this is a " + hit.transform.gameObject.tag);
            }
        }
        else
        {
            Debug.Log("hit no tiles");
        }
        return false;
    }

    //makes sure S-Cat is crouched when he sets up a dome for puzzles
    private void crouchDome(tk2dAnimatedSprite sprite, int clipId)
    {
        // Completion of the dome's crouch-down clip: moves to the crouch clip unless it is already
        // playing, leaving the callback unchanged.
        if (!anim.IsPlaying(facing + "crouch"))
        {
            anim.Play(facing + "crouch");
        }
    }

    //makes sure S-Cat is running after he gets up moving
		private void fToRunning(tk2dAnimatedSprite sprite, int clipId)
		{
    			// Completion of the first run clip: lowers fToRun so Update may replay run, and
    			// restarts the run loop sound.
    			fToRun = false;
	                    playFX("RUN");
		}

    //make sure S-Cat is crouching after he stands up crouching
    private void fToWalking(tk2dAnimatedSprite sprite, int clipId)
    {
        // Setting isCrouching only after the crouch-down clip lets Update switch from the
        // transition to the crouch or crawl clip.
        fToWalk = false;
        isCrouching = true;
    }

	//make sure S-Cat can jump again after he's done jumping
		private void jumpUnGuard(tk2dAnimatedSprite sprite, int clipId)
		{
			// Raising jumpGuard after a take-off stops Update from replaying it; the grounded
			// check in Update lowers it on landing.
			jumpGuard = true;
			runToJump = false;
			fToJump = false;
		}

    private void ftoJump(tk2dAnimatedSprite sprite, int clipId)
    {
        // Lets the next Update play the standing take-off after the wall clip, unless jumpGuard is
        // up.
        fToJump = true;
    }

    private void jumpToF(tk2dAnimatedSprite sprite, int clipId)
    {
        // Lowers the guard and plays the landing clip, handing off to ToF when it ends.
        jumpGuard = false;
        anim.Play(facing + "jumptof");
        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
    }

    //makes S-Cat transition into his non-hurt stance after he's been hurt or has taken a bad fall
    private void springToF(tk2dAnimatedSprite sprite, int clipId)
    {
        //this if statement makes sure S-Cat doesn't jump back into the 'tof' from a fall eternally

        if (!anim.IsPlaying(facing + "tiredtof"))
        {
            // tiredtof plays only if not already playing, so a repeated callback does not restart
            // it; the callback then points at ToF, which ends the recovery.
            anim.Play(facing + "tiredtof");
            isHurt = false;
        }
        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
    }

    //makes S-Cat transition into non-hurt stance after downed
    private void TiredToF(tk2dAnimatedSprite sprite, int clipId)
    {
        // Same hand-off as springToF, used after downtotired on revival and after poison, without
        // touching isHurt.
        if (!anim.IsPlaying(facing + "tiredtof"))
        {
            anim.Play(facing + "tiredtof");
        }

        anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(ToF);
    }

    //after stopback, make S-Cat transition into idle
    private void StoppingToF(tk2dAnimatedSprite sprite, int clipId)
    {
        // stoptof ends with no callback, so Update picks the next clip itself.
        anim.Play(facing + "stoptof");
        anim.animationCompleteDelegate = null;
    }

    //this basically just starts a state over. used when things are frozen
		//and when S-Cat hits the ground from a jump
    public void ToF(tk2dAnimatedSprite sprite, int clipId)
    {
        // Update reloads state from rcc.state on its next pass outside the poison branch, so this
        // IDLE lasts only until then.
        state = CharacterState.IDLE;
        tosspot();
	mi.hurting = false;
    caughtByMuon = false;
    caughtInBosonFight = false;
	      globals.willAttack = false;
				    globals.isAttacking = false;

        if (isTurning)
        {
            isTurning = false;
        }

        if (gettingUp)
        {
            gettingUp = false;
        }

        if (isHurt)
        {
            isHurt = false;
        }

        if (jumpedToF)
        {
            jumpedToF = false;
        }
			// Crouch survives the reset while crouch is still held or forced.
			if (isCrouching && !globals.crouchPressed && !globals.crouchForced)
			{
				isCrouching = false;
			}
			// The first-poison dialogue fires once, on the first recovery after it was armed.
			if (firstPoison)
			{
				globals.scDialogue = "POISON";
				firstPoison = false;
			}
            // Movement comes back only after the game has started.
            if (!globals.canMove && globals.gameStarted)
            {
                globals.canMove = true;
            }

    }

	//make sure i'm now no bored
	private void notBoredAnymore(tk2dAnimatedSprite sprite, int clipId)
	{
		// Restarts the bored count and lets a new variant be chosen next time.
		boredtimer = 0;
		playing = false;
	}

	//reset after an attack combo so i dont keep swinging out of control
	private void attackEnd(tk2dAnimatedSprite sprite, int clipId)
	{
		// Clears the attack flags so Update can start a new attack, then runs the common reset.
		globals.willAttack = false;
		    globals.isAttacking = false;

		ToF(sprite, clipId);
	}
			
			private void spinEnd(tk2dAnimatedSprite sprite, int clipId)
			{
                // While poisoned, a finished spin returns to the water loop with poisonLoop as
                // callback; otherwise it goes through ToF.
                if (globals.poisoned)
                {
                    string poisonAnimString = facing + "water";
                    anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(poisonLoop);
                    if (!anim.IsPlaying(poisonAnimString))
                    {
                        anim.Play(poisonAnimString);
                    }
                }
                else
                {
                    ToF(sprite, clipId);
                }
			}

    //this resets all the bools that could get stuck on after rapid combos
    public void tosspot()
    {
        // Clears all seven toss requests; called during conversations, on every hurt frame and
        // from ToF.
        tossingForward = false;
        tossingBack = false;
        tossingUp = false;
        tossingDown = false;
        tossingThrow = false;
        tossingRun = false;
        tossingJump = false;
    }
}
