/*
 * Pools AudioSource objects per sound type, plays clips on them and hands each source back to its
 * pool once it stops. Every play request goes through GetFreeAudioSource, which creates a pool
 * from the setup asset's prefab on the type's first use, takes a source, and registers a poll
 * closure. One coroutine runs all pending polls once per frame and ends when none remain. Types
 * listed in audioSourceLimits are capped: the overloads without a mixer group count up before
 * playing, and the poll counts down when the source stops. Init must load the setup asset before
 * any pool is created or any prefab is looked up.
 */
using String = System.String;
using Object = System.Object;
using System;

using IxroNix;
using System.Collections;
using System.Collections.Generic;
using Twitch;
using UnityEngine;
using UnityEngine.Audio;

public class WorldAudioManager : SingletonBehaviour<WorldAudioManager>
{
    #region Declarations

    /// <summary>
    /// Keys the pools, the limit entries and the presets in WorldAudioSetup.
    /// </summary>
    [System.Serializable]
    public enum AudioSourceType
    {
        Default,
        Grenade,
        Guns,
        Guns_silenced,
        Melee,
        Reload,
        Footsteps,
        Jump,
        Pwn,
        ImpactFeedback,
        Impact,
        PlayerHit,
        World_global,
        World_local,
        GUI,
        VoiceOver,
        Music,
        Pickup,
        Scope
    }

    /// <summary>
    /// Each entry returns true once its source has stopped or been destroyed and has been handed
    /// back; AudioSourcePolling drops entries that return true.
    /// </summary>
    private List<Func<Boolean>> activeAudioSourcePolls = new List<Func<Boolean>>();
    /// <summary>
    /// Non-null while the polling coroutine runs, so at most one is started; reset to null when the
    /// poll list drains.
    /// </summary>
    private Coroutine AudioSourcePollingRoutine;
    private Dictionary<AudioSourceType, GameObjectCollection<AudioSource>> audioSourcePool = new Dictionary<AudioSourceType, GameObjectCollection<AudioSource>>();
    /// <summary>
    /// First is the type, Second the cap on sounds playing at once, Third the current count. With
    /// three PlayerHit sounds playing, Third is 3, so a fourth request returns without playing
    /// until a poll lowers it. Types not listed have no cap.
    /// </summary>
    private List<Tuple3<AudioSourceType, Int32, Int32>> audioSourceLimits = new List<Tuple3<AudioSourceType, Int32, Int32>> {
        { new Tuple3<AudioSourceType, Int32, Int32>(AudioSourceType.PlayerHit, 3, 0) },
        { new Tuple3<AudioSourceType, Int32, Int32>(AudioSourceType.GUI, 4, 0) }
    };

    #endregion

    #region Setup
    private WorldAudioSetup activeSetup;
    /// <summary>
    /// Loads the asset only when none is assigned yet.
    /// </summary>
    protected override void Init()
    {
        if (activeSetup == null)
        {
            activeSetup = Resources.Load<WorldAudioSetup>("Prefabs/WorldAudioSetupData");
        }
        base.Init();
    }
    #endregion

    #region Misc 
    /// <summary>
    /// Without a transform the sound is placed at the world origin and left unparented.
    /// </summary>
    public void PlayAudio(AudioClip clip, AudioMixerGroup mixerGroup, AudioSourceType sourceType, Transform attachToTransform = null)
    {
        PlayAudio(clip, mixerGroup, sourceType, attachToTransform != null ? attachToTransform.position : Vector3.zero, attachToTransform);
    }
    /// <summary>
    /// This overload sets the mixer group and does not consult audioSourceLimits. A null clip
    /// returns before a source is taken, so nothing is pooled or polled.
    /// </summary>
    public void PlayAudio(AudioClip clip, AudioMixerGroup mixerGroup, AudioSourceType sourceType, Vector3 position, Transform attachToTransform = null)
    {
        if (clip == null)
        {
            return;
        }

        AudioSource newAudioSource = GetFreeAudioSource(sourceType);
        newAudioSource.gameObject.SetActive(true);
        newAudioSource.clip = clip;
        newAudioSource.outputAudioMixerGroup = mixerGroup;
        newAudioSource.Play();

        if (attachToTransform != null)
        {
            newAudioSource.transform.SetParent(attachToTransform, false);
        }
        // Set after parenting, so the source starts at the given world point and then moves with
        // its parent.
        newAudioSource.transform.position = position;
    }

    /// <summary>
    /// attachToTransform must be non-null, because its position is read here.
    /// </summary>
    public void PlayAudio(AudioClip clip, AudioSourceType sourceType, Transform attachToTransform)
    {
        PlayAudio(clip, sourceType, attachToTransform.position, attachToTransform);
    }

    public void PlayAudio(AudioClip clip, AudioSourceType sourceType, Vector3 position, Transform attachToTransform = null)
    {
        if (clip == null)
        {
            return;
        }

        // Grab audiosource limits
        Tuple3<AudioSourceType, Int32, Int32> setupTypeLimits = GetSoundTypeLimits(sourceType);
        if (setupTypeLimits != null)
        {
            // For GUI (cap 4), a Third of 0 to 3 is raised and playback goes ahead; at 4 the
            // request is dropped.
            if (setupTypeLimits.Third < setupTypeLimits.Second)
            {
                setupTypeLimits.Third++;
            }
            else
            {
                return;
            }
        }

        // No mixer group is set here, so the source keeps whatever group it already has.
        AudioSource newAudioSource = GetFreeAudioSource(sourceType);
        newAudioSource.gameObject.SetActive(true);
        newAudioSource.clip = clip;
        newAudioSource.Play();

        if (attachToTransform != null)
        {
            newAudioSource.transform.SetParent(attachToTransform, false);
        }
        newAudioSource.transform.position = position;
    }

