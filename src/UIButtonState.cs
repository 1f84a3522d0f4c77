using UnityEngine;

public partial class UIButtonState : UIButton
{
    // Use this for initialization
    void Start()
    {
		// Gives the button a collider so it receives hover and press events.
		NGUITools.AddWidgetCollider(gameObject);
		
        if(this.HoverObject != null)
        {
            NGUITools.SetActive(this.HoverObject.gameObject, false);
        }
        if (this.DisabledObject != null)
        {
            NGUITools.SetActive(this.DisabledObject.gameObject, !this.isEnabled);
        }

        // The text takes the disabled color when the button is disabled, and the pressed color
        // when it is enabled.
        if (TextDisabledColor != null && !isEnabled)
        {
            TextDisabledColor.color = disabledColor;
        }
        else if(TextDisabledColor != null && isEnabled)
        {
            TextDisabledColor.color = pressed;
        }
    }

    /// <summary>
    /// Hides the hover object so it doesn't still show when the button is re-enabled.
    /// </summary>
    void OnDisable()
    {
        OnHover(false);
    }

    /// <summary>
    /// When hovered on show the hover object
    /// </summary>
    /// <param name="isOver"></param>
    public override void OnHover(bool isOver)
    {
        if (this.HoverObject != null)
        {
            NGUITools.SetActive(HoverObject.gameObject, isOver && this.isEnabled);
        }
    }

    /// <summary>
    /// When the button is pressed
    /// </summary>
    /// <param name="isPressed"></param>
    public override void OnPress (bool isPressed)
	{
        // Disabled buttons ignore presses entirely.
        if (this.isEnabled)
        {
            base.OnPress(isPressed);
        }
	}

    /// <summary>
    /// Check to see if our button should be on/off
    /// </summary>
    /// <param name="shouldBeEnabled"></param>
    public override void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		// The disabled overlay shows only while the button object itself is active.
		NGUITools.SetActive(this.DisabledObject, !shouldBeEnabled && this.gameObject.activeSelf);

        if (TextDisabledColor != null && !shouldBeEnabled)
        {
            TextDisabledColor.color = disabledColor;
        }
        else if (TextDisabledColor != null && shouldBeEnabled)
        {
            TextDisabledColor.color = pressed;
        }
	}
	
	public void SetHightlighted(bool active)
	{
		NGUITools.SetActive(DisabledObject, active);
	}
	
}
