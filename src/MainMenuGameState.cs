/*
 * A game state that makes sure the main menu scene is loaded and then puts a single fresh main
 * menu view under the root camera. Entering loads the scene when needed, and the setup in
 * OnLevelWasLoaded runs only once that scene is current. Leaving destroys the view this state
 * created.
 */
using System;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using Twitch.DataContracts;
using UnityEngine;

public class MainMenuGameState : GameStateBase
{
    public const string MainMenuSceneName = "MainMenuScene";

    /// <summary>
    /// Passed on to the new view; null when the parameterless constructor is used.
    /// </summary>
    private int? gameVariationId;
    private MainMenuContextView contextView;

    public MainMenuGameState()
    {
        AllowBackgroundLoading = true;
        AllowFullScreenInWebPlayer = true;
    }

    /// <summary>
    /// Stores only the id; the two Allow flags set by the other constructor are not set here.
    /// </summary>
    public MainMenuGameState(int? gameVariationId)
    {
        this.gameVariationId = gameVariationId;
    }
    [Inject]
    public LoadingOverlayHideSignal LoadingOverlayHideSignal { get; set; }

    [Inject]
    public PopupSignal PopupSignal { get; set; }

    public override void OnEnterGameState()
    {
        if (Application.loadedLevelName != MainMenuSceneName)
        {
            Application.LoadLevel(MainMenuSceneName);
        }
        else
        {
            // When the scene is already current, the setup runs at once.
            OnLevelWasLoaded();
        }
    }

    public override void OnLeaveGameState()
    {
        base.OnLeaveGameState();

        if (contextView != null)
        {
            UnityEngine.Object.DestroyImmediate(contextView.gameObject);
        }
    }

    public override void OnLevelWasLoaded()
    {
        // Load notices for any other scene are ignored.
        if (Application.loadedLevelName != MainMenuSceneName)
        {
            return;
        }

        RootContextView rootContextView = (RootContextView)UnityEngine.Object.FindObjectOfType(typeof(RootContextView));
        AudioListener audioListener = rootContextView.Camera.GetComponent<AudioListener>();

        if (audioListener != null)
        {
            audioListener.enabled = true;
        }

        // Any main menu views already under the root are destroyed first, so only the new one
        // remains.
        MainMenuContextView[] mainMenuContextViews = rootContextView.GetComponentsInChildren<MainMenuContextView>();
        for (int i = mainMenuContextViews.Length - 1; i >= 0; i--)
        {
            UnityEngine.Object.DestroyImmediate(mainMenuContextViews[i].gameObject);
        }
        GameObject mainMenuPrefab = (GameObject)UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/MainMenuContextView"));
        GameObjectUtilities.AttachToParent(mainMenuPrefab, rootContextView.Camera.transform);
        contextView = mainMenuPrefab.GetComponent<MainMenuContextView>();
        contextView.GameVariationId = gameVariationId;

        // Once the view exists, the loading overlay is hidden and the cursor is shown and unlocked
        // for menu use.
        LoadingOverlayHideSignal.Dispatch();

        UnityEngine.Cursor.visible = true;
        UnityEngine.Cursor.lockState = CursorLockMode.None;
    }
}
