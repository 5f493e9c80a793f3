/*
 * Drives one placed combo object whose behaviour is chosen by its `type` string. Start sets the
 * clip prefix, collider, gravity, duration and any shared `globals` state (trap, decoy, music) for
 * that type. Update then runs one of two paths: DDD and BDU spend charges on raycast impacts that
 * break tiles, hit enemies and shake, while the other types age toward `duration` and react to the
 * character overlapping them by playing clips, carrying it (BBU/BUU) or bouncing it (BBT).
 * Animation-complete delegates (startToOff, animEndedDelay, endToDead) move the object between
 * clips. endToDead leads to destroyBase, which spawns effects, releases shared globals and
 * destroys the object.
 */
using System;
using UnityEngine;
using System.Collections;

public class BaseScript : Platform 
{
	public bool firstRun = true;
	
	/// <summary>
	/// `started` gates the overlap logic in Update, and `firstStarted` becomes true once the start
	/// clip has completed so that clip is not requested again. `animDelay` is true while an "on"
	/// clip runs after a hit, and `moving` is true while BBU/BUU carries the character.
	/// </summary>
	public bool started, firstStarted, animDelay, moving;

    AudioSource fxCombo;
    AudioSource musicPlayer;
	
	bool isBBD, isBDD, isBBT, isBDU; //true if dealing with “bomb” duck, or “bomb” dog
	
	/// <summary>
	/// Seconds of `age` the non-charge types live before their end clip plays. Start overrides it
	/// for several types, and resetAge subtracts it from `age` to extend life.
	/// </summary>
	public float duration = 5f;
	
	tk2dAnimatedSprite anim;
	tk2dSpriteAnimation animLibrary;
	public bool direction;
	Bounds scBounds, platBounds;
	BoxCollider bc;
	GameObject sc;
	
	public float age;
	/// <summary>
	/// Speeds are in units per second, applied through moveAlongX/moveAlongY scaled by frame time.
	/// Accelerations are added once per frame, without scaling.
	/// </summary>
	public float upSpeed, xSpeed, upAcceleration, xAcceleration;
	public float upMaxSpeed, xMaxSpeed, xDirection;
	public Vector3 movement, position;
	public string type, prefix;
	public RaycastCharacterController RayCastCharCon;
	
	/// <summary>
	/// Update clamps downward velocity to this value, which Start sets to -800.
	/// </summary>
	public float terminalVelocity;
	
	public string realTag;
	
	public bool reverseGravity; //for DDDs

	#region overrideX

	/// <summary>
	/// Always returns true to the Platform base.
	/// </summary>
	public override bool overrideX
	{
		get { return true;}
	}

    #endregion

    #region Start
    
