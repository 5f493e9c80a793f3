/*
 * Controls the player sprite in the rodeo scene: it is placed at a random spot and given a random
 * background drift, then driven by the input axes through its rigidbody velocity. Each frame it
 * also runs the vignette and the spin shown while globals.isDead is set. Turning mirrors the
 * sprite and both collider centres together, and doneTurning returns the sprite to its run loop.
 * Three background layers scroll by parallax and wrap so they stay within a fixed window around
 * the player.
 */
using UnityEngine;

public class SCRodeoScript : MonoBehaviour {
	
	private tk2dCamera camera;
	private tk2dAnimatedSprite anim;
	public RodeoHandler rodeo;
	public GameObject higgs;
	private BoxCollider wosonCollider;
	private BoxCollider higgsCollider;
	private Vector3 wcCenter;
	private Vector3 hcCenter;
	private Vector3 lastPosition;
	public GameObject BG0;
	public GameObject BG1;
	public GameObject BG2;
	public GameObject vignette;
	
	private float xDrift;
	private float yDrift;
	private float xBob;
	private float yBob;
	private float vignetteTimer;
	
	private AudioSource FXPlayer;
	private AudioSource VoicePlayer;
	
	public bool facingRight = true;
	public bool isDeadLocal;
	public bool gotStrange;
	
	/// <summary>
	/// maxRotation is the tilt in degrees at full vertical input; mapSize sets the spawn range.
	/// </summary>
	private float maxRotation = 40;
	private float mapSize = 8192;
	// Use this for initialization
	void Start () {
		camera = GameObject.Find("RodeoCamera").GetComponent<tk2dCamera>();
		anim = gameObject.GetComponent<tk2dAnimatedSprite>();
		higgs = GameObject.Find("Higgs");
		higgsCollider = higgs.GetComponent<BoxCollider>();
		wosonCollider = gameObject.GetComponent<BoxCollider>();
		wcCenter = wosonCollider.center;
		hcCenter = higgsCollider.center;
		FXPlayer = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
		FXPlayer.volume = globals.soundLevel;
		VoicePlayer = GameObject.Find("VoicePlayer").GetComponent<AudioSource>();
		VoicePlayer.volume = globals.voiceLevel;
		BG0 = GameObject.Find("STR_BG0");
		BG1 = GameObject.Find("STR_BG1");
		BG2 = GameObject.Find("STR_BG2");
		
		resetValues();
		
	}
	
	/// <summary>
	/// Spawns in the middle half of the map on both axes: x in 2048-6144 and y in -6144 to -2048
	/// for mapSize 8192.
	/// </summary>
	public void resetValues(){
		transform.position = new Vector3(Random.Range(0,mapSize/2)+mapSize/4, -(Random.Range(0,mapSize/2)+mapSize/4), 0);
		// Restores right-facing, because the saved collider centres below were captured while
		// facing right.
		if(!facingRight){
			anim.FlipX();
			facingRight = true;	
		}
		// Integer Random.Range gives a speed from 250 to 599; each axis then has a 1-in-2 chance
		// of reversing.
		xDrift = Random.Range(250, 600);
		yDrift = Random.Range(250, 600);
		if(Random.Range(0,2) == 1) xDrift *= -1;
		if(Random.Range(0,2) == 1) yDrift *= -1;
		
		Debug.Log("Play rodeo run");
		anim.Play("sc_rodeo_run");
		anim.animationCompleteDelegate = null;
		
		higgsCollider.center = hcCenter;
		wosonCollider.center = wcCenter;
		gotStrange = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// vignetteTimer keeps growing across deaths and drives both the death spin and the
		// vignette pulse.
		vignetteTimer += Time.deltaTime;
		
		if(globals.isDead){
			// isDeadLocal makes the sound and hit clip fire once per death; Combo_0 to Combo_2 is
			// picked at random.
			if(!isDeadLocal){
				AudioClip playClip = (AudioClip)Resources.Load("Sound/Effects/Sound/Combo_"+Random.Range(0,3));
				FXPlayer.PlayOneShot(playClip);
				
				Debug.Log("Play rodeo hit");
				anim.Play("sc_rodeo_hit");
				anim.animationCompleteDelegate = null;
				isDeadLocal = true;
			}
			// Spins 100 degrees per second of vignetteTimer while dead.
			transform.localRotation = Quaternion.AngleAxis(vignetteTimer*100,Vector3.forward);
			vignette.GetComponent<tk2dSprite>().color = new Color(1f, 0.75f, 1f, 0.33f);
		}else{
			vignette.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 0f, 0.33f);
			// Pulses the vignette scale between 0.5 and 1.0 with a period of about 1.26 seconds.
			vignette.transform.localScale = new Vector3(0.75f+0.25f*Mathf.Sin(vignetteTimer*5),0.75f+0.25f*Mathf.Sin(vignetteTimer*5),1);
			if(isDeadLocal){
				isDeadLocal = false;
			}
			
			float hor = 0;
			float vir = 0;
			if(globals.canMove){
				
				hor = Input.GetAxis("Horizontal");
				vir = Input.GetAxis("Vertical");
			}
			
			float xVelo = hor*globals.sCatMaxVelocityDefault;
			float yVelo = vir*globals.sCatMaxVelocityDefault;
			
			// A velocity sign that opposes the facing starts a turn; both collider centres are
			// mirrored in x so the hitboxes follow the flipped sprite.
			if((xVelo < 0 && facingRight) || (xVelo > 0 && !facingRight)){
				
				anim.Play("sc_rodeo_turnrev");
				anim.animationCompleteDelegate = doneTurning;
				anim.FlipX();
				facingRight = !facingRight;
				
				higgsCollider.center = new Vector3(-higgsCollider.center.x, higgsCollider.center.y, higgsCollider.center.z); 
				wosonCollider.center = new Vector3(-wosonCollider.center.x, wosonCollider.center.y, wosonCollider.center.z); 
				
			}
			
			int wasd = 1;
			
			if(!facingRight){
				wasd = -1;
			}
			
			// wasd mirrors the tilt so pushing up always noses the sprite the same way; e.g. vir 1
			// facing left gives -40 degrees.
			transform.localRotation = Quaternion.AngleAxis(vir*maxRotation*wasd,Vector3.forward);
			
			// gotStrange is a one-shot request from outside; the attack clip plays once and
			// doneTurning returns to the run loop.
			if(gotStrange){
				
				anim.Play("sc_rodeo_attack");
				anim.animationCompleteDelegate = doneTurning;
				gotStrange = false;
				
			}
			
			gameObject.rigidbody.velocity = new Vector3(xVelo, yVelo, 0);
		
			
			
		}
		
