using System;
using UnityEngine;

public partial class UI_DragDropTarget
{
	public Rect DropTargetSize;
	/// <summary>
	/// A plain field that is null until set. If several delegates are combined, only the last one's
	/// result is returned.
	/// </summary>
	public Func<UI_DragDropTarget, UI_Draggable, bool> CheckCanReceiveDrop;
	public event Action<UI_DragDropTarget, UI_Draggable> DragStarted;
	public event Action<UI_DragDropTarget, UI_Draggable> DragEnded;
	public event Action<UI_DragDropTarget, UI_Draggable> ReceivedDrop;
}
