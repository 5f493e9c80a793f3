/*
 * Keeps one CatData record of the cat's progress and settings in step with the static globals
 * class, and stores it as a serialized string under the PlayerPrefs key "catInfo". The save
 * methods usually call getPlayerDataFromGame to copy globals into playerData, then
 * savePlayerDataToMemory to write it. The load methods call loadPlayerDataFromMemory, then
 * updateGameDataFromMemory to push the record back into globals and the "Character" and
 * "CloudObject" scene objects. The isAnExit flag, read inside getPlayerDataFromGame, decides how
 * quark counts carry between zones. Arrays are copied element by element, so later changes to
 * globals do not alter the saved arrays.
 */
using UnityEngine;

/** This class is used to coordinate all (game wide) data about the status of the cat. **/
/** This class (or an instance of it) also uses the SaveFunctions to serialize unstructured data into the PlayerPrefs. **/

public class CatInfo {
	public CatData playerData;
	/// <summary>
	/// Read by getPlayerDataFromGame to choose the zone-exit quark rules; saveOnExit sets it true
	/// before that call, and the other save methods leave it false afterwards.
	/// </summary>
	public bool isAnExit;
	
	public CatInfo(){
		playerData = new CatData();
	}
	
	/// <summary>
	/// Also records the level-start quarks and position that loadRestartData later restores.
	/// getPlayerDataFromGame runs before isAnExit is set false here, so it sees whatever value the
	/// last save left.
	/// </summary>
	public void saveOnEntrance(Vector2 catPos){
		getPlayerDataFromGame();
		isAnExit = false;
		playerData.position = new Vector3(catPos.x, catPos.y, 0);
			
		// Copied rather than referenced, so quarks gained or lost later in the level do not change
		// the restart snapshot.
		playerData.levelStartQuarks = copyContentsOfIntArray(globals.quarkCount);
		playerData.levelStartPosition = new Vector3(catPos.x, catPos.y, 0);
		
		savePlayerDataToMemory();
	}
	
	/// <summary>
	/// Rewinds to the state recorded by saveOnEntrance: the saved record is reloaded, its position
	/// and quarks are replaced by the level-start values, and the result goes into globals; nothing
	/// is written back to PlayerPrefs.
	/// </summary>
	public void loadRestartData(){
		loadPlayerDataFromMemory();
		playerData.position = playerData.levelStartPosition;
		playerData.quarks = playerData.levelStartQuarks;
		updateGameDataFromMemory();
	}
	
	/** Saves the players data from globals and some game objects. **/
	public void saveOnExit(Vector2 catPos){
		Debug.Log("SAVING ON EXIT");
		// Must be set before getPlayerDataFromGame so that the exit branch there moves quarks
		// between the zone-specific arrays.
		isAnExit = true;
		Debug.Log("Saving Exit Data");
		getPlayerDataFromGame();
		// Assigned after getPlayerDataFromGame so the given position replaces the one read from
		// the "Character" object.
		playerData.position = new Vector3(catPos.x, catPos.y, 0);
		savePlayerDataToMemory();
	}
	
	/** Saves the data along with the players position.  This is used in the middle of levels so the game boots back up with the correct amount of Qs **/
	public void saveDataWithPosition(Vector2 catPos, bool quarkZero = false){
		Debug.Log("Saving Data With Position " + catPos);
		isAnExit = false;
		getPlayerDataFromGame();

		playerData.position = new Vector3(catPos.x, catPos.y, 0);
		
		// Only the saved record is zeroed here: globals.quarkCount already received its copy in
		// getPlayerDataFromGame, so the live count stays as it was for now.
		if(quarkZero){
		playerData.quarks = new int[(int)globals.qTypes.TOTAL];
		}

		savePlayerDataToMemory();
	}
	
		/** Saves the data, this is used in the middle of levels so the game boots back up with the correct amount of Qs, however it doesn't store the given position of the cat. **/
	public void saveData(bool quarkZero = false){
		Debug.Log("Saving Data");
		isAnExit = false;
		getPlayerDataFromGame();

		if(quarkZero){
		playerData.quarks = new int[(int)globals.qTypes.TOTAL];
		}
		
		// quarksProm is kept only once the TASKusedNet task flag is set; otherwise it is saved as
		// all zeros.
		if(!globals.taskArray[globals.TASKusedNet]){
		playerData.quarksProm = new int[(int)globals.qTypes.TOTAL];
		}
		savePlayerDataToMemory();
	}
	
