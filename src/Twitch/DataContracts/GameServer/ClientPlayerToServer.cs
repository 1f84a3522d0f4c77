using System.Collections.Generic;

namespace Twitch.DataContracts.GameServer
{
    // The actions the local player sends to the game server (in SendClientPlayerActions).
    public static class ClientPlayerToServer
    {
        /// <summary>
        /// Byte-backed with implicit values from PingUpdate = 0. Each ActionItem subclass returns
        /// one of these from Code, so reordering changes the codes that are sent.
        /// </summary>
        public enum ActionCodes : byte
        {
            PingUpdate,
            ChangeWeaponLoadout,
            ChangeWeapon,
            Respawn,
            PositionSyncAck,
            PlayPwn,
            CancelPwn,
        }

        /// <summary>
        /// Every subclass returns a fixed Code, so a new subclass needs its own enum member.
        /// </summary>
        public abstract class ActionItem
        {
            public abstract ActionCodes Code { get; }
        }

        public class PingUpdate : ActionItem
        {
            /// <summary>
            /// As a ushort, Ping ranges from 0 to 65535.
            /// </summary>
            public ushort Ping { get; set; }

            /// <summary>
            /// The parameterless form leaves Ping at 0 until it is set.
            /// </summary>
            public PingUpdate() { }

            public PingUpdate(ushort ping)
            {
                Ping = ping;
            }

            public override ActionCodes Code { get { return ActionCodes.PingUpdate; } }
        }

        public class ChangeWeaponLoadout : ActionItem
        {
            public string PrimaryWeaponID { get; set; }
            public string SecondaryWeaponID { get; set; }
            public string MeleeWeaponID { get; set; }
            public string GrenadeWeaponID { get; set; }

            public ChangeWeaponLoadout() { }

            public ChangeWeaponLoadout(string primaryWeaponId, string secondaryWeaponId, string meleeWeaponId, string grenadeWeaponId)
            {
                PrimaryWeaponID = primaryWeaponId;
                SecondaryWeaponID = secondaryWeaponId;
                MeleeWeaponID = meleeWeaponId;
                GrenadeWeaponID = grenadeWeaponId;
            }

            public override ActionCodes Code { get { return ActionCodes.ChangeWeaponLoadout; } }
        }

        public class ChangeWeapon : ActionItem
        {
            public WeaponSlots WeaponSlot { get; set; }

            public ChangeWeapon() { }

            public ChangeWeapon(WeaponSlots weaponSlot)
            {
                WeaponSlot = weaponSlot;
            }

            public override ActionCodes Code { get { return ActionCodes.ChangeWeapon; } }
        }

        /// <summary>
        /// Respawn and CancelPwn carry no data; the Code alone is the action.
        /// </summary>
        public class Respawn : ActionItem
        {
            public override ActionCodes Code { get { return ActionCodes.Respawn; } }
        }

        public class PositionSyncAck : ActionItem
        {
            public int SyncId { get; set; }

            public PositionSyncAck() { }

            public PositionSyncAck(int syncId)
            {
                SyncId = syncId;
            }

            public override ActionCodes Code { get { return ActionCodes.PositionSyncAck; } }
        }

        public class PlayPwn : ActionItem
        {
            public string PwnID { get; set; }
            /// <summary>
            /// The constructor stores the caller's list as given. The parameterless form leaves it
            /// null.
            /// </summary>
            public List<int> TargetedPlayerIDs { get; set; }

            public PlayPwn() { }

            public PlayPwn(string pwnId, List<int> targetedPlayerIds)
            {
                PwnID = pwnId;
                TargetedPlayerIDs = targetedPlayerIds;
            }

            public override ActionCodes Code { get { return ActionCodes.PlayPwn; } }
        }

        public class CancelPwn : ActionItem
        {
            public override ActionCodes Code { get { return ActionCodes.CancelPwn; } }
        }
    }
}
