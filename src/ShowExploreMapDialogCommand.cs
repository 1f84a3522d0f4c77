using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections.Generic;

/// <summary>
/// valueList[0] shows or hides the dialog; valueList[1] sets UseBots on a newly created one. Both
/// indexes must exist.
/// </summary>
public class ShowExploreMapDialogCommand : Command
{
    [Inject]
    public List<bool> valueList
    {
        get;
        set;
    }

    [Inject(ContextKeys.CONTEXT_VIEW)]
    public GameObject contextView { get; set; }

    public IAnchoredView AnchoredView
    {
        get { return contextView.GetComponentOfInterface<IAnchoredView>(); }
    }

    public override void Execute()
    {
        var exploreMapDialog = contextView.GetComponentInChildren<ExploreMapDialog>();
        // When showing, valueList must hold at least one entry; a new dialog also reads the
        // second.
        if (valueList[0])
        {
            if (exploreMapDialog == null)
            {
                exploreMapDialog = GameObjectUtilities.CreatePrefab<ExploreMapDialog>(ExploreMapDialog.PREFAB_PATH, this.AnchoredView.GetAnchor(AnchorDirection.CENTER));
                //While the Map dialog is created after the list is populated and pos is selected the below statement is to handle the case where the default "first" opened -> SPMode tabs are bots
                exploreMapDialog.UseBots = valueList[1];
            }
            // An existing dialog keeps its previous UseBots; only creation applies valueList[1].
            NGUITools.SetEnabled(exploreMapDialog.gameObject, true);
        }
        else if (exploreMapDialog != null)
        {
            //Destroy needs to be synchronous
            Object.DestroyImmediate(exploreMapDialog.gameObject);
            // Clears only the local reference; the next Execute searches again.
            exploreMapDialog = null;

        }
    }
}
