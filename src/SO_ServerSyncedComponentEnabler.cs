using UnityEngine;
using System;
using System.Reflection;

[AddComponentMenu("Valvafen/Server Objects/Sync/Synced Component Enabler")]
public partial class SO_ServerSyncedComponentEnabler : ServerTimeController
{
    public SO_ServerSyncedComponentEnabler()
    {
        StartEnabled = true;
        Actions = new CompEnablerSyncAction[0];
    }
    // Use this for initialization
    protected override void Init()
    {
        // The property is found by name through reflection so any component type with a public
        // "enabled" can be driven.
        EnabledProperty = ComponentToChange.GetType().GetProperty("enabled", BindingFlags.Instance | BindingFlags.Public);
        if (EnabledProperty == null)
        {
            Debug.LogWarning("The component " + ComponentToChange + " does not have an 'enabled' property! Cannot Sync!");
            // With no "enabled" property the actions are never initialised and SetEnabled does
            // nothing.
            return;
        }
        //Initialize our time markers
        foreach (CompEnablerSyncAction sa in Actions)
        {
            sa.Init();
        }
        SetEnabled(StartEnabled);
        lastTime = CurrentTime;
    }
    protected override void UpdateTick()
    {

        //Find which actions happened for us in the last update loop (We might have missed it)
        foreach (CompEnablerSyncAction sa in Actions)
        {
            if (CurrentTime >= sa.TriggerAtSeconds && lastTime < sa.TriggerAtSeconds)
            {
                SetEnabled(sa.Enable);
            }
        }
        lastTime = CurrentTime;
    }
    protected override void OnRoundTimeUpdated()
    {
        bool actionsTriggered = false;
        bool triggerObj = false;
        //Figure out whats active
        foreach (CompEnablerSyncAction sa in Actions)
        {
            sa.Init();
            // The action checked last that has already passed decides the state, so Actions should
            // be ordered by time.
            if (CurrentTime >= sa.TriggerAtSeconds)
            {
                triggerObj = sa.Enable;
                actionsTriggered = true;
            }
        }
        if (actionsTriggered)
        {
            SetEnabled(triggerObj); //Activate or DeActivate were currently in
        }
        else
        {
            //Revert back to our initial state
            SetEnabled(StartEnabled);
        }
        //Enforce our state to trigger next frame (because lastTime was exactly CurrentTime)
        lastTime = CurrentTime - 0.01f;
    }
    private void SetEnabled(bool en)
    {
        // Stays a no-op when Init found no "enabled" property.
        if (EnabledProperty == null)
            return;
        EnabledProperty.SetValue(ComponentToChange, en, null);
    }
    [Serializable]
    public partial class CompEnablerSyncAction
    {
        public CompEnablerSyncAction()
        {
            TriggerAt = "0:00";
        }
        public void Init()
        {

            // "roundend" ignores case and spaces and maps to the current RoundDuration.
            if (TriggerAt.ToLower().Replace(" ", string.Empty) == "roundend")
            {
                TriggerAtSeconds = ServerTimeController.RoundDuration;
            }
            else
            {
                TriggerAtSeconds = ClientStringUtilities.ToSeconds(TriggerAt);
            }

        }
    }
}
