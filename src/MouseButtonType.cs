/// <summary>
/// Implicit values: Aim 0, Fire 1, SwitchWeapons 2.
/// </summary>
public enum MouseButtonType
{
	Aim,
	Fire,
	SwitchWeapons,
}
