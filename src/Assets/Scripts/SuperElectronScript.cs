/*
 * Controls a pack of ten electron sprites that feed on quark piles and, when the player touches
 * this trigger, attack and drain quarks from the cloud. Each sprite's animationCompleteDelegate is
 * switched among playAgain, attacked and bubbling, so the end of every clip decides the next one.
 * OnTriggerEnter starts an attack. playAgain removes quarks and hands the sprite to attacked,
 * which counts finished attacks until the attack ends. bubbling returns sprites to feeding.
 * quarkColor selects one pile and clip set, or a random one of four when it equals globals.NoQ.
 */
using UnityEngine;
using System;

public class SuperElectronScript : MonoBehaviour
{
	
	GameObject scObject;
	GameObject quarkTarget;
	GameObject neck;
	
	RaycastCharacterController sc;
	CloudObjectScript cloud;
	QuarkCommander qc;
	
	AudioSource fxPlayer;
	BoxCollider bc;
	float volumeLevel;

	/// <summary>
	/// Within 256 units the sound is at full level and beyond 1200 it is silent; checkVolume
	/// interpolates between the two.
	/// </summary>
	float innerDistance = 256f;
	float outerDistance = 1200f;
	
	[HideInInspector]
	public bool isOnScreen;
	public tk2dAnimatedSprite mainElectron;
	public tk2dAnimatedSprite feast1;
	public tk2dAnimatedSprite feast2;
	public tk2dAnimatedSprite feast3;

	public tk2dAnimatedSprite hopper1;
	public tk2dAnimatedSprite hopper2;
	public tk2dAnimatedSprite hopper3;

	public tk2dAnimatedSprite idle1;
	public tk2dAnimatedSprite idle2;
	public tk2dAnimatedSprite idle3;

	public tk2dAnimatedSprite qp0;
	public tk2dAnimatedSprite qp1;
	public tk2dAnimatedSprite qp2;
	public tk2dAnimatedSprite qp3;
	/// <summary>
	/// Snapshot of the player's quark counts, in bottom, down, top, up order, taken when an attack
	/// begins; it sets how many quarks each drain removes.
	/// </summary>
	int[] stealQuarks;


	public tk2dAnimatedSprite[] allElectrons;
	public string[] allAnimations;
	public string[] allAttacks;
	public string[] allFeasts;
	public tk2dAnimatedSprite[] allQuarkPiles;
	float attackTimer;
	public int myElectronIndex;
	public int myEnemyIndex;
	public string enemyType;
	public string prefix;
	public int cloudToAttack;
	public string cloudString;
	public string attackAnimation;
	public string bubbleAnimation;
	public int quarkColor;
	public Color[] quarkColors;
	public Color electronColor;
	public bool isAlert;
	public bool isAttacking;
	public bool doneAttacking;
	public bool travelling;
	public bool arrived;
	int attackCount;
	int stolenQuarkCount;
	string currentSound = "NOTHING";

	public Vector3 startPosition;
	public Vector3 endPosition;

	public bool isAwake = true;//false when on eyeball level.
	
	[HideInInspector]
	public string currentState = "off";
	[HideInInspector]
	public string nextState = "off";

	
	void Start()
	{
		// quarkColor and cloudToAttack index allFeasts, allAttacks and allQuarkPiles, so a
		// quarkColor other than NoQ must be 0 to 3.
		allElectrons = new tk2dAnimatedSprite[]{mainElectron,feast1,feast2,feast3,hopper1,hopper2,hopper3,idle1,idle2,idle3};
		allAnimations = new string[]{"eon_superhop1", "eon_superhop2", "eon_superhop3", "eon_superhop4"};
		allAttacks = new string[]{"eon_superbottomattack", "eon_superdownattack", "eon_supertopattack", "eon_superupattack"};
		allFeasts = new string[]{"eon_superbottomloop", "eon_superdownloop", "eon_supertoploop", "eon_superuploop"};
		allQuarkPiles = new tk2dAnimatedSprite[]{qp0,qp1,qp2,qp3};

		fxPlayer = gameObject.AddComponent<AudioSource>();
		fxPlayer.volume = globals.soundLevel;
		
		scObject = GameObject.Find("Character");
		sc = scObject.GetComponent<RaycastCharacterController>();
		qc = GameObject.Find("Character").GetComponentInChildren<QuarkCommander>();
		cloud = null;
		cloud = GameObject.Find("CloudObject").GetComponent<CloudObjectScript>();
		bc = GetComponent<BoxCollider>();
		enemyType = "ELECTRON";
		prefix = "eon_";

		// With a set colour only its own pile stays visible, and that colour is the cloud slot
		// attacked; with NoQ all four piles show.
		if(quarkColor != globals.NoQ)
		{
			cloudToAttack = quarkColor;
			qp0.color = Color.clear;
			qp1.color = Color.clear;
			qp2.color = Color.clear;
			qp3.color = Color.clear;
			allQuarkPiles[cloudToAttack].color = Color.white;
		}else {
			qp0.color = Color.white;
			qp1.color = Color.white;
			qp2.color = Color.white;
			qp3.color = Color.white;
		}

		foreach(tk2dAnimatedSprite e in allElectrons)
		{
			if(quarkColor==globals.NoQ)
			{
				e.Play(allFeasts[UnityEngine.Random.Range(0,4)]);
			}else {
				e.Play(allFeasts[quarkColor]);
			}
			// Puts every sprite into the callback chain, so playAgain picks its next clip when the
			// current one ends.
			e.animationCompleteDelegate = playAgain;
			if(!isAwake)
			{
				e.Stop();
				e.color = Color.clear;
			}

		}

		// Passing false turns collision back on between the QuarkCommander's collider and this
		// one.
		Physics.IgnoreCollision(qc.gameObject.collider, collider, false);

		playFX("FEAST");


	}

