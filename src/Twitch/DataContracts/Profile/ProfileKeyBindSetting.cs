using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

namespace Twitch.DataContracts.Profile
{
    /// <summary>
    /// One key binding entry, stored in Settings.KeyBindingSettings; all three members are plain
    /// ints.
    /// </summary>
    public class ProfileKeyBindSetting
    {
        public int Id { get; set; }
        public int Slot { get; set; }
        public int KeyCode { get; set; }
    }
}
