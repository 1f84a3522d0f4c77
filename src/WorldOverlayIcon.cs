/*
 * Keeps an icon overlay on a bound target. Bind sets the sprite, scale and callbacks, and each
 * update projects the target, clamps it toward the screen center and converts it into parent-local
 * UI coordinates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class WorldOverlayIcon : WorldOverlayBase
{
    public void Bind(Transform target, Sprite icon, Func<Color> color, Func<bool> shouldShowDirection = null, Func<float> worldYOffset = null, float scale = 1f)
    {
        this.target = target;
        imageRoot.localScale = Vector3.one * scale;
        image.sprite = icon;
        funcColor = color;
        funcShouldShowDirection = shouldShowDirection;
        funcWorldYOffset = worldYOffset;
        // Colors change only when UpdateColors is called, so it runs once here to apply the new
        // callback.
        UpdateColors();
    }

    public override void UpdatePositionAndVisibility(Camera mainCamera, RectTransform bounds)
    {
        bool onScreen;
        Vector3 screenPoint = GetAdjustedScreenPoint(mainCamera, target.position, out onScreen);
        ConstrainToCenter(bounds, mainCamera, ref screenPoint);
        Vector2 b;
        // The conversion uses the session UI camera, not the world camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(localTransform.parent as RectTransform, screenPoint, PrefabSingletonBehaviour<SessionUIRoot>.Instance.UICamera, out b);
        localTransform.localPosition = b;
    }

    public override void UpdateColors()
    {
        image.color = funcColor();
        directionArrow.color = funcColor();
    }
}
