/*
 * Extends UIButton to tween a separate outline widget's color on hover and press and to show a
 * hover-only object while the pointer is over it.
 */
using UnityEngine;

public partial class OutlinedUIButton : UIButton
{
	public override void OnHover(bool isOver)
	{
		base.OnHover(isOver);
		if( isEnabled && OutlineTweenTarget != null )
			TweenColor.Begin(OutlineTweenTarget, duration, isOver ? OutlineHover : OutlineColor);
		if(hoverObject != null)
			NGUITools.SetActive(hoverObject, isOver);
	}

	public override void OnPress(bool isPressed)
	{
		base.OnPress( isPressed );
		// On release the outline goes back to the hover color if the button is still highlighted,
		// otherwise to the resting color.
		if( isEnabled && OutlineTweenTarget != null )
			TweenColor.Begin(OutlineTweenTarget, duration, isPressed ? OutlinePressed : (UICamera.IsHighlighted(gameObject) ? OutlineHover : OutlineColor));
	}

	protected override void Init()
	{
		base.Init();

		if( OutlineTweenTarget != null ) {
			var w = OutlineTweenTarget.GetComponent<UIWidget>();
			if( w != null ) {
				// The outline widget's starting color becomes the resting color that hover and
				// press tweens return to.
				OutlineColor = w.color;
			}
		}
		if(hoverObject != null)
			NGUITools.SetActive(hoverObject, false);
	}
}
