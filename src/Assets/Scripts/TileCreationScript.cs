/*
 * Builds the level's tile grid once per load, applies story progress to the scene, and edits the
 * grid in response to explosions, drilling and poison contact. On its first Update with
 * globals.tileMapCreated false it may reload saved map data from XML, then creates a TileMap from
 * the current globals.mapStorageInfos entry and runs updateTaskDetails so exits, NPCs and gates
 * match globals.taskArray. Tile edits go through destroySpecificTile and changeSpecificTile, which
 * remove or replace GameObjects in map.tileArray and record the change in globals.mCache.
 * explodeXY and explodeTile call those two in fixed patterns. A fixed-size array of touched water
 * tiles keeps globals.touchingPoison in step with contact.
 */
using UnityEngine;
using System;
	
/// <summary>
/// The map and poisonArray fields are only assigned inside Update, so the grid and poison methods
/// depend on Update having run once for the current level.
/// </summary>
public class TileCreationScript : MonoBehaviour {

	// The main TileMap object, which contains the two-dimensional array and save/load functionality
	public TileMap map;
	private GameObject tempGO; // temporary game object used for randomish things
	private IndividualTile tempTile; // temporary tile used for randomish things
	/// <summary>
	/// Null entries mark free slots, and the array length is maxPoison.
	/// </summary>
	public IndividualWaterTile [] poisonArray; // array that stores the tiles that the ship has touched
	private int cellsAcross; // number of columns in the map
	private int cellsDown; // number of rows in the map
	/// <summary>
	/// Once all 16 slots are filled, addTileToPoisonArray returns false for any further distinct
	/// tile.
	/// </summary>
	private int maxPoison = 16; // the maximum number of touches that can be stored in the array
	/// <summary>
	/// Runs every frame but does its work only while globals.tileMapCreated is false. Setting the
	/// flag to true near the end makes later frames skip straight through, so a new map is built
	/// only after other code clears the flag.
	/// </summary>
	void Update () {
		if (globals.tileMapCreated == false) {
			Debug.Log ("tileMap is about to be created!"); // log is for debug purposes only
			// Replacing the array on each build discards any touches left over from an earlier
			// map.
			poisonArray = new IndividualWaterTile[maxPoison]; // create the appropriate size array for the stored touches
			transform.position = Vector3.zero;
				// On a retry the stored level state is reread from MS<index>.xml in the persistent
				// data folder. If no file is found, the in-memory entry is kept as it is. The map
				// cache is cleared in either case.
				if (globals.retryLevel) { // if it is a second attempt at the level then update what's stored about the level from the saved data
					String contents = SaveFunctions.LoadFile(Application.persistentDataPath, "MS"+globals.currentMapStorageInfoIndex+".xml");
					Debug.Log("---------------------RELOADING DATA FROM XML");
					if (contents != null) {
						Debug.Log ("---------------------FOUND IT");
						globals.mapStorageInfos[globals.currentMapStorageInfoIndex] =  (MapStorageInfo) SaveFunctions.DeserializeObject <MapStorageInfo> (contents);
					}
					globals.mCache.clearAllCaches();
				}
			// The TileMap is built from whichever MapStorageInfo is current after the optional
			// reload, so the reload has to come before this line.
			map = new TileMap(transform, globals.mapStorageInfos[globals.currentMapStorageInfoIndex]); // create the array of tiles based on the level being loaded
			// The order is fixed: build the map, apply task state, set the flag, then save player
			// data with saveData(false).
			updateTaskDetails();
			globals.tileMapCreated = true;
			globals.player.saveData(false);
		}
	}
	/// <summary>
	/// Sets the exit whose ExitScript.destination equals dest to active exactly when
	/// taskArray[task] is true, so it can also switch an exit off. Only the first match is changed,
	/// because setting i to the array length ends the loop. Null slots and exits without an
	/// ExitScript are skipped.
	/// </summary>
	private void makeExitActive (string dest, int task) {
		for (int i=0; i<globals.exitArray.Length; i++) {
			if (globals.exitArray[i] != null) {
				ExitScript e = globals.exitArray[i].GetComponent <ExitScript>();
				if (e != null && e.destination.Equals (dest)) {
					globals.exitArray[i].SetActive (globals.taskArray[task]);
					i = globals.exitArray.Length;
				}
			}
		}
	}

