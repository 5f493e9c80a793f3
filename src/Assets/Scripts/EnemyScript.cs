/*
 * Acts as a single front for every enemy kind, so callers need not know which specific behaviour
 * component an enemy carries. Start works out the kind from whichever component is attached, and
 * each later method branches on that kind and forwards the call or reads that component's state.
 * Update keeps asking for the shared index until it is known, and once the game has started it
 * makes one pass that stops this enemy's collider from colliding with the other registered
 * objects.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour {

	/// <summary>
	/// Set in Start from the attached component, and every later dispatch branches on it, so Start
	/// must run before the other methods give meaningful answers.
	/// </summary>
	public globals.enemyTypes enemyType;
	/// <summary>
	/// -1 means the index is not known yet; Update keeps retrying until the attached component
	/// reports a real one.
	/// </summary>
	public int myEnemyIndex = -1;
	public bool isAnAntiquark;
	public bool isCatchable = false;
	public bool isOnScreen = false;
	public bool isDead = false;
	public bool hasBeenAssignedTrap = false;
	public bool hasBeenAssignedPlank = false;

	/// <summary>
	/// Set once a downward ray from checkIfImInsideABrick finds a brick tile; checkedBricks turns
	/// true only on a later call whose ray hits nothing.
	/// </summary>
	private bool hitABrick = false;
	private bool checkedBricks = false;

	/// <summary>
	/// Guards ignoreCollisions so it runs once per Start; it is set even for antiquarks, whose pass
	/// does nothing.
	/// </summary>
	private bool ignoredCollisions = false;

	void Start () 
	{
		ignoredCollisions = false;


		// Branches are tried in order and the first matching component wins; a super electron is
		// also classed as SUPERG, and wasHit later tells the two apart by component. Only the five
		// basic kinds are catchable.
		if(this.gameObject.GetComponent<ElectronScript>()!=null)
		{
			enemyType = globals.enemyTypes.ELECTRON;
			isCatchable = true;
		}
		else if(this.gameObject.GetComponent<MuonScript>()!=null)
		{
			enemyType = globals.enemyTypes.MUON;
			isCatchable = true;
		}
		else if(this.gameObject.GetComponent<GluonScript>()!=null)
		{
			enemyType = globals.enemyTypes.GLUON;
			isCatchable = true;

		}
		else if(this.gameObject.GetComponent<WosonScript>()!=null)
		{
			enemyType = globals.enemyTypes.WOSON;
			isCatchable = true;
		}
		else if(this.gameObject.GetComponent<ZosonScript>()!=null)
		{
			enemyType = globals.enemyTypes.ZOSON;
			isCatchable = true;
		}
		else if(this.gameObject.GetComponent<SuperGluonScript>()!=null)
		{
			enemyType = globals.enemyTypes.SUPERG;
			isCatchable = false;
		}
		else if(this.gameObject.GetComponent<SuperElectronScript>()!=null)
		{
			enemyType = globals.enemyTypes.SUPERG;
			isCatchable = false;
		}
		else if(this.gameObject.GetComponent<AntiquarkScript>()!=null)
		{ 
			// The string on the antiquark component picks the kind; if it matches none of the
			// four, enemyType keeps whatever value it already had.
			if(this.gameObject.GetComponent<AntiquarkScript>().enemyType.Equals("auq"))
			{
				enemyType = globals.enemyTypes.AUQ;
			}
			if(this.gameObject.GetComponent<AntiquarkScript>().enemyType.Equals("adq"))
			{
				enemyType = globals.enemyTypes.ADQ;
			}
			if(this.gameObject.GetComponent<AntiquarkScript>().enemyType.Equals("atq"))
			{
				enemyType = globals.enemyTypes.ATQ;
			}
			if(this.gameObject.GetComponent<AntiquarkScript>().enemyType.Equals("abq"))
			{
				enemyType = globals.enemyTypes.ABQ;
			}

			isAnAntiquark = true;
			isCatchable = false;
		}
		else
		{
			isCatchable = false;
		}
	
		
	}

	void Update () 
	{
		// getEnemyIndex can return -1 (for example, before the component has its index), so this
		// retries on every frame until a real index comes back.
		if(myEnemyIndex == -1)
		{
			myEnemyIndex = getEnemyIndex();
		}

		// The pass waits for globals.gameStarted, presumably so the global arrays are filled
		// before they are scanned.
		if(globals.gameStarted == true && ignoredCollisions == false)
		{
			ignoreCollisions();
		}

	}

	public void ignoreCollisions()
	{


		// Antiquarks skip all four loops and keep colliding with everything.
		if(!isAnAntiquark)
		{
			for(int i=0; i<globals.totalNumberOfEnemies; i++)
			{
				if(globals.enemiesArray[i] != null && globals.enemiesArray[i] != this.gameObject &&
				   globals.enemiesArray[i].collider != null)
				{
					bool applyCollider = true;
					// A Z and a W enemy are the one pair that still collide with each other; every
					// other pair of enemies passes through.
					if(enemyType == globals.enemyTypes.ZOSON || enemyType == globals.enemyTypes.WOSON)
					{
						EnemyScript eScript = globals.enemiesArray[i].GetComponent<EnemyScript>();
						if(eScript != null)
						{
							if((enemyType == globals.enemyTypes.ZOSON && eScript.enemyType == globals.enemyTypes.WOSON)
							   || (enemyType == globals.enemyTypes.WOSON && eScript.enemyType == globals.enemyTypes.ZOSON))
							{
								applyCollider = false;
							}
						}
					}

					if(applyCollider)
						Physics.IgnoreCollision(globals.enemiesArray[i].collider, this.gameObject.collider);

				}
			}
			for(int i=0; i<globals.totalNumberOfQuarks; i++)
			{
				if(globals.quarksArray[i] != null)
				{
					Physics.IgnoreCollision(globals.quarksArray[i].collider, this.gameObject.collider);
				}
			}
			for(int i=0; i<globals.checkpointArray.Length; i++)
			{
				if(globals.checkpointArray[i] != null)
				{
					Physics.IgnoreCollision(globals.checkpointArray[i].collider, this.gameObject.collider);
				}
			}
			// Only exits active at the moment of this single pass are ignored; an exit turned on
			// later still collides with this enemy.
			for(int i=0; i<globals.exitArray.Length; i++)
			{
				if(globals.exitArray[i] != null && globals.exitArray[i].activeSelf)
				{
					Physics.IgnoreCollision(globals.exitArray[i].collider, (this.collider));
				}
			}
		}

		ignoredCollisions = true;
	}

	public void wasHit(int power)
	{
		// Only electrons and gluons are marked dead here at once; for the other kinds the
		// component decides, and checkIfDead later reads its isDead.
		if(enemyType == globals.enemyTypes.ELECTRON)
		{
			this.gameObject.GetComponent<ElectronScript>().wasHit(power);
			isDead = true;
		}
		else if(enemyType == globals.enemyTypes.MUON)
		{
			this.gameObject.GetComponent<MuonScript>().wasHit(power);
		}
		else if(enemyType == globals.enemyTypes.GLUON)
		{
			this.gameObject.GetComponent<GluonScript>().wasHit(power);
			isDead = true;
		}
		else if(enemyType == globals.enemyTypes.WOSON)
		{
			this.gameObject.GetComponent<WosonScript>().wasHit(power);
		}
		else if(enemyType == globals.enemyTypes.ZOSON)
		{
			// The character's position is looked up by object name on every hit and handed to the
			// Z component.
			this.gameObject.GetComponent<ZosonScript>().wasHit(power, 
			                                                   GameObject.Find("Character").transform.position);
		}
		else if(enemyType == globals.enemyTypes.SUPERG)
		{
			if(this.gameObject.GetComponent<SuperGluonScript>()!=null)
			{
				this.gameObject.GetComponent<SuperGluonScript>().wasHit(power);
			}
			else if(this.gameObject.GetComponent<SuperElectronScript>()!=null)
			{
				this.gameObject.GetComponent<SuperElectronScript>().wasHit(power);
			}
		}
	}

	/// <summary>
	/// The super kinds are found by component rather than by enemyType, because both share SUPERG;
	/// antiquarks and unknown kinds give -1.
	/// </summary>
	public int getEnemyIndex()
	{
		if(enemyType == globals.enemyTypes.ELECTRON)
		{
			return (int)this.gameObject.GetComponent<ElectronScript>().myEnemyIndex;
		}
		else if(enemyType == globals.enemyTypes.MUON)
		{
			return (int)this.gameObject.GetComponent<MuonScript>().myEnemyIndex;
		}
		else if(enemyType == globals.enemyTypes.GLUON)
		{
			return (int)this.gameObject.GetComponent<GluonScript>().myEnemyIndex;
		}
		else if(enemyType == globals.enemyTypes.WOSON)
		{
			return (int)this.gameObject.GetComponent<WosonScript>().myEnemyIndex;
		}
		else if(enemyType == globals.enemyTypes.ZOSON)
		{
			return (int)this.gameObject.GetComponent<ZosonScript>().myEnemyIndex;
		}
		else if(this.gameObject.GetComponent<SuperGluonScript>()!=null)
		{
			return (int)this.gameObject.GetComponent<SuperGluonScript>().myEnemyIndex;
		}
		else if(this.gameObject.GetComponent<SuperElectronScript>()!=null)
		{
			return (int)this.gameObject.GetComponent<SuperElectronScript>().myEnemyIndex;
		}
		return -1;
	}

	/// <summary>
	/// Unlike getEnemyIndex, this returns the per-kind index and gives -1 for super enemies and
	/// antiquarks.
	/// </summary>
	public int getCreatureIndex()
	{
		if(enemyType == globals.enemyTypes.ELECTRON)
		{
			return (int)this.gameObject.GetComponent<ElectronScript>().myElectronIndex;
		}
		else if(enemyType == globals.enemyTypes.MUON)
		{
			return (int)this.gameObject.GetComponent<MuonScript>().myMuonIndex;
		}
		else if(enemyType == globals.enemyTypes.GLUON)
		{
			return (int)this.gameObject.GetComponent<GluonScript>().myGluonIndex;
		}
		else if(enemyType == globals.enemyTypes.WOSON)
		{
			return (int)this.gameObject.GetComponent<WosonScript>().myWosonIndex;
		}
		else if(enemyType == globals.enemyTypes.ZOSON)
		{
			return (int)this.gameObject.GetComponent<ZosonScript>().myZosonIndex;
		}
		else
		{
			return -1;
		}
	}

	public bool checkIfDead()
	{
		// Once true, the flag stays true, so the component is no longer asked.
		if(isDead)
			return isDead;

		// Super enemies and antiquarks always report false here unless wasHit has already marked
		// them dead.
		if(enemyType == globals.enemyTypes.ELECTRON)
		{
			isDead = this.gameObject.GetComponent<ElectronScript>().isDead;
		}
		else if(enemyType == globals.enemyTypes.MUON)
		{
			isDead = this.gameObject.GetComponent<MuonScript>().isDead;
		}
		else if(enemyType == globals.enemyTypes.GLUON)
		{
			isDead = this.gameObject.GetComponent<GluonScript>().isDead;
		}
		else if(enemyType == globals.enemyTypes.WOSON)
		{
			isDead = this.gameObject.GetComponent<WosonScript>().isDead;
		}
		else if(enemyType == globals.enemyTypes.ZOSON)
		{
			isDead = this.gameObject.GetComponent<ZosonScript>().isDead;
		}
		else
		{
			isDead = false;
		}
		return isDead;
	}

	public bool checkIfOnScreen()
	{
		// Only the electron component is asked to refresh its on-screen state first; the other
		// kinds return whatever their component last stored.
		if(enemyType == globals.enemyTypes.ELECTRON)
		{
			this.gameObject.GetComponent<ElectronScript>().checkIfOnScreen();
			isOnScreen = this.gameObject.GetComponent<ElectronScript>().isOnScreen;
		}
		else if(enemyType == globals.enemyTypes.MUON)
		{
			isOnScreen = this.gameObject.GetComponent<MuonScript>().isOnScreen;
		}
		else if(enemyType == globals.enemyTypes.GLUON)
		{
			isOnScreen = this.gameObject.GetComponent<GluonScript>().isOnScreen;
		}
		else if(enemyType == globals.enemyTypes.WOSON)
		{
			isOnScreen = this.gameObject.GetComponent<WosonScript>().isOnScreen;
		}
		else if(enemyType == globals.enemyTypes.ZOSON)
		{
			isOnScreen = this.gameObject.GetComponent<ZosonScript>().isOnScreen;
		}
		else
		{
			isOnScreen = false;
		}
		return isOnScreen;
	}

	/// <summary>
	/// Kinds that are not catchable have no branch, so a net does nothing to them.
	/// </summary>
	public void caughtInNet()
	{
		if(enemyType == globals.enemyTypes.ELECTRON)
		{
			this.gameObject.GetComponent<ElectronScript>().caughtInNet();
		}
		else if(enemyType == globals.enemyTypes.MUON)
		{
			this.gameObject.GetComponent<MuonScript>().caughtInNet();
		}
		else if(enemyType == globals.enemyTypes.GLUON)
		{
			this.gameObject.GetComponent<GluonScript>().caughtInNet();
		}
		else if(enemyType == globals.enemyTypes.WOSON)
		{
			this.gameObject.GetComponent<WosonScript>().caughtInNet();
		}
		else if(enemyType == globals.enemyTypes.ZOSON)
		{
			this.gameObject.GetComponent<ZosonScript>().caughtInNet();
		}

	}

	public void trapForYou(bool trapTruePlankFalse)
	{
		// The flag is set before dispatch, so it is true even for kinds that have no trapForYou
		// field; the boolean is passed through unchanged.
		hasBeenAssignedTrap = true;
		if(enemyType == globals.enemyTypes.ELECTRON)
		{
			this.gameObject.GetComponent<ElectronScript>().trapForYou = trapTruePlankFalse;
		}
		else if(enemyType == globals.enemyTypes.MUON)
		{
			this.gameObject.GetComponent<MuonScript>().trapForYou = trapTruePlankFalse;
		}
		else if(enemyType == globals.enemyTypes.GLUON)
		{
			this.gameObject.GetComponent<GluonScript>().trapForYou = trapTruePlankFalse;
		}
		else if(enemyType == globals.enemyTypes.WOSON)
		{
			this.gameObject.GetComponent<WosonScript>().trapForYou = trapTruePlankFalse;
		}
		else if(enemyType == globals.enemyTypes.ZOSON)
		{
			this.gameObject.GetComponent<ZosonScript>().trapForYou = trapTruePlankFalse;
		}
	}



	/// <summary>
	/// Kinds that cannot be caught report true, so callers treat them as already dealt with.
	/// </summary>
	public bool checkIfCaught()
	{
		if(enemyType == globals.enemyTypes.ELECTRON)
		{
			return this.gameObject.GetComponent<ElectronScript>().isCaught;
		}
		else if(enemyType == globals.enemyTypes.MUON)
		{
			return this.gameObject.GetComponent<MuonScript>().isCaught;
		}
		else if(enemyType == globals.enemyTypes.GLUON)
		{
			return this.gameObject.GetComponent<GluonScript>().isCaught;
		}
		else if(enemyType == globals.enemyTypes.WOSON)
		{
			return this.gameObject.GetComponent<WosonScript>().isCaught;
		}
		else if(enemyType == globals.enemyTypes.ZOSON)
		{
			return this.gameObject.GetComponent<ZosonScript>().isCaught;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Casts a 10-unit ray straight down from the enemy's position; a brick tile within that reach
	/// lifts the enemy 5 units and gives it an upward velocity of 5. For example, at y=3 above a
	/// brick whose top is at y=0, the enemy moves to y=8 and is lifted again on each call until no
	/// brick lies within 10 units below.
	/// </summary>
	public void checkIfImInsideABrick()
	{
		Debug.Log("Checking brick");
		
		Vector3 rayTransform = this.gameObject.transform.position;
		Vector3 direction = new Vector3(0,-1,0);	
		float distRay = 10f;
		RaycastHit hit = new RaycastHit();
		bool itsABrick = false;
		
		if(Physics.Raycast(rayTransform,direction, out hit, distRay)) //IF there is something below
		{
			Debug.Log("There is something there "+hit.collider.tag);
			
			if(hit.collider.tag.Equals("unBreakableTile") || hit.collider.tag.Equals("breakableTile"))
			{
				Debug.Log("It's a brick");
				itsABrick = true;
			}
			
			if(itsABrick)
			{
				Debug.Log("I'm in a brick - moving up 5");
				this.transform.position = this.transform.position + new Vector3(0,5,0);
				Debug.Log("new transform.position = "+this.transform.position);
				this.rigidbody.velocity = new Vector3(0,5,0);
				hitABrick = true;
			}
		}
		else
		{
			// A miss after an earlier brick hit means the lift worked, so the check is recorded as
			// done; a miss with no earlier hit changes nothing.
			if(hitABrick)
			{
				checkedBricks = true;
			}
		}
		
	}
}
