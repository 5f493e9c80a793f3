/*
 * Spawns a hazard that chases the SC_Rodeo object, kills the player on contact, and bursts into a
 * flung quark when a Higgs-tagged trigger hits it. OnTriggerEnter marks it popped and starts a
 * short timer. While popped, Update calls checkPopPosition each frame: it waits out the timer,
 * calls popQuark once to spawn the flying QPop piece, then calls resetValues once that piece has
 * fallen far enough, which respawns this quark. Start must run first, because resetValues reads
 * scObject and anim.
 */
using UnityEngine;
using System;

public class StrangeQuarkScript : MonoBehaviour
{
	tk2dAnimatedSprite anim;
	GameObject scObject;
	GameObject poppedQuark;
	AudioSource FXPlayer;
	AudioClip pop;
	bool facingRight;
	bool alwaysFollow = true;
	float mapSize = 8192;
	float maxSpeed = 200;
	/// <summary>
	/// Int overload of Random.Range, so the chase speed is a whole number from 50 to 119 units per
	/// second.
	/// </summary>
	float speed = UnityEngine.Random.Range (50, 120);
	float acceleration;
	bool following = true;
	bool popped;
	float popTimer;
	float popTimerDefault = .15f;

	void Start()
	{
		scObject = GameObject.Find("SC_Rodeo");
		FXPlayer = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
		FXPlayer.volume = globals.soundLevel;
		anim = gameObject.GetComponent<tk2dAnimatedSprite>();
		pop = (AudioClip)Resources.Load("Sound/Effects/Sound/Pop2");

		// The int Range excludes its upper bound, so each of the three clips has equal odds.
		int strangeFlavor = UnityEngine.Random.Range(0,3);
		if(strangeFlavor==0) anim.Play("strange_f");
		else if(strangeFlavor==1) anim.Play("strange_p");
		else anim.Play("strange_b");

		resetValues();

	}

	public void resetValues()
	{
		// Spawn x is in [0, 8192) and y in (-8192, 0], so the map lies below the origin.
		transform.position = new Vector3 (UnityEngine.Random.Range (0, mapSize), -UnityEngine.Random.Range (0, mapSize), 0);
		if((transform.position - scObject.transform.position).magnitude < 3072f) {
			Debug.Log("CLOSE TO SC, TRYING AGAIN sc=" + scObject.transform.position + "   me=" + transform.position);
			// Pushes the quark straight away from SC by 3072, so a spawn 1000 away ends up 4072
			// away; the second check only logs.
			transform.position += (transform.position - scObject.transform.position).normalized*3072f;
			if((transform.position - scObject.transform.position).magnitude < 3072f) {
				Debug.Log("CLOSE TO SC, TRYING AGAIN x2   sc=" + scObject.transform.position + "   me=" + transform.position);
			}
		}
		
		following = alwaysFollow;
		popped = false;
		anim.color = Color.white;
		if(poppedQuark!=null) Destroy(poppedQuark);

	}


	void Update()
	{
		if(!following)
		{
			if((scObject.transform.position-transform.position).magnitude<globals.OverrideScreenWidth*1.5f)
			{
				following=true;
			}
		}else {
			Vector3 diff = scObject.transform.position - transform.position;
			transform.position += diff.normalized*speed*Time.deltaTime;
			// Flips only when the horizontal direction to SC disagrees with the current facing, so
			// FlipX is not called every frame.
			if((diff.x>0 && !facingRight) || (diff.x<0 && facingRight)) {
				anim.FlipX();
				facingRight = !facingRight;
			}
		}
		
		// A popped quark sits invisible at the origin, and the popped check keeps it from killing
		// on contact.
		if(gameObject.collider.bounds.Intersects(scObject.collider.bounds) && !popped) {
			globals.isDead=true;
		}
		
		if(globals.isDead) {
			following = false;
		}
		
		if(popped) {
			checkPopPosition();
		}

	}

