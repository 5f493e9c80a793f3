/*
 * Wraps the player character in a floating bubble for a timed combo. Start parents the character
 * to this rigidbody, carries the character's velocity over, and turns off collisions with quarks,
 * most enemies, checkpoints and conversation triggers. Each frame, Update moves the sprite through
 * its start, loop and end clips, ages the bubble, reads horizontal input, and steers the bubble
 * while holding the character below it. The end clip finishing, destroyMe or globals.isDead each
 * lead to destroyTTT, which hands the character back, clears the combo flag and spawns pop and
 * burst effects. resetAge lets a repeated combo extend this bubble.
 */
using UnityEngine;

public class BubbleScript : MonoBehaviour
{
    /// <summary>
    /// Offset between bubble and character. Start moves both by it and then pushes its z back by
    /// 0.1, so with the default, move() keeps the character 25 units below the bubble center and
    /// 0.1 further along z.
    /// </summary>
    public Vector3 adjustVector = new Vector3(0, 25, 0);

    AudioSource fxCombo;
    tk2dAnimatedSprite anim;
    MobileInput mi;
    RaycastCharacterController RCCC;
    GameObject SC;
    SphereCollider sphere;
    /// <summary>
    /// While this is false, Update ages, reads input for and moves the bubble; Start sets it to
    /// false.
    /// </summary>
    bool safePlace;

    /// <summary>
    /// Quark index passed to the final PopEffect; while it stays at globals.NoQ, nothing is passed.
    /// </summary>
    public int quarkStolen = globals.NoQ;
    public Vector3 movement;
    public Vector3 initialVelocity;

    public Vector3 touchPos;
    public Vector3 position;
    public float duration;
    public float age;

    public float xPos, xSpeed, xAcceleration, xMaxSpeed, xDirection;
    public bool started, firstStarted, ending;
    public bool destroyMe;
    public bool touching;
    public bool makeSpeedZero;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<tk2dAnimatedSprite>();
        SC = GameObject.Find("Character");
        sphere = gameObject.GetComponent<SphereCollider>();
        // Small radius during the start clip; hasStarted widens it to 64 once that clip finishes.
        sphere.radius = 20;
        RCCC = SC.GetComponent<RaycastCharacterController>();
        // Tells the character controller that a bubble is active; destroyTTT sets this back to
        // false.
        RCCC.comboOverrideBubble = true;
        mi = SC.GetComponent<MobileInput>();

        initialVelocity = RCCC.pubVel;
        // A NaN x velocity is replaced by zero before it is copied into the rigidbody and into the
        // x speed fields below.
        if (float.IsNaN(initialVelocity.x))
            initialVelocity.x = 0;
        rigidbody.velocity = initialVelocity;
        // With the default vector, the bubble rises by 50 and then 25 more, and drops 0.1 in z;
        // the character rises by 75.
        transform.position += adjustVector * 2;
        SC.transform.position += adjustVector * 3;
        adjustVector.z -= 0.1f;
        transform.position += adjustVector;
        // Parenting makes the character follow the bubble, but move() still overwrites its
        // position and rotation every frame.
        SC.transform.parent = transform;
        age = 0;
        duration = 3;
        safePlace = false;

        xMaxSpeed = globals.sCatMaxVelocity;
        xSpeed = Mathf.Abs(initialVelocity.x);
        // moveX applies ten times this on each Update call, so one velocity step is QT_Strength *
        // 20 per frame, not scaled by Time.deltaTime.
        xAcceleration = globals.QT_Strength * 2;
        xDirection = initialVelocity.x / Mathf.Abs(initialVelocity.x);

        // The same FXPlayer AudioSource is found by name in the other combo scripts; playFX sets
        // its volume to half the sound level.
        fxCombo = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
        fxCombo.volume = globals.soundLevel;

        playFX("START");
        // The bubble passes through every quark still in the array.
        for (int i = 0; i < globals.totalNumberOfQuarks; i++)
        {
            if (globals.quarksArray[i] != null)
                Physics.IgnoreCollision(globals.quarksArray[i].collider, collider);
        }

