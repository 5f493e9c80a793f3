/*
 * Runs one gluon enemy. Each frame it first snaps to the nearest floor or ceiling. It then either
 * runs the death logic, or picks one behaviour in priority order: finish a jump, dance for a
 * decoy, walk to a trap, snatch a quark from the cloud, back away from the character, or idle. The
 * state is a pair of strings, currentState and nextState, whose changes are animated with tk2d
 * clips. Many steps advance only inside animation-complete callbacks stored in
 * anim.animationCompleteDelegate, and each callback chains the next clip and sets flags that
 * Update reads. The raycast helper leaves floorPosition, ceilingPosition and wallPosition behind,
 * and later steps use them. Hits, nets and releases arrive through the public methods.
 */
using UnityEngine;
using System;

public class GluonScript : MonoBehaviour 
{
	/// <summary>
	/// A request for the sound named here is ignored until playFX(null) resets this to "NOTHING",
	/// so the same effect requested every frame is not restarted.
	/// </summary>
	private string currentSound = "NOTHING"; // used to check if the sound needs changing
	private tk2dAnimatedSprite anim;
	private tk2dCamera camera;
	private GameObject scObject; // reference to the character
	private GameObject quarkTarget; // the cloud object that the gluon wants to grab
	private GameObject deadEffect;
	private GameObject neck;
	private RaycastCharacterController sc; // reference to character's [Sc]ript
	private CloudObjectScript cloud;
	private QuarkCommander qc;
	private BoxCollider bc;
	
	private AudioSource fxPlayer; // this enemy's own fx player
	
	/// <summary>
	/// These strings double as animation suffixes: currentEqualsNext plays prefix+currentState (for
	/// example "gon_alert"), and playTransition looks for a clip named current+"to"+next.
	/// </summary>
	public string currentState = "alert";
	public string nextState = "alert";
	
	/// <summary>
	/// Used with innerDistance in checkVolume: between 256 and 1200 units the volume falls
	/// linearly, so a distance of 728 gives (1200-728)/944 = 0.5.
	/// </summary>
	private float outerDistance = 1200; // distance from the character where volume starts to taper off
	private float innerDistance = 256; // distance from the character where the volume is unchanged
	private float volumeLevel; // ranges from 0-1, multiplied by globals.soundLevel
	
	/// <summary>
	/// Countdown for the off-screen visibility poll in handleOffScreen: the first poll comes after
	/// 1 second, and later polls every 0.5 seconds.
	/// </summary>
	private float onScreenTimer = 1;
	
	private float idleTimer = 5; // play an idle animation when this timer reaches zero
		
	private float alertTimer = 3;
		
	private float minIdleTime = 2; // the minimum amount of time in seconds to idle for
		
	private float maxIdleTime = 4; // max idle time
	
	/// <summary>
	/// Left at 0, so any timer drawn from the alert range lasts between 0 and 1 second.
	/// </summary>
	private float minAlertTime;
	private float maxAlertTime = 1;
	
	private float minAttackTime = 2;
	private float maxAttackTime = 5;
	
	/// <summary>
	/// The trap flags are stages handled by goToTrap in the order trapFace, trapAlert, trapTravel.
	/// Each is set by a callback or a movement step, and all of them are cleared when the trap is
	/// dropped, triggered, or the gluon is netted.
	/// </summary>
	public bool trapForYou = false; // this enemy is blocking a trap line
	private GameObject trap; // the trap blocked by this enemy
	public bool trapFace = false; // make the enemy face the correct way
	public bool trapAlert = false; // alert them briefly, or not
	public bool trapTravel = false; // they're ready to travel to the trap
	public bool trapTrip = false;
	
	// Frame-by-frame control
	private float maxAttackVelocity = 500; // velocity at which they travel
	/// <summary>
	/// Together with attackAcceleration, walking speed grows by 10 per frame up to 100 units per
	/// second, so full speed is reached after 10 frames.
	/// </summary>
	private float maxRetreatVelocity = 100;
	private float attackAcceleration = 10; // smooths out movement on attack
	/// <summary>
	/// During an attack this grows by 5 per second: from 0 to 1 the neck extends, from 1 to 2 it
	/// grabs and retracts, and at 2 or more the attack ends, so each phase lasts 0.2 seconds.
	/// </summary>
	private float attackTimer;
	private float attackVelocity;
	private float retreatVelocity;
	private float leapHeight;
	
	/// <summary>
	/// Rerolled between 0.75 and 0.99 at death; it scales the size and rise of the dead effect.
	/// </summary>
	private float deadScale = 1;
	private float deadAlpha;
	private float deadY;
	
	// Target ranges
	private float targetRange3X = 1024;
	private float targetRange3Y = 768;
	/// <summary>
	/// Half-widths of the boxes that checkTargetRange tests around the cloud. Range 1 also needs
	/// the cloud on the gluon's open side with no wall in between.
	/// </summary>
	private float targetRange2X = 512;
	private float targetRange2Y = 512;
	private float targetRange1X = 64;
	private float targetRange1Y = 512;
	private float maxXDistanceFromStart = 512;
	
	// Indexes
	public int myGluonIndex; // index in gluonArray
	/// <summary>
	/// Both indexes are used only when a netted gluon that was already hit is carted off, to clear
	/// its slot in globals.gluonArray and remove it from globals.mCache.
	/// </summary>
	public int myEnemyIndex; // index in enemyArray	
	
	private string[] myAnimations;
	/// <summary>
	/// playTransition plays a clip for a state change only when the change's name appears here; any
	/// other change commits at once.
	/// </summary>
	private string[] myTransitions;
	private string[] myIdles;
	private string[] myAlertIdles;
	
	// Bools
	private bool idlePlaying = false; // check if between times of control
	private bool transitionPlaying = false;
	public bool isVisible = true;
	public bool isCaught = false;
	public bool isDead = false;
	public bool readyToAttack = false; // check before switching into an attack animation
	public bool isAttacking = false; // this gluon is currently attacking
	public bool isEating = false; // got the quark, hanging out
	public bool isFalling = false; // floating to the ground with no control
	public bool bob = false; // keep track of whether the gluon is bobbing away from a wall
	public bool attackStarted = false; // the gluon has started the attack animation
	public bool attackEnded = false;
	public bool atMax = false; // check if the quark has reached the farthest point of bob
	public bool isDancing = false;
	public bool floorBelow = false;
	public bool gotQuark = false;
	private bool turnAnimationExists = true;
	/// <summary>
	/// Updated by faceObject when facing the character and by checkIfOnScreen; retreat moves in the
	/// opposite direction.
	/// </summary>
	private bool scIsToTheRight;
	private bool facingRight; // replaces inverted rotation
	private bool addedSelfToCount;
	private bool targetInRange1;
	private bool targetInRange2;
	private bool targetInRange3;
	public bool jumpStarted = false;
	public bool jumpEnded = false;
	public bool isJumping = false;
	private bool hitBySC = false;
	
	private Vector3 quarkTargetPosition; // attack point
	private Vector3 vectorToTarget; // vector from me to my target
	private Vector3 vectorVelocity; // The actual velocity of our bad-selves
	private Vector3 targetPosition; // the farthest that the quark will bob away from the Sc
	private Vector3 startPosition; // the current position, which we'll take as 0 to optimize bobbing speed for all screen positions
	/// <summary>
	/// Reset to zero at the start of every raycast probe, so zero afterwards means that probe found
	/// no usable surface.
	/// </summary>
	private Vector3 wallPosition;
	private Vector3 jumpPosition;
	
	/// <summary>
	/// Written by theresAWallBetweenMeAndThisPosition whenever it accepts a surface below or above;
	/// jumpAway and dying read whatever the last probe left here.
	/// </summary>
	private Vector3 floorPosition;
	private Vector3 ceilingPosition;
	
	public bool flipped = false;
	public bool isOnScreen;
	public bool onFloor = true;
	
	/// <summary>
	/// The logical position, written back to the transform while on screen. Vector3.zero means "not
	/// yet placed", which triggers the one-time snap in Update.
	/// </summary>
	private Vector3 realPosition = Vector3.zero;
	
	public int hitPoints;
	
	public int quarkColor = 0;
	public Color[] quarkColors;
	public Color gluonColor;
	
	public int cloudToAttack;
	public string cloudString;
	
	public string enemyType;
	public string prefix;
	
