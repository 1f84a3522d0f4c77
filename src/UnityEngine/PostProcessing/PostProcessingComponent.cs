using UnityEngine.Rendering;

namespace UnityEngine.PostProcessing
{
    public abstract class PostProcessingComponentBase
    {
        public PostProcessingContext context;

        public abstract bool active { get; }

        public abstract PostProcessingModel GetModel();

        /// <summary>
        /// By default no depth texture is requested. Components that need one override this.
        /// </summary>
        public virtual DepthTextureMode GetCameraFlags()
        {
            return DepthTextureMode.None;
        }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
        }
    }

    /// <summary>
    /// Base for components that render through a command buffer attached at the camera event from
    /// GetCameraEvent.
    /// </summary>
    public abstract class PostProcessingComponentCommandBuffer<T> : PostProcessingComponent<T>
        where T : PostProcessingModel
    {
        public abstract CameraEvent GetCameraEvent();

        public abstract string GetName();

        public abstract void PopulateCommandBuffer(CommandBuffer cb);
    }
}
