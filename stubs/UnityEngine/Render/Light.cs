// Stand-in for UnityEngine.Light (engine): keeps its settings; nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}
}
