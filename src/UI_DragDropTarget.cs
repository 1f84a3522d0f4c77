/*
 * Registers this drop target with UI_Manager on Start and unregisters it on destroy, and relays
 * drag-started, drag-ended and drop notifications to its events, passing itself and the draggable.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/UI/Components/Dragging/UI_DragDropTarget")]
public partial class UI_DragDropTarget : MonoBehaviour
{
    #region Unity UI Component Attributes
    private void Awake()
    {
    }
    #endregion

    #region Registration
    private void Start()
    {
        UI_Manager.Instance.RegisterDropTarget(this);
    }
    #endregion

    #region Drag Events
    public void DispatchDragStarted(UI_Draggable draggable)
    {
        DragStarted?.Invoke(this, draggable);
    }

    public void DispatchDragEnded(UI_Draggable draggable)
    {
        DragEnded?.Invoke(this, draggable);
    }
    #endregion

    #region Drop Events
    public void ReceiveDrop(UI_Draggable draggable)
    {
        ReceivedDrop?.Invoke(this, draggable);
    }
    #endregion

    #region Unregistration
    private void OnDestroy()
    {
        // Unregistration is skipped when no manager instance remains.
        if (UI_Manager.Instance != null)
        {
            UI_Manager.Instance.UnregisterDropTarget(this);
        }
    }
    #endregion
}
