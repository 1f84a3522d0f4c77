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
	public List<Minimap.MinimapTarget> targets = new List<Minimap.MinimapTarget>();
	public GameObject iconPrefab;
	public float cameraY;
	/// <summary>
	/// sameFloorThreshold and sameFloorAlpha have no initialiser here, so an unassigned value is 0.
	/// </summary>
	public float sameFloorThreshold;
	public Texture2D testMapTexture;

	public partial class MinimapTarget
	{
		public string id;
		public GameObject gameObject;
		public GameObject offMapIconGameObject;
		public Vector3 position;
		public float rotation;
		public float scale;
		public float layer;
		public bool visible;
		public bool lockRotation;
		public bool lockToMapEdge;
		public bool showOffMapIcon;
		/// <summary>
		/// Color's default is transparent black, with all four channels zero, until a tint is set.
		/// </summary>
		private Color textureTint;
		private Texture2D texture;
	}
}
