using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-collider surface data: the material its hits and footsteps use, and what it blocks.
/// </summary>
public class TwitchColliderData : MonoBehaviour
{
	public ColliderMaterialTypes MaterialType = ColliderMaterialTypes.Concrete;
	public ColliderMaterialTypes FloorType = ColliderMaterialTypes.Default;
	public List<ColliderMaterialBehaviour> ColliderMaterials = new List<ColliderMaterialBehaviour>();
	public bool BlocksProjectiles = true;
	public bool BlocksSpectator;
}
