using UnityEngine;

public partial class MapBtnState : UIButton
{
    void Start()
    {
        NGUITools.AddWidgetCollider(this.gameObject);

        if (this.HoverObject != null)
            NGUITools.SetActive(this.HoverObject.gameObject, false);
        if (this.ClickedObject != null)
            NGUITools.SetActive(this.ClickedObject.gameObject, false);

        // Get default material
        this.defaultMat = this.tweenTarget.GetComponent<UITexture>().material;

        // Initialize gray scale mat
        if (this.InactiveMat != null)
        {
            // Copies the shared grey material so setting its texture does not change other buttons
            // that use it.
            this.InactiveMat = new Material(this.InactiveMat);
            this.InactiveMat.mainTexture = this.defaultMat.mainTexture;
        }

        this.SetGrayScale(!this.isEnabled);
    }

    /// <summary>
    /// Clears the hover and clicked markers so the button shows neither when it is re-enabled.
    /// </summary>
    void OnDisable()
    {
        this.OnHover(false);
        this.ToggleClicked(false);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="isOver"></param>
    public override void OnHover(bool isOver)
    {
        if (this.HoverObject != null)
            NGUITools.SetActive(this.HoverObject.gameObject, isOver && isEnabled);
    }

    /// <summary>
    /// Called when the btn is enabled.
    /// Change color if gameobject is disabled
    /// </summary>
    protected override void OnEnable()
    {
        if (isEnabled)
        {
            base.OnEnable();
            this.SetGrayScale(false);
        }
        else
        {
            this.SetGrayScale(true);
        }
    }

    /// <summary>
    /// The clicked marker is shown even when the button is disabled and the press is ignored.
    /// </summary>
    public override void OnPress(bool isPressed)
    {
        if (this.isEnabled)
            base.OnPress(isPressed);

        if(this.ClickedObject != null)
            NGUITools.SetActive(this.ClickedObject.gameObject, true); 
    }

    /// <summary>
    /// Toggles the clicked toggle object
    /// </summary>
    public void ToggleClicked(bool value = false)
    {
        if (this.ClickedObject != null && !value)
        {
            NGUITools.SetActive(this.ClickedObject.gameObject, false);
        }
        else if (this.ClickedObject != null)
        {
            NGUITools.SetActive(this.ClickedObject.gameObject, true); 
        }
    }

    /// <summary>
    /// Change Gray Scale
    /// </summary>
    /// <param name="value"></param>
    public void SetGrayScale(bool value)
    {
        if (this.InactiveMat != null && this.defaultMat != null)
        {
            // Change material if value is true, else set it back to default.
            if (value)
            {
                this.tweenTarget.GetComponent<UITexture>().material = this.InactiveMat;
            }
            else
            {
                this.tweenTarget.GetComponent<UITexture>().material = this.defaultMat;
            }
        }
    }
}
