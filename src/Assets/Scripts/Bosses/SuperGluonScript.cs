/*
 * Runs a cluster of ten animated gluon sprites that idle, dance during a decoy, and swarm the
 * player to drain quarks from the cloud. Touching the player starts an attack in OnTriggerEnter,
 * which takes a snapshot of the player's quark counts. Each sprite's animation-complete callback
 * then moves it through playAgain, attacked and bubbling, stealing quarks as it passes. The attack
 * is marked done once every sprite has reported. Update keeps sprite colors and clips in step with
 * the alert, attack and decoy flags, and updates a distance-based volume that playFX applies.
 */
using UnityEngine;

public class SuperGluonScript : MonoBehaviour {

	public tk2dAnimatedSprite mainGluon, dancer1, dancer2, dancer3, turner1, turner2, turner3, wobbler1, wobbler2, wobbler3;
	private AudioSource fxPlayer;
	private float volumeLevel;

	/// <summary>
	/// Filled in Start with the ten public sprites, main gluon first; attackCount is compared with
	/// its length to end an attack.
	/// </summary>
	public tk2dAnimatedSprite[] allGluons;
	public string[] allAnimations;
	/// <summary>
	/// Copy of the player's quark counts taken when an attack begins; each entry sets how many
	/// quarks of that color one sprite steals.
	/// </summary>
	private int[] stealQuarks;
	private GameObject scObject, quarkTarget, neck;
	private RaycastCharacterController sc;
	private CloudObjectScript cloud;
	private QuarkCommander qc;
	private BoxCollider bc;

	public bool isOnScreen;
	private float attackTimer;

	public int myGluonIndex, myEnemyIndex;

	public string enemyType;
	public string prefix;
	public int cloudToAttack;
	public string cloudString;

	public string attackAnimation, bubbleAnimation;

	public int quarkColor;
	public Color[] quarkColors;
	public Color gluonColor;

	public bool isAlert, isAttacking, doneAttacking, travelling, arrived;
	private int attackCount, stolenQuarkCount;
	public Vector3 startPosition, endPosition;

	private string currentSound = "NOTHING";
	/// <summary>
	/// Distances used by checkVolume: full volume within innerDistance, silence beyond
	/// outerDistance, and a linear fade in between.
	/// </summary>
	private float outerDistance = 1200, innerDistance = 256;

	public string currentState = "off", nextState = "off";
	public bool isAwake = true;

	void Start () {

		fxPlayer = gameObject.AddComponent<AudioSource>();
		fxPlayer.volume = globals.soundLevel;

		// set up gameobject
		allGluons = new tk2dAnimatedSprite[10];
		allGluons[0] = mainGluon;
		allGluons[1] = dancer1;
		allGluons[2] = dancer2;
		allGluons[3] = dancer3;
		allGluons[4] = turner1;
		allGluons[5] = turner2;
		allGluons[6] = turner3;
		allGluons[7] = wobbler1;
		allGluons[8] = wobbler2;
		allGluons[9] = wobbler3;

		allAnimations = new string[] {"gon_superalert", "gon_superdance", "gon_superidle1", "gon_superidle2", "gon_superwalk"};
		attackAnimation = "gon_superattack2";
		bubbleAnimation = "gon_superbubble";

		// find sc and game controller
		scObject = GameObject.Find("Character");
		sc = scObject.GetComponent<RaycastCharacterController>();
		qc = (GameObject.Find("Character")).GetComponentInChildren<QuarkCommander>();

		cloud = null;
		cloud = (GameObject.Find("CloudObject")).GetComponent<CloudObjectScript>();

		bc = GetComponent<BoxCollider>();

		enemyType = "GLUON";
		prefix = "gon_";

		Color quarkRed = new Color(1.0f, 0.5019608f, 0.5019608f, 1.0f);
		Color quarkGreen = new Color(0.6156863f, 1.0f, 0.1254902f, 1.0f);
		Color quarkBlue = new Color(0.5019608f, 0.6431373f, 1.0f, 1.0f);
		Color quarkYellow = new Color(1.0f, 1.0f, 0.4509804f, 1.0f);
		// Indexed by quarkColor, so quarkColor must be 0 to 3 unless it equals globals.NoQ.
		quarkColors = new Color[4]{ quarkRed, quarkBlue, quarkGreen, quarkYellow };

		// A gluon with no quark color is white and, during an attack, drains every color instead
		// of a single cloud.
		if (quarkColor == globals.NoQ) {
			gluonColor = Color.white;
		} else {
			gluonColor = quarkColors[quarkColor];
			cloudToAttack = quarkColor;
		}

		// Passing false makes sure collisions between the quark commander and this collider are
		// not ignored.
		Physics.IgnoreCollision(qc.gameObject.collider, collider, false);

		// Each sprite starts on a random idle clip and keeps looping through playAgain; a gluon
		// that is not awake is stopped and made invisible.
		foreach (tk2dAnimatedSprite gluon in allGluons) {
			gluon.Play(allAnimations[Random.Range(0, allAnimations.Length)]);
			gluon.animationCompleteDelegate = playAgain;
			gluon.color = gluonColor;
			if (!isAwake) {
				gluon.Stop();
				gluon.color = Color.clear;
			}
		}

		playFX("WALK");
	}

