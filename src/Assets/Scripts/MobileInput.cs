/*
 * Turns keyboard and controller input into character actions each frame. Update smooths the raw
 * axes into myHor/myVer, then fills the inherited x, y and jump fields and the global crouch and
 * attack flags. Jumps are requested by setting jumpButtonHeld/jumpButtonDown and a jumpTapPos
 * offset from the character's screen position by the jump force. hurt() only raises flags;
 * checkPoison and checkHurt, run from Update, turn them into knockback jumps and set hurting,
 * which blocks normal input. Chase maps pin the run direction, and LateUpdate forwards
 * conversation taps and clears the per-frame tap flags.
 */
using System;
using UnityEngine;

public class MobileInput : RaycastCharacterInput
{

	TileCreationScript tiles;
    private string debugLabel = "this is the debug label";
    private Vector2 debugPosition = new Vector2(100, 100);

    public bool conventionalControls;
    /// <summary>
    /// One-shot: when true, the next Space press during a conversation is ignored and the flag is
    /// cleared.
    /// </summary>
    public bool spaceDoesntCount;
    /// <summary>
    /// Start sets chasing when the current map has a chase entry. The forced-run flags then pin the
    /// run direction each frame.
    /// </summary>
    public bool chasing = false;
    public bool chaseDirectionRight = false;
    public bool forceRunAtStart = false;
    public bool forceRunAtEnd = false;
    public bool allowedToStartChase = false;
    public bool disableReset;
    int tapcount;
    /// <summary>
    /// Raw power from the last hurt() call, kept even when it falls through to the isHurt3 case.
    /// </summary>
    public int hurtAmount;
	public float touchHeldTimer;
    public float pcJumpForce;
	public Vector2 touchRunPos = Vector2.zero;
	public Vector2 touchJumpPos = Vector2.zero;
    public Vector2 touchFirstRunPos = Vector2.zero;
    /// <summary>
    /// Thresholds in world units, given in tiles: two tiles and half a tile.
    /// </summary>
    public float touchCrouchHeight = globals.tileSize*2;
	public float touchStopDistance = globals.tileSize/2;
	public Touch touchRun;
	public Touch touchJump;
	public float oneTapJumpX;
    public float touchXSpeed;
	public float touchXMaxSpeed = 0.5f;
    public bool oneTapJump;
    public bool isRunning;
	public bool touching;
    /// <summary>
    /// Set by hurt() and consumed by checkHurt on the next Update, which clears each flag it acts
    /// on.
    /// </summary>
    public bool isHurt1;
    public bool isHurt2;
    public bool isHurt3;
	public bool isHurt9;
    public bool hurting;
	public bool isCrouching;
	public bool isMultitapping;
	public bool isTapping;

    public bool tapDuringConversation = false;

    /// <summary>
    /// Cached copy of globals.oneFingerControls; Update compares it each frame and clears the touch
    /// positions when the setting changes.
    /// </summary>
    bool controlSwitch = globals.oneFingerControls;

	public bool swiping;
	public bool viewingMap = false;
	public Vector2 touchPos;

    public Vector3 scPosition;

    public UIQuarkCount uiqc;
    public QuarkCommander qc;
    public QuarkComboTracker qct;
    public RaycastCharacterController rcc;
    /// <summary>
    /// Snapshot of rcc.pubVel taken in each Update before the poison and hurt checks, which read
    /// its sign to choose knockback direction.
    /// </summary>
    public Vector3 scVel;
	public Vector3 aeOffset;
    public Vector3 hurtJumpForce;
    public Vector3 bounceJumpForce;
    /// <summary>
    /// Edge detector for globals.touchingPoison, so the poison reaction fires only on the first
    /// frame of contact.
    /// </summary>
    bool touchingPoison;

    private string message = string.Empty;

    /// <summary>
    /// Smoothed axes kept in [-1, 1]. sens is the rate per second toward a held direction, grav the
    /// rate back to zero.
    /// </summary>
    public float myHor = 0;
    public float myVer = 0;