	/// <summary>
	/// Switches the object GameObject.Find returns for objName. If nothing is found, it only logs.
	/// </summary>
	private void makeObjectVisible (string objName, bool visible) {
		// finds object and sets it active or not
		GameObject go;
		go = GameObject.Find(objName);
		if (go != null) {
			go.SetActive (visible);
		} else {
			Debug.Log("Tried to make "+objName+" invisible but couldn't");
		}
	}

	/// <summary>
	/// Sets an absolute local position. Missing objects are silently ignored.
	/// </summary>
	private void moveObject ( string objName, Vector3 pos) {

		GameObject go;
		go = GameObject.Find(objName);
		if (go != null) {
			go.transform.localPosition = pos;
		}
	}
		
	/// <summary>
	/// Adds pos to the current local position, so the shifts build up. For example, two calls with
	/// (-300, 0, 0) move the object 600 units left.
	/// </summary>
	private void moveObjectRelative ( string objName, Vector3 pos) {
		
		GameObject go;
		go = GameObject.Find(objName);
		if (go != null) {
			go.transform.localPosition = go.transform.localPosition + pos;
		}
	}
	
	/// <summary>
	/// Applies progress in two stages. First it derives the charm tasks from the player's counts
	/// and saves them. Then, for the current zone only, it sets exits, NPCs and gates. Zones are
	/// matched by exact string compare, and at most one zone branch runs.
	/// </summary>
	public void updateTaskDetails () {

		// TASKcharmAll is tested only inside this block, so it is set only when the
		// enough-threshold is also met. For example, with charmsEnough 5 and charmsInGame 10,
		// collecting 10 sets both flags, while collecting 7 sets only the first. This method only
		// ever sets these flags to true.
		if (globals.player.playerData.charmsCollected >= globals.player.playerData.charmsEnough) {
			globals.taskArray[globals.TASKcharmEnough] = true;
			if (globals.player.playerData.charmsCollected >= globals.player.playerData.charmsInGame) {
				globals.taskArray[globals.TASKcharmAll] = true;
			}
		}
		// Persists the charm tasks before the zone branches read globals.taskArray.
		globals.player.saveTasksOnly();
		// ______________________________________________________________________________
		// TUTORIALS
		// ______________________________________________________________________________
		if (globals.currentZone.Equals ("TUT1")) {
			// In TUT1 each exit simply follows one task flag.
			makeExitActive ("QPOND", globals.TASKplayedOnceBefore);
			makeExitActive ("TUTQUARK", globals.TASKplayedOnceBefore);
			makeExitActive ("EXIT", globals.TASKfinishedTutorial);
		}
		
		// ZOO LEVEL
		else if  (globals.currentZone.Equals ("ZOO")) {
			makeExitActive ("ZTB1", globals.TASKcharmLEPany);
			makeExitActive ("NUC1", globals.TASKtalkedToAntistrange);
			// Entering the nucleus ends the level at once with NUC1 as the next zone, whatever
			// state the exit was just given.
			if (globals.taskArray[globals.TASKenteredNucleus]) {
				globals.levelOver = true;
				globals.nextZone = "NUC1";
				Debug.Log (" >>>>>> EXITING TO "+globals.nextZone+" <<<<<<<<<<<<<<<<<<<<<<<<<<");
				Debug.Log (" >>>>>> "+globals.lastZone+"  "+globals.currentZone+"   "+globals.nextZone);
				
			}
			// Once the boson block task is done, the blockage clone is deactivated every time this
			// zone's tasks are applied.
			if (globals.taskArray[globals.TASKclearBosonBlock]) {
				makeObjectVisible("BosonBlockage(Clone)", false);
				Debug.Log ("&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&CLEARING BOSON BLOCK");
			}
		}
		
		// GLUON LEVEL
		else if  (globals.currentZone.Equals ("ZTG3")) {
			
			// Rotates the cage door 5 degrees about the z axis, then puts it at a fixed local
			// position. Both are absolute settings, so repeating them gives the same result.
			if (globals.taskArray[globals.TASKspokenToBurton]) {
				GameObject go;
				go = GameObject.Find("GATE_CageDoor");
				go.transform.localRotation = Quaternion.AngleAxis(5.0f, Vector3.forward);
				
				moveObject("GATE_CageDoor", new Vector3 (-10.0f, 10.0f, -2.0f));
			}
			
			// Exit GLU1 is governed by a different task depending on whether the gluon charm is
			// held. With the charm it follows TASKspokenToZweigGluons; without it,
			// TASKspokenToBurton.
			if (globals.taskArray[globals.TASKcharmGLUany]) {
				// get rid of Burton and unlock exit to castle
				makeObjectVisible("NPC_Burton(Clone)", false);
				makeExitActive("GLU1", globals.TASKspokenToZweigGluons);
			} else {
				// show Burton so you can get charm and open exit to castle
				makeObjectVisible("NPC_Burton(Clone)", true);
				makeExitActive("GLU1", globals.TASKspokenToBurton);
			}
		}
		
		// LEPTON LEVEL
		else if  (globals.currentZone.Equals ("ZTL3")) {
			// Enable Exit to castle if you have unlocked the door using frank/tunneler
			makeExitActive ("LEP1", globals.TASKleptonDoorOpen);
			// These are relative moves: the door goes up 150 and Frank goes -3 on z. Each further
			// call in the same scene shifts them again.
			if (globals.taskArray[globals.TASKleptonDoorOpen]) {
				moveObjectRelative ("GATE_CageDoor", new Vector3 (-10.0f, 150.0f, -2.0f));
				moveObjectRelative ("NPC_Frank(Clone)", new Vector3 (0.0f, 0.0f, -3.0f));
				// The LEP1 calls before the tunneler check are overridden by the branch below,
				// because the last makeExitActive call decides the exit's state.
				makeExitActive ("LEP1", globals.TASKleptonDoorOpen);
				
			}
			// if you have got the charm then get rid of Frank and enable exit
			if (globals.taskArray[globals.TASKgotTunneler]) {
				makeObjectVisible("NPC_Frank(Clone)", false);
				// Once the tunneler is held, LEP1 follows TASKspokenToZweigLeptons; otherwise it
				// follows TASKleptonDoorOpen.
				makeExitActive("LEP1", globals.TASKspokenToZweigLeptons);
				
			} else {
				makeObjectVisible("NPC_Frank(Clone)", true);
				makeExitActive("LEP1", globals.TASKleptonDoorOpen);
			}
		}
		
		// Lepton TUNNELER LEVEL
		else if  (globals.currentZone.Equals ("LEP3")) {
			if (globals.taskArray[globals.TASKgotTunneler]) {
				// get rid of the private tunneler icon
				makeObjectVisible("Tunneler", false);
			}
		}
		
		// Daldarex ZTB3 LEVEL
		else if  (globals.currentZone.Equals ("ZTB3")) {
			// move cage door to open it
			
			if (globals.taskArray[globals.TASKfreeDaldarex]) {
				// Opens the cage by shifting it 300 left. Daldarex then moves 240 left and -1 on z
				// if TASKplayedTwiceBefore is set, otherwise 40 left and -3 on z. Both moves are
				// relative.
				moveObjectRelative ("GATE_CageDoor", new Vector3 (-300.0f, 0.0f, 0.0f));
				
				if (globals.taskArray[globals.TASKplayedTwiceBefore]) {
					moveObjectRelative ("NPC_Daldarex(Clone)", new Vector3 (-240.0f, 0.0f, -1.0f));
				} else {
					moveObjectRelative ("NPC_Daldarex(Clone)", new Vector3 (-40.0f, 0.0f, -3.0f));
				}
			}
			
			// Before the Higgs hair is held, BOS1 follows TASKfreeDaldarex; afterwards it follows
			// TASKspokenToZweigBosons.
			if (globals.taskArray[globals.TASKgotHiggsHair]) {
				makeExitActive ("BOS1", globals.TASKspokenToZweigBosons);
			} else {
				makeExitActive ("BOS1", globals.TASKfreeDaldarex);
			}
		}
		else if  (globals.currentZone.Equals ("BOS5")) {
			if (globals.taskArray[globals.TASKgotHiggsHair]) {
				makeObjectVisible("Hair", false);
			}
		}
	}

