// Stand-in for NGUI 2.x UIPanel (with the game's text-clipping additions): keeps the clip range and tells text fields about it.
using System;
using System.Reflection;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public struct ClipExtents
	{
		public float UpperClipY;
		public float LowerClipY;
	}

	public event Action<ClipExtents> UpdateChildTextClipping;
	public bool resetPositionNow;
	Vector4 mClipRange;

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; if (UpdateChildTextClipping != null) UpdateChildTextClipping(clipExtents); }
	}

	public ClipExtents clipExtents
	{
		get
		{
			ClipExtents e = new ClipExtents { UpperClipY = 1f, LowerClipY = 0f };
			if (mClipRange.w <= 0f) return e;
			e.UpperClipY = transform.TransformPoint(new Vector3(mClipRange.x, mClipRange.y + mClipRange.w * 0.5f, 0f)).y;
			e.LowerClipY = transform.TransformPoint(new Vector3(mClipRange.x, mClipRange.y - mClipRange.w * 0.5f, 0f)).y;
			return e;
		}
	}

	public static UIPanel Find(Transform trans)
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null) return p;
		}
		// Returns null here; NGUI's one-argument Find adds a panel when none is found.
		return null;
	}

	public void ClipTextField(Component textField)
	{
		if (textField == null) return;
		MethodInfo m = textField.GetType().GetMethod("SetClip", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(ClipExtents) }, null);
		if (m != null) m.Invoke(textField, new object[] { clipExtents });
	}

	public void ResetPosition()
	{
		UIDraggablePanel drag = GetComponent<UIDraggablePanel>();
		if (drag != null) drag.ResetPosition();
	}

	void LateUpdate()
	{
		if (resetPositionNow) { resetPositionNow = false; ResetPosition(); }
	}
}
