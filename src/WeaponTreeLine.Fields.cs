using UnityEngine;
using IxroNix;

public partial class WeaponTreeLine
{
	public static Color inactiveColor;
	public static Color innerColor;
	public static Color outerColor;
}
