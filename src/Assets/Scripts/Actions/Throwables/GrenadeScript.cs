/*
 * Runs a thrown grenade from its launch to its explosion. Start shrinks it, aims a normalized
 * vector from its spawn point at target, turns gravity off and stops it colliding with quarks,
 * enemies, ConvoHandler objects and checkpoints. After a 0.25 s coroutine, the grenade is placed
 * beside the Character and launched under gravity. Update grows it, advances age, and once age
 * passes duration it jitters and plays the end clip. That clip's completion callback, or
 * globals.isDead, calls destroyDTU. destroyDTU explodes tiles, deals damage scaled by distance,
 * spawns pop and burst effects and removes the object.
 */
using UnityEngine;
using System.Collections;

public class GrenadeScript : MonoBehaviour {

	AudioSource fxCombo;
	public string animState = "LOOP";
	public string missileDirection="RIGHT";
	public string type = "DTU";
	/// <summary>
	/// age starts at -1 to mean "not launched yet". Update keeps the sprite tiny while age is
	/// negative, and startAnimating resets it to 0 at launch.
	/// </summary>
	private float charges = 1, age = -1, moveSpeed, duration, angle, angleAdjustment = 1;
    private float randomX, randomY, grenadeXOffset = 50, grenadeYOffset = 50;
	private int power;
	private float distance;
	private Vector3 tempVect;
	private Vector3 movementVector;
	public Vector3 target;
	private tk2dAnimatedSprite anim;
	private GameObject sc;
	private RaycastCharacterController rcc;
	private GameObject gellmann;
		
    public bool respawn = true;
    public int quarkStolen = globals.NoQ;

	void Start () {
        fxCombo = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
        fxCombo.volume = globals.soundLevel;
		transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
		sc = GameObject.Find ("Character");
		rcc = sc.GetComponent<RaycastCharacterController> ();
		anim = GetComponent<tk2dAnimatedSprite> ();
		charges = 1;
		// These first distance and moveSpeed values are replaced a few lines below, so the grenade
		// always flies at baseMissileSpeed * 2.5 and always uses power 3.
		distance = globals.baseMissileDistance * (globals.QU_Stamina + 1);
		moveSpeed = globals.baseMissileSpeed * (globals.QU_Strength + 1);
		power = 3;
		distance = globals.baseMissileDistance * 2;
		moveSpeed = globals.baseMissileSpeed * 2.5f;
		duration = 1f;
		
		// If target equals the spawn position, the normalized vector is zero and the launch only
		// carries the character's horizontal velocity.
		movementVector = target - transform.position; //subtract current position from target position to get directional vector
		Debug.Log(movementVector);
		movementVector.Normalize(); //normalize/scale the vector so we can use it in future calculations
		Debug.Log (movementVector);
		
		// Gravity stays off until startAnimating launches the grenade, so it hangs still and tiny
		// during the 0.25 s delay.
		rigidbody.useGravity = false;
		randomX = 0;
		randomY = 0;
		
		//Disables any collisions between the grenade and all of the Quarks
		for (int i = 0; i < globals.totalNumberOfQuarks; i++) {
			if (globals.quarksArray [i] != null) {
				Physics.IgnoreCollision (globals.quarksArray [i].collider, collider);
			}
		}
		for (int i = 0; i < globals.totalNumberOfEnemies; i++) {
			if (globals.enemiesArray [i] != null && globals.enemiesArray[i].collider != null) {
				Physics.IgnoreCollision (globals.enemiesArray [i].collider, collider);
			}
		}
		ConvoHandler[] enemies = GameObject.FindObjectsOfType (typeof(ConvoHandler)) as ConvoHandler[];
		
		foreach (ConvoHandler enemy in enemies) {
			if (enemy.collider != null) {
				Physics.IgnoreCollision (enemy.collider, collider);
			}
			// Only the last ConvoHandler carrying a GellmannBoson is kept; destroyDTU uses it for
			// the 200-unit proximity flag.
			if(enemy.gameObject.GetComponent<GellmannBoson>() != null)
			{
				gellmann = enemy.gameObject;
			}
		}
		for (int i = 0; i < globals.totalNumberOfEnemies; i++) {
			if (globals.enemiesArray [i] != null && globals.enemiesArray[i].collider != null) {
				Physics.IgnoreCollision (globals.enemiesArray [i].collider, collider);
			}
		}
		for(int i = 0; i < globals.checkpointArray.Length; i++) {
			if (globals.checkpointArray [i] != null && globals.checkpointArray[i].collider != null) {
				Physics.IgnoreCollision (globals.checkpointArray [i].collider, collider);
			}
		}
		anim.Play ("dtu_loop");
        // FALL sets the shared FXPlayer clip and plays it. START then uses PlayOneShot, so the
        // spin sound layers over the fall sound instead of replacing it.
        playFX("FALL");
        playFX("START");
		StartCoroutine (startAnimating (0.25f));
	}
	
