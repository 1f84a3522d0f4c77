/*
 * Manages camera post-processing for the local player by layering effect sets. A snapshot of the
 * cameras' own effect components is taken at construction. Whenever the requested set name or the
 * quality level changes, Update reapplies that snapshot, then the map's default set, then an
 * optional named custom set, and finally disables effects whose quality threshold is not met.
 * PostProcessEffectSet holds optional settings for each effect and writes them onto the cameras:
 * bloom and color correction go on the gun camera, the rest on the main camera.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable data pairing an integer percentage with a GameObject reference; it has no
/// behaviour.
/// </summary>
[Serializable]
public class DestroyedState
{
	public int Percentage;
	public GameObject ActivatedObject;
}
[Serializable]
public class LocalPlayerCameraPostProcess
{
	/// <summary>
	/// An effect is turned off when the current quality level is below its threshold. With the
	/// defaults, fog goes off only at level 0, color correction at levels 0 and 1, and sun shafts
	/// and depth of field at 0 to 3. Bloom's threshold of 0 never turns it off.
	/// </summary>
	public int BloomThreshold;

	public int SunShaftsThreshold = 4;

	public int DepthOfFieldThreshold = 4;

	public int ColorCorrectionThreshold = 2;

	public int GlobalFogThreshold = 1;

	/// <summary>
	/// Name picked by SetActiveEffects; Update compares it with lastKnownEffectSet to decide
	/// whether to reapply.
	/// </summary>
	private string requestedEffectSet = "Default";

	private string lastKnownEffectSet = string.Empty;

	/// <summary>
	/// -1 never equals a quality level, so the first Update always applies effects.
	/// </summary>
	private int lastKnownQualityLevel = -1;

	private Camera mainCamera;

	private Camera gunCamera;

	private PostProcessEffectSet baseEffectSet;

	public LocalPlayerCameraPostProcess(LocalPlayer localPlayer)
	{
		mainCamera = localPlayer.MainCamera;
		gunCamera = localPlayer.GunCamera;
		// Baseline captured from the components the cameras carry at construction, restored on
		// every reapply.
		baseEffectSet = GetMainAndGunCameraEffectSet(mainCamera, gunCamera);
		lastKnownQualityLevel = -1;
	}

	/// <summary>
	/// The gun camera supplies bloom and color correction; the main camera supplies sun shafts,
	/// depth of field and global fog. An effect missing from its camera stays null in the set, as
	/// does GlobalFogOpaque, which is never read here. Applying this set with disableMissingEffects
	/// true therefore turns such components off.
	/// </summary>
	public static PostProcessEffectSet GetMainAndGunCameraEffectSet(Camera mainCam, Camera gunCam)
	{
		PostProcessEffectSet postProcessEffectSet = new PostProcessEffectSet();
		BloomAndLensFlares bloomAndLensFlares = gunCam.GetComponent<BloomAndLensFlares>();
		if (bloomAndLensFlares != null)
		{
			postProcessEffectSet.BloomAndLensFlares = new BloomAndLensFlares();
			bloomAndLensFlares.CopyValuesTo(postProcessEffectSet.BloomAndLensFlares);
			postProcessEffectSet.BloomAndLensFlaresEnabled = bloomAndLensFlares.enabled;
		}
		ColorCorrectionCurves colorCorrectionCurves = gunCam.GetComponent<ColorCorrectionCurves>();
		if (colorCorrectionCurves != null)
		{
			postProcessEffectSet.ColorCorrectionCurves = new ColorCorrectionCurves();
			colorCorrectionCurves.CopyValuesTo(postProcessEffectSet.ColorCorrectionCurves);
			postProcessEffectSet.ColorCorrectionCurvesEnabled = colorCorrectionCurves.enabled;
		}
		SunShafts sunShafts = mainCam.GetComponent<SunShafts>();
		if (sunShafts != null)
		{
			postProcessEffectSet.SunShafts = new SunShafts();
			sunShafts.CopyValuesTo(postProcessEffectSet.SunShafts);
			postProcessEffectSet.SunShaftsEnabled = sunShafts.enabled;
		}
		DepthOfFieldScatter depthOfFieldScatter = mainCam.GetComponent<DepthOfFieldScatter>();
		if (depthOfFieldScatter != null)
		{
			postProcessEffectSet.DepthOfFieldScatter = new DepthOfFieldScatter();
			depthOfFieldScatter.CopyValuesTo(postProcessEffectSet.DepthOfFieldScatter);
			postProcessEffectSet.DepthOfFieldScatterEnabled = depthOfFieldScatter.enabled;
		}
		GlobalFog globalFog = mainCam.GetComponent<GlobalFog>();
		if (globalFog != null)
		{
			postProcessEffectSet.GlobalFog = new GlobalFog();
			globalFog.CopyValuesTo(postProcessEffectSet.GlobalFog);
			postProcessEffectSet.GlobalFogEnabled = globalFog.enabled;
		}
		return postProcessEffectSet;
	}

	/// <summary>
	/// Only records the name; the cameras change on the next Update.
	/// </summary>
	public void SetActiveEffects(string effectSetName = "Default")
	{
		requestedEffectSet = effectSetName;
	}

	private void ForceReset()
	{
		lastKnownQualityLevel = -1;
	}

	public void Update()
	{
		// Skips the work if either camera is gone, since effects are split across both.
		if (mainCamera == null || gunCamera == null)
		{
			return;
		}
		// Effects are reapplied only when the set name or quality level differs from the last
		// applied pair; otherwise the cameras are left as they are.
		if (lastKnownEffectSet == requestedEffectSet && lastKnownQualityLevel == QualitySettings.GetQualityLevel())
		{
			return;
		}
		lastKnownQualityLevel = QualitySettings.GetQualityLevel();
		lastKnownEffectSet = requestedEffectSet;
		// True restores the baseline and disables any component the baseline lacks, including ones
		// an earlier set added.
		baseEffectSet.ApplyToCameras(mainCamera, gunCamera, true);
		// Names compare case-insensitively. "basic" keeps the baseline only and "default" adds the
		// map default set. Any other name adds the map default and then that custom set on top.
		// Passing false lets each layer change only the effects it defines.
		if (string.Compare(requestedEffectSet, "basic", true) != 0)
		{
			GameSession.Instance.MapSettings.DefaultPostProcessEffectSet.ApplyToCameras(mainCamera, gunCamera, false);
			if (string.Compare(requestedEffectSet, "default", true) != 0)
			{
				PostProcessEffectSet value;
				// A name missing from the map's custom sets is logged and recorded as Default,
				// leaving the baseline plus map default in place.
				if (GameSession.Instance.MapSettings.CustomPostProcessEffectSets.TryGetValue(requestedEffectSet, out value))
				{
					value.ApplyToCameras(mainCamera, gunCamera, false);
				}
				else
				{
					Debug.LogError("Undefined post process effect set: " + requestedEffectSet + ".  Using Default");
					lastKnownEffectSet = "Default";
				}
			}
		}
		// Quality gating runs after all layers and can only disable effects, never enable them.
		// For example, at quality level 2 sun shafts (threshold 4) are turned off even if the
		// chosen set enables them.
		BloomAndLensFlares bloomAndLensFlares = gunCamera.GetComponent<BloomAndLensFlares>();
		if (bloomAndLensFlares != null && lastKnownQualityLevel < BloomThreshold)
		{
			bloomAndLensFlares.enabled = false;
		}
		SunShafts sunShafts = mainCamera.GetComponent<SunShafts>();
		if (sunShafts != null && lastKnownQualityLevel < SunShaftsThreshold)
		{
			sunShafts.enabled = false;
		}
		DepthOfFieldScatter depthOfFieldScatter = mainCamera.GetComponent<DepthOfFieldScatter>();
		if (depthOfFieldScatter != null && lastKnownQualityLevel < DepthOfFieldThreshold)
		{
			depthOfFieldScatter.enabled = false;
		}
		ColorCorrectionCurves colorCorrectionCurves = gunCamera.GetComponent<ColorCorrectionCurves>();
		if (colorCorrectionCurves != null && lastKnownQualityLevel < ColorCorrectionThreshold)
		{
			colorCorrectionCurves.enabled = false;
		}
		GlobalFog globalFog = mainCamera.GetComponent<GlobalFog>();
		if (globalFog != null && lastKnownQualityLevel < GlobalFogThreshold)
		{
			globalFog.enabled = false;
		}
	}
}
/// <summary>
/// One optional settings object per effect, each with its enabled flag; a null object means the set
/// does not define that effect.
/// </summary>
public class PostProcessEffectSet
{
	public BloomAndLensFlares BloomAndLensFlares;

	public ColorCorrectionCurves ColorCorrectionCurves;

	public DepthOfFieldScatter DepthOfFieldScatter;

	public GlobalFogOpaque GlobalFogOpaque;

	public GlobalFog GlobalFog;

	public SunShafts SunShafts;

	public bool BloomAndLensFlaresEnabled;

	public bool ColorCorrectionCurvesEnabled;

	public bool DepthOfFieldScatterEnabled;

	public bool GlobalFogOpaqueEnabled;

	public bool GlobalFogEnabled;

	public bool SunShaftsEnabled;

	private void ApplyOverrides(PostProcessEffectSet overrides)
	{
		if (overrides.BloomAndLensFlares != null)
		{
			BloomAndLensFlares = null;
			if (BloomAndLensFlares)
			{
				BloomAndLensFlares = new BloomAndLensFlares();
			}
			overrides.BloomAndLensFlares.CopyValuesTo(BloomAndLensFlares);
			BloomAndLensFlaresEnabled = overrides.BloomAndLensFlaresEnabled;
		}
		if (overrides.ColorCorrectionCurves != null)
		{
			ColorCorrectionCurves = null;
			if (ColorCorrectionCurves)
			{
				ColorCorrectionCurves = new ColorCorrectionCurves();
			}
			overrides.ColorCorrectionCurves.CopyValuesTo(ColorCorrectionCurves);
			ColorCorrectionCurvesEnabled = overrides.ColorCorrectionCurvesEnabled;
		}
		if (overrides.DepthOfFieldScatter != null)
		{
			DepthOfFieldScatter = null;
			if (DepthOfFieldScatter)
			{
				DepthOfFieldScatter = new DepthOfFieldScatter();
			}
			overrides.DepthOfFieldScatter.CopyValuesTo(DepthOfFieldScatter);
			DepthOfFieldScatterEnabled = overrides.DepthOfFieldScatterEnabled;
		}
		if (overrides.GlobalFog != null)
		{
			GlobalFog = null;
			if (GlobalFog)
			{
				GlobalFog = new GlobalFog();
			}
			overrides.GlobalFog.CopyValuesTo(GlobalFog);
			GlobalFogEnabled = overrides.GlobalFogEnabled;
		}
		if (overrides.SunShafts != null)
		{
			SunShafts = null;
			if (SunShafts)
			{
				SunShafts = new SunShafts();
			}
			overrides.SunShafts.CopyValuesTo(SunShafts);
			SunShaftsEnabled = overrides.SunShaftsEnabled;
		}
	}

	/// <summary>
	/// Follows the same per-effect pattern as ApplyToCameras for depth of field, global fog, opaque
	/// global fog and sun shafts on the main camera.
	/// </summary>
	private void ApplyToMainCamera(Camera mainCamera, bool disableMissingEffects)
	{
		if (DepthOfFieldScatter != null)
		{
			DepthOfFieldScatter depthOfFieldScatter = mainCamera.GetComponent<DepthOfFieldScatter>();
			if (depthOfFieldScatter == null)
			{
				depthOfFieldScatter = mainCamera.gameObject.AddComponent<DepthOfFieldScatter>();
			}
			DepthOfFieldScatter.CopyValuesTo(depthOfFieldScatter);
			depthOfFieldScatter.enabled = DepthOfFieldScatterEnabled;
		}
		else if (disableMissingEffects)
		{
			DepthOfFieldScatter depthOfFieldScatter = mainCamera.GetComponent<DepthOfFieldScatter>();
			if (depthOfFieldScatter)
			{
				depthOfFieldScatter.enabled = false;
			}
		}
		if (GlobalFog != null)
		{
			GlobalFog globalFog = mainCamera.GetComponent<GlobalFog>();
			if (globalFog == null)
			{
				globalFog = mainCamera.gameObject.AddComponent<GlobalFog>();
			}
			GlobalFog.CopyValuesTo(globalFog);
			globalFog.enabled = GlobalFogEnabled;
		}
		else if (disableMissingEffects)
		{
			GlobalFog globalFog = mainCamera.GetComponent<GlobalFog>();
			if (globalFog)
			{
				globalFog.enabled = false;
			}
		}
		if (GlobalFogOpaque != null)
		{
			GlobalFogOpaque globalFogOpaque = mainCamera.GetComponent<GlobalFogOpaque>();
			if (globalFogOpaque == null)
			{
				globalFogOpaque = mainCamera.gameObject.AddComponent<GlobalFogOpaque>();
			}
			GlobalFogOpaque.CopyValuesTo(globalFogOpaque);
			globalFogOpaque.enabled = GlobalFogOpaqueEnabled;
		}
		else if (disableMissingEffects)
		{
			GlobalFogOpaque globalFogOpaque = mainCamera.GetComponent<GlobalFogOpaque>();
			if (globalFogOpaque)
			{
				globalFogOpaque.enabled = false;
			}
		}
		if (SunShafts != null)
		{
			SunShafts sunShafts = mainCamera.GetComponent<SunShafts>();
			if (sunShafts == null)
			{
				sunShafts = mainCamera.gameObject.AddComponent<SunShafts>();
			}
			SunShafts.CopyValuesTo(sunShafts);
			sunShafts.enabled = SunShaftsEnabled;
		}
		else if (disableMissingEffects)
		{
			SunShafts sunShafts = mainCamera.GetComponent<SunShafts>();
			if (sunShafts)
			{
				sunShafts.enabled = false;
			}
		}
	}

	/// <summary>
	/// For each effect the set defines, adds the component to its camera if absent, copies the
	/// stored settings onto it and sets its enabled flag. For an effect the set lacks,
	/// disableMissingEffects true turns an existing component off, while false leaves it untouched
	/// so that sets can be layered.
	/// </summary>
	public void ApplyToCameras(Camera mainCamera, Camera gunCamera, bool disableMissingEffects)
	{
		if (BloomAndLensFlares != null)
		{
			BloomAndLensFlares bloomAndLensFlares = gunCamera.GetComponent<BloomAndLensFlares>();
			if (bloomAndLensFlares == null)
			{
				bloomAndLensFlares = gunCamera.gameObject.AddComponent<BloomAndLensFlares>();
			}
			BloomAndLensFlares.CopyValuesTo(bloomAndLensFlares);
			bloomAndLensFlares.enabled = BloomAndLensFlaresEnabled;
		}
		else if (disableMissingEffects)
		{
			BloomAndLensFlares bloomAndLensFlares = gunCamera.GetComponent<BloomAndLensFlares>();
			if (bloomAndLensFlares)
			{
				bloomAndLensFlares.enabled = false;
			}
		}
		if (ColorCorrectionCurves != null)
		{
			ColorCorrectionCurves colorCorrectionCurves = gunCamera.GetComponent<ColorCorrectionCurves>();
			if (colorCorrectionCurves == null)
			{
				colorCorrectionCurves = gunCamera.gameObject.AddComponent<ColorCorrectionCurves>();
			}
			ColorCorrectionCurves.CopyValuesTo(colorCorrectionCurves);
			colorCorrectionCurves.enabled = ColorCorrectionCurvesEnabled;
		}
		else if (disableMissingEffects)
		{
			ColorCorrectionCurves colorCorrectionCurves = gunCamera.GetComponent<ColorCorrectionCurves>();
			if (colorCorrectionCurves)
			{
				colorCorrectionCurves.enabled = false;
			}
		}
		ApplyToMainCamera(mainCamera, disableMissingEffects);
	}
}
