// Stand-in for the Unity Standard Assets image effects (global namespace): camera components that keep their settings; CopyValuesTo copies the public settings to another instance; nothing is rendered.
using System;
using System.Reflection;
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
	protected void CopyFieldsTo(PostEffectsBase target)
	{
		if (target == null) throw new NullReferenceException();
		foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			f.SetValue(target, f.GetValue(this));
	}
}

public class BloomAndLensFlares : PostEffectsBase
{
	public void CopyValuesTo(BloomAndLensFlares target) { CopyFieldsTo(target); }
}

public class ColorCorrectionCurves : PostEffectsBase
{
	public void CopyValuesTo(ColorCorrectionCurves target) { CopyFieldsTo(target); }
}

public class DepthOfFieldScatter : PostEffectsBase
{
	public void CopyValuesTo(DepthOfFieldScatter target) { CopyFieldsTo(target); }
}

public class GlobalFog : PostEffectsBase
{
	public void CopyValuesTo(GlobalFog target) { CopyFieldsTo(target); }
}

public class SunShafts : PostEffectsBase
{
	public void CopyValuesTo(SunShafts target) { CopyFieldsTo(target); }
}

public class Vignetting : PostEffectsBase
{
	public float intensity;
	public float chromaticAberration;
	public float blur;
	public float blurSpread;
	public Shader vignetteShader;
	public Shader separableBlurShader;
	public Shader chromAberrationShader;
}

public class BlurEffect : MonoBehaviour
{
}
