/*
 * A trigger checkpoint inside a level. Once the tile map exists, Update makes the checkpoint
 * ignore collisions with enemies and quarks and sets up the sign sprites one time; while isUsed is
 * true, it spins the signs and lights the lamp. The first player entry writes the map changes
 * cached in globals.mCache into the stored layout, marks every other checkpoint unused and, unless
 * the checkpoint is an exit, saves through globals.player. Exits and tutorial checkpoints skip the
 * spin and the quark safety tube.
 */
using UnityEngine;

/** This class represents a checkpoint within a level, triggering a save function when the cat enters the checkpoint trigger.
**/ 

public class CheckpointScript : MonoBehaviour {

	public bool isUsed = false;  
	public string zoneIcon0 = string.Empty;  
	public string zoneIcon1 = string.Empty;  
	public float direction0 = 0;   // offset from spin direction (in degrees), see update()
	public float direction1 = 0;   
	public bool word0 = false;  
	public bool word1 = false;   
	public tk2dAnimatedSprite anim0 = null;  
	public tk2dAnimatedSprite anim1 = null;   
	public tk2dSprite light = null;   
	private float realDirection0 = 0;
	private float spinDirection0 = 0;  
	private float realDirection1 = 0;
	private float spinDirection1 = 0;
	private bool ignoredCollisions = false;  
	private bool correctSign = false;  
	private bool spun = false;   
	public Vector2 catPosition = Vector2.zero;  
	public bool thisIsAnExit = false;  
	/// <summary>
	/// When true, a touch clears the cloud near the checkpoint and the save zeroes the carried
	/// quarks. Update turns it off for exits, tutorial checkpoints and any checkpoint with a
	/// zoneIcon0.
	/// </summary>
	public bool quarkSafetyTube = true;   
	public int tutorialTask = -1;   

