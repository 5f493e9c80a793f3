using UnityEngine;

/// <summary>
/// Drives the anti-strange: it wanders around SC, plays timed voice outbursts, and on each "Higgs"
/// hit zips away and returns. The third hit ends the level.
/// </summary>
public class AntistrangeScript : MonoBehaviour
{
	private tk2dAnimatedSprite anim;
	private string prefix = "asq1_";

	public tk2dSprite hat;
	public tk2dSprite coat;

	public GameObject scObject;
	public GameObject vignette;                 // Object attached to anti-strange that shakes when hit

	private float vignetteTimer = 0f;

	private string[] outbursts;                 // List of book names for the outbursts
	private int outburstIndex;
	private float outburstTimer = 5;			// How long it is until anti has another outburst
	private bool makeOutburst = false;          // Turns true when time for an outburst, lowers back to false when finished

	private string outburstString = "OUTBURST"; // The text for the outburst
	private float outburstLength = -1;          // When negative outburst is over

	private Vector3 runawayPosition;
	private Vector3 hitawayPosition;
	private float zipTimer = 0;					// Timer to allow zoom animation
	private float runawayTimer = 0;
	private float mapSize = 8192;

	private int hitCount = 3;                   // Counts down with every hit

	public Texture2D bubble;                    // Which bubble is shown during text
	public Texture2D nice;
	public Texture2D yeah;
	public Texture2D sweet;
	public Texture2D bigWord;

	private AudioClip laugh;
	private AudioSource AntiPlayer;
	private AudioSource LaughPlayer;
	private AudioSource FXPlayer;

	private float xDrift = 0;                   // The current x drift velocity of the strange object
	private float yDrift = 0;                   // The current y drift velocity of the strange object
	private float xBob = 0;                     // The amount of movement in the x direction the drift will move towards
	private float yBob = 0;                     // The amount of movement in the y direction the drift will move towards
	private bool facingRight = false;			// For flipping the face if moving to the left
	/// <summary>
	/// Field initialisers read globals.voiceLevel once, when the component is created, so later
	/// changes to it are not picked up here.
	/// </summary>
	private float minVolume = 0.2f * globals.voiceLevel;
	private float maxVolume = 1.0f * globals.voiceLevel;
	private float innerDistance = 1500;         // Distance to be at max volume
	private float outerDistance = 4000;         // Distance to be at lowest volume

	void Start()
	{
		AntiPlayer = gameObject.AddComponent<AudioSource>();
		LaughPlayer = gameObject.AddComponent<AudioSource>();

		scObject = GameObject.Find("SC_Rodeo");
		anim = gameObject.GetComponent<tk2dAnimatedSprite>();

		// Hat and coat stay invisible until a hit knocks them off.
		hat.color = Color.clear;
		coat.color = Color.clear;

		// The language must be set before the swipe texture paths below are built from it.
		if (globals.language == string.Empty || globals.language == null)
		{
			globals.language = "ENG";
			Localization.SetLanguageCode("ENG");
		}

		nice = (Texture2D)Resources.Load("UI/" + globals.language + "/SWIPES/SWIPE_NICE");
		yeah = (Texture2D)Resources.Load("UI/" + globals.language + "/SWIPES/SWIPE_YEAH");
		sweet = (Texture2D)Resources.Load("UI/" + globals.language + "/SWIPES/SWIPE_SWEET");
		bigWord = nice;
		// List of resource books used
		outbursts = new string[] { "cutscene_099", "cutscene_101", "cutscene_103", "cutscene_105", "cutscene_111", "cutscene_143", "cutscene_145", "cutscene_146" };

		laugh = (AudioClip)Resources.Load("Sound/Conversations/antistrange/LongLaugh");
		LaughPlayer.clip = laugh;
		LaughPlayer.loop = true;
		LaughPlayer.Play();

		FXPlayer = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
		FXPlayer.volume = globals.soundLevel;

		resetValues();
	}

