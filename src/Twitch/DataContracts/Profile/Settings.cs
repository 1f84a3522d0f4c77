using System.Collections.Generic;
using Twitch;

namespace Twitch.DataContracts.Profile
{
    public class Settings
    {
        /// <summary>
        /// CreateDefaultProfile sets this to the camera FOV minimum from the game settings.
        /// </summary>
        public float FOV { get; set; }
        public bool InvertMouse { get; set; }
        public bool ZoomToggle { get; set; }
        public bool CrouchToggle { get; set; }
        public bool FlavorVoiceoversEnabled { get; set; }
        /// <summary>
        /// Starts empty rather than null, so bindings can be added to a new Settings directly.
        /// </summary>
        public List<ProfileKeyBindSetting> KeyBindingSettings { get; set; } = new List<ProfileKeyBindSetting>();
    }
}
