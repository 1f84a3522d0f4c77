// Stand-in for UnityEngine.Canvas, CanvasGroup, RenderMode and RectTransformUtility (engine): canvas settings and group
// alpha/interactable flags are kept; screen points map onto a RectTransform's plane for real.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public float scaleFactor { get; set; } = 1f;
		public bool pixelPerfect { get; set; }
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
		public float planeDistance { get; set; } = 100f;
		public bool isRootCanvas { get { Transform p = transform != null ? transform.parent : null; return p == null || p.GetComponentInParent<Canvas>() == null; } }

		/// <summary>
		/// Empty here; Unity rebuilds the layout and geometry of all canvases at this call.
		/// </summary>
		public static void ForceUpdateCanvases() { }
	}

	public class CanvasGroup : Behaviour
	{
		float m_Alpha = 1f;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public static class RectTransformUtility
	{
		static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
		{
			if (cam != null) return cam.ScreenPointToRay(screenPos);
			Vector3 p = screenPos;
			p.z -= 100f;
			return new Ray(p, Vector3.forward);
		}
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector2.zero;
			Ray ray = ScreenPointToRay(cam, screenPoint);
			Plane plane = new Plane(rect.rotation * Vector3.back, rect.position);
			float enter;
			if (!plane.Raycast(ray, out enter)) return false;
			worldPoint = ray.GetPoint(enter);
			return true;
		}
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 world;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
			localPoint = rect.InverseTransformPoint(world);
			return true;
		}
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 local;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
		}
	}
}
