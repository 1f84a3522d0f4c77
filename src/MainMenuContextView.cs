/*
 * Root view of a StrangeIoC context. Start creates and starts a MainMenuContext bound to this
 * view, and destroying the view also destroys all of its child objects. GetAnchor maps each anchor
 * direction to one of the view's Transform fields.
 */
using strange.extensions.context.impl;
using UnityEngine;

public partial class MainMenuContextView : ContextView, IAnchoredView
{
  // Use this for initialization
  private void Start()
  {
    context = new MainMenuContext(this, true);
    context.Start();
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
    gameObject.DestroyAllChildren();
  }

  public Transform GetAnchor(AnchorDirection dir)
  {
    switch (dir)
    {
      case AnchorDirection.TOP_LEFT:
        return TopLeft;
      case AnchorDirection.LEFT:
        return Left;
      case AnchorDirection.BOTTOM_LEFT:
        return BottomLeft;
      case AnchorDirection.TOP:
        return Top;
      case AnchorDirection.CENTER:
        return Center;
      case AnchorDirection.BOTTOM:
        return Bottom;
      case AnchorDirection.TOP_RIGHT:
        return TopRight;
      case AnchorDirection.RIGHT:
        return Right;
      case AnchorDirection.BOTTOM_RIGHT:
        return BottomRight;
      case AnchorDirection.WORLD:
        // WORLD is looked up by name on every call rather than cached, so the scene needs an
        // active object named WorldAnchor.
        return GameObject.Find("WorldAnchor").transform;
      default:
        // An unknown direction logs a warning and falls back to the centre anchor instead of
        // returning null.
        Debug.LogWarning("Navigation could not find the correct AnchorDirection for: " + dir);
        return Center;
    }
  }
}
