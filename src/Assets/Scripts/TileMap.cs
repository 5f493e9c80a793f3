/*
 * Builds one playable map from a MapStorageInfo record. The constructor loads template objects
 * into a hidden pool and clones them cell by cell into the terrain grid. It then adds border
 * walls, quarks, enemies, NPCs, tasks, exits, checkpoints and zone-specific scenery, and finally
 * places the character and camera. Most results go into shared arrays and counters on globals,
 * which other scripts read by index. The pool must be filled first and deactivated only after the
 * last clone made during construction. Later calls such as spawnTile, spawnEnemy and
 * spawnCollectibleQuark keep cloning from the deactivated templates.
 */
using UnityEngine;
using System;

public class TileMap : Component {

	/// <summary>
	/// Assigned by sCatStartPosLQ from the scene object named Character. The constructor reads it
	/// for camera placement and save handling, so it is unset until that step has run.
	/// </summary>
	public GameObject character;
	public GameObject scat, exitOne, exitTwo, exitThree, exitFour;
	/// <summary>
	/// Template objects cloned into the level. setUpObjectPool creates each one and parents it
	/// under the object held in pool. removeObjectPool deactivates them once construction is done,
	/// but they stay alive for later cloning.
	/// </summary>
	public GameObject pool, pool_SolidTile1, pool_SolidTile2,pool_SolidTile3,pool_SolidTile4,pool_SquareTile1, pool_SquareTile2, pool_SquareTile3, pool_SquareTile4,pool_SquareTile5, pool_SquareTile6, pool_SquareTile7, pool_SquareTile8, pool_CheckPoint, pool_CheckPoint1, pool_CheckPoint2, pool_CheckPoint3, pool_CheckPoint4, pool_Exit, pool_NPC;
	public GameObject pool_QB,pool_QT,pool_QU,pool_QD,pool_QC;
	/// <summary>
	/// Edge and slope templates, one per compass-style tile code of the same name. createLevel and
	/// spawnTile map each code straight to its template, with no random variants.
	/// </summary>
	public GameObject pool_E, pool_ESEMINUS, pool_ESEPLUS, pool_ENEMINUS, pool_ENEPLUS, pool_W, pool_WSWMINUS,pool_WSWPLUS,pool_WNWMINUS,pool_WNWPLUS;
	public GameObject pool_N, pool_NW, pool_NE, pool_NNEMINUS, pool_NNEPLUS, pool_NNWMINUS, pool_NNWPLUS;
	public GameObject pool_S, pool_SW, pool_SE, pool_SSEMINUS, pool_SSEPLUS, pool_SSWMINUS, pool_SSWPLUS;

	/// <summary>
	/// Eight interchangeable water templates, loaded from one shared folder whatever the tile
	/// style; each water cell picks one at random.
	/// </summary>
	public GameObject pool_WATER1, pool_WATER2, pool_WATER3, pool_WATER4, pool_WATER5, pool_WATER6, pool_WATER7, pool_WATER8;
	/// <summary>
	/// Embossed tile-piece templates. setUpObjectPool loads slots 7 and 8 from the same resources
	/// as slots 1 and 2, and tints all eight with the map's tile colour.
	/// </summary>
	public GameObject pool_emb1 ,pool_emb2, pool_emb3, pool_emb4, pool_emb5, pool_emb6, pool_emb7 ,pool_emb8;

	/// <summary>
	/// Enemy templates cloned by populateEnemiesLQ and spawnEnemy. In zones whose name starts with
	/// L, super gluon entries are built from the super electron template instead.
	/// </summary>
	public GameObject pool_enemy_ABQ, pool_enemy_ADQ, pool_enemy_ATQ, pool_enemy_AUQ, pool_enemy_ZOSON, pool_enemy_WOSON, pool_enemy_GLUON, pool_enemy_SUPERGLUON, pool_enemy_SUPERELECTRON, pool_enemy_MUON, pool_enemy_TAUON, pool_enemy_ELECTRON;

	public GameObject tutorialObjectMove;

	string gid = string.Empty;
	string zone = string.Empty;



	int layerWidth;
	int layerHeight;


	/// <summary>
	/// Integer codes stored in each cell of mapInfo.realMapLayout. createLevel and spawnTile turn
	/// SQUARE_BREAKABLE cells into destructible tiles, and UNBREAKABLE and WATER cells into full
	/// tiles that get no IndividualTile setup.
	/// </summary>
	public int SQUARE_BREAKABLE = 1;
	public int UNBREAKABLE = 2;
	public int WATER = 3;
	
	/// <summary>
	/// Compass codes 4 to 27 for edge and slope tiles. Each is built from the pool template of the
	/// same name and, not being a full tile, has its grid indices written to its IndividualTile.
	/// </summary>
	public int N =4;
	public int NNEPLUS = 5;
	public int NNEMINUS = 6;
	public int NE = 7;	
	public int ENEPLUS = 8;
	public int ENEMINUS = 9;
	public int E = 10;
	public int ESEPLUS = 11;
	public int ESEMINUS = 12;
	public int SE = 13;
	public int SSEPLUS = 14;
	public int SSEMINUS = 15;
	public int S = 16;
	public int SSWPLUS = 17;
	public int SSWMINUS = 18;
	public int SW = 19;
	public int WSWPLUS = 20;
	public int WSWMINUS = 21;
	public int W = 22;
	public int WNWPLUS = 23;
	public int WNWMINUS = 24;
	public int NW = 25;
	public int NNWPLUS = 26;
	public int NNWMINUS = 27;
	/// <summary>
	/// BLANK_1 to BLANK_5 are handled exactly like EMPTY: no object is created and the tileArray
	/// cell stays null.
	/// </summary>
	public int BLANK_1 = 28;
	public int BLANK_2 = 29;
	public int BLANK_3 = 30;
	public int BLANK_4 = 31;
	public int BLANK_5 = 32;

	/// <summary>
	/// These codes lie above the terrain range and cover quarks, tasks, checkpoints, enemies, exits
	/// and NPCs. Neither createLevel nor spawnTile builds a tile for them; those objects come from
	/// the position lists in MapStorageInfo.
	/// </summary>
	public int QD_GID = 33;
	public int QT_GID = 34;
	public int QB_GID = 35;
	public int QU_GID = 36;

	public int QRANDOM_GID = 40;
	
	public int TASK = 37;
	public int SCAT_GID_ONE = 38;
	public int CHECKPOINT = 43;

	public int ENEMY_ZOSON = 44;
	public int ENEMY_ELECTRON = 45;
	public int ENEMY_GLUON = 46;
	public int ENEMY_MUON = 47;
	public int ENEMY_WOSON = 48;
	public int ENEMY_GLUON_U = 49;
	public int ENEMY_GLUON_D = 50;
	public int ENEMY_GLUON_T = 51;
	public int ENEMY_GLUON_B = 52;
	public int ENEMY_SUPERG_U = 53;
	public int ENEMY_SUPERG_D = 54;
	public int ENEMY_SUPERG_T = 55;
	public int ENEMY_SUPERG_B = 56;
	public int ENEMY_AUQ = 57;
	public int ENEMY_ADQ = 58;
	public int ENEMY_ATQ = 59;
	public int ENEMY_ABQ = 60;

	public int ENEMY_TAUON = 61;

	public int EXIT = 41;
	public int NPC = 42;

	/// <summary>
	/// createLevel rewrites null and "s" cells to this value before parsing, so they count as
	/// empty.
	/// </summary>
	public int EMPTY = 0;
	
	/// <summary>
	/// Grid of created tile objects, indexed [column,row], with row 0 at the top because rows are
	/// placed at decreasing y. Its size is cellsAcross*cellWidth by cellsDown*cellHeight, the same
	/// tile counts stored in globals.mapWidth and globals.mapHeight. A null cell means nothing was
	/// built there.
	/// </summary>
	public GameObject[,] tileArray;
	int[] qX, qY, eX, eY;
	string csvData;
	string[] mapData, tempData;

	int exitCount;
	int[] ExitStartX, ExitStartY;
	string[] ExitDestination;

	int NPCCount;
	int[] NPCStartX, NPCStartY;
	string[] NPCName;

	int SCatStartOneX, SCatStartOneY;
	int CheckpointStartX, CheckpointStartY;
	int ExitOneStartX, ExitOneStartY;

	string[,] realMap;

	int quarksInGroup;
	int enemiesInGroup;
	int[] enemyCountByType;
	
	int numberOfCells, cellsAcross, cellsDown, numberOfQuarksLoadedIn;

	int numberOfEnemiesLoadedIn;

	int eonsLoadedIn;
	int monsLoadedIn;
	int gonsLoadedIn;
	int wonsLoadedIn;
	int zonsLoadedIn;
	int aqsLoadedIn;

	globals.enemyTypes[] eType;
	globals.quarkTypes[] qType;

	TextAsset tilemap;

	bool foundQProperty;
	bool foundEProperty;
	int j;

	/// <summary>
	/// Scratch position shared by nearly every method. Each method overwrites it before use, so its
	/// value must not be relied on across calls. defaultVector is assigned from transTrans in
	/// setUpExtras.
	/// </summary>
	Vector3 vect, defaultVector;

	/// <summary>
	/// Parent transform passed to the constructor. It is stored before setUpObjectPool, which
	/// parents the pool to it, and setUpExtras reads it again.
	/// </summary>
	Transform transTrans;



	//-----------------------------------------------||||| FUNCTIONS |||||-------------------------------------------------------------------------



	//. . . . . CREATE TileMap from the stored map info (this is the function that calls EVERYTHING ELSE)
	public TileMap(Transform trans, MapStorageInfo mapInfo)
	{	
		// The name layout is reshaped to a cellsAcross by cellsDown grid only to test its first
		// cell. A null there skips the whole build and logs a message.
		string[,] tempRealMap=globals.toTwoD(mapInfo.mapNameLayout, mapInfo.cellsAcross, mapInfo.cellsDown);
		// tileStyle must be set before setUpObjectPool, which picks resource folders from it, and
		// before createLevel, which picks solid tile variants from it.
		globals.tileStyle = mapInfo.tileStyle;
		if (tempRealMap [0, 0] != null) 
		{	
			transTrans = trans;
			// The pool has to exist before any clone below, because every later step instantiates
			// from these templates.
			setUpObjectPool (mapInfo);
			//--- prepare the shit to store for other maps
			exitCount = 0;
			ExitStartX = new int[globals.MAX_NUMBER_OF_EXITS];
			ExitStartY = new int[globals.MAX_NUMBER_OF_EXITS];
			ExitDestination = new string[globals.MAX_NUMBER_OF_EXITS];
			

			NPCStartX = new int[globals.MAX_NUMBER_OF_NPCS];
			NPCStartY = new int[globals.MAX_NUMBER_OF_NPCS];
			NPCName = new string[globals.MAX_NUMBER_OF_NPCS];
			//---

			Vector2 mapSize = new Vector2(mapInfo.cellsAcross*globals.cellWidth, mapInfo.cellsDown*globals.cellHeight);

			// mapSize is a tile count, not world units. Example: 4 cells of 16 tiles each gives
			// globals.mapWidth 64. World sizes are obtained later by multiplying by
			// globals.tileSize.
			globals.mapWidth = (int)mapSize.x;
			globals.mapHeight = (int)mapSize.y;



			tileArray = new GameObject[mapInfo.cellsAcross * globals.cellWidth, mapInfo.cellsDown * globals.cellHeight];
			// Order matters. Terrain comes first, then borders. Quarks are spawned before enemies,
			// and spawnCollectibleQuark skips collisions only with enemies already registered in
			// globals.enemiesArray at that moment.
			createLevel (trans, mapInfo);
			setUpBoxBorders(mapSize, mapInfo);
			populateQuarksLQ (trans, mapInfo);

			populateEnemiesLQ (trans, mapInfo);

			
			setUpNPCSLQ(trans, mapInfo);

			//set up prefabs that we're responsible for
			Debug.Log("Currentzone="+globals.currentZone +"  Last="+globals.lastZone);

			// Tasks come first, then exits and checkpoints, then extras. setUpExtras writes
			// checkpoint entries after mapInfo.checkpointCount into the array that
			// setUpCheckpointsAndExitsLQ creates, and its LEP3 branch rescales an exit made there.
			setUpTasks(mapInfo);

			setUpCheckpointsAndExitsLQ(trans, mapInfo);

			setUpExtras(mapInfo);
			// Places the character. It must run before the camera step below, which reads
			// character.
			sCatStartPosLQ(trans, mapInfo, mapSize);

			// The camera keeps its own z and is set to the character position minus half of the
			// override screen size on each axis.
			GameObject cam = GameObject.Find ("Camera");
			cam.transform.position = new Vector3 (character.transform.position.x - globals.OverrideScreenWidth /2f, character.transform.position.y - globals.OverrideScreenHeight /2f, cam.transform.position.z);

			// Deactivates the templates now that construction-time cloning is over. Anything
			// cloned from them later has to be switched on by the caller, and spawnTile,
			// spawnEnemy, spawnCollectibleQuark and createAndDestroyRandomTile all do so.
			removeObjectPool();

			// On the first build after loading a save, a non-zero saved position overrides the
			// start point chosen by sCatStartPosLQ. Otherwise the chosen start is handed to
			// saveOnEntrance as a Vector2, which drops z.
			if(globals.firstLoadFromSavedGame && globals.player.playerData.position!=Vector3.zero)
			{
				character.transform.position = globals.player.playerData.position;
			}
			else
			{
				globals.player.saveOnEntrance((Vector2)character.transform.position);
			}
			// The cloud is refreshed only after every quark of this map exists.
			populateCloudLQ();

			// Runs last so that every quark and every checkpoint, including those added by
			// setUpExtras, is already in the global arrays it scans.
			ignoreQuarkCollisions ();

			
			// Cleared so that only the first map built after loading uses the saved position.
			globals.firstLoadFromSavedGame=false;

		} else {
			// Only a log entry: no pool, tiles, objects or character placement happen for this
			// map.
			Debug.Log("TILE 2D ARRAY WAS NULL");
		}

	}	// . . . end TileMap()



//. . . . CREATE LEVEL/SYMBOL MAP
	public void createLevel(Transform trans, MapStorageInfo mapInfo)
	{
		// Reshapes the flat layout into a [column,row] grid measured in tiles, the same size as
		// tileArray.
		string[,] tempRealMap=globals.toTwoD(mapInfo.realMapLayout, mapInfo.cellsAcross*globals.cellWidth,mapInfo.cellsDown*globals.cellHeight);

			// Walks rows bottom to top and columns right to left. Each cell is handled on its own,
			// so the order only affects creation order and the sequence of random draws.
			for (int y = mapInfo.cellsDown * globals.cellHeight - 1;y>=0 ;y--)
			{
				for(int x = mapInfo.cellsAcross *globals.cellWidth - 1 ;x>=0 ;x--)
				{		
					bool isFullTile = false;
					bool destructible = false;


					// Null and "s" cells are logged and rewritten as "0" (EMPTY) so that int.Parse
					// below receives a number. Any other non-numeric text would make int.Parse
					// throw.
					if (tempRealMap[x,y]==null)
					{
						Debug.Log("tempRealMap["+x+","+y+"] is null for map "+mapInfo.ZoneName+ " but I'm making it empty.");
						tempRealMap[x,y]="0";
					}
					else if  (tempRealMap[x,y]=="s"){
						Debug.Log("tempRealMap["+x+","+y+"] is S for map "+mapInfo.ZoneName+ " but I'm making it empty.");
						tempRealMap[x,y]="0";
					}
					int tileValue = int.Parse(tempRealMap[x,y]);
					

					// World position is the parent position plus column times tileSize in x, with
					// y going down by row times tileSize. z is pushed negative by a tiny amount
					// that grows with the row: row 0 loses 0.00001 and row 10 loses 0.00011, so
					// each row has its own depth.
					vect = trans.position;
					vect.x+=globals.tileSize *x;					
					vect.y-=globals.tileSize *y;					
					vect.z-=0.00001f + 0.00001f*y;


					// Empty and blank codes create nothing and leave tileArray[x,y] null, which
					// randomBlankTile reads as free space.
					if (tileValue == EMPTY ||
					    tileValue == BLANK_1 ||
					    tileValue == BLANK_2 ||
					    tileValue == BLANK_3 ||
					    tileValue == BLANK_4 ||
					    tileValue == BLANK_5) {
						continue;
													
					}

					else {
	
						// Breakable cells pick one of eight square templates at random. Unity's
						// integer Random.Range excludes its upper bound, so the draw is 1 to 8.
						// These tiles stay non-full, but destructible makes their
						// IndividualTile.fullTile true.
						if(tileValue == SQUARE_BREAKABLE) {
							int ranNum = UnityEngine.Random.Range(1,9);
							
							if ( ranNum == 1){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SquareTile1);
							} else if ( ranNum == 2) {
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SquareTile2);
							} else if (ranNum == 3){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SquareTile3);
							} else if (ranNum == 4){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SquareTile4);
							} else if ( ranNum == 5){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SquareTile5);
							} else if (ranNum == 6){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SquareTile6);
							} else if (ranNum == 7){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SquareTile7);
							} else if (ranNum == 8){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SquareTile8);
							}
							// destructible feeds IndividualTile.fullTile below, so breakable
							// squares are the only non-full tiles whose fullTile flag is true.
							destructible=true;
						}

						else if(tileValue == UNBREAKABLE) {
							// The solid variant depends on style. TUT alternates by column (x%2),
							// BOS picks 0 to 3 at random, and other styles use a checkerboard
							// ((x+y)%2). Values map 3 to SolidTile3, 2 to SolidTile4, 1 to
							// SolidTile1 and 0 to SolidTile2. Example: x=3, y=4 outside TUT and
							// BOS gives 7%2=1, so SolidTile1.
							int ranNum ;
							if(globals.tileStyle.Equals("TUT"))
							{
								ranNum = x%2;
							}
							else if(globals.tileStyle.Equals("BOS"))
							{
								ranNum = UnityEngine.Random.Range(0,4);
							}
							else
							{
								ranNum = (x+y)%2;
							}
							
							if (ranNum == 3){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SolidTile3);
							} else if (ranNum == 2){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SolidTile4);
							} else if(ranNum==1)
							{
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SolidTile1);
							}
							else
							{
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SolidTile2);
							}
							// Marking the tile full makes the code below skip the IndividualTile
							// block for solid tiles.
							isFullTile=true;
						}
		


						else if(tileValue == N) {
							// Edge and slope codes map one to one onto the templates of the same
							// name.
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_N);
						}	
						else if(tileValue == S) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_S);
						}				
						else if(tileValue == E) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_E);
						}				
						else if(tileValue == W) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_W);
						}
						else if(tileValue == WATER) {
							// Water draws a random variant from 1 to 8 and counts as a full tile,
							// like solid ground.
							int ranNum = UnityEngine.Random.Range(1,9);
							if (ranNum == 1){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WATER1);
							} else if (ranNum == 2){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WATER2);
							} else if (ranNum == 3){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WATER3);
							} else if (ranNum == 4){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WATER4);
							}  else if (ranNum == 5){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WATER5);
							} else if (ranNum == 6){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WATER6);
							} else if (ranNum == 7){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WATER7);
							} else if (ranNum == 8){
								tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WATER8);
							}
							isFullTile=true;
						}
						
						
						
						else if(tileValue == SE) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SE);						
						}	
						else if(tileValue == SW) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SW);						
						}	
						else if(tileValue == NW) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_NW);						
						}	
						else if(tileValue == NE) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_NE);						
						}	
						else if(tileValue == NNEPLUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_NNEPLUS);
						}				
						else if(tileValue == ENEPLUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_ENEPLUS);
						}
						else if(tileValue == ESEPLUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_ESEPLUS);
						}	
						else if(tileValue == SSEPLUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SSEPLUS);
						}
						else if(tileValue == SSWPLUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SSWPLUS);
						}
						else if(tileValue == WSWPLUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WSWPLUS);
						}		
						else if(tileValue == WNWPLUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WNWPLUS);
						}
						else if(tileValue == NNWPLUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_NNWPLUS);
						}
						else if(tileValue == NNEMINUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_NNEMINUS);
						}
						else if(tileValue == ENEMINUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_ENEMINUS);
						}	
						else if(tileValue == ESEMINUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_ESEMINUS);
						}
						else if(tileValue == SSEMINUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SSEMINUS);
						}
						else if(tileValue == SSWMINUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_SSWMINUS);
						}
						else if(tileValue == WSWMINUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WSWMINUS);
						}		
						else if(tileValue == WNWMINUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_WNWMINUS);
						}
						else if(tileValue == NNWMINUS) {
							tileArray[x,y] = (GameObject)GameObject.Instantiate(pool_NNWMINUS);
						}
						

						
						
						else {
							// Unrecognised codes are logged together with their value.
							Debug.Log("This number is wrong = "+ tileValue);
						}
						// Every created tile is placed at the computed point and parented to the
						// map transform.
						tileArray[x,y].transform.position = vect;
						tileArray[x,y].transform.parent = trans;
						if (!isFullTile)
						{
							// Only non-full tiles get their IndividualTile fields written. xPos
							// and yPos are grid indices, not world coordinates, and type receives
							// the raw cell code.
							tileArray[x,y].GetComponent<IndividualTile>().xPos=x;
							tileArray[x,y].GetComponent<IndividualTile>().yPos=y;
							tileArray[x,y].GetComponent<IndividualTile>().fullTile=destructible;
							tileArray[x,y].GetComponent<IndividualTile>().type=tileValue;
						}

					}
				}	
			}	
	}


