namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// A post-processing component bound to one model type.
    /// </summary>
    public abstract class PostProcessingComponent<T> : PostProcessingComponentBase
        where T : PostProcessingModel
    {
    }
}
