/*
 * A clickable text label whose background texture follows its mouse state: Default, MouseOver or
 * Clicked. Start subscribes to the element's mouse events, which are ignored while Disabled is
 * set.
 */
using UnityEngine;
using System;

[AddComponentMenu("Valvafen/UI/Components/TextButton")]
public partial class TextButton : MonoBehaviour
{
    public UI_Element UIElement { get; private set; }

    public String Text
    {
        get { return buttonText; }
        set
        {
            buttonText = value;
            if (myGuiText != null)
            {
                myGuiText.text = buttonText;
            }
        }
    }

    public bool Disabled
    {
        get { return disabled; }
        set
        {
            disabled = value;

            // Re-enabling clears the pressed and hover state and shows the Default texture.
            if (!value)
            {
                Reset();
            }
        }
    }

    public bool IsVisible
    {
        get { return UIElement.IsVisible; }
        set
        {
            // The texture is set only on a real change of visibility. Showing gives the Default
            // look, and hiding clears the pressed and hover state.
            if (value && !UIElement.IsVisible)
                myGuiTexture.texture = Default;
            else if (!value && UIElement.IsVisible)
                Reset();

            UIElement.IsVisible = value;
        }
    }

    private void HandleMouseEnter(UIElementEventArgs args)
    {
        if (!Disabled)
        {
            // Moving back over a button still held down keeps the Clicked look.
            myGuiTexture.texture = isPressed ? Clicked : MouseOver;
            isHovered = true;
        }
    }

    private void HandleMouseExit(UIElementEventArgs args)
    {
        if (!Disabled)
        {
            myGuiTexture.texture = Default;
            isHovered = false;
        }
    }

    private void HandleMouseDown(UIElementEventArgs args)
    {
        if (!Disabled)
        {
            isPressed = true;
            myGuiTexture.texture = Clicked;
        }
    }

    private void HandleMouseUp(UIElementEventArgs args)
    {
        if (!Disabled)
        {
            isPressed = false;
            // On release, the look returns to hover or default, depending on whether the pointer
            // is still over the button.
            myGuiTexture.texture = isHovered ? MouseOver : Default;
        }
    }

    #region Awake, Start

    private void Awake()
    {
        UIElement = GetComponent<UI_Element>();
        myGuiText = transform.Find("Text").GetComponent<GUIText>();
        myGuiTexture = transform.Find("Background").GetComponent<GUITexture>();

        // This runs before Start, so an Action left empty takes the serialized text, which may
        // itself be empty.
        if (String.IsNullOrEmpty(Action))
            Action = Text;
    }

    private void Start()
    {
        UIElement.MouseEnter += HandleMouseEnter;
        UIElement.MouseExit += HandleMouseExit;
        UIElement.MouseDown += HandleMouseDown;
        UIElement.MouseUp += HandleMouseUp;

        // If no text was set, the button adopts the label's text. Otherwise it pushes its own text
        // to the label.
        if (String.IsNullOrEmpty(Text))
        {
            Text = myGuiText.text;
        }
        else
        {
            myGuiText.text = Text;
        }
    }

    #endregion

    public void Reset()
    {
        isPressed = false;
        isHovered = false;
        myGuiTexture.texture = Default;
    }
}