	// adds a touched tile to the touch array if it isn't already stored and there is free space
	public bool addTileToPoisonArray (IndividualWaterTile wTile) {
		// Returns true only when the tile was stored. A duplicate or a full array returns false
		// and leaves globals.touchingPoison unchanged. The first null slot from index 0 is used,
		// so slots freed by removal are reused.
		Debug.Log ("touching Poison");
		if (isTileInPoisonArray (wTile) == -1) { // protect against adding the same tile twice
			for (int i=0; i<maxPoison; i++) {
				if (poisonArray[i] == null) {
					poisonArray[i] = wTile;
					globals.touchingPoison = true;
					return  true;
				}
			}
		}
		
		return false;
	}

	// used to definitely clear the touch array
	public void clearPoisonArray () {
		Debug.Log ("tcs - clear poison script");
		// Unlike removal, this sets the flag to false directly without recounting.
		for (int i=0; i<maxPoison; i++) {
			poisonArray[i] = null;
		}
		globals.touchingPoison = false;
	}
		
	// removes a tile from the touch array and updates whether poison is still being touched
	public bool removeTileFromPoisonArray (IndividualWaterTile wTile) {
		// The returned index is -1 when the tile is not stored. Either way the slots are
		// recounted, so globals.touchingPoison reflects the remaining entries even when wTile was
		// absent.
		int position = isTileInPoisonArray (wTile);
		if (position > -1 && position < maxPoison) {
			poisonArray[position] = null;
			isTouchingPoison();
			return true;
		}
		isTouchingPoison();
		return false;
	}