	void playFX(string sound)
	{
		if(globals.gameStarted)
		{
			AudioClip thisSound = null;
			
			// Volume is computed only when a sound starts, so a running loop keeps the level it
			// began with, at most half the global level.
			fxPlayer.volume = globals.soundLevel*volumeLevel*.5f;
			
			if(sound==null) { 
				if(fxPlayer.loop){ 
					fxPlayer.Stop(); 
					fxPlayer.loop = false; 
				}
			}else if(sound.Equals("RANDOM"))
			{
				fxPlayer.loop = false;
				// Range(0,5) yields 0 to 4: 0 plays one of three barks, 2 plays the growl, and 1,
				// 3 or 4 play the snort.
				int whichSound = UnityEngine.Random.Range(0,5);
				if(whichSound == 0) thisSound = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronBark"+UnityEngine.Random.Range(0,3));
				else if(whichSound == 2) thisSound = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronGrowl");
				else thisSound = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronSnort");
			
			}else if(sound.Equals("FEAST"))
			{
				thisSound = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronFeast");
				fxPlayer.loop = true;
				
			}else if(sound.Equals("BARK")) {
				
				thisSound = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronBark"+UnityEngine.Random.Range(0,3));
			
			}else if(sound.Equals("HIT")) {
			
				thisSound = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronWhimper"+UnityEngine.Random.Range(1,3));
				 
			}else {
				
				thisSound = (AudioClip)Resources.Load("Sound/Effects/Animal/ElectronBark"+UnityEngine.Random.Range(0,3));
			}
			
			
			if(thisSound!=null)
			{
				currentSound = sound;
				if(fxPlayer.loop)
				{
					fxPlayer.clip = thisSound;
					fxPlayer.Play();
				}else {
					
					// 1.05946 is the equal-tempered semitone ratio, so one-shots are raised by 0
					// to 4 semitones, up to about 1.26 times the base pitch.
					fxPlayer.pitch = Mathf.Pow(1.05946f,UnityEngine.Random.Range(0,5));
					fxPlayer.PlayOneShot(thisSound);
				}
			}
		}
	}

	void checkVolume()
	{
		float howFar = (scObject.transform.position - transform.position).magnitude;
		
		if(howFar<innerDistance){
			volumeLevel = 1f;
		}else if(howFar>outerDistance) {
			volumeLevel = 0;
		}else{
			// Linear falloff: at 728 units the level is (1200-728)/944 = 0.5.
			volumeLevel = (outerDistance - howFar)/(outerDistance-innerDistance);
		}
	}

	void Update()
	{
		checkVolume();
		if(isAlert)
		{
			if(isAttacking){
				foreach(tk2dAnimatedSprite e in allElectrons)
				{
					if(quarkColor != globals.NoQ){
						// A sprite not on its colour's attack clip restarts its current clip at
						// one of its last frames, so it ends soon and playAgain fires.
						if(e.CurrentClip != e.GetClipByName(allAttacks[quarkColor])){
							e.PlayFromFrame(e.CurrentClip.frames.Length-UnityEngine.Random.Range(0,6));
							e.animationCompleteDelegate = playAgain;
						}
					}else if(!e.Playing) {
						e.Play(allAttacks[UnityEngine.Random.Range(0,4)]);
						e.animationCompleteDelegate = playAgain;
					}
				}
			}else if(globals.decoyOn)
			{
				foreach(tk2dAnimatedSprite e in allElectrons)
				{
					// Under a decoy, sprites start hopping at frame 0, 1 or 2, so they do not move
					// in step.
					if(!e.IsPlaying("eon_superhop1"))
					{
						e.Play("eon_superhop1");
						e.PlayFromFrame(UnityEngine.Random.Range(0,3));
						e.animationCompleteDelegate = playAgain;
					}
				}
			}
		}

	}

