using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

namespace Twitch.DataContracts.Profile
{
    public class Avatar
    {
        public Dictionary<int, AvatarPart> PartsByIndex { get; set; } = new Dictionary<int, AvatarPart>();
        public AvatarLoadout Loadout { get; set; }
        public int MaxParts { get; set; }

        /// <summary>
        /// Each Current property is recomputed on every read, so it reflects later loadout changes.
        /// </summary>
        public AvatarPart CurrentHead { get { return GetAvatarPartInSlot(BodyPartSlots.Head); } }
        public AvatarPart CurrentChest { get { return GetAvatarPartInSlot(BodyPartSlots.Chest); } }
        public AvatarPart CurrentArm { get { return GetAvatarPartInSlot(BodyPartSlots.Arms); } }
        public AvatarPart CurrentHand { get { return GetAvatarPartInSlot(BodyPartSlots.Hands); } }
        public AvatarPart CurrentLeg { get { return GetAvatarPartInSlot(BodyPartSlots.Legs); } }

        /// <summary>
        /// Maps the slot to an index through Loadout, then looks that index up; a missing part
        /// returns null.
        /// </summary>
        public AvatarPart GetAvatarPartInSlot(BodyPartSlots slot)
        {
            AvatarPart part;
            // Loadout must be set first; it has no default, so a null Loadout throws here.
            PartsByIndex.TryGetValue(Loadout.GetIndexInSlot(slot), out part);
            return part;
        }
    }
}
