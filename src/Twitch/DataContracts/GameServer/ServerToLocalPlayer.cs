using System.Collections.Generic;
using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    // The actions the game server sends about the local player (in UpdateLocalPlayerActions).
    public static class ServerToLocalPlayer
    {
        /// <summary>
        /// Codes follow declaration order from 0, so inserting a code renumbers every later one.
        /// These values are separate from the codes of ServerToRemotePlayer.
        /// </summary>
        public enum ActionCodes : byte
        {
            ChangeWeaponLoadout,
            ChangeAvatarLoadout,
            ChangeAmmo,
            ChangeHealthAndArmor,
            PositionSync,
            Killed,
            Respawn,
            ApplyVelocity,
            DamageTaken,
            DamageInflicted,
            PlayPwn,
            FinishedPwn,
            ChangeTeam,
        }

        public abstract class ActionItem
        {
            /// <summary>
            /// Each subclass returns one fixed code, which need not match the class name exactly;
            /// see Respawned.
            /// </summary>
            public abstract ActionCodes Code { get; }
        }

        public class ChangeWeaponLoadout : ActionItem
        {
            public PlayerWeaponLoadoutData WeaponLoadout { get; set; }

            /// <summary>
            /// The parameterless constructor leaves WeaponLoadout null.
            /// </summary>
            public ChangeWeaponLoadout() { }

            /// <summary>
            /// Stores the given loadout object itself, so later changes to it show through this
            /// action.
            /// </summary>
            public ChangeWeaponLoadout(PlayerWeaponLoadoutData weaponLoadout)
            {
                WeaponLoadout = weaponLoadout;
            }

            public override ActionCodes Code { get { return ActionCodes.ChangeWeaponLoadout; } }
        }

        public class ChangeAvatarLoadout : ActionItem
        {
            public PlayerAvatarLoadoutData AvatarLoadout { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangeAvatarLoadout; } }
        }

        public class ChangeAmmo : ActionItem
        {
            public PlayerWeaponAmmoData WeaponAmmo { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangeAmmo; } }
        }

        public class ChangeHealthAndArmor : ActionItem
        {
            /// <summary>
            /// Health, FullHealth and Armor are shorts, so each ranges from -32768 to 32767.
            /// </summary>
            public short Health { get; set; }
            public short FullHealth { get; set; }
            public short Armor { get; set; }

            public ChangeHealthAndArmor() { }

            public ChangeHealthAndArmor(short health, short fullHealth, short armor)
            {
                Health = health;
                FullHealth = fullHealth;
                Armor = armor;
            }

            public override ActionCodes Code { get { return ActionCodes.ChangeHealthAndArmor; } }
        }

        public class PositionSync : ActionItem
        {
            public Vector3 Position { get; set; }
            public Vector3 LookAt { get; set; }
            /// <summary>
            /// An int carried alongside Position and LookAt; the three-argument constructor sets
            /// all three.
            /// </summary>
            public int SyncId { get; set; }

            public PositionSync() { }

            public PositionSync(Vector3 position, Vector3 lookAt, int syncId)
            {
                Position = position;
                LookAt = lookAt;
                SyncId = syncId;
            }

            public override ActionCodes Code { get { return ActionCodes.PositionSync; } }
        }

        public class Killed : ActionItem
        {
            public int KillerID { get; set; }
            public string KillingWeaponID { get; set; }
            public DamageFlags DamageFlags { get; set; }
            /// <summary>
            /// A float number of seconds. KillerID is an int player id, while the weapon is named
            /// by a string id.
            /// </summary>
            public float SecondsUntilRespawn { get; set; }

            public Killed() { }

            public Killed(int killerId, string killingWeaponId, DamageFlags damageFlags, float secondsUntilRespawn)
            {
                KillerID = killerId;
                KillingWeaponID = killingWeaponId;
                DamageFlags = damageFlags;
                SecondsUntilRespawn = secondsUntilRespawn;
            }

            public override ActionCodes Code { get { return ActionCodes.Killed; } }
        }

        /// <summary>
        /// The class is named Respawned but reports the Respawn code.
        /// </summary>
        public class Respawned : ActionItem
        {
            public override ActionCodes Code { get { return ActionCodes.Respawn; } }
        }

        public class ApplyVelocity : ActionItem
        {
            public Vector3 Velocity { get; set; }

            public ApplyVelocity() { }

            public ApplyVelocity(Vector3 velocity)
            {
                Velocity = velocity;
            }

            public override ActionCodes Code { get { return ActionCodes.ApplyVelocity; } }
        }

        public class DamageTaken : ActionItem
        {
            public DamageFlags DamageFlags { get; set; }
            /// <summary>
            /// A byte, so a single DamageTaken reports between 0 and 255 damage.
            /// </summary>
            public byte Amount { get; set; }
            public int SourceObjectId { get; set; }
            public WeaponSlots AttackerWeaponSlot { get; set; }

            public DamageTaken() { }

            public DamageTaken(DamageFlags damageFlags, byte amount, int sourceObjectId, WeaponSlots attackerWeaponSlot)
            {
                DamageFlags = damageFlags;
                Amount = amount;
                SourceObjectId = sourceObjectId;
                AttackerWeaponSlot = attackerWeaponSlot;
            }

            public override ActionCodes Code { get { return ActionCodes.DamageTaken; } }
        }

        public class DamageInflicted : ActionItem
        {
            public DamageFlags DamageFlags { get; set; }
            /// <summary>
            /// A byte, so a single DamageInflicted reports between 0 and 255 damage.
            /// </summary>
            public byte Amount { get; set; }
            public int TargetPlayerId { get; set; }

            public override ActionCodes Code { get { return ActionCodes.DamageInflicted; } }
        }

        public class PlayPwn : ActionItem
        {
            public string PwnID { get; set; }
            public float Duration { get; set; }
            /// <summary>
            /// Null after the parameterless constructor. The three-argument one stores the given
            /// list itself, so later changes to it show here.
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
            /// <summary>
            /// Reports only Succeeded; unlike the remote FinishedPwn, it carries no targets.
            /// </summary>
            public bool Succeeded { get; set; }

            public override ActionCodes Code { get { return ActionCodes.FinishedPwn; } }
        }

        public class ChangeTeam : ActionItem
        {
            public TwitchTeams Team { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangeTeam; } }
        }
    }
}
