/*
 * Plays a UI sound for each mouse or drop interaction on the same object. Awake subscribes one
 * handler to each UI_Element event, plus one to a UI_DragDropTarget when present, and each handler
 * passes its Interactions value to PlaySound. PlaySound drops the interaction if it is muted or
 * the attached UI_Button is disabled; otherwise it plays the matching clip through UI_Manager.
 * MuteInteraction and UnmuteInteraction keep the muted set as bit flags.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/UI/Sounds/UI_InteractionSound")]
public partial class UI_InteractionSound : MonoBehaviour
{

	void Awake()
	{
		this.uiElement = GetComponent<UI_Element>();
		if (this.uiElement != null)
		{
			this.uiElement.MouseEnter += this.HandleMouseEnter;
			this.uiElement.MouseExit += this.HandleMouseExit;
			this.uiElement.MouseDown += this.HandleMouseDown;
			this.uiElement.MouseUp += this.HandleMouseUp;
			this.uiElement.MouseClick += this.HandleMouseClick;
			this.uiElement.MouseRightClick += this.HandleMouseRightClick;
			this.uiElement.MouseDoubleClick += this.HandleMouseDoubleClick;
		}

		// Cached only for the disabled check; without a button, nothing is silenced that way.
		this.uiButton = GetComponent<UI_Button>();
		UI_DragDropTarget uiDragDropTarget = GetComponent<UI_DragDropTarget>();
		if(uiDragDropTarget != null)
		{
			uiDragDropTarget.ReceivedDrop += HandleDragDropTargetReceivedDrop;
		}
	}
	
	public void PlaySound(Interactions interaction)
	{
		// IS MUTED?
		bool isMuted = ((interaction & this.mutedInteractions) != 0);
		if(isMuted)
		{
			return;
		}

        // IS ENABLED?
        if(this.uiButton != null && this.uiButton.IsDisabled == true)
		{
			return;
		}

		// PLAY INTERACTION AUDIO
		switch(interaction)
		{
		case Interactions.NONE:
			break;
		
		case Interactions.MOUSE_ENTER:
			UI_Manager.Instance.PlaySound(this.MouseEnter);
			break;

		case Interactions.MOUSE_EXIT:
			UI_Manager.Instance.PlaySound (this.MouseExit);
			break;
		
		case Interactions.MOUSE_DOWN:
			UI_Manager.Instance.PlaySound (this.MouseDown);
			break;
		
		case Interactions.MOUSE_UP:
			UI_Manager.Instance.PlaySound (this.MouseUp);
			break;
		
		case Interactions.MOUSE_CLICK:
			UI_Manager.Instance.PlaySound (this.MouseClick);
			break;
		
		case Interactions.MOUSE_RIGHT_CLICK:
			UI_Manager.Instance.PlaySound (this.MouseRightClick);
			break;
		
		case Interactions.MOUSE_DOUBLE_CLICK:
			UI_Manager.Instance.PlaySound (this.MouseDoubleClick);
			break;

		case Interactions.DRAG_RECEIVED_DROP:
			UI_Manager.Instance.PlaySound (this.ReceivedDrop);
			break;
			
		default:
			break;
		}
	}

	public void MuteInteraction(Interactions interaction)
	{
		// Setting a bit that is already set has no further effect, so muting twice changes
		// nothing.
		this.mutedInteractions |= interaction;
	}

	public void UnmuteInteraction(Interactions interaction)
	{
		// Clears only the given bits, and the others stay muted.
		this.mutedInteractions &= ~interaction;
	}

	#region Event Handlers

	private void HandleMouseRightClick(UIElementEventArgs args)
	{
		this.PlaySound(Interactions.MOUSE_RIGHT_CLICK);
	}

	private void HandleDragDropTargetReceivedDrop(UI_DragDropTarget arg1, UI_Draggable arg2)
	{
		this.PlaySound(Interactions.DRAG_RECEIVED_DROP);
	}

	private void HandleMouseEnter(UIElementEventArgs args)
	{
		this.PlaySound(Interactions.MOUSE_ENTER);
	}
	
	private void HandleMouseExit(UIElementEventArgs args)
	{
		this.PlaySound(Interactions.MOUSE_EXIT);
	}
	
	private void HandleMouseDown(UIElementEventArgs args)
	{
		this.PlaySound(Interactions.MOUSE_DOWN);
	}
	
	private void HandleMouseUp(UIElementEventArgs args)
	{
		this.PlaySound(Interactions.MOUSE_UP);
	}
	
	private void HandleMouseClick(UIElementEventArgs args)
	{
		this.PlaySound(Interactions.MOUSE_CLICK);
	}
	
	private void HandleMouseDoubleClick(UIElementEventArgs args)
	{
		this.PlaySound(Interactions.MOUSE_DOUBLE_CLICK);
	}

	#endregion
}
