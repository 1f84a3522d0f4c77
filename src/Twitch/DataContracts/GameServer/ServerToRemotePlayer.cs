using System.Collections.Generic;
using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    // The actions the game server sends about another player (in UpdateRemotePlayerActions).
    public static class ServerToRemotePlayer
    {
        /// <summary>
        /// A separate code space from ServerToLocalPlayer: byte 0 is PingUpdate here but
        /// ChangeWeaponLoadout there, and 5 is Respawn here but Killed there.
        /// </summary>
        public enum ActionCodes : byte
        {
            PingUpdate,
            ChangePosition,
            PlayPwn,
            FinishedPwn,
            Killed,
            Respawn,
            ChangeWeapon,
            ChangeTeam,
            ChangeWeaponLoadout,
            ChangeAvatarLoadout,
            ChangePlayerSkills,
            ReadyToStart,
            PlayerTerminated,
        }

        public abstract class ActionItem
        {
            public abstract ActionCodes Code { get; }
        }

        public class PingUpdate : ActionItem
        {
            /// <summary>
            /// A ushort, so a ping ranges from 0 to 65535.
            /// </summary>
            public ushort Ping { get; set; }

            public override ActionCodes Code { get { return ActionCodes.PingUpdate; } }
        }

        public class ChangePosition : ActionItem
        {
            public Vector3 Position { get; set; }
            public Vector3 LookAt { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangePosition; } }
        }

        public class PlayPwn : ActionItem
        {
            public string PwnID { get; set; }
            public float Duration { get; set; }
            /// <summary>
            /// Null after the parameterless constructor, unlike the list in FinishedPwn.
            /// </summary>
            public List<int> TargetedPlayerIDs { get; set; }

            public PlayPwn() { }

            public PlayPwn(string pwnId, float duration, List<int> targetedPlayerIds)
            {
                PwnID = pwnId;
                Duration = duration;
                TargetedPlayerIDs = targetedPlayerIds;
            }

            public override ActionCodes Code { get { return ActionCodes.PlayPwn; } }
        }

        public class FinishedPwn : ActionItem
        {
            public bool Succeeded { get; set; }
            public List<int> TargetedPlayerIDs { get; set; }

            /// <summary>
            /// Starts with an empty list. The two-argument constructor instead stores the given
            /// list as is, even a null one.
            /// </summary>
            public FinishedPwn()
            {
                TargetedPlayerIDs = new List<int>();
            }

            public FinishedPwn(bool succeeded, List<int> targetedPlayerIds)
            {
                Succeeded = succeeded;
                TargetedPlayerIDs = targetedPlayerIds;
            }

            public override ActionCodes Code { get { return ActionCodes.FinishedPwn; } }
        }

        public class Killed : ActionItem
        {
            public int KillerID { get; set; }
            public string KillingWeaponID { get; set; }
            public DamageFlags DamageFlags { get; set; }
            public float SecondsUntilRespawn { get; set; }

            public override ActionCodes Code { get { return ActionCodes.Killed; } }
        }

        /// <summary>
        /// The class is named Respawned but reports the Respawn code, as in ServerToLocalPlayer.
        /// </summary>
        public class Respawned : ActionItem
        {
            public override ActionCodes Code { get { return ActionCodes.Respawn; } }
        }

        public class ChangeWeapon : ActionItem
        {
            public WeaponSlots WeaponSlot { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangeWeapon; } }
        }

        public class ChangeTeam : ActionItem
        {
            public TwitchTeams Team { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangeTeam; } }
        }

        public class ChangeWeaponLoadout : ActionItem
        {
            public PlayerWeaponLoadoutData WeaponLoadout { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangeWeaponLoadout; } }
        }

        public class ChangeAvatarLoadout : ActionItem
        {
            public PlayerAvatarLoadoutData AvatarLoadout { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangeAvatarLoadout; } }
        }

        public class ChangePlayerSkills : ActionItem
        {
            /// <summary>
            /// Null until set; an empty PlayerSkillsData is not created here.
            /// </summary>
            public PlayerSkillsData SkillsData { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangePlayerSkills; } }
        }
    
        /// <summary>
        /// ReadyToStart and PlayerTerminated carry no data, so the code alone is the message.
        /// </summary>
        public class ReadyToStart : ActionItem
        {
            public override ActionCodes Code { get { return ActionCodes.ReadyToStart; } }
        }

        public class PlayerTerminated : ActionItem
        {
            public override ActionCodes Code { get { return ActionCodes.PlayerTerminated; } }
        }
    }
}