    void Start()
    {
        anim = GetComponent<tk2dAnimatedSprite>();
        animLibrary = anim.GetComponent<tk2dSpriteAnimation>();

        // Start depends on an object named "Character" existing; `sc`, the controller and
        // `direction` all come from it.
        sc = GameObject.Find("Character");

        RayCastCharCon = sc.GetComponent<RaycastCharacterController>();

        // Facing is read once at spawn and is only used by BBU/BUU when the character stands
        // within 32 units.
        direction = RayCastCharCon.characterInput.direction;

        bc = gameObject.GetComponent<BoxCollider>();

        // Gravity starts off; some type branches below or startToOff turn it back on.
        rigidbody.useGravity = false;

        age = 0f;

        terminalVelocity = -800f;

        // The object is tagged with its type string, so every type string must also exist as a
        // tag.
        tag = type;

        fxCombo = GameObject.Find("FXPlayer").GetComponent<AudioSource>();

        fxCombo.volume = globals.soundLevel;

        musicPlayer = null;

        if (type.Equals("BBB"))
        {
            prefix = "bbb_";
        }
        else if (type.Equals("BBU") || type.Equals("BUU"))
        {
            prefix = "bbu_";

            // Example: QU_Strength 2 gives xMaxSpeed 300, and QU_Stamina 3 adds 15 to xSpeed each
            // frame while moving, so full speed takes about 20 frames.
            xMaxSpeed = 50 * globals.QU_Strength + 200;
            xSpeed = 0;
            xAcceleration = 5 * globals.QU_Stamina;

            // Horizontal offset from the character. Beyond 32 units the object heads away from the
            // character, for example object x 100 and character x 40 give 60 and xDirection 1.
            // Within 32 units it follows the character's facing instead.
            float space = transform.position.x - sc.transform.position.x;

            if (Mathf.Abs(space) > 32)
            {
                if (space > 0 )
                {
                    xDirection = 1;
                }
                else
                {
                    xDirection = -1;
                }
            }
            else
            {
                if (direction)
                {
                    xDirection = 1;
                }
                else
                {
                    xDirection = -1;
                }
            }
            // Mirrors the sprite when it travels left.
            if (xDirection == -1)
            {
                anim.FlipX();
            }

            //duration setup
            duration = globals.QB_Stamina * .5f + 3.5f;
        }
        else if (type.Equals("BDU"))
        {
            prefix = "bdu_";

            // Sets the collider's half-size.
            bc.extents = new Vector3(2, 2, 50);

            gameObject.layer = 0;

            duration = 3f;

            isBDU = true;

            // One charge and power 2, which makes startShake raise `globals.cameraShake2`.
            DDDcharges = 1;
            DDDpower = 2;

            rigidbody.useGravity = false;


        }
        else if (type.Equals("BBD") || type.Equals("BDD"))
        {
            prefix = "bdd_";

            // Shifts the object by 32 units times xDirection, which Start assigns only in the
            // BBU/BUU branch.
            transform.position = new Vector3(transform.position.x - 32 * xDirection, transform.position.y, transform.position.z);

            //interaction stuff
            //================================================================
            bc.center = new Vector3(0,32,-25);
            bc.extents = new Vector3(45, 32, 50);

            isBBD = true;

            duration = 10f;

            rigidbody.useGravity = true;

            // Registers this object as the shared trap; destroyBase clears it only while it still
            // points here.
            globals.trap = gameObject;
            globals.trapOn = true;
        }
        else if (type.Equals("BBT") || type.Equals("BTT"))
        {
            prefix = "bbt_";

            isBBT = true;
            // BBT begins with `started` true, so the overlap check in Update works from the first
            // frame.
            started = true;

            rigidbody.useGravity = true;
        }
        else if (type.Equals("BDT"))
        {
            prefix = "bdt_";

            bc.center = new Vector3(0, 0, -25);
            bc.size = new Vector3(10, 10, 50);

            // Only BDT fetches the music player, which is why destroyBase checks it for null
            // before restoring music.
            musicPlayer = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();

            //play music
            if (!globals.decoyOn)
            {
                // Only the first decoy placed while no decoy is active resets the timer and swaps
                // in the pause loop, at a volume of at least 0.5.
                globals.decoyTimer = 0;

                musicPlayer.volume = globals.musicLevel;

                if (globals.musicLevel < .5f)
                {
                    musicPlayer.volume = .5f;
                }

                musicPlayer.clip = (AudioClip)Resources.Load("Sound/Music/Pause_Loop");
                musicPlayer.Play();

                globals.decoyOn = true;
            }

            globals.decoy = null;
            // The newest BDT always becomes the current decoy, so an older one being destroyed
            // later leaves the music alone.
            globals.decoy = gameObject;

            //interaction stuff
            //================================================================
            rigidbody.velocity = new Vector3(UnityEngine.Random.Range(0, 50), UnityEngine.Random.Range(0, 50), 0);
        }
        else if (type.Equals("DDD"))
        {
            prefix = "ddd_";

            // Integer arithmetic: QD_Stamina 3 gives 2 + 1 = 3 charges, and QD_Strength 4 gives (4
            // + 1) / 2 = 2 power.
            DDDcharges = 2 + globals.QD_Stamina / 2;
            DDDpower = (globals.QD_Strength + 1) / 2;

            isDDD = true;

            bc.size = new Vector3(10, 10, 0);

            playFX("FALL");

            // Lets this body pass through the object named "S-CatCC".
            Physics.IgnoreCollision(GameObject.Find("S-CatCC").collider, collider);
        }

        // Collisions are ignored against every quark, against enemies that are active at spawn,
        // and against checkpoints. Null slots are skipped, and enemies activated later are not
        // covered.
        for (int i1 = 0; i1 < globals.totalNumberOfQuarks; i1++)
		{
			if (globals.quarksArray[i1] != null)
			{
                Physics.IgnoreCollision(globals.quarksArray[i1].collider, collider);
			}
		}

		for (int i1 = 0; i1 < globals.totalNumberOfEnemies; i1++)
		{
            if (globals.enemiesArray[i1] != null && globals.enemiesArray[i1].collider != null)
			{
                if(globals.enemiesArray[i1].activeSelf)
                    Physics.IgnoreCollision(globals.enemiesArray[i1].collider, collider);
			}
		}

        for (int i1 = 0; i1 < globals.checkpointArray.Length; i1++ )
        {
            if (globals.checkpointArray[i1] != null && globals.checkpointArray[i1].collider != null)
            {
                Physics.IgnoreCollision(globals.checkpointArray[i1].collider, collider);
            } 
        }

        // With a zero delay the coroutine resumes on a later frame and requests the start clip
        // again only if it is not already playing.
        StartCoroutine(startAnimating(0f));

        if (!firstStarted && !anim.IsPlaying(prefix + "start"))
        {
            anim.Play(prefix + "start");
            // When the start clip completes, startToOff sets `started` and `firstStarted`.
            anim.animationCompleteDelegate = startToOff;
        }
    }

