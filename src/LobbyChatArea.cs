/*
 * Adds each incoming chat message as a new text field under the chat table, then scrolls the
 * draggable panel so the newest line is in view. Width properties compute and cache their values
 * on first read.
 */
using Twitch;
using Twitch.DataContracts;
using System;
using UnityEngine;

public partial class LobbyChatArea : MonoBehaviour
{

    public float BackgroundWidth
    {
        get
        {
            // Zero means not yet computed, so a real zero scale is read again on every access.
            if (bgWidth == 0)
            {
                bgWidth = Background.transform.localScale.x;
            }
            return bgWidth;
        }
    }
    public float MaxTextWidth
    {
        get
        {
            if (maxTextWidth == 0)
            {
                // The room left for text is the background width minus the table's x offset, e.g.
                // 400 - 20 = 380.
                maxTextWidth = BackgroundWidth - ChatTable.transform.localPosition.x;
            }
            return maxTextWidth;
        }
    }
    void Start()
    {
        // Counts down from Int32.MaxValue, so each newer line gets a smaller number in its object
        // name.
        ChatCounter = Int32.MaxValue;
    }

    public void OnChatMessage(ChatMessage chatMessage)
    {
        // A message is shown with the "mine" prefab only when its sender id matches the logged-in
        // account id.
        string prefabPath = (CredentialsManager.Account.Id == chatMessage.SenderId) ? MyTextPrefabPath : OtherTextPrefabPath;
        LobbyTextField newField = GameObjectUtilities.CreatePrefab<LobbyTextField>(prefabPath, ChatTable.transform);
        UIDragPanelContents contents = newField.gameObject.GetComponent<UIDragPanelContents>();
        // Lines without a UIDragPanelContents are still added but don't drag the panel.
        if(contents)
        {
            contents.draggablePanel = DraggablePanel;
        }
        newField.name = string.Format("LobbyTextField{0}", ChatCounter--);
        newField.UpdateData(chatMessage.SenderName, chatMessage.Message);
        // Tells the table to lay out the new child again.
        ChatTable.repositionNow = true;
        // Springs the panel to the full content height at once (maximum strength), to bring the newest
        // line into view.
        SpringPanel.Begin(DraggablePanel.gameObject, new Vector3(0, NGUIMath.CalculateRelativeWidgetBounds(DraggablePanel.gameObject.transform).size.y, 0), float.MaxValue );
    }
}
