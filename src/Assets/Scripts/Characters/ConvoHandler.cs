/*
 * Runs a scripted conversation between this character and the object found as "Character",
 * stepping through the ConvoSegment array one action at a time. Update fades the music, then
 * either waits for the player to come near or tap, or drives handleConversation, and afterwards
 * ticks every scripted HACK sequence whose play flag is raised. handleConversation is a state
 * machine over conversationStarted, scInPosition, segmentInProgress and convoIndex. Each action
 * method starts a segment and sets segmentTimer, and the segment ends when that timer reaches
 * zero, which advances convoIndex. Segments and choices arrive through the public convo,
 * convoLength, nextChoiceText and nextChoiceIndex fields, and requests go out through
 * requestNextConvo, requestNextChoices and requestNextConvoIndex. OnGUI draws the speech and
 * choice bubbles from the state the actions leave behind.
 */
using System;
using UnityEngine;
public class ConvoHandler : MonoBehaviour
{
	/// <summary>
	/// Prepended to state names when this character's own animations are played, as in prefix +
	/// resetState or prefix + "idle2".
	/// </summary>
	public string prefix;
	
	/// <summary>
	/// Subfolder under Sound/Conversations for this character's voice clips; lines spoken with
	/// scPrefix load from "sc" instead.
	/// </summary>
	public string soundFolder;
	
	/// <summary>
	/// When non-null, faceAction plays prefix + turnAnimation while flipping this character; when
	/// null the flip is instant.
	/// </summary>
	public string turnAnimation;
	
	public string[] myAnimations;
	
	public string[] myIdles;
	
	/// <summary>
	/// Clip names of the form "&lt;from&gt;to&lt;to&gt;" that playTransition searches before
	/// changing state.
	/// </summary>
	public string[] myTransitions;
	
	public string[] myTalks;
	
	/// <summary>
	/// Music volume target while a conversation runs; Start sets it to the full music level in zone
	/// TUT1 and to half elsewhere.
	/// </summary>
	public float ConvoMusicVolume;
	
	/// <summary>
	/// When this is the same sprite as scAnim, the handler sits on the player character itself, and
	/// several methods branch on that.
	/// </summary>
	public tk2dAnimatedSprite myAnim;
	
	public tk2dAnimatedSprite scAnim;
	
	public AudioSource musicPlayer;
	
	public GameObject scObject;
	
	public AudioSource voicePlayer;
	
	public AudioSource fxPlayer;
	
	/// <summary>
	/// Segments of the current conversation, read by convoIndex; only the first convoLength entries
	/// are dispatched.
	/// </summary>
	public ConvoSegment[] convo;
	
	/// <summary>
	/// Parallel to nextChoiceIndex: slot 0 is the down bubble, 1 right, 2 left and 3 up; a null
	/// entry hides that bubble.
	/// </summary>
	public string[] nextChoiceText;
	
	public int[] nextChoiceIndex;
	
	/// <summary>
	/// Index of the segment being run; -1 before positioning, and set to 99 to jump past the last
	/// segment.
	/// </summary>
	public int convoIndex;
	
	public int convoLength;
	
	/// <summary>
	/// skipped, skippedTwice and skippedOnce record earlier skip-to-end uses, so the
	/// end-of-conversation branch can choose between convoSkipIndex and convoSkipTwiceIndex.
	/// </summary>
	public bool skipped;
	
	public bool skippedTwice;
	
	public bool skippedOnce;
	
	/// <summary>
	/// Segment set to request when the player skips the whole conversation; -1 means skipping is
	/// not offered.
	/// </summary>
	public int convoSkipIndex = -1;
	
	public int convoSkipTwiceIndex = -1;
	
	public bool skipping;
	
	public bool skipWholeConvo;
	
	/// <summary>
	/// Set by the "CantSkip" hack; blocks both the jump to the end and the skip redirect until the
	/// conversation resets it.
	/// </summary>
	public bool cantSkip;
	
	/// <summary>
	/// Set when a choice was made by key, so that the same key press is not also counted as a
	/// segment skip on the next frame.
	/// </summary>
	public bool stoleKeyPress;
	
	/// <summary>
	/// Cleared by any skip press; if it is still true when a conversation ends with no follow-up,
	/// the Conversationalist achievement is unlocked.
	/// </summary>
	public bool noSkipAchievement;
	
	/// <summary>
	/// The fields from here to playerFall belong to the HACK sequences; each sequence keeps its own
	/// play flag, timer and spawned objects and clears its flag when it finishes.
	/// </summary>
	private bool playFrankMuon;
	
	private GameObject FrankMuon;
	
	private float FrankTimer;
	
	private Vector3 positionBeforeJump;
	
	public bool playBurtonCharm;
	
	private GameObject BurtonCharm;
	
	private GameObject charmShine1;
	
	private GameObject charmShine2;
	
	private GameObject charmShine3;
	
	private GameObject charmShine4;
	
	private float charmRotate1;
	
	private float charmRotate2;
	
	private float BurtonCharmTimer;
	
	private bool playOpenNucleus;
	
	private bool playJumpIntoDoor;
	
	private Vector3 scDoorPosition;
	
	private bool playGluonSteal;
	
	private GameObject GluonNeck;
	
	private GameObject BurtonGluon;
	
	private tk2dAnimatedSprite gluonAnim;
	
	private float GluonStealTimer;
	
	private bool playSCCharm;
	
	private bool playSCCharmAttackFast;
	
	private bool playSCCharmAttackSlow;
	
	private bool playSCCharmGone;
	
	private GameObject[] SCCharm;
	
	private GameObject[] SCAntiCharm;
	
	private GameObject[] burst;
	
	private tk2dAnimatedSprite[] charmAnim;
	
	private tk2dAnimatedSprite[] anticharmAnim;
	
	private float SCCharmTimer;
	
	private float SCCharmAttackTimer;
	
	private float SCCharmGoneTimer;
	
	private Vector3[] middlePosition;
	
	private int numberOfCharms;
	
	/// <summary>
	/// Crowd flags pick a scale and speed in hackCrowd; crowdPosition is captured once, on the
	/// first Crowd1 while it is still zero.
	/// </summary>
	private bool playCrowd;
	
	private bool playCrowd1;
	
	private bool playCrowd2;
	
	private bool playCrowd3;
	
	private bool playCrowd4;
	
	private float crowdTimer;
	
	private Vector3 crowdPosition = Vector3.zero;
	
	private bool playPromptAD;
	
	private float whateverTimer;
	
	private bool playWhatever;
	
	private Texture2D whateverWeinberg;
	
	private Texture2D whateverSpiral;
	
	private string whateverText;
	
	private string newMusic = string.Empty;
	
	private bool playMusicChange;
	
	/// <summary>
	/// One timer used by the music change, nucleus, door jump, fall and pan sequences; each of
	/// these except the fall resets it to zero when it starts.
	/// </summary>
	private float hackTimer;
	
	private bool panDown;
	
	private bool panPrepped;
	
	private int panIndex;
	
	private float panTimer;
	
	private bool playSCFall;
	
	private float scFallTimer;
	
	private float scFallHeight;
	
	private float skipTimer;
	
	/// <summary>
	/// After a TALK line starts, a skip press counts toward skipCount only within this many
	/// seconds.
	/// </summary>
	private float skipTimerMax = 0.25f;
	
	private bool segmentInProgress;
	
	/// <summary>
	/// Seconds left in the current segment; the segment ends on the frame this reaches zero or
	/// below.
	/// </summary>
	private float segmentTimer = 2f;
	
	/// <summary>
	/// When set, the speaker's animation goes back to its reset state once the segment ends.
	/// </summary>
	private bool resetAfter;
	
	private bool scResetAfter;
	
	private bool showDialogue;
	
	private bool showChoices;
	
	private bool scTalking;
	
	private bool walking;
	
	/// <summary>
	/// True when scObject is to the right of this character; decides which side the bubbles are
	/// drawn on.
	/// </summary>
	private bool scOnRight;
	
	private string dialogueString;
	
	/// <summary>
	/// Grows from 0 to 1 to pop a speech bubble in; for choices it keeps rising and drives the
	/// staggered appearance.
	/// </summary>
	private float dialogueScale;
	
	private Rect rightBubbleRect;
	
	private Rect rightLabelRect;
	
	private Rect leftBubbleRect;
	
	private Rect leftLabelRect;
	
	public Texture2D topBubble;
	
	public Texture2D topBubbleShort;
	
	public Texture2D qBubble1;
	
	public Texture2D qBubble2;
	
	public Texture2D qBubble2b;
	
	public Texture2D qBubble3;
	
	public Texture2D qBubble3b;
	
	public Texture2D qBubble4;
	
	/// <summary>
	/// Animation state names, combined with prefix; "f" is the only state from which idles are
	/// played.
	/// </summary>
	public string currentState = "f";
	
	public string nextState = "f";
	
	public string resetState = "f";
	
	public string scCurrentState = "talkfacesmile";
	
	public string scNextState = "talkfacesmile";
	
	public string scResetState = "talkfacesmile";
	
	public string scPrefix = "sc_r_";
	
	/// <summary>
	/// Seconds until the next idle animation; resetIdleTimer redraws it.
	/// </summary>
	private float idleTimer = 5f;
	
	private float onScreenTimer = 1f;
	
	/// <summary>
	/// Number of idle clips, named prefix + "idle1" up to prefix + "idle" + idles.
	/// </summary>
	public int idles;
	
	/// <summary>
	/// Random.Range on ints excludes the upper bound, so idle waits are 3, 4 or 5 seconds.
	/// </summary>
	private int minIdleTime = 3;
	
	private int maxIdleTime = 6;
	
	private float distanceToSC = 9999f;
	
	private bool isOnScreen = true;
	
	private float scPosition1;
	
	private float scPosition2;
	
	private float scPosition3;
	
	/// <summary>
	/// Counts quick skip presses in this conversation; at three the rest of the conversation is
	/// skipped.
	/// </summary>
	private int skipCount;
	
	private float walkDestination;
	
	/// <summary>
	/// Segment index handed back to the caller for a follow-up conversation; -1 means none was
	/// asked for.
	/// </summary>
	public int requestNextConvoIndex = -1;
	
	/// <summary>
	/// Horizontal distance within which an untapped character starts talking.
	/// </summary>
	public float scRange;
	
	public float[] myPositions;
	
	public float[] scPositions;
	
	private int positionIndex;
	
	/// <summary>
	/// Resting position that the bob and weave offsets are added to.
	/// </summary>
	private Vector3 realPosition;
	
	private Vector3 bobPosition;
	
	private Vector3 weavePosition;
	
	private float bobAngle;
	
	private float bobSpeed;
	
	private float bobAmplitude;
	
	private float weaveAngle;
	
	private float weaveSpeed;
	
	private float weaveAmplitude;
	
	private bool scInRange;
	
	private bool scInPosition;
	
	private bool idlePlaying;
	
	private bool transitionPlaying;
	
	/// <summary>
	/// Written by isSCFacingRight from the input direction of scObject.
	/// </summary>
	private bool facingRight;
	
	private bool scIsToTheRight;
	
	private bool bob;
	
	/// <summary>
	/// Track whether FlipX has been applied an odd number of times, so the flip can be undone when
	/// the conversation ends.
	/// </summary>
	private bool scFlipped;
	
	private bool myFlipped;
	
	public bool turnMusicDown = true;
	
	/// <summary>
	/// When set, a conversation starts only after wasTapped is raised, not by proximity; every
	/// conversation end sets it.
	/// </summary>
	public bool tapToTalk;
	
	public bool wasTapped;
	
	public bool conversationStarted;
	
	public bool requestNextConvo;
	
	public bool requestNextChoices;
	
	public Color scColor;
	
	public Color choiceColor;
	
	public Color myColor;
	
	/// <summary>
	/// Caches the sc sprite and the three audio sources by object name, so those objects must exist
	/// when the scene starts. The conversation arrays start empty and the music target depends on
	/// the zone.
	/// </summary>
	private void Start()
	{
		resetIdleTimer();
		scObject = GameObject.Find("Character");
		scAnim = scObject.GetComponentInChildren<tk2dAnimatedSprite>();
		scCurrentState = "talkfacesmile";
		scNextState = "talkfacesmile";
		scResetState = "talkfacesmile";
		scPrefix = "sc_r_";
		scFlipped = false;
		myFlipped = false;
		fxPlayer = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
		fxPlayer.volume = globals.soundLevel;
		voicePlayer = GameObject.Find("VoicePlayer").GetComponent<AudioSource>();
		musicPlayer = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
		convo = null;
		convoLength = 0;
		realPosition = transform.position;
		nextChoiceIndex = null;
		nextChoiceText = null;
		scColor = new Color(0.97f, 0.95f, 1f, 1f);
		choiceColor = new Color(0.9f, 0.8f, 1f, 1f);
		// Done once at start; characters added to the enemies array later are not covered.
		ignoreCollisions();
		if (globals.currentZone.Equals("TUT1"))
		{
			ConvoMusicVolume = globals.musicLevel;
		}
		else
		{
			ConvoMusicVolume = globals.musicLevel * 0.5f;
		}
	}

