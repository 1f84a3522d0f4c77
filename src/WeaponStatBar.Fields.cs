using UnityEngine;

public partial class WeaponStatBar
{
	/// <summary>
	/// A float width stored alongside the widget references.
	/// </summary>
	public float defaultWidth;
	public UITextField StatName;
	public UITextField StatValue;
	public UISprite ProgressBar;
}
