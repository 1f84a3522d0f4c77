using UnityEngine;

public partial class CapturePointStatusOverlay
{
	public GUITexture border;
	public Color controllingTeamColor;
	public GUIText distanceLabel;
	public Vector2 graphicBounds;
	public GUIText label;
	public string labelString;
	public bool lockToEdges;
	public bool needsUpdating;
	public SO_CapturePoint CapturePoint;
}
