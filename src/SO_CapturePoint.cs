/*
 * Client-side capture point. It takes control updates from the server, maps the control value to
 * an owning team, plays a sound cue when ownership changes, and answers point-in-zone tests using
 * its CapturePointFence. It also feeds the minimap through IMinimapController. gameSession is
 * looked up lazily, in Update during play or on the first ProcessUpdate, and the object
 * deactivates itself once that session's game type is not CaptureControl.
 */
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Capture Point")]
[ExecuteInEditMode]
public partial class SO_CapturePoint : MonoBehaviour, IMinimapController
{
    public float ControlValue { get; private set; }
    public CapturePointFence Fence { get { return capturePointFence; } }

    private void Awake()
    {
        if (GetComponent<MinimapObject>() == null)
        {
            gameObject.AddComponent<MinimapObject>();
        }
        MinimapObject minimapObject = GetComponent<MinimapObject>();
        minimapObject.MinimapTarget.layer = 5;
        minimapObject.MinimapTarget.lockRotation = true;

        // Cached here for the minimap color and position queries; the Fence property exposes the
        // same reference.
        capturePointFence = GetComponent<CapturePointFence>();
    }

    public void Update()
    {
        if ((gameSession == null) && Application.isPlaying)
        {
            gameSession = GameSession.Instance;
        }

        // The fence is fetched again each frame and given the current Team, so its display follows
        // the latest ProcessUpdate.
        CapturePointFence fence = GetComponent<CapturePointFence>();
        if (fence != null)
        {
            fence.Team = Team;
        }

        if ((gameSession != null) && (gameSession.GameType != GameTypes.CaptureControl))
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    public int GetClientID()
    {
        // Derives an id from position. For example, (1, 2, 3) gives 1000 + 200000 + 30000000 =
        // 30201000, which is then truncated to int.
        return (int)(transform.position.x * 1000f + transform.position.y * 100000f + transform.position.z * 10000000f);
    }

    public void ProcessUpdate(CapturePointUpdate update)
    {
        if (gameSession == null)
        {
            gameSession = GameSession.Instance;
        }

        ControlValue = update.ControlValue;

        // A control value of exactly zero forgets the previous owner, so the change check below
        // sees None as the old team.
        if (ControlValue == 0f)
        {
            controllingTeam = TwitchTeams.None;
        }

        // Negative values mean TeamA and positive values mean TeamB. With a threshold of 0.8, -0.9
        // gives TeamA, 0.5 gives None and 0.8 gives TeamB.
        float max = GlobalGameData.Data.GameSettings.DOMCapturePercentToOwn;
        if (ControlValue <= -max)
        {
            Team = TwitchTeams.TeamA;
        }
        else if (ControlValue >= max)
        {
            Team = TwitchTeams.TeamB;
        }
        else
        {
            Team = TwitchTeams.None;
        }

        if (Team != controllingTeam)
        {
            // The first update only syncs the starting state, so it plays no cue. Only one cue
            // plays, checked in this order: friendly gains, friendly loses, enemy gains, enemy
            // loses.
            if (controllingTeamIsInitialized) 
            {
                // sound effects
                if (gameSession.IsFriendlyTeam(Team))
                {
                    LocSoundPack.Instance.FriendlyTeamTakesCP.Play();
                }
                else if (gameSession.IsFriendlyTeam(controllingTeam))
                {
                    LocSoundPack.Instance.FriendlyTeamLosesCP.Play();
                }
                else if (gameSession.IsEnemyTeam(Team))
                {
                    LocSoundPack.Instance.EnemyTeamTakesCP.Play();
                }
                else if (gameSession.IsEnemyTeam(controllingTeam))
                {
                    LocSoundPack.Instance.EnemyTeamLosesCP.Play();
                }
            }
            
            controllingTeam = Team;
        }

        controllingTeamIsInitialized = true;
    }

    public bool IsPointInside(Vector3 worldPoint)
    {
        Vector3 boundsWorldCenter = Fence.transform.TransformPoint(Fence.BoundingSphereCenter);
        float distSquared = (boundsWorldCenter - worldPoint).sqrMagnitude;

        // The cheap sphere rejection comes first; a point then passes only if it is on the
        // positive side of every bounding plane.
        if (distSquared > (Fence.BoundingSphereRadius * Fence.BoundingSphereRadius))
        {
            return false;
        }

        foreach (Plane testPlane in Fence.BoundingWorldPlanes)
        {
            if (!testPlane.GetSide(worldPoint))
            {
                return false;
            }
        }

        return true;
    }

    #region IMinimapController Members

    public bool IsVisibleOnMinimap()
    {
        if (gameSession == null)
        {
            return false;
        }

        // Once a session has been cached, this reads GameSession.Instance rather than the cached
        // field.
        return (GameSession.Instance.GameType == GameTypes.CaptureControl);
    }


    public Texture2D GetMinimapIcon()
    {
        return minimapIcon;
    }

    public Color GetMinimapIconColor()
    {
        // Any display mode other than Enemy or Friendly falls through to the neutral color.
        if (capturePointFence.CurrentDisplayMode == TeamDisplayModes.Enemy)
        {
            return capturePointFence.UIColors.HUDEnemyColor;
        }
        else if (capturePointFence.CurrentDisplayMode == TeamDisplayModes.Friendly)
        {
            return capturePointFence.UIColors.HUDFriendlyColor;
        }
        else
        {
            return capturePointFence.UIColors.HUDNeutralColor;
        }
    }

    public bool IsLockedToMinimapEdge()
    {
        return true;
    }

    public Vector3 GetMinimapPosition()
    {
        if (capturePointFence == null || capturePointFence.FenceWorldCenter == null)
        {
            return transform.position;
        }

        return capturePointFence.FenceWorldCenter.transform.position;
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
