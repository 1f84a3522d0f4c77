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

        public string this[int index]
        {
            // Unlike ActivePwn, this throws for an index outside Slots.
            get { return Slots[index]; }
        }

        public string ActivePwn
        {
            // Null rather than throwing when ActivePWNIndex is negative or past the end of Slots.
            get { return ActivePWNIndex >= 0 && ActivePWNIndex < Slots.Count ? Slots[ActivePWNIndex] : null; }
        }
    }
}
