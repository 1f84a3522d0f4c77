using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

namespace Twitch.DataContracts.Profile
{
    public class AvatarPart
    {
        public string Id { get; set; }
        public int Index { get; set; }
        public int Level { get; set; }
        public int DefenseValue { get; set; }

        /// <summary>
        /// Looked up by Id in the global game data on every read; null when no definition has that
        /// id.
        /// </summary>
        public AvatarPartDefinition Definition
        {
            get
            {
                AvatarPartDefinition definition;
                GlobalGameData.Data.AvatarPartsByID.TryGetValue(Id, out definition);
                return definition;
            }
        }
    }
}
