/*
 * Holds movement audio settings as an asset: two mixer groups and a list of clip sets, each keyed
 * by a collider material type that defaults to PlayerSlippery.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;
using Twitch;

[CreateAssetMenu(fileName = "AdvancedMovementSoundData")]
class AdvancedMovementSoundData : ScriptableObject
{
    [SerializeField]
    public AudioMixerGroup mixerGroup;
    [SerializeField]
    public AudioMixerGroup playerMixerGroup;
    [SerializeField]
    public List<MovementSoundType> sounds;
}

[System.Serializable]
public class MovementSoundType
{
    public ColliderMaterialTypes materialType = ColliderMaterialTypes.PlayerSlippery;

    [SerializeField]
    public List<AudioClip> audio;
}
