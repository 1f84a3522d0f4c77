/*
 * Marks a team's flag spawn point. It tints its TeamColorizer with Team every frame and, when
 * selected, draws a panel-and-post gizmo in the team color. It deactivates itself once a session
 * is found whose game type is not CaptureTheFlag, and it appears on the minimap only while its
 * team's flag is away from home.
 */
using Twitch;
using UnityEngine;


[AddComponentMenu("Valvafen/Server Objects/Layout/Flag Spawn")]
[ExecuteInEditMode]
public partial class SO_FlagSpawn : MonoBehaviour, IMinimapController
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
    }

    private Color GetOutlineColor(float alpha)
    {
        // TeamA gives blue, TeamB red and anything else grey; the gizmo uses alpha 0.6.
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

    public void OnDrawGizmosSelected()
    {
        Gizmos.matrix = transform.localToWorldMatrix;

        Gizmos.color = GetOutlineColor(0.6f);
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

        // The session lookup and the game-type check run together, only in play mode, and only
        // until a session is first found.
        if ((gameSession == null) && Application.isPlaying)
        {
            gameSession = GameSession.Instance;

            if ((gameSession != null) && (gameSession.GameType != GameTypes.CaptureTheFlag))
            {
                gameObject.SetActiveRecursively(false);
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

        // Without both flags known, the marker stays hidden. The flag whose Team matches this
        // spawn is used, falling back to TeamBFlag whenever TeamAFlag's team differs.
        FlagImposter team = (gameSession.TeamAFlag.Team == Team) ? gameSession.TeamAFlag : gameSession.TeamBFlag;

        return (team.FlagState != CTFFlagState.Home);
    }


    public Texture2D GetMinimapIcon()
    {
        return minimapIcon;
    }

    public Color GetMinimapIconColor()
    {
        // Only Enemy mode gets the enemy color; every other mode, neutral included, shows the
        // friendly color.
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
