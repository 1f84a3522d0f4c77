using Twitch;
using UnityEngine;

/// <summary>
///  Responsible for toggling the game mode btn
/// </summary>
public partial class GameModeBtnState : UIButton
{
    /// <summary>
    /// The collider lets NGUI deliver hover and press events to this button.
    /// </summary>
    void Start()
    {
        NGUITools.AddWidgetCollider(this.gameObject);
       
        if(this.HoverObject != null)
            NGUITools.SetActive(this.HoverObject.gameObject, false);

        // Set the btn to disabled
        if (this.DisabledObject != null)
            NGUITools.SetActive(this.DisabledObject.gameObject, !isEnabled);

        // Set the text
        if(this.Text != null)
            this.Text.text = this.GetGameVariation(this.GameMode);
    }

    /// <summary>
    /// Return the name of the game variation
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private string GetGameVariation(GameTypes type)
    {
        int variationID = GlobalGameData.Data.GameTypeDefinitions[type].DefaultVariation;
        return GlobalGameData.Data.GameVariationsByID[variationID].DisplayName;
    }

    void OnDisable()
    {
        this.OnHover(false);
    }

    public override void OnHover(bool isOver)
    {
        if (this.HoverObject != null)
            NGUITools.SetActive(this.HoverObject.gameObject, isOver && isEnabled);
    }

    /// <summary>
    /// Presses on a disabled mode button never reach the base handler.
    /// </summary>
    public override void OnPress(bool isPressed)
    {
        if (this.isEnabled)
            base.OnPress(isPressed);
    }

    /// <summary>
    /// The disabled overlay shows only while the object is active, whatever shouldBeEnabled says.
    /// </summary>
    public override void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        NGUITools.SetActive(this.DisabledObject, (!shouldBeEnabled && this.gameObject.activeSelf));
    }

    // Set Highlighted state
    public void SetHightlighted(bool active)
    {
        NGUITools.SetActive(this.DisabledObject, active);
    }

   
}