	void Update()
	{
		adjustLaughVolume();                          // Raise the volume of laughter as the anti-strange gets closer
		vignetteTimer += Time.deltaTime;              // vignette timer always goes

		if (globals.gotAnti)                          // If it gets got as a Strange pickup
		{
			// Vignette shakes
			vignette.transform.localScale = new Vector3(Random.Range(0, 20 - (int)(zipTimer * 20)) / 10.0f, Random.Range(0, 20 - (int)(zipTimer * 20)) / 10.0f, 1);
			zipTimer += Time.deltaTime;

			if (!globals.levelOver)                      // If the level is over this is old news
			{
				transform.position += (hitawayPosition - transform.position).normalized * 50;
				transform.localRotation = Quaternion.AngleAxis(vignetteTimer * 500, Vector3.forward);

				// The zip lasts about one second. Resetting zipTimer to 0 also stops OnGUI from
				// drawing the sticker.
				if (zipTimer >= 0.99f)                      // In place of a coroutine
				{
					transform.position = runawayPosition;
					zipTimer = 0;

					// Swaps sticker
					if (bigWord.Equals(nice))
					{
						bigWord = sweet;
					}
					else if (bigWord.Equals(sweet))
					{
						bigWord = yeah;
					}
					else
					{
						bigWord = nice;
					}

					// While levelOver is true this branch is skipped, so gotAnti stays true and
					// the anti stays parked after the final hit.
					globals.gotAnti = false;
					resetValues();
				}
			}
		}
		else      // Anti-Strange hasn't been caught yet
		{
			transform.localRotation = Quaternion.AngleAxis(0, Vector3.forward); // Resets the rotation from potential gotAnti state
			vignette.transform.localScale = new Vector3(1.5f + 0.5f * Mathf.Sin(vignetteTimer * 5), 1.5f + 0.5f * Mathf.Sin(vignetteTimer * 5), 1);

			// Orbital movement
			checkOutburst();
			if (makeOutburst)
			{
				displayOutburst();
			}

			// Different rates on x and y (1.6 vs 1.2) keep the 300 units/sec wander from settling
			// into a simple circle.
			xBob += Time.deltaTime * 1.6f;
			yBob += Time.deltaTime * 1.2f;
			xDrift = 300 * Mathf.Sin(xBob);
			yDrift = 300 * Mathf.Cos(yBob);

			Vector3 distToSC = scObject.transform.position - transform.position;  // To let anti actively avoid runaway into SC

			// Within 1024 units, each drift component keeps its size but its sign is forced away
			// from SC.
			if (distToSC.magnitude < 1024)    // Too close for proximity, steer away
			{
				xDrift = (distToSC.x > 0) ? -Mathf.Abs(xDrift) : Mathf.Abs(xDrift);
				yDrift = (distToSC.y > 0) ? -Mathf.Abs(yDrift) : Mathf.Abs(yDrift);
			}

			transform.position += new Vector3(xDrift, yDrift, 0) * Time.deltaTime;
			
			// A flip happens only when the drift sign changes. A drift of exactly 0 counts as
			// facing left.
			if (xDrift > 0 && !facingRight || xDrift <= 0 && facingRight)
			{
				anim.FlipX();
				facingRight = !facingRight;
			}

			if (globals.isDead)
			{
				// Dying restores the full three-hit state and outfit.
				hitCount = 3;
				prefix = "asq1_";
				hat.color = Color.clear;
				coat.color = Color.clear;
			}
		}
	}

	public void restartLevel()
	{
		// Spawn in a far corner
		transform.position = new Vector3(Random.Range(0, mapSize / 4) + mapSize * 0.75f * Random.Range(0, 2), -(Random.Range(0, mapSize / 4) + mapSize * 0.75f * Random.Range(0, 2)), 0);
		globals.gotAnti = false;
		resetValues();
	}

