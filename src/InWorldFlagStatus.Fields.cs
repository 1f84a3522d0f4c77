using UnityEngine;

public partial class InWorldFlagStatus
{
	/// <summary>
	/// One base overlay and one flag overlay for each of sides A and B.
	/// </summary>
	public InWorldFlagBaseOverlay baseOverlayA;
	public InWorldFlagBaseOverlay baseOverlayB;
	public InWorldFlagOverlay flagOverlayA;
	public InWorldFlagOverlay flagOverlayB;
	public GameSession gameSession;
	public bool initialized;
	public UI_Element uiElement;
}
