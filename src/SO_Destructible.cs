/*
 * Destructible objective that shows one of several objects, one per state, and switches between
 * them on server state changes. Awake sets up the minimap entry and shows state 0;
 * ProcessStateChange then activates only the object matching the new index. Update pushes Team to
 * the TeamColorizer every frame. When it first finds the session, it deactivates the object unless
 * the game type is ACF.
 */
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;


[AddComponentMenu("Valvafen/Server Objects/Layout/Destructible")]
[ExecuteInEditMode]
public partial class SO_Destructible : MonoBehaviour, IMinimapController
{
    private void Awake()
    {
        if (GetComponent<MinimapObject>() == null)
        {
            gameObject.AddComponent<MinimapObject>();
        }
        MinimapObject minimapObject = GetComponent<MinimapObject>();
        minimapObject.MinimapTarget.layer = 5;
        minimapObject.MinimapTarget.lockRotation = true;
        minimapObject.MinimapTarget.showOffMapIcon = false;

        teamColorizer = GetComponent<TeamColorizer>();

        CurrentStateIndex = 0;
        for (int i = 0; i < DestroyedStates.Length; ++i)
        {
            DestroyedStates[i].ActivatedObject.SetActiveRecursively(i == CurrentStateIndex);
        }
    }

    private Color GetOutlineColor(float alpha)
    {
        switch (Team)
        {
            case TwitchTeams.TeamA:
                return new Color(0.0f, 0.4f, 0.9f, alpha);
            case TwitchTeams.TeamB:
                return new Color(0.7f, 0.0f, 0.0f, alpha);
            default:
                return new Color(0.7f, 0.7f, 0.7f, alpha);
        }
    }

    public int GetClientID()
    {
        // Position-based id; for example, (1, 2, 3) gives 30201000.
        return (int)(transform.position.x * 1000f + transform.position.y * 100000f + transform.position.z * 10000000f);
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.matrix = transform.localToWorldMatrix;

        Gizmos.color = GetOutlineColor(0.6f);
        // Draws a flat panel raised 2 units, plus a thin 3-unit-tall post beside it, in the
        // object's local space.
        Gizmos.DrawCube(new Vector3(0f, 2f, 0f), new Vector3(1f, 1.5f, 0.1f));
        Gizmos.DrawCube(new Vector3(0.4f, 1.5f, 0f), new Vector3(0.05f, 3f, 0.05f));
    }

    public void Update()
    {
        TeamColorizer colorizer = GetComponent<TeamColorizer>();
        if (colorizer != null)
        {
            colorizer.Team = Team;
        }

        if ((gameSession == null) && Application.isPlaying)
        {
            gameSession = GameSession.Instance;

            // The game-type check runs only on the frame the session is first found, not every
            // frame.
            if ((gameSession != null) && (gameSession.GameType != GameTypes.ACF))
            {
                gameObject.SetActiveRecursively(false);
            }
        }
    }

    public void ProcessStateChange(DestructibleStateChange change)
    {
        Debug.Log("Processing Destructible State Change.");

        // A change to the index already shown does nothing. With three states and NewState 2,
        // entries 0 and 1 are deactivated and entry 2 is activated. An index outside the array
        // leaves all of them inactive.
        if (change.NewState != CurrentStateIndex)
        {
            CurrentStateIndex = change.NewState;
            for (int i = 0; i < DestroyedStates.Length; ++i)
            {
                DestroyedStates[i].ActivatedObject.SetActiveRecursively(i == CurrentStateIndex);
            }
        }
    }

    #region IMinimapController Members

    public bool IsVisibleOnMinimap()
    {
        if (gameSession == null)
        {
            return false;
        }

        if (gameSession.TeamAFlag == null || gameSession.TeamBFlag == null)
        {
            return false;
        }

        // Uses TeamAFlag when its team matches Team and TeamBFlag otherwise; the icon shows only
        // while that flag is away from Home.
        FlagImposter team = (gameSession.TeamAFlag.Team == Team) ? gameSession.TeamAFlag : gameSession.TeamBFlag;

        return (team.FlagState != CTFFlagState.Home);
    }


    public Texture2D GetMinimapIcon()
    {
        return minimapIcon;
    }

    public Color GetMinimapIconColor()
    {
        // Every mode other than Enemy gets the friendly color; there is no neutral case here.
        return (teamColorizer.CurrentDisplayMode == TeamDisplayModes.Enemy) ? teamColorizer.UIColors.HUDEnemyColor : teamColorizer.UIColors.HUDFriendlyColor;
    }

    public bool IsLockedToMinimapEdge()
    {
        return true;
    }

    public Vector3 GetMinimapPosition()
    {
        return transform.position;
    }

    public float GetMinimapRotation()
    {
        return 0f;
    }

    public float GetMinimapScale()
    {
        return 1;
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }

    #endregion
}
