/*
 * Puts a dome over the character for a timed combo. Start parents it above the character, turns on
 * the controller's dome override, matches the character's facing and ignores quark collisions.
 * Update plays the start, off and end clips, mirrors the sprite to the character's current
 * direction, runs the wobble that bump starts, and counts toward the six-second duration. The end
 * clip finishing, destroyMe or globals.isDead call destroyDTT, which releases the override and
 * combo flag, calls JUMPKEY, spawns pop and burst effects and applies poison damage.
 */
using UnityEngine;

public class DomeScript : MonoBehaviour
{
	
	tk2dAnimatedSprite anim;
	GameObject SC;
	AudioSource fxCombo;
	RaycastCharacterController RCCC;
	
	public bool destroyMe, started, ending;
	public bool facingRight = true;
	public bool rcDir;
    private bool bumped;
	public string realTag = "DTT";
	public int quarkStolen = globals.NoQ;
	
	float age;
	float duration = 6;
    /// <summary>
    /// Remaining wobble time in seconds; bump refills it to 1 only after it has run out.
    /// </summary>
    private float bumpCount = 1;

	// Use this for initialization
	void Start()
	{
		//start to idle transition
		tag = "DTT";
		quarkStolen = globals.NoQ;
		anim = GetComponent<tk2dAnimatedSprite>();
		SC = GameObject.Find ("Character");
		RCCC = SC.GetComponent<RaycastCharacterController>();
		transform.parent = SC.transform;
        // Raised 20 units above its spawn height, at a fixed z of -1.
        transform.position = new Vector3(transform.position.x, transform.position.y + 20, -1);
		RCCC.comboOverrideDome = true;

		// When the character faces left, the sprite is mirrored at spawn to match.
		rcDir = SC.GetComponent<MobileInput>().direction;
		if (!rcDir)
		{
			anim.FlipX();
			facingRight = false;
		}
        GameObject burstEffect = (GameObject)Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);

		for( int i = 0; i < globals.totalNumberOfQuarks; i++ )
		{
			if( globals.quarksArray[i] != null )
				Physics.IgnoreCollision(globals.quarksArray[i].collider, collider);
		}
		fxCombo = GameObject.Find("FXPlayer").GetComponent<AudioSource>();

		if (!anim.IsPlaying("dtt_start"))
		{
			anim.Play("dtt_start");
			playFX("START");
		}
		anim.animationCompleteDelegate = hasStarted;
		// The tag is replaced by realTag, which is "DTT" unless setRealTag changed it first.
		tag = realTag;
	}
	
	void playFX(string sound)
	{
		fxCombo.volume = globals.soundLevel * 0.5f;
		fxCombo.pitch = Mathf.Pow(1.05946f, Random.Range(0, 5));
		fxCombo.loop = false;

		if (sound.Equals("START"))
		{
			fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Combo_"+Random.Range(0,2));
			fxCombo.Play();
		}
		else if (sound.Equals("LOOP"))
		{
			fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Cackle_"+Random.Range(0,5)));
		}
        else if (sound.Equals("BUMP"))
        {
            fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Cackle_"+Random.Range(0,5)));
        }
        else if (sound.Equals("END"))
        {
			fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/OhNo_"+Random.Range(0,3)));
        }
	}
	
	// Update is called once per frame
	void Update()
	{
		if (started)
		{
			if (ending)
			{
				if( !anim.IsPlaying("dtt_end" ) )
				{
					anim.Play("dtt_end");
					playFX("END");
					anim.animationCompleteDelegate = end;
				}
			}
			else
			{
				if (!anim.IsPlaying("dtt_off"))
				{
					anim.Play("dtt_off");
					// Each time the off clip restarts, the start sound and a cackle play together.
					playFX("START");
					playFX("LOOP");
				}
			}
		}
		rcDir = SC.GetComponent<MobileInput>().direction;
        // Set to -1 when facing left, which mirrors the wobble's sideways offset.
        float scale = 1;
		if (!rcDir)
        { scale = -1; }
		// FlipX runs only when the direction changes, so the sprite is not toggled every frame.
		if (rcDir != facingRight)
		{
			anim.FlipX();
			facingRight = rcDir;
		}
		if( bumped ) {
			if( bumpCount > 0 ) {
				bumpCount -= Time.deltaTime;
				// Decaying wobble: at a bumpCount of 0.5, pos is sin(40) * 0.5, about 0.37, so the
				// dome moves about 1.86 units sideways and its y scale grows by 0.037 in that
				// frame. These offsets add to the current values.
				float pos = Mathf.Sin(bumpCount * 80) * bumpCount;
				transform.localPosition += new Vector3(scale * pos * 10 * bumpCount, 0, 0);
				transform.localScale += new Vector3(0, pos / 10, 0);
			} else {
				bumped = false;
			}
		}

		if (destroyMe || globals.isDead)
		{
			destroyDTT();
		}
		updateAge();
	}
    public void bump() {
        Debug.Log("bump dome");
        playFX("BUMP");
        bumped = true;
        // While a wobble is running, another bump replays the sound but does not lengthen it.
        if( bumpCount <= 0 ) {
            bumpCount = 1;
        }
    }

    public void setRealTag(bool realDTT)
    {
        if (realDTT)
        {
            realTag = "DTT";
        }
        else
        {
            realTag = "DDT";
        }
    }
	public void resetAge(bool realDTT)
	{
		// Age restarts from zero, which gives the dome a full six seconds again.
		age = 0;
		GameObject burstEffect = (GameObject)Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);
		
		GameObject popObject = (GameObject)Instantiate(Resources.Load("PopEffect"), transform.position, Quaternion.identity);
		// The pop is tagged with the previous realTag before setRealTag updates it.
		popObject.tag = realTag;
		setRealTag(realDTT);
		
		playFX("LOOP");
	}
	
	void updateAge()
	{
		// ending is set on the first frame after age passes duration.
		if (age <= duration)
		{
			age += Time.deltaTime;
		}
		else
		{
			ending = true;
		}
	}
	
	void hasStarted(tk2dAnimatedSprite sprite, int clipId)
	{
		started = true;
	}
	void end(tk2dAnimatedSprite sprite, int clipId)
	{
		destroyDTT();
	}
	
	void destroyDTT()
	{
        // comboInUse is cleared only if it still names this combo.
        if (globals.comboInUse == null)
        { Debug.Log("This shouldnt be null"); }
        else if (globals.comboInUse.Equals("DTT"))
        { globals.comboInUse = null; }
		RCCC.comboOverrideDome = false;
		
		GameObject SC = GameObject.Find("Character");
		// Calls JUMPKEY on the first MobileInput found on the character or its children.
		MobileInput MI = SC.GetComponentInChildren<MobileInput>();
		MI.JUMPKEY();
		
		GameObject popObject = (GameObject)Instantiate(Resources.Load("PopEffect"), transform.position, Quaternion.identity);
		if (quarkStolen != globals.NoQ)
		{
			popObject.GetComponent<PopScript>().quarkStolen = quarkStolen;
		}
		popObject.tag = realTag;
		GameObject burstEffect = (GameObject)Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);
		// A dome that pops while globals.touchingPoison is set marks the player poisoned and calls
		// hurtSC with 3.
		if (globals.touchingPoison)
		{
			Debug.Log("bubble popped! Poisoned");
			globals.poisoned = true;
			globals.hurtSC(3);
		}
		Destroy(gameObject);
	}
}
