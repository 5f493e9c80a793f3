/*
 * Turns this object into a collectible charm. It spawns a burst on start, then a randomly tinted
 * half-size burst every quarter second until collected. When a Player-tagged collider enters,
 * OnTriggerEnter plays the FOUND clip and two sounds, sets the dialogue key, and hands gotMe to
 * the sprite as its animation-complete callback. The task flags, counters and save in globals
 * therefore run only after that clip ends, and the object is then destroyed.
 */
using UnityEngine;

public class TaskObject : MonoBehaviour
{
	tk2dAnimatedSprite 	anim;
	public string		itemName;
	bool				itemRetrieved;
	public int			myTaskIndex = -1;
	/// <summary>
	/// Accumulates frame time; a burst fires once it reaches 0.25 seconds, then it restarts from
	/// zero and drops any excess.
	/// </summary>
	float				burstTimer;

	GameObject			scObject;

	// Use this for initialization
	void Start ()
	{
		scObject = GameObject.Find("Character");
		anim = gameObject.GetComponent<tk2dAnimatedSprite>();
		Instantiate(Resources.Load("BurstEffect"),transform.position,Quaternion.identity);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (itemRetrieved == false)
		{
			if (burstTimer < 0.25f)
			{
				burstTimer += Time.deltaTime;
			}
			else
			{
				burstTimer = 0;
				GameObject burst = (GameObject)Instantiate(Resources.Load("BurstEffect"),new Vector3(0,0,1),Quaternion.identity);
				Radical.SetParent(burst.gameObject, gameObject);
				burst.transform.localScale = new Vector3(0.5f,0.5f,1);
				// Int Random.Range gives 0 to 99, so each channel lands between 0 and 0.99, with
				// alpha fixed at 1.
				burst.GetComponent<BurstScript>().burstColor = new Color((float)Random.Range(0,100)/100,(float)Random.Range(0,100)/100,(float)Random.Range(0,100)/100,1);
			}
		}
	}
	
	void OnTriggerEnter (Collider col)
	{
		if (col.collider.tag.Equals("Player"))
		{
			anim.Play("FOUND");
			AudioSource fxPlayer = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
			fxPlayer.volume = globals.soundLevel;
			AudioClip bongoClip = (AudioClip)Resources.Load("Sound/Effects/Sound/Bongo_2");
			AudioClip happyClip = (AudioClip)Resources.Load("Sound/Effects/Quark/Happy_11");
			// Random.Range(0,7) returns 0 to 6, so pitch is 1.05946 raised to that count; 3 gives
			// about 1.19. Both clips share this pitch.
			fxPlayer.pitch = Mathf.Pow(1.05946f,(float)Random.Range(0,7));
			fxPlayer.PlayOneShot(bongoClip);
			fxPlayer.PlayOneShot(happyClip);

			if (myTaskIndex == globals.TASKcharmQPOND)
			{
				globals.scDialogue = "FIRSTCHARM";
			}
			else
			{
				globals.scDialogue = "ANOTHERCHARM";
			}
			
			// Deferring gotMe to the end of the FOUND clip keeps the object alive while it plays,
			// and itemRetrieved halts the burst spawning in Update.
			anim.animationCompleteDelegate = gotMe;
			itemRetrieved = true;
		}
	}

	void gotMe(tk2dAnimatedSprite sprite, int clipId)
	{
		globals.taskArray[myTaskIndex] = true;

		if (myTaskIndex == globals.TASKcharmQPOND)
		{
			Debug.Log("ACHIEVEMENT QPOND");
			Achievements.Unlock(Achievements.EAchievement.Charming);
		}

		if (myTaskIndex == globals.TASKcharmGLU3 || myTaskIndex == globals.TASKcharmGLU4)
		{
			globals.taskArray[globals.TASKcharmGLUany] = true;
			Debug.Log("ACHIEVEMENT Glu Any = true");
			Achievements.Unlock(Achievements.EAchievement.Slick);
		}

		// The group flag is set for any index from TASKcharmLEP1 through TASKcharmLEP4 inclusive,
		// and the BOS check below works the same way.
		if (myTaskIndex >= globals.TASKcharmLEP1 && myTaskIndex <= globals.TASKcharmLEP4)
		{
			globals.taskArray[globals.TASKcharmLEPany] = true;
			Debug.Log("ACHIEVEMENT Lep Any = true");
			Achievements.Unlock(Achievements.EAchievement.Snappy);
		}

		if (myTaskIndex >= globals.TASKcharmBOS1 && myTaskIndex <= globals.TASKcharmBOS5)
		{
			globals.taskArray[globals.TASKcharmBOSany] = true;
			Debug.Log("ACHIEVEMENT Bos Any = true");
			Achievements.Unlock(Achievements.EAchievement.Solid);
		}

		

		globals.charmCount += 1;
		globals.player.playerData.charmsCarry++;
		globals.player.playerData.charmsCollected++;

		// The thresholds use >=, so reaching exactly charmsEnough or charmsInGame sets the flag.
		if (globals.player.playerData.charmsCollected >= globals.player.playerData.charmsEnough)
		{
			globals.taskArray[globals.TASKcharmEnough] = true;
		}

		if (globals.player.playerData.charmsCollected >= globals.player.playerData.charmsInGame)
		{
			globals.taskArray[globals.TASKcharmAll] = true;
		}

		Debug.Log("Updated Task Array, task = "+myTaskIndex);
		// Task details are refreshed from taskArray before the save, so both reflect the flags set
		// above.
		GameObject.Find("Level").GetComponent<TileCreationScript>().updateTaskDetails();
		globals.player.saveTasksOnly();
		Debug.Log("Updated Task Details");

		// unlock the zoo door instantly if in the zoo
		if (myTaskIndex == globals.TASKcharmZOO)
		{
			NucleusDoor door = FindObjectOfType(typeof(NucleusDoor)) as NucleusDoor;
			if (door != null)
			{
				door.gotZooCharm();
			}
			else
			{
				Debug.Log("Might be a problem with the door");
			}
		}

		Destroy(gameObject);
	}
}