		if(!globals.paused){
			// camDiff is this frame's camera drift; each layer moves opposite to the player's
			// displacement net of that drift, at 0.1, 0.3 and 0.6 of it, so nearer layers move
			// more.
			Vector3 camDiff = new Vector3(xDrift*Time.deltaTime, yDrift*Time.deltaTime, 0);
			
			xBob+=Time.deltaTime;
			yBob+=Time.deltaTime*1.5f;
			// The sine terms make the drift speeds wander over time.
			xDrift += 3*Mathf.Sin(xBob);
			yDrift += 5*Mathf.Cos(yBob);
			
			BG0.transform.position -= ((transform.position-lastPosition-camDiff)*0.1f);    
			
			// Keeps the player 2000-6000 scaled units from the layer origin by jumping the layer
			// 4000 units; e.g. at scale 1 an offset of 1990 becomes 5990.
			if(transform.position.x-BG0.transform.position.x < 2000*BG0.transform.localScale.x){
				BG0.transform.position -= new Vector3(4000*BG0.transform.localScale.x,0,0);
			}
			
			if(transform.position.x-BG0.transform.position.x > 6000*BG0.transform.localScale.x){
				BG0.transform.position += new Vector3(4000*BG0.transform.localScale.x,0,0);
			}
			
			if(transform.position.y-BG0.transform.position.y < 2000*BG0.transform.localScale.y){
				BG0.transform.position -= new Vector3(0,4000*BG0.transform.localScale.y,0);
			}
			
			if(transform.position.y-BG0.transform.position.y > 6000*BG0.transform.localScale.y){
				BG0.transform.position += new Vector3(0,4000*BG0.transform.localScale.y,0);
			}
			
			BG1.transform.position -= ((transform.position-lastPosition-camDiff)*0.3f);    
						
			if(transform.position.x-BG1.transform.position.x < 2000*BG1.transform.localScale.x){
				BG1.transform.position -= new Vector3(4000*BG1.transform.localScale.x,0,0);
			}
			
			if(transform.position.x-BG1.transform.position.x > 6000*BG1.transform.localScale.x){
				BG1.transform.position += new Vector3(4000*BG1.transform.localScale.x,0,0);
			}
			
			if(transform.position.y-BG1.transform.position.y < 2000*BG1.transform.localScale.y){
				BG1.transform.position -= new Vector3(0,4000*BG1.transform.localScale.y,0);
			}
			
			if(transform.position.y-BG1.transform.position.y > 6000*BG1.transform.localScale.y){
				BG1.transform.position += new Vector3(0,4000*BG1.transform.localScale.y,0);
			}
			
			BG2.transform.position -= ((transform.position-lastPosition-camDiff)*0.6f);    
						
			if(transform.position.x-BG2.transform.position.x < 2000*BG2.transform.localScale.x){
				BG2.transform.position -= new Vector3(4000*BG2.transform.localScale.x,0,0);
			}
			
			if(transform.position.x-BG2.transform.position.x > 6000*BG2.transform.localScale.x){
				BG2.transform.position += new Vector3(4000*BG2.transform.localScale.x,0,0);
			}
			
			if(transform.position.y-BG2.transform.position.y < 2000*BG2.transform.localScale.y){
				BG2.transform.position -= new Vector3(0,4000*BG2.transform.localScale.y,0);
			}
			
			if(transform.position.y-BG2.transform.position.y > 6000*BG2.transform.localScale.y){
				BG2.transform.position += new Vector3(0,4000*BG2.transform.localScale.y,0);
			}
		}
		
		// Updated even while paused so resuming does not apply the paused movement as one large
		// jump.
		lastPosition = transform.position;
		
	}
	
	void doneTurning(tk2dAnimatedSprite sprite, int clipId){
		anim.Play("sc_rodeo_run");
		anim.animationCompleteDelegate = null;
	}
	
}
