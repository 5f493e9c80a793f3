using UnityEngine;

/* These classes manage the quark cloud display of the game and interact with the quark commander (qc) and combo tracker (qct) */

public class CloudObjectScript : MonoBehaviour {

	// ************ reference to other scripts ************

	public QuarkCommander 		qc;				// quark commander controller
	public QuarkComboTracker	qct;			// combo tracker
	
	// ************ control variables for checkpoints ************
	
	public bool saveAllQuarks;				// bool to save all createdquarks?
	public int checkpointCount;				// count of number of quark types saved
	public Vector3 checkpointPosition = Vector3.zero;	// position of checkpoint (used for pulling toward it.
	public float checkpointTimer;			// how long to wait until you send the next quark to checkpoint (ie, next quark type is released)

	public GameObject scObject;				// reference to main game object: "Character"
	
	// sounds player - effect
	public AudioSource[] QFXPlayer;
	private int QFXIndex;
	private float QFXIdleTimer;
	
	// for each quarkobject, this will generate the quark visuals to match (see below for sizes)
	public GameObject cloud_pool;			// container for the quark objects
	/// <summary>
	/// Indexed by quark type; each is an inactive template that makeQuarkInCloud clones.
	/// </summary>
	GameObject[] quarkPools;				// array of the generated visuals.
	
	// values to aid in the visuals of the quark clouds 
	private int maxQuarksOfOneTypeInCloud = 16;	// maximum quarks to spawn of one type, to limit performance hit
	public float maxCloudOffset = 100;			// position offset to help with positioning
	public float yOffset = 50;					// ""

	public float xOffset;

	/// <summary>
	/// numberOfQuarksInCloud[i] counts the filled slots of QuarkObjectsInCloud[i], used as a stack:
	/// slot count-1 is the newest visual.
	/// </summary>
	public int[] numberOfQuarksInCloud = new int[4];
	public GameObject[][] QuarkObjectsInCloud;
	private int destroyIndex;

	// =====================================================================
	// Intialize the quark cloud
	//	
	// :num: - n/a
	// :returns: - n/a
	// =====================================================================
	void Start () {
		// **** set globals ****
		qc = GameObject.Find ("Character/S-CatCC").GetComponent<QuarkCommander>();
		qct = GameObject.Find ("GUI").GetComponent<QuarkComboTracker>();
		scObject = GameObject.Find ("Character");
		
		// **** create objects ****
		cloud_pool = new GameObject();
		cloud_pool.name = "Cloud_Pool";
		
		// playFX uses these five sources in turn, so up to five sounds can overlap.
		QFXPlayer = new AudioSource[5]{	gameObject.AddComponent <AudioSource>(),
										gameObject.AddComponent <AudioSource>(),
										gameObject.AddComponent <AudioSource>(),
										gameObject.AddComponent <AudioSource>(),
										gameObject.AddComponent <AudioSource>()};
		QFXIndex = 0;
		// **** fill out quark objects in the cloud ****
		QuarkObjectsInCloud = new GameObject[4][];
		QuarkObjectsInCloud[0] = new GameObject[maxQuarksOfOneTypeInCloud];
		QuarkObjectsInCloud[1] = new GameObject[maxQuarksOfOneTypeInCloud];
		QuarkObjectsInCloud[2] = new GameObject[maxQuarksOfOneTypeInCloud];
		QuarkObjectsInCloud[3] = new GameObject[maxQuarksOfOneTypeInCloud];
		
		
		quarkPools = new GameObject[4]{(GameObject) Instantiate(Resources.Load("QuarkCloud/QB_Cloud"), Vector3.zero, Quaternion.identity), 
											(GameObject) Instantiate(Resources.Load("QuarkCloud/QD_Cloud"), Vector3.zero, Quaternion.identity), 
											(GameObject) Instantiate(Resources.Load("QuarkCloud/QT_Cloud"), Vector3.zero, Quaternion.identity), 
											(GameObject) Instantiate(Resources.Load("QuarkCloud/QU_Cloud"), Vector3.zero, Quaternion.identity)}; 
		for(int i = 0; i < 4; i++) {
			// Templates stay hidden; clones are activated in makeQuarkInCloud.
			quarkPools[i].SetActive(false);
		}
	
	}
	