//. . . . . . CREATE RANDOM (DESTRUCTIBLE) TILE
	public void createAndDestroyRandomTile(Transform trans, Vector3 tilePosition)
	{
		// Clones the first square template at the given position under trans, activates it (the
		// template may already be inactive after removeObjectPool), and immediately calls
		// DestroyTile on it. The clone is not stored in tileArray.
		GameObject tempTile = (GameObject)GameObject.Instantiate(pool_SquareTile1);
		tempTile.transform.parent = trans;
		tempTile.transform.position = tilePosition;

		tempTile.SetActive(true);
		tempTile.GetComponent<IndividualTile>().DestroyTile();
	}

	//. . set UP BACKGROUND
	public void setUpBoxBorders(Vector2 mapSize, MapStorageInfo info)
	{
		// Builds four border sprites with box colliders around the map: a floor below, a roof
		// above, and left and right walls. When globals.thisIsTheBox is set it also adds corner,
		// edge, backdrop and lid pieces. Positions are in world units, derived from the tile
		// counts in mapSize and globals.tileSize.
		float bottomDistanceFromMapEdge = 24f;
		float backgroundDepth = 256f;

		// In the box map the roof and walls start 256 units from the top edge of the map instead
		// of 24.
		if (globals.thisIsTheBox) {
			bottomDistanceFromMapEdge = 256f;
		}
		
		// All border sprites sit at z 1. Box pieces use slightly smaller z values so they layer in
		// front of the borders, and the box backdrop sits at z 100.
		float backgroundDepthFromCamera = 1f;
		float boxBackgroundDepth = 100f;

		//assuming the map is an even number of tiles in each dimension (2048,2368)

		float backgroundWidth = mapSize.x*globals.tileSize;
		// Side walls are 512 wide. The 256 here is also the downward shift applied to the second
		// box floor.
		float backgroundSidesHeight = 256f;
		float backgroundSidesWidth = 512f;

		// Each side wall is as long as twice the map's world height plus the top margin. Example:
		// 10 rows with tileSize 64 and margin 24 gives (640+24)*2 = 1328.
		float bottomHeight = mapSize.y*globals.tileSize+bottomDistanceFromMapEdge;
		bottomHeight*=2;
			
		// Half a tile, used as the offset at every border edge.
		float offsetSo = globals.tileSize / 2;
			
		//FLOOR
		float floorPosX = backgroundWidth / 2f - offsetSo;
		// The floor centre is horizontally in the middle of the map and vertically half the depth
		// below the bottom row. Example: tileSize 64, 10 rows and depth 256 give -(128 + 640 - 32)
		// = -736.
		float floorPosY = -(backgroundDepth / 2f + globals.tileSize *mapSize.y-offsetSo);
			
		GameObject floor, roof, left, right;
		float roofPosX = floorPosX;
		// The roof centre sits above the top edge by half its depth plus the margin. With depth
		// 256, margin 24 and tileSize 64 that is 128 + 24 + 32 = 184.
		float roofPosY = backgroundDepth / 2f + bottomDistanceFromMapEdge+ offsetSo;;
			
		// Side walls are centred half their width outside the first and last columns. leftPosY
		// centres them on a span that starts half a tile plus the margin above y 0 and runs down
		// for bottomHeight.
		float leftPosX = -backgroundSidesWidth/2f-offsetSo;
		float leftPosY = -bottomHeight/2f+ offsetSo+ bottomDistanceFromMapEdge;
			
		float rightPosX = backgroundSidesWidth/2f+ globals.tileSize *mapSize.x-offsetSo;
		float rightPosY = leftPosY;
			
		Vector3 pos;
			
		// Both branches below set generateBoxFloor to true, so a floor is always built.
		bool generateBoxFloor = false;
		bool generateBoxWalls = false;

		// Default texture when the map record gives no style.
		string backgroundTexture = "Backgrounds/BGBlack";
		string wallsTexture = "Backgrounds/BGBlack";
		// A floorStyle selects the texture and uses floorHeight as depth. Without a floorStyle the
		// floor is still built in black, with floorHeight as depth, and moved 500 units further
		// down. The floor and roof positions were already computed from the initial depth of 256,
		// so floorHeight changes only sprite and collider size.
		if (info.floorStyle != null) {
			backgroundTexture = "Backgrounds/" + info.floorStyle;
			backgroundDepth=info.floorHeight;
			Debug.Log ("FLOOR TEXTURE SHOULD BE " + backgroundTexture);

			generateBoxFloor = true;
		} else {
			Debug.Log ("FLOOR TEXTURE IS NULL " );
			generateBoxFloor = true;
			backgroundDepth=info.floorHeight;
			floorPosY-=500f;
		}
		// Without a wallStyle, the roof and both side walls are made fully transparent below but
		// keep their box colliders.
		if (info.wallStyle != null) {
			wallsTexture = "Backgrounds/" + info.wallStyle;
			generateBoxWalls = true;
		}			

			if(generateBoxFloor)
			{
				pos = new Vector3(floorPosX, floorPosY, backgroundDepthFromCamera);
				floor = (GameObject)GameObject.Instantiate(Resources.Load(backgroundTexture),pos,Quaternion.identity);
				// The tiled sprite is stretched to the map width and the floor depth, and its box
				// collider gets the same size with a thickness of 20.
				floor.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(backgroundWidth,backgroundDepth);
				floor.GetComponent<tk2dTiledSprite>().CreateBoxCollider = true;
				floor.GetComponent<tk2dTiledSprite>().boxCollider.size = new Vector3(backgroundWidth,backgroundDepth,20);

				// Only the QUA floor texture is tinted with the map's tile colour.
				if(backgroundTexture.Equals("Backgrounds/QUA/QUA_FLOOR"))
				{
						floor.GetComponent<tk2dTiledSprite>().color = info.TileColor;
				}
				
				// The box floor texture gets a second copy one side-height (256) lower, turned 180
				// degrees about z and without a collider.
				if(backgroundTexture.Equals("Backgrounds/TheBox/BOX_FloorTile"))
				{
					GameObject floor2 = (GameObject)GameObject.Instantiate(Resources.Load(backgroundTexture), pos+new Vector3(0,-backgroundSidesHeight,0), Quaternion.identity);
					floor2.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(backgroundWidth,backgroundDepth);
					floor2.transform.rotation = Quaternion.AngleAxis(180, Vector3.forward);
				}
			}
			
			//ROOF
			pos = new Vector3(roofPosX, roofPosY, backgroundDepthFromCamera);
			roof = (GameObject)GameObject.Instantiate(Resources.Load(backgroundTexture),pos,Quaternion.identity);
			roof.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(backgroundWidth,backgroundDepth);
			roof.GetComponent<tk2dTiledSprite>().CreateBoxCollider = true;
			roof.GetComponent<tk2dTiledSprite>().boxCollider.size = new Vector3(backgroundWidth,backgroundDepth,20);
			// The roof is the same sprite turned 180 degrees about z.
			roof.transform.rotation = Quaternion.AngleAxis(180, Vector3.forward);

			if(!generateBoxWalls)
			{
				roof.GetComponent<tk2dTiledSprite>().color = Color.clear;
			}
			
			//LEFT
			pos = new Vector3(leftPosX, leftPosY, backgroundDepthFromCamera);
			left = (GameObject)GameObject.Instantiate(Resources.Load(backgroundTexture),pos,Quaternion.identity);
				// Side walls are sized as (length, width) and then turned 270 and 90 degrees about
				// z, so their long side runs vertically.
				left.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(bottomHeight, backgroundSidesWidth);;
			left.GetComponent<tk2dTiledSprite>().CreateBoxCollider = true;
			left.GetComponent<tk2dTiledSprite>().boxCollider.size = new Vector3(bottomHeight,backgroundSidesWidth,20);
			left.transform.rotation = Quaternion.AngleAxis(270, Vector3.forward);
			
			if(!generateBoxWalls)
			{
				left.GetComponent<tk2dTiledSprite>().color = Color.clear;
			}
			//RIGHT
			pos = new Vector3(rightPosX, rightPosY, backgroundDepthFromCamera);
			right = (GameObject)GameObject.Instantiate(Resources.Load(backgroundTexture),pos,Quaternion.identity);
				right.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(bottomHeight, backgroundSidesWidth);;
			right.GetComponent<tk2dTiledSprite>().CreateBoxCollider = true;
			right.GetComponent<tk2dTiledSprite>().boxCollider.size = new Vector3(bottomHeight,backgroundSidesWidth,20);
			right.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
			
			if(!generateBoxWalls)
			{
				right.GetComponent<tk2dTiledSprite>().color = Color.clear;
			}			
			//box backgrounds
			if(globals.thisIsTheBox)
			{
				
				pos = new Vector3(leftPosX, floorPosY,backgroundDepthFromCamera-0.0001f);
				GameObject LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_Corner"),pos,Quaternion.identity);
				
				pos = new Vector3(leftPosX, roofPosY,backgroundDepthFromCamera-0.0001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_Corner"),pos,Quaternion.identity);
				LCORNER.GetComponent<tk2dSprite>().FlipY();
				
				pos = new Vector3(rightPosX, roofPosY,backgroundDepthFromCamera-0.0001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_Corner"),pos,Quaternion.identity);
				LCORNER.GetComponent<tk2dSprite>().FlipY();
				LCORNER.GetComponent<tk2dSprite>().FlipX();
				
				pos = new Vector3(rightPosX, floorPosY,backgroundDepthFromCamera-0.0001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_Corner"),pos,Quaternion.identity);
				LCORNER.GetComponent<tk2dSprite>().FlipX();
				
				//BOX_WallEdge, BOX_FloorEdge
				float edgeOffset = 63;
				// Distance of the edge pieces from the corners is half the depth plus half of
				// edgeOffset. With depth 256 that is 128 + 31.5 = 159.5.
				float floorToRoof = backgroundDepth/2+edgeOffset/2;
				
				pos = new Vector3(leftPosX,floorPosY+floorToRoof,backgroundDepthFromCamera-0.001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_WallEdge"),pos,Quaternion.identity);
				
				pos = new Vector3(rightPosX,floorPosY+floorToRoof,backgroundDepthFromCamera-0.001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_WallEdge"),pos,Quaternion.identity);
				LCORNER.GetComponent<tk2dSprite>().FlipX();
				
				pos = new Vector3(leftPosX,roofPosY-floorToRoof,backgroundDepthFromCamera-0.001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_WallEdge"),pos,Quaternion.identity);
				LCORNER.GetComponent<tk2dSprite>().FlipY();
				
				pos = new Vector3(rightPosX,roofPosY-floorToRoof,backgroundDepthFromCamera-0.001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_WallEdge"),pos,Quaternion.identity);
				LCORNER.GetComponent<tk2dSprite>().FlipX();
				LCORNER.GetComponent<tk2dSprite>().FlipY();
				
				
				pos = new Vector3(leftPosX+floorToRoof,floorPosY,backgroundDepthFromCamera-0.001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_FloorEdge"),pos,Quaternion.identity);
				
				pos = new Vector3(rightPosX-floorToRoof,floorPosY,backgroundDepthFromCamera-0.001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_FloorEdge"),pos,Quaternion.identity);
				LCORNER.GetComponent<tk2dSprite>().FlipX();
				
				pos = new Vector3(leftPosX+floorToRoof,roofPosY,backgroundDepthFromCamera-0.001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_FloorEdge"),pos,Quaternion.identity);
				LCORNER.GetComponent<tk2dSprite>().FlipY();
				
				pos = new Vector3(rightPosX-floorToRoof,roofPosY,backgroundDepthFromCamera-0.001f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_FloorEdge"),pos,Quaternion.identity);
				LCORNER.GetComponent<tk2dSprite>().FlipX();
				LCORNER.GetComponent<tk2dSprite>().FlipY();
				
				
				
				
				// The backdrop spans the map width and bottomHeight, behind every other border
				// piece.
				pos = new Vector3(-(offsetSo),bottomDistanceFromMapEdge+offsetSo,boxBackgroundDepth);
				GameObject XBACK = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_Background"),pos,Quaternion.identity);
				XBACK.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(backgroundWidth,bottomHeight);
				
				// Lid pieces sit at 1.25 times the margin, which is 320 in the box, where the
				// margin is 256.
				float topOfBox = bottomDistanceFromMapEdge*1.25f;		

				pos = new Vector3(leftPosX,topOfBox,backgroundDepthFromCamera-0.01f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_CornerLid"),pos,Quaternion.identity);
				
				pos = new Vector3(rightPosX,topOfBox,backgroundDepthFromCamera-0.01f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_CornerLid"),pos,Quaternion.identity);
				LCORNER.GetComponent<tk2dSprite>().FlipX();
				
				pos = new Vector3(floorPosX,topOfBox,boxBackgroundDepth-1f);
				LCORNER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/TheBox/BOX_Lid"),pos,Quaternion.identity);
				// The lid is stretched to the map width but keeps the prefab's own height.
				LCORNER.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(backgroundWidth,LCORNER.GetComponent<tk2dTiledSprite>().dimensions.y);


			}
	}


//. . . . . . SET UP OBJECT POOL
	public void setUpObjectPool(MapStorageInfo info)
	{
		// Every template is cloned from a Resources prefab at the origin and parented to a new
		// object named Pool. Nothing is deactivated here; removeObjectPool does that after
		// construction.
		pool = new GameObject();
		pool.name = "Pool";
		// The pool is parented under the map transform passed to the constructor.
		pool.transform.parent=transTrans;
		// Solid tiles come from a style-specific folder, and TUT and GLU share the TUT set. Where
		// a style has fewer than four solids, slots 3 and 4 point at the same objects as slots 1
		// and 2.
		if(globals.tileStyle.Equals("TUT")||globals.tileStyle.Equals("GLU")){
			pool_SolidTile1 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/TUT/SOLID1"),  Vector3.zero, Quaternion.identity);
			pool_SolidTile2 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/TUT/SOLID2"),  Vector3.zero, Quaternion.identity);
			pool_SolidTile3 = pool_SolidTile1;
			pool_SolidTile4 = pool_SolidTile2;
		}
		else if(globals.tileStyle.Equals("QUA")){
			pool_SolidTile1 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/QUA/SOLID1"), Vector3.zero, Quaternion.identity);
			pool_SolidTile2 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/QUA/SOLID2"), Vector3.zero, Quaternion.identity);
			// Both QUA solids are tinted grey.
			pool_SolidTile1.GetComponent<tk2dSprite>().color = Color.gray;
			pool_SolidTile2.GetComponent<tk2dSprite>().color = Color.grey;
			pool_SolidTile3 = pool_SolidTile1;
			pool_SolidTile4 = pool_SolidTile2;
		}
		else if(globals.tileStyle.Equals("BOS")){
			pool_SolidTile1 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/BOS/SOLID1"), Vector3.zero, Quaternion.identity);
			pool_SolidTile2 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/BOS/SOLID2"), Vector3.zero, Quaternion.identity);
			pool_SolidTile3 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/BOS/SOLID3"), Vector3.zero, Quaternion.identity);
			// BOS is the only style with four distinct solid templates, matching createLevel's
			// random choice of 0 to 3 for BOS.
			pool_SolidTile4 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/BOS/SOLID4"), Vector3.zero, Quaternion.identity);
		}
		else if(globals.tileStyle.Equals("LEP"))
		{
			pool_SolidTile1 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/LEP/SOLID1"), Vector3.zero, Quaternion.identity);
			// LEP has a single solid prefab, so all four slots hold the same object.
			pool_SolidTile2 = pool_SolidTile1;
			pool_SolidTile3 = pool_SolidTile1;
			pool_SolidTile4 = pool_SolidTile1;
		}
		else if(globals.tileStyle.Equals("ZOO"))
		{
			pool_SolidTile1 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ZOO/SOLID1"), Vector3.zero, Quaternion.identity);
			pool_SolidTile2 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ZOO/SOLID2"), Vector3.zero, Quaternion.identity);
			pool_SolidTile3 = pool_SolidTile1;
			pool_SolidTile4 = pool_SolidTile2;
		}
		else {
			// Any style not listed above uses the shared ALL_SOLID pair.
			pool_SolidTile1 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ALL_SOLID/SOLID1"),  Vector3.zero, Quaternion.identity);
			pool_SolidTile2 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ALL_SOLID/SOLID2"),  Vector3.zero, Quaternion.identity);
			pool_SolidTile3 = pool_SolidTile1;
			pool_SolidTile4 = pool_SolidTile2;
		}
		
		// Square and edge templates load from Tiles/<tileStyle>/, so every style needs a prefab
		// under each of these names. Resources.Load yields null for a missing one.
		pool_SquareTile1 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SQUARE1"), Vector3.zero, Quaternion.identity);
		pool_SquareTile2 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SQUARE2"), Vector3.zero, Quaternion.identity);
		pool_SquareTile3 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SQUARE3"), Vector3.zero, Quaternion.identity);
		pool_SquareTile4 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SQUARE4"), Vector3.zero, Quaternion.identity);
		pool_SquareTile5 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SQUARE5"), Vector3.zero, Quaternion.identity);
		pool_SquareTile6 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SQUARE6"), Vector3.zero, Quaternion.identity);
		pool_SquareTile7 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SQUARE7"), Vector3.zero, Quaternion.identity);
		pool_SquareTile8 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SQUARE8"), Vector3.zero, Quaternion.identity);
		pool_E = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/E"), Vector3.zero, Quaternion.identity);
		pool_ESEMINUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/ESEMINUS"), Vector3.zero, Quaternion.identity);
		pool_ESEPLUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/ESEPLUS"), Vector3.zero, Quaternion.identity);
		pool_ENEMINUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/ENEMINUS"), Vector3.zero, Quaternion.identity);
		pool_ENEPLUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/ENEPLUS"), Vector3.zero, Quaternion.identity);
		pool_W = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/W"), Vector3.zero, Quaternion.identity);
		pool_WSWMINUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/WSWMINUS"), Vector3.zero, Quaternion.identity);
		pool_WSWPLUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/WSWPLUS"), Vector3.zero, Quaternion.identity);
		pool_WNWMINUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/WNWMINUS"), Vector3.zero, Quaternion.identity);
		pool_WNWPLUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/WNWPLUS"), Vector3.zero, Quaternion.identity);
		pool_N = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/N"), Vector3.zero, Quaternion.identity);
		pool_NW = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/NW"), Vector3.zero, Quaternion.identity);
		pool_NE = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/NE"), Vector3.zero, Quaternion.identity);
		pool_NNEMINUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/NNEMINUS"), Vector3.zero, Quaternion.identity);
		pool_NNEPLUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/NNEPLUS"), Vector3.zero, Quaternion.identity);
		pool_NNWMINUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/NNWMINUS"), Vector3.zero, Quaternion.identity);
		pool_NNWPLUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/NNWPLUS"), Vector3.zero, Quaternion.identity);
		pool_S = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/S"), Vector3.zero, Quaternion.identity);
		pool_SW = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SW"), Vector3.zero, Quaternion.identity);
		pool_SE = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SE"), Vector3.zero, Quaternion.identity);
		pool_SSEMINUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SSEMINUS"), Vector3.zero, Quaternion.identity);
		pool_SSEPLUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SSEPLUS"), Vector3.zero, Quaternion.identity);
		pool_SSWMINUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SSWMINUS"), Vector3.zero, Quaternion.identity);
		pool_SSWPLUS = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/SSWPLUS"), Vector3.zero, Quaternion.identity);
				
		// Water templates come from one folder shared by every style.
		pool_WATER1 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ALL_DM/WATER1"), Vector3.zero, Quaternion.identity);
		pool_WATER2 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ALL_DM/WATER2"), Vector3.zero, Quaternion.identity);
		pool_WATER3 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ALL_DM/WATER3"), Vector3.zero, Quaternion.identity);
		pool_WATER4 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ALL_DM/WATER4"), Vector3.zero, Quaternion.identity);
		pool_WATER5 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ALL_DM/WATER5"), Vector3.zero, Quaternion.identity);
		pool_WATER6 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ALL_DM/WATER6"), Vector3.zero, Quaternion.identity);
		pool_WATER7 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ALL_DM/WATER7"), Vector3.zero, Quaternion.identity);
		pool_WATER8 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/ALL_DM/WATER8"), Vector3.zero, Quaternion.identity);
		

		
		// Checkpoint, exit, quark and enemy templates do not depend on tile style.
		pool_CheckPoint = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint2sign"), Vector3.zero, Quaternion.identity);
		pool_CheckPoint1 = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_Puzzle1"), Vector3.zero, Quaternion.identity);
		pool_CheckPoint2 = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_Puzzle2"), Vector3.zero, Quaternion.identity);
		pool_CheckPoint3 = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_Puzzle3"), Vector3.zero, Quaternion.identity);
		pool_CheckPoint4 = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_NUC1"), Vector3.zero, Quaternion.identity);
		pool_Exit = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Exit"), Vector3.zero, Quaternion.identity);
		
		// spawnCollectibleQuark maps bottom, down, top and up to QB, QD, QT and QU. QC is loaded
		// and parented but not mapped there.
		pool_QB = (GameObject)GameObject.Instantiate(Resources.Load("Quarks/QB"), Vector3.zero, Quaternion.identity);
		pool_QT = (GameObject)GameObject.Instantiate(Resources.Load("Quarks/QT"), Vector3.zero, Quaternion.identity);
		pool_QD = (GameObject)GameObject.Instantiate(Resources.Load("Quarks/QD"), Vector3.zero, Quaternion.identity);
		pool_QU = (GameObject)GameObject.Instantiate(Resources.Load("Quarks/QU"), Vector3.zero, Quaternion.identity);
		pool_QC = (GameObject)GameObject.Instantiate(Resources.Load("Quarks/QC"), Vector3.zero, Quaternion.identity);

		// Embossed pieces 7 and 8 reuse the EMBOSSED1 and EMBOSSED2 prefabs.
		pool_emb1 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/TilePieces/EMBOSSED1"), Vector3.zero, Quaternion.identity);
		pool_emb2 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/TilePieces/EMBOSSED2"), Vector3.zero, Quaternion.identity);
		pool_emb3 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/TilePieces/EMBOSSED3"), Vector3.zero, Quaternion.identity);
		pool_emb4 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/TilePieces/EMBOSSED4"), Vector3.zero, Quaternion.identity);
		pool_emb5 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/TilePieces/EMBOSSED5"), Vector3.zero, Quaternion.identity);
		pool_emb6 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/TilePieces/EMBOSSED6"), Vector3.zero, Quaternion.identity);
		pool_emb7 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/TilePieces/EMBOSSED1"), Vector3.zero, Quaternion.identity);
		pool_emb8 = (GameObject)GameObject.Instantiate(Resources.Load("Tiles/"+ globals.tileStyle+ "/TilePieces/EMBOSSED2"), Vector3.zero, Quaternion.identity);


		pool_enemy_ABQ = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/ABQ"), Vector3.zero, Quaternion.identity);
		pool_enemy_ADQ = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/ADQ"), Vector3.zero, Quaternion.identity);
		pool_enemy_ATQ = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/ATQ"), Vector3.zero, Quaternion.identity);
		pool_enemy_AUQ = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/AUQ"), Vector3.zero, Quaternion.identity);

		pool_enemy_ZOSON = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/Zoson"), Vector3.zero, Quaternion.identity);
		pool_enemy_WOSON = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/Woson"), Vector3.zero, Quaternion.identity);
		pool_enemy_ELECTRON = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/Electron"), Vector3.zero, Quaternion.identity);
		pool_enemy_MUON = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/Muon"), Vector3.zero, Quaternion.identity);
		pool_enemy_GLUON = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/Gluon"), Vector3.zero, Quaternion.identity);
		pool_enemy_SUPERGLUON = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/SuperGluon"), Vector3.zero, Quaternion.identity);
		pool_enemy_SUPERELECTRON = (GameObject)GameObject.Instantiate(Resources.Load("Enemies/SuperElectron"), Vector3.zero, Quaternion.identity);

		// Every template is parented under Pool. Aliased solid slots are simply re-parented to the
		// same place again.
		pool_SolidTile1.transform.parent=pool.transform;
		pool_SolidTile2.transform.parent=pool.transform;
		pool_SolidTile3.transform.parent=pool.transform;
		pool_SolidTile4.transform.parent=pool.transform;

		pool_SquareTile1.transform.parent=pool.transform;
		pool_SquareTile2.transform.parent=pool.transform;
		pool_SquareTile3.transform.parent=pool.transform;
		pool_SquareTile4.transform.parent=pool.transform;
		pool_SquareTile5.transform.parent=pool.transform;
		pool_SquareTile6.transform.parent=pool.transform;
		pool_SquareTile7.transform.parent=pool.transform;
		pool_SquareTile8.transform.parent=pool.transform;
		pool_CheckPoint.transform.parent=pool.transform;
		pool_CheckPoint1.transform.parent=pool.transform;
		pool_CheckPoint2.transform.parent=pool.transform;
		pool_CheckPoint3.transform.parent=pool.transform;
		pool_CheckPoint4.transform.parent=pool.transform;
		pool_Exit.transform.parent=pool.transform;
		pool_QB.transform.parent=pool.transform;
		pool_QT.transform.parent=pool.transform;
		pool_QD.transform.parent=pool.transform;
		pool_QU.transform.parent=pool.transform;
		pool_QC.transform.parent=pool.transform;

		pool_E.transform.parent=pool.transform;
		pool_ESEMINUS.transform.parent=pool.transform;
		pool_ESEPLUS.transform.parent=pool.transform;
		pool_ENEMINUS.transform.parent=pool.transform;
		pool_ENEPLUS.transform.parent=pool.transform;
		pool_W.transform.parent=pool.transform;
		pool_WSWMINUS.transform.parent=pool.transform;
		pool_WSWPLUS.transform.parent=pool.transform;
		pool_WNWMINUS.transform.parent=pool.transform;
		pool_WNWPLUS.transform.parent=pool.transform;
		pool_N.transform.parent=pool.transform;
		pool_NW.transform.parent=pool.transform;
		pool_NE.transform.parent=pool.transform;
		pool_NNEMINUS.transform.parent=pool.transform;
		pool_NNEPLUS.transform.parent=pool.transform;
		pool_NNWMINUS.transform.parent=pool.transform;
		pool_NNWPLUS.transform.parent=pool.transform;
		pool_S.transform.parent=pool.transform;
		pool_SW.transform.parent=pool.transform;
		pool_SE.transform.parent=pool.transform;
		pool_SSEMINUS.transform.parent=pool.transform;
		pool_SSEPLUS.transform.parent=pool.transform;
		pool_SSWMINUS.transform.parent=pool.transform;
		pool_SSWPLUS.transform.parent=pool.transform;

		pool_WATER1.transform.parent=pool.transform;
		pool_WATER2.transform.parent=pool.transform;
		pool_WATER3.transform.parent=pool.transform;
		pool_WATER4.transform.parent=pool.transform;
		pool_WATER5.transform.parent=pool.transform;
		pool_WATER6.transform.parent=pool.transform;
		pool_WATER7.transform.parent=pool.transform;
		pool_WATER8.transform.parent=pool.transform;
		pool_emb1.transform.parent=pool.transform;
		pool_emb2.transform.parent=pool.transform;
		pool_emb3.transform.parent=pool.transform;
		pool_emb4.transform.parent=pool.transform;
		pool_emb5.transform.parent=pool.transform;
		pool_emb6.transform.parent=pool.transform;
		pool_emb7.transform.parent=pool.transform;
		pool_emb8.transform.parent=pool.transform;

		pool_enemy_ELECTRON.transform.parent=pool.transform;
		pool_enemy_MUON.transform.parent=pool.transform;
		pool_enemy_GLUON.transform.parent=pool.transform;
		pool_enemy_SUPERGLUON.transform.parent=pool.transform;
		pool_enemy_SUPERELECTRON.transform.parent=pool.transform;
		pool_enemy_WOSON.transform.parent=pool.transform;
		pool_enemy_ZOSON.transform.parent=pool.transform;

		pool_enemy_ABQ.transform.parent=pool.transform;
		pool_enemy_ADQ.transform.parent=pool.transform;
		pool_enemy_ATQ.transform.parent=pool.transform;
		pool_enemy_AUQ.transform.parent=pool.transform;

		// A non-white tile colour tints the square, edge and embossed templates before any clone
		// is made, so every clone inherits the tint. Solid and water templates keep their own
		// colours.
		if(info.TileColor!=Color.white)
		{
			pool_SquareTile1.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SquareTile2.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SquareTile3.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SquareTile4.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SquareTile5.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SquareTile6.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SquareTile7.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SquareTile8.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_E .GetComponent<tk2dSprite>().color = info.TileColor;
			pool_ESEMINUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_ESEPLUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_ENEMINUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_ENEPLUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_W.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_WSWMINUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_WSWPLUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_WNWMINUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_WNWPLUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_N.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_NW.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_NE.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_NNEMINUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_NNEPLUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_NNWMINUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_NNWPLUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_S.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SW.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SE.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SSEMINUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SSEPLUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SSWMINUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_SSWPLUS.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_emb1.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_emb2.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_emb3.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_emb4.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_emb5.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_emb6.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_emb7.GetComponent<tk2dSprite>().color = info.TileColor;
			pool_emb8.GetComponent<tk2dSprite>().color = info.TileColor;
		}
	}


	//.......... remove object pool
	public void removeObjectPool()
	{

		// Turns every template off so none stays visible or collidable in the scene. The templates
		// are kept, and clones made from them copy their inactive state, so later cloning code
		// calls SetActive(true).
		pool_SolidTile1.SetActive(false);
		pool_SolidTile2.SetActive(false);
		pool_SolidTile3.SetActive(false);
		pool_SolidTile4.SetActive(false);
		pool_SquareTile1.SetActive(false);
		pool_SquareTile2.SetActive(false);
		pool_SquareTile3.SetActive(false);
		pool_SquareTile4.SetActive(false);
		pool_SquareTile5.SetActive(false);
		pool_SquareTile6.SetActive(false);
		pool_SquareTile7.SetActive(false);
		pool_SquareTile8.SetActive(false);
		pool_CheckPoint.SetActive(false);
		pool_CheckPoint1.SetActive(false);
		pool_CheckPoint2.SetActive(false);
		pool_CheckPoint3.SetActive(false);
		pool_CheckPoint4.SetActive(false);
		pool_Exit.SetActive(false);
		pool_QB.SetActive(false);
		pool_QT.SetActive(false);
		pool_QD.SetActive(false);
		pool_QU.SetActive(false);
		pool_QC.SetActive(false);
		
		pool_E.SetActive(false);
		pool_ESEMINUS.SetActive(false);
		pool_ESEPLUS.SetActive(false);
		pool_ENEMINUS.SetActive(false);
		pool_ENEPLUS.SetActive(false);
		pool_W.SetActive(false);
		pool_WSWMINUS.SetActive(false);
		pool_WSWPLUS.SetActive(false);
		pool_WNWMINUS.SetActive(false);
		pool_WNWPLUS.SetActive(false);
		pool_N.SetActive(false);
		pool_NW.SetActive(false);
		pool_NE.SetActive(false);
		pool_NNEMINUS.SetActive(false);
		pool_NNEPLUS.SetActive(false);
		pool_NNWMINUS.SetActive(false);
		pool_NNWPLUS.SetActive(false);
		pool_S.SetActive(false);
		pool_SW.SetActive(false);
		pool_SE.SetActive(false);
		pool_SSEMINUS.SetActive(false);
		pool_SSEPLUS.SetActive(false);
		pool_SSWMINUS.SetActive(false);
		pool_SSWPLUS.SetActive(false);

		pool_WATER1.SetActive(false);
		pool_WATER2.SetActive(false);
		pool_WATER3.SetActive(false);
		pool_WATER4.SetActive(false);
		pool_WATER5.SetActive(false);
		pool_WATER6.SetActive(false);
		pool_WATER7.SetActive(false);
		pool_WATER8.SetActive(false);
		pool_emb1.SetActive(false);
		pool_emb2.SetActive(false);
		pool_emb3.SetActive(false);
		pool_emb4.SetActive(false);
		pool_emb5.SetActive(false);
		pool_emb6.SetActive(false);
		pool_emb7.SetActive(false);
		pool_emb8.SetActive(false);

		pool_enemy_ELECTRON.SetActive(false);
		pool_enemy_MUON.SetActive(false);
		pool_enemy_GLUON.SetActive(false);
		pool_enemy_SUPERGLUON.SetActive(false);
		pool_enemy_SUPERELECTRON.SetActive(false);
		pool_enemy_WOSON.SetActive(false);
		pool_enemy_ZOSON.SetActive(false);

		pool_enemy_ABQ.SetActive(false);
		pool_enemy_ADQ.SetActive(false);
		pool_enemy_ATQ.SetActive(false);
		pool_enemy_AUQ.SetActive(false);

	}

//.......... SCAT START POSITION
	public void sCatStartPosLQ(Transform trans, MapStorageInfo mapInfo, Vector2 mapSize)
	{
		// On a retry with a recorded position, the restart data is reloaded and that position is
		// reused as it is. A zero retryPosition falls through to the normal entry logic.
		if(globals.retryLevel&&globals.retryPosition!=Vector3.zero)
		{
			globals.player.loadRestartData();
			vect=globals.retryPosition;
			Debug.Log("retrying level - SCAT START POS = "+vect);
		}
		else
		{
			// Normal entry finds the exit whose destination is the zone the player came from, and
			// starts at the character offset stored for that exit.
			vect = trans.position;
			
			Debug.Log("globals.lastzone = "+globals.lastZone+"  mapInfo.zone="+mapInfo.ZoneName);
			// -1 means no matching exit has been found yet.
			int goingToExit=-1;
			string lastZoneforExit=globals.lastZone;
			// Three zone pairs are redirected before matching. Coming from GLU4 into ZTG3 searches
			// for the exit to GLU1; likewise LEP4 into ZTL3 searches for LEP1, and BOS5 into ZTB3
			// searches for BOS1.
			if(globals.lastZone.Equals("GLU4")&&mapInfo.ZoneName.Equals("ZTG3"))
			{
				lastZoneforExit="GLU1";
			} 
			if(globals.lastZone.Equals("LEP4")&&mapInfo.ZoneName.Equals("ZTL3"))
			{
				lastZoneforExit="LEP1";
			} 
			if(globals.lastZone.Equals("BOS5")&&mapInfo.ZoneName.Equals("ZTB3"))
			{
				lastZoneforExit="BOS1";
			} 
			// The loop does not stop at a match, so if several exits lead to the same zone the
			// last one wins. With no match, exit 0 is used.
			for(int i = 0;i<mapInfo.exitCount;i++)
			{
				Debug.Log("EXIT "+i+"  destination "+mapInfo.exitDestinations[i] +"  scat "+mapInfo.sCatStartPositions[i].x+","+mapInfo.sCatStartPositions[i].y );
				if(mapInfo.exitDestinations[i].Equals(lastZoneforExit))
				{
					goingToExit=i;
				}
			}
			
			if(goingToExit==-1)
			{
				Debug.Log ("couldn't find destination "+lastZoneforExit);
				goingToExit = 0;
			}
			// Entering QPOND from ZTQ1 always uses exit 1, overriding the search.
			if(globals.currentZone.Equals("QPOND")&&globals.lastZone.Equals("ZTQ1"))
			{
				goingToExit = 1;
			}
			// Start offsets are added in x and subtracted in y, as with every map position here.
			// Example: a parent at the origin and offset (640,320) put the character at
			// (640,-320).
			vect.x += mapInfo.sCatStartPositions[goingToExit].x;
			vect.y -= mapInfo.sCatStartPositions[goingToExit].y;
			// Re-entering the same zone (lastZone equals this zone name) places the character at
			// the saved player position relative to the map transform. The six zones listed next
			// are the exception.
			if(globals.lastZone.Equals (mapInfo.ZoneName))
			{
			// These six zones ignore the saved position on re-entry; the empty block keeps the
			// exit-based start.
			if(globals.currentZone.Equals("TUT1")||globals.currentZone.Equals("TUT2")||globals.currentZone.Equals("LEP4")||globals.currentZone.Equals("BOS5")||globals.currentZone.Equals("NUC1")||globals.currentZone.Equals("NUC2"))
			{
			}
			else{
					vect=trans.position+globals.player.playerData.position;

			}
			}
		}

		Debug.Log ("Scat start pos: " + vect);
		// The character is found by name. The chosen point also becomes the retry position, and
		// the retry flag is cleared so the next build takes the normal path.
		character = GameObject.Find ("Character");
		character.transform.position = vect;
		globals.retryPosition = vect;
		globals.retryLevel = false;
	}

//.......... SETUP CHECKPOINTS + EXITS
	public void setUpCheckpointsAndExitsLQ(Transform trans, MapStorageInfo mapInfo)
	{
		// Fresh global arrays replace the previous map's exits and checkpoints. setUpExtras and
		// ignoreQuarkCollisions later write to or read these same arrays.
		globals.exitArray = new GameObject[globals.MAX_NUMBER_OF_EXITS];
		globals.checkpointArray = new GameObject[globals.MAX_NUMBER_OF_CHECKPOINTS];
		// Making the exit template fully transparent before cloning makes every exit clone
		// invisible too.
		pool_Exit.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0f);


		Debug.Log ("exit count is "+mapInfo.exitCount);
		// With no exits the loop is skipped and exitArray stays all null.
		if(mapInfo.exitCount>0) {
			for(int i = 0;i<mapInfo.exitCount;i++) {
				vect = trans.position;
				// Exit and checkpoint positions are x = parent.x + pos.x + tileSize and y =
				// parent.y - pos.y + tileSize. Example: tileSize 64, parent at the origin and
				// stored (100,200) give (164,-136).
				vect.x+=mapInfo.exitPositions[i].x + globals.tileSize;
				vect.y-=mapInfo.exitPositions[i].y - globals.tileSize;
				globals.exitArray[i] = (GameObject)GameObject.Instantiate(pool_Exit, vect, Quaternion.identity);
				// Each exit gets its destination zone and the character offset for that
				// destination, both taken by the same index i from mapInfo.
				globals.exitArray[i].GetComponent<ExitScript>().destination = mapInfo.exitDestinations[i];
				globals.exitArray[i].GetComponent<ExitScript>().catPosition = mapInfo.sCatStartPositions[i];
				Debug.Log ("exit "+i+" destination is "+mapInfo.exitDestinations[i]);
			}
		}

		if(mapInfo.checkpointCount>0) {
			for(int i = 0;i<mapInfo.checkpointCount;i++) {
				vect = trans.position;
				vect.x+=mapInfo.checkpointPositions[i].x + globals.tileSize;
				vect.y-=mapInfo.checkpointPositions[i].y - globals.tileSize;
				// Every checkpoint is forced to z 1.
				vect.z = 1f;
				// Zones whose name starts with Z, plus NUC2, get a signpost checkpoint whose two
				// direction arrows are computed here. Every other zone gets a plain checkpoint
				// prefab.
				if(globals.currentZone[0]=='Z'||globals.currentZone.Equals("NUC2"))
				{
						// Extra quarks are spawned around the unshifted checkpoint point, and the
						// sign itself is placed half a tile below it.
						putExtraQuarksAroundCheckpoints(3,vect, true);
						globals.checkpointArray[i] = (GameObject)GameObject.Instantiate(pool_CheckPoint, vect-new Vector3(0,globals.tileSize /2,0), Quaternion.identity);

						// Arrows start with a=0 and b=1. ZT zones swap them on three tests: zone
						// char 4 is 3 and exit 0's destination char 4 is 1; zone char 4 is 2 and
						// destination char 4 is 3; or zone char 4 is 1 and destination char 3 is
						// not O. These zones therefore need two exits. Zone char 3 (Q, G, L or B)
						// picks the icon, and N zones aim both arrows at exit 0 with the EXIT
						// icon.
						int exitNumbera =0,exitNumberb=1;
						string icon="ZOO";
						if(globals.currentZone[0]=='Z'&&globals.currentZone[1]=='T')
						{
							if(globals.currentZone[3]=='3' && globals.exitArray[0].GetComponent<ExitScript>().destination[3]=='1')
							{
								exitNumbera =1;exitNumberb =0;
							}
							else if(globals.currentZone[3]=='2' && globals.exitArray[0].GetComponent<ExitScript>().destination[3]=='3')
							{
								exitNumbera =1;exitNumberb =0;
							}
							else if (globals.currentZone[3]=='1' && globals.exitArray[0].GetComponent<ExitScript>().destination[2]!='O')
							{
								exitNumbera =1;exitNumberb =0;
							}
							
							if(globals.currentZone[2]=='Q')
							{
								icon="QUA";
							}
							else if(globals.currentZone[2]=='G')
							{
								icon="GLU";
							}
							else if(globals.currentZone[2]=='L')
							{
								icon="LEP";
							}
							else if(globals.currentZone[2]=='B')
							{
								icon="BOS";
							}
						}
						else if(globals.currentZone[0]=='N')
						{
							icon="EXIT";
							exitNumbera=0;
							exitNumberb=0;
						}
						// Arrow data is written only when the clone has a CheckpointScript.
						// Normally exit a feeds arrow 1 (ZOO icon) and exit b feeds arrow 0 (zone
						// icon); ZTQ1 swaps them.
						CheckpointScript checkScript = globals.checkpointArray[i].GetComponent<CheckpointScript>();
						
						if(checkScript){
							//set data for the signs
							
							if(globals.currentZone.Equals("ZTQ1"))
							{
								Vector3 diff = globals.exitArray[exitNumberb].transform.position-globals.checkpointArray[i].transform.position;
								Vector3 otherForward = new Vector3(-1,0,0);
								// An arrow's angle is the unsigned angle between the direction to
								// the exit and -x, negated when the exit is higher than the sign.
								// Example: an exit straight to the right gives 180; one straight
								// above gives 90, which then becomes -90.
								checkScript.direction1  = Vector3.Angle(otherForward,diff);
								if(globals.exitArray[exitNumberb].transform.position.y>globals.checkpointArray[i].transform.position.y)
								{
									checkScript.direction1 *= -1;
								}
								checkScript.word1 = false;
								checkScript.zoneIcon1 = "ZOO";
								
								diff = globals.exitArray[exitNumbera].transform.position-globals.checkpointArray[i].transform.position;
								checkScript.direction0  = Vector3.Angle(otherForward,diff);
								if(globals.exitArray[exitNumbera].transform.position.y>globals.checkpointArray[i].transform.position.y)
								{
									checkScript.direction0 *= -1;
								}
								checkScript.word0 = false;
								checkScript.zoneIcon0 = icon;
							}
							else
							{
								Vector3 diff = globals.exitArray[exitNumbera].transform.position-globals.checkpointArray[i].transform.position;
								Vector3 otherForward = new Vector3(-1,0,0);
								checkScript.direction1  = Vector3.Angle(otherForward,diff);
								if(globals.exitArray[exitNumbera].transform.position.y>globals.checkpointArray[i].transform.position.y)
								{
									checkScript.direction1 *= -1;
								}
								checkScript.word1 = false;
								checkScript.zoneIcon1 = "ZOO";



								diff = globals.exitArray[exitNumberb].transform.position-globals.checkpointArray[i].transform.position;
								checkScript.direction0  = Vector3.Angle(otherForward,diff);
								if(globals.exitArray[exitNumberb].transform.position.y>globals.checkpointArray[i].transform.position.y)
								{
									checkScript.direction0 *= -1;
								}
								checkScript.word0 = false;
								checkScript.zoneIcon0 = icon;
							}
						}
				} else {
					// Plain checkpoints pick a random style. Zones starting with G choose from 2,
					// L and B choose from 3, and all others have only style 1. Range(0,n)+1 gives
					// 1 to n, mapped to templates 1, 2 and 3.
					int numberOfCheckpointStyles = 1;
					if(globals.currentZone[0]=='G')
					{
						numberOfCheckpointStyles=2;
					}
					else if(globals.currentZone[0]=='L')
					{
						numberOfCheckpointStyles=3;
					}
					else if(globals.currentZone[0]=='B')
					{
						numberOfCheckpointStyles=3;
					}
					int randomCheckpointType = UnityEngine.Random.Range(0, numberOfCheckpointStyles) + 1;
					GameObject checkpointPrefab = pool_CheckPoint1;
					if(randomCheckpointType == 2) {
						checkpointPrefab = pool_CheckPoint2;
					}
					if(randomCheckpointType == 3) {
						checkpointPrefab = pool_CheckPoint3;
					}
					vect.y -= 64; // HACK TO FIX THE HOLES

					// NUC1 replaces the choice with the fourth checkpoint template and turns off
					// its quarkSafetyTube flag.
					if(globals.currentZone.Equals("NUC1")) {
						checkpointPrefab = pool_CheckPoint4;
						globals.checkpointArray[i] = (GameObject)GameObject.Instantiate(checkpointPrefab, vect, Quaternion.identity);
						globals.checkpointArray[i].GetComponent<CheckpointScript>().quarkSafetyTube=false;
					} else {		
						globals.checkpointArray[i] = (GameObject)GameObject.Instantiate(checkpointPrefab, vect, Quaternion.identity);
					}
					
				}
			}
		}

	}//end setupCheckpointsandExits


	//.............put extra quarks around checkpoints
	public void putExtraQuarksAroundCheckpoints(int minQuarks, Vector3 qPos, bool subtractScore = true)
	{
		// Decides how many quarks of each of the four types to drop, then spawns them 96 above
		// qPos with an x jitter from -64 to 63. Without subtractScore each count is minQuarks plus
		// -1 to 2, so 2 to 5 when minQuarks is 3.
		int extraQuarksNeededU=minQuarks + UnityEngine.Random.Range(-1, 3);
		int extraQuarksNeededD=minQuarks + UnityEngine.Random.Range(-1, 3);
		int extraQuarksNeededT=minQuarks + UnityEngine.Random.Range(-1, 3);
		int extraQuarksNeededB=minQuarks + UnityEngine.Random.Range(-1, 3);
		// With subtractScore, a type the player holds fewer than minQuarks of is topped up to
		// exactly minQuarks; otherwise it gets 0 to 2 at random. Example: minQuarks 3 with one up
		// quark held gives 2 up quarks, while 5 held gives 0, 1 or 2. Every call in this class
		// passes true.
		if(subtractScore)
		{
			if(globals.quarkCount[globals.UpQ]<minQuarks)
			{
				extraQuarksNeededU=minQuarks - globals.quarkCount[globals.UpQ];
			}
			else
			{
				extraQuarksNeededU=UnityEngine.Random.Range(0, 3);
			}
			if(globals.quarkCount[globals.DownQ]<minQuarks)
			{
				extraQuarksNeededD=minQuarks - globals.quarkCount[globals.DownQ];
			}
			else
			{
				extraQuarksNeededD=UnityEngine.Random.Range(0, 3);
			}
			if(globals.quarkCount[globals.TopQ]<minQuarks)
			{
				extraQuarksNeededT=minQuarks - globals.quarkCount[globals.TopQ];
			}
			else
			{
				extraQuarksNeededT=UnityEngine.Random.Range(0, 3);
			}
			if(globals.quarkCount[globals.BottomQ]<minQuarks)
			{
				extraQuarksNeededB=minQuarks - globals.quarkCount[globals.BottomQ];
			}
			else
			{
				extraQuarksNeededB=UnityEngine.Random.Range(0, 3);
			}
		}
		
		
		
		// Each spawn is visible. spawnCollectibleQuark adds its own x jitter of up to a third of a
		// tile on top of this one.
		for (int i=0; i<extraQuarksNeededU; i++)
		{
			spawnCollectibleQuark(globals.UpQ, new Vector3 (qPos.x+UnityEngine.Random.Range(-64,64), qPos.y+96, 0), true);
		}
		for (int i=0; i<extraQuarksNeededD; i++)
		{
			spawnCollectibleQuark(globals.DownQ, new Vector3 (qPos.x+UnityEngine.Random.Range(-64,64), qPos.y+96, 0), true);
		}
		for (int i=0; i<extraQuarksNeededT; i++)
		{
			spawnCollectibleQuark(globals.TopQ, new Vector3 (qPos.x+UnityEngine.Random.Range(-64,64), qPos.y+96, 0), true);
		}
		for (int i=0; i<extraQuarksNeededB; i++)
		{
			spawnCollectibleQuark(globals.BottomQ, new Vector3 (qPos.x+UnityEngine.Random.Range(-64,64), qPos.y+96, 0), true);
		}
	}

//.............. SETUP NPCS
	public void setUpNPCSLQ(Transform trans, MapStorageInfo mapInfo)
	{
		// Each NPC is placed at the parent plus its stored offset, with y going down, at z -0.1.
		// Its name then picks a prefab under NPCs/ and a per-prefab nudge. Several NPCs move down
		// by tileSize minus a constant: with tileSize 128 and constant 96 that is 32 lower. Some
		// also add 1.1 to z, ending at z 1.0.
		if(mapInfo.NPCCount>0)
		{
			for(int i = 0; i<mapInfo.NPCCount;i++)
			{
				vect = trans.position;
				vect.x+=mapInfo.NPCStartPositions[i].x ;
				vect.y-=mapInfo.NPCStartPositions[i].y ;
				vect.z=-0.1f;

				// Null names are only logged. Two recognised names and any unrecognised name also
				// only log and create nothing.
				if(mapInfo.NPCName[i]!=null)
				{
					if (mapInfo.NPCName[i].Equals("guard")) 
					{
						Debug.Log("It's the guard!");
						// With tileSize 128 this nudge is zero; other tile sizes shift the guard
						// by the difference.
						vect.y-= (globals.tileSize - 128);
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Guard"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("crowd")) 
					{
						Debug.Log("It's The Crowd!");
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Crowd"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("tut1exit")) 
					{
						Debug.Log("It's The Exit!");
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Tut1Exit"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("GellmannBoson")) {
						Debug.Log("It's Gellmann Boson!");
						vect.y-= (globals.tileSize - 90);
						GameObject.Instantiate(Resources.Load("NPCs/NPC_GellmannBoson"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("GellmannNucleus")) {
						Debug.Log("It's Gellmann Nucleus!");
						vect.y-= (globals.tileSize - 90);
						GameObject.Instantiate(Resources.Load("NPCs/NPC_GellmannNucleus"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("Burton")) {
						Debug.Log("It's BURTON!");
						vect.y-= (globals.tileSize - 96);
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Burton"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("Weinberg")) {
						Debug.Log("It's WEINBERG!");
						vect.y-= (globals.tileSize - 96);
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Weinberg"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("BurtonPile")) {
						Debug.Log("It's BURTON ON THE PILE!");
					}
					else if (mapInfo.NPCName[i].Equals("BurtonKing")) {
						Debug.Log("It's BURTON AS KING!");
					}
					else if (mapInfo.NPCName[i].Equals("Frank")) {
						Debug.Log("It's FRANK!");
						vect.y-= (globals.tileSize - 64);
						vect.z+=1.1f;
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Frank"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("Thomson")) {
						Debug.Log("It's THOOOOOOMSON!");
						vect.y-= (globals.tileSize - 96);
						vect.z+=1.1f;
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Thomson"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("Daldarex")) {
						Debug.Log("It's Daldarex!");
						vect.x+=16;
						vect.y-= (globals.tileSize - 96);
						vect.z+=1.1f;
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Daldarex"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("Higgs")) {
						Debug.Log("It's Higgs!");
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Higgs"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("HiggsFoot")) {
						// The HiggsFoot entry moves 50 right and 64 down from its stored point,
						// while HiggsHair and HeadZoo move up by 32 and 64 instead.
						Debug.Log("It's Higgs Foot!");
						vect.y-=64;
						vect.x+=50;
						GameObject.Instantiate(Resources.Load("NPCs/NPC_HiggsFoot"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("HiggsDoor")) {
						Debug.Log("It's Higgs Door!");
						GameObject.Instantiate(Resources.Load("NPCs/NPC_HiggsDoor"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("HiggsHair")) {
						Debug.Log("It's Higgs Hair!");
						vect.y+=32;
						GameObject.Instantiate(Resources.Load("NPCs/NPC_HiggsHair"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("HeadZoo")) {
						Debug.Log("It's Head Zookeeper!");
						vect.y+=64;
						GameObject.Instantiate(Resources.Load("NPCs/NPC_HeadZoo"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("Tauon")) {
						Debug.Log("It's Tauon!");
						vect.y-=32;
						// Tauon is the only NPC given a fixed z of 0.1 rather than one adjusted
						// from -0.1.
						vect.z=0.1f;
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Tauon"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("Strangelet")) {
						Debug.Log("It's Strangelets!");
						GameObject.Instantiate(Resources.Load("NPCs/NPC_Strangelet"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("TauonEnd")) {
						Debug.Log("It's TauonEnd!");
						GameObject.Instantiate(Resources.Load("NPCs/NPC_TauonEnd"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("BosonEnd")) {
						Debug.Log("It's BosonEnd!");
						GameObject.Instantiate(Resources.Load("NPCs/NPC_BosonEnd"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("BosonEnd2")) {
						Debug.Log("It's BosonEnd2!");
						GameObject.Instantiate(Resources.Load("NPCs/NPC_BosonEnd2"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("GluonEnd")) {
						Debug.Log("It's GluonEnd!");
						GameObject.Instantiate(Resources.Load("NPCs/NPC_GluonEnd"), vect, Quaternion.identity);
					}
					else if (mapInfo.NPCName[i].Equals("FirstAntiquark")) {
						Debug.Log("It's FirstAntiquark!");
						GameObject.Instantiate(Resources.Load("NPCs/NPC_FirstAntiquark"), vect, Quaternion.identity);
					}					
					else
					{
						Debug.Log("It's "+mapInfo.NPCName[i]);
					}

				}
				else
				{
					Debug.Log("NPC is null");
				}
			}
		}
	}

//............ SET UP TASKS
	public void setUpTasks(MapStorageInfo mapInfo)
	{
		Debug.Log (")))))))))) SETTING UP TASKS = " + mapInfo.taskName);
		// A map with a task name may spawn one task object at mapInfo.taskPosition. That position
		// is used as an absolute point with z 0, not offset by the parent. gotTask starts true, so
		// only the two recognised task kinds can clear it and cause a spawn.
		if (mapInfo.taskName != null) 
		{
			Vector3 taskVector = new Vector3(mapInfo.taskPosition.x, mapInfo.taskPosition.y,0);
			string taskPrefabString;
			bool gotTask=true;
			// Tunneler spawns only while its flag in globals.taskArray is false, and in that case
			// its task index is recorded in mapInfo.taskNumber.
			if(mapInfo.taskName.Equals("Tunneler"))
			{
				taskPrefabString = "Items/Tunneler";
				if(!globals.taskArray[globals.TASKgotTunneler])
				{
					gotTask=false;
					mapInfo.taskNumber=globals.TASKgotTunneler;
				}
			}
			else
			{
				taskPrefabString = "Items/CharmItem";
				Debug.Log("I'm about to make a charm in zone = " +mapInfo.ZoneName);

				// A charm task maps the zone name to its charm task index. Unlisted zones get -1,
				// which counts as already collected, so nothing spawns. Otherwise the stored flag
				// decides, and the index (or -1) is written to mapInfo.taskNumber.
				if(mapInfo.taskName.Equals("charm"))
				{

					int taskNumber;
					if(mapInfo.ZoneName.Equals("QPOND"))
					{
						taskNumber=globals.TASKcharmQPOND;
					}
					else if(mapInfo.ZoneName.Equals("ZOO"))
					{
						taskNumber=globals.TASKcharmZOO;
					}
					else if(mapInfo.ZoneName.Equals("GLU3"))
					{
						taskNumber=globals.TASKcharmGLU3;
					}
					else if(mapInfo.ZoneName.Equals("GLU4"))
					{
						taskNumber=globals.TASKcharmGLU4;
					}
					else if(mapInfo.ZoneName.Equals("LEP1"))
					{
						taskNumber=globals.TASKcharmLEP1;
					}
					else if(mapInfo.ZoneName.Equals("LEP2"))
					{
						taskNumber=globals.TASKcharmLEP2;
					}
					else if(mapInfo.ZoneName.Equals("LEP3"))
					{
						taskNumber=globals.TASKcharmLEP3;
					}
					else if(mapInfo.ZoneName.Equals("LEP4"))
					{
						taskNumber=globals.TASKcharmLEP4;
					}
					else if(mapInfo.ZoneName.Equals("BOS1"))
					{
						taskNumber=globals.TASKcharmBOS1;
					}
					else if(mapInfo.ZoneName.Equals("BOS2"))
					{
						taskNumber=globals.TASKcharmBOS2;
					}
					else if(mapInfo.ZoneName.Equals("BOS3"))
					{
						taskNumber=globals.TASKcharmBOS3;
					}
					else if(mapInfo.ZoneName.Equals("BOS4"))
					{
						taskNumber=globals.TASKcharmBOS4;
					}
					else if(mapInfo.ZoneName.Equals("BOS5"))
					{
						taskNumber=globals.TASKcharmBOS5;
					}
					else {
						taskNumber=-1;
					}
					if(taskNumber==-1)
					{
						Debug.Log("Got it already = " + taskNumber);
						gotTask=true;
					} else {
						Debug.Log("taskNumber = " + taskNumber);
						// gotTask now mirrors the stored flag: true means the charm was collected
						// and nothing is spawned.
						gotTask = globals.taskArray[taskNumber];
					}
					mapInfo.taskNumber=taskNumber;
				}
				else
				{
					// Any other task name is only logged; gotTask stays true and nothing spawns.
					Debug.Log("What is this task that is not a charm? = " +mapInfo.taskName);
				}
			}
			if(!gotTask)
			{
				// The spawned item gets mapInfo.taskNumber as its myTaskIndex.
				GameObject tempTask = (GameObject)GameObject.Instantiate(Resources.Load(taskPrefabString), taskVector, Quaternion.identity);
				tempTask.GetComponent<TaskObject>().myTaskIndex = mapInfo.taskNumber;
				Debug.Log (tempTask.GetComponent<TaskObject>().myTaskIndex+" is the task number");
			}
		}
	
	}

//............ SET UP EXTRASs
	public void setUpExtras(MapStorageInfo mapInfo)
	{
		// Adds hand-placed scenery for the current zone: gates, signs, walls, tutorial prompts,
		// tally boards and extra checkpoints. Extra checkpoints are appended to
		// globals.checkpointArray after the mapInfo.checkpointCount entries, so
		// ignoreQuarkCollisions covers them later. Positions here mix fixed world coordinates with
		// stored exit and start offsets negated in y, and none of them add the parent position.
		defaultVector = transTrans.position;
		vect = defaultVector;
		vect.x += 0f;
		vect.y += 0f;
		
		// Frame numbers 0 to 5 for the animated gate signs. PlayFromFrame followed by Stop leaves
		// a sign showing only that frame.
		int SignGroup=0, SignG=1, SignL=2, SignB=3, SignHat=4, SignBarrel=5;
		// Next free checkpoint slot. Each extra checkpoint below is stored there and the counter
		// is advanced.
		int checkpointNumber = mapInfo.checkpointCount;
		if(globals.currentZone.Equals ("TUT1")) 
		{
			// Prefabs instantiated without a position keep the position stored in the prefab.
			GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/ARCH_BosonB"));
			GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/ARCH_GluonB"));
			GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/ARCH_Zoo"));
			
			GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_ZooClosed"));  
			GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/SIGN_Exit"));  

			// Two background wall strips at fixed coordinates are stretched through their tiled
			// sprite dimensions, and the second is also scaled.
			GameObject TUT1_WallPart = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/WALL"), new Vector3(8660,-2300,1.021f), Quaternion.identity);	
			GameObject TUT1_WallPart2 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/WALL"), new Vector3(16332,-1354,1.02f), Quaternion.identity);	
			TUT1_WallPart.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(10000,1000);	
			TUT1_WallPart2.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(7000,1000);
			TUT1_WallPart2.transform.localScale = new Vector3(1.5f,1.6f,1);

			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_A"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_D"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_DDD"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_DownNo"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_DownYes"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_E_Left"));  
			// Prompts with text come from a per-language folder, UI/<language>/PROMPTS, while the
			// others are shared. Two more prompts exist only for ENG.
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut1_MissileUp"));  
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut1_MissileDown"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_MissileLeft"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_MissileRight"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_S"));  
			// The Space prompt is the only one here given an explicit position; its y of
			// 0-5124+4000 works out to -1124.
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut1_Space"),new Vector3(9000,0-5124+4000,0.5f),Quaternion.identity);  
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut1_Tab"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_UUJURight"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_UUU"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut1_UUUUUU"));  
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut1_W"));  
			
			if(globals.language.Equals("ENG"))
			{
				GameObject.Instantiate(Resources.Load("UI/ENG/PROMPTS/Tut1_ThisWay")); 
				
				GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut1_Back")); 
			}

			
			// Four info checkpoints sit at fixed coordinates, each tied to a tutorial task flag,
			// and are then appended to the checkpoint array.
			GameObject TUT1_CHECKPOINT = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_InfoL"), new Vector3(9030,-1448,0.5f), Quaternion.identity);	
			GameObject TUT2_CHECKPOINT = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_InfoL"), new Vector3(14209,-613,0.5f), Quaternion.identity);	
			GameObject TUT3_CHECKPOINT = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_InfoL"), new Vector3(17770,-739,0.5f), Quaternion.identity);	
			GameObject TUT4_CHECKPOINT = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_InfoL"), new Vector3(20080,-1444,0.5f), Quaternion.identity);	

			TUT1_CHECKPOINT.GetComponent<CheckpointScript>().tutorialTask=globals.TASKtutUp;
			TUT2_CHECKPOINT.GetComponent<CheckpointScript>().tutorialTask=globals.TASKtutDown;
			TUT3_CHECKPOINT.GetComponent<CheckpointScript>().tutorialTask=globals.TASKtutUpDown;
			TUT4_CHECKPOINT.GetComponent<CheckpointScript>().tutorialTask=globals.TASKtutGluon;
			// Slots continue from checkpointNumber, so these four come right after the map's own
			// checkpoints.
			globals.checkpointArray[checkpointNumber++] = TUT1_CHECKPOINT;
			globals.checkpointArray[checkpointNumber++] = TUT2_CHECKPOINT;
			globals.checkpointArray[checkpointNumber++] = TUT3_CHECKPOINT;
			globals.checkpointArray[checkpointNumber++] = TUT4_CHECKPOINT;
		}
		else if(globals.currentZone.Equals ("TUT2")) 
		{
			// In the TUT2 walls, a negative scale on both x and y mirrors a strip on both axes.
			GameObject TUT2_WallPart = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/WALL"), new Vector3(688,-1440,1.02f), Quaternion.identity);	
			TUT2_WallPart.transform.localScale=new Vector3(1.2f,1.4f,1);
			GameObject TUT2_WallPart2 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/WALL"), new Vector3(10281,-1248,1.02f), Quaternion.identity);	
			TUT2_WallPart2.transform.localScale=new Vector3(-1.5f,-1.5f,1);
			GameObject TUT2_WallPart3 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/WALL"), new Vector3(10388,-2154,1.02f), Quaternion.identity);	
			TUT2_WallPart3.transform.localScale=new Vector3(1.6f,1.6f,1);
			TUT2_WallPart3.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(7000,1000);
			GameObject TUT2_WallPart4 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/WALL"), new Vector3(21632,-1693,1.02f), Quaternion.identity);	
			TUT2_WallPart4.transform.localScale=new Vector3(-1.6f,-1.6f,1);
			TUT2_WallPart4.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(7000,1000);

			// The hatch lands at x 16832+1866 = 18698 and y 4011-5525 = -1514.
			GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_Hatch"),new Vector3(16832+1866,4011-5525,1.01f),Quaternion.identity);  
						
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut2_TTTROLL"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut2_TTTDOWN"));  
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut2_BBBJ"));  
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut2_WatchIt"));  
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut2_Yikes"));  
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut2_UBUJ"));  
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut2_UTUJ"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut2_BDB"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut2_BBBJJ"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut2_BBBBBB"));  
			GameObject.Instantiate(Resources.Load("UI/"+globals.language+"/PROMPTS/Tut2_R"));  			
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut2_DTB"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut2_TBT"));  
			GameObject.Instantiate(Resources.Load("UI/PROMPTS/Tut2_UDT"));  

			GameObject TUT1_CHECKPOINT = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_InfoL"), new Vector3(711,-549,0.5f), Quaternion.identity);	
			GameObject TUT2_CHECKPOINT = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_InfoL"), new Vector3(8307,-2407,0.5f), Quaternion.identity);	
			GameObject TUT3_CHECKPOINT = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_InfoL"), new Vector3(8327,-480,0.5f), Quaternion.identity);	
			GameObject TUT4_CHECKPOINT = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint_InfoL"), new Vector3(16900,-1938,0.5f), Quaternion.identity);	
			

			
			TUT1_CHECKPOINT.GetComponent<CheckpointScript>().tutorialTask=globals.TASKtutTop;
			TUT2_CHECKPOINT.GetComponent<CheckpointScript>().tutorialTask=globals.TASKtutBottom;
			TUT3_CHECKPOINT.GetComponent<CheckpointScript>().tutorialTask=globals.TASKtutCombos;
			TUT4_CHECKPOINT.GetComponent<CheckpointScript>().tutorialTask=globals.TASKtutMathtacular;
			globals.checkpointArray[checkpointNumber++] = TUT1_CHECKPOINT;
			globals.checkpointArray[checkpointNumber++] = TUT2_CHECKPOINT;
			globals.checkpointArray[checkpointNumber++] = TUT3_CHECKPOINT;
			globals.checkpointArray[checkpointNumber++] = TUT4_CHECKPOINT;
		}
		else if(globals.currentZone.Equals ("TUTQUARK")) 
		{						
			GameObject.Instantiate(Resources.Load("Backgrounds/Doors/GATE_Wall"));  

			// TUTQUARK adds a wall gate and a pipe gate mirrored on x by a -1 scale.
			GameObject GATE_VOLUME = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_QuarkPipe"), new Vector3(210,-6520,1), Quaternion.identity);	
			GATE_VOLUME.transform.localScale = new Vector3(-1,1,1);

		}
		else if(globals.currentZone.Equals ("QPOND")) 
		{
			
			// QPOND scenery is placed relative to exit 0 and start position 0, with y negated.
			GameObject.Instantiate(Resources.Load("InGameObjects/SIGN_NoShoes"), new Vector3(mapInfo.exitPositions[0].x+1200, -(mapInfo.exitPositions[0].y-28), 0), Quaternion.identity);

			// The pipe gate is offset from start position 0 by 120 to the right and 80 further
			// down.
			GameObject GATE_VOLUME = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_QuarkPipe"), new Vector3(mapInfo.sCatStartPositions[0].x+120, -(mapInfo.sCatStartPositions[0].y+80), 1.02f), Quaternion.identity);	
			
			GameObject GATE_EXIT = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_Quark"), new Vector3(mapInfo.exitPositions[0].x, -(mapInfo.exitPositions[0].y-30), 1.02f), Quaternion.identity);	
			
			GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/ARCH_QuarkPond"));  
		} 
		else if(globals.currentZone.Equals ("ZTQ1")) 
		{
			// ZTQ1 finds which of its two exits leads to QPOND by testing exit 1's destination.
			// The gate and big tally go at that exit; the zoo gate and one small tally go at the
			// other.
			int QPOND=0;
			int other=1;
			if(mapInfo.exitDestinations[1].Equals("QPOND"))
			{
				QPOND=1;
				other =0;
			}
			GameObject GATE_PICKUP = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_Quark"), new Vector3(mapInfo.exitPositions[QPOND].x-50,-(mapInfo.exitPositions[QPOND].y-30), 1.02f), Quaternion.identity);	
			GameObject.Instantiate(Resources.Load("InGameObjects/TallyBig"), new Vector3(mapInfo.exitPositions[QPOND].x-1025, -(mapInfo.exitPositions[QPOND].y-390), 1.02f), Quaternion.identity);	
			
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_ZooToZoo_L_F"), new Vector3(mapInfo.exitPositions[other].x+100, -mapInfo.exitPositions[other].y, 1.02f), Quaternion.identity);	
			// The sign is set to the barrel frame (5) and stopped there.
			TO_ZOO.GetComponentInChildren<tk2dAnimatedSprite>().PlayFromFrame(SignBarrel);
			TO_ZOO.GetComponentInChildren<tk2dAnimatedSprite>().Stop();
			// Two small tallies, one 1700 left of the QPOND exit and one 512 right of the other
			// exit, are both stored as checkpoints.
			globals.checkpointArray[checkpointNumber++] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), new Vector3(mapInfo.exitPositions[QPOND].x-1700, -mapInfo.exitPositions[QPOND].y, 1.02f), Quaternion.identity);	
			globals.checkpointArray[checkpointNumber++] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), new Vector3(mapInfo.exitPositions[other].x+512, -mapInfo.exitPositions[other].y, 1.02f), Quaternion.identity);	
			
		}
		else if(globals.currentZone.Equals ("ZOO")) 
		{
			// ZOO scans every slot of exitDestinations, not just exitCount, skipping nulls, and
			// decorates each exit according to where it leads. Exits to ZTG1 and ZTL1 also get a
			// tally checkpoint.
			for(int i = 0;i<mapInfo.exitDestinations.Length;i++)
			{
				if(mapInfo.exitDestinations[i]!=null)
				{
					if(mapInfo.exitDestinations[i].Equals("ZTQ1"))
					{
						GameObject GATE_PICKUP = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_Quark"), new Vector3(mapInfo.exitPositions[i].x+90, -(mapInfo.exitPositions[i].y-30), 1.02f), Quaternion.identity);	
					} 
					else if(mapInfo.exitDestinations[i].Equals("ZTG1"))
					{
						GameObject HD_GATE_ZooToGluon = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/HD_GATE_ZooToGluon"), new Vector3(
							mapInfo.exitPositions[i].x+50, -(mapInfo.exitPositions[i].y-30), 1.02f), Quaternion.identity);
						globals.checkpointArray[checkpointNumber++] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), new Vector3(mapInfo.exitPositions[i].x-512, -mapInfo.exitPositions[i].y, 1.02f), Quaternion.identity);	
					} 
					else if(mapInfo.exitDestinations[i].Equals("ZTL1"))
					{
						GameObject HD_GATE_ZooToLepton = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/HD_GATE_ZooToLepton"), new Vector3(
							mapInfo.exitPositions[i].x-150, -(mapInfo.exitPositions[i].y-30), 1.02f), Quaternion.identity);
						globals.checkpointArray[checkpointNumber++] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), new Vector3(mapInfo.exitPositions[i].x +200, -mapInfo.exitPositions[i].y, 1.02f), Quaternion.identity);	
					} 
					else if(mapInfo.exitDestinations[i].Equals("ZTB1"))
					{
						GameObject HD_GATE_ZooToBoson = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/HD_GATE_ZooToBoson"), new Vector3(
							mapInfo.exitPositions[i].x -50, -(mapInfo.exitPositions[i].y-30), 1.02f), Quaternion.identity);
						
						// A blockage is placed directly on the ZTB1 exit at z -1.
						GameObject BBlockage = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/BosonBlockage"), new Vector3(mapInfo.exitPositions[i].x,-mapInfo.exitPositions[i].y, -1f), Quaternion.identity);
					}
					else if(mapInfo.exitDestinations[i].Equals("NUC1"))
					{
						GameObject HD_GATE_Nucleus = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/HD_GATE_Nucleus"), new Vector3(mapInfo.exitPositions[i].x+50, -(mapInfo.exitPositions[i].y-20), 1.02f), Quaternion.identity);
						GameObject.Instantiate(Resources.Load("InGameObjects/TallyBig"), new Vector3(mapInfo.exitPositions[i].x-900,-(mapInfo.exitPositions[i].y-400), 1.02f), Quaternion.identity);
					}
				}
			}
			// Until the any-gluon charm task is done, a mirrored blockage stands at a fixed spot.
			// Once it is done, a two-arrow sign with extra quarks stands nearby instead.
			if(!globals.taskArray[globals.TASKcharmGLUany])
			{
				GameObject BBlockage = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/BosonBlockage"), new Vector3(3800,-640,-1), Quaternion.identity);
				BBlockage.transform.localScale = new Vector3(-1.2f,1.2f,1);
			} else {
				GameObject sign = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint2sign"), new Vector3(4508, -1510, 1.02f), Quaternion.identity);
				CheckpointScript sign_script = sign.GetComponent<CheckpointScript>();
				sign_script.zoneIcon1 = "ZOO";
				sign_script.word1 = false;
				sign_script.direction1 = 165;
				
				sign_script.zoneIcon0 = "LEP";
				sign_script.word0 = true;
				sign_script.direction0 = -40;
				sign.transform.localRotation = Quaternion.AngleAxis(-20,Vector3.forward);
				
				globals.checkpointArray[checkpointNumber++] =sign;
				putExtraQuarksAroundCheckpoints(3,sign.transform.position, true);
			}

			// Three more signposts are always added. Each has fixed arrow angles, icons and tilt,
			// a checkpoint slot and extra quarks, and each has word1 false and word0 true.
			GameObject Gluon_sign = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint2sign"), new Vector3(5064, -1896, 1.02f), Quaternion.identity);
			CheckpointScript gluon_script = Gluon_sign.GetComponent<CheckpointScript>();
			gluon_script.zoneIcon1 = "ZOO";
			gluon_script.word1 = false;
			gluon_script.direction1 = 180;
			
			gluon_script.zoneIcon0 = "GLU";
			gluon_script.word0 = true;
			gluon_script.direction0 = 30;
			
			globals.checkpointArray[checkpointNumber++] =Gluon_sign;
			putExtraQuarksAroundCheckpoints(3,Gluon_sign.transform.position, true);
			
			Gluon_sign = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint2sign"), new Vector3(1750, -640, 1.02f), Quaternion.identity);
			gluon_script = Gluon_sign.GetComponent<CheckpointScript>();
			gluon_script.zoneIcon1 = "ZOO";
			gluon_script.word1 = false;
			gluon_script.direction1 = 165;
			
			gluon_script.zoneIcon0 = "LEP";
			gluon_script.word0 = true;
			gluon_script.direction0 = 10;
			Gluon_sign.transform.localRotation = Quaternion.AngleAxis(40,Vector3.forward);
			
			globals.checkpointArray[checkpointNumber++] =Gluon_sign;
			putExtraQuarksAroundCheckpoints(3,Gluon_sign.transform.position, true);
			
			Gluon_sign = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/Checkpoint2sign"), new Vector3(11868, -1792, 1.02f), Quaternion.identity);
			gluon_script = Gluon_sign.GetComponent<CheckpointScript>();
			gluon_script.zoneIcon1 = "ZOO";
			gluon_script.word1 = false;
			gluon_script.direction1 = 15;
			
			gluon_script.zoneIcon0 = "QUA";
			gluon_script.word0 = true;
			gluon_script.direction0 = 170;
			Gluon_sign.transform.localRotation = Quaternion.AngleAxis(0,Vector3.forward);
			
			globals.checkpointArray[checkpointNumber++] =Gluon_sign;
			putExtraQuarksAroundCheckpoints(3,Gluon_sign.transform.position, true);
		} 
		else if(globals.currentZone.Equals ("ZTG3")) 
		{
			// The two index variables start at 0 and 1 and swap when exit 0 leads to GLU1. The
			// cage gate goes at the exit held in GLU2; the zoo gate and tally go at the one held
			// in GLU3.
			int GLU3=0;
			int GLU2=1;
			if(mapInfo.exitDestinations[0].Equals("GLU1"))
			{
				GLU3=1;
				GLU2=0;
			}
			
			string TO_ZOO_file = "Backgrounds/DOORS/GATE_ZooToZoo_L_F";
			if(globals.currentZone.Equals("ZTG2"))
			{
				TO_ZOO_file="Backgrounds/DOORS/GATE_ZooToZoo_L_B";
			}
			GameObject GATE_CAGE = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_Cage"),		new Vector3(mapInfo.exitPositions[GLU2].x+64, -(mapInfo.exitPositions[GLU2].y-32), 1.02f), Quaternion.identity);	
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load(TO_ZOO_file),		new Vector3(mapInfo.exitPositions[GLU3].x+100, -mapInfo.exitPositions[GLU3].y, 1.02f), Quaternion.identity);	
			// The zoo gate sign is frozen on the barrel frame.
			TO_ZOO.GetComponentInChildren<tk2dAnimatedSprite>().PlayFromFrame(SignBarrel);
			TO_ZOO.GetComponentInChildren<tk2dAnimatedSprite>().Stop();
			GameObject GLU3_TALLY = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), new Vector3(mapInfo.exitPositions[GLU3].x+512, -mapInfo.exitPositions[GLU3].y, 1.02f), Quaternion.identity);	
			globals.checkpointArray[checkpointNumber++] = GLU3_TALLY;
		} 
		else if(globals.currentZone.Equals ("GLU1")) 
		{
			// GLU1 to GLU4 each work out which exit index is which by checking exit 1's
			// destination, then place gates offset from those exits.
			int ZooToGluon=0;
			int GLU1=1;
			if(mapInfo.exitDestinations[1].Equals("ZTG3"))
			{
				ZooToGluon=1;
				GLU1=0;
			}
			
			float extraOffset = 256f;
			
			// GLU1 pushes the inner cage 256 further right through extraOffset.
			GameObject GATE_CAGE = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_CageInner"),		new Vector3(mapInfo.exitPositions[ZooToGluon].x+64+extraOffset, -(mapInfo.exitPositions[ZooToGluon].y-32), 1), Quaternion.identity);	
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_GluR"),		new Vector3(mapInfo.exitPositions[GLU1].x, -(mapInfo.exitPositions[GLU1].y-32), 1), Quaternion.identity);	
			
		} 
		else if(globals.currentZone.Equals ("GLU2")) 
		{
			int GLU2=0;
			int GLU3=1;
			float extraOffset = -512f;
			if(mapInfo.exitDestinations[1].Equals("GLU1"))
			{
				GLU2=1;
				GLU3=0;
			}
			
			GameObject GATE_CAGE = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_GluR"),		new Vector3(mapInfo.exitPositions[GLU2].x+extraOffset, -(mapInfo.exitPositions[GLU2].y-32), 1), Quaternion.identity);	
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_GluL"),		new Vector3(mapInfo.exitPositions[GLU3].x, -(mapInfo.exitPositions[GLU3].y-32), 1.01f), Quaternion.identity);		
		}
		else if(globals.currentZone.Equals ("GLU3")) 
		{
			int GLU3=0;
			int GLU4=1;
			if(mapInfo.exitDestinations[1].Equals("GLU2"))
			{
				GLU3=1;
				GLU4=0;
			}
			float extraOffset = -256;
			GameObject GATE_CAGE = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_GluR"),		new Vector3(mapInfo.exitPositions[GLU3].x+64+extraOffset, -(mapInfo.exitPositions[GLU3].y-32), 1.02f), Quaternion.identity);	
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_GluL"),		new Vector3(mapInfo.exitPositions[GLU4].x, -(mapInfo.exitPositions[GLU4].y-32), 1f), Quaternion.identity);	

			// Nine junk props are placed at fixed positions at z 2 and 2.1, each with its own
			// rotation and scale.
			GameObject SAFETY_TUBE = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/GLU/GLU_JUNK"), new Vector3(3544, -1672, 2), Quaternion.identity);
			SAFETY_TUBE.transform.localScale=new Vector3(0.75f,0.75f,1);
			SAFETY_TUBE.transform.rotation = Quaternion.AngleAxis(8,Vector3.forward);
			GameObject SAFETY_TUBE2 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/GLU/GLU_JUNK"), new Vector3(2884, -1614, 2), Quaternion.identity);
			SAFETY_TUBE2.transform.rotation = Quaternion.AngleAxis(213,Vector3.forward);
			GameObject SAFETY_TUBE3 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/GLU/GLU_JUNK"), new Vector3(3078, -1192, 2), Quaternion.identity);
			SAFETY_TUBE3.transform.localScale=new Vector3(0.75f,0.75f,1);
			SAFETY_TUBE3.transform.rotation = Quaternion.AngleAxis(281,Vector3.forward);
			GameObject SAFETY_TUBE4 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/GLU/GLU_JUNK"), new Vector3(2546, -1000, 2), Quaternion.identity);
			SAFETY_TUBE4.transform.rotation = Quaternion.AngleAxis(181,Vector3.forward);
			GameObject SAFETY_TUBE5 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/GLU/GLU_JUNK"), new Vector3(1828, -1500, 2), Quaternion.identity);
			SAFETY_TUBE5.transform.localScale=new Vector3(1.5f,1.5f,1);
			SAFETY_TUBE5.transform.rotation = Quaternion.AngleAxis(270,Vector3.forward);
			GameObject SAFETY_TUBE6 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/GLU/GLU_JUNK"), new Vector3(741, -1382, 2), Quaternion.identity);
			SAFETY_TUBE6.transform.localScale=new Vector3(1.5f,1.5f,1);
			SAFETY_TUBE6.transform.rotation = Quaternion.AngleAxis(159,Vector3.forward);
			GameObject SAFETY_TUBE7 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/GLU/GLU_JUNK"), new Vector3(1780, -906, 2), Quaternion.identity);
			SAFETY_TUBE7.transform.rotation = Quaternion.AngleAxis(10,Vector3.forward);
			GameObject SAFETY_TUBE8 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/GLU/GLU_JUNK"), new Vector3(3172, -2377, 2.1f), Quaternion.identity);
			SAFETY_TUBE8.transform.rotation = Quaternion.AngleAxis(300,Vector3.forward);
			SAFETY_TUBE8.transform.localScale=new Vector3(2,2,1);
			GameObject SAFETY_TUBE9 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/GLU/GLU_JUNK"), new Vector3(527, -2070, 2.1f), Quaternion.identity);
			SAFETY_TUBE9.transform.rotation = Quaternion.AngleAxis(155,Vector3.forward);
			SAFETY_TUBE9.transform.localScale=new Vector3(3,3,1);

		} 
		else if(globals.currentZone.Equals ("GLU4")) 
		{
			int GLU4=0;
			int GLU3=1;
			float extraOffset = -256;
			if(mapInfo.exitDestinations[1].Equals("GLU3"))
			{
				GLU4=1;
				GLU3=0;
			}
			
			// The GLU4 gate sits 110 plus 256 left of its exit and 32 below it.
			GameObject GATE_BARREL = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_GluR"),		new Vector3(mapInfo.exitPositions[GLU4].x-110+extraOffset, -(mapInfo.exitPositions[GLU4].y+32), 1.02f), Quaternion.identity);	
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_CageInner"),	new Vector3(mapInfo.exitPositions[GLU3].x, -(mapInfo.exitPositions[GLU3].y-32), 1.0f), Quaternion.identity);	
		} 
		else if(globals.currentZone.Equals ("ZTL3")) 
		{
			// ZTL3 pairs its exits like ZTG3, swapping when exit 0 leads to LEP1. It then adds two
			// tally checkpoints with extra quarks, one 512 left of one exit and one 768 right of
			// the other.
			int LEP3=0;
			int LEP2=1;
			if(mapInfo.exitDestinations[0].Equals("LEP1"))
			{
				LEP3=1;
				LEP2=0;
			}
			
			string TO_ZOO_file = "Backgrounds/DOORS/GATE_ZooToZoo_R_F";
			if(globals.currentZone.Equals("ZTL2"))
			{
				TO_ZOO_file="Backgrounds/DOORS/GATE_ZooToZoo_R_B";
			}
			GameObject GATE_CAGE = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_Cage"),		new Vector3(mapInfo.exitPositions[LEP2].x+64, -(mapInfo.exitPositions[LEP2].y-32), 1.02f), Quaternion.identity);	
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load(TO_ZOO_file),		new Vector3(mapInfo.exitPositions[LEP3].x, -mapInfo.exitPositions[LEP3].y, 1.02f), Quaternion.identity);	
			TO_ZOO.GetComponentInChildren<tk2dAnimatedSprite>().PlayFromFrame(SignBarrel);
			TO_ZOO.GetComponentInChildren<tk2dAnimatedSprite>().Stop();

			Vector3 tempVector = new Vector3(mapInfo.exitPositions[LEP3].x-512, -mapInfo.exitPositions[LEP3].y, 1.02f);
			putExtraQuarksAroundCheckpoints(3,tempVector, true);
			globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), tempVector, Quaternion.identity);
			checkpointNumber++;
			
			tempVector = new Vector3(mapInfo.exitPositions[LEP2].x+768, -mapInfo.exitPositions[LEP2].y, 1.02f);
			putExtraQuarksAroundCheckpoints(3,tempVector, true);
			globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), tempVector , Quaternion.identity);
			checkpointNumber++;
		} 
		else if(globals.currentZone.Equals ("LEP1")) 
		{
			int ZooToLepton=0;
			int Lep1=1;
			if(mapInfo.exitDestinations[1].Equals("ZTL3"))
			{
				ZooToLepton=1;
				Lep1=0;
			}
			
			float extraOffset = -256;
			
			GameObject GATE_CAGE = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_CageInnerR"),		new Vector3(mapInfo.exitPositions[ZooToLepton].x+64+extraOffset, -(mapInfo.exitPositions[ZooToLepton].y-32), 1.02f), Quaternion.identity);	
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_LepL"),		new Vector3(mapInfo.exitPositions[Lep1].x+170, -(mapInfo.exitPositions[Lep1].y), 1.02f), Quaternion.identity);	
			globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), new Vector3(mapInfo.exitPositions[ZooToLepton].x-300+extraOffset, -mapInfo.exitPositions[ZooToLepton].y, 1.02f), Quaternion.identity);	
			// This tally is set to show the LEP enclosure rather than only this area.
			globals.checkpointArray[checkpointNumber].GetComponent<Tally>().showThisAreaOnly=false;
			globals.checkpointArray[checkpointNumber].GetComponent<Tally>().showEnclosure="LEP";
			checkpointNumber++;
		} 
		else if(globals.currentZone.Equals ("LEP2")) 
		{
			float extraOffset = -256;
			int LepO=0;
			int LepT=1;
			if(mapInfo.exitDestinations[1].Equals("LEP1"))
			{
				LepO=1;
				LepT=0;
			}
			GameObject GATE_CAGE = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_LepR"),		new Vector3(mapInfo.exitPositions[LepO].x+extraOffset, -(mapInfo.exitPositions[LepO].y-32), 1.02f), Quaternion.identity);	
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_LepL"),		new Vector3(mapInfo.exitPositions[LepT].x+170, -(mapInfo.exitPositions[LepT].y), 1.02f), Quaternion.identity);		

		} 
		else if(globals.currentZone.Equals ("LEP3")) 
		{
			int LepT=0;
			int LepF=1;
			if(mapInfo.exitDestinations[1].Equals("LEP2"))
			{
				LepT=1;
				LepF=0;
			}

			// LEP3 stretches the exit object at index LepF to 30 times its width. This reads
			// globals.exitArray, so it depends on setUpCheckpointsAndExitsLQ having run first.
			GameObject EXIT = globals.exitArray[LepF];
			EXIT.transform.localScale = new Vector3(30,1,1);


			
			float extraOffset = 256;
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_LepL"),		new Vector3(mapInfo.exitPositions[LepT].x+170+extraOffset, -(mapInfo.exitPositions[LepT].y+32), 1.02f), Quaternion.identity);	

			GameObject SIGN_BOSDOWN = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/SIGN_LeptonDown"), new Vector3(10560, -1070, 1.02f), Quaternion.identity);
			SIGN_BOSDOWN.transform.rotation = Quaternion.AngleAxis(325, Vector3.forward);
		} 
		else if(globals.currentZone.Equals ("LEP4")) 
		{
			
			// LEP4 decorates exit 0 only, adds a sign at its prefab position, and adds a LEP tally
			// 300 left of the exit.
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_CageInnerR"),		new Vector3(mapInfo.exitPositions[0].x+64, -(mapInfo.exitPositions[0].y-32), 1.02f), Quaternion.identity);	

			GameObject.Instantiate(Resources.Load("InGameObjects/SIGN_Tauon"));
			globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), new Vector3(mapInfo.exitPositions[0].x-300, -mapInfo.exitPositions[0].y, 1.02f), Quaternion.identity);	
			globals.checkpointArray[checkpointNumber].GetComponent<Tally>().showThisAreaOnly=false;
			globals.checkpointArray[checkpointNumber].GetComponent<Tally>().showEnclosure="LEP";
			checkpointNumber++;
		} 
		else if(globals.currentZone.Equals ("ZTB3")) 
		{
			// ZTB3 follows the ZTL3 pattern with a broken cage gate and a single tally with extra
			// quarks.
			int BSN=0;
			int BSNP=1;
			if(mapInfo.exitDestinations[0].Equals("BOS1"))
			{
				BSN=1;
				BSNP=0;
			}
			
			string TO_ZOO_file = "Backgrounds/DOORS/GATE_ZooToZoo_R_F";
			if(globals.currentZone.Equals("ZTB2"))
			{
				TO_ZOO_file="Backgrounds/DOORS/GATE_ZooToZoo_R_B";
			}
			GameObject GATE_CAGE = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_CageBroken"),		new Vector3(mapInfo.exitPositions[BSNP].x+64, -(mapInfo.exitPositions[BSNP].y-32), 1.02f), Quaternion.identity);	
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load(TO_ZOO_file),		new Vector3(mapInfo.exitPositions[BSN].x, -mapInfo.exitPositions[BSN].y, 1.02f), Quaternion.identity);	
			TO_ZOO.GetComponentInChildren<tk2dAnimatedSprite>().PlayFromFrame(SignBarrel);
			TO_ZOO.GetComponentInChildren<tk2dAnimatedSprite>().Stop();
			Vector3 tempVector = new Vector3(mapInfo.exitPositions[BSN].x-512, -mapInfo.exitPositions[BSN].y, 1.02f);
			putExtraQuarksAroundCheckpoints(3,tempVector, true);
			globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), tempVector, Quaternion.identity);	
			checkpointNumber++;
		} 
		else if(globals.currentZone.Equals ("BOS1")) 
		{
			// BOS1 picks its exit pair, then adds two grass backgrounds, a vertical floor strip,
			// two curves and an up sign near the other exit. It also adds a tally tilted -5
			// degrees that shows the BOS enclosure.
			int ZooToBoson=0;
			int BSON1=1;
			if(mapInfo.exitDestinations[1].Equals("ZTL3"))
			{
				ZooToBoson=1;
				BSON1=0;
			}
			
			float extraOffset = 256;

			GameObject BACKGROUND = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BG_GRASSGREEN"), new Vector3(mapInfo.exitPositions[ZooToBoson].x -128+ extraOffset, -(mapInfo.exitPositions[ZooToBoson].y+224), -1f), Quaternion.identity);
			
			GameObject BACKGROUND2 = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BG_GRASSGREEN"), new Vector3(mapInfo.exitPositions[ZooToBoson].x-512+ extraOffset, -(mapInfo.exitPositions[ZooToBoson].y+374), -1.01f), Quaternion.identity);
			BACKGROUND2.transform.localScale = new Vector3(2,2,2);
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_CageInner"),		new Vector3(mapInfo.exitPositions[ZooToBoson].x+extraOffset, -(mapInfo.exitPositions[ZooToBoson].y-32), 1.02f), Quaternion.identity);	
			GameObject tinstance = null;
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_FLOORHIGGS"),new Vector3(mapInfo.exitPositions[BSON1].x +800, -(mapInfo.exitPositions[BSON1].y+1024), 1.02f), Quaternion.identity);
			 tinstance.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(2200,512);
			 tinstance.transform.rotation=Quaternion.AngleAxis(90, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(mapInfo.exitPositions[BSON1].x +470, -(mapInfo.exitPositions[BSON1].y+880), 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(100, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(mapInfo.exitPositions[BSON1].x +540, -(mapInfo.exitPositions[BSON1].y+1160), 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(105, Vector3.forward);
			GameObject SIGN_BOSDOWN = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/SIGN_BosonUp"), new Vector3(mapInfo.exitPositions[BSON1].x + 240, -(mapInfo.exitPositions[BSON1].y+360), 1.02f), Quaternion.identity);

			globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), new Vector3(mapInfo.exitPositions[ZooToBoson].x+780+ extraOffset, -(mapInfo.exitPositions[ZooToBoson].y+32), -0.1f), Quaternion.identity);	
			// The tally is tilted 5 degrees clockwise about z.
			globals.checkpointArray[checkpointNumber].gameObject.transform.localRotation = Quaternion.AngleAxis (-5f, Vector3.forward);

			globals.checkpointArray[checkpointNumber].GetComponent<Tally>().showThisAreaOnly=false;
			globals.checkpointArray[checkpointNumber].GetComponent<Tally>().showEnclosure="BOS";
			checkpointNumber++;
		} 
		else if(globals.currentZone.Equals ("BOS2")) 
		{
			// BOS2 places floor strips and curves at fixed coordinates; only its sign is
			// positioned from an exit.
			int BSON1=0;
			int BSON2=1;
			if(mapInfo.exitDestinations[1].Equals("BOS1"))
			{
				BSON1=1;
				BSON2=0;
			}
			
			GameObject tinstance = null;
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_FLOORHIGGS"),new Vector3(0+3098, -7200, 1.02f), Quaternion.identity);
			// Floor strips are sized through tiled sprite dimensions and then stood upright by a
			// 90 degree turn.
			tinstance.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(13024,1024);

			tinstance.transform.rotation=Quaternion.AngleAxis(90, Vector3.forward);
			
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_FLOORHIGGS"),new Vector3(0+3284, -1030, 1.02f), Quaternion.identity);
			tinstance.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(2048,512);
			tinstance.transform.rotation=Quaternion.AngleAxis(90, Vector3.forward);
			
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(0+2586, -790, -1), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(77, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(0+2672, -512, -1), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(77, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(0+2858, -152, -1), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(45, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(0+3208, 0, -1), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(07, Vector3.forward);

			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"), new Vector3(2563, -8312, -1.0f), Quaternion.identity);
			tinstance.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
			
			GameObject SIGN_BOSUP = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/SIGN_BosonRight"), new Vector3(mapInfo.exitPositions[BSON2].x-800 , -(mapInfo.exitPositions[BSON2].y+500), 1.02f), Quaternion.identity);
			
		} 
		else if(globals.currentZone.Equals ("BOS3")) 
		{
			// BOS3 places two groups of three curves, mirrored in angle and x offset around its
			// two exits, plus a long floor strip at a fixed spot.
			int BSON3=0;
			int BSON3P=1;
			if(mapInfo.exitDestinations[1].Equals("BOS2"))
			{
				BSON3=1;
				BSON3P=0;
			}
			
			float extraOffset = 256;
			
			GameObject tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(mapInfo.exitPositions[BSON3].x+150+ extraOffset, -mapInfo.exitPositions[BSON3].y, -1), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(22, Vector3.forward);
			
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(mapInfo.exitPositions[BSON3].x +800+ extraOffset, -(mapInfo.exitPositions[BSON3].y -172), -1), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(06, Vector3.forward);
			
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"), new Vector3(mapInfo.exitPositions[BSON3].x +475+ extraOffset, -(mapInfo.exitPositions[BSON3].y-96), -1), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(06, Vector3.forward);
			
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"), new Vector3(mapInfo.exitPositions[BSON3P].x -100, -mapInfo.exitPositions[BSON3P].y, -1), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(-22, Vector3.forward);
			
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"), new Vector3(mapInfo.exitPositions[BSON3P].x -750, -(mapInfo.exitPositions[BSON3P].y-172), -1), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(-06, Vector3.forward);
			
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"), new Vector3(mapInfo.exitPositions[BSON3P].x -425, -(mapInfo.exitPositions[BSON3P].y-96), -1), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(-06, Vector3.forward);

			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_FLOORHIGGS"),new Vector3(8700, -2550, 1.02f), Quaternion.identity);
			tinstance.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(15000,512);
			// The long strip is also scaled by 1.2 on x and y.
			tinstance.transform.localScale = new Vector3(1.2f,1.2f,1);
		} 
		else if(globals.currentZone.Equals ("BOS4")) 
		{
			int BSON4=0;
			int BSON5=1;
			if(mapInfo.exitDestinations[1].Equals("BOS3"))
			{
				BSON4=1;
				BSON5=0;
			}
			
			// BOS4 builds everything from fixed coordinates: two upright floor strips, one flat
			// floor and eight curves.
			GameObject tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_FLOORHIGGS"),new Vector3(-500, -4530, 1.02f), Quaternion.identity);
			tinstance.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(9000,1024);
			tinstance.transform.rotation=Quaternion.AngleAxis(90, Vector3.forward);
			
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_FLOORHIGGS"),new Vector3(-250, -500, 1.02f), Quaternion.identity);
			tinstance.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(1024,512);
			tinstance.transform.rotation=Quaternion.AngleAxis(90, Vector3.forward);
			
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_FLOOR"),new Vector3(855, -12376, 1.02f), Quaternion.identity);
			tinstance.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(3000,256);
			
			
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(414, -790, 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(-77, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(340, -512, 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(-77, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(152, -152, 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(-45, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(-178, 36, 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(-7, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(366, -7862, 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(269, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(258, -8286, 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(253, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(146, -8716, 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(253, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(434, -7340, 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(261, Vector3.forward);
		} 
		else if(globals.currentZone.Equals ("BOS5")) 
		{
			// BOS5 adds grass backgrounds, curves, a cage gate, and a BOS tally tilted -15
			// degrees.
			int BSON5=0;
			int BSONQ=1;
			if(mapInfo.exitDestinations[1].Equals("ZTL3"))
			{
				BSON5=1;
				BSONQ=0;
			}

			GameObject tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BG_GRASSGREEN"),		new Vector3(-11200, -1120,-1), Quaternion.identity);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BG_GRASSEND"),		new Vector3(4105, -982,-2), Quaternion.identity);
			GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_CageInner"), new Vector3(mapInfo.exitPositions[BSON5].x+64, -(mapInfo.exitPositions[BSON5].y-32), 1.02f), Quaternion.identity);	
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(2466, -533, 1.020f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(90, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(2669, -750, 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(180, Vector3.forward);
			tinstance = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/BOS/BOS_CURVE"),new Vector3(3736, -750, 1.02f), Quaternion.identity);
			tinstance.transform.rotation=Quaternion.AngleAxis(180, Vector3.forward);
			globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), new Vector3(mapInfo.exitPositions[BSON5].x +700, -(mapInfo.exitPositions[BSON5].y+32), -0.1f), Quaternion.identity);	
			globals.checkpointArray[checkpointNumber].gameObject.transform.localRotation = Quaternion.AngleAxis (-15f, Vector3.forward);

			globals.checkpointArray[checkpointNumber].GetComponent<Tally>().showThisAreaOnly=false;
			globals.checkpointArray[checkpointNumber].GetComponent<Tally>().showEnclosure="BOS";
			checkpointNumber++;
		} 
		else if(globals.currentZone.Equals("ZTG1") || globals.currentZone.Equals("ZTG2")
			|| globals.currentZone.Equals("ZTL1") || globals.currentZone.Equals("ZTL2")
			|| globals.currentZone.Equals("ZTB1") || globals.currentZone.Equals("ZTB2"))
		{
				// Handles the middle corridor zones. If exit 0 has x below 1000 it becomes OTHER
				// and exit 1 becomes ZOO; otherwise exit 0 is ZOO. The zone family picks the
				// special sign frame (G, L or B). Map direction L puts it on the other sign and
				// any other direction puts it on the zoo sign, while the remaining sign keeps the
				// barrel frame.
				int ZOO=0;
				int OTHER=1;
				int otherSignFrame = SignBarrel;
				int zooSignFrame = SignBarrel;
				int specialFrame = SignHat;
				// flop starts true and turns false when the player arrives from the next zone of
				// the same family (ZTx2 or ZTx3). It chooses between front and back gate variants.
				bool flop = true;

				if (globals.currentZone.Equals ("ZTG1") || globals.currentZone.Equals ("ZTG2")) {
					Debug.Log ("ZONE IS GLUONS, SPECIAL FRAME = SignG=" + SignG);
					specialFrame = SignG;
					if (globals.lastZone.Equals ("ZTG2") || globals.lastZone.Equals ("ZTG3")) {
						flop = false;
					}
				} else if (globals.currentZone.Equals ("ZTL1") || globals.currentZone.Equals ("ZTL2")) {
					Debug.Log ("ZONE IS LEPTONS, SPECIAL FRAME = SignL=" + SignL);
					specialFrame = SignL;	
					if (globals.lastZone.Equals ("ZTL2") || globals.lastZone.Equals ("ZTL3")) {
						flop = false;
					}

				}else if (globals.currentZone.Equals ("ZTB1") || globals.currentZone.Equals ("ZTB2")) {
					Debug.Log ("ZONE IS BOSONS, SPECIAL FRAME = SignB=" + SignB);
					specialFrame = SignB;
					if (globals.lastZone.Equals ("ZTB2") || globals.lastZone.Equals ("ZTB3")) {
						flop = false;
					}
				}
				Debug.Log("SPECIAL FRAME = "+specialFrame);
				if(mapInfo.exitPositions[0].x<1000)
				{
					ZOO=1;
					OTHER=0;
				}
			
				if(mapInfo.mapDirection.Equals("L"))
				{
					otherSignFrame=specialFrame;
				}
				else
				{
					zooSignFrame=specialFrame;
				}


				// && binds tighter than ||. Direction L without flop, or R with flop, gives the
				// zoo gate the R_F variant and the other gate L_B; every other case uses R_B and
				// L_F. Both cases then add tally checkpoints with extra quarks, 512 outside each
				// exit.
				if(mapInfo.mapDirection.Equals("L")&&!flop||mapInfo.mapDirection.Equals("R")&&flop)
				{

					GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_ZooToZoo_R_F"),		new Vector3(mapInfo.exitPositions[ZOO].x, -mapInfo.exitPositions[ZOO].y, 1.02f), Quaternion.identity);	
					GameObject TO_OTHER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_ZooToZoo_L_B"),	new Vector3(mapInfo.exitPositions[OTHER].x+128, -mapInfo.exitPositions[OTHER].y, 1.02f), Quaternion.identity);	
					// Each gate prefab has a child named Signs whose animated sprite holds the
					// frame.
					Transform SIGN1 = TO_ZOO.transform.Find ("Signs");
					Transform SIGN2 = TO_OTHER.transform.Find ("Signs");	

					SIGN1.gameObject.GetComponentInChildren<tk2dAnimatedSprite>().PlayFromFrame(zooSignFrame);
					SIGN1.gameObject.GetComponentInChildren<tk2dAnimatedSprite>().Stop();
					SIGN2.gameObject.GetComponentInChildren<tk2dAnimatedSprite>().PlayFromFrame(otherSignFrame);
					SIGN2.gameObject.GetComponentInChildren<tk2dAnimatedSprite>().Stop();
					Vector3 tempVector = new Vector3(mapInfo.exitPositions[ZOO].x-512, -mapInfo.exitPositions[ZOO].y, 1.02f);
					putExtraQuarksAroundCheckpoints(3,tempVector, true);
					globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), tempVector, Quaternion.identity);	
					checkpointNumber++;
					tempVector = new Vector3(mapInfo.exitPositions[OTHER].x+512, -mapInfo.exitPositions[OTHER].y, 1.02f);
					putExtraQuarksAroundCheckpoints(3,tempVector, true);
					globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), tempVector, Quaternion.identity);	
					checkpointNumber++;
				}
				else
				{
					GameObject TO_ZOO = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_ZooToZoo_R_B"),		new Vector3(mapInfo.exitPositions[ZOO].x, -mapInfo.exitPositions[ZOO].y, 1.02f), Quaternion.identity);	
					GameObject TO_OTHER = (GameObject)GameObject.Instantiate(Resources.Load("Backgrounds/DOORS/GATE_ZooToZoo_L_F"),	new Vector3(mapInfo.exitPositions[OTHER].x+128, -mapInfo.exitPositions[OTHER].y, 1.02f), Quaternion.identity);	
					Transform SIGN1 = TO_ZOO.transform.Find ("Signs");
					Transform SIGN2 = TO_OTHER.transform.Find ("Signs");	

					SIGN1.gameObject.GetComponentInChildren<tk2dAnimatedSprite>().PlayFromFrame(zooSignFrame);
					SIGN1.gameObject.GetComponentInChildren<tk2dAnimatedSprite>().Stop();
					SIGN2.gameObject.GetComponentInChildren<tk2dAnimatedSprite>().PlayFromFrame(otherSignFrame);
					SIGN2.gameObject.GetComponentInChildren<tk2dAnimatedSprite>().Stop();
					
					Vector3 tempVector = new Vector3(mapInfo.exitPositions[ZOO].x-512, -mapInfo.exitPositions[ZOO].y, 1.02f);
					putExtraQuarksAroundCheckpoints(3,tempVector, true);
					globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), tempVector, Quaternion.identity);	
					checkpointNumber++;
					tempVector = new Vector3(mapInfo.exitPositions[OTHER].x+512, -mapInfo.exitPositions[OTHER].y, 1.02f);
					putExtraQuarksAroundCheckpoints(3,tempVector, true);
					globals.checkpointArray[checkpointNumber] = (GameObject)GameObject.Instantiate(Resources.Load("InGameObjects/TallySmall"), tempVector, Quaternion.identity);	
					checkpointNumber++;
				}
		} 

	}

//............. POPULATE QUARKS
	public void populateQuarksLQ(Transform trans, MapStorageInfo mapInfo)
	{
		// Resets the quark counter and makes each collected array one slot larger than the map's
		// quark list.
		globals.totalNumberOfQuarks = 0;
		globals.collectedQBArray= new int[mapInfo.totalNumberOfQuarks+1];
		globals.collectedQDArray= new int[mapInfo.totalNumberOfQuarks+1];
		globals.collectedQTArray= new int[mapInfo.totalNumberOfQuarks+1];
		globals.collectedQUArray= new int[mapInfo.totalNumberOfQuarks+1];
		
		// The loop index is a global because spawnCollectibleQuark copies it into each quark's
		// mapStorageIndex. After the loop it equals mapInfo.totalNumberOfQuarks, which is the last
		// index of the collected arrays.
		for(globals.quarkMapInfoForLoopIndex=0;globals.quarkMapInfoForLoopIndex<mapInfo.totalNumberOfQuarks;globals.quarkMapInfoForLoopIndex++)
		{
			// DEAD entries are skipped, so slots in quarksArray and indices in the map list can
			// differ; mapStorageIndex keeps the link.
			if(mapInfo.qType[globals.quarkMapInfoForLoopIndex]==globals.quarkTypes.DEAD)
			{
				continue;
			}
			vect = trans.position;
			// Quark position is x = parent.x + qx - tileSize/2 and y = parent.y - qy + tileSize/2,
			// at z 0.5. Example: tileSize 64 and stored (300,200) give (268,-168).
			vect.x+=mapInfo.qVect[globals.quarkMapInfoForLoopIndex].x -globals.tileSize /2;
			vect.y-=mapInfo.qVect[globals.quarkMapInfoForLoopIndex].y -globals.tileSize /2;
			vect.z = 0.5f;
			// The type is matched by the enum's name text; any other name creates nothing.
			if(mapInfo.qType[globals.quarkMapInfoForLoopIndex].ToString()=="QB")
			{
				spawnCollectibleQuark(globals.BottomQ, vect, true);
			}
			else if(mapInfo.qType[globals.quarkMapInfoForLoopIndex].ToString()=="QT")
			{
				spawnCollectibleQuark(globals.TopQ, vect, true );
			}
			else if(mapInfo.qType[globals.quarkMapInfoForLoopIndex].ToString()=="QU")
			{
				spawnCollectibleQuark(globals.UpQ, vect, true);
			}
			else if(mapInfo.qType[globals.quarkMapInfoForLoopIndex].ToString()=="QD")
			{
				spawnCollectibleQuark(globals.DownQ, vect, true);
			}
		}
	}

//........... IGNORE QUARK COLLISIONS
	public void ignoreQuarkCollisions(int startCompareAt = 0)
	{
		// Clamps the start index to the range 0 to totalNumberOfQuarks-1. From there, each quark
		// ignores collisions with every later quark and with every checkpoint that has a collider.
		// Example: 3 quarks starting at 0 cover the pairs (0,1), (0,2) and (1,2). With no quarks
		// the clamp gives -1 and nothing runs.
		if(startCompareAt<0)
		{
			startCompareAt = 0;
		}
		if(startCompareAt>globals.totalNumberOfQuarks-1)
		{
			startCompareAt=globals.totalNumberOfQuarks-1;
		}
		for(int i = startCompareAt; i<globals.totalNumberOfQuarks-1; i++)
		{
			for(int j = i+1;j<globals.totalNumberOfQuarks;j++)
			{
				// Pairs are skipped when either slot is null.
				if(i!=j&&globals.quarksArray[i]!=null && globals.quarksArray[j]!=null)
				{
					Physics.IgnoreCollision(globals.quarksArray[i].collider, globals.quarksArray[j].collider);
				}
			}
			if (globals.checkpointArray != null) 
			{
				//ignore checkpoints
				for(int j = 0;j<globals.checkpointArray.Length;j++)
				{
					if(globals.checkpointArray[j]!=null && globals.quarksArray[i]!=null && globals.checkpointArray[j].collider != null)
					{
						Physics.IgnoreCollision(globals.quarksArray[i].collider, globals.checkpointArray[j].collider);
					}
				}
			}
		}
		Debug.Log("IGNORE QUARK COLLISIONS - totalQuarks = "+globals.totalNumberOfQuarks);
	}

//........... POPULATE CLOUD
	public void populateCloudLQ() {
		
		// Finds the scene object named CloudObject and asks its CloudObjectScript to refresh.
		CloudObjectScript cloudObjectScript = GameObject.Find("CloudObject").GetComponent<CloudObjectScript>();
		cloudObjectScript.updateCloud();
	}


//........... RANDOM BLANK TILE
	Vector3 randomBlankTile()
	{
		// Picks a random column and walks right, wrapping at the map width, until that column's
		// bottom cell is empty, checking at most mapWidth columns. Example: with width 10, a start
		// at 7, columns 7 and 8 filled and 9 empty, it returns column 9. If every column is
		// filled, it returns to the starting column after a full loop.
		float randomX = UnityEngine.Random.Range (0, globals.mapWidth);
		int columnsChecked = 0;
		while(tileArray[(int)randomX, globals.mapHeight-1]!=null && columnsChecked < globals.mapWidth)
		{
			randomX = ((int)randomX + 1) % globals.mapWidth;
			columnsChecked++;
		}
		// The returned point has x equal to the column times tileSize plus a random offset of up
		// to one tile, y equal to minus tileSize times the row count, and z 0. The parent position
		// is not added.
		Vector3 tempVector = new Vector3 (randomX * globals.tileSize + UnityEngine.Random.Range (0, globals.tileSize), -globals.tileSize * globals.mapHeight, 0);
		return tempVector;
	}

////--------------------- spawn collectible quark
	public void spawnCollectibleQuark(int quarkType, Vector3 quarkPos,  bool isVisible)
	{
		// Maps the quark type to its template. An unknown type logs a message and creates nothing.
		GameObject qPool = null;
		if(quarkType==globals.BottomQ)
		{
			qPool=pool_QB;
		} else if(quarkType==globals.DownQ)
		{
			qPool=pool_QD;
		}else if(quarkType==globals.TopQ)
		{
			qPool=pool_QT;
		}else if(quarkType==globals.UpQ)
		{
			qPool=pool_QU;
		}
		
		if(qPool!=null) {
			
			Vector3 tempQuarkPos=quarkPos;
			// x gets a random shift of up to a third of a tile either way before the clone is
			// made.
			tempQuarkPos.x+=UnityEngine.Random.Range(-globals.tileSize/3,globals.tileSize/3);
			
			GameObject gamTemp = (GameObject)GameObject.Instantiate(qPool,tempQuarkPos, Quaternion.identity);
			
			// Activated explicitly because the template may already be inactive after
			// removeObjectPool.
			gamTemp.SetActive(true);
			
			QuarkActions quarkAction = gamTemp.GetComponent<QuarkActions>();
			// Start and respawn positions both begin at the jittered point. quarkIndex is the
			// quark's slot in globals.quarksArray.
			quarkAction.startPosition=tempQuarkPos;
			quarkAction.respawnPosition=tempQuarkPos;
			quarkAction.makeVisible(isVisible);
			quarkAction.quarkType=quarkType;
			quarkAction.quarkIndex=globals.totalNumberOfQuarks;
			// In the box map mapStorageIndex is left unset; elsewhere it takes the current global
			// loop index.
			if(!globals.thisIsTheBox)
			{
				quarkAction.mapStorageIndex=globals.quarkMapInfoForLoopIndex;
			}
			// Unless quarks respawn where they began, the respawn point is a random empty spot
			// along the bottom row, chosen by randomBlankTile.
			if(!globals.quarksRespawnInOriginalPlace)
			{
				quarkAction.respawnPosition = this.randomBlankTile();
			}
			// Registers the quark at the next slot and advances the shared count that quarkIndex
			// and ignoreQuarkCollisions rely on.
			globals.quarksArray[globals.totalNumberOfQuarks]=gamTemp;
			globals.totalNumberOfQuarks++;
			
			// Skips collisions only with enemies that are registered, active and have a collider
			// at this moment.
			for (int k = 0;k<globals.enemiesArray.Length;k++)
			{
				if(globals.enemiesArray[k]!=null&&globals.enemiesArray[k].collider!=null&&globals.enemiesArray[k].activeSelf)
				{
					Physics.IgnoreCollision(gamTemp.collider, globals.enemiesArray[k].collider);
				}
			}
			
		} 
		else
		{
			Debug.Log("you just tried to spawn a not real quark");
		}
	}

//------------populate Enemies
	public void populateEnemiesLQ(Transform trans, MapStorageInfo mapInfo)
	{
		// Rebuilds the enemy list from mapInfo. Every entry, DEAD ones included, advances
		// totalNumberOfEnemies, so an enemy's slot in globals.enemiesArray equals its index i in
		// the map list. Each type is also placed in its own typed array.
		globals.totalNumberOfEnemies = 0;
		for(int i = 0; i<mapInfo.totalNumberOfEnemies;i++)
		{
			// DEAD entries are logged here. They match none of the branches below, so no object is
			// created for them.
			if(mapInfo.eType[i]==globals.enemyTypes.DEAD)
			{
				Debug.Log("XXXXXXXXXXXXXXXXXXXXXX This enemy is dead");
				Debug.Log("still counting it as an enemy though");
			}
			vect = defaultVector;
			// The enemy offset is measured from defaultVector: x moves right by the stored x plus
			// half a tile, and y moves down by the stored y minus half a tile.
			vect.x+=mapInfo.eVect[i].x +globals.tileSize /2;
			vect.y-=mapInfo.eVect[i].y -globals.tileSize /2;
			GameObject tempGameObject = null;
			// Despite its name, setInactive true means the enemy is activated at the end of the
			// iteration. Only antiquarks change it.
			bool setInactive = true;
			if(mapInfo.eType[i]==globals.enemyTypes.ELECTRON)
			{
				globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_ELECTRON, vect, Quaternion.identity);
				// The electron's script stores both its slot in electronArray and its slot in
				// enemiesArray; muons, wosons, zosons and antiquarks do the same below.
				globals.electronArray[globals.totalNumberOfElectrons] = globals.enemiesArray[globals.totalNumberOfEnemies];
				globals.electronArray[globals.totalNumberOfElectrons].GetComponent<ElectronScript>().myElectronIndex=globals.totalNumberOfElectrons;
				globals.electronArray[globals.totalNumberOfElectrons].GetComponent<ElectronScript>().myEnemyIndex=globals.totalNumberOfEnemies;
				globals.totalNumberOfElectrons++;
			}
			else if(mapInfo.eType[i]==globals.enemyTypes.MUON)
			{
				globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_MUON, vect, Quaternion.identity);
				globals.muonArray[globals.totalNumberOfMuons] = globals.enemiesArray[globals.totalNumberOfEnemies];
				globals.muonArray[globals.totalNumberOfMuons].GetComponent<MuonScript>().myMuonIndex=globals.totalNumberOfMuons;
				globals.muonArray[globals.totalNumberOfMuons].GetComponent<MuonScript>().myEnemyIndex=globals.totalNumberOfEnemies;
				globals.totalNumberOfMuons++;
			}
			else if(mapInfo.eType[i]==globals.enemyTypes.GLUON||mapInfo.eType[i]==globals.enemyTypes.GLUON_U||mapInfo.eType[i]==globals.enemyTypes.GLUON_D||mapInfo.eType[i]==globals.enemyTypes.GLUON_T||mapInfo.eType[i]==globals.enemyTypes.GLUON_B)
			{
				// All five gluon kinds share one template. The suffix picks quarkColor, and the
				// plain kind gets NoQ.
				globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_GLUON, vect, Quaternion.identity);
				globals.gluonArray[globals.totalNumberOfGluons] = globals.enemiesArray[globals.totalNumberOfEnemies];
				globals.gluonArray[globals.totalNumberOfGluons].GetComponent<GluonScript>().myGluonIndex=globals.totalNumberOfGluons;
				globals.gluonArray[globals.totalNumberOfGluons].GetComponent<GluonScript>().myEnemyIndex=globals.totalNumberOfEnemies;
				if (mapInfo.eType[i] == globals.enemyTypes.GLUON_U) {
					globals.gluonArray[globals.totalNumberOfGluons].GetComponent<GluonScript>().quarkColor= globals.UpQ;
				} else if (mapInfo.eType[i] == globals.enemyTypes.GLUON_D) {
					globals.gluonArray[globals.totalNumberOfGluons].GetComponent<GluonScript>().quarkColor= globals.DownQ;
				} else if (mapInfo.eType[i] == globals.enemyTypes.GLUON_T) {
					globals.gluonArray[globals.totalNumberOfGluons].GetComponent<GluonScript>().quarkColor= globals.TopQ;
				} else if (mapInfo.eType[i] == globals.enemyTypes.GLUON_B) {
					globals.gluonArray[globals.totalNumberOfGluons].GetComponent<GluonScript>().quarkColor= globals.BottomQ;
				} else {
					globals.gluonArray[globals.totalNumberOfGluons].GetComponent<GluonScript>().quarkColor= globals.NoQ;
				}
				
				Debug.Log("GLUON ADDED: "+ globals.totalNumberOfGluons);
				Debug.Log("Total Number of Enemies:"+ globals.totalNumberOfEnemies);
				globals.totalNumberOfGluons += 1;
			}
			else if(mapInfo.eType[i]==globals.enemyTypes.SUPERG||mapInfo.eType[i]==globals.enemyTypes.SUPERG_U||mapInfo.eType[i]==globals.enemyTypes.SUPERG_D||mapInfo.eType[i]==globals.enemyTypes.SUPERG_T||mapInfo.eType[i]==globals.enemyTypes.SUPERG_B)
			{
				// In zones whose name starts with L, super gluon entries become super electrons.
				// Both kinds go into superGluonArray and take quarkColor from the suffix in the
				// same way.
				if(mapInfo.ZoneName[0]=='L')
				{

					tempGameObject = (GameObject)GameObject.Instantiate(pool_enemy_SUPERELECTRON, vect, Quaternion.identity);
					
					if (mapInfo.eType[i] == globals.enemyTypes.SUPERG_U) {
						tempGameObject.GetComponent<SuperElectronScript>().quarkColor= globals.UpQ;
					} else if (mapInfo.eType[i] == globals.enemyTypes.SUPERG_D) {
						tempGameObject.GetComponent<SuperElectronScript>().quarkColor= globals.DownQ;
					} else if (mapInfo.eType[i] == globals.enemyTypes.SUPERG_T) {
						tempGameObject.GetComponent<SuperElectronScript>().quarkColor= globals.TopQ;
					} else if (mapInfo.eType[i] == globals.enemyTypes.SUPERG_B) {
						tempGameObject.GetComponent<SuperElectronScript>().quarkColor= globals.BottomQ;
					} else {
						tempGameObject.GetComponent<SuperElectronScript>().quarkColor= globals.NoQ;
					}
					
				}else
				{
					tempGameObject = (GameObject)GameObject.Instantiate(pool_enemy_SUPERGLUON, vect, Quaternion.identity);
					
					if (mapInfo.eType[i] == globals.enemyTypes.SUPERG_U) {
						tempGameObject.GetComponent<SuperGluonScript>().quarkColor= globals.UpQ;
					} else if (mapInfo.eType[i] == globals.enemyTypes.SUPERG_D) {
						tempGameObject.GetComponent<SuperGluonScript>().quarkColor= globals.DownQ;
					} else if (mapInfo.eType[i] == globals.enemyTypes.SUPERG_T) {
						tempGameObject.GetComponent<SuperGluonScript>().quarkColor= globals.TopQ;
					} else if (mapInfo.eType[i] == globals.enemyTypes.SUPERG_B) {
						tempGameObject.GetComponent<SuperGluonScript>().quarkColor= globals.BottomQ;
					} else {
						tempGameObject.GetComponent<SuperGluonScript>().quarkColor= globals.NoQ;
					}
				}
				globals.superGluonArray[globals.totalNumberOfSuperGluons] = tempGameObject;
				globals.enemiesArray[globals.totalNumberOfEnemies] = tempGameObject;
				
				Debug.Log("SUPERGLU/ELECTRON ADDED: "+ globals.totalNumberOfSuperGluons);
				globals.totalNumberOfSuperGluons += 1;
			}
			else if(mapInfo.eType[i]==globals.enemyTypes.WOSON)
			{
				globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_WOSON, vect, Quaternion.identity);
				globals.wosonArray[globals.totalNumberOfWosons] = globals.enemiesArray[globals.totalNumberOfEnemies];
				globals.wosonArray[globals.totalNumberOfWosons].GetComponent<WosonScript>().myWosonIndex=globals.totalNumberOfWosons;
				globals.wosonArray[globals.totalNumberOfWosons].GetComponent<WosonScript>().myEnemyIndex=globals.totalNumberOfEnemies;
				globals.totalNumberOfWosons++;
			}
			else if(mapInfo.eType[i]==globals.enemyTypes.ZOSON)
			{
				globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_ZOSON, vect, Quaternion.identity);
				globals.zosonArray[globals.totalNumberOfZosons] = globals.enemiesArray[globals.totalNumberOfEnemies];
				globals.zosonArray[globals.totalNumberOfZosons].GetComponent<ZosonScript>().myZosonIndex=globals.totalNumberOfZosons;
				globals.zosonArray[globals.totalNumberOfZosons].GetComponent<ZosonScript>().myEnemyIndex=globals.totalNumberOfEnemies;
				globals.totalNumberOfZosons++;
			}
			else if(mapInfo.eType[i]==globals.enemyTypes.AUQ||mapInfo.eType[i]==globals.enemyTypes.ADQ||mapInfo.eType[i]==globals.enemyTypes.ATQ||mapInfo.eType[i]==globals.enemyTypes.ABQ)
			{
				// Antiquarks are scattered randomly: x moves right by half a tile plus up to one
				// tile, and y moves up by up to one tile.
				vect.x += UnityEngine.Random.Range(0, globals.tileSize)+globals.tileSize/2;
				vect.y += UnityEngine.Random.Range(0, globals.tileSize);
				if (mapInfo.eType[i] == globals.enemyTypes.AUQ) {
					globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_AUQ, vect, Quaternion.identity);
				} else if (mapInfo.eType[i] == globals.enemyTypes.ADQ) {
					globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_ADQ, vect, Quaternion.identity);
				} else if (mapInfo.eType[i] == globals.enemyTypes.ATQ) {
					globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_ATQ, vect, Quaternion.identity);
				} else if (mapInfo.eType[i] == globals.enemyTypes.ABQ) {
					globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_ABQ, vect, Quaternion.identity);
				}
				globals.aqArray[globals.totalNumberOfAQs] = globals.enemiesArray[globals.totalNumberOfEnemies];
				globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().myAQIndex=globals.totalNumberOfAQs;
				globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().myEnemyIndex=globals.totalNumberOfEnemies;
				// Antiquarks start inactive. They are switched on in Z zones whose third character
				// is G, L or B once the matching any-charm task is done, and in every zone
				// starting with N.
				globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().isActive=false;

				setInactive=false;
				if(globals.currentZone[0] == 'Z')
				{
					if(globals.currentZone[2]=='G' && globals.taskArray[globals.TASKcharmGLUany])
					{
						
						globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().isActive=true;
					}
					if(globals.currentZone[2]=='L' && globals.taskArray[globals.TASKcharmLEPany])
					{
						globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().isActive=true;
					}
					if(globals.currentZone[2]=='B' && globals.taskArray[globals.TASKcharmBOSany])
					{
						globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().isActive=true;
					}
				}else if(globals.currentZone[0] == 'N')
				{
					globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().isActive=true;
				}

				
				// The antiquark's isActive result becomes the activation flag used below.
				setInactive = globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().isActive;
				
				globals.totalNumberOfAQs++;
			}
			// Non-DEAD enemies are activated unless they are inactive antiquarks.
			if(mapInfo.eType[i]!=globals.enemyTypes.DEAD && setInactive) 
			{
				globals.enemiesArray[globals.totalNumberOfEnemies].SetActive(true);
			}
			globals.totalNumberOfEnemies++;
			
		}
		Debug.Log("Total Number of SuperGluons:"+ globals.totalNumberOfSuperGluons);
		Debug.Log("Total Number of Gluons:"+ globals.totalNumberOfGluons);
		Debug.Log("Total Number of Enemies:"+ globals.totalNumberOfEnemies);
	}

//--------------------- DIGGING TILES

	//=============================== spawn tile ==================
	public void spawnTile(Vector3 tilePosition, int tileType, int xIndex, int yIndex) {

		// Builds one tile at runtime, at the given world position, and stores it at the given grid
		// indices; empty and blank types do nothing. Solid variants use only SolidTile1 and 2: x
		// parity for TUT and a checkerboard otherwise. Solid and water tiles are pushed 0.01 and
		// 0.02 toward negative z.
		bool isFullTile = false;
		bool destructible = false;
		
		vect = tilePosition;
		
		Debug.Log ("spawning type "+ tileType);
		if (tileType == EMPTY ||
		    tileType == BLANK_1 ||
		    tileType == BLANK_2 ||
		    tileType == BLANK_3 ||
		    tileType == BLANK_4 ||
		    tileType == BLANK_5) {
			
		}
		
		else {
			if(tileType == SQUARE_BREAKABLE) {
				// Breakable tiles pick a random square template from 1 to 8 and are marked
				// destructible.
				int ranNum = UnityEngine.Random.Range(1,9);
				
				if ( ranNum == 1){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SquareTile1);
				} else if ( ranNum == 2) {
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SquareTile2);
				} else if (ranNum == 3){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SquareTile3);
				} else if (ranNum == 4){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SquareTile4);
				} else if ( ranNum == 5){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SquareTile5);
				} else if (ranNum == 6){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SquareTile6);
				} else if (ranNum == 7){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SquareTile7);
				} else if (ranNum == 8){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SquareTile8);
				}

				destructible = true;
			}
			
			else if(tileType == UNBREAKABLE) {
				int ranNum ;
				// Example: outside TUT, indices (4,5) give 9%2=1 and SolidTile1; (4,4) gives 0 and
				// SolidTile2.
				if(globals.tileStyle.Equals("TUT"))
				{
					ranNum = xIndex%2;
				}
				else
				{
					ranNum = (xIndex+yIndex)%2;
				}
				if (ranNum == 1){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SolidTile1);
				} else {
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SolidTile2);
				}
				vect.z-=0.01f;
				isFullTile = true;
			}
			
			
			
			else if(tileType == N) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_N);
			}	
			else if(tileType == S) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_S);
			}				
			else if(tileType == E) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_E);
			}				
			else if(tileType == W) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_W);
			}
			else if(tileType == WATER) {
				int ranNum = UnityEngine.Random.Range(1,9);
				if (ranNum == 1){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WATER1);
				} else if (ranNum == 2){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WATER2);
				} else if (ranNum == 3){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WATER3);
				} else if (ranNum == 4){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WATER4);
				}  else if (ranNum == 5){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WATER5);
				} else if (ranNum == 6){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WATER6);
				} else if (ranNum == 7){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WATER7);
				} else if (ranNum == 8){
					tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WATER8);
				}				
				vect.z-=0.02f;
				isFullTile=true;
			}
			
			
			
			else if(tileType == SE) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SE);
			}	
			else if(tileType == SW) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SW);
			}	
			else if(tileType == NW) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_NW);
			}	
			else if(tileType == NE) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_NE);
			}	
			else if(tileType == NNEPLUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_NNEPLUS);
			}				
			else if(tileType == ENEPLUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_ENEPLUS);
			}
			else if(tileType == ESEPLUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_ESEPLUS);
			}	
			else if(tileType == SSEPLUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SSEPLUS);
			}
			else if(tileType == SSWPLUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SSWPLUS);
			}
			else if(tileType == WSWPLUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WSWPLUS);
			}		
			else if(tileType == WNWPLUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WNWPLUS);
			}
			else if(tileType == NNWPLUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_NNWPLUS);
			}
			else if(tileType == NNEMINUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_NNEMINUS);
			}
			else if(tileType == ENEMINUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_ENEMINUS);
			}	
			else if(tileType == ESEMINUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_ESEMINUS);
			}
			else if(tileType == SSEMINUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SSEMINUS);
			}
			else if(tileType == SSWMINUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_SSWMINUS);
			}
			else if(tileType == WSWMINUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WSWMINUS);
			}		
			else if(tileType == WNWMINUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_WNWMINUS);
			}
			else if(tileType == NNWMINUS) {
				tileArray[xIndex,yIndex] = (GameObject)GameObject.Instantiate(pool_NNWMINUS);
			}
			
			
			
			else {
				Debug.Log("This number is wrong = "+ tileType);
			}
			tileArray[xIndex,yIndex].transform.position = vect;
			// The parent is looked up by the scene name Level on every call, rather than the
			// transform used at construction.
			tileArray[xIndex,yIndex].transform.parent = GameObject.Find("Level").transform;
			// Only non-full tiles get grid indices and the fullTile flag on IndividualTile.
			if (!isFullTile)
			{
				tileArray[xIndex,yIndex].GetComponent<IndividualTile>().xPos=xIndex;
				tileArray[xIndex,yIndex].GetComponent<IndividualTile>().yPos=yIndex;
				tileArray[xIndex,yIndex].GetComponent<IndividualTile>().fullTile=destructible;
			}

			// Activated because the templates are inactive by the time this runs.
			tileArray[xIndex,yIndex].SetActive(true);

			
		}
	}

	public void spawnEnemy(Vector3 position, globals.enemyTypes eType)
	{
		// Adds one enemy of the given type at an absolute position, appending it to
		// globals.enemiesArray and its typed array. Only the electron, woson, zoson and four
		// antiquark kinds have a branch here.
		vect = position;
		if(eType==globals.enemyTypes.ELECTRON)
		{
			globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_ELECTRON, vect, Quaternion.identity);
			globals.electronArray[globals.totalNumberOfElectrons] = globals.enemiesArray[globals.totalNumberOfEnemies];
			globals.electronArray[globals.totalNumberOfElectrons].GetComponent<ElectronScript>().myElectronIndex=globals.totalNumberOfElectrons;
			globals.totalNumberOfElectrons++;
		}
		else if(eType==globals.enemyTypes.WOSON)
		{
			globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_WOSON, vect, Quaternion.identity);
			globals.wosonArray[globals.totalNumberOfWosons] = globals.enemiesArray[globals.totalNumberOfEnemies];
			globals.wosonArray[globals.totalNumberOfWosons].GetComponent<WosonScript>().myWosonIndex=globals.totalNumberOfWosons;
			globals.totalNumberOfWosons++;
		}
		else if(eType==globals.enemyTypes.ZOSON)
		{
			globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_ZOSON, vect, Quaternion.identity);
			globals.zosonArray[globals.totalNumberOfZosons] = globals.enemiesArray[globals.totalNumberOfEnemies];
			globals.zosonArray[globals.totalNumberOfZosons].GetComponent<ZosonScript>().myZosonIndex=globals.totalNumberOfZosons;
			globals.totalNumberOfZosons++;
		}
		else if(eType==globals.enemyTypes.AUQ)
		{
			globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_AUQ, vect, Quaternion.identity);
			globals.aqArray[globals.totalNumberOfAQs] = globals.enemiesArray[globals.totalNumberOfEnemies];
			globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().myAQIndex=globals.totalNumberOfAQs;
			globals.totalNumberOfAQs++;
		}
		else if(eType==globals.enemyTypes.ADQ)
		{
			globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_ADQ, vect, Quaternion.identity);
			globals.aqArray[globals.totalNumberOfAQs] = globals.enemiesArray[globals.totalNumberOfEnemies];
			globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().myAQIndex=globals.totalNumberOfAQs;
			globals.totalNumberOfAQs++;
		}
		else if(eType==globals.enemyTypes.ATQ)
		{
			globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_ATQ, vect, Quaternion.identity);
			globals.aqArray[globals.totalNumberOfAQs] = globals.enemiesArray[globals.totalNumberOfEnemies];
			globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().myAQIndex=globals.totalNumberOfAQs;
			globals.totalNumberOfAQs++;
		}
		else if(eType==globals.enemyTypes.ABQ)
		{
			globals.enemiesArray[globals.totalNumberOfEnemies] = (GameObject)GameObject.Instantiate(pool_enemy_ABQ, vect, Quaternion.identity);
			globals.aqArray[globals.totalNumberOfAQs] = globals.enemiesArray[globals.totalNumberOfEnemies];
			globals.aqArray[globals.totalNumberOfAQs].GetComponent<AntiquarkScript>().myAQIndex=globals.totalNumberOfAQs;
			globals.totalNumberOfAQs++;
		}
		// Activated because the templates are inactive once construction is over.
		globals.enemiesArray[globals.totalNumberOfEnemies].SetActive(true);

		// Advances the shared enemy count so the next enemy takes the following slot.
		globals.totalNumberOfEnemies++;
	}


}
