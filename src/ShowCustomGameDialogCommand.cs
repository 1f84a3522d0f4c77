/*
 * Holds an injected show flag and the context view and exposes the view's anchor source, but
 * Execute does no work.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using strange.extensions.mediation.impl;

public class ShowCustomGameDialogCommand : Command
{
    [Inject]
    public bool ToShow
    {
        get;
        set;
    }

    [Inject(ContextKeys.CONTEXT_VIEW)]
    public GameObject contextView { get; set; }

    /// <summary>
    /// Looked up on each access from the context view's components.
    /// </summary>
    public IAnchoredView AnchoredView
    {
        get { return contextView.GetComponentOfInterface<IAnchoredView>(); }
    }

    public override void Execute()
    {
    }
}
