using UnityEngine;

/// <summary>
/// Very simple example script that shows how to display a custom mouse cursor.
/// The cursor's Z position will automatically be adjusted based on the Panel's Z, if applicable.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Cursor")]
public partial class UICursor : MonoBehaviour
{
	/// <summary>
	/// Only one cursor is tracked; the last one to wake replaces any earlier one.
	/// </summary>
	void Awake () { mInstance = this; }
	void OnDestroy () { mInstance = null; }

	void Start ()
	{
		mTrans = transform;
		mSprite = GetComponentInChildren<UISprite>();
		// The starting atlas and sprite are kept so Clear can restore them.
		mAtlas = mSprite.atlas;
		mSpriteName = mSprite.spriteName;
		// Depth 100 draws the cursor above widgets with lower depth.
		mSprite.depth = 100;

		if (uiCamera == null)
			uiCamera = NGUITools.FindBestCamera(gameObject);
	}

	void Update ()
	{
		if (mSprite.atlas != null)
		{
			Vector3 pos = Input.mousePosition;

			if (uiCamera != null)
			{
				// Since the screen can be of different than expected size, we want to convert
				// mouse coordinates to view space, then convert that to world position.
				pos.x = Mathf.Clamp01(pos.x / Screen.width);
				// Clamped to the viewport so the cursor stays on screen when the mouse leaves the
				// window.
				pos.y = Mathf.Clamp01(pos.y / Screen.height);
				mTrans.position = uiCamera.ViewportToWorldPoint(pos);

				// For pixel-perfect results
				if (uiCamera.orthographic)
					mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(mTrans.localPosition, mTrans.localScale);
			}
			else
			{
				// Simple calculation that assumes that the camera is of fixed size
				pos.x -= Screen.width * 0.5f;
				// Without a camera, local origin is taken as the screen center.
				pos.y -= Screen.height * 0.5f;
				mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(pos, mTrans.localScale);
			}
		}
	}

	static public void Clear () { if (mInstance != null) Set(mInstance.mAtlas, mInstance.mSpriteName); }

	static public void Set (UIAtlas atlas, string sprite)
	{
		if (mInstance != null)
		{
			mInstance.mSprite.atlas = atlas;
			mInstance.mSprite.spriteName = sprite;
			mInstance.mSprite.MakePixelPerfect();
			// Updated at once so the new sprite appears at the mouse position without waiting a
			// frame.
			mInstance.Update();
		}
	}
}