	/// <summary>
	/// Makes physics ignore collisions between this collider and each non-null entry of
	/// globals.enemiesArray, other than this object, that has a collider, up to
	/// totalNumberOfEnemies.
	/// </summary>
	public void ignoreCollisions()
	{
		for (int i = 0; i < globals.totalNumberOfEnemies; i++)
		{
			if (globals.enemiesArray[i] != null && globals.enemiesArray[i] != base.gameObject && globals.enemiesArray[i].collider != null)
			{
				Physics.IgnoreCollision(globals.enemiesArray[i].collider, base.collider);
			}
		}
	}

	/// <summary>
	/// Each frame: debug trigger, music fade, then one of the player-hosted, on-screen or
	/// off-screen paths, then every active HACK sequence.
	/// </summary>
	private void Update()
	{
		if (globals.debugShowButtons && Input.GetKeyDown(KeyCode.N))
		{
			playWhatever = true;
			whateverTimer = 0f;
		}
		// Music moves 0.5 per second: up toward the player's level outside conversations, down
		// toward ConvoMusicVolume inside them. At 60 fps that is about 0.008 a frame, so 1.0 down
		// to 0.5 takes one second.
		if (!globals.inConversation)
		{
			if (musicPlayer.volume < globals.player.playerData.musicLevel)
			{
				musicPlayer.volume += Time.deltaTime * 0.5f;
			}
		}
		else if ((globals.player.playerData.musicLevel >= ConvoMusicVolume || turnMusicDown) && musicPlayer.volume > ConvoMusicVolume)
		{
			musicPlayer.volume -= Time.deltaTime * 0.5f;
		}
		// A player-hosted handler skips the screen checks and waiting and only runs conversations.
		// Conversations of more than one segment lock movement, while single lines let the player
		// keep moving.
		if (myAnim.Equals(scAnim))
		{
			if (convoLength > 0)
			{
				if (convoLength > 1)
				{
					globals.canMove = false;
				}
				handleConversation();
			}
		}
		else if (isOnScreen || base.gameObject.GetComponent<HiggsFoot>())
		{
			if (!globals.paused && globals.gameStarted)
			{
				checkState();
			}
			if (globals.inConversation && convoLength > 0)
			{
				if (convoLength > 1)
				{
					globals.canMove = false;
				}
				handleConversation();
			}
			else
			{
				handleWaiting();
			}
		}
		else
		{
			onScreenTimer -= Time.deltaTime;
			if (onScreenTimer <= 0f)
			{
				checkIfOnScreen();
				onScreenTimer = 1f;
			}
		}
		// HACK sequences run every frame after the conversation logic, independently of segment
		// timers, so a sequence can outlast the segment that started it.
		if (playSCFall)
		{
			hackSCFall();
		}
		if (playMusicChange)
		{
			hackMusicChange();
		}
		if (playFrankMuon)
		{
			hackPlayFrank();
		}
		if (playBurtonCharm)
		{
			hackBurtonCharm();
		}
		if (playGluonSteal)
		{
			hackGluonSteal();
		}
		if (panDown)
		{
			hackPanDown();
		}
		if (playSCCharm)
		{
			hackSCCharm();
		}
		if (playSCCharmGone)
		{
			hackSCCharmGone();
		}
		if (playCrowd1 || playCrowd2 || playCrowd3 || playCrowd4)
		{
			hackCrowd();
		}
		if (playPromptAD)
		{
			hackPlayPromptAD();
		}
		if (playOpenNucleus)
		{
			hackOpenNucleus();
		}
		if (playJumpIntoDoor)
		{
			hackJumpIntoDoor();
		}
	}

	/// <summary>
	/// Runs while not in a conversation, or while one is being loaded.
	/// </summary>
	private void handleWaiting()
	{
		if (bob)
		{
			bobAndWeave();
		}
		// A conversation of more than one segment has been loaded; switching inConversation on
		// lets Update call handleConversation from the next frame.
		if (convoLength > 1)
		{
			Debug.Log("in conversation");
			globals.inConversation = true;
		}
		else
		{
			// Without tap mode, being in range requests a conversation every frame; with it, one
			// request is made per tap.
			if (!tapToTalk)
			{
				checkIfInRange();
				if (scInRange)
				{
					requestNextConvo = true;
				}
			}
			else if (wasTapped)
			{
				Debug.Log("TAPPED");
				requestNextConvo = true;
				wasTapped = false;
			}
			if (!globals.inConversation)
			{
				checkIdle();
			}
		}
	}

	/// <summary>
	/// Uses the full 3D distance to scObject from the resting position, not the bobbed one, against
	/// OverrideScreenWidth.
	/// </summary>
	private void checkIfOnScreen()
	{
		Vector3 toCat = scObject.transform.position - realPosition;
		isOnScreen = (toCat.magnitude <= globals.OverrideScreenWidth);
	}

	/// <summary>
	/// In range means horizontally within scRange and vertically less than 75 units away.
	/// </summary>
	private void checkIfInRange()
	{
		Vector3 toCat = scObject.transform.position - realPosition;
		scInRange = (Mathf.Abs(toCat.x) <= scRange && Mathf.Abs(toCat.y) < 75f);
	}

	/// <summary>
	/// Each branch handles one phase: first-frame setup, pause, positioning or walking, a running
	/// segment, starting the next segment, and finally the end of the segments.
	/// </summary>
	private void handleConversation()
	{
		// convoIndex starts at -1 because the positioning branch increments it before the first
		// segment.
		if (!conversationStarted && convoLength > 0)
		{
			// Cancels the character's pending input so that it does not keep running into the
			// conversation.
			GameObject.Find("Character").GetComponentInChildren<MobileInput>().CANCEL();
			segmentInProgress = false;
			skipCount = 0;
			cantSkip = false;
			convoIndex = -1;
			nextChoiceIndex = null;
			nextChoiceText = null;
			scInPosition = false;
			conversationStarted = true;
		}
		else if (globals.paused)
		{
			if (!globals.skipConvoSegment)
			{
				globals.skipConvoSegment = true;
				if (convoIndex > 1)
				{
					convoIndex -= 1;
				}
				skipCount -= 1;
				skipTimer = 0f;
				voicePlayer.Stop();
				fxPlayer.Stop();
			}
		}
		else if (!scInPosition)
		{
			if (walking)
			{
				walk();
			}
			else
			{
				// Multi-segment conversations reset the sc animation; a single line leaves it and
				// marks skipped.
				if (convoLength > 1)
				{
					resetSC();
				}
				else
				{
					skipped = true;
				}
				segmentInProgress = false;
				scOnRight = (base.transform.position.x < scObject.transform.position.x);
				scInPosition = true;
				setupGUI();
				// Moves from -1 to the first segment at the start, or past the WALK segment once a
				// walk is done.
				convoIndex++;
				requestNextConvoIndex = -1;
			}
		}
		else if (segmentInProgress)
		{
			if (!skipping && globals.skipConvoSegment)
			{
				noSkipAchievement = false;
				if (!stoleKeyPress)
				{
					// A press counts toward skipCount only within skipTimerMax of the line
					// starting. Three such presses (skipCount 3) without cantSkip set convoIndex
					// to 99, so the end branch runs next.
					if (skipTimer > 0f)
					{
						skipCount++;
						skipTimer = 0f;
					}
					segmentTimer = 0f;
					if (convoLength > 1)
					{
						voicePlayer.Stop();
					}
					if (skipCount >= 3 && !cantSkip)
					{
						skipping = true;
						convoIndex = 99;
					}
				}
				stoleKeyPress = false;
			}
			// The skip flag is consumed every frame, so a press never carries over into the next
			// segment.
			globals.skipConvoSegment = false;
			if (skipTimer > 0f)
			{
				skipTimer -= Time.deltaTime;
			}
			if (segmentTimer > 0f)
			{
				// TALK lines with a voice clip end as soon as the clip stops playing, even if the
				// timer still has time left.
				if (convo[convoIndex].action.Equals("TALK"))
				{
					if (voicePlayer.clip != null && !voicePlayer.isPlaying)
					{
						segmentTimer = 0f;
					}
					else
					{
						segmentTimer -= Time.deltaTime;
					}
				}
				else
				{
					segmentTimer -= Time.deltaTime;
				}
			}
			else
			{
				// The segment is over: hide the bubble, apply any pending animation resets and
				// move on.
				showDialogue = false;
				if (scResetAfter)
				{
					resetSC();
				}
				if (resetAfter)
				{
					resetMe();
				}
				segmentInProgress = false;
				convoIndex++;
			}
		}
		else if (convoIndex < convoLength)
		{
			if (convo[convoIndex].action.Equals("TALK"))
			{
				talkAction(convo[convoIndex]);
			}
			else if (convo[convoIndex].action.Equals("ANIM"))
			{
				animateAction(convo[convoIndex]);
			}
			else if (convo[convoIndex].action.Equals("FACE"))
			{
				faceAction(convo[convoIndex]);
			}
			else if (convo[convoIndex].action.Equals("WALK"))
			{
				walkAction(convo[convoIndex]);
			}
			else if (convo[convoIndex].action.Equals("SPOT"))
			{
				spotAction(convo[convoIndex]);
			}
			else if (convo[convoIndex].action.Equals("WAIT"))
			{
				waitAction(convo[convoIndex]);
			}
			else if (convo[convoIndex].action.Equals("HACK"))
			{
				hackAction(convo[convoIndex]);
			}
			else if (convo[convoIndex].action.Equals("DONE"))
			{
				doneAction(convo[convoIndex]);
			}
			else if (convo[convoIndex].action.Equals("TASK"))
			{
				taskAction(convo[convoIndex]);
			}
			else
			{
				Debug.Log("I don't understand that action.");
				convoIndex++;
			}
		}
		else if (!showChoices)
		{
			// A full skip sends the conversation to its skip target. The first skip uses
			// convoSkipIndex and marks skipped. Later skips use convoSkipTwiceIndex once, if it is
			// set, and after that convoSkipIndex again.
			if (skipCount >= 3 && convoSkipIndex != -1 && !cantSkip)
			{
				Debug.Log(string.Concat(new object[]
				{
					"ConvoSkipIndex=",
					convoSkipIndex,
					" convoSkipTwiceIndex=",
					convoSkipTwiceIndex,
					" skipped=",
					skipped
				}));
				resetSC();
				resetMe();
				skipCount = 0;
				if (skipped || skippedOnce)
				{
					noSkipAchievement = false;
					Debug.Log(string.Concat(new object[]
					{
						"Skipped Once ConvoSkipIndex=",
						convoSkipIndex,
						" convoSkipTwiceIndex=",
						convoSkipTwiceIndex,
						" skipped=",
						skipped
					}));
					if (convoSkipTwiceIndex != -1 && !skippedTwice)
					{
						Debug.Log(string.Concat(new object[]
						{
							"Skipping twice ConvoSkipIndex=",
							convoSkipIndex,
							" convoSkipTwiceIndex=",
							convoSkipTwiceIndex,
							" skipped=",
							skipped
						}));
						requestNextConvoIndex = convoSkipTwiceIndex;
						skippedTwice = true;
					}
					else
					{
						Debug.Log(string.Concat(new object[]
						{
							"Skipping once again ConvoSkipIndex=",
							convoSkipIndex,
							" convoSkipTwiceIndex=",
							convoSkipTwiceIndex,
							" skipped=",
							skipped
						}));
						requestNextConvoIndex = convoSkipIndex;
					}
				}
				else
				{
					Debug.Log(string.Concat(new object[]
					{
						"First time skip! ConvoSkipIndex=",
						convoSkipIndex,
						" convoSkipTwiceIndex=",
						convoSkipTwiceIndex,
						" skipped=",
						skipped
					}));
					requestNextConvoIndex = convoSkipIndex;
					skipped = true;
					skippedOnce = true;
				}
			}
			else if (requestNextConvoIndex == -1)
			{
				if (noSkipAchievement)
				{
					Debug.Log("ACHIEVEMENT Conversationalist");
					Achievements.Unlock(Achievements.EAchievement.Conversationalist);
					noSkipAchievement = false;
				}
				tapToTalk = true;
				wasTapped = false;
				convo = null;
				convoLength = 0;
				convoIndex = 0;
				if (scFlipped)
				{
					scAnim.FlipX();
					scFlipped = false;
				}
				if (myFlipped)
				{
					myAnim.FlipX();
					myFlipped = false;
				}
				walking = false;
				scInPosition = false;
				conversationStarted = false;
				globals.inConversation = false;
				if (!globals.chaseLevel)
				{
					resetSC();
				}
				resetMe();
				skipping = false;
				cantSkip = false;
				convoSkipIndex = -1;
				Debug.Log("SET CONVO INDEX TO -1 AT THE END OF CONVO HANDLER");
				globals.convoCameraCenter = Vector2.zero;
				globals.canMove = true;
			}
			else if (convoLength != 0)
			{
				segmentInProgress = false;
				globals.skipConvoSegment = false;
				convoIndex = 0;
				nextChoiceIndex = null;
				nextChoiceText = null;
				conversationStarted = true;
				requestNextConvoIndex = -1;
				skipCount = 0;
				cantSkip = false;
			}
		}
	}

