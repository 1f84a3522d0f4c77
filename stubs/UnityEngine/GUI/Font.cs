// Stand-in for UnityEngine.Font (engine): a named font asset; no glyphs (missing art is a blank placeholder).
namespace UnityEngine
{
	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }

		public int fontSize { get; internal set; }
		public bool dynamic { get { return true; } }
		public Material material { get; set; }
	}
}