    public float grav = 3;
    public float sens = 3;

    /// <summary>
    /// Overwrites any inspector values for the axis fields with 0, 0, 3, 3. It leaves canMove
    /// false, so Update calls STOPEVERYTHING until something enables movement.
    /// </summary>
    void Start()
    {
		direction = true; //face right
		myHor = 0;
        myVer = 0;
        grav = 3;
        sens = 3;
        rcc = gameObject.GetComponent<RaycastCharacterController>();
        uiqc = GameObject.Find ("GUI").GetComponent<UIQuarkCount> () as UIQuarkCount;
        qc = gameObject.GetComponentInChildren<QuarkCommander>();
        tiles = GameObject.Find("Level").GetComponent<TileCreationScript>();
        touching = false;
        isRunning = false;
        touchingPoison = false;
        globals.canMove = false;
        oneTapJump = false;

        if (globals.mapStorageInfos[globals.currentMapStorageInfoIndex].chase != null)
        {
            chasing = true;
            // Only "R" means a rightward chase; any other mapDirection gives a leftward one.
            if (globals.mapStorageInfos[globals.currentMapStorageInfoIndex].mapDirection.Equals("R"))
            {
                chaseDirectionRight = true;
            }
            else
            {
                chaseDirectionRight = false;
            }
        }
    }
    #region Character movement
    public void directionIs(bool dir)
    {
        direction = dir;
    }
    void checkPoison()
    {
        if (globals.touchingPoison)
        {
            if (touchingPoison == false)
            {
				// While qc.currentTTT or qc.currentDTT is set, no knockback happens.
				// touchingPoison is still latched, so nothing fires until contact ends.
				if(qc.currentTTT == null && qc.currentDTT == null){
					qc.cancelAutoCombos(globals.NoQ);
					qc.cancelAllCombos();

					// hurt(3) sets isHurt3, but it is cleared again below. Because Update runs
					// checkPoison before checkHurt, this stops a second bounce from overwriting
					// the poison jump in the same frame.
					hurt(3);

					int dir = 1;
					int dir2 =  1;

					// Below poisonState 3 the push opposes current movement and poisonBounceRight
					// records the side. For example, scVel.x = 2 faces right and gives x force
					// -hurtJumpForce.x. From state 3 on, the stored side is reused: false pushes
					// left, true pushes right.
					if(globals.poisonState < 3)
					{
						if(scVel.x > 0)
						{
							direction = true;
							globals.poisonBounceRight = true;
							dir = -1;
						}
						else
						{
                            direction = false;
							globals.poisonBounceRight = false;
						}
					}
					else if (!globals.poisonBounceRight){
						dir = -1;
					}

					// When rising, the vertical force is inverted, so scVel.y > 0 gives
					// -hurtJumpForce.y.
					if(scVel.y > 0)
					{
						dir2 = -1;
					}
					
					JUMP(hurtJumpForce.x * dir, hurtJumpForce.y * dir2);
					
					isHurt3 = false;
					hurting = true;
                }

                touchingPoison = true;
            }
        }
        else
        {
            touchingPoison = false;
        }
    }

    void checkIfFallenOutTheBottomOfScreen()
    {
        // The kill line sits 300 units below the map's bottom. For example, mapHeight 20 and
        // tileSize 32 give y < -940, which stops movement and calls hurtSC(10).
        if (gameObject.transform.position.y < -((globals.mapHeight * globals.tileSize) + 300))
        {
            scVel.y = 0;
			globals.canMove = false;
			globals.hurtSC (10);
        }
    }

	public void hurt(int power)
	{
        // Powers 1, 2 and 9 get their own flags. Any other value, including 0 or a negative,
        // becomes isHurt3.
        if (power == 1)
            isHurt1 = true;
        else if (power == 2)
            isHurt2 = true;
		else if (power == 9)
			isHurt9 = true;
        else
            isHurt3 = true;

        hurtAmount = power;

    }