	void Start(){
		isUsed = false;
	}
	void Update(){
		/** Ignore collisions with enemies and quarks. **/
		if(globals.tileMapCreated && !ignoredCollisions){
			ignoreCollisions();
			ignoredCollisions = true;
			
			if(thisIsAnExit || tutorialTask != -1){
				spun = true;
				correctSign = true;
				quarkSafetyTube = false;
			}
			
			/** Hide the light initially. **/
			if (light != null){
				light.color = Color.clear;
			}
		}
		
		/** 'Operate' the sign above the checkpoint. **/
		if(zoneIcon0 != string.Empty && !correctSign){
			
			quarkSafetyTube = false;
		
			if(zoneIcon0.Equals("TALLY")){
				Debug.Log ("THIS IS A TALLY =" + zoneIcon0);
				correctSign = true;
				spun = true;
			} else {
	
			if(anim0){
			
				Debug.Log ("ZONE ICON 0 =" + zoneIcon0 + " direction0=" + direction0);
				if(!anim0.IsPlaying(zoneIcon0)){
					anim0.Play(zoneIcon0);
				}
				// Directions within 90 degrees of upright, or beyond ±270, use frame 0 (or frame 1
				// for words). Any other direction uses frame 2 (or 3), with 180 subtracted.
				// Example: direction0 = 120 gives frame 2 and realDirection0 = -60.
				if(direction0 > -90 && direction0 < 90 || direction0 > 270 || direction0 < -270){
					if(word0){
						anim0.PlayFromFrame(1);
						// Word frames are also moved 16 units down in local space.
						anim0.gameObject.transform.localPosition -= new Vector3(0,16,0);
					} else {
						anim0.PlayFromFrame(0);
					}
					realDirection0 = direction0;
				} else {
					if(word0){
						anim0.PlayFromFrame(3);
						anim0.gameObject.transform.localPosition -= new Vector3(0,16,0);
					} else {
						anim0.PlayFromFrame(2);
					}
					realDirection0 = direction0 - 180;
				}
			
				// Stop leaves the sprite on the chosen frame; the spin starts 720 degrees ahead
				// and is run down in Update after the checkpoint is used.
				anim0.Stop();
				spinDirection0 = 720;
				anim0.transform.localRotation = Quaternion.AngleAxis(spinDirection0 + realDirection0, Vector3.forward);
			} else {
				spun = true;
			}
			
			if(anim1){
				if(zoneIcon1 == string.Empty){
					anim1.color = Color.clear;
				} else {
				
				Debug.Log ("ZONE ICON 1 =" + zoneIcon1);
				if(!anim1.IsPlaying(zoneIcon1)){
					anim1.Play(zoneIcon1);
				}
				if(direction0 > -90 && direction0 < 90 || direction0 > 270 || direction0 < -270){
					if(word1){
						anim1.PlayFromFrame(1);
						anim1.gameObject.transform.localPosition -= new Vector3(0,16,0);
					} else {
						anim1.PlayFromFrame(0);
					}
					realDirection1 = direction1;
				} else {
					if(word1){
						anim1.PlayFromFrame(3);
						anim1.gameObject.transform.localPosition -= new Vector3(0,16,0);
					} else {
						anim1.PlayFromFrame(2);
					}
					realDirection1 = direction1 - 180;
				}
			
				anim1.Stop();
				spinDirection1 = -720;
				anim1.transform.localRotation = Quaternion.AngleAxis(spinDirection1 + realDirection1, Vector3.forward);
				}
			}
			correctSign = true;
			}
		}
		
		/** Spin the sign. **/
		if(isUsed){
			
			if(!spun){
				// Turns at 1440 degrees per second: from 720 it passes -20 after about 0.51
				// seconds, then snaps to 0 so the sign rests at its real direction. The second
				// sign turns the opposite way.
				spinDirection0 -= Time.deltaTime*720*2;
				if(spinDirection0 < -20){
					spinDirection0 = 0;
					spun = true;
				}
				spinDirection1 = -spinDirection0;
				if(anim0){
				anim0.transform.localRotation = Quaternion.AngleAxis(spinDirection0 + realDirection0, Vector3.forward);
				}
				if(anim1){
				anim1.transform.localRotation = Quaternion.AngleAxis(spinDirection1 + realDirection1, Vector3.forward);
				}
			}
			
			/** Show the light is this is used **/
			if (light != null){
				light.color = Color.white;
			}
		} else {
			/** Hide the light is this is not used **/
			if (light != null){
				light.color = Color.clear;
			}
		}
	
	}
	
	
	void ignoreCollisions(){
		// Dead enemies and entries without a collider are skipped.
		for(int i=0; i<globals.totalNumberOfEnemies; i++){
			if(globals.enemiesArray[i] != null && globals.enemiesArray[i].GetComponent<EnemyScript>() != null && globals.enemiesArray[i].GetComponent<EnemyScript>().enemyType != globals.enemyTypes.DEAD &&
						globals.enemiesArray[i].collider != null){
				Physics.IgnoreCollision(globals.enemiesArray[i].collider, transform.gameObject.collider);
			}
		}
		for(int i=0; i<globals.totalNumberOfQuarks; i++){
			if(globals.quarksArray[i] != null){
				Physics.IgnoreCollision(globals.quarksArray[i].collider, transform.gameObject.collider);
			}
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(!globals.isDead){ // if dead, don't save
			// Hit points are reset to 9 on any trigger entry while alive, before the Player tag or
			// isUsed is checked.
			globals.scHitPoints = 9;
			if(anim0){
				Instantiate(Resources.Load("BurstEffect"), anim0.transform.position, Quaternion.identity);
				Instantiate(Resources.Load("BurstEffect"), anim0.transform.position, Quaternion.identity);
				GameObject GUI = GameObject.Find("GUI"); 
				QuarkComboTracker LQ = GUI.GetComponent<QuarkComboTracker>(); 
				LQ.makeBigWord("checkpoint");
			} else if (!thisIsAnExit && globals.gameStarted && tutorialTask == -1) {
				Instantiate(Resources.Load("BurstEffect"), transform.position + new Vector3(0,100,0), Quaternion.identity);
				Instantiate(Resources.Load("BurstEffect"), transform.position + new Vector3(0,100,0), Quaternion.identity);
			}
			
			// Only the first entry by the Player while unused goes on to save; isUsed stays true
			// until another checkpoint is used.
			if(!isUsed && other.transform.tag.Equals("Player")){
				isUsed = true;
				if(quarkSafetyTube){
					GameObject.Find("CloudObject").GetComponent<CloudObjectScript>().clearCloud(transform.position+new Vector3(0,100,0));
				}
				// The cat is restored 64 units above the checkpoint, while exits use the
				// ExitScript position.
				catPosition = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y+64);
				if(thisIsAnExit){
					GameObject GUI = GameObject.Find("GUI");
					QuarkComboTracker LQ = GUI.GetComponent<QuarkComboTracker>();
					LQ.cancelCombo(true, globals.NoQ);
					catPosition = new Vector2(gameObject.GetComponent<ExitScript>().catPosition.x, gameObject.GetComponent<ExitScript>().catPosition.y);
					spun = true;
					correctSign = true;
				}
			
			
				/** copy in changes to the tileMap **/
				string[,] tileMapString = globals.toTwoD(globals.mapStorageInfos[globals.currentMapStorageInfoIndex].realMapLayout, globals.mapStorageInfos[globals.currentMapStorageInfoIndex].cellsAcross*globals.cellWidth, globals.mapStorageInfos[globals.currentMapStorageInfoIndex].cellsDown*globals.cellHeight);
			
				foreach(MapChange thisChange in globals.mCache.tileTo){
					tileMapString[(int)thisChange.tileIndex.x,(int)thisChange.tileIndex.y] = thisChange.tileIs.ToString();
				}
				globals.mapStorageInfos[globals.currentMapStorageInfoIndex].realMapLayout = globals.toOneD(tileMapString, globals.mapStorageInfos[globals.currentMapStorageInfoIndex].cellsAcross*globals.cellWidth, globals.mapStorageInfos[globals.currentMapStorageInfoIndex].cellsDown*globals.cellHeight);
			
				// Quark changes are discarded, while killed enemies are marked DEAD in the stored
				// map so they stay gone; the cache is then emptied.
				foreach(MapChange thisChange in globals.mCache.cache){
					if(thisChange.thisChange.Equals(MapChange.changeOb.quark)){
						Debug.Log("CHECKPOINT - found quark change - not saving");
					} else if (thisChange.thisChange.Equals(MapChange.changeOb.enemy)){
						Debug.Log("CHECKPOINT - found enemy change " + globals.mapStorageInfos[globals.currentMapStorageInfoIndex].eType[thisChange.enemyIndex] + " " + thisChange.enemyIndex);
						globals.mapStorageInfos[globals.currentMapStorageInfoIndex].eType[thisChange.enemyIndex] = globals.enemyTypes.DEAD;
					}
				}
				globals.mCache.clearCache();
			
			
				if(globals.player == null){
					globals.player = new CatInfo();
				}
			
				Debug.Log("set all other checkpoints to unused");
				// Keeps only this checkpoint lit and used.
				for(int i=0; i<globals.checkpointArray.Length; i++){
					if(globals.checkpointArray[i] != null){	
						if(!globals.checkpointArray[i].Equals(gameObject)){	
							if(globals.checkpointArray[i].GetComponent<CheckpointScript>() != null){
								globals.checkpointArray[i].GetComponent<CheckpointScript>().isUsed = false;
							}
						}
					}
					
				}
				
				if(globals.currentZone.Equals("NUC2")){
					// In zone "NUC2" the camera chase is restarted 512 units ahead of this
					// checkpoint.
					GameObject.Find("Camera").GetComponentInChildren<CameraController>().chaseStartPoint = transform.position.x +512;
				}
				
				if(thisIsAnExit){
					// Exits only set the destination here; the save happens elsewhere.
					globals.nextZone = gameObject.GetComponent<ExitScript>().destination;
					Debug.Log ("CHECKPOINT: SSSSSSSSSSSSSSSSSSSSSAVE ON EXIT");
				} else {
					if(tutorialTask != -1){
						GameObject GUI = GameObject.Find("GUI");
						QuarkComboTracker LQ = GUI.GetComponent<QuarkComboTracker>();
						LQ.makeTutLQ(tutorialTask);
						globals.scDialogue = "TUTINFO";
					} else {
						globals.scDialogue = "CHECKPOINT";
					}
					// A zero catPosition saves without a position; otherwise the cat is placed at
					// catPosition when the save is loaded.
					if(catPosition == Vector2.zero){
						Debug.Log ("CHECKPOINT: SSSSSSSSSSSSSSSSSSSSSAVE DATA");
						globals.player.saveData(quarkSafetyTube);
					} else {
						Debug.Log ("CHECKPOINT: SSSSSSSSSSSSSSSSSSSSSAVE ON POSITION");
						globals.player.saveDataWithPosition(catPosition, quarkSafetyTube);
					}
				}
			}		
		}
	}
	
}
