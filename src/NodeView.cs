/*
 * Shows or hides a skill-tree node's "new" marker from the notification manager's unviewed-item
 * check for the node's tag. It also sets the prefab path used for these nodes.
 */
using UnityEngine;

public partial class NodeView : strange.extensions.mediation.impl.View
{
    static NodeView()
    {
        PREFAB_PATH = "Prefabs/UI/SkillTree/TreeViewNode";
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void UpdateNewState()
    {
        // Shop nodes use the shop variant of the unviewed check. The cast assumes TreeViewNode.Tag
        // holds a GameItemTagCodes value.
        if (isShop == false)
        {
            var newExists = SingletonBehaviour<NewItemNotificationManager>.Instance.ExistUnviewedOfTag((Twitch.GameItemTagCodes)TreeViewNode.Tag);
            NGUITools.SetActive(NewState, newExists);
        }
        else
        {
            var newExists = SingletonBehaviour<NewItemNotificationManager>.Instance.ExistUnviewedOfTagShop((Twitch.GameItemTagCodes)TreeViewNode.Tag);
            NGUITools.SetActive(NewState, newExists);
        }
    }
}
