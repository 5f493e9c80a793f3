// Stand-in for UnitySerializer's Radical helpers: SetParent puts a child under a parent, keeping its local position, rotation and scale.
using UnityEngine;

public static class Radical
{
	public static void SetParent(this GameObject child, GameObject parent)
	{
		child.transform.SetParent(parent == null ? null : parent.transform, false);
	}

	public static void SetParent(Transform child, Transform parent)
	{
		child.SetParent(parent, false);
	}
}
