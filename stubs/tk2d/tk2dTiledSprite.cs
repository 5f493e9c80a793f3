// Stand-in for 2D Toolkit's tk2dTiledSprite (tk2d): a sprite tiled over dimensions from its anchor (lower-left unless a prefab says
// middle-centre), with an optional box collider.
using System;
using UnityEngine;

public class tk2dTiledSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 _dimensions = new Vector2(50, 50);
	[SerializeField] bool _createBoxCollider;
	[SerializeField] Anchor _anchor = Anchor.LowerLeft;

	public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; UpdateCollider(); } }
	public bool CreateBoxCollider { get { return _createBoxCollider; } set { _createBoxCollider = value; UpdateCollider(); } }
	public Anchor anchor { get { return _anchor; } set { _anchor = value; UpdateCollider(); } }

	// Its renderer covers the tiled area.
	void Awake()
	{
		GetComponent<Renderer>().boundsSource = () =>
		{
			Vector3 s = transform.lossyScale;
			Vector3 size = new Vector3(Math.Abs(_dimensions.x * scale.x * s.x), Math.Abs(_dimensions.y * scale.y * s.y), 0f);
			return new Bounds(_anchor == Anchor.MiddleCenter ? transform.position : transform.position + size / 2f, size);
		};
	}

	void UpdateCollider()
	{
		if (!_createBoxCollider) return;
		if (boxCollider == null) boxCollider = GetComponent<BoxCollider>();
		if (boxCollider == null) boxCollider = gameObject.AddComponent<BoxCollider>();
		float w = Math.Abs(_dimensions.x * scale.x), h = Math.Abs(_dimensions.y * scale.y);
		boxCollider.center = _anchor == Anchor.MiddleCenter ? Vector3.zero : new Vector3(w / 2f, h / 2f, 0f);
		boxCollider.size = new Vector3(w, h, boxCollider.size.z);
	}
}
