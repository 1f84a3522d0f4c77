/*
 * Lays out one nav bar button. At Start it computes the anchor offset and stretch width as
 * fractions of screen width, using the UI root's height and the screen aspect, and mirrors them
 * for left-side buttons. The font helpers keep the text and its shadow at one size.
 */
using UnityEngine;
using Twitch;
using Twitch.Shared;
using UI;

/// <summary>
/// only to setup navbar button specific behavior
/// </summary>
public partial class NavBarButton : UI_BaseObject
{
    public NavBarButton() :
        base()
    {
        // Buttons default to the right half; Start mirrors the offset when isRight is false.
        isRight = true;
    }

    public int FontSize
    {
        get
        {
            if(TextField != null)
                return TextField.fontSize;
            return 0;
        }
        set
        {
            if(TextField != null)
            {
                TextField.fontSize = value;
            }
            if (ShadowTextField != null)
            {
                ShadowTextField.fontSize = value;
            }
        }
    }
    
    public int FindBestFontSize() 
    {
        // 24 is returned when the background or the text field is missing.
        int fontSize = 24;
        if (Background != null && TextField != null)
        {
            var size = Background.transform.localScale.x;

            var bgStretch = Background.gameObject.GetComponent<UIStretch>();
            if (bgStretch != null)
            {
                // With a UIStretch, the width is 80% of the screen share the stretch covers,
                // instead of the local scale.
                size = Screen.width * bgStretch.relativeSize.x * 0.8f;
            }
            TextMeshField = new TextMeshField(TextField.transform);
            TextMeshField.FindBestFontSize(size, TextField.fontSize, 26);
            fontSize = TextField.fontSize;

            if(ShadowTextField != null)
            {
                ShadowTextField.fontSize = fontSize;
            }
        }

        return fontSize;
    }
	
    void Start() 
    {
        if(buttonType == ButtonType.PLAY)
        {
            return;
        }
        var root = GameObject.FindObjectOfType<UIRoot>();
        var aspect = (float)Screen.width / (float)Screen.height;
        // Converts 4 UI pixels into a screen-width fraction: the pixels over the root height,
        // times height over width. Example: height 720 at 16:9 gives 4/720 × 0.5625 = 0.003125.
        var toCenterPadUnitX = 4f / (float)root.activeHeight * ( 1 / aspect);
        var endPieceUnitX = (float)END_BUTTON_SIZE / (float)root.activeHeight * (1 / aspect);
        var barCenter = 0.0855f + toCenterPadUnitX;
        var barEnd = 0.5f - (endPieceUnitX + toCenterPadUnitX * 2);
        var gapsTotalSize = (barEnd - barCenter - (toCenterPadUnitX * 1 + toCenterPadUnitX));
        // The space between the bar centre and the end piece is split into three equal button
        // slots.
        var perButtonSize = gapsTotalSize / 3f;

        var posX = 0f;
        if(buttonType == ButtonType.SIDE)
        {
            posX = 0.5f - endPieceUnitX - toCenterPadUnitX * 1;
        }
        else
        {
            // Slot centre: half a slot past the bar centre, plus one slot and one pad per index;
            // index 1 sits at barCenter + 1.5 slots + 1 pad.
            posX = barCenter + perButtonSize * 0.5f + perButtonSize * index + toCenterPadUnitX * index;
        }
        posX = posX * (isRight ? 1 : -1);
        GetComponent<UIAnchor>().relativeOffset = new Vector2(posX, 0);//pivot of anchor should be mid, right or left

        var stretches = GetComponentsInChildren<UIStretch>();
        for (int i = 0; i < stretches.Length; i++)
        {
            if(buttonType == ButtonType.SIDE)
            {
                stretches[i].relativeSize = Vector2.right * endPieceUnitX;
            }
            else
            {
                stretches[i].relativeSize = Vector2.right * perButtonSize;
            }
        }
    }
}
