// Stand-in for UnityEngine.Graphics and UnityEngine.QualitySettings (engine): blits only keep the render target; quality levels are kept as state; PrimitiveType.
using System;

namespace UnityEngine
{
	public static class Graphics
	{
		/// <summary>
		/// Copies no pixels, unlike Unity, which renders source into dest.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { RenderTexture.active = dest; }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { RenderTexture.active = dest; }
	}

	public static class QualitySettings
	{
		static readonly string[] s_names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int s_level = 3;

		public static string[] names { get { return (string[])s_names.Clone(); } }
		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = Math.Max(0, Math.Min(s_names.Length - 1, index)); }
	}

	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }
}
