/*
 * Shows or removes the custom map dialog under the context view. Showing reuses an existing dialog
 * and creates it from its prefab at the center anchor only when none is found.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using strange.extensions.mediation.impl;

public class ShowCustomMapDialogCommand : Command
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
        var customMapDialog = contextView.GetComponentInChildren<CustomMapDialog>();
        if (ToShow)
        {
            if (customMapDialog == null)
            {
                customMapDialog = GameObjectUtilities.CreatePrefab<CustomMapDialog>(CustomMapDialog.PREFAB_PATH, this.AnchoredView.GetAnchor(AnchorDirection.CENTER));
            }
            NGUITools.SetActive(customMapDialog.gameObject, true);
        }
        else if (customMapDialog != null)
        {
            NGUITools.SetActive(customMapDialog.gameObject, false);
            NGUITools.Destroy(customMapDialog.gameObject);
        }
    }
}