	public void resetValues()
	{
		makeOutburst = false;
		anim.Play(prefix + "laugh");
		anim.animationCompleteDelegate = loopLaugh;

		// New outburst picked every loop
		// Cannot equal the previous selection
		int newRand = Random.Range(0, outbursts.Length);

		// Bumps a repeat by one, wrapping to 0, so the same outburst never plays twice in a row.
		if (outburstIndex == newRand)
		{
			newRand++;

			if (newRand >= outbursts.Length)
			{
				newRand = 0;
			}
		}

		outburstIndex = newRand;
	}

	/// <summary>
	/// Sets the laugh and outburst volume by the distance to SC
	/// </summary>
	private void adjustLaughVolume()
	{
		float dist = (scObject.transform.position - transform.position).magnitude;

		if (globals.levelOver)
		{
			AntiPlayer.volume = 0;
			LaughPlayer.volume = 0;
		}
		else if (globals.gotAnti)
		{
			LaughPlayer.volume = 0;
			AntiPlayer.volume = 1;
		}
		else
		{
			// Math logic
			float nowVolume;

			if (dist < innerDistance)
			{
				nowVolume = maxVolume;
			}
			else if (dist > outerDistance)
			{
				nowVolume = minVolume;
			}
			else
			{
				// Linear falloff. At dist 2750, per = 0.5, so volume = 0.5 * 0.8v + 0.2v = 0.6v,
				// where v is voiceLevel.
				float per = (dist - innerDistance) / (outerDistance - innerDistance);
				nowVolume = (1 - per) * (maxVolume - minVolume) + minVolume;
			}

			if (makeOutburst)
			{
				AntiPlayer.volume = nowVolume;		//  Increase anti volume

				if (LaughPlayer.volume > 0)             // Decrease laugh volume
				{
					// The laugh fades out at 4 per second while the outburst voice plays.
					LaughPlayer.volume -= Time.deltaTime * 4;
				}
			}
			else
			{
				AntiPlayer.volume = 0;

				// The laugh fades in at 1 per second but drops to a lower target at once.
				if (LaughPlayer.volume < nowVolume)
				{
					LaughPlayer.volume += Time.deltaTime;
				}
				else
				{
					LaughPlayer.volume = nowVolume;
				}
			}
		}
	}

	private void checkOutburst()
	{
		if (outburstTimer > 0)
		{
			outburstTimer -= Time.deltaTime;
		}
		else
		{
			// makeOutburst stays set every frame until displayOutburst finishes and
			// resetOutburstTimer refills the timer.
			makeOutburst = true;
			anim.Play(prefix + "talk");
		}
	}

	private void resetOutburstTimer()
	{
		// The integer max is exclusive, so this gives 7.0 to 12.9 seconds.
		outburstTimer = Random.Range(70, 130) / 10.0f;      // Outburst loop between 7-13 secs
	}

	private void displayOutburst()
	{
		// -1 means no clip is loaded yet. A value that has counted just past 0 falls through to
		// the terminating branch.
		if (outburstLength <= -1f)                      // Need to start rocking and play a book from the list
		{
			AntiPlayer.clip = (AudioClip)Resources.Load("Sound/Conversations/antistrange/" + outbursts[outburstIndex]);
			AntiPlayer.loop = false;
			AntiPlayer.Play();

			outburstString = Localization.Translate(outbursts[outburstIndex]);
			outburstLength = AntiPlayer.clip.length;
		}
		else if (outburstLength > 0)      // Still waiting for it to end
		{
			outburstLength -= Time.deltaTime;
		}
		else                              // Terminates the outburst loop
		{
			resetOutburstTimer();
			// resetValues also clears makeOutburst and picks the next outburst. Setting
			// outburstLength to -1 makes the next outburst load a fresh clip.
			resetValues();

			makeOutburst = false;
			outburstLength = -1;
		}
	}

