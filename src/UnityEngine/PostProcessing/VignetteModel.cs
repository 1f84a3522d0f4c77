using UnityEngine.Serialization;

namespace UnityEngine.PostProcessing
{
    [System.Serializable]
    public partial class VignetteModel : PostProcessingModel
    {
        public enum Mode
        {
            Classic,
            Round,
            Masked
        }

        /// <summary>
        /// Both the constructor and Reset assign the defaults, so a new model and a reset one start
        /// alike.
        /// </summary>
        public VignetteModel()
        {
            m_Settings = Settings.defaultSettings;
        }

        public Settings settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }

        public override void Reset()
        {
            m_Settings = Settings.defaultSettings;
        }
    }
}