	void LateUpdate () {
		// While saving, clearCloud runs every frame and handles one quark type per call until all
		// counts reach zero.
		if(saveAllQuarks) {
			clearCloud(checkpointPosition);
		}
		
		if(!globals.inConversation && !globals.enteringEnclosure) {
			Vector3 tp = scObject.transform.position - new Vector3(0,0,1);
			// The cloud trails freely within maxCloudOffset in x, otherwise it is clamped to that
			// edge. E.g. character at x=500, offset 100, cloud at 350 gives x=400.
			if(Mathf.Abs (transform.position.x - scObject.transform.position.x) > maxCloudOffset) {
				if(transform.position.x > scObject.transform.position.x) {
					tp.x = scObject.transform.position.x + maxCloudOffset; 
				} else {
					tp.x = scObject.transform.position.x - maxCloudOffset;
				}
			} else {
				tp.x = transform.position.x;
			}
			tp.y += yOffset;
			
			transform.position = tp;
		} else {
			// sign is -1 when facing the other way, 0 in TUT1, and tripled when entering an
			// enclosure, e.g. 256*3 = 768 units to the side.
			int sign = 1;
			if(scObject.GetComponentInChildren<MobileInput>().direction) {
				sign = -1;
			} 
			// if we're in a tutorial area cloud doesn't go the other way
			if(globals.currentZone.Equals("TUT1")) {
				sign = 0;
			}
			
			// if we're entering a zoo enclosure, send the quarks to the other side.
			if(globals.enteringEnclosure) {
				sign *= 3;
				scareCloud(true);
			}
			
			float zOff = 1.0f;
			
			if(globals.currentZone.Equals("TUT1") || globals.currentZone.Equals("ZTQ1") || globals.currentZone.Equals("ZOO") || globals.currentZone.Equals("ZTG3")) {
				zOff = -1.0f;
			}
			
			transform.position = scObject.transform.position + new Vector3(256*sign, 64.0f, zOff);
		}
		
	}
	
	// =========================================================
	// Update current quark state, updated from quarkcommander
	//	
	// :num: - n/a
	// :returns: - n/a
	// =========================================================
	public void updateCloud () {
		// A type is rebuilt unless both its count and its visuals are already at the cap. E.g.
		// count 20 with 16 visuals is left alone; count 5 rebuilds 5 visuals.
		for(int i = 0; i < 4; i++) {
			// 3 cases:
			// 1. number of objects created in cloud is less than max 
			// and we want to create more
			//
			// 2. number of objects created in cloud is already over the max 
			// and we don't want to create more
			//
			// 3. we don't want to create any more / destroy any quarks to update
			if(globals.quarkCount[i] < maxQuarksOfOneTypeInCloud || (globals.quarkCount[i] >= maxQuarksOfOneTypeInCloud && numberOfQuarksInCloud[i] != maxQuarksOfOneTypeInCloud)) {				
				// reset count; destroy all objects
				while(numberOfQuarksInCloud[i] > 0) {
					destroyQuarkInCloud(i);
				}
				// A fresh array drops references to the destroyed objects.
				QuarkObjectsInCloud[i] = new GameObject[maxQuarksOfOneTypeInCloud];
				int q_size = maxQuarksOfOneTypeInCloud;
				
				// only generate what we have to
				if(globals.quarkCount[i] < maxQuarksOfOneTypeInCloud) {
					q_size = globals.quarkCount[i];
				}
				
				// generate new quarks
				for(int j = 0; j < q_size; j++) {
					makeQuarkInCloud(i, scObject.transform.position);
				}			
			}
		}
	}
	
	/// <summary>
	/// Next idle delay is 20 s plus (0 to timeInc-1)/10. With no quarks that is 20.0–25.9 s; with
	/// 40 or more it is 20.0–21.9 s.
	/// </summary>
	void resetIdleTimer() {
		int q_count = numberOfQuarksInCloud[0] + numberOfQuarksInCloud[1] + numberOfQuarksInCloud[2] + numberOfQuarksInCloud[3];
		if(q_count > 0) {
			// The random type may have no visuals, in which case scareOneQuark does nothing.
			scareOneQuark(Random.Range(0, 4), true);	
			if(globals.currentZone[0] == 'G' || globals.currentZone[0] == 'L' || globals.currentZone[0] == 'B') {
				playRandomWhimper();	
			} else {
				playRandomHappy();	
			}
			
		}
		int timeInc = 60 - q_count;
		if(timeInc < 20) {
			timeInc = 20;
		}
		QFXIdleTimer =  Random.Range(0,timeInc)/10.0f + 20;
	}
	
	void playRandomHappy() {
		playFX("Quark/Happy_" + Random.Range (0, 19));	
	}
	
	void playRandomGrumpy() {
		int rand = Random.Range (0, 2);
		if(rand == 0) {
			playFX("Quark/Bark_" + Random.Range (0, 6));
		} else {
			playFX("Quark/Exclamation_" + Random.Range (0, 5));
		}
	}

	void playRandomWhimper() {
		int rand = Random.Range (0, 2);
		if(rand == 0) {
			playFX("Quark/Whimper_" + Random.Range (0, 10));	
		} else {
			playFX("Quark/Cry_" + Random.Range (0, 7));	
		}
	}
	