	void OnGUI()
	{
		if (makeOutburst && !globals.levelOver && !globals.gotAnti)
		{
			placeBubble();
		}

		if (zipTimer != 0)
		{
			// The sticker grows as zipTimer² · 4 around the screen centre: 1x at 0.5 and 4x at 1.
			GUIUtility.ScaleAroundPivot(new Vector2(zipTimer * zipTimer * 4, zipTimer * zipTimer * 4), new Vector2(Screen.width / 2, Screen.height / 2));

			if (zipTimer > 0.5f)
			{
				GUI.color = new Color(1, 1, 1, (0.5f - zipTimer) * 2);
			}
			else
			{
				GUI.color = Color.white;
			}

			GUI.DrawTexture(new Rect((Screen.width - bigWord.width) / 2, (Screen.height - bigWord.height) / 2, bigWord.width, bigWord.height), bigWord, ScaleMode.ScaleToFit);

			// Restores the GUI matrix and colour so later OnGUI drawing is not scaled or tinted.
			GUI.matrix = Matrix4x4.identity;
			GUI.color = Color.white;
		}
	}

	private void placeBubble()
	{
		// Attach the bubble to the object
		Vector3 objectRay = transform.position - scObject.transform.position;

		float leeway = 50;				// Distance from right x and bottom y of screen that the bubble is contained in
		float artRatio = globals.getArtRatio();

		// Bubble is this far from middle
		float halfBubbleWidth = (leeway + bubble.width) * artRatio;
		float halfBubbleHeight = (leeway + bubble.height) * artRatio;

		// Object is away from middle of screen
		float xFromMiddle = (Screen.width - halfBubbleWidth) / 2;
		float yFromMiddle = (Screen.height - halfBubbleHeight) / 2;

		// The bubble is drawn only when the anti is outside the on-screen box around SC, and never
		// while dead or caught.
		if (Mathf.Abs(objectRay.x) < xFromMiddle + halfBubbleWidth && Mathf.Abs(objectRay.y) < yFromMiddle + halfBubbleHeight ||
			globals.isDead || globals.gotAnti)
		{
			// Close enough that the text hopefully follows on screen
		}
		else
		{
			// Clamping keeps the bubble on screen. GUI y grows downward, so the world y offset is
			// subtracted.
			Vector2 bubbleSlide = new Vector2(Mathf.Clamp(objectRay.x, -xFromMiddle, xFromMiddle), Mathf.Clamp(objectRay.y, -yFromMiddle, yFromMiddle));
			Vector2 bubblePos = new Vector2((Screen.width / 2) + bubbleSlide.x, (Screen.height / 2) - bubbleSlide.y);

			Rect dubble = new Rect(bubblePos.x - bubble.width / 2 * artRatio,
								   bubblePos.y - bubble.height / 2 * artRatio,
								   bubble.width * artRatio, bubble.height * artRatio);

			Rect textBox = new Rect(dubble.x + leeway / 2, dubble.y, dubble.width - leeway, dubble.height);

			Vector2 bubbleOrientation = new Vector2(1, 1);

			// Mirrors the bubble art so its tail points toward the off-screen anti.
			if (bubbleSlide.x < 0)
			{
				bubbleOrientation.x = -1;
			}

			if (bubbleSlide.y > 0)
			{
				bubbleOrientation.y = -1;
			}

			GUIUtility.ScaleAroundPivot(bubbleOrientation, bubblePos);
			GUI.DrawTexture(dubble, bubble, ScaleMode.ScaleToFit);

			// The matrix is reset before the label so the text is not mirrored with the bubble.
			GUI.matrix = Matrix4x4.identity;
			makeLabel(outburstString, textBox, 54 * artRatio, false);
		}
	}

