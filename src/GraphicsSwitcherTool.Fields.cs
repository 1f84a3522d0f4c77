using UnityEngine;

public partial class GraphicsSwitcherTool
{
	public GraphicsLevel CurrentLevel;
}
