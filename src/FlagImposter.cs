/*
 * Client-side representation of a capture-the-flag flag that the server sends as an imposter.
 * Creation reads the team and flag state, colors the flag and registers it on the GameSession as
 * TeamAFlag or TeamBFlag, and removal clears that slot again. In between, property updates keep
 * FlagState current, and action messages toggle the trail and play announcer sounds and HUD
 * changes for captures, drops, pickups and returns. FlagState and the colorizer's display mode
 * drive the minimap icon and its color.
 */
using UnityEngine;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using static Twitch.DataContracts.GameServer.ServerToImposter;

[AddComponentMenu("Valvafen/Server Objects/Imposters/Flag Imposter")]
public partial class FlagImposter : Imposter
{
    //
    // Unity Methods
    //

    #region MonoBehaviour //////////////////////////////////////////////////////
    
    public override void Awake()
    {
        // The base Awake runs first, then the TeamColorizer on the same object is cached; the
        // create and minimap code use it without a null check.
        base.Awake();

        this.teamColorizer = this.GetComponent<TeamColorizer>();
    }
    #endregion /////////////////////////////////////////////////////////////////
 
    //
    // Imposter Interface
    // 

    #region  Imposter //////////////////////////////////////////////////////////

    protected override void OnImposterCreated(CreateImposter createData)
    {
        // Have to Init it first to Bind the properties
        base.OnImposterCreated(createData);

        // Read and set the properties in the prober order
        this.Team = (TwitchTeams)((byte)(createData.Properties[ParameterKey.Team]));
        // Both properties arrive boxed as bytes and are unboxed to byte before the enum cast; a
        // value boxed as any other type throws InvalidCastException.
        this.FlagState = (CTFFlagState)((byte)(createData.Properties[ParameterKey.FlagState]));
        
        // The colorizer takes the team before registration; only ConfederateStates and TheIndustry
        // flags fill a GameSession slot, and a flag of any other team is colored but not
        // registered.
        this.teamColorizer.Team = this.Team;
        // store a reference for the footprint and map
        if (this.Team == TwitchTeams.ConfederateStates)
        {
            this.GameSession.TeamAFlag = this;
        }
        else if (this.Team == TwitchTeams.TheIndustry)
        {
            this.GameSession.TeamBFlag = this;
        }
    }

    protected override void OnImposterUpdateProperty(ParameterKey key, object oldValue, object newValue)
    {
        switch (key)
        {
            case ParameterKey.FlagState:
                // Only FlagState changes are handled and other keys are ignored; as at creation,
                // the new value must be a boxed byte.
                this.FlagState = (CTFFlagState)((byte)newValue);
                break;
        }
    }

    protected override void OnImposterRemove(RemoveImposter removeImposter)
    {
        // Removal clears the same slot that creation filled, keyed on the team read at creation.
        base.OnImposterRemove(removeImposter);

        // clear the references so the footprint knows
        if (this.Team == TwitchTeams.ConfederateStates)
        {
            this.GameSession.TeamAFlag = null;
        }
        else if (this.Team == TwitchTeams.TheIndustry)
        {
            this.GameSession.TeamBFlag = null;
        }
    }

    protected override void OnImposterUpdateAction(ActionItem action)
    {
        switch (action.Code)
        {
            case ActionCodes.UpdateMovementType:
                // find the trail renderer and toggle it based on the flag movement type
                TrailRenderer tr = this.GetComponentInChildren<TrailRenderer>();
                if(tr != null)
                {
                    // The trail shows only while the movement type is Linked and is hidden for
                    // every other type.
                    tr.enabled = this.MovementType == ImposterMovementTypes.Linked;
                }

                break;
            case ActionCodes.PlayerCapturedFlag:
                PlayerCapturedFlag capture = action as PlayerCapturedFlag;

                // Each flag action has two sound paths: a personal line when the local player is
                // the one named in the message, and a team line chosen by whose flag it is.
                // Capturing an enemy team's flag counts as a friendly capture, and a local
                // capturer's HUD flag indicator is turned off.
                if (this.GameSession.LocalPlayer != null && this.GameSession.LocalPlayer.ServerId == capture.CapturingPlayerId)
                {
                    LocSoundPack.Instance.YouCapturedTheFlag.Play();
                    PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnLocalFlagStateChange(false);
                }
                if (this.GameSession.IsEnemyTeam(this.Team) == true)
                {
                    LocSoundPack.Instance.FriendlyTeamCapturesFlag.Play();
                }
                else
                {
                    LocSoundPack.Instance.EnemyTeamCapturesFlag.Play();
                }
                break;
            case ActionCodes.PlayerDroppedFlag:
                PlayerDroppedFlag drop = action as PlayerDroppedFlag;

                // A local carrier who drops the flag also loses the HUD indicator; as with
                // captures, an enemy-team flag means the friendly side dropped it.
                if (this.GameSession.LocalPlayer != null && this.GameSession.LocalPlayer.ServerId == drop.DroppingPlayerId)
                {
                    LocSoundPack.Instance.YouDroppedTheFlag.Play();
                    PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnLocalFlagStateChange(false);
                }
                if (this.GameSession.IsEnemyTeam(this.Team) == true)
                {
                    LocSoundPack.Instance.FriendlyTeamDropsFlag.Play();
                }
                else
                {
                    LocSoundPack.Instance.EnemyTeamDropsFlag.Play();
                }
                break;
            case ActionCodes.PlayerPickedUpFlag:
                PlayerPickedUpFlag pickUp = action as PlayerPickedUpFlag;

                // Picking up is the only action that turns the HUD flag indicator on.
                if (this.GameSession.LocalPlayer != null && this.GameSession.LocalPlayer.ServerId == pickUp.CarrierPlayerId)
                {
                    LocSoundPack.Instance.YouPickedUpTheFlag.Play();
                    PrefabSingletonBehaviour<SessionUIRoot>.Instance.OnLocalFlagStateChange(true);
                }

                if (this.GameSession.IsEnemyTeam(this.Team) == true)
                {
                    LocSoundPack.Instance.FriendlyTeamTakesFlag.Play();
                }
                else
                {
                    LocSoundPack.Instance.EnemyTeamTakesFlag.Play();
                }

                break;
            case ActionCodes.PlayerReturnedFlag:
                PlayerReturnedFlag returned = action as PlayerReturnedFlag;

                // A return changes no HUD state, and the team lines flip: an enemy-team flag being
                // returned is the enemy's own return, so EnemyTeamFlagReturned plays.
                if (this.GameSession.LocalPlayer != null && this.GameSession.LocalPlayer.ServerId == returned.ReturningPlayerId)
                {
                    LocSoundPack.Instance.YouReturnedTheFlag.Play();
                }
               
                if (this.GameSession.IsEnemyTeam(this.Team) == true)
                {
                    LocSoundPack.Instance.EnemyTeamFlagReturned.Play();
                }
                else
                {
                    LocSoundPack.Instance.FriendlyTeamFlagReturned.Play();
                }
                break;
        }
    }

    public override Color GetMinimapIconColor()
    {
        // An Enemy display mode gives enemyUIColor, and any other mode gives friendlyUIColor.
        return (this.teamColorizer.CurrentDisplayMode == TeamDisplayModes.Enemy ? enemyUIColor : friendlyUIColor);
    }

    public override Texture2D GetMinimapIcon()
    {
        // Any state other than Safe shows the captured-flag icon.
        return this.FlagState == CTFFlagState.Safe ? minimapIcon : capturedFlagIcon; 
    }
    #endregion ///////////////////////////////////////////////////////////////
}
