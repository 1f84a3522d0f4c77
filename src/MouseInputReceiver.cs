using UnityEngine;

/// <summary>
/// Can be added to any game object to recieve mouse input events.  These events
/// will only be recieved if this game object is linked to a MouseInputReporter.
/// This is needed because most game objects will not have a collider on them,
/// which is a requirement to generate mouse events in Unity.  The
/// MouseInputReceiver class must have a collider attached in order to recieve
/// messages from the MouseInputReporter.
/// </summary>
[AddComponentMenu("Mouse Input/Receiver")]
public partial class MouseInputReceiver : MonoBehaviour
{
	/// <summary>
	/// Public accessor for the isMouseOver field.
	/// </summary>
	public bool IsMouseOver
	{
		get
		{
			return isMouseOver;
		}
	}

	/// <summary>
	/// On update, if the mouse has moved outside of our bounds, then the mouse
	/// out delay has been exceeded we will prepare the mouse out event.
	/// </summary>
	public void Update()
	{
		// Mouse-out is reported only after the pointer has stayed out for longer than
		// MouseOutDelay. A mouse-over in the meantime resets timeMouseOut to -1 and cancels it.
		if(isMouseOver && timeMouseOut>0f && Time.time-timeMouseOut>MouseOutDelay)
		{
			SendMessageUpwards("DoMouseOut",this,SendMessageOptions.DontRequireReceiver);
			isMouseOver=false;
		}
	}

	/// <summary>
	/// Receiver for the mouse over message, resets the time mouse out counter
	/// and sends an up stream signal indicating that the mouse has entered the
	/// area.
	/// </summary>
	public void HandleMouseOver(MonoBehaviour reporter)
	{
		SendMessageUpwards("DoMouseOver",this,SendMessageOptions.DontRequireReceiver);
		isMouseOver=true;
		// The value -1 marks that no mouse-out is pending.
		timeMouseOut=-1f;
	}

	/// <summary>
	/// Receiver for the mouse out message, starts the time mouse out counter
	/// to determine actual mouse-out state.
	/// </summary>
	public void HandleMouseOut(object reporter)
	{
		// No message is sent here. Update sends DoMouseOut later if the pointer does not come back
		// in time.
		timeMouseOut=Time.time;
	}

	/// <summary>
	/// Receiver for the mouse down message, sends an up stream signal indicating
	/// that the mouse has been clicked.
	/// </summary>
	public void HandleMouseDown(object reporter)
	{
		SendMessageUpwards("DoMouseDown",this,SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Receiver for the mouse up (a.k.a. mouse released) message, sends an up
	/// stream signal indicating that the mouse has released (this is explicitly
	/// a mouse release not on a button).
	/// </summary>
	public void HandleMouseUp(object reporter)
	{
		SendMessageUpwards("DoMouseUp",this,SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Callback for when the mouse enters the collider on this game object, sets
	/// up the receiver systems.
	/// </summary>
	public void OnMouseEnter()
	{
		// The receiver's own collider feeds the same handlers that reporters on child objects
		// reach through SendMessageUpwards.
		HandleMouseOver(this);
	}

	/// <summary>
	/// Callback for when the mouse exits the collider on this game object.
	/// </summary>
	public void OnMouseExit()
	{
		HandleMouseOut(this);
	}

	/// <summary>
	/// Callback for when the mouse is clicked on the collider on this game
	/// object.
	/// </summary>
	public void OnMouseDown()
	{
		HandleMouseDown(this);
	}

	/// <summary>
	/// Callback for when the mouse is released on the collider on this game
	/// object.
	/// </summary>
	public void OnMouseUp()
	{
		HandleMouseUp(this);
	}
}
