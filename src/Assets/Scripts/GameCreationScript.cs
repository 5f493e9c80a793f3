/*
 * Builds every level's MapStorageInfo and keeps them in globals.mapStorageInfos, either reading
 * them back from MS{i}.xml files or generating all zones and writing those files; Start picks the
 * path from globals flags. For each zone, setupBackgrounds fills the shared testMap with size,
 * folder, type and exits, a generator lays out a grid of cell codes or resource paths, and
 * chooseAllXMLs turns codes into resource paths where needed. loadXMLS then has createMapLQ parse
 * each cell's map XML into object positions and tiles, gathered in temp2DTotalMap and flattened
 * into realMapLayout. rebuildOneLevel re-parses one stored level from its saved cell paths.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;


//This class is set up to take a Tiled layout and create it unity-side, including location of enemies, NPCs,
//exits, quarks, and checkpoints, pads that connect to multiple mazes,
//mazes to connect
//entrance, exit doors
//task names


public class GameCreationScript : MonoBehaviour
{
    /// <summary>
    /// Tile and object gid values. createMapLQ matches an object's gid attribute against the quark,
    /// spawn, checkpoint, exit, task, NPC and enemy values below, while tile numbers in layer data
    /// are copied as raw strings.
    /// </summary>
    private static int EMPTY = 0;



    /// <summary>
    /// The MapStorageInfo being built right now. CreateMapStorageInfo and rebuildOneLevel replace
    /// it with a new instance, and setupBackgrounds, the layout generators and chooseAllXMLs read
    /// or write it directly instead of taking it as a parameter, so they only make sense while one
    /// level is being built.
    /// </summary>
    public MapStorageInfo testMap;

    /// <summary>
    /// Whole-level tile grid, indexed [tile across, tile down] and sized cellsAcross*cellWidth by
    /// cellsDown*cellHeight. createMapLQ allocates it while handling cell (0,0), the first cell
    /// loadXMLS visits, and each cell copies its block into place; callers flatten it with
    /// globals.toOneD after loadXMLS returns.
    /// </summary>
    public string[,] temp2DTotalMap;
    /// <summary>
    /// Tiles of the single file being parsed, sized from that file's layer width and height before
    /// they are copied into temp2DTotalMap.
    /// </summary>
    public string[,] temp2DThisMap;

    /// <summary>
    /// Progress text overwritten at each build stage; if a stage throws, it still holds the text
    /// set just before that stage.
    /// </summary>
    public string debugMessage = "no message";

    private static int SQUARE_BREAKABLE = 1;
    private static int UNBREAKABLE = 2;
    private static int WATER = 3;
    private static int N = 4;
    private static int NNEPLUS = 5;
    private static int NNEMINUS = 6;
    private static int NE = 7;
    private static int ENEPLUS = 8;
    private static int ENEMINUS = 9;
    private static int E = 10;
    private static int ESEPLUS = 11;
    private static int ESEMINUS = 12;
    private static int SE = 13;
    private static int SSEPLUS = 14;
    private static int SSEMINUS = 15;
    private static int S = 16;
    private static int SSWPLUS = 17;
    private static int SSWMINUS = 18;
    private static int SW = 19;
    private static int WSWPLUS = 20;
    private static int WSWMINUS = 21;
    private static int W = 22;
    private static int WNWPLUS = 23;
    private static int WNWMINUS = 24;
    private static int NW = 25;
    private static int NNWPLUS = 26;
    private static int NNWMINUS = 27;
    private static int BLANK_1 = 28;
    private static int BLANK_2 = 29;
    private static int BLANK_3 = 30;
    private static int BLANK_4 = 31;
    private static int BLANK_5 = 32;
    private static int QD_GID = 33;
    private static int QT_GID = 34;
    private static int QB_GID = 35;
    private static int QU_GID = 36;
    /// <summary>
    /// Random-quark gid: createMapLQ draws QD, QT, QB or QU separately for each copy it places. Its
    /// value is 40, out of sequence with the four fixed quark gids 33 to 36.
    /// </summary>
    private static int QRANDOM_GID = 40;
    private static int TASK = 37;
    private static int SCAT_GID_ONE = 38;
    private static int CHECKPOINT = 43;
    private static int ENEMY_ZOSON = 44;
    private static int ENEMY_ELECTRON = 45;
    private static int ENEMY_GLUON = 46;
    private static int ENEMY_MUON = 47;
    private static int ENEMY_WOSON = 48;
    private static int ENEMY_GLUON_U = 49;
    private static int ENEMY_GLUON_D = 50;
    private static int ENEMY_GLUON_T = 51;
    private static int ENEMY_GLUON_B = 52;
    private static int ENEMY_SUPERG_U = 53;
    private static int ENEMY_SUPERG_D = 54;
    private static int ENEMY_SUPERG_T = 55;
    private static int ENEMY_SUPERG_B = 56;
    /// <summary>
    /// ENEMY_SUPERG (61) and ENEMY_AQRANDOM (62) come after the four anti values 57 to 60;
    /// createMapLQ compares by value, so declaration order has no effect.
    /// </summary>
    private static int ENEMY_SUPERG = 61;
    private static int ENEMY_AUQ = 57;
    private static int ENEMY_ADQ = 58;
    private static int ENEMY_ATQ = 59;
    private static int ENEMY_ABQ = 60;
    private static int ENEMY_AQRANDOM = 62;
    /// <summary>
    /// EXIT objects also carry a destination attribute and NPC objects a character attribute, both
    /// read in createMapLQ.
    /// </summary>
    private static int EXIT = 41;
    private static int NPC = 42;



    /// <summary>
    /// Runs on scene start. On the first build it either reloads saved maps or creates every level;
    /// once levels are loaded, later calls only rebuild the current level when retryLevel is set.
    /// </summary>
    public void Start()
    {
        {
            // Both build paths below set loadedAllLevels to true, so every later Start goes
            // straight to the retry branch.
            if (!globals.loadedAllLevels)
            {

                // generateNewLevels overrides a saved game: when it is set, the new-game branch
                // runs even if lastZone is SAVEGAME.
                if (globals.lastZone == "SAVEGAME" && !globals.generateNewLevels)
                {
                    //player has saved before, we load in the stored levels and continue
                    //from the current level in saved data
                    Debug.Log("LOADING SAVED GAME");
                    debugMessage = "LOADING SAVED GAME";

                    // Reads globals.TOTAL_MAPSTORAGEINFOS files. This class assigns that count
                    // only in CreateNewGame, so on this path it must already hold the number of
                    // saved MS files.
                    LoadInStoredMapInfos();

                    // nextZone and currentZone both come from playerData.currentZone, so play
                    // resumes in the zone stored with the save.
                    globals.nextZone = globals.player.playerData.currentZone;
                    globals.currentZone = globals.player.playerData.currentZone;



                    globals.loadedAllLevels = true;
                    Debug.Log("Random levels created");

                }
                else if (globals.lastZone == "NEW" || globals.generateNewLevels)
                {
                    Debug.Log("CREATING NEW GAME");
                    debugMessage = "CREATING NEW GAME";
                    // CreateNewGame resets lastZone to NEW, sets currentZone and nextZone to TUT1
                    // and reallocates taskArray. The debug-jump block below must therefore run
                    // after it, or its zone and task values would be overwritten.
                    CreateNewGame();
                    debugMessage = "NEW GAME CREATED";
                    //if debugJumpToLevel is set to a level, we also inject some tasks
                    if (globals.debugJumpToLevel != null)
                    {
                        // For a debug jump, lastZone and currentZone become debugJumpLastLevel and
                        // nextZone becomes the target, replacing the TUT1 start. The blocks below
                        // mark tasks done by testing the first and third characters of the target
                        // name. Later blocks overwrite charm counts that earlier ones set.
                        globals.lastZone = globals.debugJumpLastLevel;
                        globals.currentZone = globals.debugJumpLastLevel;
                        globals.nextZone = globals.debugJumpToLevel;

                        //past the first TUT level, we turn off tutup, tutdown, tutupdown, tut gluon
                        if (!globals.debugJumpToLevel.Equals("TUT1"))
                        {
                            // A TUT1 target skips this whole block. TUT2 marks only these four
                            // tasks, and every other target also gets the four in the nested
                            // block.
                            globals.taskArray[globals.TASKtutUp] = true;
                            globals.taskArray[globals.TASKtutDown] = true;
                            globals.taskArray[globals.TASKtutUpDown] = true;
                            globals.taskArray[globals.TASKtutGluon] = true;

                            if (!globals.debugJumpToLevel.Equals("TUT2"))
                            {
                                globals.taskArray[globals.TASKtutTop] = true;
                                globals.taskArray[globals.TASKtutBottom] = true;
                                globals.taskArray[globals.TASKtutCombos] = true;
                                globals.taskArray[globals.TASKfirstPoison] = true;
                            }
                        }

                        //we turn off tut, give the poison message, and give the 1 charm for a zoo level
                        if (globals.debugJumpToLevel[0] == 'Q' || globals.debugJumpToLevel[0] == 'Z' ||
                            globals.debugJumpToLevel[0] == 'G' || globals.debugJumpToLevel[0] == 'L' ||
                            globals.debugJumpToLevel[0] == 'B' || globals.debugJumpToLevel[0] == 'N')
                        {
                            // The first-character test takes QPOND, ZOO, the ZT zones and the GLU,
                            // LEP, BOS and NUC zones. TUT1, TUT2 and TUTQUARK start with T and
                            // match none of the first- or third-character tests that follow.
                            globals.taskArray[globals.TASKfinishedTutorial] = true;
                            globals.taskArray[globals.TASKfirstPoison] = true;

                            // A target starting with Q, which among the zones built is only QPOND,
                            // gets no charm. Every other matching target gets TASKcharmQPOND and a
                            // charmCount of 1, which later blocks may set back to 0.
                            if (globals.debugJumpToLevel[0] != 'Q')
                            {
                                globals.taskArray[globals.TASKcharmQPOND] = true;
                                globals.charmCount = 1;
                            }
                        }

                        //we turn off the intro to glu
                        if (globals.debugJumpToLevel[0] == 'G' || globals.debugJumpToLevel[0] == 'L' ||
                            globals.debugJumpToLevel[0] == 'B' || globals.debugJumpToLevel[0] == 'N')
                        {
                            // GLU, LEP, BOS and NUC targets also get the guard, Gellmann, net,
                            // Zweig-quark and Burton tasks, and the charm and tutorial flags from
                            // the block above are set again.
                            globals.taskArray[globals.TASKspokenToGuard] = true;
                            globals.taskArray[globals.TASKcharmQPOND] = true;
                            globals.taskArray[globals.TASKfinishedTutorial] = true;
                            globals.taskArray[globals.TASKspokenToGellmann] = true;
                            globals.taskArray[globals.TASKusedNet] = true;

                            globals.taskArray[globals.TASKspokenToZweigQuarks] = true;
                            globals.taskArray[globals.TASKspokenToBurton] = true;

                        }

                        //for lep we turn off the charm spawning
                        if (globals.debugJumpToLevel[2] == 'L' || globals.debugJumpToLevel[2] == 'B')
                        {
                            // Among the zone names used by CreateNewGame, the third character is L
                            // or B only for ZTL1 to ZTL3 and ZTB1 to ZTB3. These targets get the
                            // GLU charm tasks, no carried charms, and three collected and three
                            // delivered.
                            globals.taskArray[globals.TASKcharmGLU3] = true;
                            globals.taskArray[globals.TASKcharmGLU4] = true;
                            globals.taskArray[globals.TASKcharmGLUany] = true;
                            globals.taskArray[globals.TASKspokenToZweigGluons] = true;

                            globals.charmCount = 0;
                            globals.player.playerData.charmsCarry = 0;
                            globals.player.playerData.charmsCollected = 3;
                            globals.player.playerData.charmsDelivered = 3;
                        }

                        //for bos, on the other hand, we want them spawning at reset until they deliver 3
                        if (globals.debugJumpToLevel[0] == 'L' || globals.debugJumpToLevel[0] == 'B' ||
                            globals.debugJumpToLevel[0] == 'N' || globals.debugJumpToLevel[2] == 'B')
                        {
                            //talked to frank
                            globals.taskArray[globals.TASKspokenToFrank] = true;
                            // Matches LEP, BOS and NUC zones by first character and ZTB zones by
                            // third. It repeats the GLU charm settings of the block above, so a
                            // ZTB target passes both; the Frank tasks are what this block adds.
                            globals.taskArray[globals.TASKclearFrankLeptons] = true;

                            //turned off charm spawning (turned back on via zweig's task)
                            globals.taskArray[globals.TASKcharmGLU3] = true;
                            globals.taskArray[globals.TASKcharmGLU4] = true;
                            globals.taskArray[globals.TASKcharmGLUany] = true;
                            globals.taskArray[globals.TASKspokenToZweigGluons] = true;

                            globals.charmCount = 0;
                            globals.player.playerData.charmsCarry = 0;
                            globals.player.playerData.charmsCollected = 3;
                            globals.player.playerData.charmsDelivered = 3;
                        }

                        //for past level 4-2 they can have leptons spawning
                        if (globals.debugJumpToLevel[2] == 'B')
                        {
                            // A third character of B means a ZTB zone only. These targets get the
                            // LEP charm tasks and the tunneler, Weinberg and boson-block tasks.
                            // Collected and delivered charms rise to 7, overwriting the 3 set
                            // above.
                            globals.taskArray[globals.TASKcharmLEP1] = true;
                            globals.taskArray[globals.TASKcharmLEP2] = true;
                            globals.taskArray[globals.TASKcharmLEP3] = true;
                            globals.taskArray[globals.TASKcharmLEP4] = true;
                            globals.taskArray[globals.TASKcharmLEPany] = true;
                            globals.taskArray[globals.TASKgotTunneler] = true;
                            globals.taskArray[globals.TASKspokenToZweigLeptons] = true;
                            globals.taskArray[globals.TASKspokenToWeinberg] = true;
                            globals.taskArray[globals.TASKtunnelerToWeinberg] = true;
                            globals.taskArray[globals.TASKclearBosonBlock] = true;

                            globals.charmCount = 0;
                            globals.player.playerData.charmsCarry = 0;
                            globals.player.playerData.charmsCollected = 7;
                            globals.player.playerData.charmsDelivered = 7;
                        }

                        //for past level 6-2, set as delivered, spoken to daldarex, and cleared daldarex-boson
                        if (globals.debugJumpToLevel[0] == 'B' || globals.debugJumpToLevel[0] == 'N')
                        {
                            // BOS and NUC targets get the same LEP tasks and seven charms as ZTB,
                            // plus the three Daldarex tasks. Trace for BOS1: the Q/Z/G/L/B/N block
                            // sets charmCount to 1, the Frank block sets it to 0 and collected to
                            // 3, then this block sets collected to 7; BOS1[2] is S, so the
                            // third-character blocks do not match.
                            globals.taskArray[globals.TASKcharmLEP1] = true;
                            globals.taskArray[globals.TASKcharmLEP2] = true;
                            globals.taskArray[globals.TASKcharmLEP3] = true;
                            globals.taskArray[globals.TASKcharmLEP4] = true;
                            globals.taskArray[globals.TASKcharmLEPany] = true;
                            globals.taskArray[globals.TASKgotTunneler] = true;
                            globals.taskArray[globals.TASKspokenToZweigLeptons] = true;
                            globals.taskArray[globals.TASKspokenToWeinberg] = true;
                            globals.taskArray[globals.TASKtunnelerToWeinberg] = true;
                            globals.taskArray[globals.TASKclearBosonBlock] = true;
                            globals.taskArray[globals.TASKspokenToDaldarex] = true;
                            globals.taskArray[globals.TASKclearDaldarexBoson] = true;
                            globals.taskArray[globals.TASKfreeDaldarex] = true;
                            

                            globals.charmCount = 0;
                            globals.player.playerData.charmsCarry = 0;
                            globals.player.playerData.charmsCollected = 7;
                            globals.player.playerData.charmsDelivered = 7;
                        }

                        //must reset all debug jump values here in case character dies, or else we might debug-jump back to the level
                        globals.debugJumpToLevel = null;
                        globals.debugJumpLastLevel = null;

                        //must save tasks only updates tasks while preserving all other saved values (like current level)
                        globals.player.saveTasksOnly();
                    }


                    // Runs on every new-game build. It comes after CreateNewGame has written the
                    // per-level MS files and, for a debug jump, after saveTasksOnly.
                    globals.player.saveData(false);
                    debugMessage = "SAVED DATA";


                    globals.loadedAllLevels = true;
                    Debug.Log("Random levels created");
                }
                else
                {
                    // Reached on a first build when generateNewLevels is false and lastZone is
                    // neither SAVEGAME nor NEW. Nothing is built and loadedAllLevels stays false,
                    // so the next Start tries again.
                    Debug.Log("LastZone = " + globals.lastZone);
                }
            }
            else
            {
                //player has pressed a button, we now need to locally load this level...
                Debug.Log("LEVELS ALREADY LOADED");

                //If we are retrying this level, we must rebuild from save - this erases all XML edits for this one thread only
                if (globals.retryLevel)
                {
                    // rebuildOneLevel re-parses the level at currentMapStorageInfoIndex from its
                    // stored cell paths and rewrites that level's MS file; retryLevel itself is
                    // left as the caller set it.
                    Debug.Log("REBUILDING LEVEL FROM SCRATCH ++++++++++++++++++++++++++++++++++++ " +
                        globals.currentMapStorageInfoIndex);
                    rebuildOneLevel(globals.currentMapStorageInfoIndex);
                    Debug.Log("SUCCESS");
                }
            }
        }
    }

    /// <summary>
    /// Generates all thirty zones and resets zone and task state for a fresh start. It derives the
    /// charm target from the charm tasks found while parsing and writes each level to its own
    /// MS{i}.xml in persistentDataPath.
    /// </summary>
    public void CreateNewGame()
    {
        debugMessage = "CREATING MAP STORAGE INFO";
        // createMapLQ adds one to charmsInGame for each task object named charm while the levels
        // below are parsed, so the count must be zeroed first.
        globals.charmsInGame = 0;


        // Array position is the level index: it names the file MS{i}.xml and is what
        // currentMapStorageInfoIndex refers to, and TUT1 at 0 matches the start zone set below.
        // Each CreateMapStorageInfo call points testMap at a new instance, so every entry is a
        // distinct object.
        globals.mapStorageInfos = new MapStorageInfo[] {
            CreateMapStorageInfo("TUT1"),
            CreateMapStorageInfo("TUT2"),
            CreateMapStorageInfo("TUTQUARK"),
            CreateMapStorageInfo("QPOND"),
            CreateMapStorageInfo("ZTQ1"),
            CreateMapStorageInfo("ZOO"),
            CreateMapStorageInfo("ZTG1"),
            CreateMapStorageInfo("ZTG2"),
            CreateMapStorageInfo("ZTG3"),
            CreateMapStorageInfo("GLU1"),
            CreateMapStorageInfo("GLU2"),
            CreateMapStorageInfo("GLU3"),
            CreateMapStorageInfo("GLU4"),
            CreateMapStorageInfo("ZTL1"),
            CreateMapStorageInfo("ZTL2"),
            CreateMapStorageInfo("ZTL3"),
            CreateMapStorageInfo("LEP1"),
            CreateMapStorageInfo("LEP2"),
            CreateMapStorageInfo("LEP3"),
            CreateMapStorageInfo("LEP4"),
            CreateMapStorageInfo("ZTB1"),
            CreateMapStorageInfo("ZTB2"),
            CreateMapStorageInfo("ZTB3"),
            CreateMapStorageInfo("BOS1"),
            CreateMapStorageInfo("BOS2"),
            CreateMapStorageInfo("BOS3"),
            CreateMapStorageInfo("BOS4"),
            CreateMapStorageInfo("BOS5"),
            CreateMapStorageInfo("NUC1"),
            CreateMapStorageInfo("NUC2")
        };
        debugMessage = "MAP STORAGE INFO CREATED";

        globals.lastZone = "NEW";
        globals.currentZone = "TUT1";
        globals.nextZone = "TUT1";

        globals.currentMapStorageInfoIndex = 0;


        // A fresh array sized TASKfinishedGame, so every task starts false and valid indices run
        // from 0 to TASKfinishedGame minus 1.
        globals.taskArray = new bool[globals.TASKfinishedGame];

        if (globals.player == null)
        {
            // An existing player object is kept with whatever playerData it already holds; only
            // the charm totals below are written into it.
            globals.player = new CatInfo();
        }
        globals.player.playerData.charmsInGame = globals.charmsInGame;
        // Worked example: if parsing found 11 charm task objects, charmsEnough is 7. With fewer
        // than 4 charm tasks it goes negative.
        globals.charmsEnough = globals.charmsInGame - 4; //2 for N4, 2 for 2N4
        globals.player.playerData.charmsEnough = globals.charmsEnough;


        // This is 30 here, the length of the array above. LoadInStoredMapInfos later uses this
        // value to decide how many files to read.
        globals.TOTAL_MAPSTORAGEINFOS = globals.mapStorageInfos.Length;

        debugMessage = "CREATING NEW MAP CACHE";
        globals.mCache = new MapCache();

        //save everything to its map version
        debugMessage = "ABOUT TO SAVE";
        // Each level is serialized on its own, so MS0.xml holds TUT1 and MS29.xml holds NUC2.
        // LoadInStoredMapInfos and rebuildOneLevel read and write the same names.
        for (int i = 0; i < globals.TOTAL_MAPSTORAGEINFOS; i++)
        {
            string _data = SaveFunctions.SerializeObject<MapStorageInfo>(globals.mapStorageInfos[i]);
            SaveFunctions.CreateFile(_data, Application.persistentDataPath, ("MS" + i + ".xml"));
        }

        debugMessage = "XML Directory for MapStorageInfos: " + Application.persistentDataPath;

    }

    /// <summary>
    /// Rebuilds globals.mapStorageInfos from the MS{i}.xml files in persistentDataPath, one per
    /// index below TOTAL_MAPSTORAGEINFOS. When LoadFile returns null for an index, that slot stays
    /// null.
    /// </summary>
    public void LoadInStoredMapInfos()
    {

        Debug.Log("globals.mapstorageinfo " + globals.TOTAL_MAPSTORAGEINFOS);
        globals.mapStorageInfos = new MapStorageInfo[globals.TOTAL_MAPSTORAGEINFOS];
        //load in from MS in documents
        for (int i = 0; i < globals.TOTAL_MAPSTORAGEINFOS; i++)
        {
            string _data = SaveFunctions.LoadFile(Application.persistentDataPath, "MS" + i + ".xml");
            if (_data != null)
            {
                globals.mapStorageInfos[i] = (MapStorageInfo)SaveFunctions.DeserializeObject<MapStorageInfo>(_data);
            }
        }

    }

    /// <summary>
    /// Builds one zone's MapStorageInfo, and the order of steps matters. The object arrays are
    /// reset first. setupBackgrounds then sets size, folder, type, direction and exits, and a
    /// generator lays out the cell grid. Last, loadXMLS parses every cell and the resulting tiles
    /// are flattened into realMapLayout. The returned object is the testMap field itself.
    /// </summary>
    public MapStorageInfo CreateMapStorageInfo(string zone)
    {

        Debug.Log("CREATING MAP FOR LEVEL " + zone);

        //temporary map instance to build maps from
        testMap = new MapStorageInfo();
        debugMessage = "MADE NEW MSI";


        //track quarks and enemies
        testMap.qType = new globals.quarkTypes[globals.MAX_NUMBER_OF_QUARKS];
        // Fixed-size arrays with their counts at zero. createMapLQ uses each count as the next
        // free index and then increments it, so a level holding more objects of one kind than the
        // matching MAX_NUMBER_OF_ constant would index past its array.
        testMap.qVect = new Vector2[globals.MAX_NUMBER_OF_QUARKS];
        testMap.totalNumberOfQuarks = 0;

        testMap.eType = new globals.enemyTypes[globals.MAX_NUMBER_OF_ENEMIES];
        testMap.eVect = new Vector2[globals.MAX_NUMBER_OF_ENEMIES];
        testMap.totalNumberOfEnemies = 0;

        //track player start points
        testMap.spawnCount = 0;
        testMap.sCatStartPositions = new Vector2[globals.MAX_NUMBER_OF_START_POSITIONS];

        //track NPC start points
        testMap.NPCCount = 0;
        testMap.NPCStartPositions = new Vector2[globals.MAX_NUMBER_OF_NPCS];
        testMap.NPCName = new string[globals.MAX_NUMBER_OF_NPCS];

        //track checkpoint positions
        testMap.checkpointCount = 0;
        testMap.checkpointPositions = new Vector2[globals.MAX_NUMBER_OF_CHECKPOINTS];

        //track exit start points
        testMap.exitCount = 0;
        testMap.exitPositions = new Vector2[globals.MAX_NUMBER_OF_EXITS];
        // setupBackgrounds, called next, replaces this array with a two-entry list for zones that
        // have set exits. Zones it gives none keep this MAX_NUMBER_OF_EXITS array.
        testMap.exitDestinations = new string[globals.MAX_NUMBER_OF_EXITS];
        debugMessage = "RESET ALL ARRAYS";

        testMap.ZoneName = zone;

        // Must come before the generator branch, because it sets cellsAcross, cellsDown,
        // mapFolder, mapType, mapDirection, NPCStart and NPCEnd, all read below.
        setupBackgrounds(zone);
        debugMessage = "SET UP BGS";

        //building the MAPLAYOUT - what the textfile looks like
        globals.cellWidth = 16;
        globals.cellHeight = 16;

        string[,] sections;

        // A SET zone is one hand-made file: its path goes into cell (0,0) and every other cell
        // stays null, which createMapLQ skips. That file's layer is copied from tile (0,0), so for
        // TUT1, at 27 by 3 cells, it fills up to 432 by 48 tiles.
        if (testMap.mapFolder.Equals("SET"))
        {
            debugMessage = "TESTMAP IS SET " + testMap.ZoneName;
            sections = new string[testMap.cellsAcross, testMap.cellsDown];
            sections[0, 0] = testMap.mapType;
            debugMessage = "MAPNAME = " + testMap.mapType;
        }
        else
        {

            if (testMap.mapType.Equals("RANDOM"))
            {
                debugMessage = "TESTMAP IS RANDOM " + testMap.ZoneName;
                // For RANDOM zones createSemiRandomMap also overwrites testMap.cellsAcross and
                // cellsDown with its template size, so the 8 by 8 that setupBackgrounds sets for
                // ZTG1 becomes 9 by 2.
                sections = createSemiRandomMap(testMap.mapDirection, testMap.NPCStart, testMap.NPCEnd);
                debugMessage = "TESTMAP RANDOM IS CREATED " + testMap.ZoneName;
            }
            else if (testMap.mapType.Equals("SPEED"))
            {
                debugMessage = "TESTMAP IS SPEED " + testMap.ZoneName;
                // createSpeedMap writes full resource paths into every used cell, which is why the
                // SPEED folder skips chooseAllXMLs below.
                sections = createSpeedMap(testMap.cellsAcross, testMap.cellsDown, testMap.mapDirection);
                debugMessage = "TESTMAP SPEED IS CREATED " + testMap.ZoneName;
            }
            else if (testMap.mapType.Equals("QUA"))
            {
                debugMessage = "TESTMAP IS QUARK " + testMap.ZoneName;
                // TUTQUARK uses folder QUARK, so these paths also reach createMapLQ unchanged.
                sections = createQuarkPuzzleMap(testMap.cellsAcross, testMap.cellsDown, testMap.mapDirection);
                debugMessage = "TESTMAP QUARK IS CREATED " + testMap.ZoneName;
            }
            else
            {
                debugMessage = "TESTMAP IS PUZZLE " + testMap.ZoneName;
                // Any other mapType, such as GLU1_R, gets a puzzle layout of three-letter codes
                // and zone-specific file names, which chooseAllXMLs turns into paths below.
                sections = createPuzzleMap(testMap.cellsAcross, testMap.cellsDown, testMap.mapDirection);
                debugMessage = "TESTMAP PUZZLE IS CREATED " + testMap.ZoneName;
            }

            // Only the SPEED and QUARK folders are excluded, because their generators already
            // return resource paths. RANDOM and puzzle grids hold codes such as 1x1, 3x2 or EMP
            // that still need resolving.
            if (!testMap.mapFolder.Equals("SPEED") && !testMap.mapFolder.Equals("QUARK"))
            {
                sections = chooseAllXMLs(testMap.mapFolder, testMap.mapType, sections);
            }
        }
        debugMessage = "TO ONE D";
        // mapNameLayout keeps the per-cell resource paths in flattened form. createMapLQ turns it
        // back into a 2D array for each cell, and rebuildOneLevel reuses it so a retry keeps the
        // same file choices.
        testMap.mapNameLayout = globals.toOneD(sections, testMap.cellsAcross, testMap.cellsDown);

        debugMessage = "LOAD XMLS";
        loadXMLS(testMap);

        debugMessage = "TO ONE D AFTER XML";
        // The flattened size is counted in tiles: a 9 by 2 cell RANDOM map gives 144 by 32.
        testMap.realMapLayout = globals.toOneD(temp2DTotalMap, testMap.cellsAcross * globals.cellWidth,
            testMap.cellsDown * globals.cellHeight);


        debugMessage = "RETURNING TEST MAP";
        return testMap;

    }

    //Very similar to createMapStorageInfo... just keep the xml array for resets if a level is reset
    public void rebuildOneLevel(int mapIndex)
    {

        //temporary map instance to build maps from
        testMap = new MapStorageInfo();
        Debug.Log("created new testmap");

        // Identity, size and layout fields come from the stored entry, while the object arrays
        // start empty so createMapLQ can refill them from the same paths in mapNameLayout. No
        // generator or chooseAllXMLs runs, so the file choices made at creation are kept. Random
        // quark and anti-quark kinds are drawn again during the parse, though.
        testMap.ZoneName = globals.mapStorageInfos[mapIndex].ZoneName;
        testMap.mapDirection = globals.mapStorageInfos[mapIndex].mapDirection;
        testMap.mapType = globals.mapStorageInfos[mapIndex].mapType;
        testMap.mapFolder = globals.mapStorageInfos[mapIndex].mapFolder;
        testMap.cellsDown = globals.mapStorageInfos[mapIndex].cellsDown;
        testMap.cellsAcross = globals.mapStorageInfos[mapIndex].cellsAcross;
        testMap.mapNameLayout = globals.mapStorageInfos[mapIndex].mapNameLayout;
        testMap.realMapLayout = globals.mapStorageInfos[mapIndex].realMapLayout;


        //track quarks and enemies
        testMap.qType = new globals.quarkTypes[globals.MAX_NUMBER_OF_QUARKS];
        // These are the same empty fixed-size arrays as in CreateMapStorageInfo. The spawn, NPC
        // and checkpoint data parsed into them stays on testMap.
        testMap.qVect = new Vector2[globals.MAX_NUMBER_OF_QUARKS];
        testMap.totalNumberOfQuarks = 0;

        testMap.eType = new globals.enemyTypes[globals.MAX_NUMBER_OF_ENEMIES];
        testMap.eVect = new Vector2[globals.MAX_NUMBER_OF_ENEMIES];
        testMap.totalNumberOfEnemies = 0;

        //track player start points
        testMap.spawnCount = 0;
        testMap.sCatStartPositions = new Vector2[globals.MAX_NUMBER_OF_START_POSITIONS];

        //track NPC start points
        testMap.NPCCount = 0;
        testMap.NPCStartPositions = new Vector2[globals.MAX_NUMBER_OF_NPCS];
        testMap.NPCName = new string[globals.MAX_NUMBER_OF_NPCS];

        //track checkpoint positions
        testMap.checkpointCount = 0;
        testMap.checkpointPositions = new Vector2[globals.MAX_NUMBER_OF_CHECKPOINTS];

        //track exit start points
        testMap.exitCount = 0;
        testMap.exitPositions = new Vector2[globals.MAX_NUMBER_OF_EXITS];
        // This new array only gets the destinations written in the files, since no
        // setupBackgrounds call fills it; it is not copied back to the stored entry below either.
        testMap.exitDestinations = new string[globals.MAX_NUMBER_OF_EXITS];
        Debug.Log("created new testmap");

        //built upon saved one - re-load differences once
        loadXMLS(testMap);
        Debug.Log("testmap realmaplayout");

        //Here "version" in saved info is updated so that the current live version looks like the map we just loaded!
        globals.mapStorageInfos[mapIndex].eType = testMap.eType;
        // Only the enemy and quark arrays, their counts and realMapLayout are copied back into the
        // stored entry, which is then serialized over MS{mapIndex}.xml. Its spawn points,
        // checkpoints, exits, NPCs and task data stay as stored.
        globals.mapStorageInfos[mapIndex].eVect = testMap.eVect;
        globals.mapStorageInfos[mapIndex].totalNumberOfEnemies = testMap.totalNumberOfEnemies;
        globals.mapStorageInfos[mapIndex].qType = testMap.qType;
        globals.mapStorageInfos[mapIndex].qVect = testMap.qVect;
        globals.mapStorageInfos[mapIndex].totalNumberOfQuarks = testMap.totalNumberOfQuarks;
        globals.mapStorageInfos[mapIndex].realMapLayout = globals.toOneD(temp2DTotalMap, globals.mapStorageInfos[mapIndex].cellsAcross * globals.cellWidth,
            globals.mapStorageInfos[mapIndex].cellsDown * globals.cellHeight);

        string _data = SaveFunctions.SerializeObject<MapStorageInfo>(globals.mapStorageInfos[mapIndex]);
        SaveFunctions.CreateFile(_data, Application.persistentDataPath, ("MS" + mapIndex + ".xml"));

    }

    /// <summary>
    /// Parses every cell of the level row by row, with i across inside j down. Cell (0,0) therefore
    /// comes first, so createMapLQ can allocate temp2DTotalMap there before any other cell writes
    /// into it.
    /// </summary>
    public void loadXMLS(MapStorageInfo mapInfo)
    {
        for (int j = 0; j < mapInfo.cellsDown; j++)
        {
            for (int i = 0; i < mapInfo.cellsAcross; i++)
            {
                createMapLQ(mapInfo, i, j);
            }
        }
    }

    /// <summary>
    /// Turns a grid of cell codes into Resources paths and returns a new array of the same size.
    /// Fixed codes map to fixed files, and names longer than three characters map into MapsLQ/SET.
    /// RANDOM zones draw numbered files by shape from a weighted pool, while other zones take
    /// numbered files from their own folder in a shuffled order. Cells whose path cannot be built
    /// stay null, and createMapLQ skips them.
    /// </summary>
    public string[,] chooseAllXMLs(string mapFolder, string mapType, string[,] mapArray)
    {
        string[,] ret = new string[mapArray.GetLength(0), mapArray.GetLength(1)];
        int ZOO = 0;
        int GLU = 1;
        int LEP = 2;
        int BOS = 3;
        string[] XMLsubfolder = new string[] { "ZOO", "GLU", "LEP", "BOS" };
        // For each shape, howMany gives how many numbers the draw may pick in the ZOO, GLU, LEP
        // and BOS RANDOM subfolders, in that order. Row k belongs to shapes[k] by position,
        // whatever the variable is named. Example: 1x1 has 23 for ZOO, 6 for GLU, 6 for LEP and 0
        // for BOS.
        int[] ZOOrandoms = new int[] { 23, 6, 6, 0 };
        int[] BOS11 = new int[] { 5, 6, 6, 6 };
        int[] BOS21 = new int[] { 5, 6, 6, 6 };
        int[] BOS22 = new int[] { 5, 6, 6, 6 };
        int[] BOS12 = new int[] { 6, 6, 6, 6 };

        int[] BOS1x1 = new int[] { 12, 6, 6, 0 };
        int[] BOS1x2 = new int[] { 11, 6, 6, 0 };
        int[] BOS1x3 = new int[] { 10, 6, 6, 0 };
        int[] BOS2x1 = new int[] { 10, 6, 6, 0 };
        int[] BOS3x1 = new int[] { 11, 6, 6, 0 };
        int[] BOSNE = new int[] { 12, 6, 6, 0 };
        // One slot list per shape records the numbers drawn in this call, with -1 meaning free.
        // There are ten slots per shape, and the lists are fresh on every call, so repeats are
        // only noticed within one level.
        int[] unique0 = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] unique1 = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] unique2 = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] unique3 = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] unique4 = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] uniqueNE = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] uniqueNS = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] uniqueNW = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] uniqueSE = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] uniqueSW = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int[] uniqueWE = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        string[] shapes = new string[] { "1x1", "1x2", "1x3", "2x1", "3x1", "N-E", "N-S", "N-W", "S-E", "S-W", "W-E" };
        int[][] howMany = new int[][]{
            ZOOrandoms,
            BOS11,
            BOS21,
            BOS22,
            BOS12,
            BOS1x1,
            BOS1x2,
            BOS1x3,
            BOS2x1,
            BOS3x1,
            BOSNE
        };
        int[][] used = new int[][]{
            unique0,
            unique1,
            unique2,
            unique3,
            unique4,
            uniqueNE,
            uniqueNS,
            uniqueNW,
            uniqueSE,
            uniqueSW,
            uniqueWE
        };

        // choosenNums is a shuffled order of 0, 1 and 2 for non-RANDOM zones: a random start, then
        // either +1, +2 or +2, +1 modulo 3. Example: a start of 2 gives 2, 0, 1 or 2, 1, 0, and
        // all six orders can occur.
        int[] choosenNums = new int[] { 0, 0, 0 };
        choosenNums[0] = UnityEngine.Random.Range(0, 3);
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            choosenNums[1] = (choosenNums[0] + 1) % 3;
            choosenNums[2] = (choosenNums[0] + 2) % 3;
        }
        else
        {
            choosenNums[1] = (choosenNums[0] + 2) % 3;
            choosenNums[2] = (choosenNums[0] + 1) % 3;
        }
        // LEP1 always uses files 1, 2 and 0 in that order instead of a random order.
        if (testMap.ZoneName.Equals("LEP1"))
        {
            choosenNums[0] = 1;
            choosenNums[1] = 2;
            choosenNums[2] = 0;
        }
        int chosenNumsLocation = 0;
        // Cells are visited row by row, left to right, and that order decides which cell gets each
        // entry of choosenNums.
        for (int j = 0; j < mapArray.GetLength(1); j++)
        {
            for (int i = 0; i < mapArray.GetLength(0); i++)
            {
                string value = null;
                int goodMax = -1, chosenShape = -1, chosenFixedMap = -1;

                string checkString = mapArray[i, j];
                // FUL, EMP and SOL are filler cells with one fixed file each, and E-L and E-R are
                // the left and right entrance pieces. --- marks a cell covered by a larger piece;
                // it is passed through so createMapLQ can skip it.
                if (checkString == "FUL")
                {
                    value = "MapsLQ/FULL";
                }
                else if (checkString == "EMP")
                {
                    value = "MapsLQ/EMPTY";
                }
                else if (checkString == "SOL")
                {
                    value = "MapsLQ/SOLID";
                }
                else if (checkString == "E-L")
                {
                    value = "MapsLQ/SET/ENTRANCE_L_1x1";
                }
                else if (checkString == "E-R")
                {
                    value = "MapsLQ/SET/ENTRANCE_R_1x1";
                }
                else if (checkString == "---")
                {
                    value = "---";
                }
                else if (checkString.Length > 3)
                {
                    // Any code longer than three characters is taken as a file name in MapsLQ/SET.
                    // This covers NPC pieces such as ZTG3_Burton and set pieces such as BOS3_Higgs
                    // or ENTRANCE_L_1x1.
                    Debug.Log("Looking for NPC file = " + checkString);
                    value = "MapsLQ/SET/" + checkString;
                }
                else
                {
                    if (mapType.Equals("RANDOM"))
                    {
                        string subFolder;

                        //---------start code to add multiple random zoo folders
                        if (mapFolder.Equals("ZOO"))
                        {
                            // chosenFixedMap is the index of the zone's folder in XMLsubfolder;
                            // unknown folder names fall back to ZOO, index 0.
                            chosenFixedMap = ZOO;
                        }
                        else if (mapFolder.Equals("GLU"))
                        {
                            chosenFixedMap = GLU;
                        }
                        else if (mapFolder.Equals("LEP"))
                        {
                            chosenFixedMap = LEP;
                        }
                        else if (mapFolder.Equals("BOS"))
                        {
                            chosenFixedMap = BOS;
                        }
                        else
                        {
                            chosenFixedMap = ZOO;
                        }

                        bool readShape = false;
                        // Finds the shape's index, and setting x to shapes.Length ends the loop at
                        // the first match. A code that is none of the eleven shapes is logged and
                        // its cell stays null.
                        for (int x = 0; x < shapes.Length; x++)
                        {
                            if (checkString.Equals(shapes[x]))
                            {
                                chosenShape = x;
                                readShape = true;
                                x = shapes.Length;

                            }
                        }
                        if (!readShape)
                        {
                            Debug.Log("THIS SIZE ISN'T REAL            <-- ERROR BUILDING MAP");
                            Debug.Log("THIS SIZE ISN'T REAL            <-- ERROR BUILDING MAP");
                            Debug.Log("THIS SIZE ISN'T REAL            <-- ERROR BUILDING MAP");
                        }
                        else
                        {
                            // goodMax is the pool size: the counts from ZOO up to and including
                            // the zone's own folder. GLU zones therefore draw from ZOO and GLU
                            // files and BOS zones from all four. Example: 1x1 in a GLU zone gives
                            // 23 + 6 = 29.
                            goodMax = 0;
                            for (int x = 0; x <= chosenFixedMap; x++)
                            {
                                goodMax += howMany[chosenShape][x];
                            }


                            int val = -1;
                            int numTries = 0;
                            bool cont = false;

                            do
                            {
                                // Makes up to three draws, drawing again when the result equals an
                                // earlier number for this shape. Each draw, repeat or not, is
                                // written into the first free slot if there is one, and the scan
                                // stops there.
                                val = UnityEngine.Random.Range(0, goodMax);
                                cont = false;

                                for (int y = 0; y < used[chosenShape].Length; y++)
                                {
                                    if (used[chosenShape][y] == -1)
                                    {
                                        used[chosenShape][y] = val;
                                        y = used[chosenShape].Length;
                                    }
                                    else if (used[chosenShape][y] == val)
                                    {
                                        cont = true;
                                    }
                                }
                                numTries++;
                            } while (cont && numTries < 3);


                            int subFolderChoice = 0;
                            bool good = false;

                            // Walks the folder counts, subtracting each count the number reaches,
                            // to find the folder the draw lands in and its index within that
                            // folder. Example: 25 in the 1x1 GLU pool passes ZOO's 23 and leaves 2
                            // in GLU, so the file is MapsLQ/GLU/RANDOM/1x1/002.
                            for (int x = 0; x <= chosenFixedMap; x++)
                            {
                                if (val >= howMany[chosenShape][x])
                                {
                                    subFolderChoice++;
                                    val -= howMany[chosenShape][x];
                                }
                                else
                                {
                                    good = true;
                                    x = chosenFixedMap;
                                }
                            }
                            // good stays false when the draw is not below the count of any folder
                            // walked; the cell is then left null.
                            if (!good)
                            {
                                Debug.Log("BAD NUMBER WAS CHOSEN            <-- ERROR BUILDING MAP");
                                Debug.Log("BAD NUMBER WAS CHOSEN            <-- ERROR BUILDING MAP");
                                Debug.Log("BAD NUMBER WAS CHOSEN            <-- ERROR BUILDING MAP");
                            }
                            else
                            {

                                string number;
                                // Pads the number to three digits, so 7 becomes 007 and 12 becomes
                                // 012; numbers of 100 or more would get four.
                                if (val > 9)
                                {
                                    number = "0" + val.ToString();
                                }
                                else
                                {
                                    number = "00" + val.ToString();
                                }
                                subFolder = "MapsLQ/" + XMLsubfolder[subFolderChoice] + "/RANDOM/" + shapes[chosenShape] + "/";
                                value = subFolder + number;
                            }
                        }
                        //---------end code to add multiple random zoo folders
                    }
                    else
                    {
                        // Non-RANDOM zones read numbered files from MapsLQ/<folder>/<mapType>/,
                        // taking the next entry of choosenNums for each cell that reaches this
                        // point. After three cells, the last entry is reused.
                        string subFolder = "MapsLQ/" + mapFolder + "/" + mapType + "/";
                        if (chosenNumsLocation >= choosenNums.Length)
                        {
                            chosenNumsLocation = choosenNums.Length - 1;
                        }
                        int thisNumber = choosenNums[chosenNumsLocation++];
                        // LEP2 shares LEP1's folder and mapType, so adding 3 moves it onto files
                        // 003 to 005. Example: the order 2, 0, 1 gives 005, 003, 004.
                        if (testMap.ZoneName.Equals("LEP2"))
                        {
                            thisNumber += 3;
                        }

                        value = subFolder + "00" + thisNumber;
                    }
                }

                if (value == null)
                {
                    Debug.Log("CHOSEN FILE IS NULL! - " + mapFolder + " " + mapType);
                }
                else
                {
                    ret[i, j] = value;
                }
            }
        }

        return ret;
    }



    //This is where an .xml, maze .tmx etc is parsed and info turned into what our game will display programatic graphics etc
    public void createMapLQ(MapStorageInfo mapInfo, int iIn, int jIn)
    {
        // Parses one cell's map XML, named in mapNameLayout, into the level. Objects from each
        // objectgroup are appended to the mapInfo arrays, with positions shifted by the cell's
        // offset. The layer's comma-separated tiles are copied into temp2DTotalMap at the cell's
        // tile origin. Cells holding --- or null are skipped.
        string comma_separated = null;

        int width = 0;
        int height = 0;


        // xLQ and yLQ are the cell's origin in tiles, and xVal and yVal are the same origin scaled
        // by globals.tileSize, the unit used for object x and y. Example: cell (2, 1) starts at
        // tile (32, 16), and its objects are shifted by 32 and 16 times tileSize.
        int xLQ = iIn * globals.cellWidth;
        int yLQ = jIn * globals.cellHeight;
        int xVal = xLQ * globals.tileSize;
        int yVal = yLQ * globals.tileSize;

        // mapNameLayout is stored flattened, so it is unpacked again for each cell; for a SET zone
        // only cell (0,0) holds a path.
        string[,] chosenMapNameArray = globals.toTwoD(mapInfo.mapNameLayout, mapInfo.cellsAcross, mapInfo.cellsDown);
        if (chosenMapNameArray[iIn, jIn] == "---" || chosenMapNameArray[iIn, jIn] == null)
        {
            return;
        }

        //================= Start XML ==================        
        XmlDocument doc = new XmlDocument();

        // The name is a Resources path without extension, loaded as a text asset; Resources.Load
        // gives null when nothing exists at that path.
        TextAsset thisMapAsset = (TextAsset)Resources.Load(chosenMapNameArray[iIn, jIn], typeof(TextAsset));

        doc.Load(new StringReader(thisMapAsset.text));
        XmlNodeList mapAttributesList = doc.DocumentElement.ChildNodes;
        // Only the root's direct children are examined. layer elements give the size and data
        // text, and objectgroup elements give objects, sorted by the group's name attribute. If a
        // file has several layer elements, the last one's size and data are what remain.
        foreach (XmlNode item in mapAttributesList)
        {
            switch (item.Name)
            {
                case "layer":
                    XmlNode layerNode = item.SelectSingleNode("data");
                    width = int.Parse(item.Attributes["width"].InnerText);
                    height = int.Parse(item.Attributes["height"].InnerText);
                    comma_separated = layerNode.InnerText;
                    break;
                case "objectgroup":
                    XmlNodeList taskList = item.ChildNodes;
                    foreach (XmlNode taskAttribute in taskList)
                    {
                        // The switch tests the group's name, not the object, so every object in a
                        // group is handled the same way; groups with other names are ignored.
                        switch (item.Attributes["name"].InnerText)
                        {
                            case "Baddies":
                                int howManyEnemies = 1;
                                XmlNodeList enemyAttributeLister = taskAttribute.ChildNodes;
                                foreach (XmlNode enemyItem in enemyAttributeLister)
                                {
                                    switch (enemyItem.Name)
                                    {
                                        case "properties":
                                            howManyEnemies = int.Parse(enemyItem.FirstChild.Attributes["value"].InnerText);
                                            break;
                                    }
                                }


                                // Each Baddies object adds one enemy entry whose kind comes from
                                // its gid. A gid that matches none of the enemy values still takes
                                // a slot, with eType left at the enum's default value.
                                String gid = taskAttribute.Attributes["gid"].InnerText;

                                int val = int.Parse(gid);
                                Boolean lep = false;
                                Boolean mu = false;
                                Boolean bos = false;
                                if (val == ENEMY_MUON)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.MUON;
                                    mu = true;
                                }
                                else if (val == ENEMY_GLUON)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.GLUON;
                                    lep = true;
                                }
                                else if (val == ENEMY_GLUON_U)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.GLUON_U;
                                    lep = true;
                                }
                                else if (val == ENEMY_GLUON_D)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.GLUON_D;
                                    lep = true;
                                }
                                else if (val == ENEMY_GLUON_T)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.GLUON_T;
                                    lep = true;
                                }
                                else if (val == ENEMY_GLUON_B)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.GLUON_B;
                                    lep = true;
                                }
                                else if (val == ENEMY_SUPERG_U)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.SUPERG_U;
                                }
                                else if (val == ENEMY_SUPERG_D)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.SUPERG_D;
                                }
                                else if (val == ENEMY_SUPERG_T)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.SUPERG_T;
                                }
                                else if (val == ENEMY_SUPERG_B)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.SUPERG_B;
                                }
                                else if (val == ENEMY_SUPERG)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.SUPERG;
                                }
                                else if (val == ENEMY_ELECTRON)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.ELECTRON;
                                    mu = true;
                                }
                                else if (val == ENEMY_ZOSON)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.ZOSON;
                                    bos = true;
                                }
                                else if (val == ENEMY_WOSON)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.WOSON;
                                    bos = true;
                                }
                                else if (val == ENEMY_ABQ)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.ABQ;
                                }
                                else if (val == ENEMY_ADQ)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.ADQ;
                                }
                                else if (val == ENEMY_ATQ)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.ATQ;
                                }
                                else if (val == ENEMY_AUQ)
                                {
                                    mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.AUQ;
                                }
                                else if (val == ENEMY_AQRANDOM)
                                {
                                    // A random anti-quark gid picks ABQ, ADQ, ATQ or AUQ with
                                    // equal chance, since the int Range(0, 4) returns 0 to 3.
                                    int thisRand = UnityEngine.Random.Range(0, 4);
                                    if (thisRand == 0)
                                    {
                                        mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.ABQ;
                                    }
                                    else if (thisRand == 1)
                                    {
                                        mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.ADQ;
                                    }
                                    else if (thisRand == 2)
                                    {
                                        mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.ATQ;
                                    }
                                    else
                                    {
                                        mapInfo.eType[mapInfo.totalNumberOfEnemies] = globals.enemyTypes.AUQ;
                                    }
                                }
                                // Enemy positions are the object's x and y plus the cell offset,
                                // with no change of sign, unlike the task position below.
                                mapInfo.eVect[mapInfo.totalNumberOfEnemies].x = int.Parse(taskAttribute.Attributes["x"].InnerText) + xVal;
                                mapInfo.eVect[mapInfo.totalNumberOfEnemies].y = int.Parse(taskAttribute.Attributes["y"].InnerText) + yVal;
                                mapInfo.totalNumberOfEnemies++;

                                // The global tallies depend on the first letter of the zone name.
                                // Kinds that set lep count as loose outside G, T and N zones, and
                                // are also counted per L or B zone. Kinds that set mu count as
                                // loose outside L and N zones and are also counted per B zone.
                                // ZOSON and WOSON count as loose outside B and N zones. Example: a
                                // GLUON in ZTL1 adds to gluonsLoose only.
                                if (lep)
                                {
                                    if (mapInfo.ZoneName[0] != 'G' && mapInfo.ZoneName[0] != 'T' && mapInfo.ZoneName[0] != 'N')
                                    {
                                        globals.gluonsLoose++;
                                    }
                                    if (mapInfo.ZoneName[0] == 'L')
                                    {
                                        globals.gluonsInLeptonZone++;
                                    }
                                    if (mapInfo.ZoneName[0] == 'B')
                                    {
                                        globals.gluonsInBosonZone++;
                                    }
                                }
                                else if (mu)
                                {
                                    if (mapInfo.ZoneName[0] != 'L' && mapInfo.ZoneName[0] != 'N')
                                    {
                                        globals.leptonsLoose++;
                                    }
                                    if (mapInfo.ZoneName[0] == 'B')
                                    {
                                        globals.leptonsInBosonZone++;
                                    }
                                }
                                else if (bos)
                                {
                                    if (mapInfo.ZoneName[0] != 'B' && mapInfo.ZoneName[0] != 'N')
                                    {
                                        globals.bosonsLoose++;
                                    }
                                }
                                break;
                            case "Quarks":
                                // A Quarks object can stand for several quarks: the value of its
                                // first property, default 1, sets how many entries are added, all
                                // at the same position.
                                int howMany = 1;
                                XmlNodeList quarkLister = taskAttribute.ChildNodes;
                                foreach (XmlNode quarkItem in quarkLister)
                                {
                                    switch (quarkItem.Name)
                                    {
                                        case "properties":
                                            howMany = int.Parse(quarkItem.FirstChild.Attributes["value"].InnerText);
                                            break;
                                    }
                                }

                                //this gid/val is the important one
                                gid = taskAttribute.Attributes["gid"].InnerText;

                                val = int.Parse(gid);
                                for (int y = 0; y < howMany; y++)
                                {
                                    if (val == QD_GID)
                                    {
                                        mapInfo.qType[mapInfo.totalNumberOfQuarks] = globals.quarkTypes.QD;
                                    }
                                    else if (val == QT_GID)
                                    {
                                        mapInfo.qType[mapInfo.totalNumberOfQuarks] = globals.quarkTypes.QT;
                                    }
                                    else if (val == QB_GID)
                                    {
                                        mapInfo.qType[mapInfo.totalNumberOfQuarks] = globals.quarkTypes.QB;
                                    }
                                    else if (val == QU_GID)
                                    {
                                        mapInfo.qType[mapInfo.totalNumberOfQuarks] = globals.quarkTypes.QU;
                                    }
                                    else if (val == QRANDOM_GID)
                                    {
                                        // A random-quark gid draws the kind separately for each
                                        // copy, so an object with a count of 3 can give three
                                        // different kinds.
                                        int thisRand = UnityEngine.Random.Range(0, 4);
                                        int isALepton = UnityEngine.Random.Range(2, 2);

                                        if (thisRand == 0)
                                        {
                                            mapInfo.qType[mapInfo.totalNumberOfQuarks] = globals.quarkTypes.QD;
                                        }
                                        else if (thisRand == 1)
                                        {
                                            mapInfo.qType[mapInfo.totalNumberOfQuarks] = globals.quarkTypes.QT;
                                        }
                                        else if (thisRand == 2)
                                        {
                                            mapInfo.qType[mapInfo.totalNumberOfQuarks] = globals.quarkTypes.QB;
                                        }
                                        else if (thisRand == 3)
                                        {
                                            mapInfo.qType[mapInfo.totalNumberOfQuarks] = globals.quarkTypes.QU;
                                        }
                                    }
                                    mapInfo.qVect[mapInfo.totalNumberOfQuarks].x = int.Parse(taskAttribute.Attributes["x"].InnerText) + xVal + 32; //HOTFIX for off-by-one layout error, because Y order and X order are swapped in our Tiled downloads
                                    mapInfo.qVect[mapInfo.totalNumberOfQuarks].y = int.Parse(taskAttribute.Attributes["y"].InnerText) + yVal;
                                    mapInfo.totalNumberOfQuarks++;

                                }
                                break;
                            // SCat groups mix spawn points, checkpoints, exits and the task
                            // marker, told apart by gid; each is appended at its own count with
                            // the same cell offset as enemies.
                            case "SCat":

                                gid = taskAttribute.Attributes["gid"].InnerText;
                                val = int.Parse(gid);



                                if (val == SCAT_GID_ONE)
                                {
                                    mapInfo.sCatStartPositions[mapInfo.spawnCount].x = int.Parse(taskAttribute.Attributes["x"].InnerText) + xVal;
                                    mapInfo.sCatStartPositions[mapInfo.spawnCount].y = int.Parse(taskAttribute.Attributes["y"].InnerText) + yVal;
                                    mapInfo.spawnCount++;
                                }
                                else if (val == CHECKPOINT)
                                {
                                    Debug.Log("===============================FOUND A CHECKPOINT");
                                    mapInfo.checkpointPositions[mapInfo.checkpointCount].x = int.Parse(taskAttribute.Attributes["x"].InnerText) + xVal;
                                    mapInfo.checkpointPositions[mapInfo.checkpointCount].y = int.Parse(taskAttribute.Attributes["y"].InnerText) + yVal;
                                    mapInfo.checkpointCount++;

                                }
                                else if (val == EXIT)
                                {
                                    mapInfo.exitPositions[mapInfo.exitCount].x = int.Parse(taskAttribute.Attributes["x"].InnerText) + xVal;
                                    mapInfo.exitPositions[mapInfo.exitCount].y = int.Parse(taskAttribute.Attributes["y"].InnerText) + yVal;

                                    // A destination other than RUNTIME is stored for this exit. A
                                    // RUNTIME exit keeps whatever setupBackgrounds put at the same
                                    // index, so the order of exits in the files must match the
                                    // order of the zone's exitDestinations. Example: with ZTG1's
                                    // list unswapped, the second exit parsed gets ZTG2.
                                    string defExit = taskAttribute.Attributes["destination"].InnerText;

                                    if (!defExit.Equals("RUNTIME"))
                                    {
                                        Debug.Log("RUNTIME EXIT");
                                        mapInfo.exitDestinations[mapInfo.exitCount] = defExit;
                                    }
                                    mapInfo.exitCount++;

                                }
                                else if (val == TASK)
                                {
                                    // Only one task per level is kept, because a later TASK object
                                    // overwrites this position and name. Its y is negated, unlike
                                    // every other object position in this method.
                                    mapInfo.taskPosition.x = int.Parse(taskAttribute.Attributes["x"].InnerText) + xVal;
                                    mapInfo.taskPosition.y = -(int.Parse(taskAttribute.Attributes["y"].InnerText) + yVal);
                                    mapInfo.taskName = (taskAttribute.Attributes["task"].InnerText);
                                    Debug.Log(")))))))))) FOUND A TASK = " + mapInfo.taskName);
                                    // Each task named charm adds to globals.charmsInGame.
                                    // CreateNewGame zeroes that count beforehand and subtracts 4
                                    // from it for charmsEnough.
                                    if (mapInfo.taskName.Equals("charm"))
                                    {
                                        globals.charmsInGame++;
                                    }
                                }


                                break;
                            case "NPCS":
                                gid = taskAttribute.Attributes["gid"].InnerText;
                                // Only objects with the NPC gid are recorded, with the character
                                // attribute as the name; other objects in the NPCS group are
                                // ignored.
                                if (int.Parse(gid) == NPC)
                                {
                                    mapInfo.NPCStartPositions[mapInfo.NPCCount].x = int.Parse(taskAttribute.Attributes["x"].InnerText) + xVal;
                                    mapInfo.NPCStartPositions[mapInfo.NPCCount].y = int.Parse(taskAttribute.Attributes["y"].InnerText) + yVal;
                                    mapInfo.NPCName[mapInfo.NPCCount] = (taskAttribute.Attributes["character"].InnerText);
                                    mapInfo.NPCCount++;
                                }
                                break;
                        }
                    }
                    break;
            }
        }





        // Cell (0,0) is the first cell loadXMLS visits, so the whole-level grid is created here
        // once per level, at cellsAcross*16 by cellsDown*16 tiles.
        if (iIn == 0 && jIn == 0)
        {
            temp2DTotalMap = new string[mapInfo.cellsAcross * globals.cellWidth, mapInfo.cellsDown * globals.cellHeight];
        }

        temp2DThisMap = new string[width, height];
        // Line breaks are dropped by joining the lines with nothing in between. For the split
        // below to stay aligned, values must still be comma-separated across the old line ends.
        string[] lines = comma_separated.Split('\n');
        comma_separated = string.Empty;

        int lineCounter = 0;
        for (int i = 0; i < lines.Length; i++)
        {
            comma_separated += lines[i];
        }
        lines = comma_separated.Split(',');
        for (int i = 0; i < lines.Length; i++)
        {
            //there are many commas at the end, so a line finishes when the count uptil now 
            //is a multiple of the row width
            temp2DThisMap[i % width, lineCounter] = lines[i];
            // Example: with width 16, values 0 to 15 form row 0 and value 17 lands at column 1 of
            // row 1.
            if (i % width == width - 1)
            {
                lineCounter++;
            }
        }

        // Copies the cell's tiles into the whole-level grid from its tile origin; the layer must
        // fit in the level grid from that origin, which for a normal cell means 16 by 16 tiles.
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                temp2DTotalMap[xLQ + i, yLQ + j] = temp2DThisMap[i, j];
            }
        }

    }


    /// <summary>
    /// Builds the cell grid for a RANDOM zone from a hand-written template picked by the digit at
    /// ZoneName[3], with left and right slots for NPC pieces. The grid may then be mirrored left to
    /// right and flipped upside down. Next, the entrances are adjusted for NPC pieces,
    /// exitDestinations are swapped to follow the entrance layout, and the result is transposed to
    /// [across, down]. The method also sets testMap.cellsAcross and cellsDown to the template size.
    /// </summary>
    private string[,] createSemiRandomMap(string direction, string npcStart, string npcEnd)
    {

        // mirror stays true only when both npcStart and npcEnd are null; flip is turned off only
        // for the ZTB3_Daldarex3x2 piece.
        bool mirror = true;
        bool flip = true;

        Debug.Log("______NEW SEMI RANDOM MAP_______");


        string firstShape = "1x1";
        string secondShape = "1x1";

        if (npcStart != null)
        {
            firstShape = npcStart;
            mirror = false;
        }
        if (npcEnd != null)
        {
            secondShape = npcEnd;
            mirror = false;

            if (npcEnd.Equals("ZTB3_Daldarex3x2"))
            {
                flip = false;
            }
        }


        string left;
        string right;
        bool semiRandomLeft;

        // The lasting effect of this coin flip is semiRandomLeft, which decides the mirror step
        // below; left and right are set again from direction before the templates are filled.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            semiRandomLeft = true;
            left = firstShape;
            right = secondShape;
        }
        else
        {
            semiRandomLeft = false;
            left = secondShape;
            right = firstShape;
        }







        string[,] ret;

        int howFarAway = 2;

        // The fourth character of the zone name must be a digit, or int.Parse throws. Example:
        // ZTG2 gives 2, which picks the three-row, ten-column template; digits other than 1, 2 and
        // 3 fall back to the single-row template.
        int levelZ = int.Parse(testMap.ZoneName[3].ToString());

        Debug.Log("Parsed testmap " + testMap.ZoneName + " size = " + levelZ);





        //making sure direction is always correct
        left = "1x1";
        right = "1x1";
        // With direction R, the end NPC goes in the right slot next to E-R and the start NPC in
        // the left slot; with L they swap. Example: ZTQ1 runs L with NPCStart ZTQ1_GellmannBoson,
        // so that piece takes the right slot.
        if (direction.Equals("R") && npcEnd != null)
        {
            right = npcEnd;
        }
        if (direction.Equals("R") && npcStart != null)
        {
            left = npcStart;
        }
        if (direction.Equals("L") && npcEnd != null)
        {
            left = npcEnd;
        }
        if (direction.Equals("L") && npcStart != null)
        {
            right = npcStart;
        }



        if (levelZ == 1)
        {
            // Templates are written as the map looks: each inner list is one row read left to
            // right, so before the final transpose the grid is indexed [row, column]. A code such
            // as 3x1 spans three columns and is followed by --- for the cells it covers.
            ret = new string[,]
            {
                { "E-L", left, "1x1", "3x1", "---", "---", "1x1", "2x1", "---" },
                { "2x1", "---", "1x1", "3x1", "---", "---", "1x1", right, "E-R" }
            };
            // These overwrite the size set by setupBackgrounds and must equal the template's
            // column and row counts, because CreateMapStorageInfo sizes the flattened layouts with
            // them.
            testMap.cellsAcross = 9;
            testMap.cellsDown = 2;
        }
        else if (levelZ == 2)
        {
            ret = new string[,]
            {

                { "E-L", left, "1x1", "2x1", "---", "1x1", "W-E", "2x1", "---", "S-W" },
                { "S-E", "W-E", "N-W", "2x1", "---", "N-W", "1x1", "2x1", "---", "N-W" },
                { "N-E", "3x1", "---", "---", "2x1", "---", "1x1", "1x1", right, "E-R" }
                
            };
            testMap.cellsAcross = 10;
            testMap.cellsDown = 3;
        }
        else if (levelZ == 3)
        {
            ret = new string[,]
            {
                { "E-L", left, "1x1", "1x1", "3x1", "---", "---", "S-W" },
                { "2x1", "---", "1x1", "1x1", "S-E", "2x1", "---", "1x1" },
                { "S-E", "W-E", "1x1", "N-W", "N-S", "S-E", "W-E", "N-W" },
                { "N-E", "3x1", "---", "---", "1x1", "1x1", right, "E-R" }
            };
            testMap.cellsAcross = 8;
            testMap.cellsDown = 4;
        }
        else
        {
            ret = new string[,]
            {
                { "E-L", left, "1x1", right, "E-R" }
            };
            testMap.cellsAcross = 5;
            testMap.cellsDown = 1;
        }

        //SHIFTCODE
        //FIRST "MIRROR"
        //we want: semi random direction is right, passed in shape is left
        //we can do this by putting both shapes on the right, mirroring them,
        //then switching values if needed
        //then we do the same mirroring, but with the STORED start and end shape
        //so if "left" is really "start" in global space, then nothing happens, etc.
        string[,] mirrored;
        if (mirror)
        {
            // Mirroring happens only when direction and the coin flip disagree: R with
            // semiRandomLeft false, or L with it true. Mirroring swaps E-L and E-R, which moves
            // the entrance to the other side.
            if ((direction.Equals("R") && !semiRandomLeft) || (direction.Equals("L") && (semiRandomLeft)))
            {
                mirrored = mirrorMaze(ret);
                ret = mirrored;
            }
        }

        //SECOND "FLIP" - turns maze upsidedown
        bool flipped = false;
        string[,] flippedMaze;
        // A flip happens on a coin toss unless flip is false. It keeps E-L in column 0 and E-R in
        // the last column but reverses which row each one is on.
        if (UnityEngine.Random.Range(0, 2) == 0 && flip)
        {
            flippedMaze = flipMaze(ret);
            ret = flippedMaze;
            flipped = true;
        }

        // ZTB3 replaces the top-left two rows by three columns of the template with the Daldarex
        // piece, overwriting E-L and the left NPC slot, so the E-L search below finds no E-L.
        if (testMap.ZoneName.Equals("ZTB3"))
        {
            ret[0, 0] = "ZTB3_Daldarex3x2";
            ret[0, 1] = "---";
            ret[0, 2] = "---";
            ret[1, 0] = "---";
            ret[1, 1] = "---";
            ret[1, 2] = "---";
        }


        int arrayTopDownLength = ret.GetLength(1) - 1; //top is zero
        int arrayLeftRightLength = ret.GetLength(0) - 1; //left is zero
        int entranceDown = -1;
        int entranceUp = -1;


        // Scans column 0 of every row for E-L and the last column for E-R, recording their row
        // numbers in entranceDown and entranceUp.
        for (int i = 0; i <= arrayLeftRightLength; i++)
        {
            if (ret[i, 0].Equals("E-L"))
            {
                Debug.Log("FOUND E-L " + i);
                entranceDown = i;

                //if this is a boss zone, save start zone on the left
                if ((npcStart != null && direction.Equals("R")) || (npcEnd != null && direction.Equals("L")))
                {
                    // When the NPC piece sits next to E-L, the piece moves into the entrance cell
                    // and its old cell becomes ---. Example: ZTL3, which runs L with NPCEnd
                    // ZTL3_Frank, turns E-L, ZTL3_Frank into ZTL3_Frank, ---.
                    ret[i, 0] = ret[i, 1];
                    ret[i, 1] = "---";
                    Debug.Log("CHANGED TO ---");
                }
            }
            if (ret[i, arrayTopDownLength].Equals("E-R"))
            {
                Debug.Log("FOUND E-R " + i);
                entranceUp = i;

                //if this is a boss zone, save end zone on the left
                if ((npcStart != null && direction.Equals("L")) || (npcEnd != null && direction.Equals("R")))
                {
                    // When the NPC piece sits next to E-R, the E-R cell is cleared to --- so that
                    // the NPC piece ends the row. This covers ZTQ1 (L with NPCStart) and ZTG3 (R
                    // with NPCEnd).
                    ret[i, arrayTopDownLength] = "---";
                    Debug.Log("CHANGED TO ---");
                }
            }
        }

        // keepPositions is true when E-L is on the same row as E-R or above it, as in an unflipped
        // template. A flip alone or a mirror alone puts E-L below and makes it false.
        // exitDestinations swap when direction L keeps positions or R does not. Example: ZTB3 has
        // no E-L left, so entranceDown is -1, keepPositions is true, and direction L swaps ZTB2,
        // BOS1 into BOS1, ZTB2.
        bool keepPositions = entranceDown <= entranceUp;
        if ((direction.Equals("L") && keepPositions) || (direction.Equals("R") && !keepPositions))
        {
            testMap.exitDestinations = new string[] { testMap.exitDestinations[1], testMap.exitDestinations[0] };
        }


        // Logs the grid row by row while it is still indexed [row, column].
        printFlippedMaze(ret);



        //vertical semirandom mazes need to be turned 90 degrees, then the shapes, entrances, exits all need to be redone/reassigned
        //the best way to do this is to swap X and Y on the Matrix
        string[,] maze3D = invertMatrixBecauseYouHaveTo(ret);



        Debug.Log("_______ END OF RANDOM MAP __________");

        // maze3D is the transposed grid, indexed [column, row] so that it matches cellsAcross by
        // cellsDown.
        return maze3D;
    }



    /// <summary>
    /// Logs a grid held as [row, column], one log line per row; transposing first lets the inner
    /// loop walk each row's columns in order.
    /// </summary>
    private void printFlippedMaze(string[,] maze)
    {
        string line = "";
        string[,] mazeFixed = invertMatrixBecauseYouHaveTo(maze);
        for (int j = 0; j < mazeFixed.GetLength(1); j++)
        {
            for (int z = 0; z < mazeFixed.GetLength(0); z++)
            {
                line += " " + mazeFixed[z, j];
            }
            Debug.Log(line);
            line = "";
        }
    }

    /// <summary>
    /// Turns a [row, column] grid a quarter turn, then relabels the codes that carry direction so
    /// corners and entrances face the right way in the turned grid. Wide pieces become tall ones,
    /// with the code moved to the previous index and --- left behind.
    /// </summary>
    private string[,] rotateMazeLeft(string[,] myMatrix)
    {
        Debug.Log("___ROTATING");
        int width = myMatrix.GetLength(0);
        int height = myMatrix.GetLength(1);
        string[,] mirrored = new string[height, width];

        string[,] doubled = new string[height, width];

        for (int j = 0; j < mirrored.GetLength(1); j++)
        {
            for (int i = 0; i < mirrored.GetLength(0); i++)
            {
                mirrored[j, i] = myMatrix[i, height - 1 - j];
            }
        }
        for (int j = 0; j < mirrored.GetLength(1); j++)
        {
            for (int i = 0; i < mirrored.GetLength(0); i++)
            {
                string check = mirrored[i, j];
                if (check.Equals("S-E")) { doubled[i, j] = "N-E"; }
                else if (check.Equals("S-W")) { doubled[i, j] = "S-E"; }
                else if (check.Equals("N-E")) { doubled[i, j] = "N-W"; }
                else if (check.Equals("N-W")) { doubled[i, j] = "S-W"; }


                else if (check.Equals("E-L")) { doubled[i, j] = "E-B"; }
                else if (check.Equals("E-R")) { doubled[i, j] = "E-T"; }
                else if (check.Equals("E-T")) { doubled[i, j] = "E-L"; }
                else if (check.Equals("E-B")) { doubled[i, j] = "E-R"; }



                else if (check.Equals("2x1")) { doubled[i - 1, j] = "1x2"; doubled[i, j] = "---"; }
                else if (check.Equals("3x1")) { doubled[i - 2, j] = "1x3"; doubled[i, j] = "---"; }
                else if (check.Equals("4x1")) { doubled[i - 3, j] = "1x4"; doubled[i, j] = "---"; }

                else if (check.Equals("2x2")) { doubled[i - 1, j] = "2x2"; doubled[i, j] = "---"; }

                else if (check.Equals("1x2")) { doubled[i, j] = "2x1"; }
                else if (check.Equals("1x3")) { doubled[i, j] = "3x1"; }
                else if (check.Equals("1x4")) { doubled[i, j] = "4x1"; }
                else
                {
                    doubled[i, j] = check;
                }
            }
        }

        return doubled;

    }

    private string[,] rotateMazeRight(string[,] myMatrix)
    {

        // Three left turns make one right turn; the result is logged before returning.
        string[,] doubled = rotateMazeLeft(rotateMazeLeft(rotateMazeLeft(myMatrix)));

        printFlippedMaze(doubled);
        return doubled;

    }

    /// <summary>
    /// Mirrors a [row, column] grid left to right, swaps east and west in corner and entrance
    /// codes, and moves each wide piece's code to its new leftmost cell. Example: in a row nine
    /// wide, a 3x1 at column 0 lands at column 8 after reversal and is moved to column 6, with ---
    /// at 7 and 8.
    /// </summary>
    private string[,] mirrorMaze(string[,] myMatrix)
    {
        Debug.Log("___MIRRORING");
        int width = myMatrix.GetLength(0);
        int height = myMatrix.GetLength(1);
        string[,] mirrored = new string[width, height];

        string[,] doubled = new string[width, height];
        string line = string.Empty;

        //mirror the array
        for (int j = 0; j < mirrored.GetLength(1); j++)
        {
            for (int i = 0; i < mirrored.GetLength(0); i++)
            {
                // height here is GetLength(1), the column count, so reversing the second index
                // reverses each row.
                mirrored[i, j] = myMatrix[i, height - 1 - j];
            }
        }


        //switch the cases for consistency
        for (int j = 0; j < mirrored.GetLength(1); j++)
        {
            for (int i = 0; i < mirrored.GetLength(0); i++)
            {
                string check = mirrored[i, j];
                if (check.Equals("S-E")) { doubled[i, j] = "S-W"; }
                else if (check.Equals("S-W")) { doubled[i, j] = "S-E"; }
                else if (check.Equals("N-E")) { doubled[i, j] = "N-W"; }
                else if (check.Equals("N-W")) { doubled[i, j] = "N-E"; }


                else if (check.Equals("E-L")) { doubled[i, j] = "E-R"; }
                else if (check.Equals("E-R")) { doubled[i, j] = "E-L"; }



                else if (check.Equals("2x1") || check.Equals("2x2")) { doubled[i, j - 1] = mirrored[i, j]; doubled[i, j] = "---"; }
                else if (check.Equals("3x1") || check.Equals("3x2")) { doubled[i, j - 2] = mirrored[i, j]; doubled[i, j] = "---"; }
                else if (check.Equals("4x1") || check.Equals("4x2")) { doubled[i, j - 3] = mirrored[i, j]; doubled[i, j] = "---"; }

                else
                {
                    // A wide piece moved back overwrites a cell handled earlier in the row; since
                    // columns run in increasing order, the --- written there first is then
                    // replaced by the piece.
                    doubled[i, j] = mirrored[i, j];
                }
            }
        }

        return doubled;

    }


    /// <summary>
    /// Flips a [row, column] grid upside down, swaps north and south in corner and top or bottom
    /// entrance codes, and moves each tall piece's code up to its new top row. E-L and E-R keep
    /// their names.
    /// </summary>
    private string[,] flipMaze(string[,] myMatrix)
    {
        Debug.Log("___FLIPPING");
        int width = myMatrix.GetLength(0);
        int height = myMatrix.GetLength(1);
        string[,] mirrored = new string[width, height];

        string[,] doubled = new string[width, height];
        string line = string.Empty;

        //mirror the array
        for (int j = 0; j < mirrored.GetLength(1); j++)
        {
            for (int i = 0; i < mirrored.GetLength(0); i++)
            {
                // width here is GetLength(0), the row count, so reversing the first index reverses
                // the order of the rows.
                mirrored[i, j] = myMatrix[width - 1 - i, j];
            }
        }


        //switch the cases for consistency
        for (int j = 0; j < mirrored.GetLength(1); j++)
        {
            for (int i = 0; i < mirrored.GetLength(0); i++)
            {
                string check = mirrored[i, j];
                if (check.Equals("S-E")) { doubled[i, j] = "N-E"; }
                else if (check.Equals("S-W")) { doubled[i, j] = "N-W"; }
                else if (check.Equals("N-E")) { doubled[i, j] = "S-E"; }
                else if (check.Equals("N-W")) { doubled[i, j] = "S-W"; }


                else if (check.Equals("E-T")) { doubled[i, j] = "E-B"; }
                else if (check.Equals("E-B")) { doubled[i, j] = "E-T"; }



                else if (check.Equals("1x2") || check.Equals("2x2")) { doubled[i - 1, j] = mirrored[i, j]; doubled[i, j] = "---"; }
                else if (check.Equals("1x3") || check.Equals("2x3")) { doubled[i - 2, j] = mirrored[i, j]; doubled[i, j] = "---"; }
                else if (check.Equals("1x4") || check.Equals("2x4")) { doubled[i - 3, j] = mirrored[i, j]; doubled[i, j] = "---"; }




                else
                {
                    doubled[i, j] = mirrored[i, j];
                }
            }
        }

        return doubled;

    }

    /// <summary>
    /// Transposes the grid, so that result[a, b] equals input[b, a]. Templates are written as [row,
    /// column] so they read like the map, while level code indexes cells [across, down]; a 2 by 9
    /// template becomes 9 by 2.
    /// </summary>
    private string[,] invertMatrixBecauseYouHaveTo(string[,] myMatrix)
    {
        string[,] shifted = new string[myMatrix.GetLength(1), myMatrix.GetLength(0)];

        for (int z = 0; z < shifted.GetLength(0); z++)
        {
            for (int zz = 0; zz < shifted.GetLength(1); zz++)
            {
                shifted[z, zz] = myMatrix[zz, z];
            }
        }
        return shifted;
    }

    /// <summary>
    /// Returns a fixed layout of full resource paths for the quark tutorial zone. Because the paths
    /// are complete, CreateMapStorageInfo hands them to createMapLQ without going through
    /// chooseAllXMLs.
    /// </summary>
    private string[,] createQuarkPuzzleMap(int w, int h, string dir)
    {
        string[,] ret = new string[w, h];

        // Picks the variant folder from progress: 001 after TASKplayedOnceBefore and 002 after
        // TASKplayedTwiceBefore, which wins when both are set because it is tested second.
        string flipped = "000";
        if (globals.taskArray[globals.TASKplayedOnceBefore])
        {
            flipped = "001";
        }
        if (globals.taskArray[globals.TASKplayedTwiceBefore])
        {
            flipped = "002";
        }

        string S = "MapsLQ/SOLID";

        string TL0 = "MapsLQ/SET/NEW_TL_000";
        // TU0 and TD0 each pick one of three files, TQ_Random_000 to 002, independently.
        string TU0 = "MapsLQ/SET/TQ_Random_00" + UnityEngine.Random.Range(0, 3);
        string TD0 = "MapsLQ/SET/TQ_Random_00" + UnityEngine.Random.Range(0, 3);

        string TO = "MapsLQ/SET/TUTUP_ENTRANCE_3x1";
        string TO2 = "MapsLQ/SET/TUTTOP_EXIT_1x2";

        string TU = "MapsLQ/TUT/UP/" + flipped;
        string TD = "MapsLQ/TUT/DOWN/" + flipped;

        string TT = "MapsLQ/TUT/TOP/" + flipped;
        string TB = "MapsLQ/TUT/BOTTOM/" + flipped;

        string ZS = "MapsLQ/ZOO/RANDOM/S-E/007";

        string EIN = "MapsLQ/SET/EINSTEIN_TR_000";
        string ZS2 = "MapsLQ/ZOO/RANDOM/N-W/002";
        string TG = "MapsLQ/SET/TUTQUARK_2x3GLUON";
        string TE2 = "MapsLQ/SET/TUTQUARK_1x2EXIT";

        // Written as 7 rows of 6 columns; the transpose at the end gives the [6, 7] shape that
        // matches TUTQUARK's cellsAcross of 6 and cellsDown of 7. --- marks cells covered by
        // larger pieces.
        ret =
            new string[,]{
                {TU0,TB,"---","---",EIN,"---"},
                {TL0,"---","---","---","---","---"},
                {TU,"---","---",TD,"---","---"},
                {"---","---","---","---","---","---"},
                {TO,"---","---",TD0,TG,"---"},
                {TE2,TT,"---","---","---","---"},
                {"---","---","---","---","---","---"},
        };

        printFlippedMaze(ret);

        string[,] ret2 = invertMatrixBecauseYouHaveTo(ret);
        return ret2;

    }

    /// <summary>
    /// Lays out a hand-built zone directly as [across, down]. Entrances go at the ends and 3x2
    /// slots fill the space between them; chooseAllXMLs later turns the slots into numbered files.
    /// Zone-specific pieces then overwrite chosen cells, and zones running up or left get their
    /// exits swapped.
    /// </summary>
    private string[,] createPuzzleMap(int w, int h, string dir)
    {
        bool[,] touched = new bool[w, h];
        string[,] ret = new string[w, h];
        if (dir.Equals("L") || dir.Equals("R"))
        {
            // Horizontal zones use rows 0 and 1: columns 0 and w-1 hold EMP above an entrance, and
            // 3x2 slots start at column 1 every three columns. Example: GLU1, with w of 11, gets
            // slots at 1, 4 and 7, the last covering up to column 9.
            ret[0, 0] = "EMP";
            ret[0, 1] = "E-L";
            ret[w - 1, 0] = "EMP";
            ret[w - 1, 1] = "E-R";
            // When w-2 is not a multiple of 3, the last slot's cover cells reach column w-1 and
            // overwrite the right entrance. LEP3, with w of 13, gets its last slot at 10 covering
            // column 12, and its zone block below then places its own exit.
            for (int i = 1; i < w - 1; i += 3)
            {
                ret[i, 0] = "3x2";
                ret[i + 1, 0] = "---"; ret[i + 2, 0] = "---";
                ret[i, 1] = "---"; ret[i + 1, 1] = "---"; ret[i + 2, 1] = "---";
            }
        }
        else
        {
            // Vertical zones use columns 0 to 2: E-T across the top row, E-B with two FUL cells
            // along the bottom row, and 3x2 slots every two rows down column 0. Example: GLU2,
            // with h of 8, gets slots at rows 1, 3 and 5.
            ret[0, 0] = "E-T"; ret[1, 0] = "---"; ret[2, 0] = "---";
            ret[0, h - 1] = "E-B"; ret[1, h - 1] = "FUL"; ret[2, h - 1] = "FUL";
            // For BOS4, with h of 9, the last slot starts at row 7 and its cover cells overwrite
            // the bottom row.
            for (int i = 1; i < h - 1; i += 2)
            {
                ret[0, i] = "3x2";
                ret[0, i + 1] = "---"; ret[1, i] = "---"; ret[1, i + 1] = "---"; ret[2, i] = "---"; ret[2, i + 1] = "---";
            }
        }

        // ENTX of 7 is the column of the BOS3 and LEP3 centre pieces. RIGHTX and RIGHTY are both
        // 0, so the GLU4 piece below goes to cell (0,0), which the GLU2 and GLU4 block then
        // overwrites.
        int ENTX = 7;
        int ENTY = 5;
        int RIGHTX = 0;
        int RIGHTY = 0;

        //ENTRANCES
        if (testMap.ZoneName.Equals("GLU4"))
        {
            ret[RIGHTX, RIGHTY] = "ENTRANCE_L_1x1";
        }
        if (testMap.ZoneName.Equals("BOS3"))
        {
            // BOS3_Higgs takes the slot at column 7 and the slot at column 10 becomes ---, so one
            // file covers both; the slots at 1, 4 and 13 stay numbered.
            ret[ENTX, 0] = "BOS3_Higgs"; ret[ENTX + 3, 0] = "---";
        }
        if (testMap.ZoneName.Equals("GLU1"))
        {
            ret[0, 1] = "GLU1_ENT_L_1x1";
        }
        if (testMap.ZoneName.Equals("GLU3"))
        {
            // GLU3_Caverns at (0,0) also covers (1,0), where the first 3x2 slot would start, and
            // (0,1), the E-L cell. The right edge gets GLU3_ENT_R_1x1 on row 1.
            ret[0, 0] = "GLU3_Caverns";
            ret[1, 0] = "---";
            ret[0, 1] = "---";
            ret[w - 1, 0] = "---";
            ret[w - 1, 1] = "GLU3_ENT_R_1x1";
        }
        // LEP1 and LEP2 keep E-L on the left and replace the right entrance with LEP_ENT_R_1x1.
        if (testMap.ZoneName.Equals("LEP1") || testMap.ZoneName.Equals("LEP2"))
        {
            ret[w - 1, 0] = "---";
            ret[w - 1, 1] = "LEP_ENT_R_1x1";
        }
        if (testMap.ZoneName.Equals("LEP3"))
        {
            // LEP3 puts its entrance at (0,0), covering (0,1), its exit at column 10 of row 0, and
            // LEP3_Thomson in the slot at column 7.
            ret[0, 0] = "LEP3_ENT_1x2"; ret[0, 1] = "---";
            ret[ENTX + 3, 0] = "LEP3_EXIT_1x2"; ret[w - 1, 1] = "---";
            ret[ENTX, 0] = "LEP3_Thomson";
        }
        // GLU2 and GLU4 get top and bottom entrance pieces named after the zone, such as
        // ENTRANCE_T_GLU2_3x1, each covering three cells.
        if (testMap.ZoneName.Equals("GLU2") || testMap.ZoneName.Equals("GLU4"))
        {
            ret[0, 0] = "ENTRANCE_T_" + testMap.ZoneName + "_3x1"; ret[1, 0] = "---"; ret[2, 0] = "---";
            ret[0, h - 1] = "ENTRANCE_B_" + testMap.ZoneName + "_3x1"; ret[1, h - 1] = "---"; ret[2, h - 1] = "---";
        }
        else if (testMap.ZoneName.Equals("BOS1"))
        {
            ret[0, 0] = "BOS1_ENT_1x2"; ret[0, 1] = "---";
            ret[w - 1, 0] = "BOS1_EXIT_1x2"; ret[w - 1, 1] = "---";
        }
        else if (testMap.ZoneName.Equals("BOS2"))
        {
            // BOS2 puts its exit piece on the top row and its entrance piece on the bottom row.
            ret[0, 0] = "BOS2_EXIT_3x1"; ret[1, 0] = "---"; ret[2, 0] = "---";
            ret[0, h - 1] = "BOS2_ENT_3x1"; ret[1, h - 1] = "---"; ret[2, h - 1] = "---";
        }
        else if (testMap.ZoneName.Equals("BOS3"))
        {
            ret[0, 0] = "BOS3_ENT_1x2"; ret[0, 1] = "---";
            ret[w - 1, 0] = "BOS3_EXIT_1x2"; ret[w - 1, 1] = "---";
        }
        else if (testMap.ZoneName.Equals("BOS4"))
        {
            // BOS4 replaces only the top entrance. Its bottom row is already --- from the last
            // slot, and BOS4_Leptons takes the slot at row h-2.
            ret[0, 0] = "BOS4_ENT_3x1"; ret[1, 0] = "---"; ret[2, 0] = "---";
            ret[0, h - 2] = "BOS4_Leptons"; ret[1, h - 2] = "---"; ret[2, h - 2] = "---";
        }

        // Zones running up or left swap their two exitDestinations, so the first RUNTIME exit
        // parsed gets the second listed zone. Example: GLU3 runs L and turns GLU2, GLU4 into GLU4,
        // GLU2.
        if (dir.Equals("U") || dir.Equals("L"))
        {
            testMap.exitDestinations = new string[] { testMap.exitDestinations[1], testMap.exitDestinations[0] };
        }
        return ret;
    }

    //Speed Map alternates pads with randomly chosen speed sections
    private string[,] createSpeedMap(int w, int h, string dir)
    {
        // Lays out a one-row speed zone of full resource paths. An entrance piece at each end
        // covers four cells, and between them come repeating groups of a pad, a randomly drawn
        // section and a --- cover cell. NUC2 has its own layout, with start pads and a checkpoint
        // in the middle.
        bool[,] touched = new bool[w, h];
        string[,] ret = new string[w, h];


        //STORE QUANTITIES
        int BOS11 = 5;
        // Draw ranges: pad numbers run from 0 to 4, B sections from 0 to 28 and L sections from 0
        // to 8, since Range with ints excludes its upper bound.
        int BOS21 = 29;
        int BOS12 = 9;


        //EX. 50 cells wide minus 2x,2 start area minus 24 vertical border cells -->23 to go.
        //That's 4x5 +3 = 23
        if (testMap.ZoneName.Equals("NUC2"))
        {

            // First half of NUC2: sections go at every second column from 4 up to w/2-5, each
            // followed by ---, with a one-in-three chance of an L section and B otherwise. With w
            // of 56 that is columns 4 to 22, ten sections.
            for (int i = 4; i < (w / 2) - 4; i += 2)
            {
                int RandNumber;
                string dir0;
                if (UnityEngine.Random.Range(0, 3) == 1)
                { RandNumber = UnityEngine.Random.Range(0, BOS12); dir0 = "L"; }
                else
                { RandNumber = UnityEngine.Random.Range(0, BOS21); dir0 = "B"; }

                // Numbers below 10 get the prefix 00 and others 0, giving three digits up to 99.
                if (RandNumber < 10)
                {
                    ret[i, 0] = "MapsLQ/SPEED/" + dir0 + "/00" + RandNumber;
                }
                else
                {
                    ret[i, 0] = "MapsLQ/SPEED/" + dir0 + "/0" + RandNumber;
                }

                ret[i + 1, 0] = "---";


            }
            // Three NUC2_START pads and then the checkpoint fill columns w/2-4 to w/2-1, which is
            // 24 to 27 for w of 56.
            ret[(w / 2) - 4, 0] = "MapsLQ/SPEED/PAD/NUC2_START"; ret[(w / 2) - 3, 0] = "MapsLQ/SPEED/PAD/NUC2_START"; ret[(w / 2) - 2, 0] = "MapsLQ/SPEED/PAD/NUC2_START";
            //NUKE
            ret[(w / 2) - 1, 0] = "MapsLQ/SPEED/CHECKPOINT";


            // The second half repeats pad, section, --- from column w/2. With w of 56 the groups
            // start at 28, 31 and so on up to 49, ending at column 51, right before the exit piece
            // at 52.
            for (int i = w / 2; i < w - 5; i += 3)
            {
                int RandNumber;
                string dir1;
                if (UnityEngine.Random.Range(0, 2) == 1)
                { RandNumber = UnityEngine.Random.Range(0, BOS21); dir1 = "B"; }
                else
                {
                    RandNumber = UnityEngine.Random.Range(0, BOS12); dir1 = "L";
                }

                ret[i, 0] = "MapsLQ/SPEED/PAD/" + testMap.ZoneName + "_00" + UnityEngine.Random.Range(0, BOS11);


                if (RandNumber < 10)
                {
                    ret[i + 1, 0] = "MapsLQ/SPEED/" + dir1 + "/00" + RandNumber;
                }
                else
                {
                    ret[i + 1, 0] = "MapsLQ/SPEED/" + dir1 + "/0" + RandNumber;
                }
                ret[i + 2, 0] = "---";
            }

        }
        else
        {


            int BOS2L = 8;
            int BOS2A = 10;
            string dirPut;
            int RandNumber;

            // Other zones fill groups of three from column 4 while i is below w-5. Example: LEP4,
            // with w of 32, gets groups at 4, 7 and so on up to 25, the last ending at column 27
            // right before the exit piece at 28; BOS5, with w of 44, ends at 39, before 40.
            for (int i = 4; i < w - 5; i += 3)
            {
                // Section folder: zones with direction A use A, numbered 0 to 9. Otherwise a coin
                // flip picks B; failing that, R zones use R, numbered 0 to 7, and all others use
                // L, numbered 0 to 8.
                if (testMap.mapDirection.Equals("A"))
                {
                    RandNumber = UnityEngine.Random.Range(0, BOS2A);
                    dirPut = "A";
                }
                else if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    RandNumber = UnityEngine.Random.Range(0, BOS21);
                    dirPut = "B";
                }
                else if (testMap.mapDirection.Equals("R"))
                {
                    RandNumber = UnityEngine.Random.Range(0, BOS2L);
                    dirPut = "R";
                }
                else
                {
                    RandNumber = UnityEngine.Random.Range(0, BOS12);
                    dirPut = "L";
                }


                // Pads are zone-specific files, MapsLQ/SPEED/PAD/<zone>_000 to _004.
                ret[i, 0] = "MapsLQ/SPEED/PAD/" + testMap.ZoneName + "_00" + UnityEngine.Random.Range(0, BOS11);

                if (RandNumber < 10)
                {
                    ret[i + 1, 0] = "MapsLQ/SPEED/" + dirPut + "/00" + RandNumber;
                }
                else
                {
                    ret[i + 1, 0] = "MapsLQ/SPEED/" + dirPut + "/0" + RandNumber;
                }
                ret[i + 2, 0] = "---";
            }
        }

        //entrances and exits:

        ret[0, 0] = "MapsLQ/SPEED/ENTRANCE_" + testMap.ZoneName + "_L";
        // The entrance pieces are written after the fill loops, so they win over any fill that
        // reached columns 0 to 3 or w-4 to w-1.
        ret[1, 0] = "---"; ret[2, 0] = "---"; ret[3, 0] = "---";
        ret[w - 4, 0] = "MapsLQ/SPEED/ENTRANCE_" + testMap.ZoneName + "_R";
        ret[w - 3, 0] = "---"; ret[w - 2, 0] = "---"; ret[w - 1, 0] = "---";

        return ret;
    }



    /// <summary>
    /// Sets the per-zone presentation and layout fields on testMap by zone name: tile style,
    /// background layers, colours, cell size, map folder and type, direction, exit destinations,
    /// NPC pieces, music and loading animation. mapFolder and mapType decide which generator
    /// CreateMapStorageInfo runs. A name matching no branch leaves testMap as a new MapStorageInfo
    /// holds it.
    /// </summary>
    public void setupBackgrounds(string zone)
    {
        if (zone.Equals("TUT1"))
        {
            testMap.tileStyle = "TUT";
            testMap.BG0Name = "TUT/BG_0";
            testMap.BG1Name = "TUT/BG_1";
            testMap.BG2Name = "TUT/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 27;
            testMap.cellsDown = 3;
            // A SET zone: mapType is the Resources path of one file covering all 27 by 3 cells.
            testMap.mapFolder = "SET";
            testMap.mapType = "MapsLQ/SET/TUT1_27x3";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "bored";

            testMap.music = "1_Tutorial";

        }
        else if (zone.Equals("TUT2"))
        {
            testMap.tileStyle = "TUT";
            testMap.BG0Name = "TUT/BG_0";
            testMap.BG1Name = "TUT/BG_1";
            testMap.BG2Name = "TUT/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 20;
            testMap.cellsDown = 3;
            testMap.mapFolder = "SET";
            testMap.mapType = "MapsLQ/SET/TUT2_20x3";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "bored";

            testMap.music = "1_Tutorial";
        }
        else if (zone.Equals("TUTQUARK"))
        {
            testMap.tileStyle = "BOX";
            testMap.BGColor = new Color(0.1f, 0.1f, 0.0f, 1.0f);
            testMap.BGTint = new Color(0.6f, 0.6f, 0.3f, 1.0f);
            testMap.TileColor = new Color(0.5f, 1f, 0.5f, 1.0f);
            testMap.BG0Name = null;
            testMap.BG1Name = null;
            testMap.BG2Name = null;
            testMap.MGName = "TUT/BG_WALL";
            testMap.FGName = null;
            testMap.cellsAcross = 6;
            testMap.cellsDown = 7;
            testMap.mapDirection = "L";
            // Folder QUARK with mapType QUA sends this zone to createQuarkPuzzleMap, whose fixed
            // layout is 6 by 7 cells, matching the sizes above.
            testMap.mapFolder = "QUARK";
            testMap.mapType = "QUA";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "crawl";

            testMap.music = "3_Gluons";

        }
        else if (zone.Equals("QPOND"))
        {
            testMap.tileStyle = "QUA";
            testMap.BG0Name = "QUA/BG_0";
            testMap.BG1Name = "QUA/BG_1";
            testMap.BG2Name = "QUA/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 4;
            testMap.cellsDown = 4;
            testMap.mapFolder = "SET";
            testMap.mapType = "MapsLQ/SET/QPOND_4x4";
            testMap.floorStyle = "QUA/QUA_FLOOR";
            testMap.mapDirection = "L";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "crawl";
            testMap.loadingFacingRight = false;

            testMap.music = "1_Tutorial";

        }
        else if (zone.Equals("ZTQ1"))
        {

            testMap.tileStyle = "ZOO";
            testMap.BG0Name = "ZOO/BG_0";
            testMap.BG1Name = "ZOO/BG_1";
            testMap.BG2Name = "QUA/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 10;
            testMap.cellsDown = 2;
            // RANDOM with folder GLU means chooseAllXMLs draws from the ZOO and GLU pools.
            // createSemiRandomMap replaces the 10 by 2 size with its 9 by 2 template, since the
            // fourth character is 1.
            testMap.mapFolder = "GLU";
            testMap.mapType = "RANDOM";
            testMap.mapDirection = "L";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            // Two entries, one per exit in parse order; createSemiRandomMap may swap them to match
            // the entrance layout.
            testMap.exitDestinations = new string[] { "QPOND", "ZOO" };
            // A set NPCStart turns off mirroring and, with direction L, puts this piece beside
            // E-R, which is then cleared.
            testMap.NPCStart = "ZTQ1_GellmannBoson";
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "run";
            testMap.loadingFacingRight = false;

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("ZOO"))
        {

            testMap.tileStyle = "ZOO";
            testMap.BG0Name = "ZOO/BG_0";
            testMap.BG1Name = "ZOO/BG_1";
            testMap.BG2Name = "ZOO/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 12;
            testMap.cellsDown = 3;
            testMap.mapDirection = "L";
            testMap.mapFolder = "SET";
            testMap.mapType = "MapsLQ/SET/ZOOHUB_12x3";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "idle2";
            testMap.loadingFacingRight = false;

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("ZTG1"))
        {
            testMap.BGColor = new Color(0.9f, 0.9f, 0.95f, 0.25f);
            testMap.tileStyle = "ZOO";
            testMap.BG0Name = "GLU/BG_1";
            testMap.BG1Name = "BG_CAGE";
            testMap.BG2Name = "ZOO/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 8;
            testMap.cellsDown = 8;
            // The 8 by 8 size here is replaced by the 9 by 2 template for the digit 1.
            testMap.mapFolder = "GLU";
            testMap.mapType = "RANDOM";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.dimDistanceLevel = 1;
            testMap.exitDestinations = new string[] { "ZOO", "ZTG2" };
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "run";

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("ZTG2"))
        {
            testMap.tileStyle = "ZOO";
            testMap.BGColor = new Color(0.9f, 0.9f, 0.95f, 0.5f);
            testMap.BG0Name = "GLU/BG_1";
            testMap.BG1Name = "BG_CAGE";
            testMap.BG2Name = "ZOO/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 8;
            testMap.cellsDown = 8;
            testMap.mapFolder = "GLU";
            testMap.mapType = "RANDOM";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.dimDistanceLevel = 2;
            testMap.exitDestinations = new string[] { "ZTG1", "ZTG3" };
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "run";

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("ZTG3"))
        {
            testMap.tileStyle = "ZOO";
            testMap.BG0Name = "GLU/BG_0";
            testMap.BG1Name = "GLU/BG_1";
            testMap.BG2Name = "GLU/FOG1";
            testMap.MGName = "BG_CAGE";
            testMap.FGName = null;
            testMap.cellsAcross = 8;
            testMap.cellsDown = 8;
            testMap.mapFolder = "GLU";
            testMap.mapType = "RANDOM";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.exitDestinations = new string[] { "ZTG2", "GLU1" };
            // NPCEnd with direction R puts ZTG3_Burton beside E-R, which createSemiRandomMap then
            // clears.
            testMap.NPCEnd = "ZTG3_Burton";
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "run";

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("GLU1"))
        {
            testMap.tileStyle = "GLU";
            testMap.TileColor = new Color(0f, 0.6f, 0.6f, 1.0f);
            testMap.BG0Name = "GLU/BG_0";
            testMap.BG1Name = "GLU/BG_1";
            testMap.BG2Name = "GLU/FOG1";
            testMap.MGName = null;
            testMap.FGName = "GLU/FOG2";
            testMap.cellsAcross = 11;
            testMap.cellsDown = 2;
            testMap.mapFolder = "GLU";
            // Not RANDOM, SPEED or QUA, so createPuzzleMap lays out 11 by 2 cells, and
            // chooseAllXMLs fills the slots from MapsLQ/GLU/GLU1_R/ using files 000 to 002.
            testMap.mapType = "GLU1_R";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.exitDestinations = new string[] { "ZTG3", "GLU2" };
            testMap.floorStyle = "GLU/GLU_FLOOR";
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "crouch";

            testMap.music = "3_Gluons";

        }
        else if (zone.Equals("GLU2"))
        {
            testMap.tileStyle = "GLU";
            testMap.TileColor = new Color(0f, 0.6f, 0.6f, 1.0f);
            testMap.BG0Name = "GLU/BG_0";
            testMap.BG1Name = "GLU/BG_1";
            testMap.BG2Name = "GLU/FOG1";
            testMap.MGName = null;
            testMap.FGName = "GLU/FOG2";
            testMap.cellsAcross = 3;
            testMap.cellsDown = 8;
            testMap.mapFolder = "GLU";
            // Direction D: createPuzzleMap uses the vertical layout and keeps exitDestinations in
            // the listed order.
            testMap.mapType = "GLU2_D";
            testMap.mapDirection = "D";
            testMap.addShadows = true;
            testMap.bgDrifts = true;
            testMap.exitDestinations = new string[] { "GLU1", "GLU3" };
            testMap.floorStyle = "GLU/GLU_FLOOR";
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "crawl";

            testMap.music = "3_Gluons";

        }
        else if (zone.Equals("GLU3"))
        {
            testMap.tileStyle = "GLU";
            testMap.TileColor = new Color(0f, 0.6f, 0.6f, 1.0f);
            testMap.BGColor = new Color(0.7f, 0.7f, 0.7f, 1.0f);
            testMap.BG0Name = "GLU/BG_0";
            testMap.BG1Name = "GLU/BG_1";
            testMap.BG2Name = "GLU/FOG1";
            testMap.MGName = null;
            testMap.FGName = "GLU/FOG2";
            testMap.cellsAcross = 11;
            testMap.cellsDown = 2;
            testMap.mapFolder = "GLU";
            testMap.mapType = "GLU3_L";
            testMap.mapDirection = "L";
            testMap.addShadows = true;
            testMap.bgDrifts = true;
            testMap.exitDestinations = new string[] { "GLU2", "GLU4" };
            testMap.floorStyle = "GLU/GLU_FLOOR";
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";
            testMap.loadingFacingRight = false;

            testMap.music = "3_Gluons";

        }
        else if (zone.Equals("GLU4"))
        {
            testMap.tileStyle = "GLU";
            testMap.TileColor = new Color(0f, 0.6f, 0.6f, 1.0f);
            testMap.BG0Name = "GLU/BG_0";
            testMap.BG1Name = "GLU/BG_1";
            testMap.BG2Name = "GLU/FOG1";
            testMap.MGName = null;
            testMap.FGName = "GLU/FOG2";
            testMap.cellsAcross = 3;
            testMap.cellsDown = 8;
            testMap.mapFolder = "GLU";
            // Direction U: the vertical layout, with exitDestinations swapped to ZTG3, GLU3.
            testMap.mapType = "GLU4_U";
            testMap.mapDirection = "U";
            testMap.addShadows = true;
            testMap.bgDrifts = true;
            testMap.exitDestinations = new string[] { "GLU3", "ZTG3" };
            testMap.floorStyle = "GLU/GLU_FLOOR";
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";
            testMap.loadingFacingRight = false;

            testMap.music = "3_Gluons";

        }
        else if (zone.Equals("ZTL1"))
        {
            testMap.tileStyle = "ZOO";
            testMap.BG0Name = "LEP/BG_0";
            testMap.BG1Name = "BG_CAGE";
            testMap.BG2Name = "ZOO/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 8;
            testMap.cellsDown = 8;
            testMap.mapFolder = "LEP";
            testMap.mapType = "RANDOM";
            testMap.mapDirection = "L";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.dimDistanceLevel = 1;
            testMap.exitDestinations = new string[] { "ZOO", "ZTL2" };
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "crawl";
            testMap.loadingFacingRight = false;

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("ZTL2"))
        {
            testMap.tileStyle = "ZOO";
            testMap.BG0Name = "LEP/BG_1";
            testMap.BG1Name = "BG_CAGE";
            testMap.BG2Name = "ZOO/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 8;
            testMap.cellsDown = 8;
            testMap.mapFolder = "LEP";
            testMap.mapType = "RANDOM";
            testMap.mapDirection = "L";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.dimDistanceLevel = 2;
            testMap.exitDestinations = new string[] { "ZTL1", "ZTL3" };
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "run";
            testMap.loadingFacingRight = false;

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("ZTL3"))
        {
            testMap.tileStyle = "ZOO";
            testMap.BG0Name = "LEP/BG_0";
            testMap.BG1Name = "LEP/BG_1";
            testMap.BG2Name = "LEP/BG_2";
            testMap.MGName = "BG_CAGE";
            testMap.FGName = null;
            testMap.cellsAcross = 8;
            testMap.cellsDown = 8;
            testMap.mapFolder = "LEP";
            testMap.mapType = "RANDOM";
            testMap.mapDirection = "L";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.exitDestinations = new string[] { "ZTL2", "LEP1" };
            // NPCEnd with direction L puts ZTL3_Frank in the left slot, which then replaces E-L.
            testMap.NPCEnd = "ZTL3_Frank";
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "run";
            testMap.loadingFacingRight = false;

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("LEP1"))
        {
            testMap.tileStyle = "LEP";
            testMap.BG0Name = "LEP/BG_0";
            testMap.BG1Name = "LEP/BG_1";
            testMap.BG2Name = "LEP/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 11;
            testMap.cellsDown = 2;
            testMap.mapFolder = "LEP";
            // chooseAllXMLs fixes LEP1's file order to 001, 002, 000 in this folder.
            testMap.mapType = "LEP1_L";
            testMap.mapDirection = "L";
            testMap.addShadows = true;
            testMap.bgDrifts = true;
            testMap.exitDestinations = new string[] { "ZTL3", "LEP2" };
            testMap.floorStyle = "LEP/LEP_FLOOR";
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "crawl";
            testMap.loadingFacingRight = false;
            testMap.music = "4_Leptons";

        }
        else if (zone.Equals("LEP2"))
        {
            testMap.tileStyle = "LEP";
            testMap.BG0Name = "LEP/BG_0";
            testMap.BG1Name = "LEP/BG_1";
            testMap.BG2Name = "LEP/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 11;
            testMap.cellsDown = 2;
            testMap.mapFolder = "LEP";
            // Shares LEP1_L with LEP1; chooseAllXMLs adds 3 to LEP2's numbers, so this zone uses
            // files 003 to 005.
            testMap.mapType = "LEP1_L";
            testMap.mapDirection = "L";
            testMap.addShadows = true;
            testMap.bgDrifts = true;
            testMap.exitDestinations = new string[] { "LEP1", "LEP3" };
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "crawl";
            testMap.loadingFacingRight = false;

            testMap.music = "4_Leptons";

        }
        else if (zone.Equals("LEP3"))
        {
            testMap.tileStyle = "LEP";
            testMap.BG0Name = "LEP/BG_0";
            testMap.BG1Name = "LEP/BG_1";
            testMap.BG2Name = "LEP/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 13;
            testMap.cellsDown = 2;
            testMap.mapFolder = "LEP";
            testMap.mapType = "LEP3_R";
            testMap.mapDirection = "R";
            testMap.addShadows = true;
            testMap.bgDrifts = true;
            testMap.exitDestinations = new string[] { "LEP2", "LEP4" };
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "crawl";
            testMap.loadingFacingRight = false;

            testMap.music = "4_Leptons";

        }
        else if (zone.Equals("LEP4"))
        {
            testMap.tileStyle = "LEP";
            testMap.BG0Name = "LEP/BG_0";
            testMap.BG1Name = "LEP/BG_1";
            testMap.BG2Name = "LEP/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 32;
            testMap.cellsDown = 1;
            // SPEED folder and type: createSpeedMap builds 32 cells in one row, and chooseAllXMLs
            // is skipped.
            testMap.mapFolder = "SPEED";
            testMap.mapType = "SPEED";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.exitDestinations = new string[] { "LEP3", "ZTL3" };
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "roll";
            testMap.loadingFacingRight = true;

            testMap.music = "3_Gluons";
            testMap.chase = "TAUON";

        }
        else if (zone.Equals("ZTB1"))
        {
            testMap.tileStyle = "ZOO";
            testMap.BG0Name = "BOS/BG_1";
            testMap.BG1Name = "BG_CAGE";
            testMap.BG2Name = "ZOO/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 8;
            testMap.cellsDown = 8;
            testMap.mapFolder = "BOS";
            testMap.mapType = "RANDOM";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.dimDistanceLevel = 1;
            testMap.exitDestinations = new string[] { "ZOO", "ZTB2" };
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "run";

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("ZTB2"))
        {
            testMap.tileStyle = "ZOO";
            testMap.BG0Name = "BOS/BG_0";
            testMap.BG1Name = "BOS/BG_2";
            testMap.BG2Name = "BG_CAGE";
            testMap.MGName = "ZOO/BG_1";
            testMap.FGName = null;
            testMap.cellsAcross = 8;
            testMap.cellsDown = 8;
            testMap.mapFolder = "BOS";
            testMap.mapType = "RANDOM";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.dimDistanceLevel = 2;
            testMap.exitDestinations = new string[] { "ZTB1", "ZTB3" };
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "run";

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("ZTB3"))
        {
            testMap.tileStyle = "ZOO";
            testMap.BG0Name = "BOS/BG_0";
            testMap.BG1Name = "BOS/BG_1";
            testMap.BG2Name = "BOS/BG_2";
            testMap.MGName = "BG_CAGE";
            testMap.FGName = null;
            testMap.cellsAcross = 8;
            testMap.cellsDown = 8;
            testMap.mapFolder = "BOS";
            testMap.mapDirection = "L";
            testMap.mapType = "RANDOM";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.exitDestinations = new string[] { "ZTB2", "BOS1" };
            // The ZTB3_Daldarex3x2 piece turns off flipping in createSemiRandomMap, which then
            // places it at the top left instead of beside E-L.
            testMap.NPCEnd = "ZTB3_Daldarex3x2";
            testMap.floorStyle = "TheBox/BOX_FloorTile";
            testMap.partOfThePromenade = true;
            testMap.loadingAnim = "run";

            testMap.music = "2_Zoo";

        }
        else if (zone.Equals("BOS1"))
        {
            testMap.tileStyle = "BOS";
            testMap.borderStyle = "BOS/BG_HAIR";
            testMap.BG0Name = "BOS/BG_0";
            testMap.BG1Name = "BOS/BG_1";
            testMap.BG2Name = null;
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 11;
            testMap.cellsDown = 2;
            testMap.mapFolder = "BOS";
            testMap.mapType = "BOS1_R";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.exitDestinations = new string[] { "ZTB3", "BOS2" };
            testMap.floorStyle = "BOS/BOS_FLOOR";
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "dance2";


            testMap.music = "5_Bosons";

        }
        else if (zone.Equals("BOS2"))
        {
            testMap.tileStyle = "BOS";
            testMap.BG0Name = "BOS/BG_0";
            testMap.BG1Name = "BOS/BG_1";
            testMap.BG2Name = "BOS/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 3;
            testMap.cellsDown = 8;
            testMap.mapFolder = "BOS";
            // Direction U, so createPuzzleMap swaps BOS1, BOS3 into BOS3, BOS1.
            testMap.mapType = "BOS2_U";
            testMap.mapDirection = "U";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.exitDestinations = new string[] { "BOS1", "BOS3" };
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "jump";

            testMap.music = "5_Bosons";

        }
        else if (zone.Equals("BOS3"))
        {
            testMap.tileStyle = "BOS";
            testMap.BG0Name = "BOS/BG_0";
            testMap.BG1Name = "BOS/BG_1";
            testMap.BG2Name = "BOS/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 17;
            testMap.cellsDown = 2;
            testMap.mapFolder = "BOS";
            testMap.mapType = "BOS3_R";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.exitDestinations = new string[] { "BOS2", "BOS4" };
            testMap.floorStyle = "BOS/BOS_FLOORHIGGS";
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";


            testMap.music = "5_Bosons";

        }
        else if (zone.Equals("BOS4"))
        {
            testMap.tileStyle = "BOS";
            testMap.BG0Name = "BOS/BG_0";
            testMap.BG1Name = "BOS/BG_1";
            testMap.BG2Name = "BOS/BG_2";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 3;
            testMap.cellsDown = 9;
            testMap.mapFolder = "BOS";
            testMap.mapType = "BOS4_D";
            testMap.mapDirection = "D";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.exitDestinations = new string[] { "BOS3", "BOS5" };
            testMap.floorStyle = "BOS/BOS_FLOOR";
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";


            testMap.music = "5_Bosons";

        }
        else if (zone.Equals("BOS5"))
        {
            testMap.tileStyle = "BOS";
            testMap.borderStyle = "BOS/BG_HAIR";
            testMap.BG0Name = "BOS/BG_0";
            testMap.BG1Name = "BOS/BG_1";
            testMap.BG2Name = "BOS/BG_2";
            testMap.MGName = "BOS/BG_BOSCAVEBLACK";
            testMap.FGName = null;
            // 44 cells in one row; with direction L, createSpeedMap uses L sections whenever its
            // coin flip does not pick B.
            testMap.cellsAcross = 44;
            testMap.cellsDown = 1;
            testMap.mapFolder = "SPEED";
            testMap.mapType = "SPEED";
            testMap.mapDirection = "L";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.exitDestinations = new string[] { "BOS4", "ZTB3" };
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "crawl";
            testMap.loadingFacingRight = false;


            testMap.music = "3_Gluons";
            testMap.chase = "BOSON";

        }
        else if (zone.Equals("NUC1"))
        {
            testMap.tileStyle = "BOX";
            testMap.TileColor = new Color(0.7f, 0.35f, 0.7f, 1.0f);
            testMap.BG0Name = null;
            testMap.BG1Name = null;
            testMap.BG2Name = null;
            testMap.MGName = "NUC/BG_HALL";
            testMap.FGName = null;
            testMap.cellsAcross = 23;
            testMap.cellsDown = 3;
            testMap.mapFolder = "SET";
            testMap.mapType = "MapsLQ/SET/NUC1_23x3";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";

            testMap.music = "6_Nucleus";

        }
        else if (zone.Equals("NUC1A"))
        {
            testMap.tileStyle = "BOX";
            testMap.TileColor = new Color(0.7f, 0.35f, 0.7f, 1.0f);
            testMap.BG0Name = null;
            testMap.BG1Name = null;
            testMap.BG2Name = null;
            testMap.MGName = "NUC/BG_HALL";
            testMap.FGName = null;
            testMap.cellsAcross = 23;
            testMap.cellsDown = 3;
            testMap.mapFolder = "SET";
            // Same settings as NUC1 apart from the SET file.
            testMap.mapType = "MapsLQ/SET/NUC1_23x3_NOANTI";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";

            testMap.music = "6_Nucleus";

        }
        else if (zone.Equals("NUC1B"))
        {
            testMap.tileStyle = "BOX";
            testMap.TileColor = new Color(0.7f, 0.35f, 0.7f, 1.0f);
            testMap.BG0Name = null;
            testMap.BG1Name = null;
            testMap.BG2Name = null;
            testMap.MGName = "NUC/BG_HALL";
            testMap.FGName = null;
            testMap.cellsAcross = 23;
            testMap.cellsDown = 3;
            testMap.mapFolder = "SET";
            testMap.mapType = "MapsLQ/SET/NUC1_23x3_NOBRICKS";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";

            testMap.music = "6_Nucleus";

        }
        else if (zone.Equals("NUC1C"))
        {
            testMap.tileStyle = "BOX";
            testMap.TileColor = new Color(0.7f, 0.35f, 0.7f, 1.0f);
            testMap.BG0Name = null;
            testMap.BG1Name = null;
            testMap.BG2Name = null;
            testMap.MGName = "NUC/BG_HALL";
            testMap.FGName = null;
            testMap.cellsAcross = 23;
            testMap.cellsDown = 3;
            testMap.mapFolder = "SET";
            testMap.mapType = "MapsLQ/SET/NUC1_23x3_NOBAQ";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";

            testMap.music = "6_Nucleus";

        }
        else if (zone.Equals("NUC1D"))
        {
            testMap.tileStyle = "BOX";
            testMap.TileColor = new Color(0.7f, 0.35f, 0.7f, 1.0f);
            testMap.BG0Name = null;
            testMap.BG1Name = null;
            testMap.BG2Name = null;
            testMap.MGName = "NUC/BG_HALL";
            testMap.FGName = null;
            testMap.cellsAcross = 23;
            testMap.cellsDown = 3;
            testMap.mapFolder = "SET";
            testMap.mapType = "MapsLQ/SET/NUC1_23x3_NOTHING";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";

            testMap.music = "6_Nucleus";

        }
        else if (zone.Equals("NUC1E"))
        {
            testMap.tileStyle = "BOX";
            testMap.TileColor = new Color(0.7f, 0.35f, 0.7f, 1.0f);
            testMap.BG0Name = null;
            testMap.BG1Name = null;
            testMap.BG2Name = null;
            testMap.MGName = "NUC/BG_HALL";
            testMap.FGName = null;
            testMap.cellsAcross = 15;
            testMap.cellsDown = 3;
            testMap.mapFolder = "SET";
            testMap.mapType = "MapsLQ/SET/NUC1_15x3";
            testMap.mapDirection = "R";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";

            testMap.music = "6_Nucleus";


        }
        else if (zone.Equals("NUC2"))
        {
            testMap.tileStyle = "BOX";
            testMap.TileColor = new Color(0.7f, 0.35f, 0.7f, 1.0f);
            testMap.BG0Name = null;
            testMap.BG1Name = null;
            testMap.BG2Name = null;
            testMap.MGName = "NUC/BG_HALL";
            testMap.FGName = null;
            // The zone name NUC2 triggers createSpeedMap's split layout, with start pads and a
            // checkpoint in the middle of the 56 cells.
            testMap.cellsAcross = 56;
            testMap.cellsDown = 1;
            testMap.mapFolder = "SPEED";
            testMap.mapType = "SPEED";
            testMap.mapDirection = "L";
            testMap.addShadows = false;
            testMap.bgDrifts = false;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "run";
            testMap.loadingFacingRight = false;

            testMap.music = "7_Strangelets";
            testMap.chase = "STRANGELETS";

        }
        else if (zone.Equals("NUC3"))
        {
            testMap.tileStyle = "GLU";
            testMap.TileColor = Color.black;
            testMap.BG0Name = "STR/STR_BG_0";
            testMap.BG1Name = "STR/STR_BG_1";
            testMap.BG2Name = "STR/STR_BG_1";
            testMap.MGName = null;
            testMap.FGName = null;
            testMap.cellsAcross = 4;
            testMap.cellsDown = 4;
            // Reuses the QPOND file, and this branch sets no mapDirection.
            testMap.mapFolder = "SET";
            testMap.mapType = "MapsLQ/SET/QPOND_4x4";
            testMap.addShadows = false;
            testMap.bgDrifts = true;
            testMap.partOfThePromenade = false;
            testMap.loadingAnim = "woson";
            testMap.loadingFacingRight = false;

            testMap.music = "8_Rodeo";

        }

    }


}
