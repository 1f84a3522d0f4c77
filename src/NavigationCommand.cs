/*
 * Shows or hides the navigable screen of type NavType and keeps track of open screens in the
 * shared INavState map. Showing loads the prefab at the path given by the type's NavigablePath
 * attribute and parents it under the context view's anchor for the screen's direction, then
 * records it. Hiding marks the screen invisible, destroys it and removes the entry. The Lobby type
 * also shows the room chat on show and hides the chat on hide.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

public class NavigationCommand : Command
{

    #region Injection
    [Inject]
    public NavigableType NavType { get; set; }

    [Inject]
    public bool ToShow { get; set; }

    [Inject]
    public INavState NavState { get; set; }

    [Inject(ContextKeys.CONTEXT_VIEW)]
    public GameObject contextView { get; set; }
        
    public IAnchoredView AnchoredView
    {
        get { return contextView.GetComponentOfInterface<IAnchoredView>(); }
    }
    #endregion Injection

    #region Command Execution
    public override void Execute()
    {
        if (NavType == NavigableType.Lobby)
        {
            if (ToShow)
            {
                PrefabSingletonBehaviour<SessionUIRoot>.Instance.Chat.ShowChat(true, Twitch.DataContracts.ChatMessageChannel.Room);
            }
            else
            {
                PrefabSingletonBehaviour<SessionUIRoot>.Instance.Chat.HideChat();
            }
        }

        if (ToShow)
        {
            Add(NavType);
        }
        else
        {
            Remove(NavType);
        }
    }

    private void Add(NavigableType type)
    {
        Navigable navigable = null;
        // Only a type missing from NavState is created, so showing a screen that is already open
        // does nothing.
        if (!NavState.TryGetValue(type, out navigable))
        {
            if (navigable == null)
            {
                navigable = createNavigable(type);
            }

            // A failed load leaves navigable null; nothing is recorded then, so a later show of
            // the type tries again.
            if (navigable != null)
            {
                NavState.Add(type, navigable);
                navigable.IsVisible = true;
            }
        }
    }

    private Navigable createNavigable(NavigableType type)
    {
        string path = type.GetAttribute<NavigablePath>().PrefabPath;
        Navigable navigable = null;
        try
        {
            var go = (GameObject)Object.Instantiate(ResourceBundle.Load(path));
            navigable = go.GetComponent<Navigable>();

            // Need to do this so as to not inherit scale and position from anchor
            Vector3 parentScale = go.transform.localScale;
            Vector3 parentLocalPosition = go.transform.localPosition;
            // The anchor comes from the IAnchoredView component on the context view and is chosen
            // by the navigable's AnchorDirection.
            go.transform.parent = AnchoredView.GetAnchor(navigable.AnchorDirection);
            go.transform.localPosition = parentLocalPosition;
            go.transform.localScale = parentScale;
        }
        catch (System.ArgumentException e)
        {
            // Only ArgumentException is caught here, logged and turned into a null result; any
            // other exception leaves this method.
            Debug.LogError("Prefab with Path: " + path + " probably does not exist! :: " + e.Message);
        }

        return navigable;
    }

    private void Remove(NavigableType type)
    {
        Navigable navigable = null;
        if (NavState.TryGetValue(type, out navigable))
        {
            if (navigable != null)
            {
                // IsVisible is cleared before the GameObject is destroyed, so the navigable
                // receives the hide while it still exists.
                navigable.IsVisible = false;

                if (navigable.gameObject)
                {
                    // DestroyImmediate removes the object at once instead of at the end of the
                    // frame, so it is already gone when the entry leaves NavState.
                    Object.DestroyImmediate(navigable.gameObject);
                }
                
                NavState.Remove(type);
            }
            else
            {
                // A null entry stays in NavState, so a later show of this type finds it and
                // creates nothing.
                Debug.LogWarning("Navigable found in dictionary to remove was already null");
            }
        }
    }
    #endregion Command Execution
}
