using UnityEngine;
using System;

[RequireComponent(typeof(Renderer))]
[AddComponentMenu("Valvafen/Server Objects/Sync/Synced Material Swapper")]
public partial class SO_ServerSyncedMaterialSwapper : ServerTimeController
{
    public SO_ServerSyncedMaterialSwapper()
    {
        Actions = new MaterialSwapperSyncAction[0];
    }
   
    // Use this for initialization
    protected override void Init()
    {
        bool startingAssigned = false;
        //Initialize all of our sycned actions (convert our timestamps into seconds etc)
        foreach (MaterialSwapperSyncAction msa in Actions)
        {
            msa.Init();
            // An action at exactly 0 seconds supplies the starting materials in place of the
            // renderer's own.
            if (msa.TriggerAtSeconds == 0.0f)
            {
                startingAssigned = true;
                startingMaterials = msa.MaterialsToApply;
            }
        }
        if (!startingAssigned)
            startingMaterials = GetComponent<Renderer>().sharedMaterials;
        lastTime = CurrentTime;
    }
    protected override void UpdateTick()
    {

        //Find which animation actions happened for us in the last update loop (We might have missed it)
        foreach (MaterialSwapperSyncAction sa in Actions)
        {
            if (CurrentTime >= sa.TriggerAtSeconds && lastTime < sa.TriggerAtSeconds)
            {
                GetComponent<Renderer>().sharedMaterials = sa.MaterialsToApply;
            }
        }
        lastTime = CurrentTime;
    }
    protected override void OnRoundTimeUpdated()
    {
        bool actionsTriggered = false;
        Material[] triggerMat=null;
        //Figure out whats triggered
        foreach (MaterialSwapperSyncAction sa in Actions)
        {
            sa.Init();
            // The last passed action in array order wins, so Actions should be ordered by time.
            if (CurrentTime >= sa.TriggerAtSeconds)
            {
                triggerMat = sa.MaterialsToApply;
                actionsTriggered = true;
            }
        }
        if (actionsTriggered)
            GetComponent<Renderer>().sharedMaterials = triggerMat; //Activate or DeActivate were currently in
        else
            GetComponent<Renderer>().sharedMaterials = startingMaterials; //Revert back to our initial state
        // Just below CurrentTime so an action at exactly this time fires again on the next tick.
        lastTime = CurrentTime - 0.01f;
    }
    [Serializable]
    public partial class MaterialSwapperSyncAction
    {
        public MaterialSwapperSyncAction()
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
