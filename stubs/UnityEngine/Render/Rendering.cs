// Stand-in for UnityEngine.Rendering (engine): the enums and an empty CommandBuffer; nothing is drawn.
namespace UnityEngine.Rendering
{
	public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2 }
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
	public enum CameraEvent
	{
		BeforeDepthTexture = 0, AfterDepthTexture, BeforeDepthNormalsTexture, AfterDepthNormalsTexture, BeforeGBuffer, AfterGBuffer,
		BeforeLighting, AfterLighting, BeforeFinalPass, AfterFinalPass, BeforeForwardOpaque, AfterForwardOpaque,
		BeforeImageEffectsOpaque, AfterImageEffectsOpaque, BeforeSkybox, AfterSkybox, BeforeForwardAlpha, AfterForwardAlpha,
		BeforeImageEffects, AfterImageEffects, AfterEverything, BeforeReflections, AfterReflections, BeforeHaloAndLensFlares, AfterHaloAndLensFlares
	}

	public class CommandBuffer
	{
		public string name { get; set; }
	}
}