	// Use this for initialization
	void Start () 
	{
		// Each gluon gets its own source so its volume can follow its own distance from the
		// character.
		fxPlayer = gameObject.AddComponent<AudioSource>();
		fxPlayer.volume = globals.soundLevel;	
		
		// Needs scene objects named Character, CloudObject and Camera.
		scObject = GameObject.Find("Character");
		sc = (RaycastCharacterController)scObject.GetComponent(typeof(RaycastCharacterController));
		anim = (tk2dAnimatedSprite)GetComponent(typeof(tk2dAnimatedSprite));
		qc = GameObject.Find("Character").GetComponentInChildren<QuarkCommander>();
		
		cloud = null;
		cloud = GameObject.Find("CloudObject").GetComponent<CloudObjectScript>();
		
		bc = GetComponent<BoxCollider>();
		
		camera = GameObject.Find("Camera").GetComponentInChildren<tk2dCamera>();
		
		// Palette read through quarkColors by quarkColor index, in the order R, B, G, Y; channel
		// values are written on a 0–255 scale and divided down to 0–1.
		Color Y = new Color(255/255f,255/255f,115/255f,255/255f);
		Color B = new Color(128/255f,164/255f,255/255f,255/255f);
		Color G = new Color(157/255f,255/255f,32/255f,255/255f);
		Color R = new Color(255/255f,128/255f,128/255f,255/255f);

		quarkColors = new Color[4] {R,B,G,Y};
		
		
		// ENEMY TYPES
		enemyType = "GLUON";
		prefix = "gon_";
		hitPoints = 1;
		
		// A white gluon picks any cloud when it attacks; a coloured one only attacks the cloud at
		// its own index.
		if (quarkColor == globals.NoQ)
		{
			gluonColor = Color.white;
		}
		else
		{
			gluonColor = quarkColors[quarkColor];
			cloudToAttack = quarkColor;
		}
		
		// The neck is a child sprite that attack() stretches toward the target. It starts almost
		// zero-sized and takes the body colour.
		neck = (GameObject)Instantiate(Resources.Load("Enemies/GluonNeck"),transform.position,Quaternion.identity);
		neck.transform.parent = this.transform;
		neck.transform.localScale = new Vector3(0.01f,0.005f,1);
		neck.GetComponent<tk2dSprite>().color = gluonColor;

		// Gravity stays off while the gluon is alive because movement goes through realPosition;
		// dying turns gravity on.
		rigidbody.useGravity = false;
		
		// Animations
		myAnimations = new string[] {"alert","dead","down","alert","f","jump","walk","walkb","turn","dropbottom","dropdown","droptop","dropup","grabbottom","grabdown","grabtop","grabup","holdbottom","holddown","holdtop","holdup","holdbottomloop","holddownloop","holdtoploop","holduploop"};
		
		// 0-alerttodown, 1-downtof, 2 - downtojump, 3- ftoalert, 4-ftodown,5- ftodownquick
		myTransitions = new string[] {"alerttodown","downtof","downtojump","ftoalert","ftodown","ftodownquick"};
		
		// Idle animations
		myIdles = new string[] {"idle1","idle2"};
		myAlertIdles = new string[] {"idle1","idle2"};
		
		turnAnimationExists = true;
		
		anim.Play();
		
		resetIdleTimer();
		resetAlertTimer();
		
		anim.color = gluonColor;
		
		deadEffect = null;
		
	}
	
	void checkVolume()
	{
		// Maps the distance to the character onto 0–1: full volume inside innerDistance, silence
		// beyond outerDistance, and a straight line in between.
		float distance = (scObject.transform.position-transform.position).magnitude;
		
		if (distance < innerDistance)
			volumeLevel = 1;
		else if (distance > outerDistance)
			volumeLevel = 0;
		else
		{
			volumeLevel = ((outerDistance-distance)/(outerDistance-innerDistance));	
		}	
		
	}
	
