/*
 * Shows and hides tooltips in response to TooltipSignal by double dispatch: the data object calls
 * back into whichever Show or Hide method here fits its kind. Each Show method fills the single
 * tooltip instance held by the view. Position then anchors it to the right of the target widget,
 * moves it to the left when it would pass the right screen edge, and shifts it vertically when it
 * would leave the top or bottom. Hiding never deactivates a tooltip; it pushes the anchor offset
 * 10000 units away.
 */
using UnityEngine;
using IxroNix;
using Twitch;

public partial class TooltipLayerMediator : strange.extensions.mediation.impl.Mediator, ITooltipCreator {
  public TooltipLayerMediator() {}

  public override void OnRegister() {
    TooltipSignal.AddListener(Show);
  }

  public override void OnRemove() {
    TooltipSignal.RemoveListener(Show);
  }

  void Show(ITooltipData data, UIWidget target, bool show) {
    if(show) {
      data.ShowTooltip(this, target);
    } else {
      data.HideTooltip(this);
    }
  }

  /// <summary>
  /// Bounds are measured relative to the root, and each check compares against half the screen
  /// extent, treating the root's origin as the screen center.
  /// </summary>
  void Position(TooltipBase tooltip, UIWidget target) {
    tooltip.Anchor.widgetContainer = target;

    var side = UIAnchor.Side.Right;

    //check for being off screen x position.
    var targetBounds = GetBounds(target.cachedTransform);
    var tooltipBounds = GetBounds(tooltip.transform);

    float targetMaxX = targetBounds.max.x;
    float tooltipWidth = tooltip.width;

    // Example: on a screen 1280 wide the limit is 640, and a target ending at x 500 with base
    // offset 30 and width 200 reaches 730, so the tooltip goes left with offsetX -230.
    if(targetMaxX + tooltip.GetBaseOffset().x + tooltipWidth > ScreenWidth * .5f) {
      side = UIAnchor.Side.Left;
    }

    //check for being off screen y positions and fix if possible.
    var offsetX = side == UIAnchor.Side.Left ? (-tooltip.GetBaseOffset().x - tooltipWidth) : tooltip.GetBaseOffset().x; //flip the offset direction if going off screen.

    var offsetY = 0f;

    float tooltipHeight = tooltip.height - tooltip.Padding.y;
    // offset is the target's center y minus the tooltip's height; screenOffsetBottom below zero
    // means the tooltip passes the lower edge by that amount.
    float offset = tooltipBounds.size.y * -1f + targetBounds.center.y;
    float top = targetBounds.max.y + tooltip.Padding.y;
    var screenOffsetBottom = (ScreenHeight * .5f) + offset - ScreenPadding; // Bottom
    var screenOffsetTop = top - (ScreenHeight * .5f) + ScreenPadding; // Top

    // When both edges overflow, the bottom correction wins.
    if(screenOffsetBottom < 0f) {
      // off bottom of screen
      offsetY = -screenOffsetBottom;
    } else if(screenOffsetTop > 0f) {
      // off top of screen
      offsetY = -screenOffsetTop;
    }

    tooltip.Anchor.side = side;
    tooltip.Anchor.relativeOffsetPixelAdjust.x = offsetX;
    tooltip.Anchor.relativeOffsetPixelAdjust.y = offsetY;
  }

  /// <summary>
  /// The screen size is scaled by UIRoot's pixel adjustment so that it matches the UI units the
  /// bounds use.
  /// </summary>
  float ScreenHeight {
    get { return UIRoot.GetPixelSizeAdjustment(gameObject) * Screen.height; }
  }

  float ScreenWidth {
    get { return UIRoot.GetPixelSizeAdjustment(gameObject) * Screen.width; }
  }

  Bounds GetBounds(Transform trans) {
    var rootContextView = contextView.GetComponent<RootContextView>();
    var bounds = NGUIMath.CalculateRelativeWidgetBounds(rootContextView.transform, trans);
    return bounds;
  }

  #region TextTooltip
  public void ShowTextTooltip(TextTooltipData data, UIWidget target) {
    view.TextTooltip.UpdateData(data);
    Position(view.TextTooltip, target);
  }

  public void HideTextTooltip() {
    HideTooltip(view.TextTooltip);
  }
  #endregion TextTooltip

  #region WeaponModTooltip
  public void ShowWeaponModTooltip(WeaponModTooltipData data, UIWidget target) {
    NGUITools.SetActive(view.ModTooltip, true);
    view.ModTooltip.UpdateData(data);
    Position(view.ModTooltip, target);
  }

  public void HideWeaponModTooltip() {
    HideTooltip(view.ModTooltip);
  }
  #endregion WeaponModTooltip

  #region WeaponTooltip
  public void ShowWeaponTooltip(WeaponTooltipData data, UIWidget target) {
    view.WeaponTooltip.UpdateData(data);
    Position(view.WeaponTooltip, target);
  }

  public void HideWeaponTooltip() {
    HideTooltip(view.WeaponTooltip);
  }
  #endregion WeaponTooltip

  #region WeaponNodeTooltip
  public void ShowWeaponLevelTooltip(WeaponLevelTooltipData data, UIWidget target) {
    view.WeaponLevelTooltip.UpdateData(data);
    Position(view.WeaponLevelTooltip, target);
  }

  public void HideWeaponLevelTooltip() {
    HideTooltip(view.WeaponLevelTooltip);
  }
  #endregion WeaponNodeTooltip

  #region Helpers
  void HideTooltip(TooltipBase tooltip) {
    tooltip.Anchor.relativeOffsetPixelAdjust.x = 10000f;
    tooltip.Anchor.relativeOffsetPixelAdjust.y = 10000f;
  }
  #endregion Helpers
}
