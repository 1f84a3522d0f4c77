using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Sends one Position with arrays of Directions and Flags; both arrays stay null until set.
    /// </summary>
    public class SendClientPlayerFireWeapon : CompactDataContract
    {
        public int Timestamp { get; set; }
        public WeaponSlots WeaponSlot { get; set; }
        public Vector3 Position { get; set; }
        public Vector3[] Directions { get; set; }
        public WeaponFireFlags[] Flags { get; set; }
    }
}
