using UnityEngine;
using Twitch;

public partial class InWorldFlagOverlay
{
	public GUITexture baseIcon;
	public Color enemyColor;
	/// <summary>
	/// The other fields match InWorldFlagBaseOverlay, which has no flagIcon.
	/// </summary>
	public GUITexture flagIcon;
	public CTFFlagState flagState;
	public Color friendlyColor;
	public Vector2 graphicBounds;
	public bool isFriendly;
	public bool lockToEdges;
	public bool needsUpdating;
	private UI_Element baseIconUIElement;
}