	/// <summary>
	/// Writes only the settings fields over the current playerData without calling
	/// getPlayerDataFromGame, so every other field is saved as playerData last held it.
	/// </summary>
	public void saveSettings(){
		playerData.voiceLevel = globals.voiceLevel;
		playerData.musicLevel = globals.musicLevel;
		playerData.soundLevel = globals.soundLevel;
		playerData.subtitlesOn = globals.subtitlesOn;
		playerData.language = globals.language;
		playerData.resolution_x = globals.resolution_x;
		playerData.resolution_y = globals.resolution_y;
		playerData.fullScreen = globals.fullScreen;
		savePlayerDataToMemory();
	}
	
	public void saveTasksOnly(){
		playerData.tasks = copyContentsOfBoolArray(globals.taskArray);
		savePlayerDataToMemory();
	}
	
	public void loadData(){
		loadPlayerDataFromMemory();
		updateGameDataFromMemory();
	}
	
	/** Copies the players data from globals and some game objects. **/
	public void getPlayerDataFromGame(bool savePosition = true){
		Debug.Log(" -> Updating memory from game data");
		playerData.currentZone = globals.currentZone;
		playerData.currentZoneIndex = globals.currentMapStorageInfoIndex;
		playerData.hitPoints = globals.scHitPoints;
		playerData.charmsCarry = globals.charmCount;
		
		// Missing arrays are replaced with zero arrays of length qTypes.TOTAL so that the copies
		// and indexing below never meet null.
		if(globals.quarkCount == null){
			Debug.Log("made new qcount globals");
			globals.quarkCount = new int[(int)globals.qTypes.TOTAL];
		}
		
		if(playerData.quarksProm == null){
			Debug.Log("made new qprom");
			playerData.quarksProm = new int[(int)globals.qTypes.TOTAL];
		}
		
		if(playerData.quarks == null){
			Debug.Log("made new qplayer");
			playerData.quarks = new int[(int)globals.qTypes.TOTAL];
		}
		
		if (isAnExit){
			Debug.Log("============================================================Exit");
			// A next zone whose name starts with 'T' zeroes the live count first, so every branch
			// below copies zeros.
			if(globals.nextZone[0] =='T'){
				Debug.Log("============================================================CLEARING ALL BECAUSE IT'S A TUTORIAL");
				globals.quarkCount = new int[(int)globals.qTypes.TOTAL];
			}
			// Leaving a zone whose name starts with 'Z': going to another 'Z' zone or "NUC1" keeps
			// the count in both arrays; going anywhere else stores it in quarksProm and carries
			// none.
			if(globals.currentZone[0] =='Z'){
				Debug.Log("From the prom "+globals.currentZone);
				if((globals.nextZone[0] == 'Z') || (globals.nextZone.Equals("NUC1"))){
					Debug.Log("To the prom "+globals.nextZone);
					playerData.quarksProm = copyContentsOfIntArray(globals.quarkCount);
					playerData.quarks = copyContentsOfIntArray(globals.quarkCount);
				} else {
					Debug.Log("To an enclosure "+globals.nextZone);
					playerData.quarksProm = copyContentsOfIntArray(globals.quarkCount);
					playerData.quarks = new int[(int)globals.qTypes.TOTAL];
				}
			} else {
				Debug.Log("From an enclosure "+globals.currentZone);
				if(globals.nextZone[0] == 'Z'){
					Debug.Log("To the prom "+globals.nextZone);
					// These destinations zero the live count first, so nothing is added to
					// quarksProm on the way in.
					if(globals.nextZone.Equals("ZTQ1") || globals.nextZone.Equals("LEP4") || globals.nextZone.Equals("BOS5") || globals.nextZone.Equals("NUC2")){
						globals.quarkCount = new int[(int)globals.qTypes.TOTAL];
					}
					// Example: quarksProm Bottom = 3 and quarkCount Bottom = 2 give quarksProm
					// Bottom = 5, and the carried quarks become a copy of it. Only the four slots
					// BottomQ, DownQ, TopQ and UpQ are added; other slots keep their quarksProm
					// value.
					playerData.quarksProm[globals.BottomQ] += globals.quarkCount[globals.BottomQ];
					playerData.quarksProm[globals.DownQ] += globals.quarkCount[globals.DownQ];
					playerData.quarksProm[globals.TopQ] += globals.quarkCount[globals.TopQ];
					playerData.quarksProm[globals.UpQ] += globals.quarkCount[globals.UpQ];
					playerData.quarks = copyContentsOfIntArray(playerData.quarksProm);
				} else {
					Debug.Log("To an enclosure "+globals.nextZone);
					playerData.quarks = copyContentsOfIntArray(globals.quarkCount);
				}
			}
		} else {
			// A save that is not an exit keeps the live count; in a 'Z' zone it also becomes the
			// new quarksProm.
			playerData.quarks = copyContentsOfIntArray(globals.quarkCount);
			Debug.Log("Not an exit");
			if(globals.currentZone[0] =='Z'){
				Debug.Log("In the prom");
				playerData.quarksProm = copyContentsOfIntArray(globals.quarkCount);
			}
		}
		
		// Writes the chosen result back to the live count. For example, an exit from a 'Z' zone
		// into an enclosure also drops the in-game count to zero.
		globals.quarkCount = copyContentsOfIntArray(playerData.quarks);
		
		Debug.Log ("Prom Bottom="+playerData.quarksProm[globals.BottomQ]);
		Debug.Log ("Bottom="+playerData.quarks[globals.BottomQ]);
		Debug.Log ("Qcount="+globals.quarkCount[globals.BottomQ]);
		
		Debug.Log ("Saving player data, copy task array. task0=" + globals.taskArray[globals.TASKtutUp] + " task30=" + globals.taskArray[globals.TASKcharmZOO] + " task71=" + globals.taskArray[globals.TASKgotHiggsHair]);
		playerData.tasks = copyContentsOfBoolArray(globals.taskArray);
		Debug.Log ("Saving player data, copy task array. task0=" + playerData.tasks[globals.TASKtutUp] + " task30=" + playerData.tasks[globals.TASKcharmZOO] + " task71=" + playerData.tasks[globals.TASKgotHiggsHair]);
		
		playerData.gluonsLoose = globals.gluonsLoose;
		playerData.leptonsLoose = globals.leptonsLoose;
		playerData.bosonsLoose = globals.bosonsLoose;
		playerData.gluonsInLeptonZone = globals.gluonsInLeptonZone;
		playerData.gluonsInBosonZone = globals.gluonsInBosonZone;
		playerData.leptonsInBosonZone = globals.leptonsInBosonZone;
		
		playerData.voiceLevel = globals.voiceLevel;
		playerData.musicLevel = globals.musicLevel;
		playerData.soundLevel = globals.soundLevel;
		playerData.subtitlesOn = globals.subtitlesOn;
		playerData.language = globals.language;
		
		if(savePosition){
			GameObject player = GameObject.Find("Character");
			
			if(player == null){
				playerData.position = Vector3.zero;
			} else {
				playerData.position = player.transform.position;
			}
		}
		
		Debug.Log(" -> " + playerData.currentZone + " " + playerData.currentZoneIndex + " " + playerData.hitPoints + " " + playerData.quarks + " " + playerData.position);
	}
	
