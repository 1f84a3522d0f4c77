using UnityEngine;

public partial class WeaponScopeOverlay
{
	public Vector2 lastWindowSize;
	public Texture scopeTexture;
}
