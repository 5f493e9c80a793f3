/*
 * Records changes made to a map during play and later replays or undoes them on a TileMap. Enemy
 * and quark removals go into cache; tile changes go into tileTo, one entry per tile index.
 * loadCache passes every recorded quark and enemy to the map's spawn calls. resetMap rebuilds the
 * changed tiles and then empties tileTo, while resetEnemies destroys and repopulates every enemy
 * and quark from the current map storage info and then empties cache.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MapChange
{
	public enum changeOb
	{
		enemy,
		quark,
		tile
	}
	
	public int changeInt;
	public changeOb thisChange;
	public globals.quarkTypes quarkType;
	public globals.enemyTypes enemyType;
	public Vector3 position;
	/// <summary>
	/// Holds the x and y of the tile in tileArray; resetMap casts each component to int to index
	/// it.
	/// </summary>
	public Vector2 tileIndex;
	/// <summary>
	/// resetMap compares this value with 1 to decide whether reactivating the old tile is enough.
	/// </summary>
	public int tileWas;
	public int tileIs;
	
	public int quarkIndex;
	public int enemyIndex;
}


public class MapCache : Component 
{
	/// <summary>
	/// Only enemy and quark entries are added here; tile entries go to tileTo, so each reset method
	/// clears just one list.
	/// </summary>
	public List<MapChange> cache = new List<MapChange>();
	public List<MapChange> tileTo = new List<MapChange>();
	
	
	#region CACHE FUNCTIONS
	
	/// <summary>
	/// Swaps both lists for new empty ones, so every recorded change is dropped rather than reset
	/// on the map.
	/// </summary>
	public void clearAllCaches()
	{
		cache = new List<MapChange>();
		tileTo = new List<MapChange>();
		
		Debug.Log ("==================================== CLEARING ALL CACHES =============");
	}
	
	public void clearCache()//now only used for transition zone.//use for leaving an entire map.
	{
		cache = new List<MapChange>();
		tileTo = new List<MapChange>();
		
		Debug.Log ("==================================== CLEARING TEMP CACHE =============");
	}
	#region ADD TO CACHE
	#region REMOVE ENEMIES
	public void removeEnemy(Vector3 pos, globals.enemyTypes type, int index)//in cache and not in non-cache
	{
		MapChange mc = new MapChange();
		mc.thisChange = MapChange.changeOb.enemy;
		mc.position = pos;
		mc.enemyType = type;
		mc.enemyIndex = index;
		cache.Add(mc);
		Debug.Log ("============ TEMP Removing enemy from map: " + mc.enemyType + " "+ mc.enemyIndex);
		printCache();
	}
	#endregion
	#region REMOVE QUARKS
	//ALL QUARKS SHOULD ALSO BE ISINCACHE WHICH ARE A-QUARKS ANYWAY
	public void removeQuark(Vector3 pos, globals.quarkTypes type, int index)//in cache and not in non-cache
	{
		MapChange mc = new MapChange();
		mc.thisChange = MapChange.changeOb.quark;
		mc.position = pos;
		mc.quarkType = type;
		mc.quarkIndex = index;
		cache.Add(mc);
		Debug.Log ("============ TEMP Removing quark from map: " + mc.quarkType + " "+ mc.quarkIndex);
		printCache();
	}
	#endregion
	#region CHANGE TILE
	public void changeTile(Vector3 pos, int tw, int ti, Vector2 tileIndex)//really there won't be tiles that are in cache and NOT in non-cache since one dictates the other - but we'll test/cache them like that anyway
	{
		//Want to find ones that are already changed - and update it
		for(int i=0;i<tileTo.Count;i++)
		{
			// Vector2.Equals compares exactly. If tile (3,4) changes from 0 to 2 and then from 2
			// to 5, this keeps one entry with tileWas=0 and tileIs=5, so the first original value
			// survives for resetMap.
			if(tileTo[i].tileIndex.Equals(tileIndex))
			{
				tileTo[i].tileIs = ti;
				return;
			}
		}
		
		MapChange mc = new MapChange();
		mc.thisChange = MapChange.changeOb.tile;
		mc.position = pos;
		mc.tileWas = tw;
		mc.tileIs = ti;
		mc.tileIndex = tileIndex;
		tileTo.Add(mc);
		Debug.Log ("============ TEMP CHANGING TILE =============" + tw + " to " + ti + " index=" + tileIndex);
		printCache();
	}
	#endregion
	#endregion
	
	#region LOAD CACHE
	public void loadCache(TileMap map)
	{
		foreach(MapChange change in cache)
		{
			if(change.thisChange.Equals(MapChange.changeOb.quark))
			{
				// The integer value of quarkType indexes this four-entry array, so 0 gives DownQ,
				// 1 TopQ, 2 BottomQ and 3 UpQ; values above 3 have no entry.
				map.spawnCollectibleQuark(new int[]{globals.DownQ, globals.TopQ, globals.BottomQ, globals.UpQ}[(int)change.quarkType],change.position,true);
			}
			if(change.thisChange.Equals(MapChange.changeOb.enemy))
			{
				map.spawnEnemy(change.position,change.enemyType);
			}
		}
	}
	#endregion
	#region resetMap
	public void resetMap(TileMap map)
	{
		printCache();
		foreach(MapChange change in tileTo)
		{
			if(change.thisChange == MapChange.changeOb.tile)
			{
				int x = (int)change.tileIndex.x;
				int y = (int)change.tileIndex.y;
				// Null slots are skipped, and their entries are still lost when tileTo is cleared
				// at the end.
				if(map.tileArray[x,y]!=null)
				{
					// An inactive tile whose original value isn't 1 is just switched back on. Any
					// other tile is destroyed and replaced by a new full tile at the same
					// position.
					if(!map.tileArray[x,y].activeSelf && change.tileWas!=1)
					{
						map.tileArray[x,y].SetActive(true);
						Debug.Log ("Setting (" + x + "," + y + ") to active... mc.tileIs=" + change.tileIs+ " back to "+change.tileWas);
					}
					else
					{
						Vector3 pos = map.tileArray[x,y].transform.position;
						Debug.Log ("Destroying what was in (" + x + "," + y + ")");
						Object.Destroy(map.tileArray[x,y]);
						// The integer Random.Range excludes its maximum, so this gives 0 to 7.
						// Choice 0 keeps pool_SquareTile8, which makes each of the eight variants
						// equally likely.
						int tileChoice = Random.Range(0,8);
						GameObject tileType = map.pool_SquareTile8;
						if(tileChoice==1)
							tileType = map.pool_SquareTile1;
						if(tileChoice==2)
							tileType = map.pool_SquareTile2;
						if(tileChoice==3)
							tileType = map.pool_SquareTile3;
						if(tileChoice==4)
							tileType = map.pool_SquareTile4;
						if(tileChoice==5)
							tileType = map.pool_SquareTile5;
						if(tileChoice==6)
							tileType = map.pool_SquareTile6;
						if(tileChoice==7)
							tileType = map.pool_SquareTile7;
						map.tileArray[x,y] = (GameObject)Object.Instantiate(tileType, pos, Quaternion.identity);
						map.tileArray[x,y].SetActive(true);
						map.tileArray[x,y].GetComponent<IndividualTile>().xPos = x;
						map.tileArray[x,y].GetComponent<IndividualTile>().yPos = y;
						map.tileArray[x,y].GetComponent<IndividualTile>().fullTile = true;
						// The parent must be a scene object named "Level", which GameObject.Find
						// looks up by name.
						map.tileArray[x,y].transform.parent = GameObject.Find("Level").transform;
						Debug.Log ("Setting (" + x + "," + y + ") to active... mc.tileIs=" + change.tileIs+ " back to "+change.tileWas);
					}
				}
			}
		}
		// Cleared after the loop, so calling this twice in a row does nothing the second time.
		tileTo = new List<MapChange>();
	}
	#endregion
	#region resetEnemies
	public void resetEnemies(TileMap map)
	{
		Debug.Log ("reseting enemies");
		Transform parentTransform = GameObject.Find ("Level").transform;
        // Null slots are skipped, so partly filled arrays are fine.
        for(int i=0;i<globals.totalNumberOfEnemies;i++)
        {
            if (globals.enemiesArray[i] != null)
			{
                Object.Destroy(globals.enemiesArray[i]);
			}
        }
        for(int i=0;i<globals.totalNumberOfQuarks;i++)
        {
            if (globals.quarksArray[i] != null)
			{
                Object.Destroy(globals.quarksArray[i]);
			}
        }
		// Level values are reset first; then enemies and quarks are repopulated from the current
		// map storage info, and only after that is ignoreQuarkCollisions(0) called on the new
		// objects.
		globals.resetLQLevelValues();
		map.populateEnemiesLQ(parentTransform,globals.mapStorageInfos[globals.currentMapStorageInfoIndex]);
		map.populateQuarksLQ(parentTransform,globals.mapStorageInfos[globals.currentMapStorageInfoIndex]);
        map.ignoreQuarkCollisions(0);
		// After a full repopulation, the recorded removals no longer describe the map, so
		// loadCache would otherwise respawn them again.
		cache = new List<MapChange>();
	}
	#endregion
	#endregion
	#region TOOLS
	
	/// <summary>
	/// The body is empty, so the calls after each recorded change have no effect.
	/// </summary>
	private void printCache()
	{
	}
	
	#endregion
}

public enum MapCacheType
{
	REMOVE = 0
}

public enum MapCacheLayer
{
	ONE = 1
}
