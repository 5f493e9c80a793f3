using UnityEngine;

//spawned when a combo ends: scatters the quarks of the combo and sends them back to their respawn positions
public class PopScript : MonoBehaviour {
	private QuarkCommander qc;
	private AudioSource fxPop;
	private int quarksDone;
	private float timer;
	private bool readTag;
	private bool[] doneChecks;
	private GameObject[] poppedQuarks;
	private bool[] zipping;
	private tk2dAnimatedSprite quarkAnim;
	/// <summary>
	/// Per slot, the value returned by popCollected: -1 leaves the slot empty, -2 gives no return
	/// target, and 0 or more indexes globals.quarksArray.
	/// </summary>
	private int[] popIndex;
	private Vector3[] popPositions;
	private string[] popAnims;
	private float[] popSpeeds;
	public int numQuarks = 3;
	public string comboName = "";
	public bool respawn = true;
	public int quarkStolen = globals.NoQ;
	
	void Start() {
		qc = GameObject.Find("Character/S-CatCC").GetComponent<QuarkCommander>();
		fxPop = gameObject.AddComponent<AudioSource>();
		fxPop.volume = globals.soundLevel;
		poppedQuarks = new GameObject[numQuarks];
		doneChecks = new bool[numQuarks];
		quarksDone = 0;
		popIndex = new int[numQuarks];
		popPositions = new Vector3[numQuarks];
		popAnims = new string[numQuarks];
		popSpeeds = new float[numQuarks];
		zipping = new bool[numQuarks];
		
		//keep the pop above the bottom of the map
		if(transform.position.y < -(globals.mapHeight - 1) * globals.tileSize) {
			// Example: with mapHeight 10 and tileSize 64, the threshold is -576, so a pop at y =
			// -600 is lifted to -536.
			transform.position += new Vector3(0, globals.tileSize, 0);
		}
	}
	
