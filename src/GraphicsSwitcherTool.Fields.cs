using UnityEngine;

public partial class GraphicsSwitcherTool
{
	public GraphicsLevel CurrentLevel;
	/// <summary>
	/// Both fields default to Low, the zero member, until set.
	/// </summary>
	public GraphicsLevel RequestedLevel;
}