    /// <summary>
    /// The prefab comes from WorldAudioSetup, which falls back to the Default preset for types
    /// without their own.
    /// </summary>
    public AnimationCurve GetSoundSettingsForType(AudioSourceType type)
    {
        return activeSetup.GetSourcePrefab(type).GetCustomCurve(AudioSourceCurveType.CustomRolloff);
    }

    public AudioSource GetAudioSourcePrefab(AudioSourceType type)
    {
        return activeSetup.GetSourcePrefab(type);
    }

    /// <summary>
    /// Copies distance, curves, low-pass settings, mixer group, doppler and priority from the
    /// type's prefab onto an existing source. If no prefab resolves, the target is left unchanged.
    /// </summary>
    public void SetupAudioSourceWithType(AudioSourceType type, ref AudioSource target)
    {
        AudioSource from = activeSetup.GetSourcePrefab(type);
        if (from != null)
        {
            target.maxDistance = from.maxDistance;
            target.SetCustomCurve(AudioSourceCurveType.CustomRolloff, from.GetCustomCurve(AudioSourceCurveType.CustomRolloff));
            target.SetCustomCurve(AudioSourceCurveType.SpatialBlend, from.GetCustomCurve(AudioSourceCurveType.SpatialBlend));

            AudioLowPassFilter filter = from.GetComponent<AudioLowPassFilter>();
            if (filter != null)
            {
                // Reuses a filter already on the target and adds one only when it is missing.
                AudioLowPassFilter newFilter = target.GetComponent<AudioLowPassFilter>();
                if (newFilter == null)
                {
                    newFilter = target.gameObject.AddComponent<AudioLowPassFilter>();
                }

                newFilter.lowpassResonanceQ = filter.lowpassResonanceQ;
                newFilter.cutoffFrequency = filter.cutoffFrequency;
                newFilter.customCutoffCurve = filter.customCutoffCurve;
            }

            target.outputAudioMixerGroup = from.outputAudioMixerGroup;
            target.dopplerLevel = from.dopplerLevel;
            target.priority = from.priority;
        }
    }

    #endregion

    #region Pooling
    /// <summary>
    /// Resets every pooled type's counter to zero and returns all in-use objects to their
    /// collections.
    /// </summary>
    void ReleaseAllObjects()
    {
        foreach (var poolType in audioSourcePool)
        {
            // Clear limit counters
            Tuple3<AudioSourceType, Int32, Int32> setupTypeLimits = GetSoundTypeLimits(poolType.Key);
            if (setupTypeLimits != null)
            {
                setupTypeLimits.Third = 0;
            }
            poolType.Value.ReturnAllInUse();
        }
    }

    AudioSource GetFreeAudioSource(AudioSourceType type)
    {
        GameObjectCollection<AudioSource> collection = null;
        if (!audioSourcePool.TryGetValue(type, out collection))
        {
            // A type's first request instantiates a copy of its prefab as the template for that
            // type's collection.
            GameObject newGameObj = GameObject.Instantiate(activeSetup.GetSourcePrefab(type).gameObject);
            collection = new GameObjectCollection<AudioSource>(newGameObj, 1, GameObjectCollectionObjectState.None, true);
            audioSourcePool[type] = collection;
        }

        AudioSource newAudioSource = collection.GetObject();
        // Captures the source, its type and its collection, and returns true once the source has
        // stopped playing or been destroyed.
        Func<Boolean> poll = () =>
        {
            // Check if audiosource exists, if it stopped playing the audio
            if (newAudioSource == null || !newAudioSource.isPlaying)
            {
                // Grab audiosource limits
                Tuple3<AudioSourceType, Int32, Int32> setupTypeLimits = GetSoundTypeLimits(type);
                if (setupTypeLimits != null)
                {
                    // Frees a slot for the cap check in PlayAudio.
                    setupTypeLimits.Third--;
                }

                // Cleanup
                if (newAudioSource != null)
                {
                    // Reparents the source to the manager, keeping its world position, so it no
                    // longer follows the object it was attached to or gets destroyed with it. It
                    // is then handed back to the collection.
                    newAudioSource.transform.SetParent(this.transform, true);
                    collection.AddObject(newAudioSource);
                }

                // Remove this poll from active polls
                return true;
            }
            return false;
        };
        activeAudioSourcePolls.Add(poll);
        // Starts the coroutine only when none is running.
        if (AudioSourcePollingRoutine == null)
        {
            AudioSourcePollingRoutine = StartCoroutine(AudioSourcePolling());
        }
        return newAudioSource;
    }

    IEnumerator AudioSourcePolling()
    {
        // Wait one frame so the requesting caller can start playback before the first poll pass.
        yield return (1);
        // Runs until every registered poll has completed.
        while (activeAudioSourcePolls != null && activeAudioSourcePolls.Count > 0)
        {
            // Iterates backwards so that RemoveAt does not shift entries that have not been
            // checked yet.
            for (int i = activeAudioSourcePolls.Count - 1; i >= 0; i--)
            {
                if (activeAudioSourcePolls[i]())
                {
                    activeAudioSourcePolls.RemoveAt(i);
                }
            }

            yield return (1);
        }
        // Cleared so that the next request starts a fresh coroutine.
        AudioSourcePollingRoutine = null;
    }
    #endregion

    /// <summary>
    /// Linear search; returns null for types without a cap.
    /// </summary>
    Tuple3<AudioSourceType, Int32, Int32> GetSoundTypeLimits(AudioSourceType type)
    {
        for (int i = 0; i < audioSourceLimits.Count; i++)
        {
            if (audioSourceLimits[i].First == type)
            {
                return audioSourceLimits[i];
            }
        }
        return null;
    }
}
