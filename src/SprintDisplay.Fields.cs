using UnityEngine;
using UnityEngine.UI;
using IxroNix;

public partial class SprintDisplay
{
	/// <summary>
	/// fill and icon are uGUI Images, not the NGUI widgets most other views here use.
	/// </summary>
	public Image fill;
	public UIGradient gradient;
	public UIGradient gradientBG;
	public Image icon;
}