    void checkHurt()
    {
        // While falling, flags 1–3 are dropped without any bounce; isHurt9 is left for a later
        // frame.
        if (globals.fall || globals.fallOnPlatform)
        {
            isHurt1 = false;
            isHurt2 = false;
            isHurt3 = false;
            hurting = true;
            return;
        }

        // Several flags can fire in one call. Each JUMP overwrites jumpTapPos, so the last one
        // processed wins.
        if (isHurt1)
        {
            isHurt1 = false;            
            hurting = true;
        }

        if (isHurt2)
        {
            isHurt2 = false;
			hurting = true;
		}

        if (isHurt3)
        {
            // Power 3 bounces along current movement: left unless scVel.x > 0.
            float dir = -1;

            if (scVel.x > 0)
            {
                dir = 1;
            }
            JUMP(bounceJumpForce.x * dir, bounceJumpForce.y);
            
            isHurt3 = false;
            hurting = true;
        }
		
		if (isHurt9)
		{
			float dir = -1;
			if(scVel.x > 0)
			{
				dir = 1;
			}
            // Power 9 is a fixed 500-unit horizontal shove with no vertical part.
            JUMP(500f * dir, 0);
            isHurt9 = false;
			hurting = true;
		}
	}
    //ACTIONS FOR CHARACTER
    void RUN()
    {
        // Facing follows the sign of x. When x is zero, running stops and facing is left as it
        // was.
        if (x > 0)
        {
            direction = true;
            isRunning = true;
        }
        else if (x < 0)
        {
            direction = false;
            isRunning = true;
        }
        else
        {
            STOPRUNNING();
        }
    }

    void RUNLEFT()
    {
        x = -touchXMaxSpeed;
        RUN();
    }

    void RUNRIGHT()
    {
		x = touchXMaxSpeed;
		RUN();
    }
    void STOPRUNNING()
    {
        isRunning = false;
    }

    void STOPMOVEMENT()
    {
        isRunning = false;
        x = 0;
        // Unlike STOPRUNNING, this also zeroes the controller's velocity and the local snapshot.
        rcc.pubVel.x = 0;
        scVel.x = 0;
    }
    
    public void JUMPAWAY(bool toRight, float force)
    {
        Debug.Log("JUMP AWAY");
        float dir=-1;

        if (toRight == true)
        {
            dir = 1;
        }

        // force scales both components. For example, pcJumpForce 10, force 0.5 and toRight false
        // give (-5, 5).
        JUMP(dir* pcJumpForce * force, pcJumpForce * force);
    }

    public void JUMPKEY()
    {
        // Keeps the current horizontal velocity as the jump's x component.
        JUMP(scVel.x, pcJumpForce);
    }

    void JUMP(float xJump, float yJump)
    {
        // No force is applied here. The force is carried only as the offset of jumpTapPos from the
        // character's screen point. Update clears both flags at the start of its main block, so a
        // request lasts one frame.
        jumpButtonHeld = true;
        jumpButtonDown = true;
        Vector3 force = new Vector3(xJump, yJump, 0);
        jumpTapPos = Camera.main.WorldToScreenPoint(transform.position) + force;
    }
	void CROUCH(){
		// Update resets crouchPressed every frame, so crouch must be re-requested each frame while
		// held.
		globals.crouchPressed = true; 
    }
		
	void STOPCROUCHING(){
		globals.crouchPressed = false; 
	}

    void ATTACK()
    {
        // Not reset each frame; Update clears it through STOPATTACKING once the Attack button is
        // released.
        globals.attackPressed = true;
    }

    void STOPATTACKING()
    {
        globals.attackPressed = false;
    }

	void PAUSE()
	{
        qct.pauseGame();
	}

    public void CANCEL()
    {
        CANCELCOMBO();
        CANCELAUTOCOMBO();
    }