	void playRandomOuch() {
		int rand = Random.Range (0, 2);
		if(rand == 0) {
			playFX("Quark/Ouch_" + Random.Range (0, 9));	
		} else {
			playFX("Quark/Watchit_" + Random.Range (0, 5));	
		}
	}
	
	// set up sounds effects
	void playFX(string soundFile) {
		
		// Randomize File and Pitch
		QFXPlayer[QFXIndex].clip = (AudioClip)Resources.Load ("Sound/Effects/" + soundFile);
		// Pitch is 1.05946^k for k in 0..6, about 1.0 to 1.417; the inversion below gives about
		// 0.706 to 1.0 half of the time.
		QFXPlayer[QFXIndex].pitch = Mathf.Pow(1.05946f,Random.Range(0, 7));
		
		// Only togle pitch sometimes not all of the time during highpitch
		if(Random.Range(0,2) == 1) {
			QFXPlayer[QFXIndex].pitch = 1/QFXPlayer[QFXIndex].pitch;
		}
		
		QFXPlayer[QFXIndex].volume = globals.soundLevel*.3f;
		QFXPlayer[QFXIndex].volume = globals.soundLevel;
		QFXPlayer[QFXIndex].Play();
		
		// Round-robin over QFXPlayer; wraps to 0 after the last source.
		QFXIndex ++;
		if(QFXIndex >= QFXPlayer.Length) {
			QFXIndex = 0;
		}
	}
	
	// Adds a quark to the cloud
	//
	// :num: qType - type of quark
	// :num: qPos - position of quark
	// :returns: n/a
	public void addQuarkToCloud(int qType, Vector3 qPos) {
		
		// The first quark of a type always gets a voice line, others one time in three.
		bool isFirstQuark = false;
		
		if(globals.quarkCount[qType] == 0) {
			isFirstQuark = true;
		}
		globals.quarkCount[qType] ++;
		// Beyond the cap the visual is still spawned but flagged destroyOnComplete, so it is
		// neither stored nor counted.
		makeQuarkInCloud(qType, qPos);
		
		
		if(Random.Range(0,3) == 0 || isFirstQuark) {
			if(qType == globals.UpQ || qType == globals.TopQ) {
				playRandomHappy();	
			} else if(qType == globals.DownQ || qType == globals.BottomQ) {
				playRandomGrumpy();	
			}
		}
		
		// playFX prepends "Sound/Effects/", so this loads "Sound/Effects/Sound/Pop".
		playFX("Sound/Pop");
		
	}
	
	// Remove quark from cloud
	//
	// :num: qType - removes a quark of given type (0-3 B,U,T,D)
	// :returns: n/a
	public void removeQuarkFromCloud(int qType) {
		// Does nothing at zero, so the count never goes negative.
		if(globals.quarkCount[qType] > 0) {
			globals.quarkCount[qType] --;
		
		
			// A visual is removed only when visuals outnumber quarks, e.g. count 20 to 19 keeps
			// all 16 visuals.
			if(numberOfQuarksInCloud[qType] > globals.quarkCount[qType]) {
				destroyQuarkInCloud(qType);
			}
			
			playFX("Sound/Swoosh");
		}
	}
	
	// make a quark object in the cloud
	public void makeQuarkInCloud(int qType, Vector3 qPos) {
		GameObject quarkInCloud = (GameObject) Instantiate(quarkPools[qType]);
		quarkInCloud.SetActive(true);
		quarkInCloud.transform.position = qPos;
		if(numberOfQuarksInCloud[qType] < maxQuarksOfOneTypeInCloud) {
			QuarkObjectsInCloud[qType][numberOfQuarksInCloud[qType]] = quarkInCloud;
			numberOfQuarksInCloud[qType] ++;
		} else {
			quarkInCloud.GetComponent<CloudQuarkScript>().destroyOnComplete = true;
		}
		
	}
	
	public void destroyQuarkInCloud(int qType) {
		if(numberOfQuarksInCloud[qType] > 0) {
			// Decrement first so the index points at the newest filled slot; the slot is
			// overwritten by the next makeQuarkInCloud.
			numberOfQuarksInCloud[qType] --;
		
			if(QuarkObjectsInCloud[qType][numberOfQuarksInCloud[qType]] != null) {
				QuarkObjectsInCloud[qType][numberOfQuarksInCloud[qType]].GetComponent<CloudQuarkScript>().destroy();
			}
		}
	}
	
	public Vector3 getPositionOfQuark(int quarkType) {
		// Returns Vector3.zero when there is no visual of that type.
		if(numberOfQuarksInCloud[quarkType] > 0 && QuarkObjectsInCloud[quarkType][numberOfQuarksInCloud[quarkType]-1] != null) {
			return QuarkObjectsInCloud[quarkType][numberOfQuarksInCloud[quarkType]-1].transform.position;
		} else {
			return Vector3.zero;	
		}
	}
		