	void makeTheQuarks(string myCombo) {
		//sound effect
		fxPop.clip = (AudioClip) Resources.Load("Sound/Effects/Sound/Pop2");
		fxPop.volume = globals.soundLevel * 0.5f;
		// Multiplying by 1.05946 per step raises the pitch by a random 0 to 7 semitones.
		fxPop.pitch = Mathf.Pow(1.05946f, Random.Range(0, 8));
		fxPop.Play();
		// Voice lines are skipped for TTU, TUU and TTT; otherwise "OhNo" plays with chance 1/4 and
		// "Bark" with chance 3/8 (1/2 of the remaining 3/4).
		if(myCombo != "TTU" && myCombo != "TUU" && myCombo != "TTT") {
			if(Random.Range(0, 4) == 1) {
				fxPop.PlayOneShot((AudioClip) Resources.Load("Sound/Effects/Quark/OhNo_" + Random.Range(0, 5)));
			} else if(Random.Range(0, 2) == 1) {
				fxPop.PlayOneShot((AudioClip) Resources.Load("Sound/Effects/Quark/Bark_" + Random.Range(0, 6)));
			}
		}
		
		bool allFound = true;
		// stolenSlot records the first slot matching quarkStolen; stolenLeft is then reset so that
		// a combo such as "UUU" withholds only one quark.
		int stolenSlot = -1;
		int stolenLeft = quarkStolen;
		for(int i = 0; i < numQuarks; i++) {
			popIndex[i] = -1;
			if(myCombo[i].Equals('B')) {
				if(stolenLeft == globals.BottomQ) {
					stolenSlot = i;
					stolenLeft = globals.NoQ;
				}
				popIndex[i] = qc.popCollected(globals.BottomQ);
			} else if(myCombo[i].Equals('D')) {
				if(stolenLeft == globals.DownQ) {
					stolenSlot = i;
					stolenLeft = globals.NoQ;
				}
				popIndex[i] = qc.popCollected(globals.DownQ);
			} else if(myCombo[i].Equals('T')) {
				if(stolenLeft == globals.TopQ) {
					stolenSlot = i;
					stolenLeft = globals.NoQ;
				}
				popIndex[i] = qc.popCollected(globals.TopQ);
			} else if(myCombo[i].Equals('U')) {
				if(stolenLeft == globals.UpQ) {
					stolenSlot = i;
					stolenLeft = globals.NoQ;
				}
				popIndex[i] = qc.popCollected(globals.UpQ);
			}
			
			// Any slot left at -1 is empty and counts as finished in Update.
			if(popIndex[i] != -1) {
				if(i == stolenSlot) {
					//the stolen quark doesn't pop out
					poppedQuarks[i] = null;
				} else {
					poppedQuarks[i] = (GameObject)Object.Instantiate(Resources.Load("QPop"));
					poppedQuarks[i].transform.position = transform.position;
					poppedQuarks[i].transform.rotation = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward);
					doneChecks[i] = false;
					
					//pick a random animation
					float animRoll = Random.Range(0, 4);
					string animName = "FOUND";
					if(animRoll == 0) {
						animName = "LAND";
					} else if(animRoll == 1) {
						animName = "POP";
					} else if(animRoll == 2) {
						animName = "ZIP";
					}
					poppedQuarks[i].GetComponent<tk2dAnimatedSprite>().Play("Q" + myCombo[i] + "_" + animName);
					// Each finished clip calls hasEnded; zipQuarks later clears this delegate once
					// the looping run or zip clip starts.
					poppedQuarks[i].GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(hasEnded);
					
					//throw it out in a random direction
					float forceUp = Random.Range(0, 20000);
					// Both force ranges use the integer Random.Range, so the upward force is 0 to
					// 19999, the sideways force is -20000 to 19999, and the spin is -10 to 9.
					float forceSide = Random.Range(-20000, 20000);
					float torque = Random.Range(-10, 10);
					poppedQuarks[i].SetActive(true);
					poppedQuarks[i].rigidbody.AddTorque(Vector3.forward * torque, ForceMode.VelocityChange);
					poppedQuarks[i].rigidbody.AddForce(new Vector3(forceSide, forceUp, 0), ForceMode.Force);
					Vector3 scale = new Vector3(0.65f, 0.65f, 1);
					poppedQuarks[i].transform.localScale = scale;
					
					//remember where it has to go back to
					if(popIndex[i] != -2) {
						// The return target is the real quark's respawnPosition; when no real
						// quark exists, the target is the origin.
						if(globals.quarksArray[popIndex[i]] != null) {
							GameObject quark = globals.quarksArray[popIndex[i]];
							QuarkActions actions = quark.GetComponent<QuarkActions>();
							popPositions[i] = actions.respawnPosition;
						} else {
							popPositions[i] = Vector3.zero;
						}
					} else {
						popPositions[i] = Vector3.zero;
					}
				}
			} else {
				allFound = false;
				poppedQuarks[i] = null;
			}
		}
		