        for (int i = 0; i < globals.totalNumberOfEnemies; i++)
        {
            // Enemies of type WOSON and ZOSON keep colliding with the bubble; every other active
            // enemy that has a collider and an EnemyScript is passed through.
            if (globals.enemiesArray[i] != null && globals.enemiesArray[i].collider != null && globals.enemiesArray[i].GetComponent<EnemyScript>() != null && globals.enemiesArray[i].activeSelf && globals.enemiesArray[i].GetComponent<EnemyScript>().enemyType != globals.enemyTypes.WOSON && globals.enemiesArray[i].GetComponent<EnemyScript>().enemyType != globals.enemyTypes.ZOSON)
                Physics.IgnoreCollision(globals.enemiesArray[i].collider, collider);
        }
        for (int i = 0; i < globals.checkpointArray.Length; i++)
        {
            if (globals.checkpointArray[i] != null && globals.checkpointArray[i].activeSelf)
                Physics.IgnoreCollision(collider, globals.checkpointArray[i].collider);
        }
		// Conversation holders that have a collider are ignored as well.
		ConvoHandler[] conversationHolders = FindObjectsOfType(typeof(ConvoHandler)) as ConvoHandler[];
		foreach( ConvoHandler convoHolder in conversationHolders )
		{
			if( convoHolder.gameObject.collider != null )
				Physics.IgnoreCollision(collider, convoHolder.gameObject.collider);
		}

        if (!anim.IsPlaying("ttt_start"))
        {
            anim.Play("ttt_start");
        }
        // When the start clip finishes, hasStarted sets started and firstStarted, and Update then
        // switches to the loop clip.
        anim.animationCompleteDelegate = hasStarted;