	// make this cloud scared
	public void scareCloud(bool scared) {
		for(int i = 0; i < 4; i++) {
			scareOneCloud(i, scared);	
		}
	}
	
	// makes one type of quark scared
	// ** removed last one in cloud to make it "look like it attracts the player's qua	rks.
	//
	// :num: quarkType - type to scare
	// :num: scared - if false, unscared
	// :returns: n/a
	public void scareOneCloud(int quarkType, bool scared) {
		if(numberOfQuarksInCloud[quarkType] > 0) {
			// Stops at count-1, so the newest visual keeps its current state.
			for(int i = 0; i < numberOfQuarksInCloud[quarkType]-1; i++) {
				if(QuarkObjectsInCloud[quarkType][i] != null) {
					QuarkObjectsInCloud[quarkType][i].GetComponent<CloudQuarkScript>().isScared = scared;
				}
			}
		}
	}
	
	// scare the last quark in list
	//
	// :num: quarkType - type to scare
	// :num: scared - if false, unscares
	// :returns: n/a
	public void scareOneQuark(int quarkType, bool scared) {
		if(numberOfQuarksInCloud[quarkType] > 0 && QuarkObjectsInCloud[quarkType][numberOfQuarksInCloud[quarkType]-1] != null) {
			
			QuarkObjectsInCloud[quarkType][numberOfQuarksInCloud[quarkType]-1].GetComponent<CloudQuarkScript>().isScared = scared;	
		}
	}
	
	/// <summary>
	/// Every branch but one advances checkpointCount. Aiming the newest visual at the checkpoint
	/// leaves it unchanged, so the same type is retried on the next call.
	/// </summary>
	public void sendOneQuarkToCheckpoint(int qType) {
		if(globals.quarkCount[qType] > 0) {
			// When quarks outnumber visuals, a quark is removed without any animation.
			if(numberOfQuarksInCloud[qType] >= globals.quarkCount[qType]) {
				if(numberOfQuarksInCloud[qType] >= maxQuarksOfOneTypeInCloud) {
					removeQuarkFromCloud(qType);
					checkpointCount ++;
				} else {
					if (QuarkObjectsInCloud[qType][numberOfQuarksInCloud[qType]-1] != null) {
						QuarkObjectsInCloud[qType][numberOfQuarksInCloud[qType]-1].GetComponent<CloudQuarkScript>().checkpointPosition = checkpointPosition;
					} else {
						
						// the last object in the cloud returns null for some reason, here's a hack to debug this:
						
						 removeQuarkFromCloud(qType);
						 checkpointCount ++;
						
						playRandomHappy();
					}
				}
			} else {
				removeQuarkFromCloud(qType);
				checkpointCount ++;
			}
		} else {
			checkpointCount ++;	
		}
	}
	
	/// <summary>
	/// checkpointPosition at Vector3.zero means no save in progress. The first call with quarks
	/// latches cpPos and locks movement and combos; once all four counts are zero, everything is
	/// released.
	/// </summary>
	public void clearCloud(Vector3 cpPos) {
		if(globals.quarkCount[globals.BottomQ] == 0 && globals.quarkCount[globals.DownQ] == 0 && globals.quarkCount[globals.TopQ] == 0 && globals.quarkCount[globals.UpQ] == 0) {
			checkpointPosition = Vector3.zero;
			saveAllQuarks = false;
			qct.canAddQuark = true;
			globals.quarkTube = false;
			globals.canMove = true;
		} else {
			globals.canMove = false;
			
						
			if(checkpointPosition == Vector3.zero) {
				qc.resetPushAndPop();
				checkpointPosition = cpPos;
				checkpointTimer = 0;
				checkpointCount = 0;
				saveAllQuarks = true;
				qc.cancelAutoCombos(globals.NoQ);
				qct.cancelCombo(true, globals.NoQ);
				qct.canAddQuark = false;
				globals.quarkTube = true;

				RaycastCharacterController rcc = scObject.GetComponentInChildren<RaycastCharacterController>();
				MobileInput mi = scObject.GetComponentInChildren<MobileInput>();
				
				rcc.setVelocityToZero = true;
				
	
			}
			// this if protects it from being over 4, which can happen if we do a slow pull.
			if(checkpointCount > 3) {
				checkpointCount = 0;
			}
			
			// if we still have a quark, put this up
			if(globals.quarkCount[checkpointCount] > 0) {
				sendOneQuarkToCheckpoint(checkpointCount);	
			} else {
				checkpointCount ++;	
			}
		}
	}
	
	
}
