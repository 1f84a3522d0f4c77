using System.Collections.Generic;
using Twitch.Client.Shared.Model.Popup;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Views;

/// <summary>
/// The popup layer. Contains all possible popups, but they're disabled until they're made active.
/// </summary>
public partial class PopupLayer : Navigable
{
    public PopupLayer()
    {
        PopupStack = new Stack<IPopup>();
    }

    /// <summary>
    /// Gets the current popup.
    /// </summary>
    /// <value>The current popup.</value>
    public IPopup Current
    {
        get
        {
            // An empty stack yields a new EmptyPopup, so key handling never needs a null check.
            return PopupStack.Count > 0 ? PopupStack.Peek() : new EmptyPopup();
        }
    }

    /// <summary>
    /// Removes the top popup from the stack.
    /// </summary>
    public void RemoveLastPopup()
    {
        if (PopupStack.Count > 0)
        {
            // Popping an empty stack is ignored.
            PopupStack.Pop();
        }
    }

    /// <summary>
    /// Adds the popup to stack.
    /// </summary>
    public void AddPopupToStack(IPopup popup)
    {
        PopupStack.Push(popup);
    }

    private void Update()
    {
        // Return accepts and Escape declines the topmost popup; only one of the two is handled per
        // frame.
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Return))
        {
            Current.Accept();
        }

        else if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
        {
            Current.Decline();
        }
    }

    #region Properties

    /// <summary>
    /// Gets the simple dialog.
    /// </summary>
    /// <value>The simple dialog.</value>
    public SimpleDialog SimpleDialog
    {
        get
        {
            // Each dialog prefab is created under this layer on first access and reused
            // afterwards.
            return simpleDialog ?? (simpleDialog = GameObjectUtilities.CreatePrefab<SimpleDialog>("Prefabs/UI/Dialogs/SimpleDialog", transform));
        }
    }

    /// <summary>
    /// Gets the change account name dialog.
    /// </summary>
    /// <value>The change account name dialog.</value>
    public ChangeAccountNameDialog ChangeAccountNameDialog
    {
        get
        {
            return changeAccountNameDialog ?? (changeAccountNameDialog = GameObjectUtilities.CreatePrefab<ChangeAccountNameDialog>("Prefabs/UI/Dialogs/ChangeAccountNameDialog", transform));
        }
    }

    /// <summary>
    /// Gets the settings panel.
    /// </summary>
    /// <value>The settings panel.</value>
    public UI_SettingsPanel SettingsPanel
    {
        get
        {
            return settingsPanel ?? (settingsPanel = GameObjectUtilities.CreatePrefab<UI_SettingsPanel>("Prefabs/UI/Settings/SettingsPanel", transform));
        }
    }

    /// <summary>
    /// Gets the buy gold dialog.
    /// </summary>
    /// <value>The buy gold dialog.</value>
    public UI_BuyGoldDialog BuyGoldDialog
    {
        get
        {
            return buyGoldDialog ?? (buyGoldDialog = GameObjectUtilities.CreatePrefab<UI_BuyGoldDialog>("Prefabs/UI/Dialogs/BuyGoldDialog", transform));
        }
    }

    /// <summary>
    /// Gets the xp conversion dialog.
    /// </summary>
    /// <value>The xp conversion dialog.</value>
    public UI_XpConversionDialog XPConversionDialog
    {
        get
        {
            return xpConversionDialog ?? (xpConversionDialog = GameObjectUtilities.CreatePrefab<UI_XpConversionDialog>("Prefabs/UI/Dialogs/XpConversionDialog", transform));
        }
    }

    /// <summary>
    /// Gets the gold conversion dialog.
    /// </summary>
    /// <value>The gold conversion dialog.</value>
    public UI_GoldConversionDialog GoldConversionDialog
    {
        get
        {
            return goldConversionDialog ?? (goldConversionDialog = GameObjectUtilities.CreatePrefab<UI_GoldConversionDialog>("Prefabs/UI/Dialogs/GoldConversionDialog", transform));
        }
    }

    /// <summary>
    /// Gets the tutorial dialog.
    /// </summary>
    /// <value>The tutorial dialog.</value>
    public UITutorialDialog TutorialDialog
    {
        get
        {
            return tutorialDialog ?? (tutorialDialog = GameObjectUtilities.CreatePrefab<UITutorialDialog>("Prefabs/UI/Dialogs/UITutorialDialog", transform));
        }
    }

    /// <summary>
    /// Gets the sale dialog.
    /// </summary>
    /// <value>The sale dialog.</value>
    public SaleDialog SaleDialog
    {
        get
        {
            return saleDialog ?? (saleDialog = GameObjectUtilities.CreatePrefab<SaleDialog>("Prefabs/UI/Dialogs/SaleDialog", transform));
        }
    }

    /// <summary>
    /// Gets the repair dialog.
    /// </summary>
    /// <value>The repair dialog.</value>
    public RepairDurabilityDialog RepairDialog
    {
        get
        {
            return repairDialog ?? (repairDialog = GameObjectUtilities.CreatePrefab<RepairDurabilityDialog>(RepairDurabilityDialog.PrefabPath, transform));
        }
    }

    /// <summary>
    /// Gets the error dialog.
    /// </summary>
    /// <value>The error dialog.</value>
    public ErrorDialog ErrorDialog
    {
        get
        {
            return errorDialog ?? (errorDialog = GameObjectUtilities.CreatePrefab<ErrorDialog>("Prefabs/UI/Dialogs/ErrorDialog", transform));
        }
    }

    #endregion
}
