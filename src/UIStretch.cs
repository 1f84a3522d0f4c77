/*
 * Resizes this object every frame to a size derived from the rectangle that TryGetRectSize
 * reports, using the chosen style. Awake caches the Animation and transform. Start finds a camera
 * if none is set and the UIRoot among the parents, then runs Update once so the scale is applied
 * before the first frame. ManualUpdate repeats that Start-then-Update sequence when a caller needs
 * the scale recomputed immediately.
 */
using UnityEngine;

/// <summary>
/// Stretch the object to fill the screen.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Stretch")]
public partial class UIStretch : MonoBehaviour
{
    private void Awake()
    {
        mAnim = GetComponent<Animation>();
        mRect = new Rect();
        mTrans = transform;
    }

    private void Start()
    {
        if (uiCamera == null) uiCamera = NGUITools.FindBestCamera(gameObject);
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        Update();
    }

    public virtual void Update()
    {
        // While an attached Animation is playing, stretching is suspended so the animated scale is
        // not overwritten.
        if (mAnim != null && mAnim.isPlaying) return;

        if (style != Style.None)
        {
            Vector2 cachedSize;
            // When no size is available the frame is skipped, and the runOnlyOnce destroy below is
            // not reached, so the next frame tries again.
            if(!TryGetRectSize(out cachedSize))
            {
                return;
            }
            float screenWidth = cachedSize.x;
            float screenHeight = cachedSize.y;
            // Starting from the current scale keeps z, and any axis the style leaves untouched, as
            // they were.
            Vector3 newScale = mTrans.localScale;

            if (style == Style.BasedOnHeight)
            {
                // BasedOnHeight scales both axes from the screen height, keeping the object's proportions.
                newScale.x = relativeSize.x * screenHeight + relativeSizeAdjust.x;
                newScale.y = relativeSize.y * screenHeight + relativeSizeAdjust.y;
            }
            else if (style == Style.FillKeepingRatio)
            {
                float screenRatio = screenWidth / screenHeight;
                float imageRatio = initialSize.x / initialSize.y;

                // Fill covers the whole rectangle and lets one axis overflow: for a 1600x900 rect
                // and initialSize 1024x768, 1.33 < 1.78, so x = 1600 and y = 768 * 1.5625 = 1200.
                // No relativeSizeAdjust is added in this style.
                if (imageRatio < screenRatio)
                {
                    float widthRatio = screenWidth / initialSize.x;
                    newScale.x = screenWidth;
                    newScale.y = initialSize.y * widthRatio;
                }
                else
                {
                    float heightRatio = screenHeight / initialSize.y;
                    newScale.x = initialSize.x * heightRatio;
                    newScale.y = screenHeight;
                }
            }
            else if (style == Style.FitInternalKeepingRatio)
            {
                float screenRatio = screenWidth / screenHeight;
                float imageRatio = initialSize.x / initialSize.y;

                // Fit keeps the whole image inside the rectangle: with the same 1600x900 rect and
                // 1024x768 image, the else branch gives y = 900 and x = 1024 * 1.171875 = 1200,
                // plus the adjustments.
                if (imageRatio > screenRatio)
                {
                    float width = screenWidth / initialSize.x;
                    newScale.x = screenWidth + relativeSizeAdjust.x;
                    newScale.y = initialSize.y * width + relativeSizeAdjust.y;
                }
                else
                {
                    float height = screenHeight / initialSize.y;
                    newScale.x = initialSize.x * height + relativeSizeAdjust.x;
                    newScale.y = screenHeight + relativeSizeAdjust.y;
                }
            }
            else
            {
                if (style == Style.Both || style == Style.Horizontal)
                {
                    newScale.x = relativeSize.x * screenWidth + relativeSizeAdjust.x;
                }

                if (style == Style.Both || style == Style.Vertical)
                {
                    newScale.y = relativeSize.y * screenHeight + relativeSizeAdjust.y;
                }
            }

            if (mTrans.localScale != newScale)
            {
                mTrans.localScale = newScale;
            }

            // In play mode a runOnlyOnce component removes itself after its first successful
            // stretch. In edit mode it keeps running.
            if (runOnlyOnce && Application.isPlaying)
            {
                Destroy(this);
            }
        }
    }

    public void ManualUpdate()
    {
        Start();
        Update();
    }
}
