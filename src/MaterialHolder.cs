using UnityEngine;

/// <summary>
/// Carries a set of materials in a prefab, e.g. a weapon skin's materials.
/// </summary>
public class MaterialHolder : MonoBehaviour
{
	public Material[] Materials = new Material[0];
}