	void CANCELCOMBO()
	{
        qct.cancelCombo(false, globals.NoQ);
	}

    bool CANCELAUTOCOMBO()
    {
        // Returns true only for the four listed combo names; a null combo gives false. Update uses
        // true to swallow the jump press.
        if (globals.comboInUse != null)
        {
            if (globals.comboInUse.Equals("UUU") || globals.comboInUse.Equals("DTT") || globals.comboInUse.Equals("TUU") || globals.comboInUse.Equals("TTT"))
            {
                qc.cancelAutoCombos(globals.NoQ);
                return true;
            }
        }

        return false;
    }
	void ADDQUARKTOCOMBO(int quark)
	{
        qct.addQuarkToCombo(quark);
	}

	void VIEWMAP(bool letsView)
	{
        // Ignored during conversation, pause or chase maps. viewingMap takes the camera's return
        // value rather than letsView.
        if (!globals.inConversation && !globals.paused && globals.mapStorageInfos[globals.currentMapStorageInfoIndex].chase == null)
        {
			viewingMap = (GameObject.Find("Camera").GetComponent("CameraController") as CameraController).viewMap(letsView);
        }
	}
    #endregion
	#region Axis methods
	/// <summary>
	/// Mimics axis gravity and sensitivity on raw input. Reversing direction snaps to 0 first.
	/// Holding right at sens 3 and delta 0.016 adds 0.048 per frame, reaching 1 in about 21 frames.
	/// On release, grav pulls the value back without crossing zero. Raw values other than -1, 0 and
	/// 1 leave the axis unchanged.
	/// </summary>
	public void UpdateAxisValues()
	{
		float myHorizontalAxis = Input.GetAxisRaw("Horizontal");
		float myVerticalAxis = Input.GetAxisRaw("Vertical");
		float delta = Time.deltaTime;

        if (myHorizontalAxis == -1)
        {
            if (myHor > 0)
            {
                myHor = 0;
            }
            else
            {
                myHor -= (delta * sens);
            }
        }
        else if (myHorizontalAxis == 0)
        {
            if (myHor < 0)
            {
                myHor += (delta * grav);
                if (myHor > 0)
                {
                    myHor = 0;
                }
            }
            else if (myHor > 0)
            {
                myHor -= (delta * grav);
                if (myHor < 0)
                {
                    myHor = 0;
                }
            }
        }
        else if (myHorizontalAxis == 1)
        {
            if (myHor < 0)
            {
                myHor = 0;
            }
            else
            {
                myHor += (delta * sens);
            }
        }
        myHor = Mathf.Clamp(myHor, -1f, 1f);

		if (myVerticalAxis == -1)
		{
			if (myVer > 0)
			{
				myVer = 0;
			}
			else
			{
				myVer -= (delta * sens);
			}
		}
		else if (myVerticalAxis == 0)
		{
			if (myVer < 0)
			{
				myVer += (delta * grav);
				if (myVer > 0)
				{
					myVer = 0;
				}
			}
			else if (myVer > 0)
			{
				myVer -= (delta * grav);
				if (myVer < 0)
				{
					myVer = 0;
				}
			}
		}
		else if (myVerticalAxis == 1)
		{
			if (myVer < 0)
			{
				myVer = 0;
			}
			else
			{
				myVer += (delta * sens);
			}
		}
		myVer = Mathf.Clamp(myVer, -1f, 1f);
	}
	
	public float GetHorizontalAxis()
	{
		return myHor;
	}
	
	public float GetVerticalAxis()
	{
		return myVer;
	}

    /// <summary>
    /// Update calls this after UpdateAxisValues, so the forced full value is what movement reads
    /// that frame.
    /// </summary>
    public void ForceAxisForSpeedLevel(bool goRight)
    {
        if (goRight)
        {
            myHor = 1;
        }
        else
        {
            myHor = -1;
        }
    }
	