	private void checkVolume() {
		float soundDistance = (scObject.transform.position - transform.position).magnitude;

		// For a distance of 728, the volume is (1200 - 728) / (1200 - 256) = 0.5.
		if (soundDistance < innerDistance) {
			volumeLevel = 1;
		} else if (soundDistance > outerDistance) {
			volumeLevel = 0;
		} else {
			volumeLevel = (outerDistance - soundDistance) / (outerDistance - innerDistance);
		}
	}

	private void playFX(string sound) {
		if (globals.gameStarted) {
			// Volume is only applied when a sound is requested, so a looping walk keeps the volume
			// it had when it began.
			fxPlayer.volume = globals.soundLevel * volumeLevel;
			
			if (sound == null) {
				if (fxPlayer.loop == true) {
					fxPlayer.Stop();
					fxPlayer.loop = false;
				}
				currentSound = "NOTHING";
			} else {
				bool newSound = true;
				// Asking for the sound that is already playing does nothing, so the looping walk
				// is not restarted on every call.
				if (currentSound.Equals(sound)) {
					newSound = false;
				} else {
					fxPlayer.loop = false;
				
					AudioClip soundClip;
					if (sound == "GRAB") {
						soundClip = (AudioClip)Resources.Load("Sound/Effects/Animal/GLU_grab_0" + Random.Range(0, 3));
					} else if (sound == "JUMP") {
						soundClip = (AudioClip)Resources.Load("Sound/Effects/Animal/GLU_jump");
					} else if (sound == "SQUISH") {
						soundClip = (AudioClip)Resources.Load("Sound/Effects/Animal/GLU_jumpland");
					} else if (sound == "LAND") {
						soundClip = (AudioClip)Resources.Load("Sound/Effects/Animal/GLU_slurp");
					} else if (sound == "WALK") {
						soundClip = (AudioClip)Resources.Load("Sound/Effects/Animal/GLU_walk");
						fxPlayer.loop = true;
					} else {
						// Unknown names play nothing and leave currentSound as it was.
						soundClip = null;
						newSound = false;
					}
				
					if (newSound && soundClip != null) {
						Debug.Log ("playing " + sound);
						currentSound = sound;
						// Pitch is 1.05946 raised to a power from 0 to 4, giving 1.0 up to about
						// 1.26.
						fxPlayer.pitch = Mathf.Pow(1.05946f, Random.Range(0, 5));
					
						if (fxPlayer.loop) {
							fxPlayer.clip = soundClip;
							fxPlayer.Play();
						} else {
							// One-shot sounds stop the player first, so a looping walk ends when
							// another effect plays.
							fxPlayer.Stop();
							fxPlayer.PlayOneShot(soundClip);
						}
					}
				}
			}
		}
	}

	void Update () {
		checkVolume();

		if (isAlert) {
			if (isAttacking) {
				foreach (tk2dAnimatedSprite gluon in allGluons) {
					gluon.color = gluonColor;
					// Sprites not yet on the attack clip jump near the end of their current clip,
					// so their completion callback fires soon and playAgain can switch them to
					// attacking.
					if (gluon.CurrentClip != gluon.GetClipByName(attackAnimation)) {
						gluon.PlayFromFrame(gluon.CurrentClip.frames.Length - Random.Range(0, 6));
					}
				}
			} else if (globals.decoyOn) {
				// gluon dance around
				foreach (tk2dAnimatedSprite gluon in allGluons) {
					gluon.color = gluonColor;
					if (!gluon.IsPlaying("gon_superdance")) {
						gluon.Play("gon_superdance");
						// A random start frame keeps the dancers out of step with each other.
						gluon.PlayFromFrame(Random.Range(0, 3));
						gluon.animationCompleteDelegate = playAgain;
					}
				}
			}
		}
	}

