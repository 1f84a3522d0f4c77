/*
 * Shows or removes the single-player mode dialog under the context view. Showing reuses a found
 * dialog or creates one from its prefab at the center anchor.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using strange.extensions.mediation.impl;

public class ShowSPModeDialogCommand : Command
{
    [Inject]
    public bool ToShow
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
        var spModeDialog  = contextView.GetComponentInChildren<SPModeDialog>();
        if (ToShow)
        {
            if (spModeDialog == null)
            {
                spModeDialog = GameObjectUtilities.CreatePrefab<SPModeDialog>(SPModeDialog.PREFAB_PATH, this.AnchoredView.GetAnchor(AnchorDirection.CENTER));
            }
            NGUITools.SetActive(spModeDialog.gameObject, true);
        }
        else if (spModeDialog != null)
        {
            NGUITools.SetActive(spModeDialog.gameObject, false);
            NGUITools.Destroy(spModeDialog.gameObject);
        }
    }
}