	public void RecenterAllAxis()
	{
		float centerTime = 0f;
		// Multiplying by zero sets both axes to 0.
		myHor     = myHor * centerTime;
		myVer     = myVer * centerTime;
    }
    #endregion

    // Update is called once per frame
    void Update()
    {
		// Axis smoothing runs before the chase override so that ForceAxisForSpeedLevel has the
		// last word.
		UpdateAxisValues();
        
        tapDuringConversation = false;

        if (controlSwitch != globals.oneFingerControls)
        {
            touchPos = Vector2.zero;
            touchRunPos = Vector2.zero;
            touchJumpPos = Vector2.zero;
            controlSwitch = globals.oneFingerControls;
        }
		
        if (globals.isPC)
        {
			// While paused, keystrokes go to qct.inputReceived, with the Pause button reported as
			// "Pause". The return skips all movement.
			if(globals.paused)
			{
                if(Input.anyKeyDown)
				{
					string s = Input.inputString;
					if(Input.GetButtonDown("Pause"))
					s = "Pause";
					qct.inputReceived(s);
				}
				return;
			}

			if(Input.GetButtonDown("Pause")){
				Debug.Log ("button down pause");
				PAUSE();
			}
			if(globals.inConversation && Input.anyKeyDown)
            {
				// Arrow keys in conversation are ignored. Space flags a tap that LateUpdate turns
				// into skipping a segment.
				if(Input.GetKeyDown(KeyCode.UpArrow) ||
				   Input.GetKeyDown(KeyCode.DownArrow) ||
				   Input.GetKeyDown(KeyCode.LeftArrow) ||
				   Input.GetKeyDown(KeyCode.RightArrow))
				{
					//do nothing. they're just moving.
				}else if(Input.GetKeyDown(KeyCode.Space))
				{
                    if(!spaceDoesntCount)
                        tapDuringConversation = true;
                    spaceDoesntCount = false;
				}
            }

			}
        if (chasing)
        {
            // Death restores the forced start-run and withdraws permission to end it.
            if (globals.isDead)
            {
                forceRunAtStart = true;
                allowedToStartChase = false;
			}
            

			if(forceRunAtStart || forceRunAtEnd)
            {
                globals.canMove = true;
                ForceAxisForSpeedLevel(chaseDirectionRight);
                // Once foundCatAtStart and allowedToStartChase hold, any horizontal input or key
                // press ends the start-run. forceRunAtEnd is not cleared here.
                if (globals.foundCatAtStart && allowedToStartChase)
			    {
					if (Input.GetAxis("Horizontal") != 0 || Input.anyKeyDown)
					{
						forceRunAtStart = false;
					}
                }
            }
        }

			{
                // Takes the snapshot and resets the per-frame outputs before the hurt checks. Jump
                // requests made later this frame therefore survive until the controller reads
                // them.
                scVel = rcc.pubVel; 
				scPosition = transform.position;
				jumpButtonHeld = false;
				jumpButtonDown = false;
				
				x = 0;
				y = 0;
				globals.crouchPressed = false;
                checkPoison();
                checkIfFallenOutTheBottomOfScreen();

                checkHurt();

                // While hurting, the map closes, movement and attack are blocked, and the combo is
                // cancelled unless the fall was onto a platform.
                if (hurting)
				{
					if(viewingMap)
					{
						VIEWMAP(false);
					}
                    globals.canMove = false;
                    globals.willAttack = false;
                    globals.isAttacking = false;
                    if(!globals.fallOnPlatform){ 
                        qct.cancelCombo(false, globals.NoQ);
					}
				}
                else
                {
					if(Input.GetButtonDown("ViewMap"))
					{
						VIEWMAP(!viewingMap);
					}

					// Return triggers hurtSC(10) as a reset, except in zone TUT1, in conversation,
					// while paused or when disableReset is set.
					if(!globals.currentZone.Equals("TUT1") && !globals.inConversation && !globals.paused && !disableReset && Input.GetKeyDown(KeyCode.Return))
					{
						globals.hurtSC(10);
					}

                    if (globals.debugShowButtons)
                    {
                        if (Input.GetKeyDown(KeyCode.Alpha7))
                        {
                            globals.quarkCount[globals.UpQ]++;
                        }
                        if (Input.GetKeyDown(KeyCode.Alpha8))
                        {
                            globals.quarkCount[globals.DownQ]++;
                        }
                        if (Input.GetKeyDown(KeyCode.Alpha9))
                        {
                            globals.quarkCount[globals.TopQ]++;
                        }
                        if (Input.GetKeyDown(KeyCode.Alpha0))
                        {
                            globals.quarkCount[globals.BottomQ]++;
                        }
                        if (Input.GetKeyDown(KeyCode.Alpha6))
                        {
                            globals.charmCount++;
                            globals.player.playerData.charmsCarry++;
                            globals.player.playerData.charmsCollected++;
                        }

                        if (Input.GetKeyDown(KeyCode.H))
                        {
                            globals.taskArray[globals.TASKgotHiggsHair] = true;
                        }
                        if (Input.GetKeyDown(KeyCode.T))
                        {
                            globals.taskArray[globals.TASKgotTunneler] = true;
                            globals.taskArray[globals.TASKcharmLEPany] = true;
                        }
					}

					// In map view no movement input is read and current run and attack flags are
					// left as they are.
					if(viewingMap)
					{

					}
					else if (!globals.canMove)
					{
						STOPEVERYTHING ();
					}
					else if (globals.isPC)
					{
						// On the ground x is half the smoothed axis, at most 0.5. In the air it is
						// multiplied by 5 and clamped to ±0.5. For example, axis 0.2 gives 0.1
						// grounded and 0.5 airborne.
						x = this.GetHorizontalAxis () / 2;
						if(rcc.State == CharacterState.AIRBORNE || rcc.State == CharacterState.FALLING || rcc.State == CharacterState.JUMPING)
						{
							x = x * 5;
							if(x < -0.5f)
							{
								x = -0.5f;
							}else if(x > 0.5f)
							{
								x= 0.5f;
							}
						}
						y = GetVerticalAxis ();

						if (x != 0)
						{
							RUN();
						}
						else
						{
							STOPRUNNING();
						}

						bool canNorm = false;
						bool dialogue = false;

						if(Input.GetButtonDown("CancelCombo")){
							CANCELCOMBO();
							CANCELAUTOCOMBO();
						}
						if(Input.GetButtonDown("Jump"))
						{
							// A W-key jump skips the auto-combo cancel. The NPC check always runs,
							// and a cancel, an NPC or checkpoint hit, or crouchForced prevents the
							// jump.
							if(!Input.GetKeyDown(KeyCode.W))
							{
								canNorm = CANCELAUTOCOMBO();
							}
							dialogue = checkSpaceForNPC();
							if(!canNorm && !dialogue && !globals.crouchForced)
							{ 
								JUMPKEY();
							}
						}
						//Crouching
						if (Input.GetButton("Crouch"))
						{
							CROUCH();
						}
						//Quark Inputs
						if (Input.GetButtonDown("UpQuark"))
						{
							ADDQUARKTOCOMBO(globals.UpQ);
						}

						if (Input.GetButtonDown("DownQuark"))
						{
							ADDQUARKTOCOMBO(globals.DownQ);
						}

						if (Input.GetButtonDown("TopQuark"))
						{
							ADDQUARKTOCOMBO(globals.TopQ);
						}

						if (Input.GetButtonDown("BottomQuark"))
						{
							ADDQUARKTOCOMBO(globals.BottomQ);
						}
						
						//Attack
						if(Input.GetButton("Attack"))
						{
							ATTACK();
						}


					}


					// Release is detected on any non-hurt path outside map view, including when
					// movement is blocked.
					if(!viewingMap && Input.GetButton("Attack") == false && globals.attackPressed)
					{
						STOPATTACKING();
					}
				}
			}
    }

