/*
 * Gives a text box that shows an NGUI label while idle and, while focused, draws an IMGUI text
 * field over the background sprite to take keystrokes. The component's own enabled flag doubles as
 * the focus state, because Unity calls OnGUI only on enabled behaviours. Clicking the background
 * calls FocusField, which enables it. OnGUI then handles arrow keys, Return submission and clicks
 * outside the box. UnfocusField goes through Reset, which writes the text or the localized
 * placeholder back into the label and disables the component.
 */
using UnityEngine;
using System;

public partial class UITextInput : MonoBehaviour
{
    ///<summary>text colored set when the input is focused</summary>
    private Color inputTextColor = Color.clear;
    ///<summary>How many pixels this textbox is wide</summary>
    public float StartingWidth { get; private set; }

    public string Text
    {
        get
        {
            return this.text;
        }
        // Flagging resetCursorToEnd makes the next OnGUI pass give this field keyboard focus
        // again.
        set
        {
            this.text = value;
            this.resetCursorToEnd = true;
        }
    }
    public string Prompt
    {
        get { return PromptField.text; }
        set { SetPrompt(value); }
    }

    public float Width
    {
        get
        {
            return InputBackground.transform.localScale.x;
        }
        // SetPrompt runs last and narrows the background by the prompt width, measured from the
        // stroke's scale, so the background ends up narrower than the value given.
        set
        {
            MathUtilities.SetLocalScale(InputBackground.transform, value);
            MathUtilities.SetLocalScale(InputStroke.transform, value);
            MathUtilities.SetLocalScale(InputStroke2Px.transform, value);
            SetPrompt(PromptField.text);
        }
    }

    /// <summary>
    /// Starting disabled keeps OnGUI, and so the IMGUI field, off until FocusField runs.
    /// </summary>
    void Awake()
    {
        //starts as disabled
        this.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(InputBackground).onClick += onFieldClick;
        NGUITools.SetEnabled(InputStroke2Px.gameObject, false);
        // Color.clear marks that no text color has been set, so a color given by SetTextColor
        // before Start is kept over the label's color.
        if (this.inputTextColor == Color.clear)
        {
            SetTextColor(LabelField.color);
        }

        CreateStyle();

        StartingWidth = InputBackground.transform.localScale.x;
    }

    void onFieldClick(GameObject go)
    {
        FocusField();
    }

    public void FocusField()
    {
        Input.ResetInputAxes();
        // An enabled component is already focused, and preventBindKeyText blocks focusing
        // entirely.
        if (this.enabled || this.preventBindKeyText)
        {
            //early out if this box is already active
            return;
        }

        //set the flags
        this.enabled = true;
        this.LabelField.text = string.Empty;
        // waitingForNoKey makes OnGUI swallow the first Return event after focusing instead of
        // submitting it.
        this.waitingForNoKey = true;
        this.resetCursorToEnd = true;

        //signals childrens
        FocusChangedSignal.Dispatch(true);

    }


    /// <summary>
    /// Changes the color of all the components used for this input
    /// </summary>
    public void SetStrokeColor(Color color, bool isTwoPixelStroke = false)
    {
        // Only one stroke sprite is shown, but both get the color so switching thickness later
        // keeps it.
        NGUITools.SetEnabled(InputStroke.gameObject, !isTwoPixelStroke);
        NGUITools.SetEnabled(InputStroke2Px.gameObject, isTwoPixelStroke);

        this.InputStroke.color = color;
        this.InputStroke2Px.color = color;
        this.PromptField.color = color;
        SetTextColor(color);
    }

    public void SetTextColor(Color color)
    {
        this.inputTextColor = color;
        if (this.inputStyle != null)
        {
            this.inputStyle.normal.textColor = color;
        }
    }

    /// <summary>
    /// Removes the label on the input field, If it is empty the default string is shown
    /// </summary>
    public void Clear()
    {
        if (LabelField != null)
        {
            LabelField.text = LocDataManager.GetString(DefaultLocString);
            LabelField.color = DefaultColor;
        }
        text = string.Empty;

    }

    public void UnfocusField()
    {
        // Only a focused field unfocuses, so FocusChangedSignal(false) is not dispatched for an
        // already idle box.
        if (this.enabled == false)
            return;

        this.Reset();

        this.FocusChangedSignal.Dispatch(false);
    }

