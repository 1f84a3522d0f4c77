// Stand-in for NGUI 2.x UIRoot: the UI's virtual height and the pixel-size adjustment against the screen.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static UIRoot Instance;
	public int manualHeight = 720;

	public int activeHeight { get { return Mathf.Max(2, manualHeight); } }
	public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; } }
	public static int height { get { return Instance != null ? Instance.activeHeight : Screen.height; } }
	public static int width { get { return Instance != null ? Mathf.RoundToInt(Screen.width * Instance.pixelSizeAdjustment) : Screen.width; } }

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return root != null ? root.pixelSizeAdjustment : 1f;
	}

	void Awake() { Instance = this; }
	void OnDestroy() { if (Instance == this) Instance = null; }
}
