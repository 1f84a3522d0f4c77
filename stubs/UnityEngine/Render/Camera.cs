// Stand-in for UnityEngine.Camera (engine): keeps its settings; main is the first live camera tagged MainCamera, else the first live camera; projections are computed from its transform with a simple perspective (or orthographic) model; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		public float[] layerCullDistances { get; set; } = new float[32];
		public RenderTexture targetTexture { get; set; }

		public int pixelWidth { get { return TargetWidth(); } }
		public int pixelHeight { get { return TargetHeight(); } }
		float? mAspect;
		public float aspect { get { return mAspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); } set { mAspect = value; } }
		int TargetWidth() { return targetTexture != null ? targetTexture.width : Screen.width; }
		int TargetHeight() { return targetTexture != null ? targetTexture.height : Screen.height; }

		static IEnumerable<Camera> Live()
		{
			foreach (Camera c in FindObjectsOfType<Camera>())
				if (c.isActiveAndEnabled) yield return c;
		}
		public static Camera main
		{
			get
			{
				// With no camera tagged MainCamera this gives the first live camera, unlike Unity,
				// which then gives null.
				Camera first = null;
				foreach (Camera c in Live())
				{
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
		public static Camera[] allCameras { get { return new List<Camera>(Live()).ToArray(); } }

		// Camera space: +z looks forward; scale is ignored as in the engine.
		Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }
		float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCamera(position);
			float hh = HalfHeightAt(c.z);
			if (hh == 0f) return new Vector3(0.5f, 0.5f, c.z);
			return new Vector3(c.x / (hh * aspect) * 0.5f + 0.5f, c.y / hh * 0.5f + 0.5f, c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeightAt(position.z);
			return FromCamera(new Vector3((position.x * 2f - 1f) * hh * aspect, (position.y * 2f - 1f) * hh, position.z));
		}
		public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(pixelWidth > 0 ? position.x / pixelWidth : 0f, pixelHeight > 0 ? position.y / pixelHeight : 0f, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic) return new Ray(near, transform.rotation * Vector3.forward);
			return new Ray(near, (near - transform.position).normalized);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
