using UnityEngine;

public partial class WeaponScopeOverlay
{
	public Vector2 lastWindowSize;
	public Texture scopeTexture;
	public UITexture scopeOverlay;
	public UITexture scopeOverlayLeft;
	public UITexture scopeOverlayRight;
}