	/// <summary>
	/// On the player itself the reset goes through NewAnimScript.ToF and also clears
	/// noSkipAchievement; otherwise the sc sprite plays scPrefix + scResetState.
	/// </summary>
	private void resetSC()
	{
		if (myAnim.Equals(scAnim))
		{
            noSkipAchievement = false;
			base.gameObject.GetComponentInChildren<NewAnimScript>().ToF(null, 0);
		}
		else
		{
			scAnim.Play(scPrefix + scResetState);
		}
	}

	/// <summary>
	/// Resets this character's animation to resetState, except when this is the player's own
	/// sprite.
	/// </summary>
	private void resetMe()
	{
		if (!myAnim.Equals(scAnim))
		{
			myAnim.Play(prefix + resetState);
		}
	}

	/// <summary>
	/// Plays a clip from Sound/Effects on fxPlayer; a null name stops the player. "Sound/Pop2" is
	/// played as a one-shot at a third of the volume, with pitch 1.0 to 1.9 in steps of 0.1. The
	/// walk loop is the only clip set to repeat.
	/// </summary>
	private void playFX(string soundName)
	{
		if (soundName != null)
		{
			fxPlayer.loop = false;
			fxPlayer.volume = globals.soundLevel;
			fxPlayer.clip = (Resources.Load("Sound/Effects/" + soundName) as AudioClip);
			if (soundName.Equals("Sound/Pop2"))
			{
				fxPlayer.loop = false;
				fxPlayer.volume = globals.soundLevel / 3f;
				fxPlayer.pitch = 1f + (float)UnityEngine.Random.Range(0, 10)/10f;
				fxPlayer.PlayOneShot(Resources.Load("Sound/Effects/" + soundName) as AudioClip);
			}
			else
			{
				if (soundName.Equals("Sound/SC_walkLoop", StringComparison.Ordinal))
				{
					fxPlayer.loop = true;
				}
				fxPlayer.Play();
			}
		}
		else
		{
			fxPlayer.Stop();
		}
	}

	/// <summary>
	/// The segment's animation field holds a task number as integer text, and resetAfter holds the
	/// value to store; int.Parse throws on non-numeric text. The task list is saved at once and the
	/// segment ends without a timer.
	/// </summary>
	private void taskAction(ConvoSegment mySegment)
	{
		if (mySegment.animation != null)
		{
			int taskIndex = int.Parse(mySegment.animation);
			globals.taskArray[taskIndex] = mySegment.resetAfter;
			Debug.Log("task number " + taskIndex + " is now " + mySegment.resetAfter);
			GameObject.Find("Level").GetComponent<TileCreationScript>().updateTaskDetails();
			globals.player.saveTasksOnly();
			Debug.Log("SAVED PLAYER DATA from ConvoHandler");
		}
		convoIndex++;
	}

	/// <summary>
	/// Once choices are loaded, shows them if any text exists and parks convoIndex at 99, with
	/// convoLength 0, until one is picked; otherwise it moves on. While no choice arrays exist, it
	/// raises requestNextChoices and stays on this segment, so it runs again every frame.
	/// </summary>
	private void doneAction(ConvoSegment mySegment)
	{
		if (nextChoiceIndex != null)
		{
			requestNextChoices = false;
			if (nextChoiceText != null)
			{
				Debug.Log("CHOICES AVAILABLE - " + nextChoiceText[0]);
				dialogueScale = 0f;
				showChoices = true;
				convoLength = 0;
				convoIndex = 99;
			}
			else
			{
				convoIndex++;
			}
		}
		else
		{
			requestNextChoices = true;
		}
	}

	/// <summary>
	/// soundFile holds the wait in whole seconds as integer text, 1 second if absent.
	/// </summary>
	private void waitAction(ConvoSegment mySegment)
	{
		segmentInProgress = true;
		int waitSeconds;
		if (mySegment.soundFile != null)
		{
			waitSeconds = int.Parse(mySegment.soundFile);
		}
		else
		{
			waitSeconds = 1;
		}
		segmentTimer = waitSeconds;
	}

	/// <summary>
	/// soundFile holds a signed x offset, measured from this character's x and not from the
	/// walker's. For example, this character at x 500 with "-200" gives a destination of 300.
	/// Clearing scInPosition hands the frames to walk() until the walk ends.
	/// </summary>
	private void walkAction(ConvoSegment mySegment)
	{
		segmentInProgress = true;
		scInPosition = false;
		walking = true;
		int walkDistance;
		if (mySegment.soundFile != null)
		{
			walkDistance = int.Parse(mySegment.soundFile);
		}
		else
		{
			walkDistance = 0;
		}
		walkDestination = base.gameObject.transform.position.x + walkDistance;
		Debug.Log(string.Concat(new object[]
		{
			"gameObjectX=",
			base.gameObject.transform.position.x,
			"  destination=",
			walkDestination
		}));
		if (mySegment.prefix.Equals(scPrefix, StringComparison.Ordinal))
		{
			if (scObject.transform.position.x != walkDestination)
			{
				if (!scAnim.IsPlaying(mySegment.animation))
				{
					scAnim.Play(mySegment.animation);
					scResetAfter = mySegment.resetAfter;
					scAnim.animationCompleteDelegate = null;
					// No walk-loop sound is played in zone ZTL3.
					if (!globals.currentZone.Equals("ZTL3", StringComparison.Ordinal))
					{
						playFX("Sound/SC_walkLoop");
					}
				}
			}
			else
			{
				scInPosition = true;
			}
		}
		else if (base.gameObject.transform.position.x != walkDestination)
		{
			if (!myAnim.IsPlaying(mySegment.animation))
			{
				myAnim.Play(mySegment.animation);
				resetAfter = mySegment.resetAfter;
				myAnim.animationCompleteDelegate = null;
			}
		}
		else
		{
			scInPosition = true;
		}
	}

	/// <summary>
	/// Moves scObject 100 units per second toward walkDestination and stops within 5 units; 300
	/// units takes about 3 seconds. A skip press snaps it to the destination instead.
	/// </summary>
	private void walk()
	{
		if (globals.skipConvoSegment)
		{
			scObject.transform.position = new Vector3(walkDestination, scObject.transform.position.y, scObject.transform.position.z);
			globals.skipConvoSegment = false;
			playFX(null);
		}
		if (walking)
		{
			if (Mathf.Abs(scObject.transform.position.x - walkDestination) > 5f)
			{
				// The sprite's effective facing is facingRight combined with scFlipped; it is
				// flipped whenever that facing does not match the direction of travel.
				isSCFacingRight();
				if (scObject.transform.position.x < walkDestination)
				{
					scObject.transform.position += new Vector3(100f * Time.deltaTime, 0f, 0f);
					if (facingRight == scFlipped)
					{
						scAnim.FlipX();
						scFlipped = !scFlipped;
					}
				}
				else
				{
					scObject.transform.position -= new Vector3(100f * Time.deltaTime, 0f, 0f);
					if (facingRight != scFlipped)
					{
						scAnim.FlipX();
						scFlipped = !scFlipped;
					}
				}
				walking = true;
			}
			else
			{
				// Arrival plays the walk-to-talk clip, ends the segment and stops the loop sound.
				scAnim.Play(scPrefix + "walktotalk");
				walking = false;
				segmentTimer = 0f;
				playFX(null);
			}
		}
	}

	/// <summary>
	/// With resetAfter set, centres the convo camera midway between the speakers, shifted by the x
	/// offset in soundFile. For example, this character at x 400, scObject at 0, same height and
	/// "100" give (300, 0). Without it the camera centre goes back to zero. Either way the segment
	/// ends at once.
	/// </summary>
	private void spotAction(ConvoSegment mySegment)
	{
		segmentInProgress = true;
		if (mySegment.resetAfter)
		{
			int xOffset = 0;
			if (mySegment.soundFile != null)
			{
				xOffset = int.Parse(mySegment.soundFile);
			}
			globals.convoCameraCenter = new Vector2((float)xOffset + (base.transform.position.x - scObject.transform.position.x) / 2f, (base.transform.position.y - scObject.transform.position.y) / 2f);
		}
		else
		{
			globals.convoCameraCenter = Vector2.zero;
		}
		segmentTimer = 0f;
	}

	/// <summary>
	/// Starts a spoken line: animates the speaker, plays its voice clip and opens the bubble.
	/// </summary>
	private void talkAction(ConvoSegment mySegment)
	{
		segmentInProgress = true;
		string voiceFolder = soundFolder;
		if (mySegment.prefix.Equals(scPrefix, StringComparison.Ordinal))
		{
			// A single-line conversation does not replay the sc animation. If the player is
			// steering, the end-of-line reset is turned off so that it does not interrupt the
			// movement.
			if (convoLength == 1)
			{
				if (Input.GetAxis("Horizontal") != 0f)
				{
					scResetAfter = false;
				}
			}
			else
			{
				scAnim.Play(mySegment.animation);
				scResetAfter = mySegment.resetAfter;
				scAnim.animationCompleteDelegate = null;
			}
			voiceFolder = "sc";
			scTalking = true;
		}
		else
		{
			if (myAnim.Equals(scAnim))
			{
                noSkipAchievement = false;
				// On the player itself the talk animation is skipped on a frame with a key press.
				if (!Input.anyKeyDown)
				{
					myAnim.Play(mySegment.animation);
					resetAfter = mySegment.resetAfter;
				}
			}
			else
			{
				myAnim.Play(mySegment.animation);
				resetAfter = mySegment.resetAfter;
			}
			myAnim.animationCompleteDelegate = null;
			scTalking = false;
		}
		voicePlayer.clip = (Resources.Load("Sound/Conversations/" + voiceFolder + "/" + mySegment.soundFile) as AudioClip);
		voicePlayer.volume = globals.voiceLevel;
		voicePlayer.Play();
		// Without a clip, the line lasts its text length divided by 30 plus 1.5 seconds; 60
		// characters give 3.5 seconds.
		if (voicePlayer.clip == null)
		{
			segmentTimer = (float)mySegment.dialogueText.Length / 30f + 1.5f;
		}
		else
		{
			segmentTimer = voicePlayer.clip.length;
		}
		skipTimer = skipTimerMax;
		dialogueString = mySegment.dialogueText;
		dialogueScale = 0f;
		showDialogue = true;
		if (globals.paused)
		{
			showDialogue = false;
		}
	}

	/// <summary>
	/// Places two bubbles the size of topBubble, scaled by the art ratio, on either side of screen
	/// centre. Each is one bubble width wide, with a gap of one width between them. For example,
	/// with width 400, ratio 1 and screen width 1280, the left bubble spans 40 to 440 and the right
	/// 840 to 1240. Labels are inset 70 units and are 140 narrower and 160 shorter.
	/// </summary>
	private void setupGUI()
	{
		float artRatio = globals.getArtRatio();
		leftBubbleRect = new Rect((float)(Screen.width / 2) - (float)topBubble.width * artRatio * 1.5f, (float)topBubble.height * artRatio / 2f, (float)topBubble.width * artRatio, (float)topBubble.height * artRatio);
		leftLabelRect = new Rect(leftBubbleRect.x + 70f * artRatio, leftBubbleRect.y + 70f * artRatio, leftBubbleRect.width - 140f * artRatio, leftBubbleRect.height - 160f * artRatio);
		rightBubbleRect = new Rect((float)(Screen.width / 2) + (float)topBubble.width * artRatio * 0.5f, (float)topBubble.height * artRatio / 2f, (float)topBubble.width * artRatio, (float)topBubble.height * artRatio);
		rightLabelRect = new Rect(rightBubbleRect.x + 70f * artRatio, rightBubbleRect.y + 70f * artRatio, rightBubbleRect.width - 140f * artRatio, rightBubbleRect.height - 160f * artRatio);
	}

