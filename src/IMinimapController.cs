using UnityEngine;

public interface IMinimapController
{
	bool IsVisibleOnMinimap();
	Texture2D GetMinimapIcon();
	Color GetMinimapIconColor();
	bool IsLockedToMinimapEdge();
	Vector3 GetMinimapPosition();
	float GetMinimapRotation();
	float GetMinimapScale();
	/// <summary>
	/// An interface cannot require a Component base, so the GameObject is exposed explicitly.
	/// </summary>
	GameObject GetGameObject();
}
