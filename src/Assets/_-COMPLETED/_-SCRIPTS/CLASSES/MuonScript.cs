/*
 * Drives one enemy creature frame by frame. Off screen it stops animating and checks visibility
 * now and then; on screen it picks between sleeping, alert, a leap-and-crush attack, feeding on
 * the cloud's quarks and reacting to hits; once dead it grows an effect until a net carries it
 * away. Update sends control to dying, handleOnScreen or handleOffScreen, and each behaviour only
 * writes nextState; playTransition and currentEqualsNext then commit that to currentState, playing
 * a linking animation when one is listed. Callbacks fired when a clip ends on the shared sprite
 * move multi-step sequences along, such as catch then chew, hit then counter-attack, or turn then
 * trap. Sounds go through playFX, scaled by a volume worked out from the distance to the character
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class MuonScript : MonoBehaviour
{
    //LOGIC PARAMETERS
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    private tk2dAnimatedSprite anim;            // anim sprite component
    private tk2dCamera camera;                  // camera component object
    private GameObject scObject;                // i need this a lot, so i cache it on init
    private GameObject quarkTarget;
    private GameObject deadEffect;
    private RaycastCharacterController sc;      // SC primary record
    private CloudObjectScript cloud;
    private QuarkCommander qc;
    private string currentSound = "NOTHING";
    /// <summary>
    /// Created in Start rather than fetched, so every instance has its own audio source for its
    /// effects.
    /// </summary>
    private AudioSource fxPlayer;
    /// <summary>
    /// Distance multiplier from 0 to 1, set by checkVolume every frame and applied to the global
    /// sound level in playFX.
    /// </summary>
    private float volumeLevel;
    /// <summary>
    /// Together with innerDistance this sets the linear fade in checkVolume; changing either
    /// changes how far away the creature can still be heard.
    /// </summary>
    private float outerDistance = 1200;         // entities outside this range gives 0 volume
    private float innerDistance = 256;          // entities inside this range gives 100 volume
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------

    //STATES
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    public bool isOnScreen = false;             // used to save FPS when its standing off screen
    /// <summary>
    /// Only currentEqualsNext writes the value that drives the looping animation, which is prefix +
    /// currentState, so every state name here must match a clip name.
    /// </summary>
    public string currentState = "alert";       // which anim to check for when the current one has ended
    /// <summary>
    /// Behaviours set this each frame; playTransition compares it with currentState to decide
    /// whether a change is pending.
    /// </summary>
    public string nextState = "alert";          // which anim to check for next if the state requires a transition
    /// <summary>
    /// Counts down the seconds spent hanging invisible above the screen during an attack;
    /// resetAttackTimer fills it with 1.0 to 4.0 once the leap clears the screen top.
    /// </summary>
    public float attackTimer = 0.0f;            // how long it attacks for
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------


    //HANDLING TRAPS
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    public bool trapForYou = false;             // determines whether or not this muon has been set up to get a trap
    /// <summary>
    /// Taken from globals.trap in Update and cleared there, so at most one creature holds a given
    /// trap.
    /// </summary>
    private GameObject trap;                    // used to store the trap this muon will trigger if they get the chance to
    /// <summary>
    /// Stops handleOnScreen from turning the creature around again on every frame while the turn
    /// clip plays; doneTurning clears it.
    /// </summary>
    public bool trapTurn = false;               // used to make sure the muon turns around when its time to 
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    

    //INDEX
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    public int myMuonIndex;                     // the unique index for this muon
    public int myEnemyIndex;                    // the unique index for this enemy
    public string enemyType;                    // used to determine what enemies get realized/rendered on muonzone loading
    public string prefix;                       // all muon animations begin with this, saves duplicating code for other animal anims
    public int cloudToAttack;                   // the number of the cloud it should attack
    public string cloudString;                  // the string that translates to the correct muon anim
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------


    //ANIMATIONS
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    private string[] myAnimations;
    private string[] myTransitions;
    private string[] myIdles;
    private string[] myAlertIdles;
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------


    //TIMERS
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    private float onScreenTimer = 1.0f;         // how long until things get checked if anything has left the screen
    private float idleTimer = 5.0f;             // how long to wait until an idle has been played
    private float alertTimer = 3.0f;            // how long to wait until an alert has been played
    private float minIdleTime = 2.0f;           // the minimum time between idle animations
    private float maxIdleTime = 4.0f;           // the maximum time between idle animations
    private float maxAlertTime = 1.0f;          // the maximum time between alert idle animations
    private float minAlertTime = 0.0f;          // the minimum time between alert idle animations
    private float minAttackTime = 1.0f;         // the minimum time for attacking
    private float maxAttackTime = 4.0f;         // the maximum time for attacking
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------


    //MOVEMENT
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    private float attackVelocity = 0.0f;        // the physics velocity
    private float retreatVelocity;              // the velocity when retreating
    public bool isCaught = false;               // flag for if this is currently under the pincers
    private float attackAcceleration = 10;      // how quickly the velocity should grow
    private float maxAttackVelocity = 500;      // the maximum velocity the attack should reach
    public bool isDead = false;                 // this is true once it has died
    public bool isChewing = false;              // this is used to check if a feast anim has already started
    public bool readyToAttack = false;          // this is used for setting new positions for attacking
    public bool isAttacking = false;            // this is a good flag to check if the SC should be hurt if they touch it
    public bool isEating = false;               // this is used to check if that anim was triggered, so it doesn't keep playing it
    public bool isFalling = false;              // used to start the dying sequence
    public bool bob;
    /// <summary>
    /// Vertical offset added to realPosition while leaping; zero on the ground.
    /// </summary>
    private float leapHeight = 0;               // the height that it is currently leaping at
    private float deadAlpha = 0;                // the alpha of the dead effect
    private float deadY = 0;                    // the cached uncorrupted Y
    /// <summary>
    /// Keeps the dead effect's resting local Y, so dying can add its rise on top without piling up
    /// offsets frame after frame.
    /// </summary>
    private Vector3 vectorToTarget = Vector3.zero;  // a vector towards the new position
    private Vector3 vectorVelocity = Vector3.zero;  // the real change in position this frame
    private Vector3 targetPosition = Vector3.zero;  // the position where the attack has headed too
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------


    //CONSTANTS
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    private float deadScale = 64;                   // the scale applied to the dead effect
    /// <summary>
    /// Caps how far a landing may drift sideways from startPosition. attack also lets a new attack
    /// start up to 128 units past this cap.
    /// </summary>
    private float maxXDistanceFromStart = 512;      // the furthest distance from the start position it can land
    private float targetRange3X = 1024;
    private float targetRange3Y = 768;             // this is the muon range where it becomes alert
    private float targetRange2X = 512;
    private float targetRange2Y = 128;             // this is the muon range where line of sights work to trigger the attack
    private float targetRange1X = 256;
    private float targetRange1Y = 128;             // this is the muon range where line of sights work to trigger the feast
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------


    //BOOLEANS
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    private bool idlePlaying = false;           // used to stop and prevent idle loop goofing up the muon positioning
    private bool transitionPlaying = false;     // used to stop and prevent transition loop goofing up the muon positioning
    private bool turnAnimationExists = true;    // a few of the muon types, like dragon and condor, don't have a turn
    private bool scIsToTheRight;                // used to see if he has to turn around
    private bool facingRight = false;           // used to tell if the muon is facing left or right
    private bool addedSelfToCount = false;      // used to make sure it is only set up once each time it comes on screen
    /// <summary>
    /// The three range flags are recomputed by checkTargetRange every on-screen frame. Range 1 lies
    /// inside range 2 on both axes, and range 2 inside range 3, so the closest box also sets the
    /// wider flags.
    /// </summary>
    private bool targetInRange1;                // used to enable attacking
    private bool targetInRange2;                // used to enable attacking
    private bool targetInRange3;                // used to enable attacking
    public bool isVisible = true;               // used to check if the animation should be drawn or not, the caught muons have a transparent line anim
    public bool attackStarted = false;          // flag to check if the attack flying it up phase has started
    public bool attackEnded = false;            // flag to check if the attack flying it down phase has ended
    private bool hitBySC = false;               // flag for when the character has struck the muon
    public bool atMax = false;                  // flag for when the last landing was clamped to the max distance from start
    /// <summary>
    /// Set to 5 in Start. wasHit subtracts the hit's power, and the creature dies at zero or below.
    /// </summary>
    public int hitPoints;                       // the number of times it can be hit before it dies permanently -also meaning it drops a lepton
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------


    //POSITIONING
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------
    private Vector3 realPosition = Vector3.zero;    // corrupted position
    /// <summary>
    /// Captured from the transform each frame until the game starts, so placing the object in the
    /// editor decides its home.
    /// </summary>
    private Vector3 startPosition = Vector3.zero;   // the starting position
    //---------------------------------------------------------------------------------------------------------------------------------------------------------------------------------


    void Start()
    {
        // Looks up the character, cloud and camera by scene object name, so objects called
        // Character, CloudObject and Camera must exist before this runs.
        fxPlayer = gameObject.AddComponent<AudioSource>();
        fxPlayer.volume = globals.soundLevel;
        scObject = GameObject.Find("Character");
        sc = scObject.GetComponent<RaycastCharacterController>();
        anim = GetComponent<tk2dAnimatedSprite>();
        qc = GameObject.Find("Character").GetComponentInChildren<QuarkCommander>();
        cloud = GameObject.Find("CloudObject").GetComponent<CloudObjectScript>();
        camera = GameObject.Find("Camera").GetComponent<tk2dCamera>();
        enemyType = "MUON";
        // Every clip name is built as prefix plus a state, transition or idle name, e.g. "mon_" +
        // "alert" gives "mon_alert".
        prefix = "mon_";
        hitPoints = 5;
        myAnimations = new[]
        {
            "attack",
            "alert",
            "attackend",
            "attackstart",
            "catch",
            "catchbottom",
            "catchdown",
            "catchtop",
            "catchup",
            "chewbottom",
            "chewdown",
            "chewtop",
            "chewup",
            "dead",
            "f",
            "getup",
            "hithard",
            "hitsoft",
            "off",
            "turn",
            "dance",
            "dance2",
        };
        // playTransition looks in this list for currentState + "to" + nextState; a pair that is
        // not listed switches state at once without a linking clip.
        myTransitions = new[]
        {
            "alerttof",
            "alerttoasleep",
            "alerttoattack",
            "asleeptoalert",
            "attacktoalert",
            "attacktof",
            "ftoalert",
            "ftoattack",
            "offtoalert",
        };
        myIdles = new[]
        {
            "idle1",
            "idle2",
        };
        myAlertIdles = new[]
        {
            "growl1",
            "growl2",
            "growl3",
        };
        // Lets faceRight play the turn clip; with false, facing would flip without an animation.
        turnAnimationExists = true;
        anim.Play();
        // currentState starts as "alert", so this draws the 0 to 1 second alert range rather than
        // the 2 to 4 second sleep range.
        resetIdleTimer();
        resetAlertTimer();
        deadEffect = null;
    }


    // sets the volume depending on how far away the SC is
    void checkVolume()
    {
        // Volume falls off in a straight line between the two radii. Example: distance 728 gives
        // (1200 - 728) / (1200 - 256) = 472 / 944 = 0.5.
        float distance = (scObject.transform.position - transform.position).magnitude;
        if (distance < innerDistance)
        {
            volumeLevel = 1;
        }
        else if (distance > outerDistance)
        {
            volumeLevel = 0;
        }
        else
        {
            volumeLevel = (outerDistance - distance) / (outerDistance - innerDistance);
        }
    }


    void playFX(string sound)
    {
        if (!globals.gameStarted)
        {
            return;
        }

        // The distance volume is applied on every call, including the null call that only stops a
        // looping sound.
        fxPlayer.volume = globals.soundLevel * volumeLevel;
        // A null sound means silence: it stops any looping clip and clears currentSound, so the
        // next request of any sound will play again.
        if (sound == null)
        {
            if (fxPlayer.loop)
            {
                fxPlayer.Stop();
                fxPlayer.loop = false;
            }
            currentSound = "NOTHING";
            return;
        }

        // Asking again for the sound that was last started does nothing. This is what lets callers
        // request SLEEP every frame without restarting it, and the same sound can only play again
        // after a different one or a null call.
        if (currentSound.Equals(sound))
        {
            return;
        }

        fxPlayer.loop = false;
        bool shouldPlay = true;
        AudioClip clip;
        if (sound == "LANDDIE")
        {
            clip = (AudioClip)Resources.Load("Sound/Effects/Animal/MuonLandDie2");
        }
        else if (sound == "LAND")
        {
            clip = (AudioClip)Resources.Load("Sound/Effects/Animal/MuonLand");
        }
        else if (sound == "JUMP")
        {
            clip = (AudioClip)Resources.Load("Sound/Effects/Animal/MuonJump");
        }
        else if (sound == "EAT")
        {
            clip = (AudioClip)Resources.Load("Sound/Effects/Animal/MuonEat");
        }
        else if (sound == "GROWL")
        {
            // The int overload of Random.Range excludes its upper bound, so this picks growl 1 to
            // 6 and the roar below picks 1 or 2.
            clip = (AudioClip)Resources.Load("Sound/Effects/Animal/MuonGrowl" + Random.Range(1, 7));
        }
        else if (sound == "ROAR")
        {
            clip = (AudioClip)Resources.Load("Sound/Effects/Animal/MuonRoar" + Random.Range(1, 3));
        }
        else if (sound == "SLEEP")
        {
            clip = (AudioClip)Resources.Load("Sound/Effects/Animal/MuonSleep");
        }
        else if (sound == "STAB")
        {
            clip = (AudioClip)Resources.Load("Sound/Effects/Animal/MuonStabEat");
        }
        else if (sound == "BOOM")
        {
            clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Boom");
        }
        else
        {
            clip = null;
            shouldPlay = false;
        }

        if (shouldPlay && clip != null)
        {
            currentSound = sound;
            // Random.Range(0, 5) gives an integer 0 to 4, so pitch is the factor raised to that
            // power: 1.0 at 0, about 1.26 at 4, which varies repeated effects.
            fxPlayer.pitch = Mathf.Pow(1.05946f, (float)Random.Range(0, 5));
            if (fxPlayer.loop)
            {
                fxPlayer.clip = clip;
                fxPlayer.Play();
            }
            else
            {
                fxPlayer.PlayOneShot(clip);
            }
        }
    }


    void Update()
    {
        // Volume is refreshed even while paused or before the game starts, so it is current
        // whenever playFX runs.
        checkVolume();
        if (!globals.gameStarted)
        {
            startPosition = transform.position;
            realPosition = startPosition;
        }
        else
        {
            // A zero realPosition is taken to mean no home has been recorded yet, and the current
            // transform is used as home.
            if (realPosition == Vector3.zero)
            {
                startPosition = transform.position;
                realPosition = startPosition;
            }
            if (!globals.paused)
            {
                // Dying takes priority over everything else, so a falling or dead creature no
                // longer reacts to the screen, targets or hits.
                if (isFalling || isDead)
                {
                    dying();
                }
                else if (isOnScreen)
                {
                    handleOnScreen();
                }
                else
                {
                    handleOffScreen();
                }
            }
        }

        // A creature marked for a trap claims the global trap once it is on offer, and clears
        // globals.trap and trapOn so no other creature takes it.
        if (trapForYou && trap == null)
        {
            if (globals.trapOn && globals.trap != null)
            {
                Debug.Log("Muon just assigned a trap");
                trap = globals.trap;
                globals.trap = null;
                globals.trapOn = false;
            }
            Debug.Log("Got trap");
        }
    }


    /// <summary>
    /// A priority chain runs each on-screen frame: held in a net does nothing, a hit only continues
    /// an attack already in flight, and a running attack always finishes. Otherwise the first match
    /// wins: decoy dance, trap turn, staying asleep, feeding, then attack, alert or sleep by range.
    /// playTransition runs last so any nextState set here is committed in the same frame.
    /// </summary>
    void handleOnScreen()
    {
        // Ranges are measured against the cloud, not the character, so the cloud's position
        // decides whether the creature wakes, leaps or feeds.
        checkTargetRange(cloud.gameObject);
        if (isCaught)
        {
            // held in the net, nothing to do
        }
        else if (hitBySC)
        {
            if (isAttacking)
            {
                attack();
            }
        }
        else if (isAttacking)
        {
            attack();
        }
        else
        {
            if (globals.decoyOn)
            {
                if (!anim.IsPlaying(prefix + "dance2"))
                {
                    anim.Play(prefix + "dance2");
                }
            }
            else if (!globals.decoyOn && anim.IsPlaying(prefix + "dance2"))
            {
                currentState = "alert";
                alert();
            }
            else if (trapForYou && trap != null)
            {
                // Waits until the trap reports it has started, then turns around once. When the
                // turn clip ends, doneTurning triggers the trap and applies the hit.
                if (!isAttacking && trap.GetComponent<BaseScript>().started && !trapTurn)
                {
                    Debug.Log("turn into the trap");
                    faceRight(!facingRight);
                    trapTurn = true;
                }
            }
            else if (currentState.Equals("f") && scIsBeingSneaky())
            {
                asleep();
            }
            else if ((targetInRange1 && !isAttacking) || isEating || isChewing)
            {
                feast();
            }
            else
            {
                cloudString = "nothing";
                if (targetInRange2 || isAttacking)
                {
                    attack();
                }
                else if (targetInRange3)
                {
                    alert();
                }
                else
                {
                    asleep();
                }
            }
            playTransition();
        }
    }


    /// <summary>
    /// Returns the home position, not the current one, so callers get the spot the creature lands
    /// back on after attacks.
    /// </summary>
    public Vector3 getGroundPosition()
    {
        return startPosition;
    }


    void asleep()
    {
        nextState = "f";
        checkIdle();
        // Repeated calls each frame are harmless because playFX ignores a repeat of the current
        // sound.
        playFX("SLEEP");
    }


    void alert()
    {
        // The first call only asks for the alert state. Facing the character and alert idles start
        // once a later frame sees currentState already set to alert.
        if (!currentState.Equals("alert"))
        {
            nextState = "alert";
        }
        else
        {
            faceObject(scObject);
            checkIdle();
        }
    }


    // the hit animations own the complete delegate until they are done
    bool canReplaceCompleteDelegate()
    {
        return anim.animationCompleteDelegate != new tk2dAnimatedSprite.AnimationCompleteDelegate(hitDead)
            && anim.animationCompleteDelegate != new tk2dAnimatedSprite.AnimationCompleteDelegate(doneHit);
    }


    /// <summary>
    /// Asks for the attack state and arms the attack flags; currentEqualsNext arms the same flags
    /// when the state change is committed.
    /// </summary>
    void startAttack()
    {
        nextState = "attack";
        attackTimer = 0.5f;
        isAttacking = true;
        attackStarted = false;
        attackEnded = false;
        isChewing = false;
    }


    /// <summary>
    /// Four phases picked by state and flags: request the attack state, rise off screen, hang and
    /// then drop onto a target, and finally reset and choose between feeding and going back to
    /// alert.
    /// </summary>
    void attack()
    {
        if (!currentState.Equals("attack") && !hitBySC)
        {
            // After a landing was clamped to the edge, a new attack starts only if the cloud has
            // come back within 640 units of home. Otherwise the creature gives up and goes alert
            // rather than leaping at the limit again.
            if (atMax)
            {
                if (Mathf.Abs(cloud.transform.position.x - startPosition.x) < maxXDistanceFromStart + 128)
                {
                    atMax = false;
                    startAttack();
                }
                else
                {
                    nextState = "alert";
                    attackTimer = 0;
                    isAttacking = false;
                }
            }
            else
            {
                startAttack();
            }
        }
        else if (!attackStarted)
        {
            // leaping up off the screen
            if (!anim.IsPlaying(prefix + "attackstart"))
            {
                playFX("JUMP");
                anim.Play(prefix + "attackstart");
                if (canReplaceCompleteDelegate())
                {
                    anim.animationCompleteDelegate = null;
                }
            }
            // Speed grows by 10 each frame and is added to the height, so the height after n
            // frames is 10·n(n+1)/2 (10, 30, 60, 100 ...). This depends on frame count, not
            // elapsed time.
            attackVelocity += attackAcceleration;
            leapHeight += attackVelocity;
            transform.position = realPosition + new Vector3(0, leapHeight, 0);
            // Once the leap clears the screen height, the hang time is drawn at random from 1.0 to
            // 4.0 seconds.
            if (leapHeight > globals.OverrideScreenHeight)
            {
                attackStarted = true;
                resetAttackTimer();
            }
        }
        else if (!attackEnded)
        {
            if (attackTimer > 0)
            {
                // hanging off screen
                anim.color = Color.clear;
                attackTimer -= Time.deltaTime;
                leapHeight = globals.OverrideScreenHeight;
                transform.position = realPosition + new Vector3(0, leapHeight, 0);
            }
            else
            {
                // coming down on the target
                realPosition = startPosition;
                bool landingOnDome = false;
                bool landingOnTrap = false;
                // The landing target, in priority order: the character when it is inside a dome,
                // the creature's own home when it holds a trap, otherwise the cloud.
                if (qc.currentDTT != null)
                {
                    realPosition.x = scObject.transform.position.x;
                    landingOnDome = true;
                }
                else if (trapForYou && trap != null)
                {
                    realPosition.x = startPosition.x;
                    landingOnTrap = true;
                }
                else
                {
                    realPosition.x = cloud.transform.position.x;
                }

                // Clamps the landing to 512 units either side of home. Example: home x 1000 and
                // target x 1700 lands at 1512 and sets atMax.
                if (Mathf.Abs(realPosition.x - startPosition.x) > maxXDistanceFromStart)
                {
                    if (realPosition.x < startPosition.x)
                    {
                        realPosition.x = startPosition.x - maxXDistanceFromStart;
                    }
                    else
                    {
                        realPosition.x = startPosition.x + maxXDistanceFromStart;
                    }
                    atMax = true;
                }
                else
                {
                    atMax = false;
                }

                anim.color = Color.white;
                if (!anim.IsPlaying(prefix + "attackend"))
                {
                    anim.Play(prefix + "attackend");
                    if (canReplaceCompleteDelegate())
                    {
                        anim.animationCompleteDelegate = null;
                    }
                    playFX("LAND");
                }
                faceObject(cloud.gameObject);

                // Falls a tenth of the screen height each frame, so the descent from the hang
                // height always takes ten frames.
                leapHeight -= globals.OverrideScreenHeight / 10f;
                if (leapHeight <= 0)
                {
                    leapHeight = 0;
                    rigidbody.velocity = Vector3.zero;
                    globals.cameraShake2 = true;
                    attackEnded = true;
                    isAttacking = false;
                    // Landing on a dome costs 5 hit points, which with the starting 5 is enough to
                    // kill, and bounces the creature up with gravity on.
                    if (landingOnDome)
                    {
                        if (!isDead)
                        {
                            wasHit(5);
                            realPosition.y = scObject.transform.position.y + 32;
                            rigidbody.useGravity = true;
                            rigidbody.velocity = new Vector3(0, 500, 0);
                            qc.currentDTT.GetComponent<DomeScript>().bump();
                            Debug.Log("hit a dome");
                            playFX("LANDDIE");
                        }
                    }
                    else if (landingOnTrap)
                    {
                        // Landing on its own trap fires the trap, releases the trap assignment on
                        // both scripts and costs 3 hit points.
                        if (!isDead)
                        {
                            rigidbody.useGravity = true;
                            rigidbody.velocity = new Vector3(0, 200, 0);
                            trap.GetComponent<BaseScript>().trigger();
                            trapForYou = false;
                            GetComponent<EnemyScript>().hasBeenAssignedTrap = false;
                            trapTurn = false;
                            Debug.Log("hit a trap");
                            playFX("LANDDIE");
                            wasHit(3);
                        }
                    }
                    else if (Mathf.Abs((scObject.transform.position - transform.position).magnitude) < 128)
                    {
                        if (qc.currentTTT != null)
                        {
                            // Clamping the raw X difference gives the sign of the push, -1 or 1,
                            // and is 0 only when the two share the same X.
                            float direction = Mathf.Clamp(scObject.transform.position.x - transform.position.x, -1, 1);
                            qc.currentTTT.rigidbody.velocity += new Vector3(1000 * direction, 500, 0);
                        }
                        else
                        {
                            globals.hurtSC(3);
                        }
                    }

                    // Since playFX ignores a repeat of the current sound, the boom plays once
                    // whether or not tiles were destroyed: the second call only matters when the
                    // first did not run.
                    if (GameObject.Find("Level").GetComponentInChildren<TileCreationScript>().explodeXY(realPosition.x, realPosition.y + 32, 1))
                    {
                        playFX("BOOM");
                    }
                    playFX("BOOM");
                }
                // Velocity is zeroed after placing the transform, so this frame's position is not
                // moved on by the physics body.
                transform.position = realPosition + new Vector3(0, leapHeight, 0);
                rigidbody.velocity = Vector3.zero;
            }
        }
        else
        {
            hitBySC = false;
            Debug.Log("END OF ATTACK hit=" + hitBySC);
            // If the landing is off the cloud by more than 128 horizontally or 64 vertically, the
            // creature goes alert. Otherwise isEating makes the next frame's handleOnScreen choose
            // feast.
            if (Mathf.Abs(cloud.transform.position.x - realPosition.x) > 128 || Mathf.Abs(cloud.transform.position.y - realPosition.y) > 64)
            {
                nextState = "alert";
                playTransition();
            }
            else
            {
                isEating = true;
            }
            attackEnded = false;
            attackStarted = false;
            isChewing = false;
            leapHeight = 0;
            attackVelocity = 0;
            isAttacking = false;
        }
    }


    /// <summary>
    /// Feeding runs only in the attack state and only once per catch: isChewing blocks re-entry
    /// until doneChewing clears it, and a pending turn, via transitionPlaying, also delays the
    /// catch.
    /// </summary>
    void feast()
    {
        if (!currentState.Equals("attack"))
        {
            nextState = "attack";
            isChewing = false;
            return;
        }

        if (isChewing)
        {
            return;
        }

        faceObject(cloud.gameObject);
        if (transitionPlaying)
        {
            return;
        }

        cloudString = "nothing";
        chooseQuarkTarget();
        cloud.scareCloud(true);
        // When a quark was chosen, it is eaten and removed from its cloud, and the
        // direction-specific catch clip plays.
        if (cloudToAttack != globals.NoQ)
        {
            CloudQuarkScript quark = quarkTarget.GetComponentInChildren<CloudQuarkScript>();
            if (quark != null)
            {
                quark.eat();
                cloud.removeQuarkFromCloud(cloudToAttack);
                playFX("QUARK");
            }
            // cloudString picks the clip, e.g. "bottom" gives "mon_catchbottom", so every suffix
            // chooseQuarkTarget can set needs a matching catch and chew clip.
            if (!anim.IsPlaying(prefix + "catch" + cloudString))
            {
                playFX("STAB");
                anim.Play(prefix + "catch" + cloudString);
            }
            if (canReplaceCompleteDelegate())
            {
                anim.animationCompleteDelegate = doneCatching;
            }
            isChewing = true;
        }
        else
        {
            // With no quark in reach the plain catch clip is used, and it can snare the character
            // if they stand within 192 horizontally and 128 vertically of the creature.
            if (!anim.IsPlaying(prefix + "catch"))
            {
                playFX("STAB");
                anim.Play(prefix + "catch");
                if (canReplaceCompleteDelegate())
                {
                    anim.animationCompleteDelegate = doneCatching;
                }
                float xDistance = scObject.transform.position.x - transform.position.x;
                float yDistance = scObject.transform.position.y - transform.position.y;
                if (Mathf.Abs(xDistance) < 192 && Mathf.Abs(yDistance) < 128)
                {
                    if (qc.currentTTT != null)
                    {
                        float direction = Mathf.Clamp(xDistance, -1, 1);
                        qc.currentTTT.rigidbody.velocity += new Vector3(300 * direction, 300, 0);
                    }
                    else if (qc.currentDTT != null)
                    {
                        wasHit(1);
                    }
                    else
                    {
                        // The caughtByMuon flag keeps one catch from throwing the character more
                        // than once; the jump goes away on the side the character is already on.
                        NewAnimScript scAnim = GameObject.Find("Character").GetComponentInChildren<NewAnimScript>();
                        if (!scAnim.caughtByMuon)
                        {
                            bool jumpRight = false;
                            if (xDistance > 0)
                            {
                                jumpRight = true;
                            }
                            GameObject.Find("Character").GetComponentInChildren<MobileInput>().JUMPAWAY(jumpRight, 1);
                            scAnim.caughtByMuon = true;
                        }
                    }
                }
            }
            isChewing = true;
        }
    }


    /// <summary>
    /// Called when a catch clip ends. It plays the matching chew clip after a quark catch, or a
    /// random growl 1 to 3 otherwise, and hands completion to doneChewing so feeding can repeat.
    /// </summary>
    void doneCatching(tk2dAnimatedSprite sprite, int clipId)
    {
        if (!cloudString.Equals(string.Empty) && !cloudString.Equals("nothing"))
        {
            if (!anim.IsPlaying(prefix + "chew" + cloudString))
            {
                anim.Play(prefix + "chew" + cloudString);
            }
        }
        else
        {
            int growl = Random.Range(1, 4);
            if (!anim.IsPlaying(prefix + "growl" + growl))
            {
                anim.Play(prefix + "growl" + growl);
            }
        }
        if (canReplaceCompleteDelegate())
        {
            anim.animationCompleteDelegate = doneChewing;
        }
    }


    /// <summary>
    /// Ends one bite: clearing isChewing lets feast start the next catch on a later frame.
    /// </summary>
    void doneChewing(tk2dAnimatedSprite sprite, int clipId)
    {
        nextState = "attack";
        isChewing = false;
    }


    void setQuarkTargetToSC()
    {
        Debug.Log("Attack SC");
        quarkTarget = scObject;
        cloudString = string.Empty;
        cloudToAttack = globals.NoQ;
    }


    /// <summary>
    /// Picks a random quark type whose last object in the cloud is within 64 units vertically of
    /// the creature and whose global and cloud counts are positive. When none qualify, the
    /// character becomes the target.
    /// </summary>
    void chooseQuarkTarget()
    {
        int candidateCount = 0;
        int[] candidates = new int[(int)globals.qTypes.TOTAL];
        for (int i = 0; i < (int)globals.qTypes.TOTAL; i++)
        {
            if (globals.quarkCount[i] > 0 && cloud.numberOfQuarksInCloud[i] > 0 && cloud.QuarkObjectsInCloud[i][cloud.numberOfQuarksInCloud[i] - 1] != null)
            {
                GameObject quark = cloud.QuarkObjectsInCloud[i][cloud.numberOfQuarksInCloud[i] - 1];
                if (Mathf.Abs(quark.transform.position.y - transform.position.y) < 64)
                {
                    // Candidates are packed to the front of the array, so only the first
                    // candidateCount entries are valid for the random pick.
                    candidates[candidateCount++] = i;
                }
            }
        }

        if (candidateCount == 0)
        {
            setQuarkTargetToSC();
            return;
        }

        cloudToAttack = candidates[Random.Range(0, candidateCount)];
        // Only the four known types map to a clip suffix; any other index falls back to targeting
        // the character.
        if (cloudToAttack == globals.BottomQ)
        {
            Debug.Log("Attack Bottom Cloud");
            cloudString = "bottom";
        }
        else if (cloudToAttack == globals.DownQ)
        {
            Debug.Log("Attack Down Cloud");
            cloudString = "down";
        }
        else if (cloudToAttack == globals.TopQ)
        {
            Debug.Log("Attack Top Cloud");
            cloudString = "top";
        }
        else if (cloudToAttack == globals.UpQ)
        {
            Debug.Log("Attack Up Cloud");
            cloudString = "up";
        }
        else
        {
            setQuarkTargetToSC();
            return;
        }
        // The target is the most recent object added for that type, the one at index count - 1.
        quarkTarget = cloud.QuarkObjectsInCloud[cloudToAttack][cloud.numberOfQuarksInCloud[cloudToAttack] - 1];
    }


    void checkQuarkTarget()
    {
        if (cloudToAttack == globals.BottomQ && cloud.numberOfQuarksInCloud[cloudToAttack] == 0)
        {
            cloudToAttack = globals.NoQ;
        }
        if (cloudToAttack == globals.DownQ && cloud.numberOfQuarksInCloud[cloudToAttack] == 0)
        {
            cloudToAttack = globals.NoQ;
        }
        if (cloudToAttack == globals.TopQ && cloud.numberOfQuarksInCloud[cloudToAttack] == 0)
        {
            cloudToAttack = globals.NoQ;
        }
        if (cloudToAttack == globals.UpQ && cloud.numberOfQuarksInCloud[cloudToAttack] == 0)
        {
            cloudToAttack = globals.NoQ;
        }
        if (cloudToAttack == globals.NoQ)
        {
            chooseQuarkTarget();
        }
    }


    void checkTargetRange(GameObject target)
    {
        targetInRange1 = false;
        targetInRange2 = false;
        targetInRange3 = false;

        // Distances are taken from the grounded position, so a leaping creature still judges range
        // from where it stands.
        Vector3 toTarget = target.transform.position - realPosition;
        bool wallInTheWay = theresAWallBetweenMeAndThisPosition(target.transform.position);
        float xDistance = Mathf.Abs(toTarget.x);
        float yDistance = Mathf.Abs(toTarget.y);
        // Every range also requires the target to be above the creature, toTarget.y > 0, and no
        // tile between them. Off screen all three stay false.
        if (isOnScreen && !wallInTheWay)
        {
            targetInRange1 = xDistance < targetRange1X && yDistance < targetRange1Y && toTarget.y > 0;
            targetInRange2 = xDistance < targetRange2X && yDistance < targetRange2Y && toTarget.y > 0;
            targetInRange3 = xDistance < targetRange3X && yDistance < targetRange3Y && toTarget.y > 0;
        }
    }


    /// <summary>
    /// Sneaky means the character is stopped horizontally, walking or crouching. Being in the air
    /// always counts as not sneaky.
    /// </summary>
    bool scIsBeingSneaky()
    {
        bool sneaky = sc.pubVel.x == 0 || sc.state == CharacterState.WALKING || globals.crouchPressed || globals.crouchForced;
        if (sc.state == CharacterState.AIRBORNE)
        {
            sneaky = false;
        }
        return sneaky;
    }


    /// <summary>
    /// hitBySC acts as a latch: a second hit is ignored until a hit callback or the end of the
    /// attack clears it. A fatal hit plays hithard and hands over to hitDead. A non-fatal hit plays
    /// hitsoft only when the creature is not attacking, and hits during an attack are dropped after
    /// taking the hit points.
    /// </summary>
    public void wasHit(int power)
    {
        Debug.Log("HIT BY SC!");
        if (hitBySC)
        {
            return;
        }

        hitBySC = true;
        // Example: 5 hit points, a dome landing of 5 leaves 0 and kills; a trap landing of 3
        // leaves 2.
        hitPoints -= power;
        Debug.Log("HIT BY SC! power = " + hitPoints);
        if (hitPoints <= 0)
        {
            gameObject.GetComponent<EnemyScript>().isDead = true;
            if (!anim.IsPlaying(prefix + "hithard"))
            {
                anim.Play(prefix + "hithard");
                playFX("LANDDIE");
            }
            // Drops the sprite back to the ground so the death clip plays where the creature
            // stands.
            transform.position = realPosition;
            isAttacking = false;
            isEating = false;
            anim.animationCompleteDelegate = hitDead;
            // transitionPlaying blocks playTransition until the hit clip's callback clears it, so
            // state changes wait for the reaction to finish.
            transitionPlaying = true;
        }
        else if (!isAttacking)
        {
            if (!anim.IsPlaying(prefix + "hitsoft"))
            {
                anim.Play(prefix + "hitsoft");
                Debug.Log("HITSOFT hit=" + hitBySC);
            }
            anim.animationCompleteDelegate = doneHit;
            isEating = false;
            transitionPlaying = true;
        }
        else
        {
            hitBySC = false;
        }
    }


    /// <summary>
    /// A creature that survives a soft hit counter-attacks at once: it is put straight into the
    /// attack state, skipping any transition, with the leap flags reset.
    /// </summary>
    void doneHit(tk2dAnimatedSprite sprite, int clipId)
    {
        anim.animationCompleteDelegate = null;
        isAttacking = true;
        attackStarted = false;
        attackEnded = false;
        isChewing = false;
        transitionPlaying = false;
        attackTimer = 0;
        nextState = "attack";
        currentState = "attack";
        hitBySC = false;
        Debug.Log("DONE HIT hit=" + hitBySC);
    }


    /// <summary>
    /// Starts the death sequence: isFalling makes Update call dying from the next frame on.
    /// </summary>
    void hitDead(tk2dAnimatedSprite sprite, int clipId)
    {
        isAttacking = false;
        isEating = false;
        nextState = "dead";
        transitionPlaying = false;
        isFalling = true;
        hitBySC = false;
        Debug.Log("HITDEAD hit=" + hitBySC);
    }


    /// <summary>
    /// Casts from 64 units above the creature's pivot toward the position, with Z flattened to zero
    /// so only the 2D direction counts. Any tile hit, breakable or not, counts as a wall.
    /// </summary>
    bool theresAWallBetweenMeAndThisPosition(Vector3 otherPos)
    {
        Vector3 origin = transform.position;
        origin += new Vector3(0, 64, 0);
        Vector3 direction = otherPos - origin;
        direction.z = 0;
        float distance = direction.magnitude;
        foreach (RaycastHit hit in Physics.RaycastAll(origin, direction, distance))
        {
            if (hit.collider.tag.Equals("unBreakableTile") || hit.collider.tag.Equals("breakableTile"))
            {
                return true;
            }
        }
        return false;
    }


    void faceObject(GameObject myObject)
    {
        if (myObject != null)
        {
            faceRight(targetIsToTheRight(myObject.transform.position));
        }
    }


    void facePosition(Vector3 myTarget)
    {
        faceRight(targetIsToTheRight(myTarget));
    }


    bool targetIsToTheRight(Vector3 myTarget)
    {
        // Equal X counts as to the right.
        return myTarget.x >= transform.position.x;
    }


    /// <summary>
    /// The sprite is flipped on every change of facing. The turn clip plays only when the creature
    /// is not attacking and is not already turning, and its end runs doneTurning, which moves the
    /// state to alert or springs a trap.
    /// </summary>
    void faceRight(bool right)
    {
        if (right != facingRight)
        {
            facingRight = right;
            if (turnAnimationExists && !isAttacking && !anim.IsPlaying(prefix + "turn"))
            {
                transitionPlaying = true;
                anim.Play(prefix + "turn");
                anim.animationCompleteDelegate = doneTurning;
            }
            anim.FlipX();
        }
    }


    /// <summary>
    /// Stops the sprite every frame while off screen and keeps nextState at off. The cloud is
    /// un-scared once, on the first frame after leaving a non-off state.
    /// </summary>
    void handleOffScreen()
    {
        anim.Stop();
        if (!currentState.Equals("off"))
        {
            cloud.scareCloud(false);
        }
        nextState = "off";
        hitBySC = false;
        onScreenTimer -= Time.deltaTime;
        if (onScreenTimer <= 0)
        {
            // After the first check, visibility is polled every half second instead of every
            // frame.
            onScreenTimer = 0.5f;
            checkIfOnScreen();
        }
    }


    void checkIfOnScreen()
    {
        // The view is a rectangle starting at the camera position and spanning the native
        // resolution, widened by 75 on each side. Example: camera x 0 and width 1024 counts x from
        // -75 to 1099 as on screen.
        float margin = 75;
        Vector3 cameraPosition = camera.transform.position;
        isOnScreen = cameraPosition.x - margin < transform.position.x
            && transform.position.x < cameraPosition.x + camera.nativeResolutionWidth + margin
            && cameraPosition.y - margin < transform.position.y
            && transform.position.y < cameraPosition.y + camera.nativeResolutionHeight + margin;

        Vector3 toSC = scObject.transform.position - transform.position;
        scIsToTheRight = toSC.x > 0;
        if (isOnScreen)
        {
            // addedSelfToCount records the last visibility seen, so entering the view asks for the
            // sleep state once and leaving it resets the creature once.
            if (!addedSelfToCount)
            {
                addedSelfToCount = true;
                nextState = "f";
            }
        }
        else if (addedSelfToCount)
        {
            addedSelfToCount = false;
            nextState = "off";
            resetEverything();
        }
    }


    /// <summary>
    /// Returns the creature to a quiet off-screen state: it clears hit, attack, idle and transition
    /// flags and timers, then commits "off" through playTransition.
    /// </summary>
    void resetEverything()
    {
        hitBySC = false;
        Debug.Log("RESET EVERYTHING hit=" + hitBySC);
        readyToAttack = false;
        isAttacking = false;
        nextState = "off";
        idlePlaying = false;
        transitionPlaying = false;
        attackVelocity = 0;
        resetIdleTimer();
        resetAlertTimer();
        attackTimer = 0;
        playTransition();
        targetInRange1 = false;
        targetInRange2 = false;
        targetInRange3 = false;
    }


    /// <summary>
    /// Runs every frame once falling or dead. The first call marks death and draws a random scale.
    /// After that the effect is created, then grows and rises while fading in, overshooting by 10
    /// percent, and then snaps to its final size and height.
    /// </summary>
    void dying()
    {
        isAttacking = false;
        if (!isDead)
        {
            globals.cameraShake1 = true;
            // The int Random.Range(75, 100) gives 75 to 99, so the factor runs from 0.75 to 0.99.
            deadScale = Random.Range(75, 100) / 100f;
            gameObject.GetComponent<EnemyScript>().isDead = true;
            isDead = true;
            Debug.Log("dead");
        }
        nextState = "dead";
        playTransition();

        // Example: a factor of 0.8 gives final scale 0.4 and rise 51.2. At full alpha the effect
        // reaches 0.44 and deadY + 56.32, then settles at 0.4 and deadY + 51.2.
        float finalScale = 0.5f * deadScale;
        float finalRise = 64 * deadScale;
        if (deadEffect == null)
        {
            deadEffect = (GameObject)Instantiate(Resources.Load("Effects/DeadEffect"), transform.position, Quaternion.identity);
            deadEffect.transform.localScale = new Vector3(0.01f, 0.01f, 1);
            // Parented to the creature so the effect moves with it, and so the rise can be set in
            // local coordinates.
            deadEffect.transform.parent = transform;
            deadEffect.GetComponent<tk2dAnimatedSprite>().color = new Color(1, 1, 1, 0);
            deadAlpha = 0;
            deadY = deadEffect.transform.localPosition.y;
        }
        else if (deadAlpha < 1)
        {
            // Alpha rises 4 per second, so the fade-in takes about a quarter of a second.
            deadAlpha += Time.deltaTime * 4;
            if (deadAlpha > 1)
            {
                deadAlpha = 1;
            }
            deadEffect.transform.localScale = new Vector3(deadAlpha * finalScale * 1.1f, deadAlpha * finalScale * 1.1f, 1);
            Vector3 effectPosition = deadEffect.transform.localPosition;
            effectPosition.y = deadY + finalRise * deadAlpha * 1.1f;
            deadEffect.transform.localPosition = effectPosition;
            deadEffect.GetComponent<tk2dAnimatedSprite>().color = new Color(1, 1, 1, deadAlpha);
        }
        else if (deadEffect.transform.localScale.x != finalScale)
        {
            deadEffect.transform.localScale = new Vector3(finalScale, finalScale, 1);
            Vector3 effectPosition = deadEffect.transform.localPosition;
            effectPosition.y = deadY + finalRise;
            deadEffect.transform.localPosition = effectPosition;
        }
    }


    /// <summary>
    /// A net has no effect while the creature is mid-attack. Otherwise it is marked caught, which
    /// makes handleOnScreen do nothing, and the rest is finished in a coroutine.
    /// </summary>
    public void caughtInNet()
    {
        if (!isAttacking)
        {
            isCaught = true;
            StartCoroutine(caughtAfterDelay());
        }
    }


    public IEnumerator caughtAfterDelay()
    {
        // Waiting zero seconds moves the rest of the work to a later frame, and isAttacking is
        // checked again after it.
        yield return new WaitForSeconds(0);
        if (!isAttacking)
        {
            isVisible = false;
            anim.color = new Color(0, 0, 0, 0);
            // A living creature only turns invisible and roars inside the net. A dead or falling
            // one is removed from the game's records and destroyed.
            if (!isDead && !isFalling)
            {
                nextState = "alert";
                playFX("ROAR");
            }
            else
            {
                globals.mCache.removeEnemy(transform.position, globals.enemyTypes.MUON, myEnemyIndex);
                globals.totalNumberOfMuons--;
                globals.player.playerData.STATmuonsCollected++;
                if (globals.player.playerData.STATmuonsCollected > 25f)
                {
                    Debug.Log("ACHIEVEMENT 25 muons");
                    Achievements.Unlock(Achievements.EAchievement.HunterHunted);
                }
                globals.muonArray[myMuonIndex] = null;
                // Zone names are matched by their first letter: any zone not starting with L
                // lowers the loose lepton count, and zones starting with B also lower the
                // boson-zone count.
                if (globals.currentZone[0] != 'L')
                {
                    globals.leptonsLoose--;
                }
                if (globals.currentZone[0] == 'B')
                {
                    globals.leptonsInBosonZone--;
                }
                Debug.Log("----------------------- Muon " + myMuonIndex + " Enemy " + myEnemyIndex + " has just been carted off");
                // When the last creature of both kinds is gone, the cleared event fires, and the
                // all-leptons and all-rogues tasks are marked when their loose counts are zero.
                if (globals.totalNumberOfElectrons == 0 && globals.totalNumberOfMuons == 0)
                {
                    GameObject.Find("GUI").GetComponent<QuarkComboTracker>().cleared("leptons");
                    if (globals.leptonsLoose == 0)
                    {
                        globals.taskArray[globals.TASKclearedAllLeptons] = true;
                    }
                    if (globals.gluonsLoose == 0 && globals.leptonsLoose == 0 && globals.bosonsLoose == 0)
                    {
                        Debug.Log("ACHIEVEMENT Absolute Zero");
                        Achievements.Unlock(Achievements.EAchievement.AbsoluteZero);
                        globals.taskArray[globals.TASKclearedAllRogues] = true;
                    }
                    globals.player.saveTasksOnly();
                }
                if (globals.currentZone.Equals("BOS4") && globals.totalNumberOfElectrons <= 0 && globals.totalNumberOfMuons <= 0)
                {
                    globals.taskArray[globals.TASKclearHiggsLeptons] = true;
                    GameObject.Find("Level").GetComponent<TileCreationScript>().updateTaskDetails();
                    globals.player.saveData(false);
                }
                // The effect is a child of this object, but it is destroyed explicitly as well
                // before the object itself.
                Destroy(deadEffect);
                Destroy(gameObject);
            }
        }
    }


    /// <summary>
    /// Brings a living creature back to its grounded position, visible, and plays growl3. When that
    /// clip ends, doneTurning runs, which moves the state to alert unless a trap is assigned.
    /// </summary>
    public void releasedFromNet(Vector3 newPosition)
    {
        if (!isDead)
        {
            isVisible = true;
            transform.position = realPosition;
            anim.color = new Color(1, 1, 1, 1);
            isCaught = false;
            // Blocks checkIdle from starting another idle while the release growl plays;
            // currentEqualsNext clears it.
            idlePlaying = true;
            anim.Play(prefix + "growl3");
            playFX("ROAR");
            anim.animationCompleteDelegate = doneTurning;
        }
    }


    void resetIdleTimer()
    {
        // Sleeping or off-screen creatures wait 2 to 4 seconds between idles; any other state
        // waits 0 to 1. The bounds are scaled by ten and then divided back, and since the float
        // overload of Random.Range is used, the result is any value in that range.
        if (currentState.Equals("f") || currentState.Equals("off"))
        {
            idleTimer = Random.Range(minIdleTime * 10, maxIdleTime * 10) / 10f;
        }
        else
        {
            idleTimer = Random.Range(minAlertTime * 10, maxAlertTime * 10) / 10f;
        }
    }


    void resetAlertTimer()
    {
        alertTimer = Random.Range(minAlertTime * 10, maxAlertTime * 10) / 10f;
    }


    void resetAttackTimer()
    {
        attackTimer = Random.Range(minAttackTime * 10, maxAttackTime * 10) / 10f;
    }


    /// <summary>
    /// Counts the idle timer down. At zero it plays one random idle clip with its sound, and only
    /// one plays at a time, guarded by idlePlaying. doneIdle then commits nextState, which replays
    /// the base clip and resets the timer.
    /// </summary>
    void checkIdle()
    {
        if (idleTimer > 0)
        {
            idleTimer -= Time.deltaTime;
        }
        else if (!idlePlaying)
        {
            if (currentState.Equals("f"))
            {
                if (myIdles.Length > 0)
                {
                    idlePlaying = true;
                    string idleName = prefix + myIdles[Random.Range(0, myIdles.Length)];
                    anim.Play(idleName);
                    anim.animationCompleteDelegate = doneIdle;
                    playFX("GROWL");
                }
            }
            else if (currentState.Equals("alert"))
            {
                if (myAlertIdles.Length > 0)
                {
                    idlePlaying = true;
                    string idleName = prefix + myAlertIdles[Random.Range(0, myAlertIdles.Length)];
                    anim.Play(idleName);
                    anim.animationCompleteDelegate = doneIdle;
                    playFX("ROAR");
                }
                else
                {
                    resetIdleTimer();
                }
            }
            else
            {
                resetIdleTimer();
            }
        }
    }


    /// <summary>
    /// Checks visibility again before committing the state, so a creature that left the screen
    /// during its idle switches to "off" at once.
    /// </summary>
    void doneIdle(tk2dAnimatedSprite sprite, int clipId)
    {
        checkIfOnScreen();
        currentEqualsNext();
    }


    void playTransition()
    {
        // A playing transition, a pending hit, or no change requested all leave the state alone;
        // handleOnScreen calls this every frame, so the change happens once the block lifts.
        if (transitionPlaying || hitBySC || currentState.Equals(nextState))
        {
            return;
        }

        bool transitionExists = false;
        // Example: currentState "f" and nextState "alert" gives "ftoalert", which is listed and
        // plays first. "off" to "f" gives "offtof", which is not listed and switches at once.
        string transitionName = currentState + "to" + nextState;
        for (int i = 0; i < myTransitions.Length; i++)
        {
            if (myTransitions[i].Equals(transitionName))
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
            Debug.Log("playing transition " + prefix + transitionName);
            anim.Play(prefix + transitionName);
            anim.animationCompleteDelegate = doneTransition;
            Debug.Log("playing " + prefix + transitionName);
        }
    }


    void doneTransition(tk2dAnimatedSprite sprite, int clipId)
    {
        Debug.Log("done transtition ");
        currentEqualsNext();
    }


    void doneTurning(tk2dAnimatedSprite sprite, int clipId)
    {
        if (trapForYou)
        {
            Debug.Log("Got the Muon");
            if (trap != null)
            {
                Debug.Log("triggered trap");
                trap.GetComponent<BaseScript>().trigger();
                wasHit(2);
            }
            trapTurn = false;
            trapForYou = false;
            GetComponent<EnemyScript>().hasBeenAssignedTrap = false;
        }
        else
        {
            nextState = "alert";
            currentEqualsNext();
        }
    }


    /// <summary>
    /// The only place that commits a state. Entering attack arms the leap flags. The transition and
    /// idle locks are cleared, the state's own clip starts if it is not already running, its end
    /// callback is removed, and both idle timers are drawn again for the new state.
    /// </summary>
    void currentEqualsNext()
    {
        Debug.Log("current was=" + currentState + " current is=" + nextState);
        currentState = nextState;
        if (nextState == "attack")
        {
            isAttacking = true;
            attackStarted = false;
            attackEnded = false;
            isChewing = false;
        }
        transitionPlaying = false;
        idlePlaying = false;
        if (!anim.IsPlaying(prefix + currentState))
        {
            anim.Play(prefix + currentState);
            anim.animationCompleteDelegate = null;
        }
        resetIdleTimer();
        resetAlertTimer();
    }
}
