/*
 * Runs a straight-flying missile. Start fixes speed, range and power, aims a normalized vector at
 * target, rotates the sprite to face it and stops collisions with quarks. Each Update advances a
 * start, loop and end animation state, moves the missile until its distance budget runs out, and
 * raycasts along +z to find the tile or enemy under it. A hit uses up charges. When charges reach
 * zero, or the player dies, destroyDDU spawns pop and burst effects tagged with realTag and
 * removes the object.
 */
using UnityEngine;

public class MissileScript : MonoBehaviour {

	AudioSource fxCombo;
	public string animState = "START";
	public string type = "DDU";
	public string realTag = "DDU";
	private float charges, moveSpeed;
	private int power;
	private float distance;
	private Vector3 tempVect;
	private Vector3 movementVector;
	public Vector3 target;
	private tk2dAnimatedSprite anim;
	
    public bool respawn = true;
    public int quarkStolen = globals.NoQ;

	void Start () {
        fxCombo = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
        fxCombo.volume = globals.soundLevel;
		anim = GetComponent<tk2dAnimatedSprite> ();
		charges = (globals.QD_Stamina + 2) / 2;
		distance = globals.baseMissileDistance * ((globals.QU_Stamina + 7.0f) / 8.0f);
		moveSpeed = globals.baseMissileSpeed * ((globals.QU_Strength + 7.0f) / 8.0f);
		// power takes integer division: QD_Strength 0 gives 0 (no camera shake), 1 or 2 give 1, 3
		// gives 2, and 5 gives 3.
		power = (globals.QD_Strength + 1) / 2;
		// These two assignments replace the stat-based values above, so range is 1.5 × and speed 2
		// × the base missile values.
		distance = globals.baseMissileDistance * 1.5f;
		moveSpeed = globals.baseMissileSpeed * 2.0f;
		
		movementVector = target - transform.position; //subtract current position from target position to get directional vector
		// If target equals the spawn position the vector normalizes to zero, so the missile
		// neither moves nor uses up distance.
		movementVector.Normalize(); //normalize/scale the vector so we can use it in future calculations
		
		// Atan2 gives the heading in degrees around z. For example, a target straight above gives
		// 90, so the sprite points up.
		float angle = Mathf.Atan2 (target.y - transform.position.y, target.x - transform.position.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		
		//Disables any collisions between the DDU and all of the Quarks
		for (int i = 0; i < globals.totalNumberOfQuarks; i++) {
			if (globals.quarksArray [i] != null) {
				Physics.IgnoreCollision (globals.quarksArray [i].collider, collider);
			}
		}
	}

    private void playFX(string sound)
    {
        fxCombo.volume = globals.soundLevel * 0.5f;
        fxCombo.pitch = Mathf.Pow(1.05946f, (float)Random.Range(0, 5));
        fxCombo.loop = false;
        if (sound.Equals("START"))
        {
            fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/SC_spin");
            fxCombo.Play();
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
		// toLoop, attached when ddu_start begins, switches the state to LOOP when that clip
		// finishes. The IsPlaying checks keep each clip from restarting every frame.
		if (animState == "START") 
		{
			if(anim.IsPlaying("ddu_start"))
			{
			}
			else
			{
				anim.Play("ddu_start");
                anim.animationCompleteDelegate = toLoop;
                playFX("START");
			}
		} 
		else if (animState == "LOOP") 
		{
			if(anim.IsPlaying("ddu_loop"))
			{
			}
			else
			{
                // FALL sounds only when entering the loop from another clip.
                if (!anim.CurrentClip.name.Equals("ddu_loop"))
                {
                    playFX("FALL");
                }
                anim.Play("ddu_loop");
				anim.animationCompleteDelegate = null;
			}
		}
		else if (animState == "END") 
		{
			if(anim.IsPlaying("ddu_end"))
			{
			}
			else
			{
				anim.Play("ddu_end");
				anim.animationCompleteDelegate = null;
			}
		}
		if(distance > 0)
		{
			tempVect = transform.position;
			tempVect.x += movementVector.x*moveSpeed*Time.deltaTime;
			tempVect.y += movementVector.y*moveSpeed*Time.deltaTime;
			// The movement vector has length 1, so distance drops by exactly moveSpeed × deltaTime
			// each frame.
			distance -= movementVector.magnitude*moveSpeed*Time.deltaTime;
			transform.position = tempVect;
		}
		else
		{
			// With no distance left, charges drop to zero and the missile is destroyed later in
			// this same Update.
			charges = 0;
            fxCombo.Stop();
		}
		///raycast, destroy tile
		Vector3 directVect = new Vector3 (0, 0, 1);	//0 x 0 with 1 in z direction
		RaycastHit hit;
		hit = new RaycastHit();
		if (charges > 0 && Physics.Raycast (transform.position, directVect, out hit)) {
			if (hit.transform.gameObject.tag == "breakableTile") {
				//break the tile
				hit.transform.gameObject.GetComponent<IndividualTile>().explodeTile(power);
				charges--;
				animState = "END";
				// After breaking a tile the missile slows to 100 and gets 200 × QU_Stamina of
				// range. Stamina 2 gives 400 units, about 4 s. Stamina 0 gives none, so it is
				// destroyed on the next frame. Remaining charges let it break further tiles.
				moveSpeed = 100.0f;
				distance = 200*globals.QU_Stamina;
				startShake();
				checkForEnemies(hit.transform.position);
                playFX("BOOM");
			} else if (hit.transform.gameObject.tag == "unBreakableTile" || hit.transform.gameObject.tag == "Floor") {
				//noise.  Make Crashing noise
				charges = 0;
				startShake();
				checkForEnemies(hit.transform.position);
                playFX("BOOMMISS");
			} else if (hit.transform.gameObject.tag == "Enemy") {
				//break the enemy
				EnemyScript enemy = hit.transform.gameObject.GetComponent<EnemyScript>();
				if(enemy != null)
				{
					// A hit on an enemy that is already dead does not stop the missile.
					if(!enemy.checkIfDead())	//Is the enemy dead already
					{
						enemy.wasHit(1);		//If not, kill it
						charges = 0;
						startShake();
                        playFX("BOOM");
					}
				}
			}
		}
		if(charges <= 0 || globals.isDead)
		{
			destroyDDU();
		}
	}
	
	public void destroyMe()
	{
		charges = 0;
		destroyDDU();
	}
	
	public void setRealTag(bool realDDU)
	{
		// realTag becomes the pop effect's tag in destroyDDU, choosing between DDU and DUU.
		if (realDDU) {
			realTag = "DDU";
		} else {
			realTag = "DUU";
		}
	}
	
	void startShake()
	{
		if (power == 3) {
			globals.cameraShake3 = true;
		} else if (power == 2) {
			globals.cameraShake2 = true;
		} else if(power == 1)
		{
			globals.cameraShake1 = true;
		}
	}
	
	void checkForEnemies(Vector3 pt)
	{
		// Every live enemy within 1.5 tiles on both axes of pt takes one hit and triggers a shake
		// sized by power.
		for(int i=0; i < globals.totalNumberOfEnemies; i++)
		{
			if (globals.enemiesArray [i] != null) {
				Vector3 enemyPos = globals.enemiesArray [i].transform.position;
				if (Mathf.Abs (enemyPos.x - pt.x) < 1.5f*globals.tileSize && Mathf.Abs (enemyPos.y - pt.y) < 1.5f*globals.tileSize) {
					EnemyScript enemy = globals.enemiesArray [i].GetComponent<EnemyScript> ();
					if (enemy != null && !enemy.checkIfDead () && globals.enemiesArray [i].GetComponent<EnemyScript> ().enemyType != globals.enemyTypes.DEAD) {
						enemy.wasHit (1);//hits.
						startShake ();
					}
				}
			}
		}
		
	}
	
	void destroyDDU()
	{
		Debug.Log("Destroying " + realTag);
		GameObject pop = (GameObject)Instantiate (Resources.Load ("PopEffect"), transform.position, Quaternion.identity);
		if(quarkStolen != globals.NoQ)
		{
			pop.GetComponent<PopScript>().quarkStolen = quarkStolen;
		}
		pop.tag = realTag;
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