	// takes an IndividualWaterTile and returns its position in the touch array
	public int isTileInPoisonArray (IndividualWaterTile wTile) {
		// Linear scan over all maxPoison slots that skips nulls and compares with Equals. The
		// index of the first match is returned.
		for (int i=0; i<maxPoison; i++) {
			if (poisonArray[i] != null && poisonArray[i].Equals(wTile)) {
				return i;
			}
		}
		return -1;
	}
	
	// counts how many tiles are in the touch array and updates the global variable that stores the answer
	public bool isTouchingPoison () {
		// Any count from 1 to maxPoison counts as touching.
		int  count = 0;
		for (int i=0; i<maxPoison; i++) {
			if (poisonArray[i] != null) {
				count ++;
			}
		}
		if (count == 0) {
			Debug.Log ("Not Touching Poison");
			globals.touchingPoison = false;
			return false;
		}
		
		Debug.Log ("Touching Poison");
		globals.touchingPoison = true;
		return true;
	}

	// used to calculate where the last safe tile the ship was on
	public void lastSafeTile () {
		// Converts globals.lastSafePlace into tile indices one unit to either side and one unit
		// below. Y is negated because world y goes negative downward. Example with tileSize 64 and
		// lastSafePlace (100, -130): left = Floor(99/64) = 1, right = Ceil(101/64) = 2, and tileY
		// = -Floor(-131/64) = -(-3) = 3.
		var leftTileX = Mathf.FloorToInt ((globals.lastSafePlace.x-1f)/globals.tileSize); // tile to IMMEDIATE left
		var rightTileX = Mathf.CeilToInt ((globals.lastSafePlace.x+1f)/globals.tileSize); // tile to IMMEDIATE right
		var tileY = -Mathf.FloorToInt ((globals.lastSafePlace.y-1f)/globals.tileSize); // tile below
		Debug.Log ("LX="+leftTileX+"  RX="+rightTileX+"  Y="+tileY);
		// Rows at or past mapHeight are skipped entirely, and lastSafePlace is left as it was.
		if (tileY < globals.mapHeight) { // make sure we're not down at the bottom where there are no valid tiles
			// A tile counts as safe when it is tagged breakableTile or unBreakableTile. If the
			// right tile is safe, x becomes rightTileX*tileSize+32, which is 2*64+32 = 160 in the
			// example. Y and z are kept.
			if ( map.tileArray[rightTileX,tileY] != null) { // make sure the tile exists
				if (map.tileArray[rightTileX,tileY].tag.Equals ("breakableTile") || map.tileArray[rightTileX,tileY].tag.Equals ("unBreakableTile")) {
					Debug.Log ("Right tile is safe");
					globals.lastSafePlace = new Vector3 (rightTileX*globals.tileSize+32f, globals.lastSafePlace.y, globals.lastSafePlace.z);
				}
			}
			
			// The left check runs second, so when both neighbours are safe the left one wins. In
			// the example, x ends at 1*64+32 = 96.
			if (map.tileArray[leftTileX,tileY] != null) { // make sure the tile exists
				if (map.tileArray[leftTileX,tileY].tag.Equals ("breakableTile") || map.tileArray[leftTileX,tileY].tag.Equals ("unBreakableTile")) {
					Debug.Log ("Left tile is safe");
					globals.lastSafePlace = new Vector3 (leftTileX*globals.tileSize+32f, globals.lastSafePlace.y, globals.lastSafePlace.z);
				}
			}
		}
	}

