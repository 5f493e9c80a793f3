// Stand-in for UnitySerializer's LevelSerializer: SerializeLevel describes the objects that carry a UniqueIdentifier
// (the one with the given id and those below it, or all of them for a null id), one line each: id, path, position, active.
using System.Globalization;
using System.Text;
using UnityEngine;

public static class LevelSerializer
{
	public static byte[] SerializeLevel(bool urgent, string id)
	{
		Transform root = null;
		UniqueIdentifier[] all = Object.FindObjectsOfType<UniqueIdentifier>();
		if (id != null)
			foreach (UniqueIdentifier u in all)
				if (u.Id == id) root = u.transform;
		StringBuilder text = new StringBuilder();
		foreach (UniqueIdentifier u in all)
		{
			if (id != null && (root == null || !u.transform.IsChildOf(root))) continue;
			Vector3 p = u.transform.position;
			text.Append(u.Id).Append('\t').Append(PathOf(u.transform)).Append('\t')
				.Append(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", p.x, p.y, p.z)).Append('\t')
				.Append(u.gameObject.activeSelf).Append('\n');
		}
		return Encoding.UTF8.GetBytes(text.ToString());
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}
