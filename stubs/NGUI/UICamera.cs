// Stand-in for NGUI 2.x UICamera (with the game's additions): input switch, hovered object and screen-space helpers.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static bool InputEnabled = true;
	public static Camera currentCamera;
	public static GameObject hoveredObject;

	public static bool IsHighlighted(GameObject go) { return go != null && hoveredObject == go; }

	public static Vector3 GetScreenPosition(Transform t)
	{
		Camera cam = currentCamera != null ? currentCamera : NGUITools.FindBestCamera(t.gameObject);
		return cam != null ? cam.WorldToScreenPoint(t.position) : t.position;
	}

	public static Rect GetScreenRectForSprite(UIWidget sprite)
	{
		Vector2 off = sprite.pivotOffset;
		Transform t = sprite.cachedTransform;
		Vector3 a = ToScreen(t, t.TransformPoint(new Vector3(-off.x, -off.y - 1f, 0f)));
		Vector3 b = ToScreen(t, t.TransformPoint(new Vector3(1f - off.x, -off.y, 0f)));
		return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
	}

	public static Rect GetScreenRectForCenterPivotSprite(UIWidget sprite)
	{
		Transform t = sprite.cachedTransform;
		Vector3 a = ToScreen(t, t.TransformPoint(new Vector3(-0.5f, -0.5f, 0f)));
		Vector3 b = ToScreen(t, t.TransformPoint(new Vector3(0.5f, 0.5f, 0f)));
		return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
	}

	static Vector3 ToScreen(Transform t, Vector3 world)
	{
		Camera cam = currentCamera != null ? currentCamera : NGUITools.FindBestCamera(t.gameObject);
		return cam != null ? cam.WorldToScreenPoint(world) : world;
	}

	void Awake() { if (currentCamera == null) currentCamera = GetComponent<Camera>(); }
	void OnDestroy() { if (currentCamera != null && currentCamera == GetComponent<Camera>()) currentCamera = null; }

	internal static bool Accepts(GameObject go)
	{
		if (!InputEnabled) return false;
		UIButton b = go.GetComponent<UIButton>();
		return b == null || b.isEnabled;
	}
}