	private void OnGUI()
	{
		// Draws the speech bubble or the choices, then the full-screen overlay when it is active.
		GUI.depth = 4;
		if (showDialogue)
		{
			float artRatio = globals.getArtRatio();
			// The bubble pops in at 4 per second, so it reaches full size in 0.25 seconds.
			if (dialogueScale < 1f)
			{
				dialogueScale += Time.deltaTime * 4f;
			}
			else
			{
				dialogueScale = 1f;
			}
			textBobAndWeave();
			int flipY = 1;
			// NPC bubbles are drawn upside down in zones BOS4 and BOS5; sc lines set flipY back to
			// 1.
			if (globals.currentZone.Equals("BOS4") || globals.currentZone.Equals("BOS5"))
			{
				flipY = -1;
			}
			int flipX = 1;
			float x = scObject.transform.position.x - base.transform.position.x;
			float speakerScreenX;
			bool bubbleOnRight = false;
			// The bubble goes to the speaker's side: sc lines on scObject's side, this character's
			// lines on the side away from scObject.
			if (scTalking)
			{
				flipY = 1;
				speakerScreenX = Camera.main.WorldToScreenPoint(scObject.transform.position).x;
				if (scOnRight)
				{
					bubbleOnRight = true;
				}
			}
			else
			{
				speakerScreenX = Camera.main.WorldToScreenPoint(base.transform.position).x;
				if (!scOnRight)
				{
					bubbleOnRight = true;
				}
			}
			setupGUI();
			Rect rect;
			Rect rect2;
			if (bubbleOnRight)
			{
				rect = new Rect(rightBubbleRect.x, Mathf.Floor(rightBubbleRect.y + bobPosition.y), rightBubbleRect.width, rightBubbleRect.height);
				rect2 = new Rect(rightLabelRect.x, Mathf.Floor(rightLabelRect.y + bobPosition.y), rightLabelRect.width, rightLabelRect.height);
			}
			else
			{
				rect = new Rect(leftBubbleRect.x, Mathf.Floor(leftBubbleRect.y + bobPosition.y), leftBubbleRect.width, leftBubbleRect.height);
				rect2 = new Rect(leftLabelRect.x, Mathf.Floor(leftLabelRect.y + bobPosition.y), leftLabelRect.width, leftLabelRect.height);
			}
			Texture2D texture2D = this.topBubble;
			// The tail texture and mirroring follow the speaker's screen x. Past the right edge of
			// the bubble it uses the long bubble, in the right half the short one, in the left
			// half the short one mirrored, and left of the bubble the long one mirrored.
			if (speakerScreenX > rect.x + rect.width)
			{
				texture2D = this.topBubble;
			}
			else if (speakerScreenX > rect.x + rect.width / 2f)
			{
				texture2D = this.topBubbleShort;
			}
			else if (speakerScreenX > rect.x)
			{
				texture2D = this.topBubbleShort;
				flipX = -1;
			}
			else
			{
				texture2D = this.topBubble;
				flipX = -1;
			}
			if (scTalking)
			{
				GUI.color = scColor;
			}
			else
			{
				GUI.color = myColor;
			}
			// A negative x scale mirrors the bubble around its centre; the matrix is reset before
			// the label, so the text is never mirrored.
			GUIUtility.ScaleAroundPivot(new Vector2((float)flipX * dialogueScale, (float)flipY * dialogueScale), new Vector2(rect.x + (float)texture2D.width * artRatio / 2f, rect.y + (float)(texture2D.height / 2) * artRatio));
			GUI.DrawTexture(rect, texture2D, ScaleMode.ScaleToFit);
			GUI.color = Color.white;
			GUI.matrix = Matrix4x4.identity;
			GUIUtility.ScaleAroundPivot(new Vector2(dialogueScale, dialogueScale), new Vector2(rect.x + (float)texture2D.width * artRatio / 2f, rect.y + (float)texture2D.height * artRatio));
			makeLabel(dialogueString, rect2, 54f * artRatio, false);
			GUI.matrix = Matrix4x4.identity;
		}
		else if (showChoices)
		{
			float artRatio2 = globals.getArtRatio();
			float upChoiceScale = 0f;
			float leftChoiceScale = 0f;
			float rightChoiceScale = 0f;
			float downChoiceScale = 0f;
			textBobAndWeave();
			dialogueScale += Time.deltaTime;
			if (dialogueScale < 0.1f)
			{
				upChoiceScale = dialogueScale * 2.5f;
				leftChoiceScale = 0f;
				rightChoiceScale = 0f;
				downChoiceScale = 0f;
			}
			else if (dialogueScale < 0.2f)
			{
				upChoiceScale = dialogueScale * 2.5f;
				leftChoiceScale = (dialogueScale - 0.1f) * 2.5f;
				rightChoiceScale = 0f;
				downChoiceScale = 0f;
			}
			else if (dialogueScale < 0.3f)
			{
				upChoiceScale = 1f;
				leftChoiceScale = (dialogueScale - 0.1f) * 2.5f;
				rightChoiceScale = (dialogueScale - 0.2f) * 2.5f;
				downChoiceScale = 0f;
			}
			else if (dialogueScale < 0.4f)
			{
				upChoiceScale = 1f;
				leftChoiceScale = 1f;
				rightChoiceScale = (dialogueScale - 0.2f) * 2.5f;
				downChoiceScale = (dialogueScale - 0.3f) * 2.5f;
			}
			else if (dialogueScale < 0.5f)
			{
				upChoiceScale = 1f;
				leftChoiceScale = 1f;
				rightChoiceScale = 1f;
				downChoiceScale = (dialogueScale - 0.4f) * 2.5f;
			}
			else
			{
				upChoiceScale = 1f;
				leftChoiceScale = 1f;
				rightChoiceScale = 1f;
				downChoiceScale = 1f;
			}
			Rect rect3;
			if (scOnRight)
			{
				rect3 = new Rect(rightBubbleRect.x, rightBubbleRect.y, rightBubbleRect.width, rightBubbleRect.height / 2f);
			}
			else
			{
				rect3 = new Rect(leftBubbleRect.x, leftBubbleRect.y, leftBubbleRect.width, leftBubbleRect.height / 2f);
			}
			// All choice bubbles are placed around a point 256 scaled units above scObject on
			// screen, and each scales around that point.
			Vector3 v = Camera.main.WorldToScreenPoint(scObject.transform.position) + new Vector3(0f, 256f * artRatio2, 0f);
			bool twoChoiceLayout = false;
			// Two choices are repacked into slots 1 and 2 (right and left) and drawn with the "b"
			// textures. For example, ["A", null, null, "B"] becomes [null, "A", "B", null, null],
			// with index -1 in the empty slots. Running this again on the packed arrays gives the
			// same result.
			if (nextChoiceText.Length == 2)
			{
				if (nextChoiceText[0] != null && nextChoiceText[1] != null)
				{
					nextChoiceText = new string[]
					{
						null,
						nextChoiceText[0],
						nextChoiceText[1]
					};
					nextChoiceIndex = new int[]
					{
						-1,
						nextChoiceIndex[0],
						nextChoiceIndex[1]
					};
					twoChoiceLayout = true;
				}
			}
			else if (nextChoiceText.Length >= 3)
			{
				int choiceCount = 0;
				if (nextChoiceText[0] != null)
				{
					choiceCount++;
				}
				if (nextChoiceText[1] != null)
				{
					choiceCount++;
				}
				if (nextChoiceText[2] != null)
				{
					choiceCount++;
				}
				if (nextChoiceText.Length == 4 && nextChoiceText[3] != null)
				{
					choiceCount++;
				}
				if (choiceCount == 2)
				{
					string[] paddedChoiceText = new string[5];
					int[] paddedChoiceIndex = new int[]
					{
						-1,
						-1,
						-1,
						-1,
						-1
					};
					int slot = 1;
					for (int i = 0; i < nextChoiceText.Length; i++)
					{
						if (nextChoiceText[i] != null)
						{
							paddedChoiceText[slot] = nextChoiceText[i];
							paddedChoiceIndex[slot] = nextChoiceIndex[i];
							slot++;
						}
					}
					if (slot == 3)
					{
						twoChoiceLayout = true;
						nextChoiceText = paddedChoiceText;
						nextChoiceIndex = paddedChoiceIndex;
					}
				}
			}
			// Each bubble is picked by a click on an invisible button over it or by its direction
			// key or axis: slot 0 down, 1 right, 2 left, 3 up. A key pick also sets stoleKeyPress.
			if (nextChoiceText.Length > 0 && nextChoiceText[0] != null && downChoiceScale > 0f)
			{
				Texture2D image = qBubble1;
				Rect position = new Rect(v.x - rect3.width / 2f, rect3.y + rect3.height * 1.4f + bobPosition.y / 2f, rect3.width, rect3.height);
				GUIUtility.ScaleAroundPivot(new Vector2(downChoiceScale, downChoiceScale), v);
				GUI.color = choiceColor;
				GUI.DrawTexture(position, image, ScaleMode.ScaleToFit);
				GUI.color = Color.white;
				makeLabel(nextChoiceText[0], position, 54f * artRatio2, false);
				GUI.color = Color.clear;
				if (GUI.Button(position, nextChoiceText[0]))
				{
					requestNextConvoIndex = nextChoiceIndex[0];
					showChoices = false;
				}
				if (Input.GetAxisRaw("Vertical") < 0f || Input.GetKeyDown(KeyCode.DownArrow))
				{
					requestNextConvoIndex = nextChoiceIndex[0];
					showChoices = false;
					stoleKeyPress = true;
				}
				GUI.color = Color.white;
				GUI.matrix = Matrix4x4.identity;
			}
			if (nextChoiceText.Length > 1 && nextChoiceText[1] != null && rightChoiceScale > 0f)
			{
				Texture2D texture2D = qBubble3;
				if (twoChoiceLayout)
				{
					// Changing rect3 here also moves the left bubble, which is placed from rect3
					// afterwards.
					rect3.y = rect3.y + rect3.height * 0.5f;
					texture2D = qBubble3b;
				}
				Rect position2 = new Rect(v.x + 20f * artRatio2, rect3.y + rect3.height * 0.6f - bobPosition.y / 3f, rect3.width, rect3.height);
				GUIUtility.ScaleAroundPivot(new Vector2(rightChoiceScale, rightChoiceScale), v);
				GUI.color = choiceColor;
				GUI.DrawTexture(position2, texture2D, ScaleMode.ScaleToFit);
				GUI.color = Color.white;
				makeLabel(nextChoiceText[1], position2, 54f * artRatio2, false);
				GUI.color = Color.clear;
				if (GUI.Button(position2, nextChoiceText[1]))
				{
					requestNextConvoIndex = nextChoiceIndex[1];
					showChoices = false;
				}
				if (Input.GetAxisRaw("Horizontal") > 0f || Input.GetKeyDown(KeyCode.RightArrow))
				{
					requestNextConvoIndex = nextChoiceIndex[1];
					showChoices = false;
					stoleKeyPress = true;
				}
				GUI.color = Color.white;
				GUI.matrix = Matrix4x4.identity;
			}
			if (nextChoiceText.Length > 2 && nextChoiceText[2] != null && leftChoiceScale > 0f)
			{
				Texture2D image2 = qBubble2;
				if (twoChoiceLayout)
				{
					image2 = qBubble2b;
				}
				Rect position3 = new Rect(v.x - rect3.width - 20f * artRatio2, rect3.y + rect3.height * 0.6f + 30f * artRatio2 + bobPosition.y / 2f, rect3.width, rect3.height);
				GUIUtility.ScaleAroundPivot(new Vector2(leftChoiceScale, leftChoiceScale), v);
				GUI.color = choiceColor;
				GUI.DrawTexture(position3, image2, ScaleMode.ScaleToFit);
				GUI.color = Color.white;
				makeLabel(nextChoiceText[2], position3, 54f * artRatio2, false);
				GUI.color = Color.clear;
				if (GUI.Button(position3, nextChoiceText[2]))
				{
					requestNextConvoIndex = nextChoiceIndex[2];
					showChoices = false;
				}
				if (Input.GetAxisRaw("Horizontal") < 0f || Input.GetKeyDown(KeyCode.LeftArrow))
				{
					requestNextConvoIndex = nextChoiceIndex[2];
					showChoices = false;
					stoleKeyPress = true;
				}
				GUI.color = Color.white;
				GUI.matrix = Matrix4x4.identity;
			}
			if (nextChoiceText.Length > 3 && nextChoiceText[3] != null && upChoiceScale > 0f)
			{
				Texture2D image3 = qBubble4;
				Rect position4 = new Rect(v.x - rect3.width / 2f, rect3.y - rect3.height * 0.2f - bobPosition.y / 3f, rect3.width, rect3.height);
				GUIUtility.ScaleAroundPivot(new Vector2(upChoiceScale, upChoiceScale), v);
				GUI.color = choiceColor;
				GUI.DrawTexture(position4, image3, ScaleMode.ScaleToFit);
				GUI.color = Color.white;
				makeLabel(nextChoiceText[3], position4, 54f * artRatio2, false);
				GUI.color = Color.clear;
				if (GUI.Button(position4, nextChoiceText[3]))
				{
					requestNextConvoIndex = nextChoiceIndex[3];
					showChoices = false;
				}
				if (Input.GetAxisRaw("Vertical") > 0f || Input.GetKeyDown(KeyCode.UpArrow))
				{
					requestNextConvoIndex = nextChoiceIndex[3];
					showChoices = false;
					stoleKeyPress = true;
				}
				GUI.color = Color.white;
				GUI.matrix = Matrix4x4.identity;
			}
		}
		// Full-screen overlay, started by the WhateverAndStuff hack or the debug key. Its
		// textures, text and sting sound load on the first frame.
		if (playWhatever)
		{
			if (whateverWeinberg == null)
			{
				whateverWeinberg = (Resources.Load("UI/Whatever") as Texture2D);
				whateverSpiral = (Resources.Load("UI/SPIRAL") as Texture2D);
				whateverText = Localization.Translate("WHATEVER");
				playFX("Sound/StingFast");
			}
			float whateverAlpha = 0f;
			float whateverScale = 0.05f;
			whateverTimer += Time.deltaTime;
			// Fades in over 0.5 s with a cubic ease-out scale (at 0.25 s alpha is 0.5 and scale
			// 0.875), then grows from 1 to 1.05 until 2.5 s. It then fades out while the scale
			// eases from 1.05 to 2.05, and the flag clears after 3 s.
			if (whateverTimer < 0.5f)
			{
				whateverAlpha = whateverTimer * 2f;
				whateverScale = 1f - (1f - whateverAlpha) * (1f - whateverAlpha) * (1f - whateverAlpha);
			}
			else if (whateverTimer < 2.5f)
			{
				whateverAlpha = 1f;
				whateverScale = 1f + (whateverTimer - 0.5f) / 2f * 0.05f;
			}
			else if (whateverTimer < 3f)
			{
				whateverAlpha = (3f - whateverTimer) * 2f;
				whateverScale = 2.05f - (1f - (1f - whateverAlpha) * (1f - whateverAlpha) * (1f - whateverAlpha));
			}
			else
			{
				playWhatever = false;
			}
			// Four black boxes are stacked so that the backdrop darkens more than one box would.
			GUI.color = new Color(0f, 0f, 0f, whateverAlpha);
			GUI.Box(new Rect(0f, (float)((Screen.height - Screen.width) / 2), (float)Screen.width, (float)Screen.width), ".");
			GUI.Box(new Rect(0f, (float)((Screen.height - Screen.width) / 2), (float)Screen.width, (float)Screen.width), ".");
			GUI.Box(new Rect(0f, (float)((Screen.height - Screen.width) / 2), (float)Screen.width, (float)Screen.width), ".");
			GUI.Box(new Rect(0f, (float)((Screen.height - Screen.width) / 2), (float)Screen.width, (float)Screen.width), ".");
			GUI.color = new Color(1f, 1f, 1f, whateverAlpha);
			GUIUtility.ScaleAroundPivot(new Vector2(whateverScale, whateverScale), new Vector2((float)(Screen.width / 2), (float)(Screen.height / 2)));
			GUI.DrawTexture(new Rect(0f, (float)((Screen.height - Screen.width) / 2), (float)Screen.width, (float)Screen.width), whateverSpiral);
			GUI.matrix = Matrix4x4.identity;
			GUI.DrawTexture(new Rect(-40f, ((float)(Screen.height / 2) - (float)(Screen.width / 8)) * whateverScale, (float)(Screen.width + 80), (float)((Screen.width + 80) / 4)), whateverWeinberg);
			GUI.color = Color.white;
			GUIStyle gUIStyle = new GUIStyle();
			gUIStyle.alignment = TextAnchor.MiddleCenter;
			gUIStyle.font = (Resources.Load("Fonts/XENOBROD") as Font);
			gUIStyle.fontSize = (int)(128f * globals.getArtRatio());
			gUIStyle.wordWrap = true;
			Rect position5 = new Rect(50f, (float)(Screen.height / 8), (float)(Screen.width - 100), (float)(Screen.height / 4));
			gUIStyle.normal.textColor = new Color(1f, 1f, 1f, whateverAlpha);
			GUI.Label(position5, whateverText, gUIStyle);
		}
	}