	void playFX(string sound)
	{
		// Nothing happens before the game starts, so currentSound is not updated then either.
		if (globals.gameStarted)
		{
			fxPlayer.volume = globals.soundLevel*volumeLevel;
			// A null sound is a stop request: only a looping clip is stopped, and clearing
			// currentSound lets the next named sound play.
			if (sound == null)
			{
				if (fxPlayer.loop)
				{
					fxPlayer.Stop();
					fxPlayer.loop = false;
				}
				currentSound = "NOTHING";
			}
			else
			{
				bool play = true;
				if (currentSound.Equals(sound))
				{
					play = false;
				}
				else
				{
					fxPlayer.loop = false;
					AudioClip soundLoaded;
					if (sound == "GRAB")
					{
						// Integer Random.Range excludes its upper bound, so one of three grab
						// clips is chosen, with suffixes 00, 01 or 02.
						soundLoaded = (AudioClip)Resources.Load("Sound/Effects/Animal/GLU_grab_0"+UnityEngine.Random.Range(0,3));
					}
					
					else if (sound == "JUMP")
					{
						soundLoaded = (AudioClip)Resources.Load("Sound/Effects/Animal/GLU_jump");
					}
					
					else if (sound == "SQUISH")
					{
						soundLoaded = (AudioClip)Resources.Load("Sound/Effects/Animal/GLU_jumpland");
					}
					
					else if (sound == "LAND")
					{
						soundLoaded = (AudioClip)Resources.Load("Sound/Effects/Animal/GLU_slurp");
					}
					
					else if (sound == "WALK")
					{
						soundLoaded = (AudioClip)Resources.Load("Sound/Effects/Animal/GLU_walk");
						// The volume set above already includes distance, and walking is halved
						// again: a soundLevel of 1 at volumeLevel 0.5 gives 0.25.
						fxPlayer.volume *= 0.5f;
						fxPlayer.loop = false;
					}
					
					else
					{
						// An unknown name loads nothing and leaves currentSound unchanged.
						soundLoaded = null;
						play = false;
					}
					
					if (play && soundLoaded != null)
					{
						Debug.Log("playing "+sound);
						currentSound = sound;
						// The pitch is this factor raised to a random integer power from 0 to 4;
						// power 2, for example, gives about 1.122.
						fxPlayer.pitch = Mathf.Pow(1.05946f,UnityEngine.Random.Range(0,5));
						
						// Every recognised sound above sets loop to false, so playback takes the
						// one-shot path, where Stop first cuts off any clip still playing.
						if (fxPlayer.loop)
						{
							fxPlayer.clip = soundLoaded;
							fxPlayer.Play();
						}
						else
						{
							fxPlayer.Stop();
							fxPlayer.PlayOneShot(soundLoaded);
						}
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Volume is updated first so that sounds triggered later this frame use the current
		// distance.
		checkVolume();
		
		// Handles a colour assigned after Start, while gluonColor is still white: quarkColor is
		// mapped to an enemyType and the body and neck are recoloured. An unmatched colour resets
		// to NoQ, so this block does not run again.
		if (quarkColor != globals.NoQ && gluonColor == Color.white)
		{
			Debug.Log("Trying to change their color to "+quarkColor);
			if (quarkColor == globals.UpQ) enemyType = "GLUON_U";
			else if (quarkColor == globals.DownQ) enemyType = "GLUON_D";
			else if (quarkColor == globals.TopQ) enemyType = "GLUON_T";
		    else if (quarkColor == globals.BottomQ) enemyType = "GLUON_B";
			else
            {
                enemyType = "GLUON";
                quarkColor = globals.NoQ;
            }

            if (quarkColor != globals.NoQ)
            {
			    gluonColor = quarkColors[quarkColor];
			    cloudToAttack = quarkColor;
			    anim.color = gluonColor;
				neck.GetComponent<tk2dSprite>().color = gluonColor;
            }
			else
			{
				gluonColor = Color.white;
				neck.GetComponent<tk2dSprite>().color = gluonColor;
			}
		}
		
		// One-time placement: on the first frame the transform is away from the origin while
		// realPosition is still zero, the gluon snaps to the nearest floor or ceiling and that
		// spot becomes startPosition.
		if (transform.position != Vector3.zero && realPosition == Vector3.zero)
		{
			amIOnTheFloorOrCeiling();
			startPosition = realPosition;
			transform.position = realPosition; // put me where I'm supposed to be straight away!!
		}
		
		if (globals.gameStarted && !globals.paused)
		{
			// A gluon that has been hit, is falling or is dead runs only the death logic.
			// On-screen behaviour writes realPosition back each frame; off-screen gluons are not
			// moved.
			if (hitBySC || isFalling || isDead)
			{
				dying();
			}
			else if (isOnScreen)
			{
				handleOnScreen();
				transform.position = realPosition;
			}	
			else
			{
				handleOffScreen();
			}
		}
	}
	
	private void amIOnTheFloorOrCeiling()
	{
		// Get me nearest points of wall
		
		bool floor = false;
		bool ceiling = false;
		// Tests columns at offsets 0, +1, −1 and so on up to ±5 tiles, stopping at the first
		// column with a flat surface within 512 units below or above. Each successful probe also
		// stores floorPosition or ceilingPosition.
		for (int i = 0; !floor && !ceiling && i <= 5; ++i)
		{
			floor = theresAFlatSurfaceBelowMe(transform.position + new Vector3((float)(globals.tileSize*i),0,0));
			ceiling = theresAFlatSurfaceAboveMe(transform.position + new Vector3((float)(globals.tileSize*i),0,0));
		
			if (!floor && !ceiling)
			{
				floor = theresAFlatSurfaceBelowMe(transform.position + new Vector3((float)(globals.tileSize*-i),0,0));
				ceiling = theresAFlatSurfaceAboveMe(transform.position + new Vector3((float)(globals.tileSize*-i),0,0));
			}
		}
		
		
		// When only one surface is found it wins. When both turn up in the same column the nearer
		// one wins, so a floor 40 below and a ceiling 300 above gives the floor.
		if (floor && !ceiling)
		{
			onFloor = true;
			realPosition = floorPosition;
		}
		else if (ceiling && !floor)
		{
			onFloor = false;
			realPosition = ceilingPosition;
		}
		else if (!ceiling && !floor)
		{
			// we don't have a floor or ceiling close to us, we'll assume the one we spawned on is correct
			realPosition = transform.position;
		}
		else
		{
			// There's a ceiling and a floor close by, choose the nearest
			float distFromFloor = (transform.position - floorPosition).magnitude;
			float distFromCeiling = (transform.position -ceilingPosition).magnitude;
			
			if (distFromFloor < distFromCeiling)
			{
				onFloor = true;
				realPosition = floorPosition;
			}
			else
			{
				onFloor = false;
				realPosition = ceilingPosition;
			}
		}
		
		// A ceiling gluon hangs upside down, so its sprite, neck and collider are mirrored
		// vertically.
		if (!onFloor)
		{
			flipBoxCollider();
		}
	}
	
	public bool theresAFlatSurfaceAboveMe(Vector3 pos)
	{
		bool answer = false;
		// Casts 512 units straight up and accepts only a flat hit; a true result also leaves
		// wallPosition and ceilingPosition set from that hit.
		float radius = 512;
	
		answer = theresAWallBetweenMeAndThisPosition(pos,pos+new Vector3(0,radius,0),true);
		
		return answer;
	}

	public bool theresAFlatSurfaceBelowMe(Vector3 pos)
	{
		bool answer = false;
		// Casts 512 units straight down and accepts only a flat hit; a true result also leaves
		// wallPosition and floorPosition set from that hit.
		float radius = 512;
		
		answer = theresAWallBetweenMeAndThisPosition(pos,pos-new Vector3(0,radius,0),true);
		
		return answer;
	}
	
	
	private bool theresAWallBetweenMeAndThisPosition(Vector3 startPos, Vector3 otherPos, bool mustBeFlat)
	{
		// The ray origin moves 10 units up on the floor or down on the ceiling. The shift follows
		// the current onFloor, not the direction of the ray.
		Vector3 startPosition = startPos;
		if (onFloor)
		{
			startPosition = startPosition + new Vector3(0,10,0);
		}
		else
		{
			startPosition = startPosition - new Vector3(0,10,0);
		}
		Vector3 delta = otherPos - startPosition;
		float distance = delta.magnitude;
		wallPosition = Vector3.zero;
		bool flatSurface = false;
		bool foundWall = false;
		RaycastHit hit = new RaycastHit() ;
		// Only colliders tagged breakableTile, unBreakableTile or Floor are considered, and the
		// nearest one is kept; 99999 is a "no hit" value tested below.
		float closest = 99999;
			
		foreach (RaycastHit hit2 in Physics.RaycastAll(startPosition, delta, distance)) 
        {
			if (hit2.collider.tag.Equals("breakableTile")||(hit2.collider.tag.Equals("unBreakableTile")||(hit2.collider.tag.Equals("Floor"))))
			{
				if (hit2.distance < closest)
				{
					closest = hit2.distance;
					hit = hit2;
				}
			}
		}
		
		// A hit whose transform sits exactly at the end point is treated as no hit.
		if (closest < 99998 && hit.transform.position != otherPos)
		{
			// Unbreakable tiles always count as flat and report their centre.
			if (hit.collider.tag.Equals("unBreakableTile"))
			{
				flatSurface = true;
				foundWall = true;
				wallPosition = new Vector3(hit.collider.gameObject.transform.position.x,hit.collider.gameObject.transform.position.y,transform.position.z);
			}
			else if (hit.collider.tag.Equals("Floor"))
			{
				// For Floor colliders, y is the collider's top minus half a tile, so after the
				// half-tile step below floorPosition lands on the top edge. A centre at 100 with
				// height 64 and tile size 64 gives a wall at 100 and a floor at 132.
				flatSurface = true;
				foundWall = true;
				wallPosition = new Vector3(startPos.x,hit.transform.position.y+hit.collider.bounds.size.y/2-globals.tileSize/2,transform.position.z);
			}
			else if (hit.collider.tag.Equals("breakableTile"))
			{
				// Breakable tiles always block, but count as flat only for type 1, for types 10–20
				// on upward casts, and for types 4–8 or 23–27 on downward casts.
				foundWall = true;
				IndividualTile tile = hit.collider.gameObject.GetComponent<IndividualTile>();
				if (tile)
				{
					int type = tile.type;
													
					if (type == 1) flatSurface = true;
					else if (delta.y > 0 && type >= 10 && type <= 20) flatSurface = true;
					else if (delta.y < 0)
						if (type >= 4 && type <= 8 || type >= 23 && type <= 27) flatSurface = true;
				
					if (!mustBeFlat || mustBeFlat && flatSurface)
						wallPosition = new Vector3(hit.collider.gameObject.transform.position.x,hit.transform.position.y,transform.position.z);
				}
			}
			else
			{
				Debug.Log("There's a "+hit.collider.tag+" between me and that");
				return false;
			}
			
			// An accepted surface sits half a tile from the tile centre: ceilingPosition lies
			// below it for upward casts, and floorPosition lies above it otherwise. A non-flat hit
			// with mustBeFlat returns false and leaves both positions untouched.
			if (!mustBeFlat || mustBeFlat && flatSurface)
			{
				// Adjust height
				if (delta.y > 0) ceilingPosition = wallPosition - new Vector3(0, globals.tileSize/2,0);
				else floorPosition = wallPosition + new Vector3(0,globals.tileSize/2,0);
			
				return true;
			}
			else
				return false;
		}
		return false;
	}
	
	private void handleOnScreen()
	{
		// Ranges are measured to the cloud object, not to the character.
		checkTargetRange(cloud.gameObject);
		
		// The branch order sets priority: an ongoing jump, then the decoy, then trap duty, then
		// attacking, then alert, then idling.
		if (jumpStarted)
		{
			jumpAway();
		}
		else if (globals.decoyOn)
		{
			// Ignore everything else
			if (!anim.IsPlaying(prefix+"dance"))
			{
				// While globals.decoyOn is set the gluon only dances, and its state is pinned to
				// alert so no transition starts.
				anim.Play(prefix+"dance");
			}
			currentState = "alert";
			nextState = "alert";
		}
		else if (trapForYou) // we should walk to a trap
		{
			// Check if a trap exists
			if (trap == null)
			{
				// check if there's a new trap to block
				if (trapFace == false)
				{
					// Claiming the trap clears globals.trap and globals.trapOn, so any gluon
					// checking later finds no trap to take.
					if (globals.trapOn && globals.trap != null)
					{
						Debug.Log("Gluon just assigned a trap");
						trap = globals.trap;
						globals.trap = null;
						globals.trapOn = false;
					}
					
					Debug.Log("Got trap");
				}
			}
			else if (trap.GetComponent<BaseScript>().tripped && !trapTravel)
			{
				// Aah don't bother with this trap anymore
				Debug.Log("Someone else tripped it");
				// If the trap was tripped before this gluon set off toward it, all trap state is
				// dropped and the gluon goes back to idling.
				trapForYou = false;
				trapFace = false;
				trapAlert = false;
				trapTravel = false;
				trap = null;
				GetComponent<EnemyScript>().hasBeenAssignedTrap = false;
				transitionPlaying = false;
				asleep();
				currentEqualsNext();
				Debug.Log("Someone else tripped this trap so settin trap to null");
			}
			else // Go to the trap
			{
				Debug.Log("going to trap");
				goToTrap();
			}
		}
		else if (targetInRange1 || isAttacking || isEating)
		{
			attack(); 
		}
		else if (targetInRange2)
		{
			alert(); // maintain a gluon-length distance away
		}
		else
		{
			asleep();
		}
			
		playTransition();
	}
	
	private void asleep()
	{
		// A gluon holding a quark keeps feasting; otherwise it aims for state f and counts down
		// toward an idle clip.
		if (gotQuark) feast();
		else
		{
			nextState = "f";
			checkIdle();
		}
	}
	
	private void goToTrap()
	{
		Debug.Log("On my way to the trap");
		
		// Only one stage runs per frame, and each runs only after the previous flag is set.
		if (!trapFace)
		{
			// face the trap
			Debug.Log("FACE TRAP");			
			if (!transitionPlaying)
			{
				faceObject(trap);
			}
		}
		else if (!trapAlert)
		{
			// alert
			Debug.Log("ALERT TRAP");
			// doneTrapAlert sets trapAlert when this clip finishes.
			if (!anim.IsPlaying(prefix+"ftoalert"))
			{
				anim.Play(prefix+"ftoalert");
				transitionPlaying = true;
				anim.animationCompleteDelegate = doneTrapAlert;
			}
		}
		else if (!trapTravel)
		{
			// A floor gluon walks to the trap. A ceiling gluon drops onto the trap's position
			// through jumpAway, with floorPosition replaced by that spot, and toLand then sets
			// trapTravel.
			if (onFloor)
			{
				// walk to the trap
				Debug.Log("TRAVELLING TO TRAP - FLOOR");
				walkToTrap();
			}
			else
			{
				wallPosition = new Vector3(trap.transform.position.x,trap.transform.position.y,transform.position.z);
				floorPosition = wallPosition;
				jumpAway();
				Debug.Log("TRAVELLING TO TRAP - CEILING");
			}
		}
		else // trap on trigger time
		{
			// Set onFloor to true
			onFloor = true;
			// At the trap the gluon is forced upright, plays the trap clip, triggers the trap and
			// marks itself dead. doneTrapDead later clears the flags and sets hitBySC.
			flipBoxCollider();
			
			// looks done
			Debug.Log("MADE IT TO TRAP TRIGGER");
			if (!anim.IsPlaying(prefix+"trap"))
			{
				anim.Play(prefix+"trap");
				transitionPlaying = true;
				anim.animationCompleteDelegate = doneTrapDead;
			}
			if (trap != null && trap.GetComponent<BaseScript>() != null)
				trap.GetComponent<BaseScript>().trigger();
			
			isDead = true;
		}
		
	}
	
	private void doneTrapAlert(tk2dAnimatedSprite sprite, int clipId)
	{
		trapAlert = true;

	}
	
	private void doneTrapDead(tk2dAnimatedSprite sprite, int clipId)
	{
		// make it dead
		transitionPlaying = false;
		isAttacking = false;
		isEating = false;
		trapTravel = false;
		trapFace = false;
		trapAlert = false;
		neck.GetComponent<tk2dSprite>().color = Color.clear;
		neck.transform.localScale = new Vector3(0.5f,0.01f,1);
		hitPoints = 0;
		hitBySC = true;
	}
	
	private void walkToTrap()
	{
		if (!anim.IsPlaying(prefix+"walkb"))
		{
			anim.Play(prefix+"walkb");
			anim.animationCompleteDelegate = null;
		}
		
		// Get distance from trap
		float direction = 1;
		// The gluon counts as arrived within 5 units horizontally. Otherwise it speeds up the same
		// way retreat does, covering about 1.7 units a frame at 100 units per second and 60 fps.
		// Unlike retreat, it does not probe for walls or holes.
		float distance = trap.transform.position.x-transform.position.x;
		if (distance < 0) direction = -1;
		
		if (Mathf.Abs(distance) < 5)
		{
			// We got there.
			trapTravel = true;
		}
		else
		{
		
			retreatVelocity += attackAcceleration;
			if (retreatVelocity > maxRetreatVelocity)
			{
				retreatVelocity = maxRetreatVelocity;
			}
	
			realPosition.x += direction*retreatVelocity*Time.deltaTime;
		}
		
		
	
	}
	
	private void alert()
	{	
		if (gotQuark) feast();
		else
		{
			// The gluon always turns toward the character first.
			faceObject(scObject);
			
			// Entering alert only sets nextState and stops any looping sound; the behaviour below
			// runs on later frames, once the state has committed.
			if (!currentState.Equals("alert"))
			{
				nextState = "alert";
				playFX(null);
			}
			else
			{
				// While the player crouches, the gluon backs away instead of jumping.
				if ((globals.crouchPressed || globals.crouchForced) && !jumpStarted)
				{
					retreat();
				}
				else
				{
					if (jumpStarted) jumpAway();
					else
					{
						if (onFloor)
						{
							float jumpDistance = 512;
							
							// On the floor, a flat ceiling within 512 units above (which also
							// fills ceilingPosition) makes the gluon jump to it; otherwise it
							// backs away.
							bool wallNearby = theresAFlatSurfaceAboveMe(transform.position);
							
							if (wallNearby)
							{
								if (wallPosition != Vector3.zero)
								{
									jumpAway();
								}
								else
								{
									retreat();
								}
							}
							else
							{
								retreat();
							}
							
						}
						else
						{
							// A ceiling gluon only keeps facing the character and idles.
							faceObject(scObject);
							playFX(null);
							checkIdle();	
							
						}
					}
					
				}
			}
		}
	}
	
	private void retreat()
	{
		// The gluon moves only while it faces the character, walking backward away from it;
		// otherwise it turns first.
		if (facingRight == scIsToTheRight)
		{
			if (!anim.IsPlaying(prefix+"walkb"))
			{
				anim.Play(prefix+"walkb");
				playFX("WALK");
			}
			
			float direction = 1;
			float footHeightToCheck = 10;
			if (scIsToTheRight) direction = -1; // retreating
			if (!onFloor) footHeightToCheck = -footHeightToCheck;
			
			bool goFlag = true;
			
			// Probes a point half the collider width ahead, 10 units past the feet (upward on the
			// floor, downward on the ceiling). Any wall along that short line stops the step.
			if (theresAWallBetweenMeAndThisPosition(transform.position,transform.position+new Vector3(collider.bounds.size.x/2*direction,footHeightToCheck,0),false))
			{
				goFlag = false;
			}
			
			if (onFloor)
			{
				// The step also needs a flat surface within 512 units past the probe point and a
				// height change of at most 60 units. That probe rewrites wallPosition, which the
				// height check then reads, so a drop of 64 below stops the gluon.
				if (!theresAFlatSurfaceBelowMe(transform.position + new Vector3(collider.bounds.size.x/2*direction,footHeightToCheck,0)))
				{
					// There is a hole or wall where we're supposed to walk
					goFlag = false;
				}
				else if (Mathf.Abs(wallPosition.y-transform.position.y) > 60)
				{
					// That's steep, don't walk up it
					goFlag = false;
				}
			}
			else
			{
				if (!theresAFlatSurfaceAboveMe(transform.position + new Vector3(collider.bounds.size.x/2*direction,footHeightToCheck,0)))
				{
					// There is a hole or wall where we're supposed to walk
					goFlag = false;
				}
				else if (Mathf.Abs(wallPosition.y-transform.position.y) > 60)
				{
					// That's steep, don't walk up it
					goFlag = false;
				}
			}
			
			
			if (goFlag)
			{
				// Speed builds by 10 per frame up to maxRetreatVelocity and is never reset here,
				// so later retreats start at full speed.
				retreatVelocity += attackAcceleration;
				if (retreatVelocity > maxRetreatVelocity)
				{
					retreatVelocity = maxRetreatVelocity;
				}
	
				realPosition.x += direction*retreatVelocity*Time.deltaTime;
			}
		}
		else
		{
			faceObject(scObject);
		}
	}	
		
	private void jumpAway()
	{
		// The first call only plays ftodown and chains toJump, then downtojump, then toFly;
		// movement waits until toFly sets isJumping.
		if (!jumpStarted)
		{
			if (!anim.IsPlaying(prefix+"ftodown"))
			{
				anim.Play(prefix+"ftodown");
				transitionPlaying = true;
				anim.animationCompleteDelegate = toJump;
			}
			
			// The target is whichever surface the last probe cached: alert's upward probe fills
			// ceilingPosition, and goToTrap overwrites floorPosition.
			if (onFloor) jumpPosition = ceilingPosition;
			else jumpPosition = floorPosition;
			
			jumpStarted = true;
			
		}
		else if (isJumping)
		{
			if (!jumpEnded)
			{
			
				// Moves at 2048 units per second toward the target, so a 512-unit jump takes 0.25
				// seconds.
				Vector3 deltaPosition = (jumpPosition-realPosition).normalized*2048*Time.deltaTime;
				realPosition = realPosition + deltaPosition;
				
				// The jump ends once the target height is reached or passed in the direction of
				// travel. The gluon snaps there, swaps onFloor and mirrors, then the clips run
				// jumptodown, toLand, downtof and doneJumping.
				if (onFloor && realPosition.y >= jumpPosition.y || !onFloor && realPosition.y <= jumpPosition.y)
				{
					playFX("LAND");
					onFloor = !onFloor;
					realPosition = jumpPosition;
					
					flipBoxCollider();
				
					
					if (!anim.IsPlaying(prefix+"jumptodown"))
					{
						anim.Play(prefix+"jumptodown");
						transitionPlaying = true;
						anim.animationCompleteDelegate = toLand;
					}
					jumpEnded = true;
				}
			}
		}	
	}
	
	private void toJump(tk2dAnimatedSprite sprite, int clipId)
	{
		if (!anim.IsPlaying(prefix+"downtojump"))
		{
			playFX("JUMP");
			anim.Play(prefix+"downtojump");
			transitionPlaying = true;
			anim.animationCompleteDelegate = toFly;
		}
	}
	
	/// <summary>
	/// transitionPlaying stays true through the flight so playTransition cannot start another clip
	/// mid-jump.
	/// </summary>
	private void toFly(tk2dAnimatedSprite sprite, int clipId)
	{
		transitionPlaying = true;
		isJumping = true;
		
	}
	
	private void toLand(tk2dAnimatedSprite sprite, int clipId)
	{
		if (!anim.IsPlaying(prefix+"downtof"))
		{
			playFX("LAND");
			
			// For a gluon dropping onto a trap, landing counts as arriving.
			if (trapForYou && trapFace && trapAlert) trapTravel = true;
			
			anim.Play(prefix+"downtof");
			transitionPlaying = true;
			anim.animationCompleteDelegate = doneJumping;
		}	
	}
	
	/// <summary>
	/// Clearing these flags hands control back to the normal branches of handleOnScreen.
	/// </summary>
	private void doneJumping(tk2dAnimatedSprite sprite, int clipId)
	{
		isJumping = false;
		jumpStarted = false;
		jumpEnded = false;
		transitionPlaying = false;
	}
	
	/// <summary>
	/// Mirrors the sprite, neck and collider together. The sign of the collider's centre y guards
	/// each branch, so repeated calls with the same onFloor change nothing. flipped records the
	/// mirrored state for dying.
	/// </summary>
	private void flipBoxCollider()
	{
		Debug.Log("flipping box collider");
		if (onFloor)
		{
			if (bc.center.y < 0)
			{
				anim.FlipY();
				neck.GetComponent<tk2dSprite>().FlipY();
				bc.center = new Vector3(bc.center.x,Mathf.Abs(bc.center.y),bc.center.z);
				flipped = false;
			}
		}
		else // !onFloor
		{
			if (bc.center.y > 0)
			{
				anim.FlipY();
				neck.GetComponent<tk2dSprite>().FlipY();
				bc.center = new Vector3(bc.center.x,-Mathf.Abs(bc.center.y),bc.center.z);
				flipped = true;
			}
		}
	}
	
	/// <summary>
	/// Runs when ftodown finishes; attack() starts advancing attackTimer on the next frame.
	/// </summary>
	private void beginAttack(tk2dAnimatedSprite sprite, int clipId)
	{
		attackStarted = true;
		transitionPlaying = false;
	} 
	
	/// <summary>
	/// Loops the hold clip and clears the attack flags; with gotQuark still set, every later branch
	/// sends the gluon to feast.
	/// </summary>
	private void holdingQuark(tk2dAnimatedSprite sprite, int clipId)
	{
		if (!anim.IsPlaying(prefix+"hold"+cloudString+"loop"))
		{
			anim.Play(prefix+"hold"+cloudString+"loop");
			isAttacking = false;
			attackStarted = false;
			attackEnded = false;
		}
		transitionPlaying = false;
	}
	
	private void attack()
	{
		// An attack needs a quark target other than the character; otherwise the gluon acquires
		// one first.
		if (!gotQuark && (quarkTarget == null || quarkTarget.Equals(scObject)))
		{
			// Don't have a target yet
			acquireQuarkTarget();
			
			// With no usable target the attack is cancelled back to alert. Either way this frame
			// ends, so any attack begins on a later frame.
			if (quarkTarget == null || quarkTarget.Equals(scObject))
			{
				// Don't do it, the target is SC or doesn't exist - at least not yet
				attackStarted = false;
				isAttacking = false;
				neck.GetComponent<tk2dSprite>().color = Color.clear;
				nextState = "alert";
				playTransition();
				
				return;
				
			}
			
			return;
		}
		if (gotQuark && !isAttacking) feast();
		else if (!isAttacking) // Ok! We have a target - make sure we've already played the 'jump down' animation
		{
			// isAttacking is set before the clip so this branch runs only once; beginAttack then
			// sets attackStarted.
			isAttacking = true;
			if (!anim.IsPlaying(prefix+"ftodown"))
			{
				playFX("SQUISH");
				anim.Play(prefix+"ftodown");
				transitionPlaying = true;
				anim.animationCompleteDelegate = beginAttack;
			}
		}
		else if (!attackEnded)
		{
			if (quarkTarget != null && !quarkTarget.Equals(scObject))
			{
				// The target position is reread every frame so the neck follows a moving quark.
				quarkTargetPosition = quarkTarget.transform.position;
				vectorToTarget = quarkTargetPosition - realPosition;
			}
			
			if (!attackStarted)
				attackTimer = 0.0f;
			else if (attackStarted)
			{
				neck.GetComponent<tk2dSprite>().color = gluonColor;
				Debug.Log("Neck should be gluon color a="+gluonColor.a);
				attackTimer += Time.deltaTime*5;
				
				// Extension: the neck length is distance/512 times t squared, so 256 units at t =
				// 0.5 gives 0.125. The rotation is the angle from straight down, turned toward
				// whichever side the target lies on.
				if (attackTimer < 1)
				{
					neck.transform.localScale = new Vector3(0.5f,(vectorToTarget.magnitude/512f)*attackTimer*attackTimer,1);
				
					float xToFace = -1;
					if (vectorToTarget.x > 0) xToFace = 1;
				
					neck.transform.localRotation = Quaternion.AngleAxis(Vector3.Angle(vectorToTarget,Vector3.down),Vector3.forward*xToFace);
				}
				else if (attackTimer >= 1 && attackTimer < 2)
				{
					// You got the thing
					
					if (!gotQuark && cloudToAttack != globals.NoQ)
					{
						// During the grab phase one quark is removed from the cloud, only once
						// because gotQuark guards it, and only if the target carries a
						// CloudQuarkScript. Retraction mirrors extension with (2 − t) squared.
						CloudQuarkScript cqs = quarkTarget.GetComponentInChildren<CloudQuarkScript>();
						if (cqs != null)
						{
							cloud.removeQuarkFromCloud(cloudToAttack);
							gotQuark = true;
							playFX("GRAB");
						}
					}
					
					neck.transform.localScale = new Vector3(0.5f,(vectorToTarget.magnitude/512f)*(2-attackTimer)*(2-attackTimer),1);
				}
				else
				{
					// Without a quark the gluon returns to alert at once; with one, later frames
					// fall through to the grab clip below.
					attackEnded = true;

					if (!gotQuark)
					{
						isAttacking = false;
						attackStarted = false;
						nextState = "alert";
						playFX("LAND");
						currentEqualsNext();
					}
				}
			}
		}
		else
		{
			// The grab clip plays once, and holdingQuark then switches to the hold loop.
			if (!anim.IsPlaying(prefix+"grab"+cloudString))
			{
				anim.Play(prefix+"grab"+cloudString);
				anim.animationCompleteDelegate = holdingQuark;
			}
		}
	}
	
	private void feast()
	{
		isAttacking = false;
		// The IsPlaying checks stop the grab from restarting while grabbing or already holding;
		// the neck is hidden.
		if (!anim.IsPlaying(prefix+"grab"+cloudString) && !anim.IsPlaying(prefix+"hold"+cloudString+"loop"))
		{
			playFX("SQUISH");
			anim.Play(prefix+"grab"+cloudString);
			anim.animationCompleteDelegate = holdingQuark;
			neck.GetComponent<tk2dSprite>().color = Color.clear;
		}
	}
	
	private void chooseQuarkTarget()
	{
		int numAvailableQuarks = 0;
		GameObject availableQuark;
		int[] availableQuarks = new int[(int)globals.qTypes.TOTAL];
		
		for (int i = 0; i < (int)globals.qTypes.TOTAL; ++i)
		{	
			Debug.Log("GLUON SNATCH : i="+i);
		
			// A cloud index counts as available when the global count and the cloud's count are
			// both positive and the cloud's topmost slot holds an object.
			if (globals.quarkCount[i] > 0 && cloud.numberOfQuarksInCloud[i] > 0)
			{
				if (cloud.QuarkObjectsInCloud[i][cloud.numberOfQuarksInCloud[i]-1] != null)
				{
					availableQuark = cloud.QuarkObjectsInCloud[i][cloud.numberOfQuarksInCloud[i]-1];

					Debug.Log("There are "+numAvailableQuarks+" quarks");
					
					availableQuarks[numAvailableQuarks++] = i;
				}
				else
				{
					Debug.Log("That thing is null");
				}
				
			}
			else
			{
				Debug.Log("Not enough quarks in this cloud");
			}
		}
			
		// With nothing available the target becomes the character, which attack() treats as having
		// no target.
		if (numAvailableQuarks == 0)
		{
			// just do Scientist man
			Debug.Log("Attack SC");
			cloudString = string.Empty;
			cloudToAttack = globals.NoQ;
			quarkTarget = scObject;
		}
		else
		{
			// Integer Random.Range excludes its upper bound, so the pick is uniform over the
			// collected indexes: with 2 available, slot 0 or 1.
			cloudToAttack = availableQuarks[UnityEngine.Random.Range(0,numAvailableQuarks)];
		}
	}

	private void setQuarkTarget()
	{
		// Maps cloudToAttack to the suffix used in clip names and aims at the cloud's topmost
		// quark. For example, "bottom" gives prefix+"grab"+"bottom", which is "gon_grabbottom".
		if (cloudToAttack == globals.BottomQ) 
		{
			Debug.Log("Attack Bottom Cloud");
			cloudString = "bottom";
			quarkTarget = cloud.QuarkObjectsInCloud[cloudToAttack][cloud.numberOfQuarksInCloud[cloudToAttack]-1];
		}
		else if (cloudToAttack == globals.DownQ) 
		{
			Debug.Log("Attack Down Cloud");
			cloudString = "down";
			quarkTarget = cloud.QuarkObjectsInCloud[cloudToAttack][cloud.numberOfQuarksInCloud[cloudToAttack]-1];
		}
		else if (cloudToAttack == globals.TopQ) 
		{
			Debug.Log("Attack Top Cloud");
			cloudString = "top";
			quarkTarget = cloud.QuarkObjectsInCloud[cloudToAttack][cloud.numberOfQuarksInCloud[cloudToAttack]-1];
		}
		else if (cloudToAttack == globals.UpQ)
		{
			Debug.Log("Attack Up Cloud");
			cloudString = "up";
			quarkTarget = cloud.QuarkObjectsInCloud[cloudToAttack][cloud.numberOfQuarksInCloud[cloudToAttack]-1];
		}
		else
		{
			Debug.Log("Attack SC");
			cloudString = "nothing";
			cloudToAttack = globals.NoQ;
			quarkTarget = null;
		}
		
		// A wall on the straight line to the quark cancels the target.
		if (quarkTarget != null)
		{
			// Check for a wall
			
			if (!theresAWallBetweenMeAndThisPosition(transform.position, quarkTarget.transform.position, false))
			{
				Debug.Log("Target acquired. No wall between us!");
				Debug.Log("MyPosition = "+transform.position);
				Debug.Log("QPosition = "+quarkTarget.transform.position);
			
				
				quarkTargetPosition = quarkTarget.transform.position;
			}
			else
			{
				Debug.Log("Target acquired. But there's a wall :-(");
			
				quarkTargetPosition = Vector3.zero;
				quarkTarget = null;
			}
			
		}
		else
		{
			quarkTargetPosition = Vector3.zero;
		}
		
	}
	
	void acquireQuarkTarget()
	{
		// target acquired - change vars as appropriate
		
		if (quarkColor == globals.NoQ)
		{
			chooseQuarkTarget();
		}
		else
		{
			cloudToAttack = quarkColor;
			if (cloudToAttack <= 3 && cloudToAttack >= 0 && cloud.numberOfQuarksInCloud[cloudToAttack] == 0)
			{
				cloudToAttack = globals.NoQ;
			}
		}
		
		setQuarkTarget();
	}
	
	void checkTargetRange(GameObject target)
	{
		targetInRange1 = false;
		targetInRange2 = false;
		targetInRange3 = false;
		
		Vector3 distanceVector = target.transform.position - realPosition;
		float distanceFromTargetX = Mathf.Abs(distanceVector.x);
		float distanceFromTargetY = Mathf.Abs(distanceVector.y);
		
		// Off screen all three flags stay false.
		if (isOnScreen)
		{
		
		// Range 1 needs the cloud above a floor gluon or below a ceiling gluon, within 64 units
		// across and 512 up or down, with no wall between. A cloud 40 to the side and 300 above a
		// floor gluon qualifies.
		if (onFloor && distanceVector.y >= 0 || !onFloor && distanceVector.y <= 0)
		{
			if (distanceFromTargetX < targetRange1X && distanceFromTargetY < targetRange1Y && !theresAWallBetweenMeAndThisPosition(transform.position,target.transform.position, false))
			{
				targetInRange1 = true;
			}
		}
		
		// Ranges 2 and 3 ignore which side the cloud is on and any walls.
		targetInRange2 = (distanceFromTargetX < targetRange2X && distanceFromTargetY < targetRange2Y);
		targetInRange3 = (distanceFromTargetX < targetRange3X && distanceFromTargetY < targetRange3Y);
		
		}
	}
	
	bool scIsBeingSneaky()
	{
		bool answer = (sc.pubVel.x == 0 || sc.state == CharacterState.WALKING || globals.crouchPressed || globals.crouchForced);
		
		if (sc.state == CharacterState.AIRBORNE) answer = false;
		
		return answer;
	}
	
	public void wasHit(int power)
	{
		playFX(null);
		Debug.Log("GGGG HIT BY SC!");
		// Only the first hit counts. hitBySC then keeps Update running dying() every frame, and
		// EnemyScript is marked dead on every call.
		if (!hitBySC)
		{
			Debug.Log("GGGG HIT BY SC!");
			hitPoints -= power;
			if (hitPoints <= 0)
			{
				// A gluon hit mid-jump falls straight away.
				if (isJumping)
				{
					Debug.Log("GGGG is Jumping is falling");
					isFalling = true;
				}
				else 
				{
					Debug.Log("GGGG not jumping");
					// If another clip is running, its completion callback is replaced: hitDead for
					// a floor gluon, toFall for a ceiling gluon.
					if (transitionPlaying)
					{
						isFalling = true;
						if (onFloor)
							anim.animationCompleteDelegate = hitDead;
						else
							anim.animationCompleteDelegate = toFall;
					}
					else
					{
						string transition = "ftodown";
						// A power of 5 uses the quick version of the clip.
						if (power == 5) transition = "ftodownquick";
						if (!anim.IsPlaying(prefix+transition))
						{
							anim.Play(prefix+transition);
							transitionPlaying = true;
							if (onFloor)
								anim.animationCompleteDelegate = hitDead;
							else
								anim.animationCompleteDelegate = toFall;
						}
					}
				}
			}
			isAttacking = false;
			isEating = false;
			neck.GetComponent<tk2dSprite>().color = Color.clear;
			neck.transform.localScale = new Vector3(0.5f,0.01f,1);
			hitBySC = true;
		}
		gameObject.GetComponent<EnemyScript>().isDead = true;
		Debug.Log("Gluon is dead");
	}
	
	
	private void toFall(tk2dAnimatedSprite sprite, int clipId)
	{
		Debug.Log("toFall");
		// A gluon killed on the ceiling plays downtojump, then toFall2 sets isFalling and plays
		// jump so that dying() drops it.
		if (!anim.IsPlaying(prefix+"downtojump"))
		{
			anim.Play(prefix+"downtojump");
			transitionPlaying = true;
			anim.animationCompleteDelegate = toFall2;
		}
	}
	
	private void toFall2(tk2dAnimatedSprite sprite, int clipId)
	{
		isFalling = true;
		transitionPlaying = false;
		anim.Play(prefix+"jump");
	}
	
	private void hitDead(tk2dAnimatedSprite sprite, int clipId)
	{
		// With both flags cleared, the next dying() call takes the final-death branch.
		transitionPlaying = false;
		isFalling = false;
		
		anim.color = gluonColor;
	}
	
	private void faceObject(GameObject myObject)
	{
		 if (myObject != null)
		{
		
			bool faceRightSide = targetIsToTheRight(myObject.transform.position);
			
			faceRight(faceRightSide);
		
			// Only facing the character updates scIsToTheRight.
			if (myObject.Equals(scObject)) scIsToTheRight = faceRightSide;
		}
	}
	
	private void facePosition(Vector3 myTarget)
	{
		faceRight(targetIsToTheRight(myTarget));
	}
	
	private bool targetIsToTheRight(Vector3 myTarget)
	{
	
		// A target at exactly the same x counts as being to the right.
		if (myTarget.x < transform.position.x)
		{
			return false;
		}
		else
			return true;
				
	}
	
	
	
	private void faceRight(bool right)
	{
		// The sprite flips at once. The turn clip plays unless the gluon is attacking or already
		// turning, and doneTurning then commits alert. When the gluon already faces the right way
		// and holds a trap assignment, facing counts as done.
		if (right != facingRight)
		{
			facingRight = right;
			
			if (turnAnimationExists && !isAttacking && !anim.IsPlaying(prefix+"turn"))
			{
				transitionPlaying = true;
				anim.Play(prefix+"turn");
				playFX("SQUISH");
				anim.animationCompleteDelegate = doneTurning;
			}
			anim.FlipX();
		}
		else if (trapForYou)
		{
			trapFace = true;
		}
	}
	
	
	private void handleOffScreen()
	{
		anim.Stop();
		
		if (gotQuark) feast();
		else
		{
			
			// scareCloud(false) is called once on each entry to the off state, not every frame.
			if (!currentState.Equals("off"))
			{
				cloud.scareCloud(false);
			}
			
			rigidbody.velocity = Vector3.zero;
			nextState = "off";
		
			// Visibility is polled every 0.5 seconds.
			onScreenTimer -= Time.deltaTime;
			if (onScreenTimer <= 0)
			{
				onScreenTimer = 0.5f;
				checkIfOnScreen();
			}
		
		}
	}	
	
	
	private void checkIfOnScreen() // when they become off the screen or on the screen
	{
		float tolerance = 64;
		
		// The camera position is treated as the lower-left corner of a view the size of the native
		// resolution, with a 64-unit margin. A camera at x 0 with width 1024 accepts x strictly
		// between −64 and 1088.
		if (camera.transform.position.x-tolerance < transform.position.x && transform.position.x < camera.transform.position.x+camera.nativeResolutionWidth+tolerance)
		{
			if (camera.transform.position.y-tolerance < transform.position.y && transform.position.y < camera.transform.position.y+camera.nativeResolutionHeight+tolerance)
				isOnScreen = true;
			else isOnScreen = false;
		}
		else isOnScreen = false;
		
		Vector3 distToSc;
		
		if (bob) distToSc = scObject.transform.position - realPosition;
		else distToSc = scObject.transform.position - transform.position;
		
		scIsToTheRight = distToSc.x > 0;
		
		// addedSelfToCount holds the last result so state changes only on an edge: coming on
		// screen sets f, and leaving sets off and resets everything.
		if (isOnScreen)
		{
			if (!addedSelfToCount)
			{
				addedSelfToCount = true;
				
				nextState = "f";
			}
		}
		else
		{
			if (addedSelfToCount)
			{
				addedSelfToCount = false;
				nextState = "off";
				resetEverything();
			}
		}
	}
	
	private void resetEverything()
	{
		readyToAttack = false;
		isAttacking = false;
		
		nextState = "off";
		idlePlaying = false;
		transitionPlaying = false;
		
		attackVelocity = 0;
		
		resetIdleTimer();
		resetAlertTimer();
		attackTimer = 0;
		
		// No clip named for a change into "off" exists, so this commits the off state at once.
		playTransition();
		
		targetInRange1 = false;
		targetInRange2 = false;
		targetInRange3 = false;
	}
	
	private void dying()
	{
		isAttacking = false;
		
		if (!isDead)
		{
			if (isFalling)
			{
				float testFloorHeight = -512;
			
				// A floor found once is cached in floorBelow; the probe reaches 512 units down.
				if (!floorBelow) floorBelow = theresAWallBetweenMeAndThisPosition(transform.position,transform.position+new Vector3(0,testFloorHeight,0),false);
				
				// With no floor, physics gravity carries the gluon down.
				if (!floorBelow) 
				{
					rigidbody.useGravity = true;
				}
				else
				{
					// A floor less than two tiles below (128 units when tiles are 64) lands the
					// gluon; otherwise it is moved down by 1536 units per second.
					if (floorPosition.y > transform.position.y-globals.tileSize*2)
					{
						// The gluon snaps to the floor only if the last probe left a surface.
						if (wallPosition != Vector3.zero)
						{
							transform.position = floorPosition;
						}
					
						if (!anim.IsPlaying(prefix+"jumptodown"))
						{
							anim.Play(prefix+"jumptodown");
							
							onFloor = true;
							rigidbody.useGravity = true;
							rigidbody.velocity = Vector3.zero;
							
							transitionPlaying = true;
							anim.animationCompleteDelegate = hitDead;
						}
							
						// A gluon that fell from the ceiling is turned upright again.
						if (flipped)
							flipBoxCollider();
					}
					else
					{
						realPosition.y -= 1536*Time.deltaTime;
						transform.position = realPosition;
					}
				}
				
				// realPosition follows the transform so gravity-driven movement is kept.
				realPosition = transform.position;
			}
			else if (!transitionPlaying)
			{
				// The final death step runs once the death clip has finished.
				rigidbody.useGravity = true;
				
				deadScale = UnityEngine.Random.Range(75,100)/100f;
				isDead = true;
				gameObject.GetComponent<EnemyScript>().isDead = true;
				
				if (gotQuark)
				{
					// A carried quark is given back. A return of −2 spawns a new collectible here;
					// otherwise the existing pop is relaunched, if it still exists.
					int index = qc.popCollected(cloudToAttack);
					
					if (index == -2)
					{
						// That pop was from another room, it's destroyed forever
						Debug.Log("Gluon Pop was brought from another room, or this level doesn't allow respawn");
						GameObject.Find("Level").GetComponent<TileCreationScript>().map.spawnCollectibleQuark(cloudToAttack, transform.position, true);
					}
					else if (globals.quarksArray[index] != null)
                    {
                        // The pop still exists
                        GameObject pop = globals.quarksArray[index];

                        QuarkActions pa = pop.GetComponent<QuarkActions>();

                        Physics.IgnoreCollision(pa.gameObject.collider, this.gameObject.collider);

                        // The pop respawns 64 units above, with a small z offset, and is thrown up
                        // at 300–799 units per second; collision with this gluon is ignored so the
                        // two do not collide.
                        pa.respawnPosition = transform.position + new Vector3(0,64,-0.01f);
                        pa.makeVisible(true);
                        pa.rigidbody.velocity = new Vector3(0,UnityEngine.Random.Range(300,800),0);
                    }
					else
					{
						Debug.Log("Gluon Pop doesn't exist");
					}
				}
				
			}
		}
		else
		{
			rigidbody.useGravity = true;
			
			// Once isDead is set, every frame keeps the dead state and animates the dead effect.
			nextState = "dead";
			playTransition();
			float width = 0.5f * deadScale;
			float y = 64*deadScale;

			if (deadEffect == null)
			{
				// The effect is created once, as a transparent, almost zero-sized child.
				deadEffect = (GameObject)Instantiate(Resources.Load("Effects/DeadEffect"),transform.position,Quaternion.identity);
				deadEffect.transform.localScale = new Vector3(0.01f,0.01f,1);
				deadEffect.transform.parent = transform;
				deadEffect.GetComponent<tk2dAnimatedSprite>().color = new Color(1,1,1,0);
				deadAlpha = 0;
				
				Vector3 v = deadEffect.transform.localPosition;
				deadY = v.y;
			}
			else if (deadAlpha < 1)
			{
				// Fades in over 0.25 seconds while growing to 110% and then settles back. With
				// deadScale 0.8 the width peaks at 0.44 and ends at 0.4, and the rise peaks at
				// 56.3 and ends at 51.2.
				deadAlpha += Time.deltaTime*4;
				if (deadAlpha > 1)
				{
					deadAlpha = 1;
				}
			
				deadEffect.transform.localScale = new Vector3(deadAlpha*width*1.1f,deadAlpha*width*1.1f,1);
				Vector3 v = deadEffect.transform.localPosition;
				v.y = deadY + y*deadAlpha*1.1f;
				deadEffect.transform.localPosition = v;
				deadEffect.GetComponent<tk2dAnimatedSprite>().color = new Color(1,1,1,deadAlpha);
			}
			else if (deadEffect.transform.localScale.x > width)
			{
				deadEffect.transform.localScale = new Vector3(width,width,1);
				Vector3 v = deadEffect.transform.localPosition;
				v.y = deadY + y;
				deadEffect.transform.localPosition = v;
			}
		}
	}
	
	public void caughtInNet()
	{
		// Ignored while the gluon is attacking.
		if (!isAttacking)
		{
			
			isCaught = true;
			
			StartCoroutine(caughtAfterDelay());
		}
	}
	
	public System.Collections.IEnumerator caughtAfterDelay()
	{
		// Resumes on a later frame and checks isAttacking again before acting.
		yield return new WaitForSeconds(0);

		if (!isAttacking)
		{
			isVisible = false;
			anim.color = new Color(0,0,0,0);
		
			// A live gluon is only hidden: its trap is triggered and dropped, and it can be
			// released later.
			if (!isDead && !hitBySC)
			{
				// this is in a net and can be released later
				
				// TRAP CODE
				
				if (trap != null && trap.GetComponent<BaseScript>() != null)
					trap.GetComponent<BaseScript>().trigger();
			
				trapAlert = false;
				trapFace = false;
				trapTravel = false;
				trapForYou = false;
				trap = null;
				GetComponent<EnemyScript>().hasBeenAssignedTrap = false;
				
				nextState = "alert";
			}
			else
			{
				// Released by accident (or Sc intent :D)
			
				globals.mCache.removeEnemy(transform.position, globals.enemyTypes.GLUON,myEnemyIndex);
				// A gluon already dead or hit is counted as collected, and its slots and counters
				// are cleared before it is destroyed.
				globals.gluonArray[myGluonIndex] = null;

				globals.totalNumberOfGluons--;
				
				globals.player.playerData.STATgluonsCollected++;
				
				// Unlocked only when the count goes strictly above 100.
				if (globals.player.playerData.STATgluonsCollected > 100)
				{
					Debug.Log("ACHIEVEMENT 100 gluons");
					Achievements.Unlock(Achievements.EAchievement.StickySituation);
				}
					
				
				// 2nd gen zones
				if (globals.currentZone[0] != 'G')
				{
					// The first letter of the zone picks the counters: any zone not starting with
					// G decrements gluonsLoose, and zones starting with L or B also decrement
					// their own counts.
					globals.gluonsLoose--;
				}
				
				if (globals.currentZone[0] == 'L') globals.gluonsInLeptonZone--;
				if (globals.currentZone[0] == 'B') globals.gluonsInBosonZone--;
				
				// Removing the last gluon reports the clear, unlocks achievements, sets tasks and
				// saves them.
				if (globals.totalNumberOfGluons <= 0)
				{
					GameObject.Find("GUI").GetComponent<QuarkComboTracker>().cleared("gluons");
				
					Achievements.Unlock(Achievements.EAchievement.GluonAbuse);

					if (globals.gluonsLoose <= 0)
						globals.taskArray[globals.TASKclearedAllGluons] = true;
			
				
					Debug.Log("ACHIEVEMENT Gluon Abuse");
			
					if (globals.gluonsLoose == 0 && globals.leptonsLoose == 0 && globals.bosonsLoose == 0)
					{
						Debug.Log("ACHIEVEMENT Absolute Zero");
						Achievements.Unlock(Achievements.EAchievement.AbsoluteZero);
						
						globals.taskArray[globals.TASKclearedAllRogues] = true;
					}
		
					globals.player.saveTasksOnly();
					
					
				}
					
					
					
				Debug.Log("----------------------- Gluon "+myGluonIndex+" Enemy "+myEnemyIndex+" has just been carted off");
				
				Destroy(deadEffect);
				Destroy(gameObject);
			}
		}
	}
	
	public void releasedFromNet(Vector3 newPosition)
	{
		// Ignored for dead gluons. The gluon is re-snapped to a surface at the new position.
		if (!isDead)
		{
			playFX("LAND");
			
			isVisible = true;
			anim.color = gluonColor;
			
			isCaught = false;
			transform.position = newPosition;
			amIOnTheFloorOrCeiling();
			
			idlePlaying = true;
			resetIdleTimer();
			// A gluon netted mid-jump is placed at its jump target with isJumping set, so jumpAway
			// lands it on the first step and toLand finishes the chain. Otherwise downtof plays
			// and doneTurning commits alert.
			if (jumpStarted || isJumping)
			{
				realPosition = jumpPosition;
				transform.position = realPosition;
				isJumping = true;
				jumpEnded = false;
				jumpAway();
				anim.animationCompleteDelegate = toLand;
			}
			else
			{
				anim.Play(prefix+"downtof");
				anim.animationCompleteDelegate = doneTurning;
			}
		}
	}
	
	private void resetIdleTimer()
	{
		// States f and off get 2–4 seconds; every other state gets 0–1 second. The float Range is
		// taken on tenths and divided back by 10.
		if (currentState.Equals("f") || currentState.Equals("off"))
			idleTimer = UnityEngine.Random.Range(minIdleTime*10,maxIdleTime*10)/10.0f;
		else
			idleTimer = UnityEngine.Random.Range(minAlertTime*10,maxAlertTime*10)/10.0f;
	}
	
	private void resetAlertTimer()
	{
		alertTimer = UnityEngine.Random.Range(minAlertTime*10,maxAlertTime*10)/10.0f;
	}
	
	private void resetAttackTimer()
	{
		attackTimer = UnityEngine.Random.Range(minAttackTime*10,maxAttackTime*10)/10.0f;
	}
	
	private void checkIdle()
	{
		// Counts down, then plays a random idle clip for state f or alert; doneIdle returns to the
		// state's loop, which resets the timer.
		if (idleTimer > 0)
		{
			idleTimer -= Time.deltaTime;
		}
		else if (!idlePlaying) // reached zero and not already idling
		{
			if (currentState.Equals("f"))
			{
				if (myIdles.Length > 0)
				{
					idlePlaying = true;
					int numToPlay = UnityEngine.Random.Range(0,myIdles.Length);
					string toPlay = prefix+myIdles[numToPlay];
					anim.Play(toPlay); // "Pick a new IDLE animation to play"
					anim.animationCompleteDelegate = doneIdle;		
				}
			}
			else if (currentState.Equals("alert"))
			{
				if (myAlertIdles.Length > 0)
				{
					idlePlaying = true;
					int numToPlay = UnityEngine.Random.Range(0,myAlertIdles.Length);
					string toPlay = prefix+myAlertIdles[numToPlay];
					anim.Play(toPlay); // "Pick a new IDLE animation to play"
					anim.animationCompleteDelegate = doneIdle;	
				}	
				else
				{
					resetIdleTimer();
				}
			}
			else
			{
				resetIdleTimer();
			}
			
		}
	}
	
	private void doneIdle(tk2dAnimatedSprite sprite, int clipId)
	{
		// Visibility is rechecked before returning to the state's loop.
		checkIfOnScreen();
		currentEqualsNext();	
		
	}
	
	private void playTransition()
	{
		// For example, f to alert builds "ftoalert", which is listed, so "gon_ftoalert" plays and
		// doneTransition commits. alert to f builds "alerttof", which is not listed, so the change
		// commits at once.
		if (!transitionPlaying && !currentState.Equals(nextState))
		{
			bool transitionExists = false;
			
			string transition = currentState+"to"+nextState;
			
			for (int i = 0; i < myTransitions.Length; ++i)
			{
				if (myTransitions[i].Equals(transition)) transitionExists = true;
			}
			
			if (!transitionExists) 
			{
				currentEqualsNext();
			}
			else
			{
				transitionPlaying = true;
				anim.Play(prefix+transition);
				anim.animationCompleteDelegate = doneTransition;
			}
		}
	}
	
	private void doneTransition(tk2dAnimatedSprite sprite, int clipId)
	{
		currentEqualsNext();
	}
	
	private void doneTurning(tk2dAnimatedSprite sprite, int clipId)
	{
		// During trap duty a finished turn only marks the trap as faced.
		if (trapForYou) trapFace = true;
		else 
		{
			nextState = "alert";
			currentEqualsNext();
		}
	}
	
	private void currentEqualsNext()
	{
		// Commits the state, clears the transition and idle flags, starts the state's loop clip
		// with no callback, and restarts both timers.
		currentState = nextState;
		transitionPlaying = false;
		idlePlaying = false;
		
		if (!anim.IsPlaying(prefix+currentState))
		{
			anim.Play(prefix+currentState);
			anim.animationCompleteDelegate = null;
		}
		
		resetIdleTimer();
		resetAlertTimer();
	}
}
