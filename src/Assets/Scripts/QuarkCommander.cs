/*
 * Handles the character's quarks: it records the quarks the character touches, hands them back out
 * for reuse, and turns queued combo requests into spawned combo objects. Combo requests arrive as
 * globals.make* flags or through executeCombo. Update polls the flags every frame, and each combo
 * method either spawns its effect and clears its flag, or sets the flag again to retry on the next
 * frame when the character's state, input or nearby enemies do not yet allow it. Targeted combos
 * pick an enemy with findClosestEnemy and find a spot with spaceBeside and howFarAbove raycasts;
 * createCombo then instantiates prefabs from Resources and starts the throw animation. Per-type
 * ring buffers in globals hold the indices of collected quarks, and lasting combos are tracked
 * through globals.comboInUse so that a repeat request refreshes the live one instead of spawning
 * another.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;

public class QuarkCommander : MonoBehaviour {
	public GameObject QPlat;
	public GameObject sCat;
	public GameObject drill;
	public GameObject autoCombo;
	private TileMap tMap;
    public CloudObjectScript quarkCloud;
	public ChuteScript currentTUU;
	public DomeScript currentDTT;
	public UpDraftScript currentUUU;
	public BaseScript currentBBU;
	public BaseScript currentBUU;
	public BubbleScript currentTTT;
	/// <summary>
	/// Holds DDU/DUU missiles spawned by createCombo, indexed by currentMissile. Start reallocates
	/// it to globals.maxNumberOfMissiles entries.
	/// </summary>
	public GameObject[] missileArray;
	/// <summary>
	/// Holds the other thrown combo objects, indexed by currentCombo. Old entries are overwritten
	/// as the index wraps.
	/// </summary>
	public GameObject[] comboArray;

	public int currentMissile = 0;
	public int currentCombo = 0;
	/// <summary>
	/// Seconds spent retrying an enemy-targeted combo that has no valid enemy. BBD, BDU and BTU
	/// share it, and enemyCombo resets it only once it passes one second.
	/// </summary>
	float enemyComboTimer = 0;

    /// <summary>
    /// Warped combo for BDU
    /// </summary>
    bool reverseGravInBDU = false;
    /// <summary>
    /// Remembers that the player was dead on an earlier frame, so Update rebuilds the quark buffers
    /// once, on the first frame alive again.
    /// </summary>
    bool wasDead = false;
    public RaycastCharacterController RCC;

	// Use this for initialization
	void Start () {
        // quarkCount must exist before resetPushAndPop runs, because each buffer's size is read
        // from it. Five slots are allocated when nothing filled it earlier.
        if (globals.quarkCount == null)
            globals.quarkCount = new int[5];
        resetPushAndPop();

        // Both arrays are sized from globals, so missiles and placed combos have a fixed number of
        // slots that their counters cycle through.
        missileArray = new GameObject[globals.maxNumberOfMissiles];
		comboArray = new GameObject[globals.maxNumberOfCombos];
		// Find the important game objects
		sCat = GameObject.Find("Character");
		RCC = GameObject.Find("Character").GetComponent<RaycastCharacterController>();
		quarkCloud = GameObject.Find("CloudObject").GetComponent<CloudObjectScript>();


		// Cancel every combo
		cancelAllCombos();
		// Clearing comboInUse after cancelAllCombos means no lasting combo counts as live, so the
		// first UUU, TTT, TUU, DTT or BBU request spawns a new one rather than refreshing.
		globals.comboInUse = null;
	}

    /// <summary>
    /// Gives each of the four quark types a fresh ring buffer of collected quark indices. Each
    /// array has totalNumberOfQuarks plus that type's quarkCount slots, while push and pop wrap
    /// their positions at totalNumberOfQuarks. Index is the write position and NextSpawn is the
    /// read position, so setting both to 0 leaves every buffer empty.
    /// </summary>
    public void resetPushAndPop()
    {
        globals.collectedQBArray = new int[globals.totalNumberOfQuarks + globals.quarkCount[globals.BottomQ]];
        globals.collectedQDArray = new int[globals.totalNumberOfQuarks + globals.quarkCount[globals.DownQ]];
        globals.collectedQTArray = new int[globals.totalNumberOfQuarks + globals.quarkCount[globals.TopQ]];
        globals.collectedQUArray = new int[globals.totalNumberOfQuarks + globals.quarkCount[globals.UpQ]];
        globals.collectedQBIndex = 0;
        globals.collectedQDIndex = 0;
        globals.collectedQTIndex = 0;
        globals.collectedQUIndex = 0;
        globals.collectedQBNextSpawn = 0;
        globals.collectedQDNextSpawn = 0;
        globals.collectedQTNextSpawn = 0;
        globals.collectedQUNextSpawn = 0;
        UnityEngine.Debug.Log("____MADE NEW PUSH AND POP____");
    }

    // Update is called once per frame
    void Update () {
        // Rebuilding the buffers waits for the first frame after death instead of running at
        // death, so it happens once per respawn.
        if (globals.isDead)
        {
            wasDead = true;
        }
        else if (wasDead)
        {
            resetPushAndPop();
            wasDead = false;
        }
        // Check for interternal combo signals
        if (globals.makeUUU) comboUUU();
        if (globals.makeDDD) comboDDD();
        if (globals.makeTTT) comboTTT();
        if (globals.makeBBB) comboBBB();
        if (globals.makeBBD) comboBBD(true);
        if (globals.makeBDD) comboBBD(false);
        if (globals.makeBBT) comboBBT(true);
        if (globals.makeBTT) comboBBT(false);
        if (globals.makeBBU) comboBBU(true);
        if (globals.makeBUU) comboBBU(false);
        if (globals.makeDDU) comboDDU(true);
        if (globals.makeDUU) comboDDU(false);
        if (globals.makeTUU) comboTUU(true);
        if (globals.makeTTU) comboTUU(false);

        // These four combos have no variant pair, so their methods take no argument.
        if (globals.makeBDU) comboBDU();
        if (globals.makeBDT) comboBDT();
        if (globals.makeBTU) comboBTU();
        if (globals.makeDTU) comboDTU();
    }

	/// <summary>
	/// Appends a collected quark's index to its type's ring buffer so that popCollected can hand
	/// the same quark back later. For example, with totalNumberOfQuarks 10 and collectedQBIndex 9,
	/// the index goes into slot 9 and the write position wraps to 0. If the write position then
	/// equals NextSpawn, the buffer has come round to its unread entries, and a log line is the
	/// only sign of it.
	/// </summary>
	public void pushCollected(QuarkActions pushQuark)
	{
		int myType = pushQuark.quarkType;
		int quarkIndex = pushQuark.quarkIndex;
        if (myType == globals.BottomQ)
        {
            globals.collectedQBArray[globals.collectedQBIndex] = quarkIndex;
            globals.collectedQBIndex++;
            if (globals.collectedQBIndex >= globals.totalNumberOfQuarks)
                globals.collectedQBIndex = 0;
            if (globals.collectedQBIndex == globals.collectedQBNextSpawn)
                UnityEngine.Debug.Log("Bottom Full");
        }
        else if (myType == globals.DownQ)
        {
            globals.collectedQDArray[globals.collectedQDIndex] = quarkIndex;
            globals.collectedQDIndex++;
            if (globals.collectedQDIndex >= globals.totalNumberOfQuarks)
                globals.collectedQDIndex = 0;
            if (globals.collectedQDIndex == globals.collectedQDNextSpawn)
                UnityEngine.Debug.Log("Down Full");
        }
        else if (myType == globals.TopQ)
        {
            globals.collectedQTArray[globals.collectedQTIndex] = quarkIndex;
            globals.collectedQTIndex++;
            if (globals.collectedQTIndex >= globals.totalNumberOfQuarks)
                globals.collectedQTIndex = 0;
            if (globals.collectedQTIndex == globals.collectedQTNextSpawn)
                UnityEngine.Debug.Log("Top Full");
        }
        else if (myType == globals.UpQ)
        {
            globals.collectedQUArray[globals.collectedQUIndex] = quarkIndex;
            globals.collectedQUIndex++;
            if (globals.collectedQUIndex >= globals.totalNumberOfQuarks)
                globals.collectedQUIndex = 0;
            if (globals.collectedQUIndex == globals.collectedQUNextSpawn)
                UnityEngine.Debug.Log("Up Full");
        }
        else
        {
            UnityEngine.Debug.Log("I can't push this because it's not a quark");
        }
    }

    /// <summary>
    /// Called when a type's buffer is empty, and may spawn a new collectible quark near a
    /// checkpoint. The first non-null checkpoint that has no ExitScript is used. It returns
    /// globals.totalNumberOfQuarks - 1 as read after the spawn call, or -2 when no checkpoint
    /// qualifies or the chance roll fails.
    /// </summary>
    public int makeNewQuarkAtCheckpoint(int qType)
    {
        int lastChecked = -1;
        // The tile map is looked up from the Level object on every call, not cached.
        TileMap tileMap = GameObject.Find("Level").GetComponent<TileCreationScript>().map;

        for (int i = 0; i < globals.checkpointArray.Length; i++)
        {
            if (globals.checkpointArray[i] != null && globals.checkpointArray[i].GetComponent<ExitScript>() == null)
            {
                lastChecked = i;
                break;
            }
        }
        if (lastChecked > -1)
        {
            // Random.Range with int bounds excludes the upper bound. So chanceMod 1 always rolls 0
            // and spawns, 2 spawns half the time and 3 spawns a third of the time. A type with
            // quarkCount 30 gets chanceMod 2, and one with 60 gets 3.
            int chanceMod = 1;
            // These checks are so that ammo guzzling players have increasing chance to get a quark even if hes not going back to checkpoints
            if (globals.quarkCount[qType] > 50)
                chanceMod = 3;
            else if (globals.quarkCount[qType] > 20)
                chanceMod = 2;
            if (Random.Range(0, chanceMod) == 0)
            {
                int chosenCheckpoint = lastChecked;
                Vector3 spawnPos = globals.checkpointArray[chosenCheckpoint].transform.position;
                // The quark appears 96 above the checkpoint and between 64 to the left and 63 to
                // the right of it, since the int overload of Random.Range excludes its maximum.
                tileMap.spawnCollectibleQuark(qType, new Vector3(spawnPos.x + Random.Range(-64, 64), spawnPos.y + 96f, 0), false);
                UnityEngine.Debug.Log("spawned q " + (globals.totalNumberOfQuarks-1));
                tileMap.ignoreQuarkCollisions(0);
                return globals.totalNumberOfQuarks - 1;
            }
            else
                return -2;
        }
        return -2;
    }

	// Pops the last collected quark, and returns its index for the Quark factory to use
	public int popCollected(int myType)
	{
        // Reads the oldest stored index from the type's ring buffer and advances the read
        // position, wrapping at totalNumberOfQuarks. Equal read and write positions mean nothing
        // is stored, so a new quark is requested from a checkpoint, which can return -2. A type
        // that is not a quark returns -1. Both negative results are passed straight back to the
        // caller.
        int quarkIndex;
		if (myType == globals.BottomQ)
		{
			if(globals.collectedQBNextSpawn == globals.collectedQBIndex)// The array is empty
            {
                UnityEngine.Debug.Log("POP IS EMPTY - spawning new "+myType);
                quarkIndex = makeNewQuarkAtCheckpoint(myType);
            }
            else
            {
                quarkIndex = globals.collectedQBArray[globals.collectedQBNextSpawn];
                globals.collectedQBNextSpawn++;
                if (globals.collectedQBNextSpawn >= globals.totalNumberOfQuarks)
                    globals.collectedQBNextSpawn = 0;
            }
			return quarkIndex;
		}
		if (myType == globals.DownQ)
		{
			if (globals.collectedQDNextSpawn == globals.collectedQDIndex)// The array is empty
            {
                UnityEngine.Debug.Log("POP IS EMPTY - spawning new " + myType);
                quarkIndex = makeNewQuarkAtCheckpoint(myType);
            }
            else
            {
                quarkIndex = globals.collectedQDArray[globals.collectedQDNextSpawn];
                globals.collectedQDNextSpawn++;
                if (globals.collectedQDNextSpawn >= globals.totalNumberOfQuarks)
                    globals.collectedQDNextSpawn = 0;
            }
			return quarkIndex;
		}
		if (myType == globals.TopQ)
		{
			if(globals.collectedQTNextSpawn == globals.collectedQTIndex)// The array is empty
            {
                UnityEngine.Debug.Log("POP IS EMPTY - spawning new " + myType);
                quarkIndex = makeNewQuarkAtCheckpoint(myType);
            }
            else
            {
                quarkIndex = globals.collectedQTArray[globals.collectedQTNextSpawn];
                globals.collectedQTNextSpawn++;
                if (globals.collectedQTNextSpawn >= globals.totalNumberOfQuarks)
                    globals.collectedQTNextSpawn = 0;
            }
			return quarkIndex;
		}
		if (myType == globals.UpQ)
		{
			if(globals.collectedQUNextSpawn == globals.collectedQUIndex)// The array is empty
            {
                UnityEngine.Debug.Log("POP IS EMPTY - spawning new " + myType);
                quarkIndex = makeNewQuarkAtCheckpoint(myType);
            }
            else
            {
                quarkIndex = globals.collectedQUArray[globals.collectedQUNextSpawn];
                globals.collectedQUNextSpawn++;
                if (globals.collectedQUNextSpawn >= globals.totalNumberOfQuarks)
                    globals.collectedQUNextSpawn = 0;
            }
			return quarkIndex;
		}
        UnityEngine.Debug.Log("I cant pop this");
		return -1;
    }

    /// <summary>
    /// Adds a quark to the quark cloud.
    /// </summary>
    /// <param name="quarkType">Quark type.</param>
    public void addQuarkToCloud(int quarkType, Vector3 qPos)
    {
        // Only values 0 through 3 are passed on to the cloud. NoQ or any other value is logged and
        // ignored.
        if (quarkType>=0&&quarkType<=3)
        {
            quarkCloud.addQuarkToCloud(quarkType, qPos);
        }
        else
            UnityEngine.Debug.Log("That's Not A Real Quark");
    }

    /// <summary>
    /// Removes a quark from the quark cloud.
    /// </summary>
    /// <param name="quarkType">Quark type.</param>
    public void removeQuarkFromCloud(int quarkType)
    {
        // Same range check as addQuarkToCloud, so NoQ never reaches the cloud.
        if (quarkType>=0&&quarkType<=3)
        {
            quarkCloud.removeQuarkFromCloud(quarkType);
        }
        else
            UnityEngine.Debug.Log("That's Not A Real Quark");
    }

	/// <summary>
	/// Runs when the character's trigger touches something. Quark tags map to a type and add to a
	/// per-type stat, and pages are destroyed. Anything else leaves qType at NoQ and is ignored
	/// from then on. Nothing happens until globals.tileMapCreated is set.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
        if (!globals.tileMapCreated) return;
		// The position is read before the quark is hidden or destroyed, so the cloud receives the
		// point where it was collected.
		Vector3 qPos = col.gameObject.transform.position;
		string tag = col.gameObject.tag;
		int qType = globals.NoQ;

		// Collecting Colour Quarks //
		if (tag.Equals("QB"))
		{
			qType = globals.BottomQ;
			globals.player.playerData.STATbottomsCollected++;
        }
		else if (tag.Equals("QD"))
		{
			qType = globals.DownQ;
			globals.player.playerData.STATdownsCollected++;
        }
		else if (tag.Equals("QT"))
		{
			qType = globals.TopQ;
			globals.player.playerData.STATtopsCollected++;
        }
		else if (tag.Equals("QU"))
		{
			qType = globals.UpQ;
			globals.player.playerData.STATupsCollected++;
        }
        else if (tag.Equals("Page"))
        {
            UnityEngine.Debug.Log("you collected a page");
            col.gameObject.GetComponent<PageJiggle>().destroyPage();
        }
		if (qType != globals.NoQ)
		{
            // Collecting Quarks //
            if (globals.quarksRespawnAfterUse)
            {
                col.gameObject.GetComponent<QuarkActions>().makeVisible(false);
                pushCollected(col.gameObject.GetComponent<QuarkActions>());
            }
			else col.gameObject.GetComponent<QuarkActions>().destroyQuark();
			addQuarkToCloud(qType, qPos);
            // This check runs on every collection once the four totals reach 1000, so
            // Achievements.Unlock is called again for each later quark.
            if (globals.player.playerData.STATbottomsCollected + globals.player.playerData.STATdownsCollected + globals.player.playerData.STATtopsCollected + globals.player.playerData.STATupsCollected >= 1000f)
            {
                UnityEngine.Debug.Log("ACHIEVEMENT collect 1000");
                Achievements.Unlock(Achievements.EAchievement.ShakeThatMass);
            }
		}
	}

	// For tutorial, and internally called
	public void executeCombo(string combo)
	{
		// comboInQueue is raised first, and each combo method lowers it only when it fires, so it
		// stays raised while a combo is deferred. Pairs such as BBD and BDD set the same task and
		// call one method with a bool. For DDT/DTT and TTU/TUU the bool is false for the first
		// spelling. An unknown name calls nothing but leaves comboInQueue raised.
		globals.comboInQueue = true;
		// If I am calling this funct, it's because the combo is legit
		if (combo.Equals("BBB"))
		{
			globals.taskArray[globals.TASKBBB] = true;
			comboBBB();
		}
		else if (combo.Equals("BBD"))
		{
			globals.taskArray[globals.TASKBBD] = true;
			comboBBD(true);
		}
		else if (combo.Equals("BDD"))
		{
			globals.taskArray[globals.TASKBBD] = true;
			comboBBD(false);
		}
		else if (combo.Equals("BBT"))
		{
			globals.taskArray[globals.TASKBBT] = true;
			comboBBT(true);
		}
		else if (combo.Equals("BTT"))
		{
			globals.taskArray[globals.TASKBBT] = true;
			comboBBT(false);
		}
		else if (combo.Equals("BBU"))
		{
			globals.taskArray[globals.TASKBBU] = true;
			comboBBU(true);
		}
		else if (combo.Equals("BUU"))
		{
			globals.taskArray[globals.TASKBBU] = true;
			comboBBU(false);
		}
		else if (combo.Equals("BDT"))
		{
			globals.taskArray[globals.TASKBDT] = true;
			comboBDT();
		}
		else if (combo.Equals("BDU"))
		{
			globals.taskArray[globals.TASKBDU] = true;
			comboBDU();
		}
		else if (combo.Equals("BTU"))
		{
			globals.taskArray[globals.TASKBTU] = true;
			comboBTU();
		}
		else if (combo.Equals("DDD"))
		{
			globals.taskArray[globals.TASKDDD] = true;
			comboDDD();
		}
		else if (combo.Equals("DDT"))
		{
			globals.taskArray[globals.TASKDDT] = true;
			comboDTT(false);
		}
		else if (combo.Equals("DTT"))
		{
			globals.taskArray[globals.TASKDDT] = true;
			comboDTT(true);
		}
		else if (combo.Equals("DDU"))
		{
			globals.taskArray[globals.TASKDDU] = true;
			comboDDU(true);
		}
		else if (combo.Equals("DUU"))
		{
			globals.taskArray[globals.TASKDDU] = true;
			comboDDU(false);
		}
		else if (combo.Equals("DTU"))
		{
			globals.taskArray[globals.TASKDTU] = true;
			comboDTU();
		}
		else if (combo.Equals("TTT"))
		{
			globals.taskArray[globals.TASKTTT] = true;
			comboTTT();
		}
		else if (combo.Equals("TTU"))
		{
			globals.taskArray[globals.TASKTTU] = true;
			comboTUU(false);
		}
		else if (combo.Equals("TUU"))
		{
			globals.taskArray[globals.TASKTTU] = true;
			comboTUU(true);
		}
		else if (combo.Equals("UUU"))
		{
			globals.taskArray[globals.TASKUUU] = true;
			comboUUU();

		}
	}

	/// <summary>
	/// Returns the index in globals.enemiesArray of the nearest catchable, on-screen enemy whose
	/// dead state matches dead, or -1 if there is none. mustBeSpaceBeside needs an enemy with no
	/// trap and with ground beside it, or a gluon with at least 64 free below. mustBeSpaceAbove
	/// needs an enemy with no trap that is not an attacking muon, with at least 120 free above or,
	/// failing that, below. With neither flag, living enemies already caught are skipped. Distance
	/// is measured from the Character object.
	/// </summary>
	private int findClosestEnemy(bool dead, bool mustBeSpaceAbove, bool mustBeSpaceBeside)
	{
		int currentBest=-1;
		bool currentBestDangerous = false;
        Vector3 bestEnemyDirection = Vector3.zero;
        float bestDistance = 99999;
		for (int i = 0; i<globals.enemiesArray.Length; ++i)
		{
			if (globals.enemiesArray[i]!=null&&globals.enemiesArray[i].GetComponent<EnemyScript>()!=null)
			{
                EnemyScript thisEnemy = globals.enemiesArray[i].GetComponent<EnemyScript>();
                if (thisEnemy.isCatchable && thisEnemy.checkIfDead() == dead && thisEnemy.checkIfOnScreen())
				{
					// Check that there is spcace to pop planks
					bool conditionsMet = true;
					float distAbove = 999;
                    float distBelow = 999;
					if (mustBeSpaceBeside && conditionsMet)
					{
						if (thisEnemy.hasBeenAssignedTrap)
						{
							conditionsMet = false;
							UnityEngine.Debug.Log("This enemy has a trap already");
						}
						else
						{
                            UnityEngine.Debug.Log("-------------ABOUT TO CHECK");
                            // spaceBeside tries both sides, starting with the left. A zero vector
                            // means neither side has ground within reach.
                            Vector3 spotBeside = spaceBeside(thisEnemy.gameObject.transform.position, true);
							if (spotBeside == Vector3.zero)
							{
								// There is always space to crumble below for gluons
								if (thisEnemy.enemyType == globals.enemyTypes.GLUON)
								{
                                    distBelow = howFarAbove(thisEnemy.transform.position, false);
									UnityEngine.Debug.Log("dropup from " + distBelow+" "+thisEnemy.enemyType);
									if (distBelow < 64f)
									{
										conditionsMet = false;
										UnityEngine.Debug.Log("This Gluon has no space below either");
									}
									else
									{
										conditionsMet = true;
										UnityEngine.Debug.Log("This Gluon has space below");
									}
								}
								else
								{
									conditionsMet = false;
									UnityEngine.Debug.Log("This enemy is not a gluon, and has no space");
								}
							}
							else
								UnityEngine.Debug.Log("This enemy has space beside");
						}
					}
					if (mustBeSpaceAbove && conditionsMet)
					{
						if (thisEnemy.hasBeenAssignedTrap)
						{
							conditionsMet = false;
							UnityEngine.Debug.Log("This enemy already has a plank");
						}
						else
						{
							if (thisEnemy.GetComponent<MuonScript>())
							{
                                if (thisEnemy.GetComponent<MuonScript>().isAttacking)
                                {
									// Do not catch muons whilst their attacking
									conditionsMet = false;
									UnityEngine.Debug.Log("This muon is attacking, no plank");
                                }
							}
							if (conditionsMet)
							{
                                distAbove = howFarAbove(thisEnemy.transform.position, true);
								UnityEngine.Debug.Log("dropdown from " + distAbove+" "+thisEnemy.enemyType);
								// For example, 100 free above is too little, so the space below is
								// measured. 130 free below passes, while 90 rejects the enemy.
								if (distAbove < 120f)
								{
									// Display a drop icon if there is space below
                                    distBelow = howFarAbove(thisEnemy.transform.position, false);
									UnityEngine.Debug.Log("dropup from " + distBelow+" "+thisEnemy.enemyType);
									if (distBelow < 120f)
									{
										conditionsMet = false;
										UnityEngine.Debug.Log("enemy no good");
									}
								}
							}
						}
					}
					if (!mustBeSpaceAbove && !mustBeSpaceBeside && conditionsMet)
					{
						if (!thisEnemy.checkIfDead() && thisEnemy.checkIfCaught())
						{
							conditionsMet = false;// Do not accept an enemy in a net, when you're looking for living things
							UnityEngine.Debug.Log("Net can't double net living thing");
						}
					}

					// Remember the closest one above//
					if (conditionsMet)
					{
						bool zoneIsDangerous = false;
						// Danger only counts when hunting dead enemies. In a zone whose name
						// starts with L, every type except MUON and ELECTRON is dangerous. In one
						// starting with B, every type except WOSON and ZOSON is.
						if (dead)
						{
							if ((globals.currentZone[0]=='L')||(globals.currentZone[0]=='B'))
							{
								if (globals.currentZone[0]=='L')
								{
									if (globals.enemiesArray[i].GetComponent<EnemyScript>().enemyType!=globals.enemyTypes.MUON
										&&globals.enemiesArray[i].GetComponent<EnemyScript>().enemyType!=globals.enemyTypes.ELECTRON)
										zoneIsDangerous = true;
								}
								else if (globals.currentZone[0]=='B')
								{
									if (globals.enemiesArray[i].GetComponent<EnemyScript>().enemyType!=globals.enemyTypes.WOSON
										&&globals.enemiesArray[i].GetComponent<EnemyScript>().enemyType!=globals.enemyTypes.ZOSON)
										zoneIsDangerous = true;
								}
							}
						}
						// The first accepted enemy is taken, and a dangerous one replaces a best
						// that is not dangerous. After that, only a shorter distance replaces the
						// best.
						if (currentBest==-1||(!currentBestDangerous&&zoneIsDangerous))// no other enemies exists
						{
							currentBest=i;
							bestEnemyDirection = globals.enemiesArray[i].transform.position-sCat.transform.position;
							bestDistance = bestEnemyDirection.magnitude;
							currentBestDangerous = zoneIsDangerous;
						}
						else
						{
							Vector3 newEnemyDir = globals.enemiesArray[i].transform.position-sCat.transform.position;
							float newEnemyDirMag = newEnemyDir.magnitude;
							if (newEnemyDirMag < bestDistance)
							{
								currentBest = i;
								bestEnemyDirection = newEnemyDir;
								bestDistance = newEnemyDirMag;
                                UnityEngine.Debug.Log("picked this one "+distAbove+" "+distBelow);
							}
							else UnityEngine.Debug.Log("other one is closer");
						}
					}
				}
			}
		}
		return currentBest;
	}

	/////////////////////// Combo Heirarcy BEGIN ////////////
	private void comboDDU(bool realDDU)
	{
		// Aims a DDU or DUU missile from the held stick direction. A horizontal axis beyond 0.5
		// gives 200 left or right; otherwise a vertical axis beyond 0.5 gives 200 up or down. With
		// no direction held, the flag stays set and the method retries each frame until one is.
		float dir = 0;
		float up = 0;
		float left = Input.GetAxisRaw("Horizontal");
		if (left > 0.5f)
			dir = 200f;
		else if (left < -0.5f)
			dir = -200f;
		else
		{
			float vert = Input.GetAxisRaw("Vertical");
			if (vert > 0.5f)
				up = 200f;
			else if (vert < -0.5f)
				up = -200f;
		}
		if (dir == 0 && up == 0)
		{
			if (realDDU) globals.makeDDU = true;
			else globals.makeDUU = true;
		}
		else
		{
            // Compass the quark so that it never gets too close to the character
			if (dir != 0 && up < 0)
				up = 0;

			string combo = "DUU";
			if (realDDU)
				combo = "DDU";
			StartCoroutine(createCombo(combo, new Vector3(dir, up, 0f)));
			globals.makeDDU = false;
			globals.makeDUU = false;
			globals.comboInQueue = false;
		}
	}
	/// <summary>
	/// Throws the DTU grenade up and to the side once a horizontal input beyond 0.2 is held.
	/// GetAxis is smoothed, unlike the raw axis read in comboDDU. When the character is moving, the
	/// sign of its x velocity replaces the input sign, so running right while pushing left still
	/// throws right. The target offset is (±1000, 1000).
	/// </summary>
	private void comboDTU()
	{
		float direction;
		float horiz = Input.GetAxis("Horizontal");
        if (horiz > 0.2f)
			direction = 1;
		else if (horiz < -0.2f)
			direction = -1;
		else
			direction = 0;
		if (direction==0)
		{
			globals.makeDTU = true;
		}
		else
		{
			if (RCC.pubVel.x != 0f)
				direction = RCC.pubVel.x/Mathf.Abs(RCC.pubVel.x);
			StartCoroutine(createCombo("DTU", new Vector3(direction*1000f, 1000f, 0f)));
			globals.makeDTU = false;
			globals.comboInQueue = false;
		}
	}
	/// <summary>
	/// Fires only while the character moves downward in the AIRBORNE or FALLING state. Otherwise
	/// the flag stays set and Update retries. The offset leads the fall: an x velocity of 250 gives
	/// 250/500*64 = 32, while 1000 gives 128, which is clamped to 64.
	/// </summary>
	private void comboBBB()
	{
		if (RCC.pubVel.y<0f)
		{
			if ((RCC.state==CharacterState.AIRBORNE||RCC.state==CharacterState.FALLING))
			{
				float xoff = RCC.pubVel.x/500*64f;
				if (xoff<-64f)
					xoff=-64f;
				if (xoff>64f)
					xoff=64f;
				globals.makeBBB = false;
				globals.comboInQueue = false;
                StartCoroutine(createCombo("BBB", new Vector3(xoff, -2f, 0f)));// Offset the combo by how fast you are falling/moving
			}
			else
			{
				globals.makeBBB = true;// Get the combo as soon as you hit the ground
			}
		}
		else
		{
			// Keep checking for a deatch from the ground
			globals.makeBBB = true;
		}
	}
	/// <summary>
	/// If a BBU is already live, resetAge refreshes it and both flags are cleared, so the spawn
	/// block below is skipped. Otherwise the variant's flag is set, and the same falling test as in
	/// comboBBB decides whether to spawn now or retry.
	/// </summary>
	private void comboBBU(bool realBBU)
	{
		if (globals.comboInUse!=null)
		{
			if(globals.comboInUse.Equals("BBU"))// Will add new burst to the chain, and refresh
			{
				globals.comboInQueue = false;
				globals.makeBBU=false;
				globals.makeBUU=false;
				currentBBU.resetAge("BBU");
			}
			else if(realBBU) globals.makeBBU=true;
			else globals.makeBUU=true;
		}
		else if(realBBU) globals.makeBBU=true;
		else globals.makeBUU=true;
			
		if (globals.makeBBU || globals.makeBUU)
		{
			if (RCC.pubVel.y<0f)
			{
				if ((RCC.state==CharacterState.AIRBORNE||RCC.state==CharacterState.FALLING))
				{
					float xoff = RCC.pubVel.x/500*64f;
					if (xoff<-64f)
						xoff=-64f;
					if (xoff>64f)
						xoff=64f;
					globals.makeBBU = false;
					globals.makeBUU = false;
					globals.comboInQueue = false;
					if(realBBU) StartCoroutine(createCombo("BBU", new Vector3(xoff, -2f, 0f)));
					else StartCoroutine(createCombo("BUU", new Vector3(xoff, -2f, 0f)));
				}
				else
				{
					if(realBBU) globals.makeBBU = true;
					else globals.makeBUU=true;
				}
			}
			else
			{
				if(realBBU) globals.makeBBU = true;
				else globals.makeBUU=true;
			}
		}
	}
	/// <summary>
	/// Drops a plank trap beside the nearest living enemy that has room. With no such enemy,
	/// enemyCombo keeps the flag set for up to a second before the GUI cancels the combo.
	/// </summary>
	private void comboBBD(bool realBBD)
	{
		int enemyIndex = findClosestEnemy(false, false, true);
		if (enemyIndex==-1)
		{
			bool enemyCheck = enemyCombo();
			UnityEngine.Debug.Log("BBD IS AN ENEMY COMBO HOLDING = "+enemyCheck);
			if (enemyCheck)
			{
				if(realBBD) globals.makeBBD = true;
				else globals.makeBDD=true;
			}
			else
			{
				globals.makeBBD = false;
				globals.makeBDD = false;
			}
		}
		else
		{
            UnityEngine.Debug.Log("BBD IS AN ENEMY COMBO PLOP");
            Vector3 pos = globals.enemiesArray[enemyIndex].transform.position;
			Vector3 target;
			// spaceBeside first tries the side of the enemy that faces the character. An enemy to
			// the right of the character means the spot to its left.
			bool enemyIsOnRight = (pos.x-sCat.transform.position.x)>0;
			target=spaceBeside(pos, enemyIsOnRight);
			// With no room beside the enemy, the trap goes under it if at least 64 is free below.
			// Otherwise the flag stays set and the request is retried.
			if (target==Vector3.zero)
			{
				float dist = howFarAbove(globals.enemiesArray[enemyIndex].transform.position, false);
				if (dist<64f)
				{
					if(realBBD) globals.makeBBD = true;
					else globals.makeBDD=true;
				}
				else
				{
					// target is relative to this object, because createCombo adds it to
					// transform.position.
					target=globals.enemiesArray[enemyIndex].transform.position-gameObject.transform.position
					+new Vector3(0,-dist,0);
                    if (globals.enemiesArray[enemyIndex].GetComponent<EnemyScript>().enemyType == globals.enemyTypes.MUON)
                    {
                        UnityEngine.Debug.Log("Its a muon");
                        if (globals.enemiesArray[enemyIndex].GetComponent<MuonScript>())
                        {
                            UnityEngine.Debug.Log("Deffo a muon");
                            if (globals.enemiesArray[enemyIndex].GetComponent<MuonScript>().isAttacking)
                            {
                                UnityEngine.Debug.Log("Its in the air");
                                target = globals.enemiesArray[enemyIndex].GetComponent<MuonScript>().getGroundPosition();
                                UnityEngine.Debug.Log("ItsGround pos is " + target);
                            }
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.Log("NOT NOT NOT NOT NOT a muon");
                    }
				}
			}
			else
			{
				// spaceBeside returns a world point, so it is made relative here for createCombo.
				target=target-gameObject.transform.position;
				// Electron check
				if (globals.enemiesArray[enemyIndex].GetComponent<EnemyScript>().enemyType==globals.enemyTypes.ELECTRON)
				{
					UnityEngine.Debug.Log("Its an electron");
					ElectronScript eScript = globals.enemiesArray[enemyIndex].GetComponent<ElectronScript>();
					if (eScript!=null)
					{
                        UnityEngine.Debug.Log("Deffo electron");
						// An electron that is not attacking gets the trap aimed at its own
						// position instead of beside it.
						if (eScript.currentState!=eScript.stateATTACK)
						{
							target = pos - gameObject.transform.position;
						}
					}
				}

			}
            // A zero target means no spot was found, and the flags set above keep the request
            // alive. On success the enemy is marked as trapped, so findClosestEnemy skips it in
            // later space-seeking searches.
            if (target != Vector3.zero)
            {
                if (realBBD) StartCoroutine(createCombo("BBD", target));
                else StartCoroutine(createCombo("BDD", target));
                globals.enemiesArray[enemyIndex].GetComponent<EnemyScript>().trapForYou(true);
                globals.makeBBD = false;
                globals.makeBDD = false;
                globals.comboInQueue = false;
            }
		}
	}
	/// <summary>
	/// Places a BDU above the nearest living enemy that has room, dropping it from above when at
	/// least 120 is free there. With less room above but 120 or more below, it goes under the enemy
	/// with reversed gravity. With neither, the flag stays set.
	/// </summary>
	private void comboBDU()
	{
		int enemyIndex = findClosestEnemy(false, true, false);
		if (enemyIndex==-1)
		{
			bool enemyCheck = enemyCombo();
			globals.makeBDU = enemyCheck;
		}
		else
		{
            float distAbove = howFarAbove(globals.enemiesArray[enemyIndex].transform.position, true);
			if (distAbove<120f)
			{
                float distBelow = howFarAbove(globals.enemiesArray[enemyIndex].transform.position, false);
				if (distBelow<120f)
				{
					globals.makeBDU=true;
				}
				else
				{
					UnityEngine.Debug.Log("can drop up from below");
                    // createCombo reads this flag before its first yield, which runs inside the
                    // StartCoroutine call, and then clears it. So the flag applies only to this
                    // spawn.
                    reverseGravInBDU = true;
					StartCoroutine(createCombo("BDU", globals.enemiesArray[enemyIndex].transform.position-gameObject.transform.position
					+new Vector3(0,-distBelow,0)));
					globals.makeBDU = false;
					globals.comboInQueue = false;
				}
			}
			else
			{
				UnityEngine.Debug.Log("can drop from above");
				// For example, an enemy 300 to the right of this object with 150 free above gives
				// a relative target of (300, 150).
				StartCoroutine(createCombo("BDU", globals.enemiesArray[enemyIndex].transform.position-gameObject.transform.position
				+new Vector3(0,distAbove,0)));
				globals.makeBDU = false;
				globals.comboInQueue = false;
			}
		}
	}
	/// <summary>
	/// Chooses how to place the bounce combo from the character's state. When IDLE, a jump is
	/// triggered through MobileInput and the combo spawns just below. RUNNING or SLIDING leads with
	/// x velocity: 500 gives 100, and 800 gives 160, which is clamped to 128. A pending
	/// saveWithBounce spawns it below; otherwise the flag stays set. Every firing path clears
	/// saveWithBounce.
	/// </summary>
	private void comboBBT(bool realBBT)
	{
		if ((RCC.state==CharacterState.IDLE)) // jump saving on the buuurst
		{
            sCat.GetComponent<MobileInput>().JUMPKEY();
			if(realBBT) StartCoroutine(createCombo("BBT", new Vector3(0f,-1f,0f)));
			else StartCoroutine(createCombo("BTT", new Vector3(0,-1f,0f)));
			globals.makeBBT=false;
			globals.makeBTT=false;
			globals.saveWithBounce=false;
			globals.comboInQueue = false;

		}
		else if ((RCC.state==CharacterState.RUNNING||RCC.state==CharacterState.SLIDING))	// Running / sliding on the burst will send the char or quark flying!
		{
			float xoff = RCC.pubVel.x/500*100f;
			if (xoff<-128f)
                xoff=-128f;
			if (xoff>128f)
                xoff=128f;
			if(realBBT) StartCoroutine(createCombo("BBT", new Vector3(xoff, -5f, 0f)));
			else StartCoroutine(createCombo("BTT", new Vector3(xoff, -5f, 0f)));
			globals.makeBBT=false;
			globals.makeBTT=false;
			globals.saveWithBounce=false;
			globals.comboInQueue = false;
		}
		else if (globals.saveWithBounce)	// Bouncing save if inFrank sets off the counter
		{
			if(realBBT) StartCoroutine(createCombo("BBT", new Vector3(0f,-1f,0f)));
			else StartCoroutine(createCombo("BTT", new Vector3(0,-1f,0f)));
			globals.makeBBT=false;
			globals.makeBTT=false;
			globals.saveWithBounce=false;
			globals.comboInQueue = false;
		}
		else if(realBBT) globals.makeBBT=true;	// Waiting for enough height
		else globals.makeBTT=true;
	}
	/// <summary>
	/// Fires at once, 192 above this object and slightly in front on z, with no state checks.
	/// </summary>
	private void comboBDT()
	{
		globals.makeBDT = false;
		globals.comboInQueue = false;
		StartCoroutine(createCombo("BDT", new Vector3(0,192f,-0.01f)));
	}
	/// <summary>
	/// Fires at once at this object's own position, slightly in front on z.
	/// </summary>
	private void comboDDD()
	{
		globals.makeDDD = false;
		globals.comboInQueue = false;
		StartCoroutine(createCombo("DDD", new Vector3(0,0,-0.01f)));
	}
	/// <summary>
	/// Refreshes a live UUU. Any other lasting combo is cancelled first. A forced crouch cancels
	/// the combo through the GUI tracker and clears the flag instead of spawning.
	/// </summary>
	private void comboUUU()
	{
		if (globals.comboInUse!=null)
		{
			if (globals.comboInUse.Equals("UUU"))
			{
				// Refresh this one
				globals.comboInQueue = false;
				currentUUU.resetAge();
				return;
			}
			else// Will cancel the other used combo
				cancelAutoCombos(globals.NoQ);
		}
		if (!globals.crouchForced)
		{
			Vector3 catPos = transform.parent.transform.position;//sitting on ground might be a problem
			// Spawned at the parent's position and kept in currentUUU so that later refresh and
			// cancel calls can reach it.
			autoCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/UUU"), catPos, Quaternion.identity);
			currentUUU = autoCombo.GetComponent<UpDraftScript>();
			globals.comboInUse="UUU";
			globals.comboInQueue=false;
		}
		else
		{
			cancelAutoCombos(globals.NoQ);
			GameObject.Find("GUI").GetComponent<QuarkComboTracker>().cancelCombo(true, globals.NoQ);
			globals.makeUUU=false;
		}
	}
	/// <summary>
	/// A live TUU is refreshed with the variant that was asked for. Otherwise any other lasting
	/// combo is cancelled, and the chute spawns only while the character falls in the AIRBORNE or
	/// FALLING state. Until then the flag stays set.
	/// </summary>
	private void comboTUU(bool realTUU)
	{
		if (globals.comboInUse!=null)
		{
			if (globals.comboInUse.Equals("TUU"))
			{
				currentTUU.resetAge(realTUU);
				globals.makeTUU=false;
				globals.makeTTU=false;
				globals.comboInQueue=false;
				return;
			}
			else// Will cancel the other used combo
            {
                cancelAutoCombos(globals.NoQ);
                if (realTUU)
                    globals.makeTUU = true;
                else globals.makeTTU = true;
            }
		}

		if (RCC.pubVel.y<0f)
		{
			if ((RCC.state==CharacterState.AIRBORNE||RCC.state==CharacterState.FALLING))
			{
				Vector3 catPos = transform.parent.transform.position;//sitting on ground might be a problem
				// Placed 40 above the parent and 20 further along z.
				catPos.y += 40;		
				catPos.z += 20;
				autoCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/TUU"), catPos, Quaternion.identity);
				currentTUU = autoCombo.GetComponent<ChuteScript>();
				currentTUU.setRealTag(realTUU);
				globals.makeTUU=false;
				globals.makeTTU=false;
				globals.comboInQueue = false;
				globals.comboInUse="TUU";
			}
			else// WAIT UNTIL hes off the ground
            {
                if (realTUU)
                    globals.makeTUU = true;
                else
                    globals.makeTTU = true;
            }
		}
		else
			// WAIT UNTIL hes off the ground
        {
            if (realTUU)
                globals.makeTUU = true;
            else
                globals.makeTTU = true;
        }
	}
	
	/// <summary>
	/// Spawns a bubble around the character unless crouch is forced or walls leave too little
	/// width. Each side is probed at 70 and 60 above this object, up to 128 away, and the nearer
	/// tile hit minus 32 is that side's clearance. For example, a right hit at 80 and a left hit at
	/// 100 give 48 + 68 = 116, which is under 128, so the bubble is refused and the GUI cancels the
	/// combo.
	/// </summary>
	private void comboTTT()
	{
		if (globals.comboInUse!=null)
		{
			if (globals.comboInUse.Equals("TTT"))
			{
				// Refresh this one
				globals.comboInQueue = false;
				currentTTT.resetAge();
				return;
			}
			else
				// Will cancel the other used combo
				cancelAutoCombos(globals.NoQ);
		}

		bool combulate = true;

		if (globals.crouchForced)
		{
			combulate = false;
		}
		else
		{
			// Checking for horozontal surfaces
			Vector3 eyeOrigin = base.transform.position + new Vector3(0,70f, 0);
			Vector3 crouchOrigin = base.transform.position + new Vector3(0, 60f, 0);
			Vector3 horizontal = new Vector3(1,0,0);
			float rayEyeLength = 128f;
			float wallRightEyeDist = 128f;
			float wallLeftEyeDist = 128f;

			RaycastHit hitEyeRight = new RaycastHit();
			RaycastHit hitCrouchRight = new RaycastHit();

			// Only tiles tagged breakableTile or unBreakableTile count as walls. Other hits leave
			// the clearance at 128.
			if (Physics.Raycast(eyeOrigin, horizontal, out hitEyeRight, rayEyeLength))
			{
				if (hitEyeRight.transform.gameObject.tag=="breakableTile"||hitEyeRight.transform.gameObject.tag=="unBreakableTile")
				{
                    wallRightEyeDist = hitEyeRight.distance-32f;
				}
			}
			if (Physics.Raycast(crouchOrigin, horizontal, out hitCrouchRight, rayEyeLength))
			{
				if (hitCrouchRight.transform.gameObject.tag=="breakableTile"||hitCrouchRight.transform.gameObject.tag=="unBreakableTile")
				{
					if ((hitCrouchRight.distance-32f)<wallRightEyeDist)
					{
                        wallRightEyeDist = hitCrouchRight.distance-32f;
					}
				}
			}
			// The left side is checked only when a right wall is within reach, so one open side
			// always allows the bubble.
			if (wallRightEyeDist<128f)
			{
				RaycastHit hitEyeLeft = new RaycastHit();
				RaycastHit hitCrouchLeft = new RaycastHit();

				if (Physics.Raycast(eyeOrigin, -horizontal, out hitEyeLeft, rayEyeLength))
				{
					if (hitEyeLeft.transform.gameObject.tag=="breakableTile"||hitEyeLeft.transform.gameObject.tag=="unBreakableTile")
					{
                        wallLeftEyeDist = hitEyeLeft.distance-32f;
					}
				}
				if (Physics.Raycast(crouchOrigin, -horizontal, out hitCrouchLeft, rayEyeLength))
				{
					if (hitCrouchLeft.transform.gameObject.tag=="breakableTile"||hitCrouchLeft.transform.gameObject.tag=="unBreakableTile")
					{
						if ((hitCrouchLeft.distance-32f)<wallLeftEyeDist)
						{
                            wallLeftEyeDist = hitCrouchLeft.distance-32f;
						}
					}
				}
				if (wallLeftEyeDist<128f)
				{
					if (wallRightEyeDist+wallLeftEyeDist<128f)// Wont allow the bubble to be placed
						combulate = false;
				}
			}
		}
		if (combulate)
		{
			Vector3 catPos = transform.parent.transform.position;		// Wont spawn in the ground or wallz
			autoCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/TTT"), catPos, Quaternion.identity);
			currentTTT = autoCombo.GetComponent<BubbleScript>();
			globals.comboInQueue = false;
			globals.comboInUse="TTT";
		}
		else
		{
			GameObject.Find("GUI").GetComponent<QuarkComboTracker>().cancelCombo(true, globals.NoQ);
		}
	}
	
	/// <summary>
	/// Refreshes a live dome with the requested variant. Otherwise it cancels any other lasting
	/// combo and spawns a dome at the parent's position straight away, with no state checks.
	/// </summary>
	private void comboDTT(bool realDTT)
	{
		if (globals.comboInUse!=null)
		{
			if (globals.comboInUse.Equals("DTT"))
			{
				globals.comboInQueue = false;
				currentDTT.resetAge(realDTT);
				return;
			}
			else// Will cancel the other used combo
				cancelAutoCombos(globals.NoQ);
		}
		Vector3 uderAt = transform.parent.transform.position;		// Wont spawn in the ground or wallz
		autoCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/DTT"), uderAt, Quaternion.identity);
		currentDTT = autoCombo.GetComponent<DomeScript>();
		currentDTT.setRealTag(realDTT);
		globals.comboInUse="DTT";
		globals.comboInQueue = false;
	}

	/// <summary>
	/// Nets the nearest dead enemy, or failing that the nearest living one not already netted. With
	/// neither, enemyCombo governs the retry.
	/// </summary>
	private void comboBTU()
	{
		int enemyIndex = findClosestEnemy(true, false, false);
		if (enemyIndex==-1)
			enemyIndex = findClosestEnemy(false, false, false);

		if (enemyIndex==-1)
		{
			bool enemyCheck = enemyCombo();
			globals.makeBTU = enemyCheck;
		}
		else
		{
			StartCoroutine(createCombo("BTU",
				globals.enemiesArray[enemyIndex].transform.position-gameObject.transform.position));
				
			collectEnemy(globals.enemiesArray[enemyIndex]);
			globals.makeBTU = false;
			globals.comboInQueue = false;
		}
	}
    /// <summary>
    /// Spawns a net on the enemy, links the two and records whether the enemy was dead when caught,
    /// then tells the enemy it is netted.
    /// </summary>
    public void collectEnemy(GameObject enemy)
    {
		GameObject go = (GameObject)Instantiate(Resources.Load("QuarkCombos/BTU"), enemy.transform.position, Quaternion.identity);
        NetScript netScript = go.GetComponent<NetScript>();
        netScript.enemy = enemy;
        netScript.enemyIsDead = enemy.GetComponent<EnemyScript>().checkIfDead();
        
		enemy.GetComponent<EnemyScript>().caughtInNet();
    }
	/////////////////////// Combo Heirarcy END ////////////

	private bool enemyCombo()
	{
		// Gives enemy combos a grace period: returns true, keeping the caller's flag set, while
		// less than one second of frame time has built up, which is about 60 retries at 60 frames
		// per second. Once past that, the GUI cancels the combo and shows an X, the enemy-combo
		// tutorial task is marked done, and the timer restarts from 0.
		if (enemyComboTimer<1f)
		{
			enemyComboTimer+=Time.deltaTime;
			return true;
		}
		else
		{
			GameObject.Find("GUI").GetComponent<QuarkComboTracker>().cancelCombo(true, globals.NoQ);
			GameObject.Find("GUI").GetComponent<QuarkComboTracker>().makeX();
			if (!globals.taskArray[globals.TASKtutEnemyCombo])
				globals.taskArray[globals.TASKtutEnemyCombo] = true;
			enemyComboTimer=0;
			return false;
		}
	}

	/////////////////////// The Spawn Actual Combo Functions ////////////
	
	public IEnumerator createCombo(string combo, Vector3 target)
	{
		// Spawns the object for a combo at target, an offset from this object, and starts the
		// throw animation. Missiles (DDU, DUU) and the grenade (DTU) have their own launch paths,
		// and every other name becomes a placed object. Code before the first yield runs inside
		// the StartCoroutine call, so it finishes in the caller's frame. After 0.6 seconds the arc
		// effect is ended.
		UnityEngine.Debug.Log("combo is "+combo);

		Vector3 catPos = transform.parent.transform.position;
        // I am going to do this instantly
        NewAnimScript catAnim = gameObject.GetComponentInChildren<NewAnimScript>();
		// The arc effect is drawn only for placed combos, from this object to the target.
		if (!combo.Equals("DDU")&&!combo.Equals("DUU")&&!combo.Equals("DTU"))
		{
            gameObject.GetComponentInChildren<ComboEffect>().comboName = combo;
            gameObject.GetComponentInChildren<ComboEffect>().target = transform.position + target;
            gameObject.GetComponentInChildren<ComboEffect>().createArc = true;
		}
        // The throw is horizontal when the target's x offset outweighs its y offset. For example,
        // (200, 0) is horizontal and (0, -2) is downward.
        bool castHorizontal = Mathf.Abs(target.x) > Mathf.Abs(target.y);
        bool castUp = false;
        bool castRight = false;
        bool castForward = false;
        float castDirection = -1;
        
        float castXOffset;
        float castYOffset;
        if (castHorizontal)
        {
            castXOffset = 5; //5px in the right direction
            castYOffset = 70; //70px from the top
            if (globals.crouchForced)
            {
                  castYOffset = 32;
            }

            castRight = target.x > 0;
            // Comparing the facing direction with the throw side chooses between a forward and a
            // backward toss.
            castForward = RCC.characterInput.direction == castRight;
            if (!castRight)
            {
                castXOffset = -castXOffset;
            }
			// Throw animations play only when no lasting combo is live.
			if (globals.comboInUse==null)// To not mess it up
			{
				if (castForward)
					catAnim.tossingForward=true;
				else
					catAnim.tossingBack=true;
			}
        }
        else
        {
            castXOffset = 0; 
            castYOffset = 0;
            

            // castUp needs y above 1, so the small downward offsets from BBB and BBT, and a zero
            // y, all count as downward.
            castUp = target.y > 1;
            if (castUp)
            {
                if (globals.crouchForced)
                {
                    castYOffset = 32;
                }
                else
                {
                    castYOffset = 96;
                }
            }
			if (globals.comboInUse==null)// To not mess it up
			{
				if (castUp)
					catAnim.tossingUp=true;
				else
					catAnim.tossingDown=true;
			}
        }
			
		// Missile path. Example: character at (100, 50), target (200, 0), not crouched. The launch
		// point becomes (105, 120); target y is 0, so the offsets are added, giving (205, 70). The
		// final aim is (205, 70) + (105, 120) - (5, 70) = (305, 120), which is 200 to the right of
		// the launch point at its height.
		if (combo.Equals("DDU") || combo.Equals("DUU"))
		{
			catPos.z = -50f;
			// currentMissile wraps to 0 once it reaches maxNumberOfMissiles - 1.
			if (currentMissile >= globals.maxNumberOfMissiles - 1) currentMissile = 0;
			catPos.x = catPos.x + castXOffset;
			catPos.y = catPos.y + castYOffset;
			// If a direction was not given, shoot it straight up
			if ((target.x==0)||(target.y==0)) {
				target.x+=castXOffset;
				target.y+=castYOffset;
            }
			GameObject thisCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/DDU"), catPos, Quaternion.identity);
			missileArray[currentMissile] = thisCombo;
			missileArray[currentMissile].GetComponent<MissileScript>().setRealTag(combo.Equals("DDU"));
            if (castRight)
                missileArray[currentMissile].GetComponent<MissileScript>().flipAnimation();
			thisCombo.GetComponent<MissileScript>().target = (target + catPos) - new Vector3(castXOffset, castYOffset, 0f);// Stupid adding target to catpos earlier
			// Stops the new missile from colliding with any collectible quark.
			for (int i = 0; i<globals.totalNumberOfQuarks; ++i)
			{
				if (globals.quarksArray[i]!=null&&missileArray[currentMissile]!=null)
					Physics.IgnoreCollision(globals.quarksArray[i].collider, missileArray[currentMissile].collider);
			}
			currentMissile++;
			Instantiate(Resources.Load("BurstEffect"), catPos, Quaternion.identity);
		}
		else if(combo.Equals("DTU"))
		{
			// catPos is still Cat Pos
            gameObject.GetComponentInChildren<NewAnimScript>().tosspot();
            gameObject.GetComponentInChildren<NewAnimScript>().tossingThrow=true;
            // DTU shares the currentCombo slot counter with placed combos.
            if (currentCombo >= globals.maxNumberOfMissiles - 1) currentCombo = 0;
			catPos.z = 0;
			// castDirection is -1 here, so this adds castXOffset, moving the launch point 5 toward
			// the throw side.
			catPos.x =  catPos.x - castXOffset*castDirection;
			catPos.y = catPos.y + castYOffset;
			GameObject thisCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/DTU"), catPos, Quaternion.identity);
			// The grenade's target is in world space: the offset from comboDTU added to the launch
			// point.
			thisCombo.GetComponent<GrenadeScript>().target = target+catPos;
			comboArray[currentCombo] = thisCombo;
			currentCombo++;
		}
		else
		{
			// A combo has been executed- without a missile
			if (currentCombo >= globals.maxNumberOfMissiles - 1) currentCombo = 0;
			
			// Placed combos sit at this object's position plus target. BBB and BBU use z 0.01, and
			// the rest use -0.01.
			catPos = transform.position + target;
			catPos.z = -0.01f;
			GameObject thisCombo;
			if(combo.Equals("BBB")){
				catPos.z = .01f;
				thisCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/BBB"), catPos, Quaternion.identity);
			} else if (combo.Equals("DDD")) {
				thisCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/DDD"), catPos, Quaternion.identity);
			} else if (combo.Equals("BBT") || combo.Equals("BTT")) {
				thisCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/BBT"), catPos, Quaternion.identity);
			} else if (combo.Equals("BBU") || combo.Equals("BUU")) {
				catPos.z = .01f;
				thisCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/BBU"), catPos, Quaternion.identity);
				// A BBU is tracked as the live lasting combo, so later BBU requests refresh it
				// through currentBBU.
				currentBBU = thisCombo.GetComponent<BaseScript>();
				currentBBU.type = combo;
				globals.comboInUse="BBU";
			} else if (combo.Equals("BBD") || combo.Equals("BDD")) {
				// BBD and BDD share the BDD prefab, and prepCombo gives its BaseScript the exact
				// name.
				thisCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/BDD"), catPos, Quaternion.identity);
			} else if (combo.Equals("BDU")) {
				thisCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/BDU"), catPos, Quaternion.identity);
                if(reverseGravInBDU){
                    thisCombo.GetComponent<BaseScript>().reverseGravity = true;
                }
			} else if (combo.Equals("BDT")) {
				thisCombo = (GameObject)Instantiate(Resources.Load("QuarkCombos/BDT"), catPos, Quaternion.identity);
			} else {
				thisCombo = null;
			}
			// Unknown names leave thisCombo null, so nothing is stored or prepared, though the
			// burst effect still plays.
			if (thisCombo!=null)
			{
				comboArray[currentCombo] = thisCombo;
				currentCombo++;
				prepCombo(thisCombo, combo);
			}
			Instantiate(Resources.Load("BurstEffect"), transform.position+target, Quaternion.identity);
		}
        // Cleared after every call so that a reversed BDU never carries over to the next one.
        reverseGravInBDU = false;
		yield return new WaitForSeconds(0.6f);

		// The effect component is looked up again because it may be gone by the time the wait
		// ends.
		if (!combo.Equals("DDU")&&!combo.Equals("DUU")&&!combo.Equals("DTU")&&gameObject.GetComponentInChildren<ComboEffect>())
		{
			gameObject.GetComponentInChildren<ComboEffect>().destroyArc=true;
		}
	}

	/// <summary>
	/// Halves the x and y scale of a placed combo. For base-type combos it also sets
	/// BaseScript.type to the exact combo name, so variants that share a prefab can be told apart.
	/// Missile names return before any change.
	/// </summary>
	private void prepCombo(GameObject thisCombo, string combo)
	{
		// Shrink them all by half

		// Some need to know they are live
		if (combo.Equals("DDU")||combo.Equals("DUU")) return;

        Vector3 localScale = new Vector3(.5f, .5f, 1f);
        thisCombo.transform.localScale = localScale;

		// Some need to know about each other
		if (combo.Equals("BBU")||combo.Equals("BUU")||combo.Equals("BBB")||combo.Equals("BBD")||combo.Equals("BDU")||combo.Equals("BDD")||combo.Equals("BBT")||combo.Equals("BTT")||combo.Equals("BDT")||combo.Equals("DDD"))
		{
			BaseScript thisScript = (BaseScript)thisCombo.GetComponent(typeof(BaseScript));
			thisScript.type = combo;
		}
	}

	/// <summary>
	/// Asks the live lasting combo to destroy itself. stolen names a quark type being taken, and it
	/// is passed on only when that type is part of the combo; for example, a TopQ steal reaches
	/// DTT, TTT and TUU but not UUU. NoQ cancels without recording a steal. comboInUse is not
	/// cleared here, and a live BBU is left alone.
	/// </summary>
	public void cancelAutoCombos(int stolen)
	{
		if (globals.comboInUse!=null)
		{
			if (globals.comboInUse.Equals("UUU"))
            {
                if (stolen == globals.UpQ)
                    currentUUU.quarkStolen = stolen;
                currentUUU.destroyMe = true;
            }
			else if (globals.comboInUse.Equals("DTT"))
            {
                if (stolen == globals.DownQ || stolen == globals.TopQ)
                    currentDTT.quarkStolen = stolen;
                currentDTT.destroyMe = true;
            }
			else if (globals.comboInUse.Equals("TTT"))
            {
                if (stolen == globals.TopQ)
                    currentTTT.quarkStolen = stolen;
                currentTTT.destroyMe = true;
            }
			else if (globals.comboInUse.Equals("TUU"))
            {
                if (stolen == globals.UpQ || stolen == globals.TopQ)
                    currentTUU.quarkStolen = stolen;
                currentTUU.destroyMe = true;
            }
		}
	}

	/// <summary>
	/// Clears every pending request flag and the queue flag. Combos already spawned are not
	/// touched.
	/// </summary>
	public void cancelAllCombos ()
	{
		globals.makeBBB = false;
		globals.makeBBD = false;
		globals.makeBBT = false;
		globals.makeBBU = false;
		globals.makeBDD = false;
		globals.makeDDD = false;
		globals.makeDDT = false;
		globals.makeDDU = false;
		globals.makeBTT = false;
		globals.makeDTT = false;
		globals.makeTTT = false;
		globals.makeTTU = false;
		globals.makeBUU = false;
		globals.makeDUU = false;
		globals.makeTUU = false;
		globals.makeUUU = false;
		globals.makeBDT = false;
		globals.makeBDU = false;
		globals.makeBTU = false;
		globals.makeDTU = false;
		globals.comboInQueue = false;
	}

	/// <summary>
	/// Finds ground beside an enemy for a trap. The probe starts 64 to the side facing the
	/// character and 150 up, scans down, and needs at least 64 clearance; otherwise the other side
	/// is tried. Example: an enemy at (300, 100) to the right of the character gives a probe at
	/// (236, 250), and a clearance of 140 returns (236, 110). Vector3.zero means neither side
	/// qualifies.
	/// </summary>
	private Vector3 spaceBeside(Vector3 pos, bool enemyIsOnRight)
	{
		float dir = 1;
		if (enemyIsOnRight) dir = -1;
		Vector3 possibleTarget =  (pos+new Vector3(dir*64f,150f,0f));
        float distForDrop = howFarAbove(possibleTarget,false);
        if (distForDrop < 64f)
        {
            possibleTarget = (pos + new Vector3(-dir * 64f, 150f, 0f));
            distForDrop = howFarAbove(possibleTarget, false);
            if (distForDrop < 64f)
                return Vector3.zero;
            else
            {
                return (possibleTarget - new Vector3(0, distForDrop, 0));
            }
        }
        return possibleTarget-new Vector3(0,distForDrop,0);
	}

	/// <summary>
	/// Measures the free space above a point (above true) or below it, scanning up to 192. The
	/// origin is moved 10 back against the scan direction so that a tile touching the point is
	/// still hit. The nearest tile tagged breakableTile, unBreakableTile or Floor is used, and half
	/// its height plus 5 is subtracted: a hit at 100 on a 64-high tile gives 100 - 37 = 63. With no
	/// tile the result is 200, which is above every threshold the callers use.
	/// </summary>
	private float howFarAbove(Vector3 pos, bool above)
	{
		Vector3 origin = pos;
		if (above) origin += new Vector3(0,-10f,0);		// this adjustment
		else origin += new Vector3(0,10f,0);
		Vector3 scanDir = new Vector3(0,1,0);
		float scanMaxDist = 192f;
		if(!above) scanDir*=-1;
        RaycastHit[] hits;
        hits = Physics.RaycastAll(origin, scanDir, scanMaxDist);
		bool foundTile = false;
		GameObject someTile = null;
		float dist = 200;
		for (int i = 0; i < hits.Length; ++i)
		{
			RaycastHit hit = hits[i];
			if (hit.collider.tag.Equals("breakableTile")||hit.collider.tag.Equals("unBreakableTile")||hit.collider.tag.Equals("Floor"))
			{
                if (hit.distance < dist)
                {
					someTile = hit.collider.gameObject;
                    dist = hit.distance;
                    foundTile = true;
                }
			}
		}
		if (foundTile)
		{
			dist -= someTile.collider.bounds.size.y/2 + 5;
		}
		return dist;
	}
}