		// If any letter found no quark, quarksDone is set to the full count.
		if(!allFound) {
			quarksDone = numQuarks;
		}
	}
	
	//move a popped quark back to its respawn position - RETURN 1 when this quark is done
	int zipQuarks(int index) {
		int done = 0;
		if(globals.quarksRespawnAfterUse && popIndex[index] >= 0) {
			if(poppedQuarks[index] != null) {
				Vector3 toTarget = popPositions[index] - poppedQuarks[index].transform.position;
				float distance = toTarget.magnitude;
				float side = 1;
				if(toTarget.x < 0) {
					side = -1;
				}
				
				// Runs once per slot, because Update sets zipping[index] right after the first
				// call. It faces the sprite toward the target and stops physics so that only the
				// manual steps below move it.
				if(!zipping[index]) {
					poppedQuarks[index].transform.localRotation = Quaternion.identity;
					Vector3 target = popPositions[index];
					if(!globals.quarksRespawnInOriginalPlace || Mathf.Abs(target.y + globals.mapHeight * globals.tileSize) < globals.tileSize) {
						poppedQuarks[index].transform.position = new Vector3(poppedQuarks[index].transform.position.x, target.y, poppedQuarks[index].transform.position.z);
						popAnims[index] = "RUN";
						popSpeeds[index] = Random.Range(200, 400);
					} else {
						popAnims[index] = "ZIP";
						popSpeeds[index] = Random.Range(1000, 1500);
					}
					
					// tag is this pop's combo string, so tag[index] is the slot's quark letter,
					// giving for example "QU_RUN".
					string clipName = "Q" + tag[index] + "_" + popAnims[index];
					if(!poppedQuarks[index].GetComponent<tk2dAnimatedSprite>().IsPlaying(clipName)) {
						poppedQuarks[index].GetComponent<tk2dAnimatedSprite>().Play(clipName);
						poppedQuarks[index].GetComponent<tk2dAnimatedSprite>().animationCompleteDelegate = null;
					}
					if(side == -1) {
						poppedQuarks[index].GetComponent<tk2dAnimatedSprite>().FlipX();
					}
					poppedQuarks[index].rigidbody.velocity = Vector3.zero;
					poppedQuarks[index].rigidbody.useGravity = false;
				}
				
				// Moves a fixed speed times frame time along the direction to the target, which
				// was measured before the move; the variable toTarget is then reused to hold the
				// new position.
				float step = popSpeeds[index] * Time.deltaTime;
				float angle = 0;
				poppedQuarks[index].transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
				toTarget = poppedQuarks[index].transform.position + toTarget.normalized * step;
				poppedQuarks[index].transform.position = toTarget;
				
				//close enough - show the real quark again
				if(distance < 64 && globals.quarksArray[popIndex[index]] != null && !globals.isDead && globals.quarksArray[popIndex[index]].GetComponent<QuarkActions>() != null) {
					// distance is taken before this frame's step, so arrival means being within 64
					// units at the start of the frame; the burst appears at the position after the
					// step.
					globals.quarksArray[popIndex[index]].GetComponent<QuarkActions>().makeVisible(true);
					Destroy(poppedQuarks[index]);
					poppedQuarks[index] = null;
					Object.Instantiate(Resources.Load("BurstEffect"), toTarget, Quaternion.identity);
				}
			} else {
				done = 1;
			}
		} else {
			if(popIndex[index] == -2) {
				Debug.Log("this one came from another room! DESTROY DESTROY DESTROY");
			}
			if(poppedQuarks[index] != null) {
				Destroy(poppedQuarks[index]);
				poppedQuarks[index] = null;
			}
			done = 1;
		}
		return done;
	}
	
	void Update() {
		if(globals.isDead) {
			if(poppedQuarks[0] != null) {
				Destroy(poppedQuarks[0]);
			}
			if(poppedQuarks[1] != null) {
				Destroy(poppedQuarks[1]);
			}
			if(poppedQuarks[2] != null) {
				Destroy(poppedQuarks[2]);
			}
			Destroy(gameObject);
		} else {
			// The combo is read from the tag once, on the first Update; an untagged pop spawns
			// nothing, and its empty slots then end it.
			if(!readTag) {
				if(tag.Equals("Untagged")) {
					Debug.Log("THIS COMBO IS UNTAGGED: " + tag);
				} else {
					makeTheQuarks(tag);
				}
				readTag = true;
			}
			
			int doneCount = 0;
			for(int i = 0; i < numQuarks; i++) {
				if(poppedQuarks[i] == null) {
					doneCount++;
				} else {
					if(!globals.isDead) {
						//fell below the map or already heading back
						if(zipping[i] || poppedQuarks[i].transform.position.y < -(globals.mapHeight - 0.5f) * globals.tileSize) {
							if(respawn || globals.currentMapDifficulty == globals.diffEasy) {
								doneCount += zipQuarks(i);
							} else {
								doneCount++;
							}
							zipping[i] = true;
							continue;
						}
					}
					
					//bounce off the sides of the map
					Vector3 velocity = poppedQuarks[i].rigidbody.velocity;
					if(poppedQuarks[i].transform.position.x < -globals.tileSize && velocity.x < 0) {
						poppedQuarks[i].rigidbody.velocity = new Vector3(-velocity.x, velocity.y, velocity.z);
					} else if(poppedQuarks[i].transform.position.x > globals.mapWidth * globals.tileSize && velocity.x > 0) {
						poppedQuarks[i].rigidbody.velocity = new Vector3(-velocity.x, velocity.y, velocity.z);
					}
				}
			}
			
			// The object is destroyed only when every slot reports done in the same frame.
			if(doneCount >= numQuarks) {
				Destroy(gameObject);
			}
		}
	}
	
	void hasEnded(tk2dAnimatedSprite sprite, int clipId) {
		quarksDone++;
	}
}