	/** This function puts all the player properties into a string, serializes them, and puts them into player prefs.
	**/
	public void savePlayerDataToMemory(){
		Debug.Log(" -> Saving game data");
		
		Debug.Log(" -> " + playerData.currentZone + " " + playerData.currentZoneIndex + " " + playerData.hitPoints + " " + playerData.quarks + " " + playerData.position);
		
		string line = SaveFunctions.SerializeObject<CatData>(playerData);
		
		PlayerPrefs.SetString("catInfo", line);
		
		PlayerPrefs.Save();
	}
	
	public void loadPlayerDataFromMemory(){
		Debug.Log(" -> Loading game data");
		string playerDataString = PlayerPrefs.GetString("catInfo");
		// Replaces playerData with a new object, so references to the old record no longer see
		// later changes.
		playerData = (CatData) SaveFunctions.DeserializeObject<CatData>(playerDataString);
		
		Debug.Log(" -> " + playerData.currentZone + " " + playerData.currentZoneIndex + " " + playerData.hitPoints + " " + playerData.quarks + " " + playerData.position);
	}
	
	public void updateGameDataFromMemory(){
		Debug.Log(" -> Updating game data");
		Debug.Log(" -> " + playerData.currentZone + " " + playerData.currentZoneIndex + " " + playerData.hitPoints + " " + playerData.quarks + " " + playerData.position);
		
		// The saved zone is put in nextZone, not currentZone, so it is the zone the game loads
		// next.
		globals.nextZone = playerData.currentZone;
		globals.currentMapStorageInfoIndex = playerData.currentZoneIndex;
		globals.scHitPoints = playerData.hitPoints;
		if(globals.quarkCount == null){
			globals.quarkCount = new int[(int)globals.qTypes.TOTAL];
		}
		globals.quarkCount = copyContentsOfIntArray(playerData.quarks);
		
		// A fresh array sized TASKfinishedGame lets the log line below index it before it is
		// overwritten by the saved tasks.
		if(globals.taskArray == null){
			globals.taskArray = new bool[globals.TASKfinishedGame];
		}
		Debug.Log ("Loading player data, copy task array. task0=" + globals.taskArray[globals.TASKtutUp] + " task30=" + globals.taskArray[globals.TASKcharmZOO] + " task71=" + globals.taskArray[globals.TASKgotHiggsHair]);
		globals.taskArray = copyContentsOfBoolArray(playerData.tasks);
		Debug.Log ("Loading player data, copy task array. task0=" + globals.taskArray[globals.TASKtutUp] + " task30=" + globals.taskArray[globals.TASKcharmZOO] + " task71=" + globals.taskArray[globals.TASKgotHiggsHair]);
		
		globals.charmCount = playerData.charmsCarry;
		
		GameObject cloudObjectBehind = GameObject.Find("CloudObject");
		if (cloudObjectBehind != null){
		CloudObjectScript cloudScript = cloudObjectBehind.GetComponent<CloudObjectScript>();
			if(cloudScript != null){
				cloudScript.updateCloud();
			}
		}
		
		globals.gluonsLoose = playerData.gluonsLoose;
		globals.leptonsLoose = playerData.leptonsLoose;
		globals.bosonsLoose = playerData.bosonsLoose;
		globals.gluonsInLeptonZone = playerData.gluonsInLeptonZone;
		globals.gluonsInBosonZone = playerData.gluonsInBosonZone;
		globals.leptonsInBosonZone = playerData.leptonsInBosonZone;
		
		globals.voiceLevel = playerData.voiceLevel;
		globals.musicLevel = playerData.musicLevel;
		globals.soundLevel = playerData.soundLevel;
		globals.subtitlesOn = playerData.subtitlesOn;
		globals.language = playerData.language;
		
		globals.fullScreen = playerData.fullScreen;
		globals.resolution_x = playerData.resolution_x;
		globals.resolution_y = playerData.resolution_y;
		
		// debugIgnoreSavedPosition leaves the character where it is; otherwise it is moved to the
		// saved position and its vertical velocity is zeroed, so a fall in progress does not
		// continue after the move.
		if(!globals.debugIgnoreSavedPosition){
			GameObject player = GameObject.Find("Character");
			
			if(player != null){
				player.transform.position = playerData.position;
				player.GetComponent<RaycastCharacterController>().pubVel.y = 0;
			}
		}
	}
	
