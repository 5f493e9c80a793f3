/*
 * Drives the lock that counts the electrons still to be delivered. Start centres the lock on the
 * map, shows the count as two digit sprites and builds one left and one right link per electron.
 * enemyDelivered decrements globals.electronsStillLocked and starts a one-second catch animation,
 * which Update plays out by updating the digits and turning the matching links off. Update also
 * keeps the lock near the camera. In the box level, checkHeight stops the character rising past
 * height 64 until the count reaches zero.
 */
using UnityEngine;

public class Lock : MonoBehaviour 
{
	public GameObject camera;
	public GameObject scObject;
	
	public tk2dAnimatedSprite LockTens;
	public tk2dAnimatedSprite LockOnes;
	public tk2dSprite LockBase;
	public tk2dSprite LockReds;
	public tk2dSprite LockGreens;
	
	public tk2dSprite LockLightGreenLeft;
	public tk2dSprite LockLightRedLeft;
	public tk2dSprite LockLightGreenRight;
	public tk2dSprite LockLightRedRight;
	public tk2dSprite LockShine;
	public tk2dSprite LockVignette;

	public tk2dAnimatedSprite[] LinksLeft;
	public tk2dAnimatedSprite[] LinksRight;
	
	float lightTimer;
	float flashTimer;
	
	bool enemyCaught;
	
	void Start () 
	{
		this.transform.position = new Vector3((globals.mapWidth/2)*globals.tileSize,this.transform.position.y,95);
		LockLightGreenLeft.color = Color.clear;
		LockLightRedLeft.color = Color.clear;
		LockLightGreenRight.color = Color.clear;
		LockLightRedRight.color = Color.clear;
		LockVignette.color = Color.clear;
		
		// With no electrons needed, or outside the box level, every lock sprite is made
		// transparent and no links are built.
		if(globals.electronsNeededToUnlock==0 || !globals.thisIsTheBox)
		{
			LockTens.color = Color.clear;
			LockOnes.color = Color.clear;
			LockBase.color = Color.clear;
			LockReds.color = Color.clear;
			LockGreens.color = Color.clear;
			LockShine.color = Color.clear;
		}
		else
		{
			globals.electronsStillLocked = globals.electronsNeededToUnlock;
			// The digits are animation frames: 23 electrons shows frame 2 on the tens sprite and
			// frame 3 on the ones sprite, and Stop holds each frame.
			LockTens.PlayFromFrame(globals.electronsNeededToUnlock/10);
			LockTens.Stop();
			LockOnes.PlayFromFrame(globals.electronsNeededToUnlock%10);
			LockOnes.Stop();
		
			LockReds.color = Color.white;
			LockGreens.color = Color.clear;
		
			lightTimer = 0;
			enemyCaught = false;
			LinksLeft = new tk2dAnimatedSprite[globals.electronsNeededToUnlock];
			LinksRight = new tk2dAnimatedSprite[globals.electronsNeededToUnlock];
		
			//set all the links to ON
			for(int i=0;i<globals.electronsNeededToUnlock;i++)
			{
				// Link i sits 160+36*i units left and right of the lock, each a little further
				// back in z; the right links are mirrored.
				Vector3 offset = new Vector3(160+36*i,0,0);
				Vector3 offset2 = new Vector3(0,0,1+0.01f*i);//so they stack on top of one another.
				GameObject link = (GameObject)Object.Instantiate(Resources.Load("InGameObjects/Link"),this.transform.position - offset+offset2, Quaternion.identity);
				GameObject link2 = (GameObject)Object.Instantiate(Resources.Load("InGameObjects/Link"),this.transform.position + offset+offset2, Quaternion.identity);
				link.transform.parent = LockBase.transform;
				link2.transform.parent = LockBase.transform;
				LinksLeft[i] = link.GetComponent<tk2dAnimatedSprite>();
				LinksRight[i] = link2.GetComponent<tk2dAnimatedSprite>();
				LinksRight[i].FlipX();
				LinksLeft[i].Play("ON");
				LinksRight[i].Play("ON");
			}
		}
	}
	