	IEnumerator startAnimating(float seconds)
	{
		yield return new WaitForSeconds (seconds);
		
		// When the character's direction flag is true the X offset is negated, so the grenade
		// appears at (-50, 50) instead of (50, 50) from the character.
		if(rcc.characterInput.direction)
		{
			grenadeXOffset = -grenadeXOffset;
		}
		transform.position = sc.transform.position + new Vector3(grenadeXOffset, grenadeYOffset, 0);

        // Adds only the character's horizontal velocity, so a running throw carries forward but a
        // jump adds no vertical speed.
        rigidbody.velocity = movementVector * moveSpeed + new Vector3(rcc.pubVel.x, 0, 0);
		rigidbody.useGravity = true;
		age = 0;
	}

    private void playFX(string sound)
    {
        fxCombo.volume = globals.soundLevel * 0.5f;
        // Random.Range(0, 5) on ints gives 0 to 4, so the pitch is 1.05946 raised to that power,
        // between 1 and about 1.26.
        fxCombo.pitch = Mathf.Pow(1.05946f, (float)Random.Range(0, 5));
        fxCombo.loop = false;
        if (sound.Equals("START"))
        {
            // PlayOneShot leaves fxCombo.clip alone, while the branches that assign clip and call
            // Play replace whatever the shared source was playing.
            fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Sound/SC_spin"));
        }
        else if (sound.Equals("END"))
        {
            fxCombo.Stop();
            fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Ouch_" + Random.Range(0, 9)));
        }
        else if (sound.Equals("FALL"))
        {
            fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/PowerDown");
            fxCombo.Play();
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
            fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Bark_" + Random.Range(0, 6)));
        }
        else if (sound.Equals("OUCH"))
        {
            if (Random.Range(0, 2) == 1)
            {
                fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Quark/Ouch_" + Random.Range(0, 9));
            }
            else
            {
                fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Quark/Watchit_" + Random.Range(0, 5));
            }
            fxCombo.Play();
        }
    }
	
	void Update(){
		// The tilt follows the horizontal velocity, which is written straight into the
		// quaternion's w component.
		transform.localRotation = new Quaternion (0f, 0f, 1f, rigidbody.velocity.x);

		if(age < 0)
		{
			transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
		}
		else
		{
			transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		}
		// age also advances before launch, from -1 up toward -0.75, until startAnimating sets it
		// to 0.
		age += Time.deltaTime;
		
		//after animation lasts a while, replace the sprite with a explosion sprite
		//and destroy the object with the collider

		if(age > duration)
		{
			
			animState = "END";

			//shake the tile just like the box
			float tmpRandomX = Random.Range(((duration - age)*10),((age - duration)*10));
			float tmpRandomY = Random.Range(((duration - age)*5),((age - duration)*5));

			// Subtracting the previous offset before adding the new one keeps the shake centred on
			// the real position, so it does not drift.
			transform.localPosition = new Vector3 (transform.localPosition.x - randomX + tmpRandomX, transform.localPosition.y - randomY + tmpRandomY, transform.localPosition.z);
             
			randomX = tmpRandomX;
			randomY = tmpRandomY;
		}

		// animState is set to END every frame once age exceeds duration, so the grenade never
		// returns to the loop. The IsPlaying check starts dtu_end only once and attaches
		// endToDead, which destroys the grenade when the clip finishes.
		if (animState == "END")   //this is for the end.  Play end (while loop is not.
		{
			if(anim.IsPlaying("dtu_end"))
			{
			}
			else
			{
				anim.Play ("dtu_end");
				anim.animationCompleteDelegate = endToDead;
                playFX("BARK");
			}
		}
		else //loop if the end is not last or current animation
		{
			if(anim.IsPlaying("dtu_loop"))
			{
			}
			else
			{
                // FALL sounds only when switching into dtu_loop from another clip, not when the
                // loop clip simply restarts.
                if (!anim.CurrentClip.name.Equals("dtu_loop"))
                {
                    playFX("FALL");
                }
                anim.Play("dtu_loop");
                anim.animationCompleteDelegate = null;
			}
		}
		// Player death skips the end animation, but destroyDTU still explodes if no quark was
		// stolen.
		if(globals.isDead)
		{
			destroyMe();
		}
	}

