/*
 * Data holder for one zone: background layers and their scales, tile styles, map layout, enemy and
 * quark spawn data, start points, exits, checkpoints, NPCs and a task. It has no behaviour of its
 * own. MapCache.resetEnemies passes the entry at globals.currentMapStorageInfoIndex to TileMap's
 * enemy and quark population methods.
 */
using UnityEngine;

public class MapStorageInfo
{
	#region ZONES
	#region MAP INFO
	/// <summary>
	/// Fields without initialisers start at zero, false or null, so every array stays null until
	/// assigned.
	/// </summary>
	public string ZoneName;
	#endregion
	#region BACKGROUND INFO
	public string BG0Name;
	public string BG1Name;
	public string BG2Name;
	public string MGName;
	public string FGName;
	public Color BGColor;
	/// <summary>
	/// Tints default to white, and startCamera defaults to the origin.
	/// </summary>
	public Color BGTint = Color.white;
	public Color TileColor = Color.white;
	public string music;
	public string loadingAnim;
	public bool loadingFacingRight = true;
	public Vector3 startCamera = Vector3.zero;
	#endregion
	#region BACKGROUND XML INFO
	public bool partOfThePromenade;
	public string chase;
	public bool bgDrifts;
	public bool addShadows;
	/// <summary>
	/// Layer scales default to 1, floorHeight defaults to 256 and ceilingOpen defaults to true.
	/// </summary>
	public float BG0Scale = 1;
	public float BG1Scale = 1;
	public float BG2Scale = 1;
	public float MGScale = 1;
	public float FGScale = 1;
	public float floorHeight = 256;
	public bool ceilingOpen = true;
	#endregion
	#region TILE INFO
	public int dimDistanceLevel;
	//these are the styles - loaded from 0-7...
	public string tileStyle;
	public string borderStyle;
	public string floorStyle;
	public string wallStyle;
	public string ceilingStyle;
	#endregion
	#region MAP Layout
	public string mapFolder;
	public string mapType;
	public string mapDirection;
	public string[] mapNameLayout;
	public int cellsAcross;
	public int cellsDown;
	public string[] realMapLayout;
	#endregion
	#region ENEMIES
	public globals.enemyTypes[] eType;
	public Vector2[] eVect;
	public int totalNumberOfEnemies;
	#endregion
	#region QUARKS
	public globals.quarkTypes[] qType;
	public Vector2[] qVect;
	public int totalNumberOfQuarks;
	#endregion		
	#region SPAWN INFO
	public int spawnCount;//which starting location shoud Schrodinger's cat start at?
	public Vector2[] sCatStartPositions;
	#endregion
	#region EXIT INFO
	public int exitCount;
	public Vector2[] exitPositions;//of length exitCount
	public string[] exitDestinations;//same length - but a string of CELL NUMBERS: eg 51
	#endregion
	#region CHECKPOINT INFO
	public int checkpointCount;
	public Vector2[] checkpointPositions;
	#endregion
	#region NPC INFO
	public int NPCCount;
	public Vector2[] NPCStartPositions;
	public string[] NPCName;
	public string NPCStart;
	public string NPCEnd;
	#endregion
	#region TASKS
	public string taskName;
	public Vector2 taskPosition;
	public int taskNumber;
	#endregion
	#endregion
}
