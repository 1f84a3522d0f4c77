/*
 * Reads map-authored post-processing presets from the scene object named by
 * MAP_SETTINGS_GAME_OBJECT_NAME. The object's own effect components become the default set, and
 * each direct child becomes a named custom set. In the offline session, Initialize runs after the
 * level load finishes. It calls GetPostProcessEffectsSetFromGO once per object, which records
 * component references and their enabled flags, and then switches those objects off.
 */
using UnityEngine;

public class MapSpecificSettings
{
	private const string MAP_SETTINGS_GAME_OBJECT_NAME = "MapSettings";

	/// <summary>
	/// Stays an empty set when Initialize finds no active settings object.
	/// </summary>
	public PostProcessEffectSet DefaultPostProcessEffectSet = new PostProcessEffectSet();

	/// <summary>
	/// Keyed by the child object's name. It is empty unless the settings object has children.
	/// </summary>
	public global::System.Collections.Generic.Dictionary<string, PostProcessEffectSet> CustomPostProcessEffectSets = new global::System.Collections.Generic.Dictionary<string, PostProcessEffectSet>();

	public void Initialize()
	{
		GameObject gameObject = GameObject.Find(MAP_SETTINGS_GAME_OBJECT_NAME);
		// GameObject.Find returns only active objects. In either early-return case the empty
		// defaults and dictionary are kept.
		if (gameObject == null || !gameObject.activeSelf)
		{
			return;
		}
		DefaultPostProcessEffectSet = GetPostProcessEffectsSetFromGO(gameObject);
		// The root is deactivated before the children are read, so a later Initialize call no
		// longer finds it by name. Its effect components stop running, but their recorded settings
		// stay in the set.
		gameObject.SetActive(false);
		foreach (Transform item in gameObject.transform)
		{
			PostProcessEffectSet postProcessEffectsSetFromGO = GetPostProcessEffectsSetFromGO(item.gameObject);
			// Dictionary.Add throws for a duplicate child name, which ends the loop at that child.
			CustomPostProcessEffectSets.Add(item.name, postProcessEffectsSetFromGO);
			item.gameObject.SetActive(false);
		}
	}

	public PostProcessEffectSet GetPostProcessEffectsSetFromGO(GameObject go)
	{
		PostProcessEffectSet postProcessEffectSet = new PostProcessEffectSet();
		postProcessEffectSet.BloomAndLensFlares = go.GetComponent<BloomAndLensFlares>();
		// Each enabled flag copies the component's enabled value at read time, or false when
		// GetComponent finds none. The same pattern repeats for all six effect types.
		postProcessEffectSet.BloomAndLensFlaresEnabled = ((postProcessEffectSet.BloomAndLensFlares != null) ? postProcessEffectSet.BloomAndLensFlares.enabled : false);
		postProcessEffectSet.SunShafts = go.GetComponent<SunShafts>();
		postProcessEffectSet.SunShaftsEnabled = ((postProcessEffectSet.SunShafts != null) ? postProcessEffectSet.SunShafts.enabled : false);
		postProcessEffectSet.DepthOfFieldScatter = go.GetComponent<DepthOfFieldScatter>();
		postProcessEffectSet.DepthOfFieldScatterEnabled = ((postProcessEffectSet.DepthOfFieldScatter != null) ? postProcessEffectSet.DepthOfFieldScatter.enabled : false);
		postProcessEffectSet.ColorCorrectionCurves = go.GetComponent<ColorCorrectionCurves>();
		postProcessEffectSet.ColorCorrectionCurvesEnabled = ((postProcessEffectSet.ColorCorrectionCurves != null) ? postProcessEffectSet.ColorCorrectionCurves.enabled : false);
		postProcessEffectSet.GlobalFog = go.GetComponent<GlobalFog>();
		postProcessEffectSet.GlobalFogEnabled = ((postProcessEffectSet.GlobalFog != null) ? postProcessEffectSet.GlobalFog.enabled : false);
		postProcessEffectSet.GlobalFogOpaque = go.GetComponent<GlobalFogOpaque>();
		postProcessEffectSet.GlobalFogOpaqueEnabled = ((postProcessEffectSet.GlobalFogOpaque != null) ? postProcessEffectSet.GlobalFogOpaque.enabled : false);
		return postProcessEffectSet;
	}
}
