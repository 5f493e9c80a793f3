/*
 * Attaches a parachute to the character for a timed combo that slows its fall. Update eases the
 * controller's terminal velocity toward -150, or -400 while crouch is held, then picks a clip:
 * start, loop while airborne, land once grounded, or end after the duration. Landing restores the
 * default terminal velocity and detaches the chute so it slides down briefly. Completion of the
 * land or end clip calls destroyTUU, which clears the combo flag and spawns pop and burst effects
 * tagged with realTag.
 */
using UnityEngine;

public class ChuteScript : MonoBehaviour
{

	tk2dAnimatedSprite anim;
	AudioSource fxCombo;
	GameObject SC;
	RaycastCharacterController RCCC;
	
	float age, chuteDrop;
	/// <summary>
	/// Fall limits are negative, so maxTerminalVel (-400) is the faster fall, used while crouch is
	/// held.
	/// </summary>
	float duration = 3, terminalVel = -150, minTerminalVel = -150, maxTerminalVel = -400;
	
	public int quarkStolen = globals.NoQ;
	public bool started, hasLanded, destroyMe, ending;
	/// <summary>
	/// Tag for the pop effects; setRealTag switches it between "TUU" and "TTU".
	/// </summary>
	public string realTag = "TUU";

	// Use this for initialization
	void Start()
	{
		fxCombo = GameObject.Find("FXPlayer").GetComponent<AudioSource>();
		fxCombo.volume = globals.soundLevel;

		anim = GetComponent<tk2dAnimatedSprite>();
		SC = GameObject.Find("Character");
		RCCC = SC.GetComponent<RaycastCharacterController>();
		transform.parent = SC.transform;
		// The chute sits 25 units above its spawn point, moved -19.9 along z.
		transform.position += new Vector3 (0, 25, (-19.9f));
		transform.localScale = new Vector3(0.5f, 0.5f, 1);

		if (!anim.IsPlaying("tuu_start"))
		{
			anim.Play("tuu_start");
			playFX("START");
		}
		anim.animationCompleteDelegate = hasStarted;
	}
	
	void playFX(string sound)
	{
        fxCombo.volume = globals.soundLevel * 0.5f;
		fxCombo.pitch = Mathf.Pow(1.05946f, Random.Range(0, 5));
		fxCombo.loop = false;

		if (sound.Equals("START"))
		{
			fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/Combo_" + Random.Range(0,2));
			fxCombo.Play();
		}
		else if (sound.Equals("LOOP"))
		{
			fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Quark/Whimper_"+Random.Range(0,8));
			fxCombo.Play();
		}
		else if (sound.Equals("LAND"))
		{
			fxCombo.clip = (AudioClip)Resources.Load("Sound/Effects/Sound/PageTurnAlt");
			fxCombo.Play();
			fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/Happy_"+Random.Range(0,18)));
		}
        else if (sound.Equals("END"))
        {
			fxCombo.PlayOneShot((AudioClip)Resources.Load("Sound/Effects/Quark/OhNo_"+Random.Range(0,5)));
        }
	}

	// Update is called once per frame
	void Update()
	{
		if (!hasLanded) {
			if (globals.crouchPressed) {
				terminalVel = maxTerminalVel;
			} else {
				terminalVel = minTerminalVel;
			}
		}
		if (RCCC.movement.terminalVelocity != terminalVel) {
			// Moves halfway to the target each frame: from -400 with a target of -150 it becomes
			// -275, then -212.5, approaching -150 without overshooting.
			RCCC.movement.terminalVelocity = (RCCC.movement.terminalVelocity - terminalVel) / 2f + terminalVel;
		}

		if (started)
		{
			if (ending)
			{
				if (!anim.IsPlaying("tuu_end"))
				{
					playFX("END");
					anim.Play("tuu_end");
					anim.animationCompleteDelegate = end;
				}
			}
			else if (RCCC.IsGrounded(RCCC.groundedLookAhead, true) || hasLanded)
			{
				if( !anim.IsPlaying("tuu_land") )
				{
					playFX("LAND");
					anim.Play( "tuu_land" );
					started = false;
                    terminalVel = globals.sCatTerminalVelocityDefault;
                    RCCC.movement.terminalVelocity = globals.sCatTerminalVelocityDefault;
					anim.animationCompleteDelegate = end;
					chuteDrop = 0;
				}
			}
			else if (!anim.IsPlaying("tuu_loop"))
			{ 
				playFX ("LOOP");
				anim.Play("tuu_loop");
				// Clearing the callback means that finishing a loop pass triggers neither
				// hasStarted nor end.
				anim.animationCompleteDelegate = null;
			}
		}
		else  if (anim.IsPlaying ("tuu_land"))
		{
			// During the land clip the chute is detached and falls at 275 units per second for
			// about 0.2 seconds, roughly 55 units, then stays put until it is destroyed.
			transform.parent = null;
            terminalVel = globals.sCatTerminalVelocityDefault;
            RCCC.movement.terminalVelocity = globals.sCatTerminalVelocityDefault;
            
            if (chuteDrop > -0.2f)
			{
                chuteDrop -= Time.deltaTime;
				Vector3 pos = transform.localPosition;
				pos.y -= 275 * Time.deltaTime;
				transform.localPosition = pos;
			}
		}
		if (destroyMe || globals.isDead)
		{
			destroyTUU();
		}

		updateAge();
	}
	
	void updateAge()
	{
		// Age stops growing once it passes duration (3 s), and the next frame sets ending.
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
	public void resetAge(bool realTUU)
	{
		// Takes off one duration: at age 2.8, age becomes -0.2, so the chute lasts about 3.2 more
		// seconds.
		age -= duration;
		GameObject fxObject = (GameObject)Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);
		GameObject popObject = (GameObject)Instantiate(Resources.Load("PopEffect"), transform.position, Quaternion.identity);
		// The pop gets the tag in force before this call; only later effects use the new one.
		popObject.tag = realTag;
		setRealTag(realTUU);
    }
    public void setRealTag(bool realTUU)
    {
        if (realTUU)
        {
			realTag = "TUU";
        }
        else
        {
			realTag = "TTU";
        }
    }
	void end(tk2dAnimatedSprite sprite, int clipId)
	{
		destroyTUU();
	}
	
	void destroyTUU()
	{
        RCCC.movement.terminalVelocity = globals.sCatTerminalVelocityDefault;
        terminalVel = globals.sCatTerminalVelocityDefault;

		if (globals.comboInUse == null)
		{ Debug.Log("This shouldnt be null"); }
		else if (globals.comboInUse.Equals("TUU"))
		{ globals.comboInUse = null; }
		GameObject popObject = (GameObject)Instantiate(Resources.Load("PopEffect"), transform.position, Quaternion.identity);
		if (quarkStolen != globals.NoQ)
		{
			popObject.GetComponent<PopScript>().quarkStolen = quarkStolen;
		}
		popObject.tag = realTag;
		GameObject burstEffect = (GameObject)Instantiate(Resources.Load("BurstEffect"), transform.position, Quaternion.identity);

        Destroy(gameObject);
    }
}