        GameObject burstEffect = (GameObject)Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);
    }

    void playFX(string sound)
    {
        fxCombo.volume = globals.soundLevel * 0.5f;
        // Pitch is 1.05946 raised to a whole power from 0 to 4, so it ranges from 1 to about 1.26.
        fxCombo.pitch = Mathf.Pow(1.05946f, Random.Range(0, 5));
        fxCombo.loop = false;

        if (sound.Equals("START"))
        {
			// Random.Range with ints excludes the upper bound, so this picks Combo_0 or Combo_1.
			fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Combo_"+Random.Range(0,2));
			fxCombo.Play();
        }
        else if (sound.Equals("LOOP"))
        {
			fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Squishy");
			fxCombo.Play();
        }
        else if (sound.Equals("END"))
        {
			fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/OhNo_"+Random.Range(0,3)));
        }
    }

    // Update is called once per frame
    void Update()
    {
        //switch here in order to switch between the idle and end animation
        makeSpeedZero = false;
        // Once started, the loop clip replays while ending is false. After updateAge sets ending,
        // the end clip plays, and when it completes, end destroys the bubble.
        if (started)
        {
            bool poison = globals.touchingPoison;
            Debug.Log("POISON = " + globals.touchingPoison);

			if (ending) {
				if (!anim.IsPlaying ("ttt_end")) {
					anim.Play ("ttt_end");
					anim.animationCompleteDelegate = end;
					playFX ("END");
				}
			} else {
				if (!anim.IsPlaying ("ttt_loop")) {
					anim.Play ("ttt_loop");
					playFX ("LOOP");
				}
			}
        }
        else
        {
            // Until the start clip has completed once, restart it if it stopped and hook
            // hasStarted up again.
            if (!firstStarted && !anim.IsPlaying("ttt_start"))
            {
                anim.Play("ttt_start");
                anim.animationCompleteDelegate = hasStarted;
            }
        }

        if (!safePlace)
        {
            updateAge();

            getInput();
            move();
        }
        // A dead player or a destroyMe request removes the bubble after this frame's movement.
        if (destroyMe || globals.isDead)
        { destroyTTT(); }
    }

    void getInput()
    {
        if (globals.isPC)
        {
            xPos = Input.GetAxisRaw("Horizontal");
        }
        else
        {
            xPos = 0;
            //mobile recieves input somewhere else
        }
    }

    void move()
    {
        // Only x velocity is steered; y and z come from the rigidbody unchanged.
        Vector3 vel = rigidbody.velocity;
        vel.x = moveX(vel.x);
        // Turns the bubble by an angle in degrees equal to minus its world x, so it appears to
        // roll as it travels.
        transform.rotation = Quaternion.AngleAxis(-transform.position.x, Vector3.forward);
        rigidbody.velocity = vel;
        // Each frame the character is placed back below the bubble and kept upright, cancelling
        // the rotation it would inherit as a child.
        SC.transform.position = transform.position - adjustVector;
        SC.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// Returns the new x velocity. Input beyond 0.1 either way pushes it one step toward that side,
    /// clamped at xMaxSpeed, or set straight to full speed on chase levels. With no input it brakes
    /// one step toward zero.
    /// </summary>
    float moveX(float xVelocity)
    {
        float vel;
        vel = xVelocity;
        Debug.Log("moveX(" + xVelocity + ")  xPos=" + xPos);
        if (xPos > .1f)
        {
            xDirection = 1;
            mi.directionIs(true);
            if (vel < 0)
            { vel = vel + xAcceleration * 10; }
            else
            { vel = vel + xAcceleration * 10; }
            // On chase levels, any rightward input sets full speed at once.
            if (vel > xMaxSpeed || globals.chaseLevel)
            { vel = xMaxSpeed; }
            Debug.Log("xPos >>> 0.1, xVel = " + vel);
        }
        else if (xPos < -.1f)
        {
            xDirection = -1;
            mi.directionIs(false);
            if (vel > 0)
            { vel = vel - xAcceleration * 10; }
            else
            { vel = vel - xAcceleration * 10; }
            // This compares the magnitude, so leftward speed past xMaxSpeed, or a chase level,
            // gives full leftward speed.
            if (Mathf.Abs(vel) > xMaxSpeed || globals.chaseLevel)
            { vel = -xMaxSpeed; }
            Debug.Log("xPos <<< -0.1, xVel = " + vel);
        }
        else
        {
            xDirection = 0;
            if (vel > .1f)
                vel -= xAcceleration * 10;
            else if (vel < -.1)
                vel += xAcceleration * 10;
            else
                vel = 0;
            // Example with a step of 20: releasing at 25 gives 5, which is under 10 and snaps to 0
            // instead of drifting.
            if (Mathf.Abs(vel) < 10)
                vel = 0;
            Debug.Log("xPos == 0, xVel = " + vel);
        }

        return vel;
    }

    float moveAlongX(Vector3 position)
    {
        if (xPos > 0)
        {
            xDirection = 1;
            mi.directionIs(true);
        }
        if (xPos < 0)
        {
            xDirection = -1;
            mi.directionIs(false);
        }
        if (xSpeed > xMaxSpeed * 1.5f)
        { xSpeed -= xAcceleration * 20; }
        else if (xSpeed < xMaxSpeed)
        {
            if (xSpeed < 0)
            { xSpeed += xAcceleration * 20; }
            else
            { xSpeed += xAcceleration * 2; }
        }
        else
        { xSpeed = xMaxSpeed; }

        return position.x + xPos * xSpeed * Time.deltaTime;
    }

    void updateAge()
    {
        age += Time.deltaTime;
        // With duration 3, ending is flagged once 3 seconds of unpaused ageing have passed; Update
        // turns that into the end clip.
        if (age >= duration)
        {
            ending = true;
        }
    }
    /// <summary>
    /// The touch handlers only record whether a touch is down and where it is.
    /// </summary>
    void TouchDown(Vector2 pos)
    {
        touching = true;
        touchPos = pos;
    }
    void TouchUpdate(Vector2 pos)
    {
        touching = true;
        touchPos = pos;
    }
    void TouchUp(Vector2 pos)
    {
        touching = false;
    }
    public void resetAge()
    {
        // Subtracting keeps the leftover time: at age 2.5 with duration 3, age becomes -0.5, so
        // 3.5 more seconds pass before ending.
        age -= duration;
        GameObject fxObject = (GameObject)Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);

        GameObject popObject = (GameObject)Instantiate(Resources.Load("PopEffect"), transform.position, Quaternion.identity);
        popObject.tag = "TTT";
        // Clearing ending sends Update back to the loop clip.
        ending = false;
    }

    void hasStarted(tk2dAnimatedSprite sprite, int clipId)
    {
        started = true;
        firstStarted = true;
        sphere.radius = 64;
    }
    void end(tk2dAnimatedSprite sprite, int clipId)
    {
        destroyTTT();
    }

    void destroyTTT()
    {
        Debug.Log("Destroying TTT");

        // The controller override is turned off and the character is unparented before the bubble
        // object is destroyed, so the character is not destroyed with it.
        RCCC.comboOverrideBubble = false;
        SC.transform.parent = null;
        // comboInUse is cleared only if it still names this combo, leaving another combo's value
        // alone.
        if (globals.comboInUse == null)
        { Debug.Log("This shouldnt be null"); }
        else if (globals.comboInUse.Equals("TTT"))
        { globals.comboInUse = null; }

        GameObject character = GameObject.Find("Character");
        // Looks the character up again and calls JUMPKEY on the first MobileInput found on it or
        // its children.
        MobileInput MI = character.GetComponentInChildren<MobileInput>();
        MI.JUMPKEY();

        GameObject popObject = (GameObject)Instantiate(Resources.Load("PopEffect"), transform.position, Quaternion.identity);
        if (quarkStolen != globals.NoQ)
        {
            popObject.GetComponent<PopScript>().quarkStolen = quarkStolen;
        }
        popObject.tag = "TTT";
        
        GameObject burstEffect = (GameObject)Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);
        SC.transform.rotation = Quaternion.identity;
        fxCombo.Stop(); // To stop playing current sound clip playing for combo special sounds.
        // A bubble that pops while globals.touchingPoison is set marks the player poisoned and
        // calls hurtSC with 3.
        if (globals.touchingPoison)
        {
            Debug.Log("bubble popped! Poisoned");
            globals.poisoned = true;
            globals.hurtSC(3);
        }

        Destroy(this.gameObject);
    }
}
