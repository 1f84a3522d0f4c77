using UnityEngine;

/// <summary>
/// This component must be added to any game object intended to emit mouse input
/// events.  In conjunction with a MouseInputReceiver, it will solve the problem
/// that most game objects will not have colliders on them, which is a Unity
/// requirement for generating mouse events.  This class wraps mouse events with
/// the MouseInputReceiver class object, allowing those events to be recieved.
/// </summary>
[AddComponentMenu("Mouse Input/Reporter")]
public class MouseInputReporter : MonoBehaviour
{
	/// <summary>
	/// Callback for when the mouse enters the collider on this game object, sends
	/// up stream messages indicating the event.
	/// </summary>
	public void OnMouseEnter()
	{
		// The message goes up the parent chain to the nearest MouseInputReceiver. Because
		// DontRequireReceiver is set, it is silently dropped if there is none.
		SendMessageUpwards("HandleMouseOver",this,SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Callback for when the mouse exits the collider on this game object.
	/// </summary>
	public void OnMouseExit()
	{
		SendMessageUpwards("HandleMouseOut",this,SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Callback for when the mouse is clicked on the collider on this game
	/// object.
	/// </summary>
	public void OnMouseDown()
	{
		SendMessageUpwards("HandleMouseDown",this,SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Callback for when the mouse is released on the collider on this game
	/// object.
	/// </summary>
	public void OnMouseUp()
	{
		// This is sent to HandleMouseUp on the receiver, which passes DoMouseUp further up.
		SendMessageUpwards("HandleMouseUp",this,SendMessageOptions.DontRequireReceiver);
	}
}
