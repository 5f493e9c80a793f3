/*
 * Runs a net that has caught an enemy. Start records the character's facing, picks a destination,
 * moves the net in front with z -10, and picks a clip prefix and scale from the component the
 * enemy carries. Animation completion callbacks chain the states: startToOff sets started and
 * plays either alive for a living enemy or lift for a dead one. For a living enemy, aliveLoop
 * repeats and then destroyMe releases the enemy and pops the net. For a dead enemy, deadLoop sets
 * liftingDone and Update flies the net toward its destination until it is delivered to the Lock or
 * leaves the map.
 */
using UnityEngine;

public class NetScript : Platform {
	AudioSource fxCombo;
	public string type = "BTU";
	private tk2dAnimatedSprite anim;
	public bool enemyIsDead;
	public bool liftingDone;
	public float upSpeed, xSpeed, upAcceleration = 0.001f, upMaxSpeed = 0.01f, xAcceleration = 0.001f, xMaxSpeed = 0.01f;
	public bool started, direction; //up and down is important
	public float xDirection = 1;
	public Vector3 movement, position; //object position in the world, and getting data on when i'm dead
	public float randomX, randomY;
	public string prefix, realTag;
    public bool respawn = true;
	private Vector3 destination;
	public GameObject enemy;
	public int aliveCount = 3;
	public string enemyType;
	private bool playedFirstSound;

	void Start () {
        fxCombo = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
        fxCombo.volume = globals.soundLevel;
		Instantiate (Resources.Load ("BurstEffect"), transform.position, Quaternion.identity);
		anim = GetComponent<tk2dAnimatedSprite> ();
		direction = GameObject.Find ("Character").GetComponent<RaycastCharacterController> ().characterInput.direction;
		tag = type;
		// In box mode the target is the Lock. Otherwise the Update code treats destination as a
		// direction, not a point: the left choice has x = -pos.x - 1000, the right choice has x =
		// map width - pos.x + 1000, and y is always 0.
		if(globals.thisIsTheBox)
		{
			destination = GameObject.Find("Lock").transform.position;
		}
		else if(Random.Range(0,2) == 1)
		{
			destination = new Vector3(-transform.position.x - 1000, 0, -10);
		}
		else
		{
			destination = new Vector3(globals.mapWidth * globals.tileSize - transform.position.x + 1000, 0, -10);
		}
		transform.position = transform.position + new Vector3 (0, 0, -10);
		if (!direction) {
			xDirection = -1;
		} 
		anim.FlipX ();
		//find the enemy object
		//determine what type of object it is
		if (enemy.GetComponent<ElectronScript>()) {
			enemyType = "Electron";
			prefix = "btu_s_";
		} else if (enemy.GetComponent<GluonScript>()) {
			enemyType = "Gluon";
			prefix = "btu_s_";
			transform.localScale = new Vector3 (1.25f, 1.25f, 1);
		} else if (enemy.GetComponent<MuonScript>()) {
			enemyType = "Muon";
			prefix = "btu_l_";
			transform.localScale = new Vector3 (1, 1, 1);
		} else if (enemy.GetComponent<ZosonScript>()) {
			enemyType = "Zoson";
			prefix = "btu_l_";
			transform.localScale = new Vector3 (1.5f, 1.5f, 1);
		} else if (enemy.GetComponent<WosonScript>()) {
			enemyType = "Woson";
			prefix = "btu_l_";
			transform.localScale = new Vector3 (2.35f, 2.35f, 1);
		} 
		
		
		
		//animate
		anim.Play (prefix + "start");
		anim.animationCompleteDelegate = startToOff;
		// The sound reacts to the catch: a living enemy gets a No or OhNo line, a dead one gets a
		// Happy line.
		if(!enemyIsDead) {
			playFX("ALIVE");
		}
		else {
			playFX("DEAD");
		}
	}

