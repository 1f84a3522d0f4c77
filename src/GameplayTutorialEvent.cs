/*
 * Base for tutorial events: a step or a trigger starts it, and subclasses do their work in
 * OnTrigger, either at once or after DelayAfterTrigger seconds.
 */
using UnityEngine;

public partial class GameplayTutorialEvent : MonoBehaviour
{
    public void Trigger(GameplayTutorialStep step)
    {
        trigger = null;
        this.step = step;
        Trigger();
    }

    public void Trigger(GameplayTutorialTrigger trigger)
    {
        step = null;
        this.trigger = trigger;
        Trigger();
    }

    private void Trigger()
    {
        if (DelayAfterTrigger == 0f)
        {
            enabled = false;
            OnTrigger();
        }
        else
        {
            // The component stays enabled only while a delay is pending; e.g. a delay of 2 at time
            // 10 fires on the first frame after 12.
            triggerAt = Time.time + DelayAfterTrigger;
            enabled = true;
        }
    }

    protected virtual void Update()
    {
        if (triggerAt > 0f && triggerAt < Time.time)
        {
            enabled = false;
            OnTrigger();
        }
    }

    protected virtual void OnTrigger()
    {
    }
}
