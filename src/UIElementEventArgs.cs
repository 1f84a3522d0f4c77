/*
 * Event data: mouse position, target elements, and a cancel flag.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIElementEventArgs
{
    public bool Cancel = false;
    public Vector3 MousePosition;
    public UI_Element Target;
    public UI_Element CurrentTarget;
}
