// Stand-in for 2D Toolkit's sprites (tk2d): tk2dBaseSprite and tk2dSprite, with colour, scale, flips and bounds.
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { LowerLeft, MiddleCenter }

	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	public BoxCollider boxCollider;

	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	public void FlipX() { scale = new Vector3(-_scale.x, _scale.y, _scale.z); }
	public void FlipY() { scale = new Vector3(_scale.x, -_scale.y, _scale.z); }

	/// <summary>
	/// A unit box at the world position here; tk2d uses the sprite's own mesh.
	/// </summary>
	public Bounds GetBounds()
	{
		Vector3 s = Vector3.Scale(_scale, transform.lossyScale);
		return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
