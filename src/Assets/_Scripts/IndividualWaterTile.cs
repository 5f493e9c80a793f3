/*
 * Makes a water tile wobble while the player touches it, and advances a shared poison counter in
 * globals as the player enters and leaves. The trigger callbacks also add the tile to, and remove
 * it from, the level's TileCreationScript poison list. Update runs wobble until its speeds decay
 * to zero.
 */
using UnityEngine;

public class IndividualWaterTile : MonoBehaviour 
{
	GameObject sc;
	QuarkCommander qc;
	TileCreationScript tcs;
	RaycastCharacterController rcc;
	
	bool startWobble;
	bool finishWobble = false;
	Vector3 realPosition;
	
	Vector3 bobPosition;
	Vector3 weavePosition;
	
	float bobAngle;
	float bobSpeed;
	float bobAmplitude;
	
	float weaveAngle;
	float weaveSpeed;
	float weaveAmplitude;
	
	void Start () 
	{
		sc = GameObject.Find("Character");
		qc = (QuarkCommander)sc.GetComponentInChildren(typeof(QuarkCommander));
		tcs = (TileCreationScript)GameObject.Find("Level").GetComponent(typeof(TileCreationScript));
		rcc = (RaycastCharacterController)sc.GetComponent(typeof(RaycastCharacterController));
	}
	
	void Update () 
	{
		if(startWobble || finishWobble)
			this.wobble();
	}
	
	void OnTriggerEnter(Collider col)
	{
		// Poison state runs 0 to 1 on first entry, 1 to 2 on leaving, and 2 to 3 on the next
		// entry, which sets globals.poisoned; leaving at 3 resets it to 0. Combo TTT skips the
		// entry steps.
		if(col.collider.CompareTag("Player"))
		{
			startWobble = true;
			bool poison = tcs.addTileToPoisonArray(this);	
			if(globals.comboInUse!="TTT")
			{
				int state_noPoison = 0;
				int state_posioned1 = 1;
				int state_poisoned2 = 2;
				int state_posioned = 3;
				if(globals.poisonState==state_noPoison)
				{
					Debug.Log("POISONED 1");
					globals.poisonState = state_posioned1;
				}
				if(globals.poisonState==state_poisoned2)
				{
					Debug.Log("POISONED DEAD");
					globals.poisonState = state_posioned;
					globals.poisoned = true;
				}	
			}
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.collider.CompareTag("Player"))
		{
			startWobble = false;
			bool poison = tcs.removeTileFromPoisonArray(this);	
			// Exit steps are skipped for the TTT, DDT and DTT combos, so with DDT or DTT the state
			// stays at 1 or 3 after an entry.
			if(globals.comboInUse!="TTT" && globals.comboInUse!="DDT" && globals.comboInUse!="DTT")
			{
				int state_noPoison = 0;
				int state_posioned1 = 1;
				int state_poisoned2 = 2;
				int state_posioned = 3;
				if(globals.poisonState==state_posioned1)
				{
					globals.poisonState = state_poisoned2;
					Debug.Log("POISONED BOUNCE");
				}
				if(globals.poisonState==state_posioned)
				{
					Debug.Log("POISONED RESET");
					globals.poisonState = state_noPoison;
				}
			}
		}
	}
	
	void wobble()
	{
		if(!finishWobble)
		{
			// The first call picks integer speeds of 30 to 59 and switches to the decay branch.
			// While the player stays inside, startWobble starts a new wobble once the speeds reach
			// zero.
			bobSpeed = UnityEngine.Random.Range(30,60);
			weaveSpeed = UnityEngine.Random.Range(30,60);
			finishWobble = true;
		}
		else
		{
			// Bob slows by 30 per second and weave by 20 per second, so a bob speed of 45 reaches
			// zero after 1.5 seconds.
			bobSpeed -= Time.deltaTime*30;
			weaveSpeed -= Time.deltaTime*20;
			if(bobSpeed<=0)
				bobSpeed=0;
			if(weaveSpeed<=0)
				weaveSpeed=0;
		}
		
		bobAngle += bobSpeed * Time.deltaTime;
		weaveAngle += weaveSpeed*Time.deltaTime;
		
		transform.localScale = new Vector3( 1+Mathf.Sin(bobAngle)*0.05f, 1+Mathf.Sin(weaveAngle)*0.05f, 1 );//+1 to reset it to pre-wobble
		if(bobSpeed==0 && weaveSpeed==0) //stop when slow enough.
			finishWobble = false;
	}
}