    #endregion

    #region playFX
    /// <summary>
    /// Plays sound by name at half the sound level, with pitch raised a random 0 to 4 semitones:
    /// 2^(k/12), so k = 4 gives about 1.26. Names that set `clip` and call Play replace whatever is
    /// playing, while PlayOneShot names layer over it. An unknown name only changes volume and
    /// pitch.
    /// </summary>
    void playFX(string sound)
    {
        fxCombo.volume = globals.soundLevel * .5f;
        fxCombo.pitch = Mathf.Pow(Mathf.Pow(2, 1f / 12f), UnityEngine.Random.Range(0, 5));
        fxCombo.loop = false;

        if (sound.Equals("START"))
        {
            fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Combo_" + UnityEngine.Random.Range(0, 2));
            fxCombo.Play(); 
        }
        else if (sound.Equals("LOOP"))
        {
            fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Quark/Whimper_" + UnityEngine.Random.Range(0, 10));
            fxCombo.Play(); 
        }
        else if (sound.Equals("END"))
        {
            // The current clip is stopped before the one-shot, so an END cuts off a running loop
            // sound.
            fxCombo.Stop();
            fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Ouch_" + UnityEngine.Random.Range(0, 9)));           
        }
        else if (sound.Equals("CACKLE"))
        {
            fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Cackle" + UnityEngine.Random.Range(0, 7)));
        }
        else if (sound.Equals("FALL"))
        {
            fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/PowerDown");
            fxCombo.Play();

        }
        else if (sound.Equals("BOING"))
        {   
            fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Sound/Boing"));

        }
        else if (sound.Equals("BOOM"))
        {
            fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Boom");
            fxCombo.Play();
        }
        else if (sound.Equals("BOOMMISS"))
        {
            fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/BoomMiss");
            fxCombo.Play();
        }
        else if (sound.Equals("BARK"))
        {
            fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Bark_" + UnityEngine.Random.Range(0, 6)));
        }
        else if (sound.Equals("SNAP"))
        {
            fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Sound/SC_AttackHit_0"));
        }
        else if (sound.Equals("OUCH"))
        {
            // Picks one of two sound sets with even odds.
            if ((UnityEngine.Random.Range(0, 2) == 1))
            {
                fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Quark/Ouch_" + UnityEngine.Random.Range(0, 9));
            }
            else
            {
                fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Quark/Watchit_" + UnityEngine.Random.Range(0, 5));
            }

            fxCombo.Play();
        }
    }
        
    #endregion

    #region checkForEnemies
    /// <summary>
    /// Every living enemy whose position lies within two tiles of `pt` on both axes (a square, not
    /// a circle) takes 2 damage. For example, with tileSize 32 the reach is under 64 units each
    /// way. The damage is fixed and does not use DDDpower.
    /// </summary>
    void checkForEnemies(Vector3 pt)
    {
        for (int e = 0; e < globals.totalNumberOfEnemies; e++)
        {
            if (globals.enemiesArray[e] != null)
            {
                Vector3 enemyPosition = globals.enemiesArray[e].transform.position;

                if (Mathf.Abs(enemyPosition.x - pt.x) < 2 * globals.tileSize &&
                    Mathf.Abs(enemyPosition.y - pt.y) < 2 * globals.tileSize)
                {
                    Debug.Log("Drill " + pt + " Killed enemy " + enemyPosition);

                    EnemyScript es = globals.enemiesArray[e].GetComponent<EnemyScript>();
                    // Skips objects without EnemyScript as well as enemies already dead by type or
                    // by checkIfDead.
                    if (es != null && globals.enemiesArray[e].GetComponent<EnemyScript>().enemyType != globals.enemyTypes.DEAD && !es.checkIfDead())
                    {

                        es.wasHit(2);
                    }
                }
            }
            else
            {
                Debug.Log("one of the enemies has been destroyed");
            }

        }
    }
        
