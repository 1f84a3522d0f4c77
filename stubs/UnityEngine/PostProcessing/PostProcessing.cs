// Stand-in for the parts of UnityEngine.PostProcessing (post-processing stack v1) that src/ uses and does not declare: the context, GetSetAttribute and GraphicsUtils.Destroy.
namespace UnityEngine.PostProcessing
{
	public class PostProcessingContext
	{
	}

	public sealed class GetSetAttribute : PropertyAttribute
	{
		public readonly string name;
		public GetSetAttribute(string name) { this.name = name; }
	}

	public static class GraphicsUtils
	{
		public static void Destroy(Object obj)
		{
			if (obj != null) Object.Destroy(obj);
		}
	}
}
