using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    public class WorldShotFired : DataContract
    {
        public int SourcePlayerId { get; set; }
        public WeaponSlots WeaponSlot { get; set; }
        public Vector3 SourcePosition { get; set; }
        /// <summary>
        /// HitEndpoints and HitFlags are separate lists; nothing here ties their lengths together,
        /// and both start empty.
        /// </summary>
        public List<Vector3> HitEndpoints { get; set; } = new List<Vector3>();
        public List<ShotHitFlags> HitFlags { get; set; } = new List<ShotHitFlags>();
    }
}
