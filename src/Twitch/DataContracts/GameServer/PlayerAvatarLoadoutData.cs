using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// All five parts start as empty AvatarPartData objects, so a new loadout has no null slots.
    /// </summary>
    public class PlayerAvatarLoadoutData
    {
        public AvatarPartData Head { get; set; } = new AvatarPartData();
        public AvatarPartData Chest { get; set; } = new AvatarPartData();
        public AvatarPartData Arm { get; set; } = new AvatarPartData();
        public AvatarPartData Hand { get; set; } = new AvatarPartData();
        public AvatarPartData Leg { get; set; } = new AvatarPartData();
        public bool TeamSkin { get; set; }

        public AvatarPartData GetPartInSlot(BodyPartSlots slot)
        {
            switch (slot)
            {
                case BodyPartSlots.Head: return Head;
                case BodyPartSlots.Chest: return Chest;
                // The plural slot names map onto singular properties: Arms to Arm, Hands to Hand,
                // Legs to Leg.
                case BodyPartSlots.Arms: return Arm;
                case BodyPartSlots.Hands: return Hand;
                case BodyPartSlots.Legs: return Leg;
            }
            // Reached for any slot value not listed above, such as an undefined enum value.
            return null;
        }

        public void SetPartInSlot(BodyPartSlots slot, string id, float level)
        {
            // The cast truncates toward zero: 2.9 stores 2 and -0.5 stores 0. The part is a new
            // object, so one fetched earlier keeps its old values.
            AvatarPartData part = new AvatarPartData { ID = id, Level = (int)level };
            // An unlisted slot leaves all five parts unchanged and drops the new part.
            switch (slot)
            {
                case BodyPartSlots.Head: Head = part; break;
                case BodyPartSlots.Chest: Chest = part; break;
                case BodyPartSlots.Arms: Arm = part; break;
                case BodyPartSlots.Hands: Hand = part; break;
                case BodyPartSlots.Legs: Leg = part; break;
            }
        }

        public class AvatarPartData
        {
            public string ID { get; set; }
            public int Level { get; set; }
        }
    }
}
