using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Minimap
{
	public float defaultMinimapZoomScale;
	public bool fixedNorth;
	public Rect mapBounds;
	public float mapRadiusInPixels;
	public float mapScale;
	public GameObject mapTextureGO;
	public Camera minimapCamera;
	public Texture offMapIcon;
	public float offMapIconOffset;
	public float sameFloorAlpha;
	public List<Minimap.MinimapTarget> targets;
}
