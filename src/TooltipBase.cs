/*
 * Base for tooltips: exposes a size read from BoundsWidget's local scale, plus the placement
 * offset and padding that the tooltip layer mediator uses when positioning a tooltip.
 */
using UnityEngine;

public partial class TooltipBase : BaseView {
  public Vector2 BaseOffset = new Vector2(30, 0);
  public Vector2 Padding = new Vector2(0, 22.5f);

  public TooltipBase() {}

  /// <summary>
  /// Returns 0 and logs an error when BoundsWidget is unset, so positioning then treats the tooltip
  /// as zero-wide.
  /// </summary>
  public float width {
    get {
      float width = 0f;
      if(BoundsWidget != null) {
        width = BoundsWidget.cachedTransform.localScale.x;
      } else {
        Debug.LogError("BoundsWidget for tooltip " + this + " is null!");
      }
      return width;
    }
  }

  public float height {
    get {
      float height = 0f;
      if(BoundsWidget != null) {
        height = BoundsWidget.cachedTransform.localScale.y;
      } else {
        Debug.LogError("BoundsWidget for tooltip " + this + " is null!");
      }
      return height;
    }
  }
  public Vector2 GetBaseOffset() {
    return BaseOffset;
  }

  public Vector2 GetPadding() {
    return Padding;
  }
}