	// finds the nearest empty space above the drill position, up to two tiles up
	public Vector3 nextEmptySpaceUp (Vector3 myDrill) {
		// xTile comes from the position shifted back half a tile, and yTile from negating the
		// ceiling of y over tileSize. Example with tileSize 64 and myDrill (100, -130): xTile =
		// Ceil(68/64) = 2, and yTile = -Ceil(-2.03) = 2.
		int xTile = Mathf.CeilToInt ((myDrill.x-globals.tileSize/2)/globals.tileSize);
		int yTile = -Mathf.CeilToInt (myDrill.y/globals.tileSize);
		
		// The drill position is returned unchanged when its own cell is empty or it lies in row 0
		// or column 0. Otherwise the cell one row up (yTile-1) is tried, adding tileSize to y,
		// then the cell two rows up, adding 2*tileSize. The check yTile > 1 keeps the second
		// lookup at row 0 or above.
		if (map.tileArray[xTile,yTile] == null || yTile == 0 || xTile == 0) {
			return myDrill;
		} else if (map.tileArray[xTile,yTile-1] == null) {
			return myDrill + new Vector3 (0.0f, (float)globals.tileSize, 0.0f);
		} else if (yTile > 1 && map.tileArray[xTile, yTile - 2] == null) {
			return myDrill + new Vector3 (0.0f, (float)(2 * globals.tileSize), 0.0f);
		}
		// Vector3.zero means neither of the two cells above is free. Callers must tell this apart
		// from a real position.
		return Vector3.zero;
	}

	// removes a single tile - takes a tile's x and y positions
	public bool destroySpecificTile (int tileX, int tileY) {
		// Returns true only for an in-bounds cell holding a breakableTile with an IndividualTile
		// component. Unbreakable, empty and out-of-range cells give false.
		bool tileDestroyed = false;
		if (tileX >= 0 && tileY >= 0 && tileX <= globals.mapWidth-1 && tileY <= globals.mapHeight-1) { // make sure it's on the tileSheet
			GameObject targetTile = map.tileArray[tileX,tileY];
			if (targetTile != null && (targetTile.tag.Equals ("breakableTile"))) {
				
				IndividualTile targetTileScript = targetTile.GetComponent <IndividualTile>();
				if (targetTileScript != null) {
					Debug.Log ("MCACHE destroy tile");
					int layer = targetTileScript.type;
					int type = (int)MapCacheType.REMOVE;
					// The removal is recorded in the map cache before DestroyTile runs. The tile's
					// own type is used as the layer, and the grid index is passed as a Vector2.
					globals.mCache.changeTile(targetTile.transform.position, layer, type, new Vector2 (tileX, tileY));
					targetTileScript.DestroyTile ();
					tileDestroyed = true;
				}
			}
		}
		return tileDestroyed;
	}