    private void playFX(string sound)
    {
        // Pitch is 1.05946 raised to a random integer 0 to 4, between 1 and about 1.26.
        fxCombo.volume = globals.soundLevel * 0.5f;
        fxCombo.pitch = Mathf.Pow(1.05946f, (float)Random.Range(0, 5));
        fxCombo.loop = false;
        if (sound.Equals("START"))
        {
            fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Combo_" + Random.Range(0, 2));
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
        else if (sound.Equals("DEAD"))
        {
            fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Happy_" + Random.Range(0, 19)));
        }
        else if (sound.Equals("ALIVE"))
        {
            if (Random.Range(0, 2) == 1) {
                fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/No_" + Random.Range(0, 9)));
            }
            else {
                fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/OhNo_" + Random.Range(0, 5)));
            }
        }
    }

	void startShake()
	{
		globals.cameraShake1 = true;
	}

	void Update () {
		if (started) { //started is to tell that loop has finished
			if(!enemyIsDead)
			{
				// Both speeds are zero here, so the random offsets multiply to zero and the net
				// stays put. Only the larger Woson, Zoson and Muon catches shake the camera, and
				// they do so every frame.
				xSpeed = 0; //alive trap, stuck to the ground
				upSpeed = 0;
				float tmpRandomX = Random.Range (-100, 100) / 10.0f * xSpeed;
				float tmpRandomY = Random.Range (0, 100) / 10.0f * upSpeed;
				transform.localPosition = new Vector3 (transform.localPosition.x - randomX + tmpRandomX, transform.localPosition.y - randomY + tmpRandomY + upSpeed, transform.localPosition.z);
				randomX = tmpRandomX;
				randomY = tmpRandomY;
				if (enemyType.Equals ("Woson") || enemyType.Equals ("Zoson") || enemyType.Equals ("Muon")) {
					startShake ();
				}
			} else {
				//go towards the destination - fun random flying!
				Vector3 movement = globals.thisIsTheBox ? destination - transform.position : destination;
                movement.z = 0;
				if (liftingDone) {
					if (movement.x < 0) {
						xDirection = -1;
					} else {
						xDirection = 1;
					}
					float xGuide = Mathf.Abs (movement.normalized.x);
					float yGuide = movement.normalized.y;
					
					// upSpeed climbs to upMaxSpeed. xSpeed is bounded so the path follows the
					// direction: for normalized (0.6, 0.8) and upSpeed 0.01 the bound is 0.0075.
					// With the off-map destination yGuide is 0, so the bound is infinite and
					// xSpeed keeps rising by xAcceleration each second.
					upSpeed += upAcceleration * Time.deltaTime;
					if (upSpeed > upMaxSpeed) {
						upSpeed = upMaxSpeed;
					}
					xSpeed = Mathf.Abs (xSpeed) + (xAcceleration * Time.deltaTime);
					if (xSpeed > upSpeed * xGuide / yGuide) {
						xSpeed = upSpeed * xGuide / yGuide;
					}
					
					xSpeed = xSpeed * xDirection;
				} else {
					//rise straight up a bit first - regular random movement before loop is finished.
					xSpeed = 0;
					// Before liftingDone, the net rises straight up at a quarter of the
					// acceleration.
					upSpeed += upAcceleration * 0.25f * Time.deltaTime;
				}
				transform.localRotation = Quaternion.AngleAxis (-xSpeed, Vector3.forward);
				// Speeds are added as per-frame displacement, not scaled by deltaTime.
				transform.position = transform.position + new Vector3 (xSpeed, upSpeed, 0);
				float dist = movement.magnitude;
				if(globals.thisIsTheBox) {
					// Within 400 units of the Lock the net slows its rise and scales and fades by
					// dist/400; at 200 units it is half size and half opaque. Under 30 units it
					// reports the delivery and disappears without a pop.
					if (dist < 400) {
					if (upSpeed > 0) {
						upSpeed -= upAcceleration * Time.deltaTime * 2;
					}
						if (!anim.IsPlaying (prefix + "alive")) {
							anim.Play (prefix + "alive");
						}
						transform.localScale = new Vector3 (dist / 400.0f, dist / 400.0f, 1);
						anim.color = new Color (1, 1, 1, dist / 400.0f);
						if(dist < 30){
							//report to lock
							GameObject.Find("Lock").GetComponent<Lock>().enemyDelivered();
							Destroy (gameObject);
						}
					}
				}
				else {
					//destroy on border
					if (transform.position.x < 0 || transform.position.y > 0) {
						popMe ();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs when the start clip finishes, and switches Update from waiting to the alive or flying
	/// behaviour.
	/// </summary>
	void startToOff(tk2dAnimatedSprite sprite, int clipId)
	{
		
		started = true;
		if (!enemyIsDead) {
			anim.Play (prefix + "alive");
			anim.animationCompleteDelegate = aliveLoop;
		}
		else {
            anim.Play(prefix + "lift");
			anim.animationCompleteDelegate = deadLoop;
		}
	}

	//"dead" loop only once
	void deadLoop(tk2dAnimatedSprite sprite, int clipId) {
		anim.Play (prefix + "loop");
		anim.animationCompleteDelegate = null;
		liftingDone = true; //start lifting off
		//make the loop repeat until off screen
	}
	
	void aliveLoop(tk2dAnimatedSprite sprite, int clipId)
	{
		// With aliveCount 3, alive plays once from startToOff and three more times here, four in
		// all, before the end clip leads to destroyMe.
		if (aliveCount > 0) {
			aliveCount--;
			anim.Play (prefix + "alive");
			anim.animationCompleteDelegate = aliveLoop;
		} else {
			anim.Play (prefix + "end");
			
			anim.animationCompleteDelegate = destroyMe;
		}
	}
	
	 void destroyMe(tk2dAnimatedSprite sprite, int clipId) {
		// z goes back to 0 so the enemy is released on the gameplay plane at the net's spot. The
		// larger enemies also get a boom, and Woson adds a shake.
		transform.position = new Vector3 (transform.position.x, transform.position.y, 0);
		Debug.Log ("Destroying " + type);
		if (enemyType.Equals ("Electron")) {
			enemy.GetComponent<ElectronScript> ().releasedFromNet (transform.position);
		} else if (enemyType.Equals ("Muon")) {
            playFX("BOOMMISS");
			enemy.GetComponent<MuonScript> ().releasedFromNet (transform.position);
		} else if (enemyType.Equals ("Zoson")) {
            playFX("BOOM");
			enemy.GetComponent<ZosonScript> ().releasedFromNet (transform.position);
		} else if (enemyType.Equals ("Gluon")) {
			enemy.GetComponent<GluonScript> ().releasedFromNet (transform.position);
		} else if (enemyType.Equals ("Woson")) {
            playFX("BOOM");
			startShake();
			enemy.GetComponent<WosonScript>().releasedFromNet(transform.position);
		}
		popMe ();		
	}
	
	void popMe()
	{
		GameObject pop = (GameObject)Instantiate (Resources.Load ("PopEffect"), transform.position, Quaternion.identity);
		pop.tag = type;
		// respawn is always true on this pop, whatever the net's own respawn field holds.
		pop.GetComponent<PopScript>().respawn = true;
        Instantiate (Resources.Load ("BurstEffect"), transform.position, Quaternion.identity);
        Destroy (gameObject);
	}
}
