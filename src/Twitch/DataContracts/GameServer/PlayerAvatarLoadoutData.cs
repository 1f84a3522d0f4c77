using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class PlayerAvatarLoadoutData
    {
        public AvatarPartData Head { get; set; }
        public AvatarPartData Chest { get; set; }
        public AvatarPartData Arm { get; set; }
        public AvatarPartData Hand { get; set; }
        public AvatarPartData Leg { get; set; }
        public bool TeamSkin { get; set; }

        public class AvatarPartData
        {
            public string ID { get; set; }
            public int Level { get; set; }
        }
    }
}
