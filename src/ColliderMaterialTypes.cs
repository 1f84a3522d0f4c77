public enum ColliderMaterialTypes
{
	/// <summary>
	/// Members take implicit values from 0 in listed order, so inserting or reordering shifts every
	/// later value.
	/// </summary>
	Concrete,
	DarkWater,
	Default,
	Flesh,
	Generic,
	PlayerSlippery,
}
