using UnityEngine;
using System;

[AddComponentMenu("Valvafen/Server Objects/Sync/Synced GameObject Enabler")]
public partial class SO_ServerSyncedGameObjectEnabler : ServerTimeController
{
    public SO_ServerSyncedGameObjectEnabler()
    {
        StartEnabled = true;
        Actions = new GOEnablerSyncAction[0];
    }
    // Use this for initialization
    protected override void Init()
    {
        //Initialize our time markers
        foreach (GOEnablerSyncAction sa in Actions)
        {
            sa.Init();
        }
        SetEnabled(StartEnabled);
        lastTime = CurrentTime;
    }
    protected override void UpdateTick()
    {

        //Find which actions happened for us in the last update loop (We might have missed it)
        foreach (GOEnablerSyncAction sa in Actions)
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
        foreach (GOEnablerSyncAction sa in Actions)
        {
            sa.Init();
            // The last action in array order that has already passed sets the state, so order
            // Actions by time.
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
        // Recursive uses NGUITools to set the children as well as this object.
        if (Recursive)
        {
            NGUITools.SetActiveRecursively(gameObject, en);
        }
        else
        {
            gameObject.SetActive(en);
        }
    }
    [Serializable]
    public partial class GOEnablerSyncAction
    {
        public GOEnablerSyncAction()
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
