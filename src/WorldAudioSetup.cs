/*
 * Maps sound types to prefab AudioSources configured in an asset, with the Default preset as
 * fallback for types that have no entry. The lookup dictionary is built from SetupPresets on the
 * first GetSourcePrefab call and reused afterwards.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Serialized as elements of the SetupPresets list.
/// </summary>
[System.Serializable]
public class AudioSetupTypePair
{
    public WorldAudioManager.AudioSourceType audioSourceType;
    [SerializeField]
    public AudioSource audio;
}

[CreateAssetMenu(fileName = "WorldAudioSetupData")]
class WorldAudioSetup : ScriptableObject
{
    public Boolean ReloadAudioSetupsInEditor;

    [SerializeField]
    public List<AudioSetupTypePair> SetupPresets;

    /// <summary>
    /// Built once on first lookup, so later changes to SetupPresets are not reflected.
    /// </summary>
    Dictionary<WorldAudioManager.AudioSourceType, AudioSource> AudioSources;
    AudioSource defaultSource;
    public AudioSource GetSourcePrefab(WorldAudioManager.AudioSourceType audiosourceType)
    {
        if (AudioSources == null)
        {
            AudioSources = new Dictionary<WorldAudioManager.AudioSourceType, AudioSource>();
            for (Int32 i = 0; i < SetupPresets.Count; i++)
            {
                // If a type appears more than once, the later entry overwrites the earlier; the
                // same goes for Default entries.
                AudioSources[SetupPresets[i].audioSourceType] = SetupPresets[i].audio;
                if (SetupPresets[i].audioSourceType == WorldAudioManager.AudioSourceType.Default)
                {
                    defaultSource = SetupPresets[i].audio;
                }
            }
        }
        AudioSource result = null;
        if (AudioSources.TryGetValue(audiosourceType, out result))
        {
            return result;
        }
        else
        {
            // Null when the presets contain no Default entry.
            return defaultSource;
        }
    }
}
