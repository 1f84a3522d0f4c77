using System.Collections;
using UnityEngine;

/// <summary>
/// A mouse input proxy object can be attached to any GameObject you wish to
/// filter mouse events for.  This GameObject must have a collider component
/// attached to it and be on a layer that the mouse will interact with.
/// </summary>
[AddComponentMenu("Mouse Input/Mouse Input Proxy")]
public partial class MouseInputProxy : MonoBehaviour
{
	#region Methods

	/// <summary>
	/// Set up a default target, if one is not specified.
	/// </summary>
	void Awake ()
	{
		if(TargetGameObject == null)
		{
			TargetGameObject = gameObject;
		}
	}

	/// <summary>
	/// Called when the mouse enters the collider attached to this game object.
	/// </summary>
	void OnMouseEnter ()
	{
		if(MouseEnter!=null)
		{
			MouseEnter(TargetGameObject,Id);
		}
	}

	/// <summary>
	/// Called when the mouse exits the collider attached to this game object.
	/// </summary>
	void OnMouseExit ()
	{
		if(MouseExit!=null)
		{
			MouseExit(TargetGameObject,Id);
		}
	}

	/// <summary>
	/// Called when the mouse button is released.  This will filter the mouse
	/// click into either a Mouse Click event, or a Mouse Double Click event.
	/// </summary>
	void OnMouseUpAsButton ()
	{
		if (MouseClick!=null)
		{
			MouseClick(TargetGameObject,Id);
		}
		// The single-click event always fires, including on the second click of a double click.
		CheckDoubleClick();
	}

	/// <summary>
	/// This will check the elapsed time since the last click-release event, and
	/// determine if the current event will be a Double Click event.
	/// </summary>
	private void CheckDoubleClick ()
	{
        if (disableDoubleClicks) {
            return;
        }

		// A lastClickTime of -1 means there is no pending first click. For example, with
		// DoubleClickSpeed 0.3, clicks at 1.0 and 1.2 make a double click.
		if(lastClickTime>0f && Time.time-lastClickTime<DoubleClickSpeed)
		{
			if(MouseDoubleClick!=null)
			{
				MouseDoubleClick(TargetGameObject,Id);
			}
			// Bad time to click again because it sets off another double click
			lastClickTime = -1f;

			// Wait some time to lock it out.
			StartCoroutine(lockClick());
		}
		else
		{
			lastClickTime = Time.time;
		}
	}

    private IEnumerator lockClick() {
        disableDoubleClicks = true;
        yield return new WaitForSeconds(DoubleClickSpeed);
        disableDoubleClicks = false;
    }
	#endregion           
}
