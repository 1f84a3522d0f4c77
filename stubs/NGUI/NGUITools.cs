// Stand-in for NGUI 2.x NGUITools (with the game's additions): activation, enabling, colliders, cameras and text sizes.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static void SetActive(Component c, bool state) { if (c != null) c.gameObject.SetActive(state); }
	public static void SetActiveRecursively(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
		foreach (Transform t in go.transform) SetActiveRecursively(t.gameObject, state);
	}

	public static void SetEnabled(this GameObject go, bool state)
	{
		if (go == null) return;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.enabled = state;
		foreach (Collider c in go.GetComponentsInChildren<Collider>(true)) c.enabled = state;
		foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true)) r.enabled = state;
	}

	public static void SetEnabled(this Component c, bool state)
	{
		if (c == null) return;
		if (c is Behaviour b) b.enabled = state;
		else SetEnabled(c.gameObject, state);
	}

	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		Collider col = go.GetComponent<Collider>();
		BoxCollider box = col as BoxCollider;
		if (col != null && box == null) return null;
		if (box == null) box = go.AddComponent<BoxCollider>();
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
		return box;
	}

	public static Camera FindBestCamera(GameObject go)
	{
		int mask = 1 << go.layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		// Always deferred through Object.Destroy; NGUI uses DestroyImmediate when the application
		// is not playing.
		if (obj is GameObject go) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static int RandomRange(int min, int max)
	{
		if (min == max) return min;
		return Random.Range(min, max + 1);
	}

	public static float GetTextWidth(Renderer r) { return r != null ? TextSize(r.gameObject, r).x : 0f; }
	public static float GetTextHeight(Renderer r) { return r != null ? TextSize(r.gameObject, r).y : 0f; }
	public static float GetTextHeight(GameObject go) { return go != null ? TextSize(go, go.GetComponent<Renderer>()).y : 0f; }

	static Vector2 TextSize(GameObject go, Renderer r)
	{
		TextMesh tm = go.GetComponent<TextMesh>();
		if (tm != null && !string.IsNullOrEmpty(tm.text))
		{
			string[] lines = tm.text.Split('\n');
			int longest = 0;
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			float em = (tm.fontSize > 0 ? tm.fontSize : 13) * tm.characterSize * 0.1f;
			Vector3 s = go.transform.lossyScale;
			return new Vector2(longest * em * 0.5f * Mathf.Abs(s.x), lines.Length * em * tm.lineSpacing * Mathf.Abs(s.y));
		}
		if (r != null) { Vector3 size = r.bounds.size; return new Vector2(size.x, size.y); }
		return Vector2.zero;
	}
}