    #endregion

    #region startAnimating
    IEnumerator startAnimating(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        if (!firstStarted && !anim.IsPlaying(prefix + "start"))
        {
            anim.Play(prefix + "start");
            anim.animationCompleteDelegate = startToOff;
        }
    }
        
    #endregion

    #region startShake
    /// <summary>
    /// `shakeCount` counts down the frames of the local shake that Update performs; `maxShake` is
    /// both the frame count and the first offset.
    /// </summary>
    int shakeCount, maxShake = 20;

    /// <summary>
    /// Starts a local shake and raises the camera-shake flag matching DDDpower 1, 2 or 3. Other
    /// powers still shake the object, but no camera flag is raised.
    /// </summary>
    void startShake()
    {
        shakeCount = maxShake;

        if (DDDpower == 3)
        {
            globals.cameraShake3 = true;
        }
        else if (DDDpower == 2)
        {
            globals.cameraShake2 = true;
        }
        else if (DDDpower == 1)
        {
            globals.cameraShake1 = true;
        }
    }
        
    #endregion

    #region resetAge [COMBOS]
    /// <summary>
    /// Extends life by one duration: age 4 with duration 5 becomes -1, giving 6 more seconds. Burst
    /// and pop effects are spawned, the pop is tagged with the old type, and then `type` switches.
    /// The prefix and flags set in Start are left as they were.
    /// </summary>
    public void resetAge(string newCombo)
    {
        age -= duration;
        Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);

