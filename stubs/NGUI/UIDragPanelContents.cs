// Stand-in for NGUI 2.x UIDragPanelContents: forwards drags on its object to the draggable panel.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start() { if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject); }
	void OnDrag(Vector2 delta) { if (enabled && draggablePanel != null) draggablePanel.Drag(delta); }
}
