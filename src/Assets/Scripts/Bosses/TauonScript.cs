/*
 * Smashes level tiles at random while the character is forced to run, and keeps the boss's teeth
 * and mouth pulsing. Banging starts when the mobile input reports forceRunAtStart and pauses on
 * forceRunAtEnd. Setting stopBanging halts all of it.
 */
using UnityEngine;

public class TauonScript : MonoBehaviour {

	private MobileInput mi;
	private TileCreationScript tcs;

	private float brickBangTimer;
	public bool startBanging = false;
	public bool stopBanging = false;

	private float roarTimer;

	public tk2dSprite teeth;
	public tk2dSprite mouth;
	public tk2dSprite tentacle;

	private AudioSource bangPlayer;

	private float teethAngle, mouthAngle, tentacleAngle, backOffDistance;
	private float teethSize = 1, mouthSize = 1, tentacleSize = 1;

	private bool backingOff = false;
	private bool firstBackOff = true;

	void Start () {
		mi = GameObject.Find("Character").GetComponentInChildren<MobileInput>();
		tcs = GameObject.Find("Level").GetComponent<TileCreationScript>();

		bangPlayer = gameObject.AddComponent<AudioSource>();
	}

	void Update () {
		// stopBanging freezes everything, including the teeth and mouth pulse.
		if (stopBanging) {
			return;
		}

		if (!startBanging) {
			if (mi.forceRunAtStart) {
				startBanging = true;
			}
			Debug.Log("Waiting for bang");
		} else {
			if (brickBangTimer <= 0) {
				Debug.Log("BANG!");
				// The tile is placed 0 to 299 units ahead on x and up to 500 units above or below.
				tcs.map.createAndDestroyRandomTile(transform, new Vector3(transform.position.x + Random.Range(0, 300), transform.position.y + Random.Range(-500, 500), 0));
				// The next bang comes after 0 to 299/300 of a second.
				brickBangTimer = Random.Range(0, 300) / 300.0f;

				// A new sound starts only after the previous one has finished, so bangs can happen
				// faster than their sounds.
				if (!bangPlayer.isPlaying) {
					int bangIndex = Random.Range(0, 3);
					if (bangIndex == 0) {
						bangPlayer.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Boom");
					}else if (bangIndex == 1) {
						bangPlayer.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/BoomMiss");
					}else if (bangIndex == 2) {
						bangPlayer.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/SC_AttackHit_2");
					}
					bangPlayer.loop = false;
					// Pitch is 1.05946 raised to a power from 0 to 8, up to about 1.59.
					bangPlayer.pitch = Mathf.Pow(1.05946f, Random.Range(0, 9));
					bangPlayer.Play();
				}
			} else {
				brickBangTimer -= Time.deltaTime;
			}

			if (mi.forceRunAtEnd) {
				startBanging = false;
			}

		}
		// Teeth stretch vertically and the mouth horizontally by up to 1%, in phase, with a period
		// of about 0.63 seconds.
		teethAngle += Time.deltaTime * 10;
		teeth.transform.localScale = new Vector3(1, 1 + 0.01f * Mathf.Sin(teethAngle), 1);
		mouth.transform.localScale = new Vector3(1 + 0.01f * Mathf.Sin(teethAngle), 1, 1);
	}
}
