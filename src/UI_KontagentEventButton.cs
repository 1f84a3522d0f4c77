/*
 * Subscribes a handler to the UI_Element's click event in Awake and removes it in OnDestroy, tying
 * the subscription to the component's lifetime.
 */
using UnityEngine;

public partial class UI_KontagentEventButton : MonoBehaviour
{
	void Awake()
	{
		this.uiElement = GetComponent<UI_Element>();
		if(this.uiElement != null)
		{
            this.uiElement.MouseClick += this.HandleUIElementMouseUp;   // Modified for Kontagent customizations.
		}
	}

	void OnDestroy()
	{
        uiElement.MouseClick -= HandleUIElementMouseUp;
	}

	private void HandleUIElementMouseUp(UIElementEventArgs obj)
	{
    }
}
