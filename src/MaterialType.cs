using UnityEngine;

/// <summary>
/// Names the surface an object is made of, for picking its impact effect.
/// </summary>
public class MaterialType : MonoBehaviour
{
	public enum MaterialTypeEnum
	{
		Plaster,
		Metall,
		Folliage,
		Rock,
		Wood,
		Brick,
		Concrete,
		Dirt,
		Glass,
		Water
	}

	public MaterialTypeEnum TypeOfMaterial = MaterialTypeEnum.Plaster;
}