	void Update () 
	{
		if(globals.thisIsTheBox)
			checkHeight();
		if(globals.electronsNeededToUnlock>0)
		{
			// When the camera is more than camWidth+300 left of the lock, or more than 300 right
			// of it, the lock jumps camWidth+600 toward it, unless that would put it within 300 of
			// a map edge; with camWidth 1024 the jump is 1624.
			float bufferDistance = 300;
			float camWidth = globals.OverrideScreenWidth;
		
			//if the lock is far enough off screen, move it along
			if(camera.transform.position.x < this.transform.position.x- camWidth-bufferDistance) //to left
			{
				if(this.transform.position.x- camWidth- (bufferDistance*2) > bufferDistance)
				{
					this.transform.position -= new Vector3(camWidth+(bufferDistance*2),0,0);
				}
			}
			else if(camera.transform.position.x > this.transform.position.x + bufferDistance)
			{
				if(this.transform.position.x+ camWidth+ (bufferDistance*2) < globals.mapWidth*globals.tileSize-bufferDistance)
				{
					this.transform.position += new Vector3(camWidth+(bufferDistance*2),0,0);
				}
			}
		
			if(enemyCaught)
			{
				lightTimer += Time.deltaTime;
				// flashTimer cycles ten times a second. Doubling it and folding values above 1
				// gives a triangle wave, so 0.75 becomes 1.5 and then 0.5; this fades the red
				// lights in and the green lights out.
				flashTimer += Time.deltaTime*10;
				if(flashTimer>=1)
				{
					flashTimer--;
				}
			
				float linkLight1 = 1*flashTimer*2;
				if(linkLight1>1)
				{
					linkLight1 = (2 - linkLight1);
				}
				
				//check if you're hiding in a box, we want to put in a rollover lightning effect
				if(camera.transform.position.y<-512)
				{
					LockVignette.color = new Color(0.6666667f,1,0.9411765f,0.5f);
					float scale = Random.Range(50,100)*1.0f/100f;
					LockVignette.gameObject.transform.localScale = new Vector3(scale,scale,scale);
					float offset = Random.Range(-200,200);
					LockVignette.gameObject.transform.position = new Vector3(this.transform.position.x+offset,camera.transform.position.y+globals.OverrideScreenHeight,scale);
					
					
				}
			
				LockLightRedLeft.color = new Color(1,1,1,linkLight1);
				LockLightGreenLeft.color = new Color(1,1,1,1-linkLight1);
		
				LockLightRedRight.color = new Color(1,1,1,linkLight1);
				LockLightGreenRight.color = new Color(1,1,1,1-linkLight1);
				
				// After 0.9 s the ones digit squashes with the flash, and so does the tens digit
				// when the remaining count is a multiple of ten. At 0.95 s the digits show the new
				// count. After 1 s the scales reset, the links at the decremented index turn off
				// and the catch ends.
				if(lightTimer>0.9f)//hooking up here
				{
					LockOnes.gameObject.transform.localScale = new Vector3(1,1-linkLight1,1);
					if(globals.electronsStillLocked%10==0)
					{
						LockTens.gameObject.transform.localScale = new Vector3(1,1-linkLight1,1);
					}
				}
				
				if(lightTimer>0.95f)//hooking up here
				{
					LockTens.PlayFromFrame( globals.electronsStillLocked/10);
					LockTens.Stop();
					LockOnes.PlayFromFrame(globals.electronsStillLocked%10);
					LockOnes.Stop();
				}
				
				if(lightTimer>1)
				{
					LockOnes.gameObject.transform.localScale = new Vector3(1,1,1);
					LockTens.gameObject.transform.localScale = new Vector3(1,1,1);
					LockVignette.color = Color.clear;
					LinksLeft[globals.electronsStillLocked].Play("OFF");
					LinksRight[globals.electronsStillLocked].Play("OFF");
					enemyCaught = false;
					lightTimer = 0;
					// When the count reaches zero, the unlocked word is shown and the green base
					// replaces the red one.
					if(globals.electronsStillLocked==0)
					{
						GameObject gui = GameObject.Find ("GUI");
						QuarkComboTracker qct = (QuarkComboTracker)gui.GetComponent(typeof(QuarkComboTracker));
						qct.makeBigWord("unlocked");
						LockReds.color = Color.clear;
						LockGreens.color = Color.white;
					}
				}
			}
			else
			{
				// Idle cycle: a one-second triangle wave pulses the red lights while electrons
				// remain and the green lights once none do.
				lightTimer += Time.deltaTime;
				if(lightTimer>=1)
				{
					lightTimer--;
				}
				
				float linkLight1 = 1*lightTimer*2;
				if(linkLight1>1)
				{
					linkLight1 = (2-linkLight1);
				}
			
				if(globals.electronsStillLocked>0)
				{
					LockLightRedLeft.color = new Color(1,1,1,linkLight1);
					LockLightRedRight.color = new Color(1,1,1,linkLight1);
		
					LockLightGreenLeft.color = new Color(1,1,1,0);
					LockLightGreenRight.color = new Color(1,1,1,0);
				}
				else
				{
					LockLightGreenLeft.color = new Color(1,1,1,linkLight1);
					LockLightGreenRight.color = new Color(1,1,1,linkLight1);
		
					LockLightRedLeft.color = new Color(1,1,1,0);
					LockLightRedRight.color = new Color(1,1,1,0);
				}
			}
		}
	}
	
	public void enemyDelivered()
	{
		enemyCaught = true;
		// Outside the box level only the catch flag and timers are set. The count is decremented
		// before it is used as an index, so with 5 left the links at index 4 zap here and turn off
		// at the end of the catch.
		if(globals.thisIsTheBox)
		{
			if(globals.electronsStillLocked>0)
			{
				globals.electronsStillLocked--;
				LinksLeft[globals.electronsStillLocked].Play("ZAP");
				LinksRight[globals.electronsStillLocked].Play("ZAP");
			}
		}
		lightTimer = 0;
		flashTimer = 0;
	}
	
	void checkHeight()
	{
		// While the lock is shut, rising above y 64 shows the locked word, shakes the camera,
		// calls hurtSC(3) and clamps the character back to 64. Because of this clamp, the win
		// check below can pass only once the count is zero.
		if(scObject.transform.position.y>64)
		{
			//cant run to lock
			if(globals.electronsStillLocked>0)
			{
				GameObject gui = GameObject.Find ("GUI");
				QuarkComboTracker qct = (QuarkComboTracker)gui.GetComponent(typeof(QuarkComboTracker));
				qct.makeBigWord("locked");
				globals.cameraShake1 = true;
				scObject.transform.position = new Vector3(scObject.transform.position.x,64,scObject.transform.position.z);
				globals.hurtSC(3);
			}
		}
		// wonGame makes sure the win is flagged only once.
		if(scObject.transform.position.y>128 && !globals.wonGame)
		{
			globals.wonGame = true;
			globals.gameOver = true;//kinda
			Debug.Log ("Game over game won");
		}
	}
}
