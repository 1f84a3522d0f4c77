/*
 * Sets up one chat row. Its text is wrapped to a width, and its Spacer is sized to that width and
 * to the text height plus 3.
 */
using UnityEngine;

public partial class ChatLogMessage : MonoBehaviour
{
    public static readonly string PREFAB_PATH = "Prefabs/UI/ChatLog/ChatLogMessage";

    public void UpdateTextMeshClipping(UIPanel panel)
    {
        TextField.WrapText(panel.clipRange.z);
        Spacer.cachedTransform.localScale = new Vector3(panel.clipRange.z, TextField.height + 3, 1);
        panel.ClipTextField(TextField);
    }

    public void UpdateData(string message, Color color)
    {
        TextField.text = message;
        TextField.color = color;

        TextField.WrapText(Spacer.cachedTransform.localScale.x);

        Spacer.cachedTransform.localScale = new Vector3(Spacer.cachedTransform.localScale.x, TextField.height + 3, 1);
    }
}
