/*
 * Sizes a UIPanel's clip region, rather than a transform scale, from the rectangle that
 * TryGetRectSize reports. It uses the same style rules as UIStretch and then places the region's
 * centre according to an alignment and a default offset. Awake caches the Animation and the panel.
 * Start resolves the camera and UIRoot, then runs LateUpdate once. Each LateUpdate writes the
 * result into panel.clipRange as (centre x, centre y, width, height).
 */
using UnityEngine;

/// <summary>
/// Stretch the panel to fill the screen.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/StretchPanel")]
public partial class UIStretchPanel : MonoBehaviour
{
    private void Awake()
    {
        mAnim = GetComponent<Animation>();
        mRect = new Rect();

        // LateUpdate reads panel.clipRange without a null check, so this object must carry a
        // UIPanel.
        panel = GetComponent<UIPanel>();
    }

    private void Start()
    {
        if (uiCamera == null) uiCamera = NGUITools.FindBestCamera(gameObject);
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        LateUpdate();
    }

    public virtual void LateUpdate()
    {
        if (mAnim != null && mAnim.isPlaying) return;

        if (style != Style.None)
        {
            Vector2 cachedSize;
            if (!TryGetRectSize(out cachedSize))
            {
                return;
            }
            float screenWidth = cachedSize.x;
            float screenHeight = cachedSize.y;
            // The current clip width and height are the starting values, so the Horizontal and
            // Vertical styles leave the other axis as it was.
            Vector2 newScale = new Vector2(panel.clipRange.z, panel.clipRange.w);

            if (style == Style.BasedOnHeight)
            {
                newScale.x = relativeSize.x * screenHeight + relativeSizeAdjust.x;
                newScale.y = relativeSize.y * screenHeight + relativeSizeAdjust.y;
            }
            else if (style == Style.FillKeepingRatio)
            {
                float screenRatio = screenWidth / screenHeight;
                float imageRatio = initialSize.x / initialSize.y;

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

            // The centre is shifted by half the size so the aligned edge sits on the origin. For
            // example, Left with width 800 gives x = 400, a region spanning 0 to 800. Right gives
            // -400, a region spanning -800 to 0.
            var newPoint = Vector2.zero;
            switch (alignment)
            {
                case Alignment.Left:
                case Alignment.TopLeft:
                case Alignment.BottomLeft:
                    newPoint.x = newScale.x * 0.5f;
                    break;

                case Alignment.Right:
                case Alignment.TopRight:
                case Alignment.BottomRight:
                    newPoint.x = -newScale.x * 0.5f;
                    break;

                case Alignment.Bottom:
                case Alignment.Top:
                case Alignment.Center:
                default:
                    newPoint.x = 0;
                    break;
            }

            // The vertical pass works the same way: Top puts the region between -height and 0, and
            // Bottom puts it between 0 and height.
            switch (alignment)
            {
                case Alignment.TopLeft:
                case Alignment.Top:
                case Alignment.TopRight:
                    newPoint.y = -0.5f * newScale.y;
                    break;

                case Alignment.Bottom:
                case Alignment.BottomLeft:
                case Alignment.BottomRight:
                    newPoint.y = 0.5f * newScale.y;
                    break;

                case Alignment.Center:
                default:
                    newPoint.y = 0;
                    break;
            }

            // The default offset shrinks only on screens shorter than the root's active height.
            // With Screen.height 720 and activeHeight 1080 the factor is 0.667, so an offset of
            // (30, 0) becomes (20, 0). Taller screens keep a factor of 1.
            var screenScale = 1f;
            if (mRoot != null && Screen.height < mRoot.activeHeight)
            {
                screenScale = (float)Screen.height / mRoot.activeHeight;
            }
            // Subtracting the panel's local position expresses the clip centre relative to the
            // panel. This keeps the region at the same place under the parent wherever the panel
            // is moved.
            newPoint.y = newPoint.y - transform.localPosition.y;
            newPoint.x = newPoint.x - transform.localPosition.x;
            newPoint += (defaultOffset * screenScale);

            var newStretch = new Vector4(newPoint.x, newPoint.y, newScale.x, newScale.y);
            // The clip range is assigned only when some component differs.
            if (panel.clipRange != newStretch)
            {
                panel.clipRange = newStretch;
            } 

            // As in UIStretch, a runOnlyOnce component removes itself in play mode after one
            // successful pass.
            if (runOnlyOnce && Application.isPlaying)
            {
                Destroy(this);
            }
        }
    }

    /// <summary>
    /// Re-resolves the camera and root through Start, which already runs LateUpdate once, and then
    /// runs LateUpdate a second time.
    /// </summary>
    public void ManualUpdate()
    {
        Start();
        LateUpdate();
    }
}
