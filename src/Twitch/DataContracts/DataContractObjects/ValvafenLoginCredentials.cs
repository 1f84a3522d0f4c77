using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.DataContractObjects
{
    public class ValvafenLoginCredentials
    {
        public string Email { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Writes both properties under their C# names, Email and Password, using Newtonsoft.Json
        /// defaults.
        /// </summary>
        public string ToJSON()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