	/// <summary>
	/// Makes a new array of the same length; a null source throws when Length is read.
	/// </summary>
	private int[] copyContentsOfIntArray(int[] sourceArray){
		int[] destinationArray = new int[sourceArray.Length];
		for(int i=0; i<sourceArray.Length; i++){
			destinationArray[i] = sourceArray[i];
		}
		return destinationArray;
	}

	private bool[] copyContentsOfBoolArray(bool[] sourceArray){
		bool[] destinationArray = new bool[sourceArray.Length];
		for(int i=0; i<sourceArray.Length; i++){
			destinationArray[i] = sourceArray[i];
		}
		return destinationArray;
	}
	
	/// <summary>
	/// Resets progress to starting values (zone "NEW", 9 hit points, every strength and stamina at
	/// 1, all counts and statistics at zero) but keeps the current settings from globals. It then
	/// saves and applies the result, so globals.nextZone becomes "NEW".
	/// </summary>
	public void clearAllPlayerData(){
		playerData.currentZone = "NEW";
		playerData.currentZoneIndex = 0;
		playerData.position = Vector3.zero;
		playerData.hitPoints = 9;
		playerData.quarks = new int[(int)globals.qTypes.TOTAL];
		playerData.quarksProm = new int[(int)globals.qTypes.TOTAL];
		playerData.tasks = new bool[globals.TASKfinishedGame];
		playerData.charmsCarry = 0;
		playerData.charmsCollected = 0;
		playerData.charmsDelivered = 0;
		playerData.charmsInGame = 0;
		playerData.charmsEnough = 0;
		playerData.levelStartQuarks = new int[(int)globals.qTypes.TOTAL];
		playerData.levelStartPosition = Vector3.zero;
		playerData.QU_Strength = 1;
		playerData.QD_Strength = 1;
		playerData.QT_Strength = 1;
		playerData.QB_Strength = 1;
		playerData.QU_Stamina = 1;
		playerData.QD_Stamina = 1;
		playerData.QT_Stamina = 1;
		playerData.QB_Stamina = 1;
		playerData.gluonsLoose = 0;
		playerData.leptonsLoose = 0;
		playerData.bosonsLoose = 0;
		playerData.gluonsInLeptonZone = 0;
		playerData.gluonsInBosonZone = 0;
		playerData.leptonsInBosonZone = 0;
		playerData.voiceLevel = globals.voiceLevel;
		playerData.musicLevel = globals.musicLevel;
		playerData.soundLevel = globals.soundLevel;
		playerData.subtitlesOn = globals.subtitlesOn;
		playerData.language = globals.language;
		playerData.resolution_x = globals.resolution_x;
		playerData.resolution_y = globals.resolution_y;
		playerData.fullScreen = globals.fullScreen;

		playerData.STATupsCollected = 0;
		playerData.STATdownsCollected = 0;
		playerData.STATtopsCollected = 0;
		playerData.STATbottomsCollected = 0;

		playerData.STATgluonsHit = 0;
		playerData.STATgluonsCollected = 0;

		playerData.STATelectronsHit = 0;
		playerData.STATelectronsCollected = 0;
		playerData.STATmuonsHit = 0;
		playerData.STATmuonsCollected = 0;

		playerData.STATwosonsHit = 0;
		playerData.STATwosonsInLove = 0;
		playerData.STATwosonsCollected = 0;

		playerData.STATzosonsHit = 0;
		playerData.STATzosonsCollected = 0;
		savePlayerDataToMemory();
		updateGameDataFromMemory();
	}

}

