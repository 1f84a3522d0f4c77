using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class WeaponPreview
{
	/// <summary>
	/// Same field set as WeaponRenderPreview apart from a few members; changes to one are not
	/// mirrored in the other.
	/// </summary>
	public bool AllowVerticalRotation;
	public Bounds cachedBounds;
	public float cameraFOV;
	public PlayerWeaponData currentWeaponData;
	public WeaponDefinition currentWeaponDef;
	public Color HighlightColor;
	public int highlightedPartIndex;
	public float HighlightWidth;
	public bool isOpenGl;
	public Vector3 lastMouse;
	/// <summary>
	/// Starts empty here, so it can be appended to before anything assigns it.
	/// </summary>
	public List<Material> MaterialsToDestroy = new List<Material>();
	public List<MeshRenderer> meshRenderers;
	public Renderer[] modRenderers;
	public float mouseMovedAfterPress;
	public float mousePressedAt;
	public float mouseThrowSpeed;
	public List<SkinnedMeshRenderer> skinnedMeshRenderers;
	public GameObject weaponInstance;
	public int weaponLayer;
	public GameObject WeaponModelHolder;
	public GameObject weaponPrefab;
	public Quaternion originalRotation;
	public float cameraDistance;
	public float cameraFOVMultiplier;
	/// <summary>
	/// Keyed by category, so at most one previewed mod and one mod prefab per category at a time.
	/// </summary>
	public Dictionary<WeaponModCategory, string> previewedMods = new Dictionary<WeaponModCategory, string>();
	public Dictionary<WeaponModCategory, GameObject> weaponModPrefabs = new Dictionary<WeaponModCategory, GameObject>();
}
