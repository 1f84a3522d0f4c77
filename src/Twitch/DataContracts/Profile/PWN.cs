using Twitch;

namespace Twitch.DataContracts.Profile
{
    public class PWN
    {
        public string Id { get; set; }

        /// <summary>
        /// Resolved from the global game data on each read; null for an unknown id.
        /// </summary>
        public PwnDefinition Definition
        {
            get
            {
                PwnDefinition definition;
                GlobalGameData.Data.PwnsByID.TryGetValue(Id, out definition);
                return definition;
            }
        }
    }
}