/// <summary>
/// Plain serializable record written whole by CatInfo; the strength and stamina fields start at 1
/// even when created by the empty constructor.
/// </summary>
[System.Serializable]
public class CatData{
	public string currentZone;
	public int currentZoneIndex;
	public Vector3 position;
	public int hitPoints;
	public int[] quarks;
	public int[] quarksProm;
	public int charmsCarry;
	public int charmsCollected;
	public int charmsDelivered;
	public int charmsInGame;
	public int charmsEnough;
	public bool[] tasks;
	public int[] levelStartQuarks;
	public Vector3 levelStartPosition;
	public int QU_Strength = 1;
	public int QD_Strength = 1;
	public int QT_Strength = 1;
	public int QB_Strength = 1;
	public int QU_Stamina = 1;
	public int QD_Stamina = 1;
	public int QT_Stamina = 1;
	public int QB_Stamina = 1;
	public int gluonsLoose;
	public int leptonsLoose;
	public int bosonsLoose;
	public int gluonsInLeptonZone;
	public int gluonsInBosonZone;
	public int leptonsInBosonZone;
	public float voiceLevel;
	public float musicLevel;
	public float soundLevel;
	public bool subtitlesOn;
	public string language;
	public bool fullScreen;
	public int resolution_x;
	public int resolution_y;

	public float STATupsCollected;
	public float STATdownsCollected;
	public float STATtopsCollected;
	public float STATbottomsCollected;

	public float STATgluonsHit;
	public float STATgluonsCollected;

	public float STATelectronsHit;
	public float STATelectronsCollected;
	public float STATmuonsHit;
	public float STATmuonsCollected;
	public float STATwosonsHit;
	public float STATwosonsInLove;
	public float STATwosonsCollected;

	public float STATzosonsHit;
	public float STATzosonsCollected;

	public CatData () {
	}
}
