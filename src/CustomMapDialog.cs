/*
 * Dialog view whose constructor only sets the description width to 250.
 */
using Twitch;
using strange.extensions.signal.impl;
using UnityEngine;

public partial class CustomMapDialog : BaseView
{
    public static string PREFAB_PATH = "Prefabs/UI/CustomMapDialog";

    public CustomMapDialog()
    {
        DescriptionWidth = 250f;
    }
}