	public void wasHit(int power) {
		foreach (tk2dAnimatedSprite gluon in allGluons) {
			gluon.Play("gon_superattack2");
			gluon.animationCompleteDelegate = playAgain;
			gluon.color = gluonColor;
			if (!isAwake) {
				gluon.Stop();
				gluon.color = Color.clear;
			}
		}
	}

	/// <summary>
	/// Completion callback shared by all sprites; it picks the next clip from isAttacking, the
	/// decoy flag and doneAttacking, and reassigns a callback each time so the cycle continues.
	/// </summary>
	private void playAgain(tk2dAnimatedSprite sprite, int clipId) {
		if (!isAttacking) {
			if (globals.decoyOn) {
				sprite.Play("gon_superdance");
				sprite.animationCompleteDelegate = playAgain;
			} else if (!doneAttacking) {
				// normal movement
				if (Random.Range(0, 2) == 1) {
					sprite.FlipX();
				}
				sprite.Play(allAnimations[Random.Range(0, allAnimations.Length)]);
				sprite.animationCompleteDelegate = playAgain;
			} else {
				// GLUON IS WIN
				if (Random.Range(0, 20) != 0) {
					sprite.Play(bubbleAnimation);
				} else {
					if (Random.Range(0, 2) == 1) {
						sprite.FlipX();
						playFX("SQUISH");
					}
					sprite.Play(allAnimations[Random.Range(0, allAnimations.Length)]);
				}
			}
		} else {
			sprite.color = gluonColor;
			if (!sprite.IsPlaying("gon_superattack2")) {
				sprite.Play("gon_superattack2");
				playFX("SQUISH");
			}

			if (quarkColor != globals.NoQ) {
				// color attack
				int steal = (stealQuarks[quarkColor] / 10) + 1;
				for (int q = 0; q < steal; q++) {
					cloud.removeQuarkFromCloud(cloudToAttack);
				}
			} else {
				// all attack
				for (int colorIndex = 0; colorIndex < (int)globals.qTypes.TOTAL; colorIndex++) {
					int steal = (stealQuarks[colorIndex] / 10) + 1;
					for (int q = 0; q < steal; q++) {
						cloud.removeQuarkFromCloud(colorIndex);
					}
				}
			}

			// The next completion goes to attacked, so a sprite steals only once before it moves
			// on to bubbling.
			sprite.animationCompleteDelegate = attacked;
		}
	}

	private void attacked(tk2dAnimatedSprite sprite, int clipId) {
		attackCount++;

		sprite.Play(bubbleAnimation);
		sprite.animationCompleteDelegate = bubbling;

		// When attackCount reaches the number of sprites the attack ends; with isAttacking false,
		// bubbling hands sprites back to playAgain.
		if (attackCount >= allGluons.Length) {
			doneAttacking = true;
			isAttacking = false;
			Debug.Log("done attacking");
		}
	}

	private void bubbling(tk2dAnimatedSprite sprite, int clipId) {
		// 19 in 20 completions repeat the bubble clip.
		if (Random.Range(0, 20) != 0) {
			sprite.Play(bubbleAnimation);
		} else {
			sprite.Play(allAnimations[Random.Range(0, allAnimations.Length)]);
		}

		if (!isAttacking) {
			sprite.animationCompleteDelegate = playAgain;
		} else {
			sprite.animationCompleteDelegate = bubbling;
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.transform.tag.Equals("Player") && !isAttacking) {
			bool canAttack = false;
			// A colored gluon attacks only if the player holds at least one quark of its color; a
			// colorless one always attacks.
			if (quarkColor == globals.NoQ) {
				canAttack = true;
			} else if (globals.quarkCount[quarkColor] > 0) {
				canAttack = true;
			}
			if (canAttack) {
				// Counts are copied now so the steal amounts stay fixed while quarks are being
				// removed.
				stealQuarks = new int[] {
					globals.quarkCount[globals.BottomQ],
					globals.quarkCount[globals.DownQ],
					globals.quarkCount[globals.TopQ],
					globals.quarkCount[globals.UpQ]
				};
				isAwake = true;
				isAlert = true;
				isAttacking = true;
				doneAttacking = false;
				attackCount = 0;
				globals.scDialogue = "SURPRISEATTACK";
				// Starting an attack cancels the player's running auto combos and the combo shown
				// in the GUI.
				GameObject.Find("Character").GetComponentInChildren<QuarkCommander>().cancelAutoCombos(globals.NoQ);
				GameObject.Find("GUI").GetComponentInChildren<QuarkComboTracker>().cancelCombo(false, globals.NoQ);
			}
		}
	}
}
