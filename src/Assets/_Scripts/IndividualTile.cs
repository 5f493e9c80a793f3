/*
 * Breaks a map tile into flying debris and forwards explosion requests to the level's tile script.
 * Start caches the parent object's TileCreationScript and its TileMap. DestroyTile reads that
 * TileMap for the debris prefabs and spawns a random number of pieces, giving each an impulse, a
 * spin and a random size. It then deactivates the tile itself. explodeTile passes the tile's grid
 * coordinates xPos and yPos on to TileCreationScript.explodeTile.
 */
using UnityEngine;
using System;

public class IndividualTile : MonoBehaviour 
{
	int x;
	int y;
	
	/// <summary>
	/// Base vertical impulse for each debris piece, before a random offset of up to
	/// embTileYMaxAdjustment either way is added.
	/// </summary>
	public int embTileYBaseValue;
	
	public int xPos;
	public int yPos;
	
	public int embossedTilesPerBreak;
	public int embTilesMinPerBreak = 1;
	public int embTilesMaxPerBreak = 5;
	
	public int embChoice;
	public int embTileYMaxAdjustment = 1500;
	public int embTileXMaxAdjustment = 1000;
	public int embTileMinTorque = -10000;
	public int embTileMaxTorque = 10000;
	
	float randomScale;
	public float embTileMinScale = 0.5f;
	public float embTileMaxScale = 1.0f;
	
	public TileMap tMap;
	public TileCreationScript tileScript;
	
	public int type;
	public bool fullTile;
	public bool noParent;
	
	GameObject map;
	GameObject tempGO;
	IndividualTile tempTile;
	Vector3 tempTileVect;

		
	public void Start()
	{
		map = transform.parent.gameObject;
		tileScript = map.GetComponent<TileCreationScript>();
		tMap = tileScript.map;
	}

	
	public void Update()
	{
		
	}
	
	public void DestroyTile()
	{
		// If the tile is not directly under the Level object, it is moved under Level's
		// TileCreationScript and its map references are reloaded from there, so the debris pools
		// below come from Level's map.
		if(!transform.parent.Equals(GameObject.Find("Level").transform))
		{
			map = GameObject.Find("Level");
			tileScript = map.GetComponent<TileCreationScript>();
			tMap = tileScript.map;
			transform.parent = tileScript.transform;
			Debug.Log("-----=-=-=-=-=- TILE had no parent =-=-=-=-=-=-=-=-=-=------ ");
		}
		
	    // Integer Random.Range excludes its upper bound, hence the +1: with the defaults 1 and 5
	    // this gives 1 to 5 pieces.
	    embossedTilesPerBreak = UnityEngine.Random.Range( embTilesMinPerBreak, embTilesMaxPerBreak+1 );
	    for(int i=0; i<embossedTilesPerBreak;i++)
	    {
	    	// Range(1,9) yields 1 to 8: choices 1 to 6 pick the matching pool, 7 uses pool_emb2
	    	// and 8 uses pool_emb1.
	    	embChoice = UnityEngine.Random.Range(1,9);
	     	GameObject tempGO;
			if(embChoice==1)
		    	tempGO = Instantiate(tMap.pool_emb1, transform.position+UnityEngine.Random.insideUnitSphere, transform.rotation ) as GameObject;
			else if(embChoice==2)
		    	tempGO = Instantiate(tMap.pool_emb2, transform.position+UnityEngine.Random.insideUnitSphere, transform.rotation ) as GameObject;
			else if(embChoice==3)
		    	tempGO = Instantiate(tMap.pool_emb3, transform.position+UnityEngine.Random.insideUnitSphere, transform.rotation ) as GameObject;
			else if(embChoice==4)
		    	tempGO = Instantiate(tMap.pool_emb4, transform.position+UnityEngine.Random.insideUnitSphere, transform.rotation ) as GameObject;
			else if(embChoice==5)
		    	tempGO = Instantiate(tMap.pool_emb5, transform.position+UnityEngine.Random.insideUnitSphere, transform.rotation ) as GameObject;
			else if(embChoice==6)
		    	tempGO = Instantiate(tMap.pool_emb6, transform.position+UnityEngine.Random.insideUnitSphere, transform.rotation ) as GameObject;
			else if(embChoice==7)
		    	tempGO = Instantiate(tMap.pool_emb2, transform.position+UnityEngine.Random.insideUnitSphere, transform.rotation ) as GameObject;
			else
		    	tempGO = Instantiate(tMap.pool_emb1, transform.position+UnityEngine.Random.insideUnitSphere, transform.rotation ) as GameObject;
		    // With the defaults, the vertical impulse is embTileYBaseValue plus -1500 to 1499 and
		    // the horizontal impulse is -1000 to 999.
		    y = embTileYBaseValue + UnityEngine.Random.Range( -embTileYMaxAdjustment, embTileYMaxAdjustment );
		    x = UnityEngine.Random.Range( -embTileXMaxAdjustment, embTileXMaxAdjustment );
		    tempGO.SetActive(true);
		    tempGO.rigidbody.AddForce(new Vector3(x,y,0), ForceMode.Impulse );
			tempGO.rigidbody.AddTorque( Vector3.forward * UnityEngine.Random.Range(embTileMinTorque,embTileMaxTorque), ForceMode.VelocityChange );
			// Float Range includes both ends; only x and y are scaled, and z stays 1.
			randomScale = UnityEngine.Random.Range( embTileMinScale, embTileMaxScale );
			Vector3 tempSC = new Vector3(randomScale,randomScale,1.0f);
			tempGO.transform.localScale = tempSC;
	    }
	    // The tile is deactivated, not destroyed, so MapCache.resetMap can later reactivate it
	    // through tileArray.
	    this.gameObject.SetActive(false);
	}
	public bool explodeTile(int size)
	{
		return tileScript.explodeTile(xPos,yPos,size);
	}
}