	/// <summary>
	/// Draws centred, word-wrapped text. With glow it draws two half-transparent black passes under
	/// a gold one; otherwise plain black.
	/// </summary>
	private void makeLabel(string textString, Rect textBox, float fontSize, bool glow)
	{
		globals.getArtRatio();
		GUIStyle gUIStyle = new GUIStyle();
		gUIStyle.alignment = TextAnchor.MiddleCenter;
		gUIStyle.font = (Resources.Load("Fonts/League_Gothic-webfont") as Font);
		gUIStyle.fontSize = (int)fontSize;
		gUIStyle.wordWrap = true;
		if (glow)
		{
			gUIStyle.normal.textColor = new Color(0f, 0f, 0f, 0.5f);
			GUI.Label(textBox, textString, gUIStyle);
			GUI.Label(textBox, textString, gUIStyle);
			gUIStyle.normal.textColor = new Color(0.8f, 0.7f, 0.3f, 1f);
			GUI.Label(textBox, textString, gUIStyle);
		}
		else
		{
			gUIStyle.normal.textColor = new Color(0f, 0f, 0f, 1f);
			GUI.Label(textBox, textString, gUIStyle);
		}
	}

	/// <summary>
	/// The segment lasts at most 2 seconds, and the completion callback ends it early. Looping
	/// clips never complete, so they get 0.2 seconds.
	/// </summary>
	private void animateAction(ConvoSegment mySegment)
	{
		segmentInProgress = true;
		segmentTimer = 2f;
		if (mySegment.prefix.Equals(scPrefix, StringComparison.Ordinal))
		{
			scAnim.Play(mySegment.animation);
			scAnim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(doneAnimateAction);
			scResetAfter = mySegment.resetAfter;
			if (scAnim.CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
			{
				segmentTimer = 0.2f;
			}
		}
		else
		{
			myAnim.Play(mySegment.animation);
			myAnim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(doneAnimateAction);
			resetAfter = mySegment.resetAfter;
			if (myAnim.CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
			{
				segmentTimer = 0.2f;
			}
		}
		if (mySegment.soundFile != null)
		{
			// "Animal/Muon" is played as Animal/Muon1, 2 or 3 at random, since the int range
			// excludes 4.
			if (mySegment.soundFile.Equals("Animal/Muon", StringComparison.Ordinal))
			{
				playFX("Animal/Muon" + UnityEngine.Random.Range(1, 4));
			}
			else
			{
				playFX(mySegment.soundFile);
			}
		}
	}

	/// <summary>
	/// Completion callback for animations, faces and turns; ending the timer makes the segment end
	/// on the next frame.
	/// </summary>
	private void doneAnimateAction(tk2dAnimatedSprite sprite, int clipId)
	{
		segmentTimer = 0f;
		myAnim.animationCompleteDelegate = null;
	}

	/// <summary>
	/// resetAfter gives the wanted facing. sc turns with a spin when its effective facing
	/// (facingRight combined with scFlipped) differs, and otherwise ends at once. This character
	/// flips when myFlipped equals resetAfter. On that path the segment still waits its full second
	/// when no flip is needed or no turn animation exists.
	/// </summary>
	private void faceAction(ConvoSegment mySegment)
	{
		segmentInProgress = true;
		segmentTimer = 1f;
		if (mySegment.prefix.Equals(scPrefix, StringComparison.Ordinal))
		{
			isSCFacingRight();
			if (mySegment.resetAfter != (facingRight != scFlipped))
			{
				scFlipped = !scFlipped;
				scAnim.FlipX();
				scAnim.Play(scPrefix + "spin");
				scAnim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(doneAnimateAction);
				scResetAfter = true;
			}
			else
			{
				segmentTimer = 0f;
			}
		}
		else if (myFlipped == mySegment.resetAfter)
		{
			if (turnAnimation != null)
			{
				myAnim.Play(prefix + turnAnimation);
				myAnim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(doneAnimateAction);
				resetAfter = true;
				myFlipped = !myFlipped;
				myAnim.FlipX();
			}
			else
			{
				myFlipped = !myFlipped;
				myAnim.FlipX();
			}
		}
	}

	/// <summary>
	/// State changes are only animated while the character is on screen.
	/// </summary>
	private void checkState()
	{
		if (isOnScreen && !currentState.Equals(nextState))
		{
			playTransition();
		}
	}

	private void handleF()
	{
	}

	private void resetIdleTimer()
	{
		// Whole seconds from minIdleTime up to maxIdleTime minus one.
		idleTimer = (float)UnityEngine.Random.Range(minIdleTime, maxIdleTime);
	}

	/// <summary>
	/// When the timer runs out, plays a random idle clip from 1 to idles, but only from state "f";
	/// in other states it starts a new wait. Off screen, or while an idle plays, the timer stays
	/// expired and is checked again every frame.
	/// </summary>
	private void checkIdle()
	{
		if (idleTimer > 0f)
		{
			idleTimer -= Time.deltaTime;
		}
		else
		{
			checkIfOnScreen();
			if (isOnScreen && !idlePlaying && idles > 0)
			{
				if (currentState.Equals("f", StringComparison.Ordinal))
				{
					idlePlaying = true;
					int idleNumber = UnityEngine.Random.Range(0, idles) + 1;
					string name = prefix + "idle" + idleNumber.ToString();
					myAnim.Play(name);
					myAnim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(doneIdle);
				}
				else
				{
					resetIdleTimer();
				}
			}
		}
	}

	/// <summary>
	/// Callback at the end of an idle: clears the flag, starts a new wait and returns to the reset
	/// state.
	/// </summary>
	private void doneIdle(tk2dAnimatedSprite sprite, int clipId)
	{
		idlePlaying = false;
		resetIdleTimer();
		resetMe();
	}

	private void handleTalk()
	{
	}

	/// <summary>
	/// Looks for a clip named current + "to" + next. For example, "f" to "talk" looks for
	/// "ftotalk". If one exists, currentState holds the transition name until doneTransition sets
	/// it to nextState; otherwise the state switches at once.
	/// </summary>
	private void playTransition()
	{
		if (!transitionPlaying && currentState != nextState)
		{
			string transitionName = currentState + "to" + nextState;
			bool hasTransition = false;
			for (int i = 0; i < myTransitions.Length; i++)
			{
				if (transitionName.Equals(myTransitions[i]))
				{
					hasTransition = true;
					i = myTransitions.Length;
				}
			}
			if (hasTransition)
			{
				currentState = transitionName;
				transitionPlaying = true;
				myAnim.Play(prefix + currentState);
				myAnim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(doneTransition);
			}
			else
			{
				currentState = nextState;
				transitionPlaying = false;
				myAnim.Play(prefix + currentState);
				myAnim.animationCompleteDelegate = null;
				resetIdleTimer();
			}
		}
	}

	/// <summary>
	/// Plays the target state unless it is already playing, and removes the callback so that
	/// looping states do not call back.
	/// </summary>
	private void doneTransition(tk2dAnimatedSprite sprite, int clipId)
	{
		transitionPlaying = false;
		currentState = nextState;
		if (!myAnim.IsPlaying(prefix + currentState))
		{
			myAnim.Play(prefix + currentState);
			myAnim.animationCompleteDelegate = null;
		}
		resetIdleTimer();
	}

	/// <summary>
	/// New random bob and weave parameters are chosen only when bobSpeed is negative; otherwise
	/// fixed small values are used. bobber sets whether Update moves the character with them.
	/// </summary>
	public void setupBobAndWeave(bool bobber)
	{
		if (bobSpeed < 0f)
		{
			bobAngle = 0f;
			bobSpeed = UnityEngine.Random.Range(1, 5);
			bobAmplitude = UnityEngine.Random.Range(5, 30);
			weaveAngle = 0f;
			weaveSpeed = (float)UnityEngine.Random.Range(1, 50) / 25f;
			weaveAmplitude = UnityEngine.Random.Range(25, 100);
		}
		else
		{
			bobSpeed = 6f;
			bobAmplitude = 2f;
			weaveSpeed = 1f;
			weaveAmplitude = 5f;
		}
		bob = bobber;
	}

	/// <summary>
	/// Offsets the resting position by a horizontal sine weave and a vertical sine bob, so the
	/// motion never drifts away from realPosition.
	/// </summary>
	private void bobAndWeave()
	{
		bobAngle += bobSpeed * Time.deltaTime;
		weaveAngle += weaveSpeed * Time.deltaTime;
		bobPosition = new Vector3(weaveAmplitude * Mathf.Sin(weaveAngle), bobAmplitude * Mathf.Sin(bobAngle), 0f);
		base.transform.position = realPosition + bobPosition;
	}

	/// <summary>
	/// Advances only the bob angle, at half speed, and reuses the current weave angle. Its vertical
	/// component shifts the speech and choice bubbles.
	/// </summary>
	private void textBobAndWeave()
	{
		bobAngle += bobSpeed / 2f * Time.deltaTime;
		bobPosition = new Vector3(weaveAmplitude * Mathf.Sin(weaveAngle), 2f * bobAmplitude / 2f * Mathf.Sin(bobAngle), 0f);
	}

	/// <summary>
	/// Chooses a scripted sequence or a setting by the segment's animation name, giving 0.5 seconds
	/// unless a case sets its own time. Most cases only raise a flag that Update then runs. A
	/// soundFile, if present, is played as an effect.
	/// </summary>
	private void hackAction(ConvoSegment mySegment)
	{
		segmentInProgress = true;
		segmentTimer = 0.5f;
		if (mySegment.animation != null)
		{
			if (mySegment.animation.Equals("CloudGluons", StringComparison.Ordinal))
			{
				GameObject.Find("CloudObject").transform.position = scAnim.gameObject.transform.position + new Vector3(512f, 64f, 1f);
			}
			else if (mySegment.animation.Equals("SCFall", StringComparison.Ordinal))
			{
				// The 6 second segment covers hackSCFall's timeline, which ends at 5.6 seconds.
				playSCFall = true;
				segmentTimer = 6f;
			}
			else if (mySegment.animation.Equals("FrankMuon", StringComparison.Ordinal))
			{
				playFrankMuon = true;
				segmentTimer = 0.5f;
			}
			else if (mySegment.animation.Equals("Shake", StringComparison.Ordinal))
			{
				globals.cameraShake3 = true;
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("QuarksAway", StringComparison.Ordinal))
			{
				globals.enteringEnclosure = true;
				segmentTimer = 0.5f;
			}
			else if (mySegment.animation.Equals("QuarksBack", StringComparison.Ordinal))
			{
				globals.enteringEnclosure = false;
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("PanDown", StringComparison.Ordinal))
			{
				Debug.Log("Pan Down Hack");
				panDown = true;
				// hackPanDown replaces this time with one second per muon on its first frame.
				segmentTimer = 3f;
			}
			else if (mySegment.animation.Equals("DeathPrompt", StringComparison.Ordinal))
			{
				GameObject.Find("GUI").GetComponent<UIQuarkCount>().deathPrompt = true;
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("DeathPromptOff", StringComparison.Ordinal))
			{
				GameObject.Find("GUI").GetComponent<UIQuarkCount>().deathPrompt = false;
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("GellmannResources", StringComparison.Ordinal))
			{
				GameObject.Find("GUI").GetComponent<UIQuarkCount>().gellmannResources = true;
				segmentTimer = 0.5f;
			}
			else if (mySegment.animation.Equals("GellmannSolid", StringComparison.Ordinal))
			{
				GameObject.Find("GUI").GetComponent<UIQuarkCount>().gellmannSolid = true;
				segmentTimer = 0.5f;
			}
			else if (mySegment.animation.Equals("GellmannProtective", StringComparison.Ordinal))
			{
				GameObject.Find("GUI").GetComponent<UIQuarkCount>().gellmannProtective = true;
				segmentTimer = 0.5f;
			}
			else if (mySegment.animation.Equals("GellmannMobile", StringComparison.Ordinal))
			{
				GameObject.Find("GUI").GetComponent<UIQuarkCount>().gellmannMobile = true;
				segmentTimer = 0.5f;
			}
			else if (mySegment.animation.Equals("GellmannKick", StringComparison.Ordinal))
			{
				GameObject.Find("GUI").GetComponent<UIQuarkCount>().gellmannKick = true;
				segmentTimer = 0.5f;
			}
			else if (mySegment.animation.Equals("GellmannOff", StringComparison.Ordinal))
			{
				gellmannOff();
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("BurtonCharm", StringComparison.Ordinal))
			{
				playBurtonCharm = true;
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("GluonSteal", StringComparison.Ordinal))
			{
				playGluonSteal = true;
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("SCCharm", StringComparison.Ordinal))
			{
				playSCCharm = true;
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("SCCharmAttackSlow", StringComparison.Ordinal))
			{
				hackSCCharmAttack(3f);
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("SCCharmAttackFast", StringComparison.Ordinal))
			{
				hackSCCharmAttack(0.5f);
				segmentTimer = 0.5f;
			}
			else if (mySegment.animation.Equals("SCCharmGone", StringComparison.Ordinal))
			{
				playSCCharmGone = true;
				playSCCharm = false;
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("Crowd1", StringComparison.Ordinal))
			{
				segmentTimer = 0.1f;
				playCrowd1 = true;
				// The crowd starts 1024 units to the right of the position captured on the first
				// Crowd1, and hackCrowd moves it left.
				if (crowdPosition == Vector3.zero)
				{
					crowdPosition = base.transform.position;
					base.gameObject.GetComponent<tk2dAnimatedSprite>().color = Color.white;
				}
				crowdTimer = 1024f;
			}
			else if (mySegment.animation.Equals("Crowd2", StringComparison.Ordinal))
			{
				segmentTimer = 0.1f;
				playCrowd2 = true;
				crowdTimer = 1024f;
			}
			else if (mySegment.animation.Equals("Crowd3", StringComparison.Ordinal))
			{
				segmentTimer = 0.1f;
				playCrowd3 = true;
				crowdTimer = 1024f;
			}
			else if (mySegment.animation.Equals("Crowd4", StringComparison.Ordinal))
			{
				segmentTimer = 0.1f;
				playCrowd4 = true;
				crowdTimer = 1024f;
			}
			else if (mySegment.animation.Equals("CrowdOff", StringComparison.Ordinal))
			{
				segmentTimer = 0.1f;
				playCrowd1 = false;
				playCrowd2 = false;
				playCrowd3 = false;
				playCrowd4 = false;
				base.gameObject.GetComponent<tk2dAnimatedSprite>().color = Color.clear;
			}
			else if (mySegment.animation.Equals("promptAD", StringComparison.Ordinal))
			{
				playPromptAD = true;
				segmentTimer = 0.5f;
			}
			else if (mySegment.animation.Equals("WhateverAndStuff", StringComparison.Ordinal))
			{
				playWhatever = true;
				whateverTimer = 0f;
				segmentTimer = 0.5f;
			}
			else if (mySegment.animation.Equals("CantSkip", StringComparison.Ordinal))
			{
				cantSkip = true;
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("TauonRoar", StringComparison.Ordinal))
			{
				globals.cameraShake3 = true;
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("StopRunning", StringComparison.Ordinal))
			{
				hackStopRunning();
				segmentTimer = 0.1f;
			}
			else if (mySegment.animation.Equals("SpeedRun", StringComparison.Ordinal))
			{
				GameObject.Find("Character").GetComponentInChildren<MobileInput>().forceRunAtStart = true;
				segmentTimer = 0.1f;
				hackTimer = 0f;
				// The chase track is the default; NUC2 uses another track, and the zone also
				// decides which side the speed prompt is shown on.
				newMusic = "9_Chase";
				if (globals.mapStorageInfos[globals.currentMapStorageInfoIndex].ZoneName.Equals("LEP4", StringComparison.Ordinal))
				{
					GameObject.Find("GUI").GetComponent<UIQuarkCount>().speedPromptRight = true;
				}
				else if (globals.mapStorageInfos[globals.currentMapStorageInfoIndex].ZoneName.Equals("BOS5", StringComparison.Ordinal))
				{
					GameObject.Find("GUI").GetComponent<UIQuarkCount>().speedPromptLeft = true;
				}
				else if (globals.mapStorageInfos[globals.currentMapStorageInfoIndex].ZoneName.Equals("NUC2", StringComparison.Ordinal))
				{
					GameObject.Find("GUI").GetComponent<UIQuarkCount>().speedPromptLeft = true;
					newMusic = "7_Strangelets";
				}
				else
				{
					GameObject.Find("GUI").GetComponent<UIQuarkCount>().speedPromptRight = true;
				}
				playMusicChange = true;
			}
			else if (mySegment.animation.Equals("NiceMusic"))
			{
				segmentTimer = 0.1f;
				hackTimer = 0f;
				newMusic = "3_Gluons";
				if (globals.mapStorageInfos[globals.currentMapStorageInfoIndex].ZoneName.Equals("BOS5", StringComparison.Ordinal) || globals.mapStorageInfos[globals.currentMapStorageInfoIndex].ZoneName.Equals("BOS3", StringComparison.Ordinal))
				{
					newMusic = "5_Bosons";
				}
				playMusicChange = true;
			}
			else if (mySegment.animation.Equals("ChoralMusic"))
			{
				segmentTimer = 0.1f;
				hackTimer = 0f;
				newMusic = "Choral_Loop";
				playMusicChange = true;
			}
			else if (mySegment.animation.Equals("OpenNucleus"))
			{
				segmentTimer = 0.1f;
				hackTimer = 0f;
				playOpenNucleus = true;
			}
			else if (mySegment.animation.Equals("JumpIntoDoor"))
			{
				segmentTimer = 1f;
				hackTimer = 0f;
				playJumpIntoDoor = true;
				Debug.Log("ACHIEVEMENT Split The Atom");
				Achievements.Unlock(Achievements.EAchievement.SplitTheAtom);
			}
		}
		if (mySegment.soundFile != null)
		{
			playFX(mySegment.soundFile);
		}
	}

	/// <summary>
	/// The first frame (hackTimer still 0) shakes the camera and plays a sound; then the Door
	/// object rises 100 units per second for one second.
	/// </summary>
	private void hackOpenNucleus()
	{
		if (hackTimer == 0f)
		{
			globals.cameraShake3 = true;
			playFX("Animal/WosonFight1");
		}
		hackTimer += Time.deltaTime;
		if (hackTimer < 1f)
		{
			GameObject gameObject = GameObject.Find("Door");
			if (gameObject != null)
			{
				gameObject.transform.localPosition += new Vector3(0f, 100f * Time.deltaTime, 0f);
			}
		}
		else
		{
			playOpenNucleus = false;
		}
	}

	public void gellmannOff()
	{
		GameObject.Find("GUI").GetComponent<UIQuarkCount>().gellmannResources = false;
		GameObject.Find("GUI").GetComponent<UIQuarkCount>().gellmannSolid = false;
		GameObject.Find("GUI").GetComponent<UIQuarkCount>().gellmannProtective = false;
		GameObject.Find("GUI").GetComponent<UIQuarkCount>().gellmannMobile = false;
		GameObject.Find("GUI").GetComponent<UIQuarkCount>().gellmannKick = false;
	}

	/// <summary>
	/// Fades the music out linearly over 0.5 s (half volume at 0.25 s), then swaps the clip once
	/// and fades in until 1 s. The new track is also stored in the current map's info, and newMusic
	/// is cleared so that the swap happens only once.
	/// </summary>
	private void hackMusicChange()
	{
		hackTimer += Time.deltaTime;
		if (hackTimer < 0.5f)
		{
			musicPlayer.volume = (1f - hackTimer * 2f) * globals.musicLevel;
		}
		else if (hackTimer < 1f)
		{
			musicPlayer.volume = (hackTimer - 0.5f) * 2f * globals.musicLevel;
			if (newMusic != null)
			{
				globals.mapStorageInfos[globals.currentMapStorageInfoIndex].music = newMusic;
				musicPlayer.clip = (Resources.Load("Sound/Music/" + newMusic) as AudioClip);
				musicPlayer.Play();
				newMusic = null;
			}
		}
		else
		{
			musicPlayer.volume = globals.musicLevel;
			playMusicChange = false;
		}
	}

	/// <summary>
	/// Rolls scObject up from 100 to 400 units above its start with a cubic curve for 0.25 s, holds
	/// there until 0.5 s, then drops with an ease back to the start height by 0.75 s. It drifts
	/// left 100 units per second throughout. The descent also moves it to the Frame object's depth,
	/// and afterwards the sprite is hidden.
	/// </summary>
	private void hackJumpIntoDoor()
	{
		skipped = true;
		hackTimer += Time.deltaTime;
		if (hackTimer < 0.25f)
		{
			if (!scAnim.IsPlaying("sc_r_roll"))
			{
				scAnim.Play("sc_r_roll");
				scDoorPosition = scAnim.gameObject.transform.position;
			}
			scAnim.gameObject.transform.position = new Vector3(scDoorPosition.x - hackTimer * 100f, scDoorPosition.y + 300f * (hackTimer * 4f) * (hackTimer * 4f) * (hackTimer * 4f) + 100f, 0f);
		}
		else if (hackTimer < 0.5f)
		{
			scAnim.gameObject.transform.position = new Vector3(scDoorPosition.x - hackTimer * 100f, scDoorPosition.y + 400f, 0f);
		}
		else if (hackTimer < 0.75f)
		{
			scAnim.gameObject.transform.position = new Vector3(scDoorPosition.x - hackTimer * 100f, scDoorPosition.y + 400f * (1f - (1f - (0.75f - hackTimer) * 4f) * (1f - (0.75f - hackTimer) * 4f) * (1f - (0.75f - hackTimer) * 4f)), GameObject.Find("Frame").transform.position.z);
		}
		else if ((double)hackTimer < 1.0 && scAnim.color != Color.clear)
		{
			scAnim.color = Color.clear;
			playFX("Sound/SC_runLoopFade");
		}
	}

	/// <summary>
	/// Hidden for the first second; between 1 and 2 s the roll starts and the current height is
	/// recorded. From 2 to 2.5 s y rises linearly from 0 to that height (half of it at 2.25 s). It
	/// lands before 2.6 s, exploding tiles 320 units below and shaking the camera, and then plays
	/// the recovery clips until 5.6 s.
	/// </summary>
	private void hackSCFall()
	{
		hackTimer += Time.deltaTime;
		if (hackTimer < 1f)
		{
			scAnim.color = Color.clear;
		}
		else if (hackTimer < 2f)
		{
			if (!scAnim.IsPlaying("sc_r_roll"))
			{
				scAnim.Play("sc_r_roll");
				scFallHeight = scAnim.gameObject.transform.position.y;
				playFX("Voice/SCFallIn");
				scAnim.color = Color.clear;
			}
		}
		else if (hackTimer < 2.5f)
		{
			scAnim.color = Color.white;
			scAnim.gameObject.transform.position = new Vector3(scAnim.gameObject.transform.position.x, scFallHeight * (hackTimer - 2f) * 2f, scAnim.gameObject.transform.position.z);
		}
		else if (hackTimer < 2.6f)
		{
			if (!scAnim.IsPlaying("sc_r_down"))
			{
				playFX("Sound/Boom");
				scAnim.Play("sc_r_down");
				scAnim.gameObject.transform.position = new Vector3(scAnim.gameObject.transform.position.x, scFallHeight, scAnim.gameObject.transform.position.z);
				GameObject.Find("Level").GetComponent<TileCreationScript>().explodeXY(scAnim.gameObject.transform.position.x, scFallHeight - 320f, 1);
				GameObject.Find("Level").GetComponent<TileCreationScript>().explodeXY(scAnim.gameObject.transform.position.x + 256f, scFallHeight - 320f, 2);
				globals.cameraShake3 = true;
			}
		}
		else if (hackTimer < 3.6f)
		{
			if (!scAnim.IsPlaying("sc_r_down"))
			{
				scAnim.Play("sc_r_down");
			}
		}
		else if (hackTimer < 4.8f)
		{
			if (!scAnim.IsPlaying("sc_r_downtotired"))
			{
				scAnim.Play("sc_r_downtotired");
			}
		}
		else if (hackTimer < 5f)
		{
			if (!scAnim.IsPlaying("sc_r_tiredtof"))
			{
				scAnim.Play("sc_r_tiredtof");
			}
		}
		else if (hackTimer < 5.6f)
		{
			if (!scAnim.IsPlaying("sc_r_idle2"))
			{
				scAnim.Play("sc_r_idle2");
			}
		}
		else
		{
			playSCFall = false;
		}
	}

	/// <summary>
	/// The first call sets the segment to one second per muon and resets the timer. After that the
	/// camera centres on muon index hackTimer times 2, so the index moves every half second (1.3 s
	/// gives index 2). An empty slot adds a second, skipping two indices. Once the timer exceeds
	/// the muon count the camera recentres and the segment ends.
	/// </summary>
	private void hackPanDown()
	{
		if (!panPrepped)
		{
			segmentTimer = (float)globals.totalNumberOfMuons;
			Debug.Log(string.Concat(new object[]
			{
				"hackTimer = 0, number of Muons = ",
				segmentTimer
			}));
			hackTimer = 0f;
			panPrepped = true;
		}
		else
		{
			hackTimer += Time.deltaTime;
			panIndex = (int)(hackTimer * 2f);
			if (hackTimer > (float)globals.totalNumberOfMuons)
			{
				Debug.Log("No more muons");
				globals.convoCameraCenter = Vector2.zero;
				segmentTimer = 0f;
				panDown = false;
			}
			else if (globals.muonArray[panIndex] != null)
			{
				Debug.Log(string.Concat(new object[]
				{
					"Muon index ",
					panIndex,
					"  ",
					globals.muonArray[panIndex].transform.position
				}));
				globals.convoCameraCenter = new Vector2(globals.muonArray[panIndex].transform.position.x, globals.muonArray[panIndex].transform.position.y);
			}
			else
			{
				Debug.Log("No muon at index " + panIndex);
				hackTimer += 1f;
			}
		}
	}

	/// <summary>
	/// The first call spawns the muon as a child, hidden, records this character's position and
	/// returns. FrankTimer then runs at twice real time, and the task flag picks one of two
	/// timelines. Both end with this character flung up and right with a cubic curve, hidden 5000
	/// units above its start, and the muon destroyed.
	/// </summary>
	private void hackPlayFrank()
	{
		if (FrankMuon == null)
		{
			positionBeforeJump = base.transform.position;
			FrankMuon = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("InGameObjects/FrankMuon"), new Vector3(0f, 0f, -3f), Quaternion.identity);
			Radical.SetParent(FrankMuon.transform, base.transform);
			FrankMuon.transform.localScale = new Vector3(-1.3f, 1.3f, 1f);
			FrankMuon.GetComponent<tk2dAnimatedSprite>().color = Color.clear;
			return;
		}
		FrankTimer += Time.deltaTime * 2f;
		if (globals.taskArray[globals.TASKplayedTwiceBefore])
		{
			// Here this character falls from high above to its spot: at FrankTimer 6.0 it is 500
			// units up, and at 6.5 it lands. A growl and a roar follow, and the throw runs from
			// 7.5 to 8.5.
			if (FrankTimer < 6.5f)
			{
				float frankProgress = FrankTimer - 5.5f;
				base.transform.position = positionBeforeJump + new Vector3(636f - frankProgress, 1000f - frankProgress * 1000f, -3f);
				base.gameObject.GetComponent<tk2dAnimatedSprite>().color = Color.white;
				FrankMuon.GetComponent<tk2dAnimatedSprite>().color = Color.white;
				if (!FrankMuon.GetComponent<tk2dAnimatedSprite>().IsPlaying("mon_attackend"))
				{
					FrankMuon.GetComponent<tk2dAnimatedSprite>().Play("mon_attackend");
					return;
				}
			}
			else if (FrankTimer < 7.1f)
			{
				globals.cameraShake2 = true;
				if (!FrankMuon.GetComponent<tk2dAnimatedSprite>().IsPlaying("mon_growl2"))
				{
					FrankMuon.GetComponent<tk2dAnimatedSprite>().Play("mon_growl2");
					playFX("Voice/FR_Thomson");
					return;
				}
			}
			else if (FrankTimer < 7.5f)
			{
				if (!FrankMuon.GetComponent<tk2dAnimatedSprite>().IsPlaying("mon_growl2"))
				{
					FrankMuon.GetComponent<tk2dAnimatedSprite>().Play("mon_growl2");
					playFX("Animal/MuonRoar1");
					return;
				}
			}
			else if (FrankTimer < 8.5f)
			{
				if (!FrankMuon.GetComponent<tk2dAnimatedSprite>().IsPlaying("mon_attackend"))
				{
					FrankMuon.GetComponent<tk2dAnimatedSprite>().Play("mon_attackend");
				}
				float frankProgress = FrankTimer - 7.5f;
				float d = frankProgress * frankProgress * frankProgress;
				base.transform.position += new Vector3(d * 200f, d * 1000f, -3f);
				base.transform.localRotation = Quaternion.AngleAxis(-15f, Vector3.forward);
				return;
			}
			else
			{
				base.gameObject.GetComponent<tk2dAnimatedSprite>().color = Color.clear;
				base.transform.position = positionBeforeJump + new Vector3(0f, 5000f, 0f);
				UnityEngine.Object.Destroy(FrankMuon);
				playFrankMuon = false;
				return;
			}
		}
		else
		{
			// Here the muon drops instead, from 1000 units above at FrankTimer 2 to 0 at 3. The
			// growl follows, and the throw runs from 4 to 5.
			if (FrankTimer < 3f)
			{
				float frankProgress = FrankTimer - 2f;
				base.gameObject.GetComponent<tk2dAnimatedSprite>().color = Color.white;
				FrankMuon.GetComponent<tk2dAnimatedSprite>().color = Color.white;
				FrankMuon.transform.localPosition = new Vector3(-64f - frankProgress, 1000f - frankProgress * 1000f, -3f);
				if (!FrankMuon.GetComponent<tk2dAnimatedSprite>().IsPlaying("mon_attackend"))
				{
					FrankMuon.GetComponent<tk2dAnimatedSprite>().Play("mon_attackend");
					return;
				}
			}
			else if (FrankTimer < 3.1f)
			{
				globals.cameraShake2 = true;
				if (!FrankMuon.GetComponent<tk2dAnimatedSprite>().IsPlaying("mon_growl3"))
				{
					FrankMuon.GetComponent<tk2dAnimatedSprite>().Play("mon_growl3");
					return;
				}
			}
			else if (FrankTimer < 4f)
			{
				if (!FrankMuon.GetComponent<tk2dAnimatedSprite>().IsPlaying("mon_growl3"))
				{
					FrankMuon.GetComponent<tk2dAnimatedSprite>().Play("mon_growl3");
					return;
				}
			}
			else if (FrankTimer < 5f)
			{
				if (!FrankMuon.GetComponent<tk2dAnimatedSprite>().IsPlaying("mon_attackend"))
				{
					FrankMuon.GetComponent<tk2dAnimatedSprite>().Play("mon_attackend");
				}
				float frankProgress = FrankTimer - 4f;
				float d2 = frankProgress * frankProgress * frankProgress;
				base.transform.position += new Vector3(d2 * 200f, d2 * 1000f, -3f);
				base.transform.localRotation = Quaternion.AngleAxis(-15f, Vector3.forward);
				return;
			}
			else
			{
				base.gameObject.GetComponent<tk2dAnimatedSprite>().color = Color.clear;
				base.transform.position = positionBeforeJump + new Vector3(0f, 5000f, 0f);
				UnityEngine.Object.Destroy(FrankMuon);
				playFrankMuon = false;
			}
		}
	}

	/// <summary>
	/// After 0.2 s, spawns the charm as a child and finds its shine parts by name. Between 0.2 and
	/// 0.3 s it grows from scale 0.4 to 0.5 (x negative mirrors it) while moving from (10, 85) to
	/// (65, 125). After that it hovers there with a small sine wobble while the shines spin.
	/// </summary>
	private void hackBurtonCharm()
	{
		BurtonCharmTimer += Time.deltaTime;
		if (BurtonCharmTimer < 0.2f)
		{
			return;
		}
		if (BurtonCharm == null)
		{
			BurtonCharm = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Quarks/CharmWithShine"), Vector3.zero, Quaternion.identity);
			charmShine1 = GameObject.Find("CharmShine1");
			charmShine2 = GameObject.Find("CharmShine2");
			charmShine3 = GameObject.Find("CharmCircle1");
			charmShine4 = GameObject.Find("CharmCircle2");
			Radical.SetParent(BurtonCharm.transform, base.transform);
			charmRotate1 = (float)UnityEngine.Random.Range(0, 360);
			charmRotate2 = (float)UnityEngine.Random.Range(0, 360);
		}
		if (BurtonCharmTimer < 0.3f)
		{
			BurtonCharm.transform.localScale = new Vector3(-(BurtonCharmTimer + 0.2f), BurtonCharmTimer + 0.2f, 1f);
			BurtonCharm.transform.localPosition = new Vector3(550f * (BurtonCharmTimer - 0.2f) + 10f, 400f * (BurtonCharmTimer - 0.2f) + 85f, -1f);
		}
		else
		{
			BurtonCharm.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
			BurtonCharm.transform.localPosition = new Vector3(65f + 2f * Mathf.Sin(charmRotate2 / 2f), 125f + 8f * Mathf.Sin(charmRotate1 / 2f), -1f);
		}
		charmRotate1 += Time.deltaTime * 10f;
		charmRotate2 -= Time.deltaTime * 20f;
		charmShine1.transform.localRotation = Quaternion.AngleAxis(charmRotate1, Vector3.forward);
		charmShine2.transform.localRotation = Quaternion.AngleAxis(charmRotate2, Vector3.forward);
		charmShine3.transform.localRotation = Quaternion.AngleAxis(charmRotate1 * 50f, Vector3.forward);
		charmShine4.transform.localRotation = Quaternion.AngleAxis(charmRotate2 * 20f, Vector3.forward);
	}

	/// <summary>
	/// Finds the gluon and its neck by name on the first call, then runs a timeline: alert, then
	/// crouch, then the neck stretches out at 30 degrees. At 1 s it takes and destroys the charm,
	/// then the neck draws back, stretches at -45 degrees, and the gluon jumps away and is
	/// destroyed after 1.55 s.
	/// </summary>
	private void hackGluonSteal()
	{
		if (BurtonGluon == null)
		{
			BurtonGluon = GameObject.Find("BurtonGluon(Clone)");
			GluonNeck = GameObject.Find("BurtonGluonNeck");
			gluonAnim = BurtonGluon.GetComponent<tk2dAnimatedSprite>();
		}
		GluonStealTimer += Time.deltaTime;
		if (GluonStealTimer < 0.5f)
		{
			if (!gluonAnim.IsPlaying("gon_ftoalert"))
			{
				gluonAnim.Play("gon_ftoalert");
				playFX("Quark/QU6144_Eepeep");
				return;
			}
		}
		else if (GluonStealTimer >= 0.5f && GluonStealTimer < 0.85f)
		{
			if (!gluonAnim.IsPlaying("gon_alerttodown"))
			{
				gluonAnim.Play("gon_alerttodown");
				BurtonCharm.GetComponent<tk2dAnimatedSprite>().Play("IDLE3");
				playFX("Quark/QU6143_Yow");
				return;
			}
		}
		else if (GluonStealTimer >= 0.85f && GluonStealTimer < 1f)
		{
			float neckProgress = (GluonStealTimer - 0.85f) / 0.15f;
			GluonNeck.transform.localRotation = Quaternion.AngleAxis(30f, Vector3.forward);
			GluonNeck.transform.localScale = new Vector3(0.5f, neckProgress * neckProgress * 0.3f, 1f);
			return;
		}
		else if (GluonStealTimer >= 1f && GluonStealTimer < 1.15f)
		{
			playBurtonCharm = false;
			if (BurtonCharm != null)
			{
				playFX("SquelchFlump");
				UnityEngine.Object.Destroy(BurtonCharm);
				BurtonCharm = null;
			}
			float neckProgress = (GluonStealTimer - 1f) / 0.15f;
			GluonNeck.transform.localRotation = Quaternion.AngleAxis(30f, Vector3.forward);
			GluonNeck.transform.localScale = new Vector3(0.5f, 0.3f - neckProgress * neckProgress * 0.3f, 1f);
			return;
		}
		else if (GluonStealTimer >= 1.15f && GluonStealTimer < 1.35f)
		{
			float neckProgress = (GluonStealTimer - 1.15f) / 0.2f;
			GluonNeck.transform.localRotation = Quaternion.AngleAxis(-45f, Vector3.forward);
			GluonNeck.transform.localScale = new Vector3(0.5f, neckProgress * neckProgress, 1f);
			return;
		}
		else if (GluonStealTimer >= 1.35f && GluonStealTimer < 1.55f)
		{
			if (!gluonAnim.IsPlaying("gon_jump"))
			{
				gluonAnim.Play("gon_jump");
				GluonNeck.transform.localRotation = Quaternion.AngleAxis(0f, Vector3.forward);
				BurtonGluon.transform.localRotation = Quaternion.AngleAxis(-45f, Vector3.forward);
			}
			float jumpProgress = (GluonStealTimer - 1.3f) / 0.2f;
			BurtonGluon.transform.position += new Vector3(400f * jumpProgress * jumpProgress, 400f * jumpProgress * jumpProgress, 0f);
			return;
		}
		else
		{
			if (BurtonGluon != null)
			{
				UnityEngine.Object.Destroy(BurtonGluon);
				BurtonGluon = null;
			}
			playGluonSteal = false;
		}
	}

	/// <summary>
	/// Waits 0.2 s, and does nothing while no charms are carried. It then spawns one charm per
	/// carried charm, parented to scObject; middlePosition holds six resting offsets.
	/// </summary>
	private void hackSCCharm()
	{
		SCCharmTimer += Time.deltaTime;
		if (SCCharmTimer < 0.2f || globals.charmCount == 0)
		{
			return;
		}
		if (SCCharm == null)
		{
			numberOfCharms = globals.charmCount;
			middlePosition = new Vector3[]
			{
				new Vector3(-64f, 128f, -0.01f),
				new Vector3(64f, 192f, -0.01f),
				new Vector3(-128f, 232f, -0.01f),
				new Vector3(32f, 256f, -0.01f),
				new Vector3(-16f, 305f, -0.01f),
				new Vector3(16f, 212f, -0.01f)
			};
			burst = new GameObject[12];
			SCCharm = new GameObject[numberOfCharms];
			charmAnim = new tk2dAnimatedSprite[numberOfCharms];
			for (int i = 0; i < numberOfCharms; i++)
			{
				SCCharm[i] = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Quarks/CharmWithShine"), Vector3.zero, Quaternion.identity);
				charmAnim[i] = SCCharm[i].GetComponent<tk2dAnimatedSprite>();
				Radical.SetParent(SCCharm[i].transform, scObject.transform);
			}
			charmRotate1 = (float)UnityEngine.Random.Range(0, 360);
			charmRotate2 = (float)UnityEngine.Random.Range(0, 360);
		}
		for (int j = 0; j < numberOfCharms; j++)
		{
			// Between 0.2 and 0.3 s each charm grows from scale 0.4 to 0.5 and moves from (0, 32)
			// to its resting offset; after that it wobbles with a phase that depends on its index.
			if (SCCharmTimer < 0.3f)
			{
				SCCharm[j].transform.localScale = new Vector3(SCCharmTimer + 0.2f, SCCharmTimer + 0.2f, 1f);
				SCCharm[j].transform.localPosition = new Vector3(middlePosition[j].x * 10f * (SCCharmTimer - 0.2f), (middlePosition[j].y - 32f) * 10f * (SCCharmTimer - 0.2f) + 32f, 0.01f);
			}
			else
			{
				SCCharm[j].transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
				SCCharm[j].transform.localPosition = new Vector3(middlePosition[j].x + 2f * Mathf.Sin(charmRotate2 * (float)j / 2f), middlePosition[j].y + 8f * Mathf.Sin(charmRotate1 / (float)(j + 1) / 2f), -0.01f);
			}
		}
		charmRotate1 += Time.deltaTime * 10f;
		charmRotate2 -= Time.deltaTime * 20f;
	}

	/// <summary>
	/// Acts only on its first call: finds the CharmFloat1 to 6 objects and sends one at each
	/// spawned charm over the given time, 3 s for the slow attack or 0.5 s for the fast one.
	/// </summary>
	private void hackSCCharmAttack(float time)
	{
		if (SCAntiCharm == null)
		{
			SCAntiCharm = new GameObject[6];
			anticharmAnim = new tk2dAnimatedSprite[6];
			if (GameObject.Find("CharmFloat1") != null)
			{
				SCAntiCharm[0] = GameObject.Find("CharmFloat1");
				anticharmAnim[0] = SCAntiCharm[0].GetComponent<tk2dAnimatedSprite>();
			}
			if (GameObject.Find("CharmFloat2") != null)
			{
				SCAntiCharm[1] = GameObject.Find("CharmFloat2");
				anticharmAnim[1] = SCAntiCharm[1].GetComponent<tk2dAnimatedSprite>();
			}
			if (GameObject.Find("CharmFloat3") != null)
			{
				SCAntiCharm[2] = GameObject.Find("CharmFloat3");
				anticharmAnim[2] = SCAntiCharm[2].GetComponent<tk2dAnimatedSprite>();
			}
			if (GameObject.Find("CharmFloat4") != null)
			{
				SCAntiCharm[3] = GameObject.Find("CharmFloat4");
				anticharmAnim[3] = SCAntiCharm[3].GetComponent<tk2dAnimatedSprite>();
			}
			if (GameObject.Find("CharmFloat5") != null)
			{
				SCAntiCharm[4] = GameObject.Find("CharmFloat5");
				anticharmAnim[4] = SCAntiCharm[4].GetComponent<tk2dAnimatedSprite>();
			}
			if (GameObject.Find("CharmFloat6") != null)
			{
				SCAntiCharm[5] = GameObject.Find("CharmFloat6");
				anticharmAnim[5] = SCAntiCharm[5].GetComponent<tk2dAnimatedSprite>();
			}
			for (int i = 0; i < numberOfCharms; i++)
			{
				SCAntiCharm[i].GetComponent<AnticharmDoor>().attackTarget(SCCharm[i], time);
				if (!anticharmAnim[i].IsPlaying("acq_idle2"))
				{
					anticharmAnim[i].Play("acq_idle2");
				}
			}
		}
	}

	/// <summary>
	/// The timer runs at double speed. Each live charm and its attacker shake against each other
	/// with a shrinking amplitude until the timer reaches 1. Then both burst and are destroyed, the
	/// carried count goes down and delivered goes up, and the timer is halved.
	/// </summary>
	private void hackSCCharmGone()
	{
		SCCharmGoneTimer += Time.deltaTime * 2f;
		bool allCharmsGone = true;
		for (int i = 0; i < numberOfCharms; i++)
		{
			if (SCCharm[i] != null)
			{
				allCharmsGone = false;
				if (SCCharmGoneTimer < 1f)
				{
					if (!anticharmAnim[i].IsPlaying("acq_dead"))
					{
						anticharmAnim[i].Play("acq_dead");
					}
					if (!charmAnim[i].IsPlaying("DIE"))
					{
						charmAnim[i].Play("DIE");
						playFX("Sound/charmBloop2");
					}
					float goneSquared = SCCharmGoneTimer * SCCharmGoneTimer;
					float shake = 1f - goneSquared;
					SCCharm[i].transform.position = scObject.transform.position + middlePosition[i] + new Vector3(shake * 32f * Mathf.Cos(goneSquared * 1000f), 0f, 0f);
					SCAntiCharm[i].transform.position = scObject.transform.position + middlePosition[i] - new Vector3(shake * 32f * Mathf.Cos(goneSquared * 1000f), 0f, 0f);
				}
				else
				{
					burst[i * 2] = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BurstEffect"), SCCharm[i].transform.position, Quaternion.identity);
					burst[i * 2].GetComponent<BurstScript>().burstColor = Color.black;
					burst[i * 2 + 1] = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("BurstEffect"), SCCharm[i].transform.position, Quaternion.identity);
					burst[i * 2 + 1].GetComponent<BurstScript>().burstColor = Color.black;
					UnityEngine.Object.Destroy(SCCharm[i]);
					UnityEngine.Object.Destroy(SCAntiCharm[i]);
					playFX("Sound/Boing");
					SCCharmTimer = 0f;
					SCCharmAttackTimer = 0f;
					// Halving leaves the next charm about 0.25 s more of shaking, so the charms
					// pop one after another instead of all at once.
					SCCharmGoneTimer /= 2f;
					if (globals.charmCount > 0)
					{
						globals.charmCount--;
						globals.player.playerData.charmsCarry--;
						globals.player.playerData.charmsDelivered++;
					}
				}
			}
		}
		// The sequence ends once every charm entry compares equal to null.
		if (allCharmsGone)
		{
			playSCCharm = false;
			playSCCharmGone = false;
			SCCharmGoneTimer = 0f;
		}
	}

