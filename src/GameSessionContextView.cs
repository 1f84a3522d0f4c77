/*
 * On Start this view removes any existing GameStateManager object, then creates and starts a
 * GameSessionContext that owns it. When destroyed, it clears all of its children. GetAnchor maps
 * each AnchorDirection to one of nine anchor transforms, or to null for world positions.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using strange.extensions.context.impl;
using Twitch;
using Random = UnityEngine.Random;

/// <summary>
/// Root view of the game session UI.
/// </summary>
public partial class GameSessionContextView : ContextView, IAnchoredView
{
    public static string PREFAB_PATH = "Prefabs/UI/GameSessionContextView";

    #region MonoBehaviour messages

    void Start()
    {
        var oldGameStateManager = GameObject.Find("GameStateManager");
        if (oldGameStateManager != null)
        {
            // DestroyImmediate removes the old object at once, before the new context starts
            // below, rather than at the end of the frame as Destroy would.
            DestroyImmediate(oldGameStateManager);
        }
        context = new GameSessionContext(this, true);
        context.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameObjectUtilities.DestroyAllChildren(gameObject);
    }

    #endregion


    #region Accessors

    public Transform GetAnchor(AnchorDirection dir)
    {
        switch (dir)
        {
            case AnchorDirection.TOP_LEFT: return TopLeft;
            case AnchorDirection.LEFT: return Left;
            case AnchorDirection.BOTTOM_LEFT: return BottomLeft;
            case AnchorDirection.TOP: return Top;
            case AnchorDirection.CENTER: return Center;
            case AnchorDirection.BOTTOM: return Bottom;
            case AnchorDirection.TOP_RIGHT: return TopRight;
            case AnchorDirection.RIGHT: return Right;
            case AnchorDirection.BOTTOM_RIGHT: return BottomRight;
            case AnchorDirection.WORLD: return null; // World positin is null
        }
        // This point is reached only for a direction with no case above. The warning is logged and
        // the Center anchor is returned as the fallback.
        Debug.LogWarning("Navigation could not find the correct AnchorDirection for: " + dir);
        return Center;
    }

    #endregion
}
