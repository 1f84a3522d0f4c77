/*
 * Same capture point logic as SO_CapturePoint: it takes server control updates, maps the control
 * value to an owning team, tests points against its CapturePointFence and feeds the minimap. Here,
 * though, ProcessUpdate changes the owner silently, with no sound cues. Once Update finds a
 * session whose game type is not CaptureControl, the object deactivates itself.
 */
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Capture Point")]
[ExecuteInEditMode]
public partial class SO_CapturePoint_Local : MonoBehaviour, IMinimapController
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

        // The minimap color query dereferences this with no null check, so a CapturePointFence
        // component is required on the same object.
        capturePointFence = GetComponent<CapturePointFence>();
    }

    public void Update()
    {
        // The lookup runs only in play mode, because ExecuteInEditMode also runs Update in the
        // editor.
        if ((gameSession == null) && Application.isPlaying)
        {
            gameSession = GameSession.Instance;
        }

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
        // Position-based id: (1, 2, 3) gives 1000 + 200000 + 30000000 = 30201000, and the float
        // sum is truncated toward zero.
        return (int)(transform.position.x * 1000f + transform.position.y * 100000f + transform.position.z * 10000000f);
    }

    public void ProcessUpdate(CapturePointUpdate update)
    {
        if (gameSession == null)
        {
            gameSession = GameSession.Instance;
        }

        ControlValue = update.ControlValue;

        if (ControlValue == 0f)
        {
            // Exactly zero clears the recorded owner before the new team is chosen.
            controllingTeam = TwitchTeams.None;
        }

        float max = GlobalGameData.Data.GameSettings.DOMCapturePercentToOwn;
        // The sign picks the side. With DOMCapturePercentToOwn at 0.8, -0.8 gives TeamA, 0.3 gives
        // None and 0.95 gives TeamB.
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
            controllingTeam = Team;
        }

        controllingTeamIsInitialized = true;
    }

    public bool IsPointInside(Vector3 worldPoint)
    {
        // The fence's local sphere center is moved into world space so it can be compared with
        // worldPoint.
        Vector3 boundsWorldCenter = Fence.transform.TransformPoint(Fence.BoundingSphereCenter);
        float distSquared = (boundsWorldCenter - worldPoint).sqrMagnitude;

        if (distSquared > (Fence.BoundingSphereRadius * Fence.BoundingSphereRadius))
        {
            return false;
        }

        // Passing the sphere test is not enough: the point must also lie on the normal side of
        // each plane. With no planes, the sphere test decides alone.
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

        return (GameSession.Instance.GameType == GameTypes.CaptureControl);
    }


    public Texture2D GetMinimapIcon()
    {
        return minimapIcon;
    }

    public Color GetMinimapIconColor()
    {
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
        // Falls back to this object's own position when there is no fence or no fence center
        // object.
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