	/// <summary>
	/// The highest-numbered active crowd flag picks the scale and speed. The crowd slides left from
	/// 1024 units to the right of crowdPosition without stopping; at Crowd1's 1424 units per second
	/// it passes crowdPosition after about 0.72 s.
	/// </summary>
	private void hackCrowd()
	{
		if (playCrowd4)
		{
			crowdTimer -= Time.deltaTime * 1524f;
			base.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		else if (playCrowd3)
		{
			crowdTimer -= Time.deltaTime * 1724f;
			base.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
		else if (playCrowd2)
		{
			crowdTimer -= Time.deltaTime * 1924f;
			base.transform.localScale = new Vector3(2f, 2f, 2f);
		}
		else if (playCrowd1)
		{
			crowdTimer -= Time.deltaTime * 1424f;
			base.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		base.transform.position = new Vector3(crowdPosition.x + crowdTimer, crowdPosition.y, crowdPosition.z);
	}

	/// <summary>
	/// Fades both tutorial prompts in at 1 alpha per second, then clears their firstPrompt flags
	/// and stops.
	/// </summary>
	private void hackPlayPromptAD()
	{
		tk2dSprite promptA = GameObject.Find("Tut1_A(Clone)").GetComponent<tk2dSprite>();
		tk2dSprite promptD = GameObject.Find("Tut1_D(Clone)").GetComponent<tk2dSprite>();
		float num = promptA.color.a;
		if (num < 1f)
		{
			num += Time.deltaTime;
			promptA.color = new Color(1f, 1f, 1f, num);
			promptD.color = new Color(1f, 1f, 1f, num);
			return;
		}
		playPromptAD = false;
		TutorialPrompt promptAScript = GameObject.Find("Tut1_A(Clone)").GetComponent<TutorialPrompt>();
		TutorialPrompt promptDScript = GameObject.Find("Tut1_D(Clone)").GetComponent<TutorialPrompt>();
		promptAScript.firstPrompt = false;
		promptDScript.firstPrompt = false;
	}

	/// <summary>
	/// Turns off the forced run at the end, disables the input reset and saves the player data.
	/// </summary>
	private void hackStopRunning()
	{
		MobileInput catInput = GameObject.Find("Character").GetComponentInChildren<MobileInput>();
		catInput.forceRunAtEnd = false;
		catInput.disableReset = true;
		globals.player.saveData(false);
	}

	/// <summary>
	/// The sc character counts as facing right when its MobileInput direction flag is set.
	/// </summary>
	private void isSCFacingRight()
	{
		facingRight = false;
		if (scObject.GetComponentInChildren<MobileInput>().direction)
		{
			facingRight = true;
		}
	}
}
