// Stand-in for UnitySerializer's Radical helpers: SetParent puts a child under a parent (world position kept).
using UnityEngine;

public static class Radical
{
	public static void SetParent(this GameObject child, GameObject parent)
	{
		child.transform.parent = parent == null ? null : parent.transform;
	}

	public static void SetParent(Transform child, Transform parent)
	{
		child.parent = parent;
	}
}
