using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

namespace Twitch.DataContracts.Profile
{
    public class PWNLoadout
    {
        public List<string> Slots { get; set; } = new List<string>();
        public int ActivePWNIndex { get; set; }

        public string ActivePwn
        {
            get { return ActivePWNIndex >= 0 && ActivePWNIndex < Slots.Count ? Slots[ActivePWNIndex] : null; }
        }
    }
}