    bool checkSpaceForNPC()
    {
        // First checks conversation handlers within 128 units horizontally (400 in TUT1) and 64
        // vertically, skipping the one on qc's object. The first match is marked tapped.
        if (globals.mapStorageInfos[globals.currentMapStorageInfoIndex].NPCCount > 0)
        {
            ConvoHandler[] convos = FindObjectsOfType(typeof(ConvoHandler)) as ConvoHandler[];
            float xDist = 128;
            if (globals.currentZone.Equals("TUT1"))
                xDist = 400;
            foreach (ConvoHandler convoHand in convos)
            {
                if (Mathf.Abs(convoHand.gameObject.transform.position.x - gameObject.transform.position.x) < xDist) {
                    if (Mathf.Abs(convoHand.gameObject.transform.position.y - gameObject.transform.position.y) < 64) {
                        if (convoHand.gameObject != this.qc.gameObject)
                        {
                            convoHand.wasTapped = true;
                            return true;
                        }
                    }
                }
            }
        }
            
        // Otherwise it looks for a checkpoint with a tutorial task within 48 units of full 3D
        // distance, which starts that tutorial. The method returns true when either check handled
        // the press.
        for (int i = 0; i < globals.checkpointArray.Length; i++)
        {
            if (globals.checkpointArray[i] != null)
            {
                var temp = globals.checkpointArray[i].GetComponent<CheckpointScript>();
                if ( temp != null)
                {
                    
					if(temp.tutorialTask != -1)
					{
						if ((globals.checkpointArray[i].transform.position - this.gameObject.transform.position).magnitude < 48)
						{
                            GameObject.Find("GUI").GetComponent<QuarkComboTracker>().makeTutLQ(temp.tutorialTask);
							return true;
						}
					}
                }
            }
        }
        return false;
    }
    
