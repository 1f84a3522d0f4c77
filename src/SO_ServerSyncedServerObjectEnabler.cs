using UnityEngine;
using System;

[AddComponentMenu("Valvafen/Server Objects/Sync/Synced Server Object Enabler")]
public partial class SO_ServerSyncedServerObjectEnabler : ServerTimeController
{
    public SO_ServerSyncedServerObjectEnabler()
    {
        StartEnabled = true;
        Actions = new SOEnablerSyncAction[0];
    }
    // Use this for initialization
    protected override void Init()
    {
        //Initialize our time markers
        foreach (SOEnablerSyncAction sa in Actions)
        {
            sa.Init();
        }
        //We don't need to enable or disable, that is up to the ServerObject to handle.
        lastTime = CurrentTime;
    }
    protected override void UpdateTick()
    {

        //Find which actions happened for us in the last update loop (We might have missed it)
        foreach (SOEnablerSyncAction sa in Actions)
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
        foreach (SOEnablerSyncAction sa in Actions)
        {
            sa.Init();
            // The last passed action in array order decides the state, so order Actions by time.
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
        // A ServerObject must be on this same GameObject.
        gameObject.GetComponent<ServerObject>().SetEnabled(en);
    }
    [Serializable]
    public partial class SOEnablerSyncAction
    {
        public SOEnablerSyncAction()
        {
            TriggerAt = "0:00";
        }
        public void Init()
        {

            // "roundend" ignores case and spaces and uses the current RoundDuration.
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
