using UnityEngine.Rendering;
using UnityEngine.Serialization;

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Settings for blending a user-supplied strip-format lookup texture into the image.
    /// </summary>
    [System.Serializable]
    public class UserLutModel : PostProcessingModel
    {
        [SerializeField]
        private Settings m_Settings = Settings.defaultSettings;

        public Settings settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }

        public override void Reset()
        {
            // Reset restores a null lookup texture and a contribution of 1, the top of its 0 to 1
            // range.
            m_Settings = Settings.defaultSettings;
        }

        [System.Serializable]
        public struct Settings
        {
            [Tooltip("Custom lookup texture (strip format, e.g. 256x16).")]
            public Texture2D lut;

            [Range(0f, 1f), Tooltip("Blending factor.")]
            public float contribution;

            public static Settings defaultSettings
            {
                get
                {
                    return new Settings
                    {
                        lut = null,
                        contribution = 1f
                    };
                }
            }
        }
    }
}