	// changes a breakable tile into one of the breakable shapes of tile (eg half a square) - takes the tile type and the x and y positions of the tile to be changed and replaces it with newone based on type
	public bool changeSpecificTile (int tileX, int tileY, String newTileName) {
		// Only active breakable tiles are affected. A full tile is swapped for the named shape,
		// while a tile that is already partial is removed instead, so a second hit on a reshaped
		// tile clears it. The result is true whenever an active breakable tile with a script was
		// found.
		bool tileChanged = false;
		if (tileX >= 0 && tileY >= 0 && tileX <= globals.mapWidth-1 && tileY <= globals.mapHeight-1) { // make sure it's on the tileSheet
			GameObject targetTile = map.tileArray[tileX,tileY];
			if (targetTile != null && targetTile.active && (targetTile.tag.Equals ("breakableTile"))) {
				
				IndividualTile targetTileScript = targetTile.GetComponent <IndividualTile>();
				// The position is read before replacement because the new tile is placed there and
				// the old object is destroyed afterwards.
				Vector3 targetTilePosition = targetTile.transform.position;
				if (targetTileScript != null) {
					tileChanged = true;
					if (targetTileScript.fullTile) {
						// change the shape of the tile

						if (newTileName == "NNWPLUS") {
							// Each branch instantiates the matching pool prefab at the old
							// position and writes the matching TileMap type constant onto its
							// IndividualTile.
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_NNWPLUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.NNWPLUS;
						}
						else if (newTileName == "NNEPLUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_NNEPLUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.NNEPLUS;
						}
						else if (newTileName == "ENEPLUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_ENEPLUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.ENEPLUS;
						}
						else if (newTileName == "ESEPLUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_ESEPLUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.ESEPLUS;
						}
						else if (newTileName == "SSWPLUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_SSWPLUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.SSWPLUS;
						}
						else if (newTileName == "SSEPLUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_SSEPLUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.SSEPLUS;
						}
						else if (newTileName == "WNWPLUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_WNWPLUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.WNWPLUS;
						}
						else if (newTileName == "WSWPLUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_WSWPLUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.WSWPLUS;
						}
						else if (newTileName == "NNWMINUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_NNWMINUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.NNWMINUS;
						}
						else if (newTileName == "NNEMINUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_NNEMINUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.NNEMINUS;
						}
						else if (newTileName == "ENEMINUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_ENEMINUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.ENEMINUS;
						}
						else if (newTileName == "ESEMINUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_ESEMINUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.ESEMINUS;
						}
						else if (newTileName == "SSWMINUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_SSWMINUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.SSWMINUS;
						}
						else if (newTileName == "SSEMINUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_SSEMINUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.SSEMINUS;
						}
						else if (newTileName == "WNWMINUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_WNWMINUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.WNWMINUS;
						}
						else if (newTileName == "WSWMINUS") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_WSWMINUS, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.WSWMINUS;
						}
						else if (newTileName == "N") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_N, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.N;
						}
						else if (newTileName == "S") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_S, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.S;
						}
						else if (newTileName == "E") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_E, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.E;
						}
						else if (newTileName == "W") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_W, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.W;
						}
						else if (newTileName == "NW") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_NW, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.NW;
						}
						else if (newTileName == "NE") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_NE, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.NE;
						}
						else if (newTileName == "SW") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_SW, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.SW;
						}
						else if (newTileName == "SE") {
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_SE, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.SE;
						}

						// After the branch, the new object is activated, given its grid
						// coordinates and parented to this object.
						map.tileArray[tileX,tileY].SetActive(true);
						map.tileArray[tileX,tileY].GetComponent <IndividualTile>().xPos = tileX;
						map.tileArray[tileX,tileY].GetComponent <IndividualTile>().yPos = tileY;
						map.tileArray[tileX,tileY].transform.parent = transform;
						// record the new tile type in the map cache
						int layer = (int)MapCacheLayer.ONE;
						// The cache entry uses layer ONE with the new tile's type, so a shape
						// change is recorded rather than a removal.
						int type = map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type;
						Debug.Log ("MCACHE - change to "+map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type);
						globals.mCache.changeTile(targetTilePosition, layer, type, new Vector2(tileX, tileY));
						// The old object is destroyed only after map.tileArray already points at
						// its replacement.
						Destroy(targetTile);
					} else {
						
						// remove the tile
						int layer = map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type;
						// A partial tile is recorded as REMOVE with its type as the layer, the
						// same as in destroySpecificTile, and is then destroyed through
						// DestroyTile.
						int type = (int)MapCacheType.REMOVE;

						Debug.Log ("TILECREATIONSCRIPT is changing the tiles in MCACHE - change destroy");

						globals.mCache.changeTile(targetTilePosition, layer, type, new Vector2(tileX, tileY));
						targetTileScript.DestroyTile ();
						
					}
				}
			}
		}
		return tileChanged;
	}

	// this is used to turn a partial tile (eg half a square) into a full tile 
	public bool restoreFullTile (int tileX, int tileY) {
		// Returns true for any active breakable tile with a script, including one that is already
		// full. In that case nothing changes and only a log line is written.
		bool tileChanged = false;		
		
		if (tileX >= 0 && tileY >= 0 && tileX <= globals.mapWidth-1 && tileY <= globals.mapHeight-1) { // make sure it's on the tileSheet				
			GameObject targetTile = map.tileArray[tileX,tileY];
			if (targetTile != null && targetTile.active == true && (targetTile.tag.Equals ("breakableTile"))) {
				
				IndividualTile targetTileScript = targetTile.GetComponent <IndividualTile>();
				Vector3 targetTilePosition = targetTile.transform.position;
				if (targetTileScript != null) {
					tileChanged = true;
						// A partial tile is replaced by a square breakable from pool_SquareTile1.
						// The new tile is marked fullTile, placed at the same spot and parented to
						// this object before the old one is destroyed.
						if (targetTileScript.fullTile == false) {					
							// replacing the tile
							map.tileArray[tileX,tileY] = (GameObject)Instantiate(map.pool_SquareTile1, targetTilePosition, Quaternion.identity);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().type = map.SQUARE_BREAKABLE;
							map.tileArray[tileX,tileY].SetActive(true);
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().xPos = tileX;
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().yPos = tileY;
							map.tileArray[tileX,tileY].GetComponent <IndividualTile>().fullTile = true;
							map.tileArray[tileX,tileY].transform.parent = gameObject.transform;
							
							Destroy(targetTile);
						} else {
							Debug.Log ("TILECREATIONSCRIPT is changing the tiles in MCACHE - change destroy");
						}					
				}
			}		
		}
		return tileChanged;
	}
	
	// works out which tile the explosion happened under and explodes around it
	public bool explodeXY(float xPos, float yPos, int size) {
		bool explosionHasDestroyed = false;
		// Converts the world position to tile indices by ceiling division, negating y because rows
		// go down into negative y. With tileSize 64, (100, -130) gives xTile 2 and yTile 2.
		int xTile = Mathf.CeilToInt (xPos/globals.tileSize);
		int yTile = -Mathf.CeilToInt (yPos/globals.tileSize);
		
		// calculate under which tile the explosion happened
		explosionHasDestroyed = explodeTile(xTile, yTile, size);
		return explosionHasDestroyed;
	}

	// destroys and reshapes the tiles around the given tile according to the explosion size
	public bool explodeTile (int xPos, int yPos, int size){
		// Each line makes the call first and ORs the result afterwards (call() || boom), so every
		// tile in the pattern is processed. Writing boom || call() would skip the remaining calls
		// once anything was hit. The result is true if any call affected a tile. Sizes other than
		// 1 to 3 do nothing and return false.
		bool boom = false;
		if (size == 1) {

			// Size 1 covers the 3x3 block centred on the tile. The four diagonal corners are
			// reshaped into MINUS shapes, and the centre and the four edge cells are destroyed.
			boom = changeSpecificTile(xPos - 1, yPos - 1, "NNWMINUS") || boom;
			boom = destroySpecificTile(xPos, yPos - 1) || boom;
			boom = changeSpecificTile(xPos + 1, yPos - 1, "ENEMINUS") || boom;
			boom = destroySpecificTile(xPos - 1, yPos) || boom;
			boom = destroySpecificTile(xPos, yPos) || boom;
			boom = destroySpecificTile(xPos + 1, yPos) || boom;
			boom = changeSpecificTile(xPos - 1, yPos + 1, "WSWMINUS") || boom;
			boom = destroySpecificTile(xPos, yPos + 1) || boom;
			boom = changeSpecificTile(xPos + 1, yPos + 1, "SSEMINUS") || boom;
			
		} else if (size == 2) {
			
			// Size 2 destroys the whole 3x3 block first. It then reshapes the twelve cells two
			// away, three per side with the (±2,±2) corners excluded: N, S, E or W in the middle
			// of each side and PLUS shapes beside them.
			boom = destroySpecificTile(xPos, yPos) || boom;
			boom = destroySpecificTile(xPos + 1, yPos) || boom;
			boom = destroySpecificTile(xPos - 1, yPos) || boom;
			boom = destroySpecificTile(xPos, yPos + 1) || boom;
			boom = destroySpecificTile(xPos, yPos - 1) || boom;
			boom = destroySpecificTile(xPos - 1, yPos - 1) || boom;
			boom = destroySpecificTile(xPos + 1, yPos - 1) || boom;
			boom = destroySpecificTile(xPos - 1, yPos + 1) || boom;
			boom = destroySpecificTile(xPos + 1, yPos + 1) || boom;
			boom = changeSpecificTile(xPos - 1, yPos - 2, "NNWPLUS") || boom;
			boom = changeSpecificTile(xPos, yPos - 2, "N") || boom;
			boom = changeSpecificTile(xPos + 1, yPos - 2, "NNEPLUS") || boom;
			boom = changeSpecificTile(xPos + 2, yPos - 1, "ENEPLUS") || boom;
			boom = changeSpecificTile(xPos + 2, yPos, "E") || boom;
			boom = changeSpecificTile(xPos + 2, yPos + 1, "ESEPLUS") || boom;
			boom = changeSpecificTile(xPos - 1, yPos + 2, "SSWPLUS") || boom;
			boom = changeSpecificTile(xPos, yPos + 2, "S") || boom;
			boom = changeSpecificTile(xPos + 1, yPos + 2, "SSEPLUS") || boom;
			boom = changeSpecificTile(xPos - 2, yPos - 1, "WNWPLUS") || boom;
			boom = changeSpecificTile(xPos - 2, yPos, "W") || boom;
			boom = changeSpecificTile(xPos - 2, yPos + 1, "WSWPLUS") || boom;
			
		} else if (size == 3) {

			// Size 3 first reshapes the ring three cells away, three per side, and gives the four
			// (±2,±2) cells corner shapes. It then destroys the 21 cells of a 5x5 block without
			// its corners.
			boom = changeSpecificTile(xPos - 1, yPos - 3, "NNWPLUS") || boom;
			boom = changeSpecificTile(xPos, yPos - 3, "N") || boom;
			boom = changeSpecificTile(xPos + 1, yPos - 3, "NNEPLUS") || boom;
			boom = changeSpecificTile(xPos - 1, yPos + 3, "SSWPLUS") || boom;
			boom = changeSpecificTile(xPos, yPos + 3, "S") || boom;
			boom = changeSpecificTile(xPos + 1, yPos + 3, "SSEPLUS") || boom;
			boom = changeSpecificTile(xPos - 3, yPos - 1, "WNWPLUS") || boom;
			boom = changeSpecificTile(xPos - 3, yPos, "W") || boom;
			boom = changeSpecificTile(xPos - 3, yPos + 1, "WSWPLUS") || boom;
			boom = changeSpecificTile(xPos + 3, yPos - 1, "ENEPLUS") || boom;
			boom = changeSpecificTile(xPos + 3, yPos, "E") || boom;
			boom = changeSpecificTile(xPos + 3, yPos + 1, "ESEPLUS") || boom;
			boom = changeSpecificTile(xPos - 2, yPos - 2, "NW") || boom;
			boom = changeSpecificTile(xPos + 2, yPos - 2, "NE") || boom;
			boom = changeSpecificTile(xPos - 2, yPos + 2, "SW") || boom;
			boom = changeSpecificTile(xPos + 2, yPos + 2, "SE") || boom;
			boom = destroySpecificTile(xPos - 1, yPos - 2) || boom;
			boom = destroySpecificTile(xPos, yPos - 2) || boom;
			boom = destroySpecificTile(xPos + 1, yPos - 2) || boom;
			boom = destroySpecificTile(xPos - 1, yPos + 2) || boom;
			boom = destroySpecificTile(xPos, yPos + 2) || boom;
			boom = destroySpecificTile(xPos + 1, yPos + 2) || boom;
			boom = destroySpecificTile(xPos - 2, yPos - 1) || boom;
			boom = destroySpecificTile(xPos - 2, yPos) || boom;
			boom = destroySpecificTile(xPos - 2, yPos + 1) || boom;
			boom = destroySpecificTile(xPos + 2, yPos - 1) || boom;
			boom = destroySpecificTile(xPos + 2, yPos) || boom;
			boom = destroySpecificTile(xPos + 2, yPos + 1) || boom;
			boom = destroySpecificTile(xPos - 1, yPos - 1) || boom;
			boom = destroySpecificTile(xPos, yPos - 1) || boom;
			boom = destroySpecificTile(xPos + 1, yPos - 1) || boom;
			boom = destroySpecificTile(xPos - 1, yPos) || boom;
			
			boom = destroySpecificTile(xPos, yPos) || boom;
			boom = destroySpecificTile(xPos + 1, yPos) || boom;
			boom = destroySpecificTile(xPos - 1, yPos + 1) || boom;
			boom = destroySpecificTile(xPos, yPos + 1) || boom;
			boom = destroySpecificTile(xPos + 1, yPos + 1) || boom;
		}	
		return boom;
	}
}