	private void makeLabel(string textString, Rect textBox, float fontSize, bool glow)
	{
		float artRatio = globals.getArtRatio();

		GUIStyle letterStyle = new GUIStyle();
		letterStyle.alignment = TextAnchor.MiddleCenter;
		letterStyle.font = (Font)Resources.Load("Fonts/League_Gothic-webfont");
		letterStyle.fontSize = (int)fontSize;
		letterStyle.wordWrap = true;

		if (glow)
		{
			letterStyle.normal.textColor = new Color(0, 0, 0, 0.5f);
			GUI.Label(textBox, textString, letterStyle);
			GUI.Label(textBox, textString, letterStyle);

			letterStyle.normal.textColor = new Color(0.8f, 0.7f, 0.3f, 1f);
			GUI.Label(textBox, textString, letterStyle);
		}
		else
		{
			letterStyle.normal.textColor = new Color(0, 0, 0, 1);
			GUI.Label(textBox, textString, letterStyle);
		}
	}

	/// <summary>
	/// How the strange character responds after taking a hit
	/// </summary>
	void doneHit(tk2dAnimatedSprite sprite, int clipId)
	{
		anim.Play(prefix + "zipscared");
		anim.PlayFromFrame(1);
		// Clearing the delegate stops the scared clip from chaining into the laugh; resetValues
		// restarts the laugh.
		anim.animationCompleteDelegate = null;
	}

	void loopLaugh(tk2dAnimatedSprite sprite, int clipId)
	{
		anim.Play(prefix + "laugh");
		anim.PlayFromFrame(1);
		anim.animationCompleteDelegate = loopLaugh;
	}

	/// <summary>
	/// Calculates an offscreen goal point for the zip animation to head towards
	/// </summary>
	private void getRunawayPosition()
	{
		Vector3 levelmiddle = GameObject.Find("Level").GetComponent<RodeoHandler>().strangeCenter();
		Vector3 runway = levelmiddle - scObject.transform.position;

		// Aims 1.2 times past the level centre from SC, but always at least 2048 units from SC.
		runawayPosition = scObject.transform.position + runway * 1.2f;

		if (runway.magnitude < 2048)
		{
			runawayPosition = scObject.transform.position + runway.normalized * 2048;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// The gotAnti check keeps a single zip from counting as several hits.
		if (other.gameObject.tag.Equals("Higgs") && !globals.gotAnti && !globals.isDead)
		{
			hitCount -= 1;
			scObject.GetComponent<SCRodeoScript>().gotStrange = true;

			// The first hit (count 2) drops the hat, the second (count 1) drops the coat, and the
			// third (count 0) ends the level.
			if (hitCount == 0)		// Terminal state
			{
				globals.levelOver = true;
			}
			else if (hitCount == 3)
			{
				prefix = "asq1_";
				hat.color = Color.clear;
				coat.color = Color.clear;
			}
			else if (hitCount == 2)
			{
				prefix = "asq2_";

				hat.gameObject.transform.position = transform.position;
				hat.color = Color.white;
				hat.rigidbody.AddTorque(new Vector3(0, 0, 2));
				hat.rigidbody.AddForce(new Vector3(5, 5, 0));
			}
			else if (hitCount == 1)
			{
				prefix = "asq3_";

				coat.gameObject.transform.position = transform.position;
				coat.color = Color.white;
				coat.rigidbody.AddTorque(new Vector3(0, 0, 2));
				coat.rigidbody.AddForce(new Vector3(5, 5, 0));
			}

			hitawayPosition = transform.position + (transform.position - scObject.transform.position).normalized * 2048;

			getRunawayPosition();
			anim.Play(prefix + "hit");
			anim.animationCompleteDelegate = doneHit;

			globals.gotAnti = true;
			globals.cameraShake3 = true;

			AntiPlayer.clip = (AudioClip)Resources.Load("Sound/Conversations/antistrange/cutscene_051");
			AntiPlayer.loop = false;
			AntiPlayer.Play();

			FXPlayer.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Boom");
			FXPlayer.loop = false;
			FXPlayer.Play();

			resetOutburstTimer();
		}
	}
}