    void conversationTapReceived(GameObject myNPC)
    {
        // With an NPC it marks that handler tapped; with null during a conversation it skips the
        // current segment.
        if (myNPC != null)
        {
            myNPC.GetComponent<ConvoHandler>().wasTapped = true;
        }
        else if (globals.inConversation)
        {
            globals.skipConvoSegment = true;
        }
    }

    void LateUpdate()
    {
        if (globals.inConversation)
        {
            if (tapDuringConversation)
            {
                conversationTapReceived(null);
            }

        }

        // Runs after every Update, so tap and swipe flags last exactly one frame.
        swiping = false;
		isTapping = false;
		isMultitapping = false;
        
    }

    void STOPEVERYTHING()
    {
		// Clears intent flags only; x and controller velocity are left untouched, unlike
		// STOPMOVEMENT.
		touchHeldTimer = 0;
        touching = false;
        STOPRUNNING();
        STOPCROUCHING();
        STOPATTACKING();
    }
    #region Attack Affects
    private bool enemyIsDead(GameObject myEnemy)
    {
        
        // Component types are checked in this order and the first one found decides. An object
        // with none of them counts as dead.
        if (myEnemy.GetComponent<ElectronScript>())
        {
            Debug.Log("This is electron number " + myEnemy.GetComponent<ElectronScript>().myElectronIndex);
            return myEnemy.GetComponent<ElectronScript>().isDead;

        }
        else if (myEnemy.GetComponent<MuonScript>())
        {
            return myEnemy.GetComponent<MuonScript>().isDead;
        }
        else if (myEnemy.GetComponent<GluonScript>())
        {
            return myEnemy.GetComponent<GluonScript>().isDead;
        }
        else if (myEnemy.GetComponent<ZosonScript>())
        {
            return myEnemy.GetComponent<ZosonScript>().isDead;
        }
        else if (myEnemy.GetComponent<WosonScript>())
        {
            return myEnemy.GetComponent<WosonScript>().isDead;
        }
        
        Debug.Log("I don't know what kind of enemy this is");
        return true;
    }
    #endregion
}