	void popQuark()
	{
		popped = true;
		// Pitch is 1 plus a whole number of twentieths from 0 to 19, so it ranges from 1.0 to
		// 1.95.
		FXPlayer.pitch = (UnityEngine.Random.Range(0,20)/20f)+1f;
		FXPlayer.volume = globals.soundLevel;
		FXPlayer.PlayOneShot(pop);
		AudioClip bark = (AudioClip)Resources.Load("Sound/Effects/Quark/Bark_"+UnityEngine.Random.Range(0,6));
		FXPlayer.PlayOneShot(bark);
		
		GameObject effectPop1 = (GameObject)Instantiate(Resources.Load("BurstEffect"), gameObject.transform.position, Quaternion.identity);
		GameObject effectPop2 = (GameObject)Instantiate(Resources.Load("BurstEffect"), gameObject.transform.position, Quaternion.identity);
		poppedQuark = (GameObject)Instantiate(Resources.Load("QPop"));
		poppedQuark.transform.position = gameObject.transform.position;
		poppedQuark.transform.rotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0,360),Vector3.forward);
		// The quark itself hides at the origin with a clear colour, and the QPop object carries
		// the visible burst.
		gameObject.transform.position = Vector3.zero;
		
		anim.color = Color.clear;
		// The int Range is stored as a float: 0 gives LAND, 1 POP, 2 ZIP and 3 keeps FOUND.
		// Together with the colour letter this builds a clip name such as QU_POP.
		float sound = UnityEngine.Random.Range(0,4);
		string where = "FOUND";
		if(sound==0) where = "LAND";
		else if(sound==1) where = "POP";
		else if(sound==2) where = "ZIP";
		
		int color = UnityEngine.Random.Range(0,4);
		string whichQuark;
		if(color==0) whichQuark = "U";
		else if(color==1) whichQuark = "D";
		else if(color==2) whichQuark = "T";
		else whichQuark = "B";
		
		poppedQuark.GetComponent<tk2dAnimatedSprite>().Play("Q"+whichQuark+"_"+where);
		
		float rX = UnityEngine.Random.Range (0,20000);
		float rY = UnityEngine.Random.Range (-20000,20000);
		float torque = UnityEngine.Random.Range (-10,10);
		poppedQuark.SetActive(true);
		poppedQuark.rigidbody.AddTorque(Vector3.forward*torque,ForceMode.VelocityChange);
		// rY drives x from -20000 to 20000 and rX drives y from 0 to 19999, so the initial push
		// never points downward.
		poppedQuark.rigidbody.AddForce(new Vector3(rY, rX, 0));
		Vector3 randomScale = new Vector3(0.65f,0.65f,1f);
		poppedQuark.transform.localScale = randomScale;

	}

	void checkPopPosition()
	{
		
		if(popTimer>0)
		{
			popTimer-=Time.deltaTime;
			if(popTimer<=0)
			{
				popTimer=0;
			}
		}else { 
			// poppedQuark stays set after the burst, so popQuark runs once per pop; resetValues
			// destroys it before the next one.
			if(poppedQuark == null) {
				popQuark();
			}else {
				// The flung piece has to fall below twice the map depth, y < -16384, before the
				// quark respawns.
				if(poppedQuark.transform.position.y < -mapSize*2)
				{
					resetValues();
				}
			}
		}
		
	}

	void OnTriggerEnter(Collider other)
	{		
		if(!globals.levelOver)
		{
			if(other.gameObject.tag.Equals("Higgs"))
			{
				// A dead player gets no credit. Otherwise SC is flagged as having got this quark,
				// and the burst is scheduled popTimerDefault (0.15 s) later.
				if(!globals.isDead) {
					scObject.GetComponent<SCRodeoScript>().gotStrange = true;
					popTimer = popTimerDefault;
					popped = true;
					
				}
			}else if(other.gameObject.tag.Equals("Player")) {
				if(!popped)
				{
					globals.isDead=true;
				}
			}
			
		}
	}

}
