
/*
 * A button whose background texture follows a priority. Selected wins, then disabled, which keeps
 * the current texture, then pressed, then hovered, then default. Awake subscribes to the UI
 * element's mouse events and OnDestroy unsubscribes them. The hover and press flags are tracked in
 * every state, so SetSelected and the mouse handlers can restore the right texture later.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/UI/Components/UI_Button")]
public partial class UI_Button : MonoBehaviour
{
    public UI_Element UIElement { get; private set; }
    public bool IsDisabled { get; private set; }

    protected virtual void Awake()
    {
        background = transform.Find("Background").GetComponent<GUITexture>();

        UIElement = GetComponent<UI_Element>();
        UIElement.MouseEnter += HandleMouseEnter;
        UIElement.MouseExit += HandleMouseExit;
        UIElement.MouseDown += HandleMouseDown;
        UIElement.MouseUp += HandleMouseUp;

        // The Text child is optional. The text methods below do nothing when it is absent.
        var textObject = transform.Find("Text");
        if (textObject != null)
        {
            textField = textObject.GetComponent<GUIText>();
        }

        IsDisabled = false;
    }

    private void OnDestroy()
    {
        UIElement.MouseEnter -= HandleMouseEnter;
        UIElement.MouseExit -= HandleMouseExit;
        UIElement.MouseDown -= HandleMouseDown;
        UIElement.MouseUp -= HandleMouseUp;
    }

    public string Text
    {
        get
        {
            return textField.text;
        }
        set
        {
            if (textField != null)
            {
                textField.text = value;
            }
        }
    }

    public void SetText(string text)
    {
        if (textField != null)
        {
            textField.text = text;
        }
    }

    public void SetText(string text, int fontSize)
    {
        if (textField != null)
        {
            textField.text = text;
            textField.fontSize = fontSize;
        }
    }

    public virtual void SetDisabled(bool setDisabled)
    {
        // Repeated calls with the same state return early and leave the textures alone.
        if (IsDisabled == setDisabled)
            return;

        IsDisabled = setDisabled;
        background.texture = setDisabled ? DisabledTexture : DefaultTexture;

        if (textField != null)
        {
            var alpha = setDisabled ? DisabledTextAlpha : 1.0f;
            // The label fades to DisabledTextAlpha while disabled and returns to full opacity when
            // enabled.
            textField.GetComponent<UI_Element>().Alpha = alpha;
        }
    }

    public void SetSelected(bool setSelected)
    {
        if (isSelected == setSelected)
            return;

        isSelected = setSelected;

        if (isSelected)
        {
            background.texture = SelectedTexture;
        }
        else if (isPressed)
        {
            background.texture = DownTexture;
        }
        else if (isHovered)
        {
            background.texture = HoverTexture;
        }
        else
        {
            background.texture = DefaultTexture;
        }
    }

    public void Reset()
    {
        IsDisabled = false;
        isSelected = false;
        isPressed = false;
        isHovered = false;

        if (background != null)
        {
            background.texture = DefaultTexture;
        }
    }

    private void HandleMouseEnter(UIElementEventArgs args)
    {
        if (isSelected)
        {
            background.texture = SelectedTexture;
        }
        else if (!IsDisabled)
        {
            background.texture = isPressed ? DownTexture : HoverTexture;
        }

        // Hover is recorded even when selected or disabled, so later state changes can restore the
        // right look.
        isHovered = true;
    }

    private void HandleMouseExit(UIElementEventArgs args)
    {
        if (isSelected)
        {
            background.texture = SelectedTexture;
        }
        else if (!IsDisabled)
        {
            background.texture = DefaultTexture;
        }

        isHovered = false;
    }

    private void HandleMouseDown(UIElementEventArgs args)
    {
        if (isSelected)
        {
            background.texture = SelectedTexture;
        }
        else if (!IsDisabled)
        {
            background.texture = DownTexture;
        }

        // A press on a disabled button is never recorded.
        isPressed = !IsDisabled;
    }

    private void HandleMouseUp(UIElementEventArgs args)
    {
        if (isSelected)
        {
            background.texture = SelectedTexture;
        }
        else if (!IsDisabled)
        {
            background.texture = isHovered ? HoverTexture : DefaultTexture;
        }

        isPressed = false;
    }

    public Rect GetScreenRect()
    {
        return background.GetScreenRect();
    }

    public Rect pixelInset
    {
        get
        {
            return background.pixelInset;
        }
    }
}
