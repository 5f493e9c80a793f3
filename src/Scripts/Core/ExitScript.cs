/*
 * A level exit. When the player enters the trigger while access is allowed, entering is set and
 * Update calls enter every frame. After about 0.1 seconds, if no conversation is running, enter
 * ends the level with globals.nextZone set to destination and blocks any new entry. The Higgs Mode
 * achievement is unlocked during entry if hit points never fell below 9 since Start, the zone name
 * does not start with 'T' or 'Q', and the destination is not globals.lastZone.
 */
using UnityEngine;

/** This class is attached to an exit from a level.  It needs some configuation:
	* The 'Destination' has to be set correctly. **/

public class ExitScript : MonoBehaviour {

	GameObject SCat = null;
	public Bounds sCatBounds;
	public Bounds myBounds;
	public bool allowAccess = true;
	public string destination = "";
	public Vector3 catPosition = Vector3.zero;
	bool higgsModeAchievement = false;
	bool entering = false;
	float enterTimer = 0;
	
	// Use this for initialization
	void Start () {
		SCat = GameObject.Find("Character/S-CatCC");
		
		// Wosons pass through the exit without colliding.
		if(globals.totalNumberOfWosons > 0){
			for(int i=0; i<globals.totalNumberOfWosons; i++){
				if(globals.wosonArray[i] != null && globals.wosonArray[i].collider != null){
					Physics.IgnoreCollision(gameObject.collider, globals.wosonArray[i].collider);
				}
			}
		}
		
		sCatBounds = SCat.gameObject.renderer.bounds;
		myBounds = gameObject.renderer.bounds;
		
		higgsModeAchievement = true;
		entering = false;
		enterTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Dying cancels an entry in progress.
		if(globals.isDead){
			entering = false;
		}
		
		if(entering){
			enter();
		}
		
		if(globals.scHitPoints < 9){
			higgsModeAchievement = false;
		}
	}
	
	void enter(){
		globals.canMove = false;
		
		if(higgsModeAchievement && globals.currentZone[0] != 'T' && globals.currentZone[0] != 'Q' && !destination.Equals(globals.lastZone)){
			Debug.Log("ACHIEVEMENT Higgs Mode");
			Achievements.Unlock (Achievements.EAchievement.HiggsMode);
		}
	
		// Only these three zone and destination pairs mark the move as entering an enclosure.
		if((globals.currentZone.Equals("ZTG3") && destination.Equals("GLU1"))||
			(globals.currentZone.Equals("ZTL3") && destination.Equals("LEP1"))||
			(globals.currentZone.Equals("ZTB3") && destination.Equals("BOS1"))){
			globals.enteringEnclosure = true;
		}
		
		// Short delay before the level ends; while a conversation runs, enter keeps being called
		// until the conversation ends.
		if(enterTimer < 0.1f){
			enterTimer += Time.deltaTime;
		} else {
		if(!globals.inConversation){
			globals.levelOver = true;
			globals.nextZone = destination;
			allowAccess = false;
			Debug.Log(" >>>>>> EXITING TO " + destination + " <<<<<<<<<<<<<<<<<<<<<<<<<<");
			Debug.Log(" >>>>>> " + globals.lastZone + "  " + globals.currentZone + "   " + globals.nextZone);
			entering = false;
		}
		}
	}
	
	void OnTriggerEnter(Collider other){
		if(allowAccess && !globals.levelOver && !globals.isDead && other.transform.tag.Equals("Player")){
			entering = true;
		}
	}
}
