/*
 * Keeps a UI element placed over a world-space target. Each LateUpdate, after objects have moved,
 * it projects the target to screen space. It moves the element only while that point is in front
 * of the camera and inside the allowed screen bounds. Otherwise the element keeps its last
 * position.
 */
using UnityEngine;

public partial class InWorldOverlay : MonoBehaviour
{
    public UI_Element UIElement { get; private set; }
    public float DistanceToTarget { get; private set; }

    /// <summary>
    /// Called before or at the same time as Start.  set up control values.
    /// </summary>
    protected virtual void Awake()
    {
        UIElement = GetComponent<UI_Element>();
    }

    protected virtual void LateUpdate()
    {
        if (target != null && Camera.main != null)
        {
            Vector3 position = Camera.main.WorldToScreenPoint(target.position + targetOffset);

            // With lockToEdges, the bounds shrink by graphicBounds on the right and top. Without
            // it, they reach graphicBounds past the left and bottom edges and end at the screen's
            // right and top.
            Rect bounds = lockToEdges ?
                new Rect(0, 0, Screen.width - graphicBounds.x, Screen.height - graphicBounds.y) :
                new Rect(-graphicBounds.x, -graphicBounds.y, Screen.width + graphicBounds.x, Screen.height + graphicBounds.y);

            // A negative z means the point is behind the camera.
            bool onOrAboveGround = position.z >= 0;

            bool isWithinCamerasFov = bounds.Contains(position) && onOrAboveGround;

            if (isWithinCamerasFov)
            {
                UIElement.X = position.x;
                UIElement.Y = position.y;
                UIElement.UpdatePixelPosition();
            }
            else if (lockToEdges)
            {
                Debug.LogWarning("The Lock to Edges features of in world overlays is not implemented yet. Someone figure out how to do this correctly.");
            }
        }
    }

    protected virtual bool GetVisibility()
    {
        return true;
    }
}
