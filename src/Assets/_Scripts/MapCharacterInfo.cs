/*
 * Holds one map item's category, name and position.
 */
using UnityEngine;

public class MapCharacterInfo : Component 
{
	public enum ItemTypes
	{
		QUARK,
		ENEMY,
		NPC,
		SPECIAL,
	}
	public ItemTypes itemType;
	public string Name;
	public Vector3 Position;
}