        GameObject a = (GameObject)Instantiate(Resources.Load("PopEffect"), transform.position, Quaternion.identity);
        a.tag = type;
        type = newCombo;
    }
        
    #endregion 

    #region hitEnemy
    public void hitEnemy()
    {
        destroyMe();
    }       
    #endregion

    #region destroyMe [COMBOS]
    /// <summary>
    /// Clearing the charges stops further impacts in the charge branch. endToDead then destroys the
    /// object, except for BBU/BUU while age is still under duration and no quark is stolen.
    /// </summary>
    public void destroyMe()
    {
        DDDcharges = 0;
        endToDead(anim, 0);
    }        
    #endregion

    #region Update
    /// <summary>
    /// Copied into the PopScript that destroyBase spawns.
    /// </summary>
    public bool respawn = true;
	
	/// <summary>
	/// DDDcharges is the number of impacts left, and DDDpower is passed to tile explosions and
	/// enemy hits and also picks the camera shake level.
	/// </summary>
	public int DDDcharges, DDDpower, DDDmoveSpeed = 10;
	public float DDDdistance;
	public bool DDDDirection = true;
	
	bool isDDD;

    /// <summary>
    /// Any value other than `globals.NoQ` makes endToDead destroy at once and hands that value to
    /// the spawned pop.
    /// </summary>
    public int quarkStolen = globals.NoQ;

    void Update()
    {
        //adjust max terminal velocity
        if (rigidbody.velocity.y < terminalVelocity)
        {
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, terminalVelocity, rigidbody.velocity.z);
        }


        //Achievement handling
        if (type.Equals("BDT"))
        {
            // The timer grows only while this object is the active decoy. Once it passes 30
            // seconds, the unlock call is made on each frame.
            if (globals.decoyOn && globals.decoy == gameObject)
            {
                globals.decoyTimer += Time.deltaTime;
                if (globals.decoyTimer > 30)
                    {
                        Debug.Log("ACHIEVEMENT decoy party");
					Achievements.Unlock( Achievements.EAchievement.KeepThePartyGoing );
                    }
                }
            }
        


        // DDD and BDU use the charge path below; all other types use the age path in the else
        // branch.
        if(isDDD || isBDU)
        {
            // Runs once, after startToOff sets `started`. The loop clip replaces start, and
            // `started` is cleared.
            if (started && !anim.IsPlaying(prefix + "loop"))
            {
				anim.Play(prefix + "loop");
				anim.animationCompleteDelegate = null;
                started = false;
                
            }

            // Gravity is turned off and a force equal to the body's weight is applied in the
            // opposite direction, pushing it upward instead of letting it fall.
            if (reverseGravity)
            {
                rigidbody.useGravity = false;
                rigidbody.AddForce(-Physics.gravity * rigidbody.mass);
            }
            else
            {
                rigidbody.useGravity = true;
            }


            Vector3 forwardA;
            RaycastHit hitA;
            hitA = new RaycastHit();

            // During the shake the object jumps by +20, then moves 2×count alternately left (odd
            // counts) and right (even counts): -38, +36, … , -2. The total comes to 0, so it ends
            // where it started. Zeroing the velocity holds it still, and no raycast happens until
            // the count reaches 0, which spaces impacts at least 20 frames apart.
            if (shakeCount > 0)
            {
                if (shakeCount == maxShake)
                {
                    this.transform.position = new Vector3(transform.position.x + maxShake,
                    transform.position.y,
                    transform.position.z);
                }
                else if (shakeCount % 2 == 1)
                {
                    this.transform.position = new Vector3(transform.position.x - shakeCount * 2,
                    transform.position.y,
                    transform.position.z);
                }
                else
                {
                    this.transform.position = new Vector3(transform.position.x + shakeCount * 2,
                    transform.position.y,
                    transform.position.z);
                }

                shakeCount--;
                rigidbody.velocity = new Vector3(0, 0, 0);
            }
            else
            {
                if (DDDcharges > 0 )
                {
                    // The ray starts in front of the tile plane (z -50) at the object's x and y
                    // and heads into the plane angled slightly downward, detecting what lies just
                    // below.
                    forwardA = new Vector3(0, -.2f, 1);

                    Vector3 maxHeightA = new Vector3(transform.position.x, transform.position.y, -50);
                
                
                    if (Physics.Raycast(maxHeightA, forwardA, out hitA))
                    {
                        // Each breakable tile hit costs one charge and starts a shake. Only DDD
                        // actually explodes the tile; BDU only plays the miss sound.
                        if (hitA.transform.gameObject.tag == "breakableTile")
                        {
                            if(isDDD)
                            {
                                hitA.transform.gameObject.GetComponent<IndividualTile>().explodeTile(DDDpower);
                                playFX("BOOM");
                            }
                            else
                            {
                                playFX("BOOMMISS");
                            }

                            checkForEnemies(transform.position);
                            startShake();
                            DDDcharges--;

                        }
                        else if (hitA.transform.gameObject.tag == "unBreakableTile" ||
                                 hitA.transform.gameObject.tag == "Floor")
                        {
                            // Solid ground ends all charges at once and stops vertical motion.
                            DDDcharges = 0;
                            checkForEnemies(transform.position);
                            startShake();
                            playFX("BOOMMISS");
                            rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
                        }
                        else if (hitA.transform.gameObject.tag == "Enemy")
                        {
                            // A living, catchable enemy takes DDDpower damage, with Zoson enemies
                            // also given the hit position. All charges then end, and further
                            // collisions with that enemy are ignored.
                            EnemyScript es = hitA.transform.gameObject.GetComponent<EnemyScript>();
                            if (es != null && es.isCatchable && !es.checkIfDead())
                            {
                                if(es.enemyType == globals.enemyTypes.ZOSON)
                                {
                                    es.GetComponent<ZosonScript>().wasHit(DDDpower,transform.position);
                                }
                                else
                                {
                                    es.wasHit(DDDpower);
                                }

                                if(isDDD)
                                {
                                    // DDD also blasts the tiles around its own position with the
                                    // same power.
                                    GameObject.Find("Level").GetComponent<TileCreationScript>().explodeXY(
                                        gameObject.transform.position.x,
                                        gameObject.transform.position.y,
                                        DDDpower);

                                    startShake();
                                }

                                Physics.IgnoreCollision(es.gameObject.collider, collider);
                                

                                playFX("BOOMMISS");
                                DDDcharges = 0;
                            }
                        }
                    }
                
                }


                if (isBDU && DDDcharges > 0)
                {
                    // BDU additionally probes slightly upward, and any tile or floor there costs a
                    // charge. The downward probe runs first, so with a single charge a downward
                    // hit leaves none for this probe in the same frame.
                    forwardA = new Vector3(0, .2f, 1);

                    Vector3 maxHeightA = new Vector3(transform.position.x, transform.position.y, -50);


                    if (Physics.Raycast(maxHeightA, forwardA, out hitA))
                    {
                        if (hitA.transform.gameObject.tag == "breakableTile" ||
                        hitA.transform.gameObject.tag == "unBreakableTile" ||
                        hitA.transform.gameObject.tag == "Floor")
                        {
                            playFX("BOOMMISS");

                            checkForEnemies(transform.position);
                            startShake();
                            DDDcharges--;

                        }

                        else if (hitA.transform.gameObject.tag == "Enemy")
                        {
                            EnemyScript es = hitA.transform.gameObject.GetComponent<EnemyScript>();
                            if (es != null && es.isCatchable && !es.checkIfDead())
                            {

                                if (es.enemyType == globals.enemyTypes.ZOSON)
                                {
                                    es.GetComponent<ZosonScript>().wasHit(DDDpower, transform.position);
                                }
                                else
                                {
                                    es.wasHit(DDDpower);
                                }

                                Physics.IgnoreCollision(es.gameObject.collider, collider);


                                playFX("BOOMMISS");
                                DDDcharges = 0;
                            }
                        }
                    }

                }

                // The IsPlaying check keeps the end clip from restarting each frame; endToDead
                // runs when it completes.
                if (DDDcharges <= 0 && !anim.IsPlaying(prefix + "end"))
                {
                    started = false;
                    anim.Play(prefix + "end");
                    anim.animationCompleteDelegate = endToDead;
                }

            }



        }
        else{

	        if(age < duration)
	        {
		        // While within duration, a BBU/BUU that is showing its end clip has `started`
		        // re-armed and the completion delegate cleared, so that clip does not lead to
		        // endToDead.
		        age += Time.deltaTime;
		        if (type.Equals("BBU") || type.Equals("BUU"))
		        {
			        if(anim.IsPlaying("bbu_end"))
			        {
				        anim.IsPlaying("bbu_on");
				        started = true;
				        anim.animationCompleteDelegate = null;
                        playFX("OUCH");
			        }
		
		        }
	        }
	        else if (!anim.IsPlaying(prefix + "end") && started)
	        {
		        // After duration has run out, the end clip is started once and endToDead then
		        // destroys the object, because age is no longer below duration.
		        started = false;
		        anim.Play(prefix + "end");
		        anim.animationCompleteDelegate = endToDead;		
	        }

            if (moving)
            {
                if (type.Equals("BBU") || type.Equals("BUU"))
                {
                    //if hit wall, dissapate
                    Vector3 forwardA = new Vector3(xDirection * 1.2f, 0, 1);
                    RaycastHit hitA;

                    Vector3 maxHeightA = new Vector3(transform.position.x, transform.position.y, -50);


                    if (Physics.Raycast(maxHeightA, forwardA, out hitA))
                    {
                        if (hitA.transform.gameObject.tag == "breakableTile" ||
                        hitA.transform.gameObject.tag == "unBreakableTile" ||
                        hitA.transform.gameObject.tag == "Floor")
                        {
                            rigidbody.velocity = Vector3.zero;
                            moving = false;
                            xSpeed = 0;
                            upSpeed = 0;
                            Debug.Log("hit wall with BBU");
                            age = duration;

                        }

                    }

                    // Speed grows by a fixed step per frame until it reaches the limit, so the
                    // last step can overshoot by up to one acceleration step.
                    if (Mathf.Abs(xSpeed) < xMaxSpeed)
                    {
                        xSpeed += xAcceleration* xDirection;
                    }

                    if (upSpeed < upMaxSpeed)
                    {
                        upSpeed += upAcceleration;
                    }
                }

                // Checked again because the wall test above may have cleared `moving`.
                if (moving)
                {
                    movement = new Vector3(xSpeed,
                                               upSpeed,
                                               0.0f);

                    // `position` is a working copy: moveAlongX and moveAlongY add movement × frame
                    // time to it, then it is written back. `movement` and `position` must be set
                    // before those calls.
                    position = transform.position;


                    moveAlongX();
                    moveAlongY();
                    transform.position = position;

                }
            }

	        if(started)
	        {
		        // The character's bounds are forced to 64 units wide before testing for overlap
		        // with this object's renderer bounds.
		        scBounds = sc.gameObject.renderer.bounds;
                scBounds = new Bounds(scBounds.center, new Vector3(64, scBounds.size.y, scBounds.size.z));
		
		        platBounds = gameObject.renderer.bounds;
		
		        if(platBounds.Intersects(scBounds))
		        {
                    // For these flags the overlap causes no effect here; their contact is handled
                    // by OnTriggerEnter or the charge path.
                    if (isBBD || isBDD || isDDD || isBDU)
                    {
                        return;
                    }

			        // The first overlapping frame starts the "on" clip. Later overlapping frames
			        // only replay the LOOP sound when the effects source has gone quiet.
			        if(!anim.IsPlaying(prefix + "on"))
			        {
				        anim.Play(prefix + "on");

                        animDelay = true;
                        playFX("OUCH");

                        if (isBBT)
				        {
                            playFX("BOING");
					        anim.animationCompleteDelegate = endToDead;		
					        // Bounce height grows with QT_Strength, for example 4 gives 4 × 0.25 +
					        // 3 = 4. The BBT ends through endToDead after its "on" clip, whereas
					        // other types re-arm through animEndedDelay.
					        float height = (globals.QT_Strength * .25f) + 3;
                            RayCastCharCon.trampoline(height);
				        }
				        else 
				        {
                            anim.animationCompleteDelegate = animEndedDelay;
				        }

                        if (type.Equals("BUU") || type.Equals("BBU"))
                        {
                            // Parenting the character to this transform makes it ride along while
                            // `moving` drives the object.
                            sc.transform.parent = gameObject.transform;
                            moving = true;
                            playFX("LOOP");
                        }
			        }
                    else if (!fxCombo.isPlaying)
                    {
                        playFX("LOOP");
                    }
		        }
		        else
		        {
                    // The character is released only if this object is its current parent, leaving
                    // any other parent untouched.
                    if (sc.transform.parent != null && sc.transform.parent.Equals(gameObject.transform))
                    {
                        sc.transform.parent = null;
                    }
			        if(!anim.IsPlaying(prefix + "off"))
			        {
				        anim.Play(prefix + "off");
			        }

			        moving = false;
		        }
	        }
	
	        else if (!firstStarted && !anim.IsPlaying(prefix + "start"))
	        {
		        // Until the start clip has completed once, the start clip is requested again
		        // whenever it is not playing.
		        anim.Play(prefix + "start");
		        anim.animationCompleteDelegate = startToOff;
	        }
        }

        if (globals.isDead)
        {
            // Remains true on later frames, so destroyMe is called every frame until the object is
            // gone.
            destroyMe();
        }
		
    }
	#endregion

    #region startToOff [COMBOS]
    /// <summary>
    /// Completion handler for the start clip: the object becomes active. BBT, BTT and BDU turn
    /// gravity on here; BBU/BUU keep floating.
    /// </summary>
    void startToOff(tk2dAnimatedSprite sprite, int clipId)
    {
        started = true;
        firstStarted = true;

        if (type.Equals("BBT") || type.Equals("BTT") ||type.Equals("BDU") )
        {
            rigidbody.useGravity = true;
        }
        
    }
    #endregion

    #region animEndedDelay [COMBOS]
    /// <summary>
    /// Completion handler for "on" clips: ends the hit delay and re-arms the overlap and hurt
    /// checks.
    /// </summary>
    void animEndedDelay(tk2dAnimatedSprite sprite, int clipId)
		{
        animDelay = false;
        started = true;
    }
    #endregion

    #region endToDead [COMBOS]
	/// <summary>
	/// A stolen quark forces immediate destruction. Otherwise, within duration, every type except
	/// BBU/BUU is destroyed, while BBU/BUU re-arms and plays OUCH. Past duration, every type is
	/// destroyed.
	/// </summary>
	void endToDead(tk2dAnimatedSprite sprite, int clipId)
	{
		if (quarkStolen != globals.NoQ)
        {
            Debug.Log("Y U NO POP?");
            age = duration;
			destroyBase();

        }
		else if(age < duration)
		{
            if (!type.Equals("BBU") && !type.Equals("BUU"))
			{
				destroyBase();
			}
			else if(type.Equals("BBU") || type.Equals("BUU"))
	        {
		        if(!anim.IsPlaying("bbu_on"))
		        {
			        anim.IsPlaying("bbu_on");
			        started = true;
                    playFX("OUCH");
		        }
	        }
		}
		else 
		{	
			destroyBase();
		}
	}
    

    /// <summary>
    /// For BDU the effects spawn 32 units above the object. The pop carries the type tag, the
    /// respawn flag and any stolen quark.
    /// </summary>
    void destroyBase()
    {
        Debug.Log("Destroying " + type);
        if (isBDU)
        {
            this.transform.position += new Vector3(0, 32, 0);
        }
        GameObject pop = (GameObject)Instantiate(Resources.Load("PopEffect"), transform.position, Quaternion.identity);

        if (quarkStolen != globals.NoQ)
        {
            pop.GetComponent<PopScript>().quarkStolen = quarkStolen;
        }        

        pop.tag = type;
        pop.GetComponent<PopScript>().respawn = respawn;
                
        Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);

        if (sc.transform.parent != null && sc.transform.parent.Equals(gameObject.transform))
        {
            sc.transform.parent = null;
        }

        // `comboInUse` is cleared only when it equals "BBU", even when this object's type is BUU.
        if (globals.comboInUse != null)
        {
            if (type.Equals("BBU") || type.Equals("BUU"))
            {
                if (globals.comboInUse.Equals("BBU"))
                {
                    globals.comboInUse = null;
                }
            }
        }

        if (type.Equals("BDT"))
        {
            // Only the current decoy restores the map's own music, chosen by the current map
            // storage entry.
            if (globals.decoy == gameObject)
            {
                globals.decoyOn = false;
                globals.decoy = null;

                if (musicPlayer != null)
                {
                    musicPlayer.volume = globals.musicLevel;
                    musicPlayer.clip = (AudioClip)Resources.Load("Sound/Music/" + globals.mapStorageInfos[globals.currentMapStorageInfoIndex].music);
                    musicPlayer.Play();
                }
            }
            else
            {
                Debug.Log("decoy is some other thing");
            }
        }

        if (isBBD || isBDD)
        {

            // The shared trap is cleared only if it still refers to this object.
            if (globals.trap == gameObject)
            {
                globals.trap = null;
                globals.trapOn = false;
            }

        }

        Destroy(this.gameObject);
    }
        
    #endregion

    #region move functions [COMBOS]
    void moveAlongY()
    {
        position.y += movement.y * Time.deltaTime;
    }
    
    void moveAlongX()
    {
        position.x += movement.x * Time.deltaTime;
    }
    #endregion

    #region ParentOnStand [COMBOS]
    /// <summary>
    /// Returns the inherited `myTransform` whatever character is passed.
    /// </summary>
    public override Transform ParentOnStand (RaycastCharacterController character) 
	{
           return myTransform;
	}

    #endregion

    #region trigger [COMBOS]
    /// <summary>
    /// Plays the "on" clip once, stops overlap handling and ends through endToDead; it does nothing
    /// while "on" is already playing.
    /// </summary>
    public void trigger()
    {
        if(!anim.IsPlaying(prefix + "on"))
        {
            anim.Play(prefix + "on");
            anim.animationCompleteDelegate = endToDead;

            started = false;
            playFX("SNAP");
        }

    }
    #endregion

    /// <summary>
    /// Set when a BBD/BDD catches the player.
    /// </summary>
    public bool tripped;

    #region OnTriggerEnter [COMBOS]
    void OnTriggerEnter(Collider col)
	{

        // While `animDelay` is set, a BDU deals no further harm, which limits the player to one
        // hit per "on" clip. Enemy contact is only logged.
        if (isBDU && !animDelay)
        {
            Debug.Log("hurt with bdu");
            //hurt character
            if (col.collider.CompareTag("Player"))
            {
                globals.hurtSC(1);
                if (!anim.IsPlaying(prefix + "on"))
                {
                    anim.Play(prefix + "on");
                    anim.animationCompleteDelegate = animEndedDelay;
                    animDelay = true;
                    
                }
            }
            if (col.collider.CompareTag("Enemy"))
            {
                Debug.Log("hit an enemy");
            }
        }
        else if (isBBD || isBDD)
		{
            // Bark and boing play for any collider that enters. Only the player is hurt, and the
            // first such hit starts the "on" clip that leads to endToDead.
            Debug.Log("hurt with bbd");
            //hurt character
            playFX("BARK");
            playFX("BOING");

            if (col.collider.CompareTag("Player"))
			{
                globals.hurtSC(1);
				if(!anim.IsPlaying(prefix + "on"))
				{
					anim.Play(prefix + "on");
					anim.animationCompleteDelegate = endToDead;
					started = false;
					tripped = true;

                    playFX("SNAP");
				}
			}
		}
	}
    #endregion
}
