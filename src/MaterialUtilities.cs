/*
 * Material and color helpers for Unity. MergeMaterial builds a new material from a base one and
 * overlays a fixed set of textures, colors and floats taken from a source material. The remaining
 * helpers set alpha and build solid-color textures.
 */
using UnityEngine;

public static class MaterialUtilities
{

	static public Material MergeMaterial(this Material baseMaterial, Material sourceMaterial)
	{
		// The base is copied, so neither input material is modified. Each listed property is
		// copied only when both shaders declare it, so a source without one leaves the base value
		// in place; for example, a source with no _Cube keeps the base's cube texture.
		Material resultMaterial = new Material(baseMaterial);

		if (resultMaterial.HasProperty ("_MainTex") && sourceMaterial.HasProperty ("_MainTex")) {			
			// Textures are assigned by reference, so the result shares the texture asset with
			// sourceMaterial.
			resultMaterial.SetTexture("_MainTex", sourceMaterial.GetTexture ("_MainTex"));
		}
		if (resultMaterial.HasProperty ("_BumpMap") && sourceMaterial.HasProperty ("_BumpMap")) {			
			resultMaterial.SetTexture("_BumpMap", sourceMaterial.GetTexture("_BumpMap"));
		}
		// Each name must match the shader's property name exactly. A mismatch is skipped silently,
		// because HasProperty then returns false.
		if (resultMaterial.HasProperty ("_PrpTx") && sourceMaterial.HasProperty ("_PrpTx")) {			
			resultMaterial.SetTexture("_PrpTx", sourceMaterial.GetTexture ("_PrpTx"));
		}
		if (resultMaterial.HasProperty ("_Cube") && sourceMaterial.HasProperty ("_Cube")) {
			resultMaterial.SetTexture ("_Cube", sourceMaterial.GetTexture("_Cube"));
		}
		if (resultMaterial.HasProperty ("_Color") && sourceMaterial.HasProperty ("_Color")) {
			// Colors are taken from the source as they are, alpha included.
			resultMaterial.SetColor ("_Color", sourceMaterial.GetColor ("_Color"));
		}
		if (resultMaterial.HasProperty ("_SpecColor") && sourceMaterial.HasProperty ("_SpecColor")) {
			resultMaterial.SetColor ("_SpecColor", sourceMaterial.GetColor ("_SpecColor"));
		}
		if (resultMaterial.HasProperty ("_EmsCol") && sourceMaterial.HasProperty("_EmsCol")) {
			resultMaterial.SetColor ("_EmsCol", sourceMaterial.GetColor("_EmsCol"));
		}
		if (resultMaterial.HasProperty ("_AmpFreCol") && sourceMaterial.HasProperty ("_AmpFreCol")) {
			resultMaterial.SetColor ("_AmpFreCol", sourceMaterial.GetColor ("_AmpFreCol"));
		}
		if (resultMaterial.HasProperty ("_AmpCol") && sourceMaterial.HasProperty ("_AmpCol")) {
			resultMaterial.SetColor ("_AmpCol", sourceMaterial.GetColor ("_AmpCol"));
		}
		if (resultMaterial.HasProperty ("_CubeDiffuseColorLerp") && sourceMaterial.HasProperty("_CubeDiffuseColorLerp")) {
			// The floats from here on are copied by value, under the same rule that both shaders
			// must declare them.
			resultMaterial.SetFloat("_CubeDiffuseColorLerp", sourceMaterial.GetFloat ("_CubeDiffuseColorLerp"));
		}
		if (resultMaterial.HasProperty ("_SpcInt") && sourceMaterial.HasProperty("_SpcInt")) {
			resultMaterial.SetFloat ("_SpcInt", sourceMaterial.GetFloat ("_SpcInt"));
		}
		if (resultMaterial.HasProperty ("_Gls") && sourceMaterial.HasProperty ("_Gls")) {
			resultMaterial.SetFloat ("_Gls", sourceMaterial.GetFloat ("_Gls"));
		}
		if (resultMaterial.HasProperty ("_EmsInt") && sourceMaterial.HasProperty ("_EmsInt")) {
			resultMaterial.SetFloat ("_EmsInt", sourceMaterial.GetFloat ("_EmsInt"));
		}
		if (resultMaterial.HasProperty ("_Hot") && sourceMaterial.HasProperty("_Hot")) {
			resultMaterial.SetFloat ("_Hot", sourceMaterial.GetFloat ("_Hot"));
		}
		if (resultMaterial.HasProperty ("_AmpFreInt") && sourceMaterial.HasProperty ("_AmpFreInt")) {
			resultMaterial.SetFloat ("_AmpFreInt", sourceMaterial.GetFloat("_AmpFreInt"));
		}
		if (resultMaterial.HasProperty ("_PropMaskAlphaCutoff") && sourceMaterial.HasProperty ("_PropMaskAlphaCutoff")) {
			resultMaterial.SetFloat ("_PropMaskAlphaCutoff", sourceMaterial.GetFloat("_PropMaskAlphaCutoff"));
		}
		if (resultMaterial.HasProperty ("_FreHalo") && sourceMaterial.HasProperty ("_FreHalo")) {
			resultMaterial.SetFloat ("_FreHalo", sourceMaterial.GetFloat("_FreHalo"));
		}
		if (resultMaterial.HasProperty ("_PanFreHx") && sourceMaterial.HasProperty ("_PanFreHx")) {
			resultMaterial.SetFloat ("_PanFreHx", sourceMaterial.GetFloat ("_PanFreHx"));
		}
		if (resultMaterial.HasProperty ("_PanFreHy") && sourceMaterial.HasProperty ("_PanFreHy")) {
			resultMaterial.SetFloat ("_PanFreHy", sourceMaterial.GetFloat ("_PanFreHy"));
		}
		if (resultMaterial.HasProperty ("_PanFreVx") && sourceMaterial.HasProperty ("_PanFreVx")) {
			resultMaterial.SetFloat ("_PanFreVx", sourceMaterial.GetFloat ("_PanFreVx"));
		}
		if (resultMaterial.HasProperty ("_PanFreVy") && sourceMaterial.HasProperty ("_PanFreVy")) {
			resultMaterial.SetFloat ("_PanFreVy", sourceMaterial.GetFloat ("_PanFreVy"));
		}
		if (resultMaterial.HasProperty ("_PanHx") && sourceMaterial.HasProperty ("_PanHx")) {
			resultMaterial.SetFloat ("_PanHx", sourceMaterial.GetFloat ("_PanHx"));
		}
		if (resultMaterial.HasProperty ("_PanHy") && sourceMaterial.HasProperty ("_PanHy")) {
			resultMaterial.SetFloat ("_PanHy", sourceMaterial.GetFloat ("_PanHy"));
		}
		if (resultMaterial.HasProperty ("_PanVx") && sourceMaterial.HasProperty ("_PanVx")) {
			resultMaterial.SetFloat ("_PanVx", sourceMaterial.GetFloat ("_PanVx"));
		}
		if (resultMaterial.HasProperty ("_PanVy") && sourceMaterial.HasProperty ("_PanVy")) {
			resultMaterial.SetFloat ("_PanVy", sourceMaterial.GetFloat ("_PanVy"));
		}
		if (resultMaterial.HasProperty ("_InerInt") && sourceMaterial.HasProperty ("_InerInt")) {
			resultMaterial.SetFloat ("_InerInt", sourceMaterial.GetFloat ("_InerInt"));
		}
		
		// Any property not on this list keeps the base material's value, and the result also keeps
		// the base's shader.
		return resultMaterial;
	}

	public static void SetAlpha(this Material mat, float alpha)
	{
		// Color is a struct, so alpha is set on a local copy that is then written back to the
		// material.
		var color = mat.color;
		color.a = alpha;
		mat.color = color;
	}
	
	public static Color GetAlphadVersion(this Color color, float alpha)
	{
		// Returns a copy with the new alpha and leaves the caller's color unchanged, since Color
		// is a value type.
		var newcolor = color;
		newcolor.a = alpha;
		return newcolor;
	}
	
	public static Texture2D MakeTex(int width, int height, Color col )
	{
		// There is one array entry per pixel, and every entry is set to col.
		Color[] pix = new Color[width * height];
		for(int i = 0; i < pix.Length; i++ )
		{
			pix[i] = col;
		}
		
		Texture2D result = new Texture2D( width, height );
		result.SetPixels( pix );
		// Apply uploads the pixels set above so the texture draws with them.
		result.Apply();
		return result;
	}
}
