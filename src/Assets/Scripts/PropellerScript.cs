using UnityEngine;

//this script is made on collision with a R anim of ChuteAnimTL
//starts uuu_start and when that's done starts uuu_loop
//after probably 3 seconds, it'll do uuu_end anim and when done it'll destroy itself and put the character in a normal condition
public class PropellerScript : MonoBehaviour {
	
	private float duration = 3; //how long piece lasts
	public string realTag = "UUU"; //tag given to the pop effect when this combo ends
	private tk2dAnimatedSprite anim;
	public bool started = false;
	public bool hasLanded = false;
	private GameObject SC;
	private RaycastCharacterController RCCC;
	private float age;
	public bool destroyMe = false;
	private float chuteDrop;
	public bool ending;
	
	void Start() {
		anim = GetComponent<tk2dAnimatedSprite>(); //cache spriteanimator component on object
		
		SC = GameObject.Find("Character");
		RCCC = SC.GetComponent<RaycastCharacterController>(); //cache raycastCC of SC
		transform.parent = SC.transform;
		// Added in world space after parenting; the z offset keeps it drawn in front of the
		// character.
		transform.position += new Vector3(0,25,-19.9f);
		transform.localScale = new Vector3(0.5f,0.5f,1);
		Debug.Log("chute position = " + transform.position);
		
		if(!anim.IsPlaying("uuu_start")) {
			anim.Play("uuu_start");
		}
		// started becomes true only when uuu_start completes; the loop branch then clears this
		// delegate.
		anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(hasStarted);
	}
	
	void Update() {
		if(started) { //currently doing the movement/moving forward part? (as opposed to the exposion at the beginning)
			if(ending) { //if it's currently doing the ending animation (explosion)
				if(!anim.IsPlaying("uuu_end")) { //if it's not currently happening, do it
					anim.Play("uuu_end");
					anim.animationCompleteDelegate = new tk2dAnimatedSprite.AnimationCompleteDelegate(end);
				}
			} else if(RCCC.IsGrounded(RCCC.groundedLookAhead, true) || hasLanded) {
				Debug.Log("touching ground");
			} else { //if it's not ending and not touching the ground
				if(!anim.IsPlaying("uuu_loop")) { //play looping anim if it's not already playing
					anim.Play("uuu_loop");
					// Slows the fall while the loop plays; destroyUUU restores -4000.
					RCCC.movement.terminalVelocity = -50;
					anim.animationCompleteDelegate = null;
				}
			}
		}
		
		if(destroyMe) {
			destroyUUU();
		}
		
		//update age (to destroy after a certain amount of time regardless)
		updateAge();
	}
	
	void updateAge() {
		// After duration seconds ending is set, uuu_end plays once and its completion calls
		// destroyUUU.
		if(age <= duration) {
			age+=Time.deltaTime;
		} else {
			
			ending = true;
		}
	}
	
	void hasStarted(tk2dAnimatedSprite sprite, int clipId) {
		started = true;
	}
	
	//if we run into another one of this combo while it's active, reset the age, do stuff, and become the other attribute
	//(wanna declare this to know whether or not another combo is in use - as it's regularUUU or UUUinREAlWORLD... )
	public void resetAge(bool realUUU) {
		// Restarting age gives a full new duration and drops a pop tagged with the current
		// realTag.
		age = 0;
		Object.Instantiate(Resources.Load("BurstEffect"),transform.position, Quaternion.identity);
		GameObject createPop = (GameObject)Object.Instantiate(Resources.Load("PopEffect"),transform.position, Quaternion.identity);
		createPop.tag = realTag;
		setRealTag(realUUU);
	}
	
	public void setRealTag(bool realUUU) {
			realTag = "UUU";
	}
	
	void end(tk2dAnimatedSprite sprite, int clipId) {
		destroyUUU();
		
	}
	
	void destroyUUU() {
		//destroy when animation is over
			RCCC.movement.terminalVelocity = -4000;
		// comboInUse is cleared only when it is "UUU", so a different active combo is left alone.
		if(globals.comboInUse == null) {
			Debug.Log ("This shouldnt be null");
		} else if(globals.comboInUse.Equals("UUU")) {
			globals.comboInUse = null;
		}
		
		GameObject popper = (GameObject)Object.Instantiate(Resources.Load("PopEffect"),transform.position, Quaternion.identity);
		popper.tag = realTag;
		Object.Instantiate(Resources.Load("BurstEffect"),transform.position, Quaternion.identity);
		Destroy(this.gameObject);
	}
}
