/*
 * Lets a UI_Element be dragged. A mouse down on it saves its parent and pixel position, registers
 * it with UI_Manager and enables MouseFollow, and Dragging is raised on every frame that
 * MouseFollow stays enabled. A mouse up on the UI root raises DragEnd, asks UI_Manager to drop it
 * and stops the following.
 */
using System;
using UnityEngine;

[AddComponentMenu("Valvafen/UI/Components/Dragging/UI_Draggable")]
public partial class UI_Draggable : MonoBehaviour {
	public event Action<UI_Draggable> DragStart;
	public event Action<UI_Draggable> Dragging;
	public event Action<UI_Draggable> DragEnd;

	public UI_Element UIElement { get; private set; }

	void Awake()
	{
		mouseFollow = GetComponent<MouseFollow>();
		UIElement = GetComponent<UI_Element>();
		// The flag is cleared first so that EnableDrag subscribes, which leaves dragging enabled
		// after Awake.
		isDragEnabled = false;
		EnableDrag();
	}

	void Start()
	{
		mouseFollow.enabled = false;
	}
	
	void Update()
	{
		if(mouseFollow.enabled && Dragging != null)
		{
			Dragging(this);
		}
	}

	public void RestoreOriginalPosition()
	{
		UIElement.X = originalPixelPosition.x;
		UIElement.Y = originalPixelPosition.y;
	}

	public void SetDragBounds (Rect dragBounds)
	{
		mouseFollow.DragBounds = dragBounds;
		mouseFollow.UseDragBounds = true;
	}

	#region Drag enable/disable

	public void EnableDrag()
	{
		if(!isDragEnabled)
		{
			isDragEnabled = true;
			UIElement.MouseDown += HandleMouseDown;
			addCount++;
		}
	}

	public void DisableDrag()
	{
		if (isDragEnabled)
		{
			UIElement.MouseDown -= HandleMouseDown;
			isDragEnabled = false;
			removeCount++;
		}
		// This runs even when drag was already disabled, so a drag in progress stops without
		// DragEnd or DropDraggable.
		stopDraggingLogic();

	}

	#endregion

	public void ManuallyStartDrag()
	{
		originalParent = UIElement.Parent;
		originalPixelPosition.x = UIElement.X;
		originalPixelPosition.y = UIElement.Y;

		UI_Manager.Instance.StartDraggable(this);

		startDraggingLogic();
		if(DragStart != null)
		{
			DragStart(this);
		}
	}

	void HandleMouseDown (UIElementEventArgs args)
	{
		ManuallyStartDrag();
	}

	void HandleMouseUp (UIElementEventArgs args)
	{
		// Invoke events
		if(DragEnd != null)
		{
			DragEnd(this);
		}

		// Tell UIManager to drop me
		UI_Manager.Instance.DropDraggable(this);

		// Reset variables
		stopDraggingLogic();
	}

	private void startDraggingLogic()
	{
		Vector3 pos = transform.position;
		Vector3 screenPos = Camera.main.ViewportToScreenPoint(pos);
		// The gap between the object's converted screen point and the cursor becomes MouseFollow's
		// offset.
		mouseFollow.PixelOffset = screenPos - Input.mousePosition;

		mouseFollow.enabled = true;
		UI_Manager.Instance.Root.MouseUp += HandleMouseUp;
	}

	private void stopDraggingLogic()
	{
		mouseFollow.enabled = false;
		UI_Manager.Instance.Root.MouseUp -= HandleMouseUp;
	}

}
