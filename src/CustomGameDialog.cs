/*
 * Dialog view whose constructor sets the element width, spacing, focused index and description
 * width.
 */
using Twitch;

public partial class CustomGameDialog : Navigable
{
    public static string PREFAB_PATH = "Prefabs/UI/CustomGameDialog";

    public CustomGameDialog()
    {
        elementwidth = 428f;
        elementSpacing = 36f;
        elementFocus = 3;
        DescriptionWidth = 250f;
    }
}