    public void Reset()
    {
        if (LabelField != null)
        {
            // Empty input shows the localized default string in DefaultColor rather than a blank
            // label.
            if (text == string.Empty)
            {
                LabelField.text = LocDataManager.GetString(DefaultLocString);
                LabelField.color = DefaultColor;
            }
            else
            {
                LabelField.text = text;
                LabelField.color = inputTextColor;
            }

            // The label is cut to the background width less an 18-unit margin, ending in "..".
            LabelField.Truncate(InputBackground.transform.localScale.x - 18f, "..");
        }

        this.enabled = false;
    }
    /// <summary>
    /// Update the text label, catch keyboard return signals
    /// </summary>
    void OnGUI()
    {
        if (Event.current.keyCode == KeyCode.UpArrow && Event.current.type == EventType.KeyDown)
        {
            OnUpArrowSignal.Dispatch();
        }
        else if (Event.current.keyCode == KeyCode.DownArrow && Event.current.type == EventType.KeyDown)
        {
            OnDownArrowSignal.Dispatch();
        }
        //when we refocus the keyboard, don't send it as a submitted text
        if (this.waitingForNoKey && Event.current.isKey && Event.current.keyCode == KeyCode.Return)
        {
            this.waitingForNoKey = false;
            return;
        }
        else if (Event.current.isKey && Event.current.keyCode == KeyCode.Return && !this.waitingForNoKey)
        {
            // The text is cleared before UnfocusField, so Reset then shows the placeholder instead
            // of the submitted line.
            OnRawChatInputSignal.Dispatch(this.text);
            this.text = string.Empty;
            this.UnfocusField();
            return;
        }

        Rect inputPos = UICamera.GetScreenRectForSprite(InputBackground);
        Vector3 inputMousePos = Input.mousePosition;
        // Input.mousePosition counts y from the bottom of the screen and IMGUI rects count it from
        // the top. With Screen.height 1080, a mouse y of 100 becomes 980.
        inputMousePos.y = Screen.height - inputMousePos.y;
        if (Input.GetMouseButtonDown(0) && !inputPos.Contains(inputMousePos))
        {

            UnfocusField();
            return;
        }


        // This converts NGUI sizes to screen pixels. A pixelSizeAdjustment of 0.5 gives a factor
        // of 2, so the left and right padding become 22 and 10.
        float pixelAdjust = 1f / UIRoot.Instance.pixelSizeAdjustment;

        inputStyle.fontSize = (int)(LabelField.fontSize * pixelAdjust);
        inputStyle.padding = new RectOffset((int)(pixelAdjust * 11), (int)(pixelAdjust * 5), 5, 3);

        // Naming the control lets GUI.FocusControl target this instance's field below.
        GUI.SetNextControlName("input" + GetInstanceID());
        //set our text as the concatenation of the keystrokes
        text = GUI.TextField(inputPos, text, MaxChars, inputStyle);

        TextEditor te = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl);
        if (resetCursorToEnd)
        {
            // The flag is cleared first so focus is forced once, not every frame.
            resetCursorToEnd = false;
            GUI.FocusControl("input" + GetInstanceID());
            te = (TextEditor)GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl);
            if (te != null)
            {
            }
        }

        int index = text.IndexOf("\n", StringComparison.Ordinal);
        // Removing newlines keeps the entry a single line.
        if (index != -1)
        {
            text = text.Replace("\n", string.Empty);
        }
    }

    /// <summary>
    /// Creates a GUIStyle based on what the label looks like
    /// </summary>
    void CreateStyle()
    {
        // The style is built only once. Later color changes reach it through SetTextColor.
        if (this.inputStyle != null)
            return;

        this.inputStyle = new GUIStyle();
        inputStyle.font = this.LabelField.font;
        inputStyle.fontSize = this.LabelField.fontSize;
        inputStyle.fontStyle = this.LabelField.fontStyle;
        inputStyle.normal.textColor = this.inputTextColor;
        inputStyle.padding = new RectOffset(11, 5, 3, 3);
    }

    /// <summary>
    /// Changes the prompt value and shrinks the width of the box to fit
    /// </summary>
    void SetPrompt(string value)
    {
        PromptField.text = value;
        float amt = PromptField.width;
        // Example: with the stroke at x 0 and scale 300 and a prompt 60 wide, the background moves
        // to x 60 with scale 240, leaving the prompt the left part of the box.
        MathUtilities.SetLocalPosition(InputBackground.transform, InputStroke.transform.localPosition.x + amt);
        MathUtilities.SetLocalScale(InputBackground.transform, InputStroke.transform.localScale.x - amt);
    }


}
