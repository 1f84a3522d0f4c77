/*
 * Plays a single Crouch clip forward to crouch and backward to stand, carrying its playback
 * position across the state change so that a reversal midway continues from the same pose.
 */
using UnityEngine;
public class CameraAnimation : AnimationStateManager
{
    public void Crouch()
    {
        AnimState state = GetStateData("Crouch");
        if (state == null)
            return;
        float temp = 0;
        
        foreach (Animation a in components)
        {
            // Only the time read from the last component survives the loop, and it is written back
            // to every component after SetState.
            temp = a[state.SelectedClip.name].time;
            a[state.SelectedClip.name].speed = 1.0f;
        }

        SetState("Crouch");

        foreach (Animation a in components)
        {
            a[state.SelectedClip.name].time = Mathf.Clamp(temp, 0.0f, state.SelectedClip.length);
        }
        
    }
    public void Uncrouch()
    {
        AnimState state = GetStateData("Crouch");
        if (state == null)
            return;
        float temp = 0;
        
        foreach (Animation a in components)
        {
            temp = a[state.SelectedClip.name].time;
            // Negative speed runs the same Crouch clip backwards.
            a[state.SelectedClip.name].speed =-1.0f; 
        }

        SetState("Crouch");

        foreach (Animation a in components)
        {
            a[state.SelectedClip.name].time = Mathf.Clamp(temp, 0.0f, state.SelectedClip.length);
        }
        
    }
}
