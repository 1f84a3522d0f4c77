/*
 * A settings row that captures a new key for one of two binding slots. Clicking a slot button
 * enables the component, which turns on OnGUI polling and optionally shows a dialog through
 * OnClickCallback. OnGUI records the first key, mouse or joystick button seen, waits until
 * everything is released, then disables itself, calls OnEscapePressed and, unless the key was
 * Escape, passes the bind, slot and key to Callback.
 */
using Twitch;
using UnityEngine;

public partial class UI_SettingsPanelKeyBindRow : UI_SettingsPanelRow
{
    /// <summary>
    /// Mouse and joystick buttons do not arrive as keyboard events in OnGUI, so these lists are
    /// polled through Input.
    /// </summary>
    private KeyCode[] mouseCodes = new KeyCode[7]
    {
        KeyCode.Mouse0,
        KeyCode.Mouse1,
        KeyCode.Mouse2,
        KeyCode.Mouse3,
        KeyCode.Mouse4,
        KeyCode.Mouse5,
        KeyCode.Mouse6
    };

    private KeyCode[] joystickCodes = new KeyCode[20]
    {
        KeyCode.JoystickButton0,
        KeyCode.JoystickButton1,
        KeyCode.JoystickButton2,
        KeyCode.JoystickButton3,
        KeyCode.JoystickButton4,
        KeyCode.JoystickButton5,
        KeyCode.JoystickButton6,
        KeyCode.JoystickButton7,
        KeyCode.JoystickButton8,
        KeyCode.JoystickButton9,
        KeyCode.JoystickButton10,
        KeyCode.JoystickButton11,
        KeyCode.JoystickButton12,
        KeyCode.JoystickButton13,
        KeyCode.JoystickButton14,
        KeyCode.JoystickButton15,
        KeyCode.JoystickButton16,
        KeyCode.JoystickButton17,
        KeyCode.JoystickButton18,
        KeyCode.JoystickButton19
    };

    private void Awake()
    {
        UIEventListener.Get(Button1).onClick += onClick;
        UIEventListener.Get(Button2).onClick += onClick;
        // Disabled so OnGUI does not poll until a slot button is clicked.
        enabled = false;
    }

    private void onClick(GameObject go)
    {
        // Slot 0 is the first button, 1 any other.
        currentSlot = go == Button1.gameObject ? 0 : 1;
        enabled = true;
        if (RowData.OnClickCallback != null)
        {
            SimpleDialogData dialogData = new SimpleDialogData();
            dialogData.TitleText = LocDataManager.GetString(LocStrings.KEYBIND_EDIT_ERROR_TITLE);
            // The slot is shown one-based, so the second button reads as 2.
            dialogData.BodyText = LocDataManager.FormatString(LocStrings.KEYBIND_EDIT_ERROR_MSG, new object[2]
            {
                RowData.KeyBind.KeyName,
                currentSlot + 1
            });
            RowData.OnClickCallback(dialogData);
        }
    }

    public override void Apply(SettingsPanelRowData data)
    {
        base.Apply(data);
        RowData = data as SettingsPanelKeyBindRowData;
        Button1.SetText(InputManager.GetPrettyKeyCodeName(RowData.Key1Code), true);
        Button2.SetText(InputManager.GetPrettyKeyCodeName(RowData.Key2Code), true);
    }

    private void OnGUI()
    {
        if (disableNextTick)
        {
            // The binding is committed only once every key and button is released, so the key just
            // pressed is not taken as other input.
            if (!Input.anyKey)
            {
                disableNextTick = false;
                enabled = false;
                RowData.OnEscapePressed();
                // Escape ends capture without a binding.
                if (keyCode != KeyCode.Escape && RowData.Callback != null)
                {
                    RowData.Callback(RowData.KeyBind, currentSlot, keyCode);
                }
            }
        }
        else
        {
            keyCode = KeyCode.None;
            for (int i = 0; i < mouseCodes.Length; i++)
            {
                if (Input.GetKey(mouseCodes[i]))
                {
                    keyCode = mouseCodes[i];
                    break;
                }
            }

            // A joystick button overrides a mouse button, and a keyboard key event overrides both.
            for (int j = 0; j < joystickCodes.Length; j++)
            {
                if (Input.GetKey(joystickCodes[j]))
                {
                    keyCode = joystickCodes[j];
                    break;
                }
            }

            if (Event.current.type == EventType.KeyDown && Event.current.keyCode != KeyCode.None)
                keyCode = Event.current.keyCode;

            // With Shift held, the shift key itself is taken from Input, right over left.
            if (Event.current.shift)
            {
                if (Input.GetKey(KeyCode.LeftShift))
                    keyCode = KeyCode.LeftShift;
                if (Input.GetKey(KeyCode.RightShift))
                    keyCode = KeyCode.RightShift;
            }

            if (keyCode != KeyCode.None)
            {
                // Once a key is seen, later passes only wait for release.
                disableNextTick = true;
                if (keyCode == KeyCode.Escape)
                    return;
            }
        }
    }
}
