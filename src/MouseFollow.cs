/*
 * Moves a UI element each frame to follow the mouse cursor, shifted by PixelOffset and made
 * relative to the element's parent, optionally clamped to the DragBounds rectangle.
 */
using UnityEngine;

public partial class MouseFollow : MonoBehaviour
{
    public UI_Element UIElement { get; private set; }

    private void Awake()
    {
        UIElement = GetComponent<UI_Element>();
    }

    public void Update()
    {
        if (Camera.main == null)
        {
            return;
        }

        Vector2 mousePos = Input.mousePosition;
        Vector2 finalPos = mousePos + PixelOffset;

        Vector3 parentLocation = Vector3.zero;
        if (UIElement.Parent != null)
        {
            parentLocation = UIElement.Parent.transform.position;
        }
        // The parent's position is treated as a viewport coordinate and converted to pixels, so
        // subtracting it gives a position local to the parent.
        Vector3 parentScreenPos = Camera.main.ViewportToScreenPoint(parentLocation);

        Vector2 finalPosNoParent = finalPos - new Vector2(parentScreenPos.x, parentScreenPos.y);
        if (!UseDragBounds)
        {
            UIElement.X = finalPosNoParent.x;
            UIElement.Y = finalPosNoParent.y;
        }
        else
        {
            UIElement.X = Mathf.Clamp(finalPosNoParent.x, DragBounds.x, DragBounds.x + DragBounds.width);
            UIElement.Y = Mathf.Clamp(finalPosNoParent.y, DragBounds.y, DragBounds.y + DragBounds.height);
        }
    }
}