	void checkForEnemies(Vector3 pt)
	{
		// Enemies are first filtered by a 256-unit square around pt, then damaged by true distance
		// from the grenade: under 64 takes 3 hits, under 128 takes 2, under 256 takes 1. An enemy
		// at offset (200, 200) passes the square test but is about 283 away, so it takes nothing.
		for(int i=0; i < globals.totalNumberOfEnemies; i++)
		{
			if (globals.enemiesArray [i] != null) {
				Vector3 enemyPos = globals.enemiesArray [i].transform.position;
				if (Mathf.Abs (enemyPos.x - pt.x) < 256 && Mathf.Abs (enemyPos.y - pt.y) < 256) {
					Debug.Log ("Grenade " + pt + " Killed enemy " + enemyPos);
					EnemyScript enemy = globals.enemiesArray [i].GetComponent<EnemyScript> ();
					if (enemy != null && globals.enemiesArray [i].GetComponent<EnemyScript> ().enemyType != globals.enemyTypes.DEAD) {
						if (!enemy.checkIfDead ()) {
							if ((enemy.transform.position - transform.position).magnitude < 64) {
								enemy.wasHit (3);
							} else if ((enemy.transform.position - transform.position).magnitude < 128) {
								enemy.wasHit (2);
							} else if ((enemy.transform.position - transform.position).magnitude < 256) {
								enemy.wasHit (1);
							}
						}
					}
				}
			} else {
				Debug.Log ("one of the enemies has been destroyed");
			}
		}
		
	}
	public void destroyMe()
	{
		destroyDTU();
	}

	void startShake()
	{
		// power is fixed at 3 in Start, so the grenade always triggers the strongest camera shake.
		if (power == 3) {
			globals.cameraShake3 = true;
		} else if (power == 2) {
			globals.cameraShake2 = true;
		}
		else if(power == 1)
		{
			globals.cameraShake1 = true;
		}
	}
	void endToDead(tk2dAnimatedSprite sprite, int clipId)
	{
		destroyDTU();
	}

	void destroyDTU()
	{
		Debug.Log("Destroying DTU" );
		Debug.Log("quarkStolen = " + quarkStolen);
		// explodeXY reports whether anything blew up, which picks BOOM or BOOMMISS. The character
		// takes damage on tighter bands than enemies (64, 128 and 192), and a GellmannBoson within
		// 200 units gets its grenade flag set.
		if(quarkStolen == globals.NoQ)		//Only destroy the level around the grenade if no quark was stolen
		{
			Debug.Log ("Doing this anyway");
			GameObject LevelManager = GameObject.Find ("Level");
			TileCreationScript tcs = LevelManager.GetComponent<TileCreationScript>();
			bool explodeLevel = tcs.explodeXY(transform.position.x, transform.position.y,power);
        if (explodeLevel)
        {
            playFX("BOOM");
        }
        else
        {
            playFX("BOOMMISS");
        }
			checkForEnemies (transform.position);
			startShake ();
			if((sc.transform.position - transform.position).magnitude < 64)
			{
				globals.hurtSC(3);
			}
			else if((sc.transform.position - transform.position).magnitude < 128)
			{
				globals.hurtSC(2);
			}
			else if((sc.transform.position - transform.position).magnitude < 192)
			{
				globals.hurtSC(1);
			}
			if(gellmann != null)
			{
				if((transform.position - gellmann.transform.position).magnitude < 200)
				{
					gellmann.GetComponent<GellmannBoson>().grenade = true;
				}
			}
		}
		// The pop effect is always spawned and tagged DTU. It carries respawn, and it carries
		// quarkStolen only when a quark was taken.
		GameObject pop = (GameObject)Instantiate (Resources.Load ("PopEffect"), transform.position, Quaternion.identity);
		if(quarkStolen != globals.NoQ)
		{
			pop.GetComponent<PopScript>().quarkStolen = quarkStolen;
		}
		pop.tag = "DTU";
        pop.GetComponent<PopScript>().respawn = respawn;
		Instantiate (Resources.Load ("BurstEffect"), transform.position, Quaternion.identity);
        Destroy (gameObject);
	}
	public void flipAnimation()
	{
	}
	
	
	void toLoop(tk2dAnimatedSprite sprite, int clipId) {
		animState = "LOOP";
	}
}
