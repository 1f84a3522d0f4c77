/*
 * Shows a tooltip for its widget once the pointer has rested on it for DelayInSeconds, and hides
 * it on hover exit or click, all through ToolTipSignal. Start resolves the target widget and the
 * data from serialized fields or sibling components, and otherwise from an ITooltipTarget on the
 * same object. In edit mode it stops after the component lookups. It adds a collider if one is
 * missing, so that hover events can fire, and hooks its handlers only when data was found.
 */
using UnityEngine;
using System.Collections;
using IxroNix;
using strange.extensions.signal.impl;

[ExecuteInEditMode]
public partial class TooltipTargetComponent : strange.extensions.mediation.impl.View {

  public TooltipTargetComponent() {
    DelayInSeconds = 0.5f;
  }

  protected override void Start() {
    if(LinkableTooltipData == null) {
      LinkableTooltipData = gameObject.GetComponent<LinkableTooltipData>();
    }

    if(TooltipTarget == null) {
      TooltipTarget = gameObject.GetComponent<UIWidget>();
    }

    if(!Application.isPlaying) return;

    base.Start();

    if(TooltipTarget == null || LinkableTooltipData == null) {
      target = GameObjectUtilities.GetComponentOfInterface<ITooltipTarget>(gameObject);
      if(target != null) {
        TooltipTarget = target.GetTooltipTarget();
        data = target.GetTooltipData();
      } else {
        Debug.LogError("TooltipTargetComponent on " + gameObject.name + " did not have prefab values and could not find an ITooltipTarget on its gameObject. Potential Crash!!! Fix Immediately!");
      }
    } else {
      data = LinkableTooltipData.GetData();
    }

    var boxCollider = gameObject.GetComponent<BoxCollider>();

    if(boxCollider == null) {
      NGUITools.AddWidgetCollider(gameObject);
      Debug.LogWarning("Collider not found on Tooltip target component: " + name + ((" creating one dynamically. Sizing could be incorrect  parent name is: " + gameObject.transform.parent.gameObject.name)));
    }

    if(data != null) {
      UIEventListener.Get(gameObject).onHover += TooltipHover;
      UIEventListener.Get(gameObject).onClick += Hide;
    } else {
      Debug.LogWarning("Tooltip data was not available on : " + name);
    }
  }

  void TooltipHover(GameObject go, bool toShow) {
    Hovered = toShow;
    if(Hovered) {
      // Every hover-in starts another delayed coroutine, and the TooltipShowing check in
      // HandleHover stops a second show.
      StartCoroutine("HandleHover");
    } else if(TooltipShowing) {
      Hide(go);
    }
  }

  void Hide(GameObject go) {
    if(TooltipShowing) {
      ToolTipSignal.Dispatch(data, TooltipTarget, false);
      TooltipShowing = false;
    }
  }

  IEnumerator HandleHover() {
    yield return new WaitForSeconds(DelayInSeconds);
    // Hovered is checked again after the wait, so leaving before the delay ends shows nothing.
    if(Hovered && data != null && !TooltipShowing) {
      ToolTipSignal.Dispatch(data, TooltipTarget, true);
      TooltipShowing = true;
    }
  }
}
