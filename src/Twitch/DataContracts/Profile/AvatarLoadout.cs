using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

namespace Twitch.DataContracts.Profile
{
    /// <summary>
    /// Index of the avatar part worn in each of the five body slots.
    /// </summary>
    public class AvatarLoadout
    {
        public int HeadSlotIndex { get; set; }
        public int ChestSlotIndex { get; set; }
        public int ArmSlotIndex { get; set; }
        public int HandSlotIndex { get; set; }
        public int LegSlotIndex { get; set; }

        /// <summary>
        /// Each named body slot maps to its stored index, and any other slot value yields -1.
        /// </summary>
        public int GetIndexInSlot(BodyPartSlots slot)
        {
            switch (slot)
            {
                case BodyPartSlots.Head: return HeadSlotIndex;
                case BodyPartSlots.Chest: return ChestSlotIndex;
                case BodyPartSlots.Arms: return ArmSlotIndex;
                case BodyPartSlots.Hands: return HandSlotIndex;
                case BodyPartSlots.Legs: return LegSlotIndex;
                default: return -1;
            }
        }
    }
}
