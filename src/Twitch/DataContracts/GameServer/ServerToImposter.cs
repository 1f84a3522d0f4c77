using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    // The actions the game server sends about an imposter (a server-driven object, in UpdateImposterActions).
    public static class ServerToImposter
    {
        /// <summary>
        /// Codes follow declaration order from 0. UpdateMovementType is an alias with the same
        /// value as ChangeMovementType, so both names decode alike.
        /// </summary>
        public enum ActionCodes : byte
        {
            ChangeMovementType,
            UpdateMovementType = ChangeMovementType,
            ChangePosition,
            ChangeVisibility,
            ChangeProperty,
            Bounce,
            Explode,
            PlaySound,
            PlayerCapturedFlag,
            PlayerDroppedFlag,
            PlayerPickedUpFlag,
            PlayerReturnedFlag,
        }

        public abstract class ActionItem
        {
            /// <summary>
            /// Each subclass returns one fixed code that matches its own class name.
            /// </summary>
            public abstract ActionCodes Code { get; }
        }

        public class ChangeMovementType : ActionItem
        {
            public ImposterMovementTypes MovementType { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangeMovementType; } }
        }

        public class ChangePosition : ActionItem
        {
            public Vector3 Position { get; set; }
            public Vector3 LookAt { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangePosition; } }
        }

        public class ChangeVisibility : ActionItem
        {
            public bool Visible { get; set; }

            /// <summary>
            /// The parameterless constructor leaves Visible false.
            /// </summary>
            public ChangeVisibility() { }

            public ChangeVisibility(bool visible)
            {
                Visible = visible;
            }

            public override ActionCodes Code { get { return ActionCodes.ChangeVisibility; } }
        }

        public class ChangeProperty : ActionItem
        {
            public ParameterKey Key { get; set; }
            /// <summary>
            /// An untyped object paired with a ParameterKey; no type for the value is enforced
            /// here.
            /// </summary>
            public object Value { get; set; }

            public override ActionCodes Code { get { return ActionCodes.ChangeProperty; } }
        }

        /// <summary>
        /// Carries no data, so the code alone is the whole action.
        /// </summary>
        public class Bounce : ActionItem
        {
            public override ActionCodes Code { get { return ActionCodes.Bounce; } }
        }

        public class Explode : ActionItem
        {
            public Vector3 Center { get; set; }
            public float Radius { get; set; }
            /// <summary>
            /// Damage is a byte, so it ranges from 0 to 255, while Radius is a float.
            /// </summary>
            public byte Damage { get; set; }

            public override ActionCodes Code { get { return ActionCodes.Explode; } }
        }

        public class PlaySound : ActionItem
        {
            public CommonEffects SoundEffect { get; set; }

            public override ActionCodes Code { get { return ActionCodes.PlaySound; } }
        }

        /// <summary>
        /// Each of the four flag actions carries one int player id, named for that player's role.
        /// </summary>
        public class PlayerCapturedFlag : ActionItem
        {
            public int CapturingPlayerId { get; set; }

            public override ActionCodes Code { get { return ActionCodes.PlayerCapturedFlag; } }
        }

        public class PlayerDroppedFlag : ActionItem
        {
            public int DroppingPlayerId { get; set; }

            public override ActionCodes Code { get { return ActionCodes.PlayerDroppedFlag; } }
        }

        public class PlayerPickedUpFlag : ActionItem
        {
            public int CarrierPlayerId { get; set; }

            public override ActionCodes Code { get { return ActionCodes.PlayerPickedUpFlag; } }
        }

        public class PlayerReturnedFlag : ActionItem
        {
            public int ReturningPlayerId { get; set; }

            public override ActionCodes Code { get { return ActionCodes.PlayerReturnedFlag; } }
        }
    }
}
