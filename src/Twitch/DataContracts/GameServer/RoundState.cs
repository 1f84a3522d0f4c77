using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class RoundState : CompactDataContract
    {
        public StateEnum NewState { get; set; }
        public float SecondsRemaining { get; set; }
        public float StateDuration { get; set; }

        // The round's phases; the names the session, the UI and the bots use for one phase share a value.
        public enum StateEnum : byte
        {
            Lobby,
            Waiting,
            PreRoundWaiting = Waiting,
            Setup,
            RoundSetup = Setup,
            Countdown,
            Starting = Countdown,
            Playing,
            /// <summary>
            /// Aliases share the value of Playing, so a switch over StateEnum can have a case for
            /// only one of these names.
            /// </summary>
            Play = Playing,
            InProgress = Playing,
            Live = Playing,
            Active = Playing,
            Started = Playing,
            Ending,
            RoundEnded = Ending,
            Scoreboard,
            Awarding,
            ArenaChange,
            GameOver,
            Shutdown,
            Ended,
        }

        /// <summary>
        /// Builds a RoundState from the parameters through FromParams, then copies its fields into
        /// this instance.
        /// </summary>
        public void Initialize(Dictionary<byte, object> parameters)
        {
            Initialize(FromParams<RoundState>(parameters));
        }

        /// <summary>
        /// Copies every field; a field added to RoundState must also be copied here or updates will
        /// drop it.
        /// </summary>
        public void Initialize(RoundState other)
        {
            NewState = other.NewState;
            SecondsRemaining = other.SecondsRemaining;
            StateDuration = other.StateDuration;
        }
    }
}