	void playAgain(tk2dAnimatedSprite sprite, int clipId)
	{
		// Outside an attack, a decoy makes sprites hop. Otherwise each sprite has a 19 in 20
		// chance of another feed loop and a 1 in 20 chance of a hop with a random sound.
		if(!isAttacking) {
			if(globals.decoyOn)
			{
				if(UnityEngine.Random.Range(0,2)==1)
				{
					sprite.FlipX();
				}
				sprite.Play("eon_superhop1");
				sprite.animationCompleteDelegate = playAgain;
			}else if(UnityEngine.Random.Range(0,20)!=0){
				int whichClip = quarkColor;
				if(quarkColor==globals.NoQ)
				{
					whichClip = UnityEngine.Random.Range(0,4);
				}
				sprite.Play(allFeasts[whichClip]);
			}else {
				if(UnityEngine.Random.Range(0,2)==1)
				{
					sprite.FlipX();
				}
				sprite.Play(allAnimations[UnityEngine.Random.Range(0,allAnimations.Length)]);
				playFX("RANDOM");
			}
		}else {
			playFX("BARK");
			
			if(quarkColor != globals.NoQ)
			{
				sprite.Play(allAttacks[cloudToAttack]);
				// Each pass removes count/10 + 1 quarks of that colour, using integer division, so
				// a snapshot of 25 removes 3.
				for(int i=0; i<stealQuarks[quarkColor]/10+1; i++)
				{
					cloud.removeQuarkFromCloud(cloudToAttack);
				}
			}else {
				sprite.Play(allAttacks[UnityEngine.Random.Range(0,4)]);
				// With NoQ, every quark type is drained by the same rule, each using its own
				// snapshot count.
				for(int j=0; j<(int)globals.qTypes.TOTAL; j++)
				{
					for(int i=0; i<stealQuarks[j]/10+1; i++)
					{
						cloud.removeQuarkFromCloud(j);
					}
				}
			}
			// The sprite's next clip end goes to attacked, where it is counted toward finishing
			// the attack.
			sprite.animationCompleteDelegate = attacked;
		}
	}

	public void wasHit(int power)
	{
		playFX("HIT");
		foreach(tk2dAnimatedSprite e in allElectrons)
		{
			// Range(1,5) picks hop clips 1 to 4, while a sleeping electron's sprites stay stopped
			// and clear.
			e.Play("eon_superhop"+UnityEngine.Random.Range(1,5));
			e.animationCompleteDelegate = playAgain;
			if(!isAwake)
			{
				e.Stop();
				e.color = Color.clear;
			}
		}
	}

	void attacked(tk2dAnimatedSprite sprite, int clipId)
	{
		attackCount++;
		int whichClip = quarkColor;
		if(quarkColor==globals.NoQ)
		{
			whichClip = UnityEngine.Random.Range(0,4);
		}
		sprite.Play(allAttacks[whichClip]);
		sprite.animationCompleteDelegate = bubbling;
		// attackCount counts attacked callbacks from all sprites. At 10, the number of sprites,
		// the attack ends and later clip ends fall back to feeding.
		if(attackCount>=allElectrons.Length)
		{
			doneAttacking = true;
			isAttacking = false;
			UnityEngine.Debug.Log("done attacking");
		}
	}

	void bubbling(tk2dAnimatedSprite sprite, int clipId)
	{
		if(UnityEngine.Random.Range(0,20)!=0){
			int whichClip = quarkColor;
			if(quarkColor==globals.NoQ)
			{
				whichClip = UnityEngine.Random.Range(0,4);
			}
			sprite.Play(allFeasts[whichClip]);
		}else {
			sprite.Play(allAnimations[UnityEngine.Random.Range(0,allAnimations.Length)]);
		}
		
		// While the attack runs, a bubbling sprite keeps bubbling; once it ends, the sprite
		// returns to playAgain.
		if(!isAttacking) {
			sprite.animationCompleteDelegate = playAgain;
		}else {
			sprite.animationCompleteDelegate = bubbling;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.transform.tag.Equals("Player"))
		{
			if(!isAttacking) {
				bool canAttack = false;
				// An electron tied to one colour attacks only if the player holds some of that
				// colour; with NoQ it always attacks.
				if(quarkColor==globals.NoQ)
				{
					canAttack = true;
				}else if(globals.quarkCount[quarkColor] > 0)
				{
					canAttack = true;
				}
				if(canAttack)
				{
					// Counts are captured now, so quarks lost during the attack do not shrink
					// later drains.
					stealQuarks = new int[]{globals.quarkCount[globals.BottomQ],globals.quarkCount[globals.DownQ],globals.quarkCount[globals.TopQ],globals.quarkCount[globals.UpQ]};
					
					isAwake = true;//obviously awake if there is a threat
					isAlert = true;
					isAttacking = true;
					doneAttacking = false;
					attackCount = 0;
					globals.scDialogue = "SURPRISEATTACK";
					GameObject.Find("Character").GetComponentInChildren<QuarkCommander>().cancelAutoCombos(globals.NoQ);
					GameObject.Find("GUI").GetComponentInChildren<QuarkComboTracker>().cancelCombo(false, globals.NoQ);
				}
			}
		}
	}
}
