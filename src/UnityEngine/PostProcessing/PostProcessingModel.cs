namespace UnityEngine.PostProcessing
{
    [System.Serializable]
    public abstract class PostProcessingModel
    {
        [SerializeField, GetSet("enabled")]
        private bool m_Enabled;

        public bool enabled
        {
            get { return m_Enabled; }
            // Only enabling re-runs OnValidate, so subclasses can correct their settings.
            // Disabling skips it.
            set
            {
                m_Enabled = value;

                if (value)
                    OnValidate();
            }
        }

        public abstract void Reset();

        public virtual void OnValidate() {}
        
    }
}
