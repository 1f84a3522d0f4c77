/*
 * Plays footstep and landing sounds chosen by the surface under the object. Callers raise
 * one-frame flags through Walk, Run, Airborne and Land, and Update consumes them: a queued landing
 * plays first, otherwise a grounded walk or run plays a step no more often than MinWalkTime or
 * MinRuntime allows. Each sound comes from the data asset's clip list for the material that
 * CheckSurfaceMaterial finds by raycasting down, falling back to the Default list, with a random
 * index that avoids repeating the last one unless running. After SetLocal, sounds use the player
 * mixer group instead of the normal one.
 */
using System.Collections.Generic;
using Twitch;
using UnityEngine;

public partial class AdvancedMovementSounds : MonoBehaviour
{
        /// <summary>
        /// Fills any data asset not assigned in the Inspector from Resources, so Update has all
        /// three to read when the assets exist.
        /// </summary>
        private void Awake()
        {
            if (walkSoundData == null)
            {
                walkSoundData = Resources.Load<AdvancedMovementSoundData>("Prefabs/AdvancedMovementSoundDataWalk");
            }

            if (runSoundData == null)
            {
                runSoundData = Resources.Load<AdvancedMovementSoundData>("Prefabs/AdvancedMovementSoundDataRun");
            }

            if (landSoundData == null)
            {
                landSoundData = Resources.Load<AdvancedMovementSoundData>("Prefabs/AdvancedMovementSoundDataLand");
            }
        }

        /// <summary>
        /// Once set, every later sound uses the data's playerMixerGroup rather than mixerGroup.
        /// </summary>
        public void SetLocal()
        {
            isLocal = true;
        }

        /// <summary>
        /// Queued rather than played: the next Update plays one landing sound and then clears the
        /// queue, and the per-frame reset at the end of Update does not touch it.
        /// </summary>
        public void Land()
        {
            queueLand = true;
        }

        public void Walk()
        {
            isWalking = true;
        }

        /// <summary>
        /// lastPos is only stored by Update at the end of a grounded walk or run frame, so this
        /// counts the object as walking whenever it has moved since that frame.
        /// </summary>
        public void RemoteWalk()
        {
            if (lastPos != transform.position)
            {
                Walk();
            }
        }

        public void Airborne()
        {
            isAirborne = true;
        }

        public void Run()
        {
            isRunning = true;
        }

        /// <summary>
        /// Update already clears these flags every frame, so this only affects calls made earlier
        /// in the same frame.
        /// </summary>
        public void Stop()
        {
            isWalking = false;
            isRunning = false;
        }

        private void Update()
        {
            // A queued landing takes the whole frame: no step sound is considered in the same
            // Update.
            if (queueLand)
            {
                AdvancedMovementSoundData advancedMovementSoundData = landSoundData;
                UnityEngine.Audio.AudioMixerGroup mixer = (!isLocal) ? landSoundData.mixerGroup : landSoundData.playerMixerGroup;
                ColliderMaterialTypes materialType = CheckSurfaceMaterial();
                List<AudioClip> soundByMaterial = GetSoundByMaterial(materialType, advancedMovementSoundData);
                // Falls back to the Default entry when the surface material has none, so the data
                // needs a Default entry whenever a surface material lacks one.
                if (soundByMaterial == null)
                {
                    soundByMaterial = GetSoundByMaterial(ColliderMaterialTypes.Default, advancedMovementSoundData);
                }
                int previousSound = randomSound;
                randomSound = Random.Range(0, soundByMaterial.Count);
                // Rerolls until the index differs from the previous one, e.g. with 3 clips and
                // previous 1 a roll of 1 repeats until it gives 0 or 2; skipped for a single clip
                // or while running. randomSound is shared with the step branch.
                while (randomSound == previousSound && soundByMaterial.Count > 1 && !isRunning)
                {
                    randomSound = Random.Range(0, soundByMaterial.Count);
                }

                PlaySound(soundByMaterial[randomSound], mixer);
                queueLand = false;
            }
            else if (isWalking || isRunning)
            {
                // Airborne must be signalled every frame to keep steps silent.
                if (!isAirborne)
                {
                    ColliderMaterialTypes materialType2 = CheckSurfaceMaterial();
                    AdvancedMovementSoundData advancedMovementSoundData2 = walkSoundData;
                    if (isRunning)
                    {
                        advancedMovementSoundData2 = runSoundData;
                    }

                    UnityEngine.Audio.AudioMixerGroup mixer2 = (!isLocal) ? advancedMovementSoundData2.mixerGroup : advancedMovementSoundData2.playerMixerGroup;
                    List<AudioClip> soundByMaterial2 = GetSoundByMaterial(materialType2, advancedMovementSoundData2);
                    if (soundByMaterial2 == null)
                    {
                        soundByMaterial2 = GetSoundByMaterial(ColliderMaterialTypes.Default, advancedMovementSoundData2);
                    }

                    var previousSound = randomSound;
                    // The index is rolled on every grounded frame, even when the throttle below
                    // plays nothing, so the no-repeat check compares with the last roll rather
                    // than the last sound heard.
                    randomSound = Random.Range(0, soundByMaterial2.Count);
                    while (randomSound == previousSound && soundByMaterial2.Count > 1 && !isRunning)
                    {
                        randomSound = Random.Range(0, soundByMaterial2.Count);
                    }

                    var minTimeBetweenSounds = isRunning ? MinRuntime : MinWalkTime;
                    // Throttle: with MinWalkTime 0.4 and lastStepTime 10.0, the next walk step
                    // plays on the first frame at or after 10.4.
                    if (lastStepTime + minTimeBetweenSounds <= Time.time)
                    {
                        PlaySound(soundByMaterial2[randomSound], mixer2);
                        lastStepTime = Time.time;
                    }

                    lastPos = transform.position;
                }
            }

            // Walk, run and airborne last one frame only, so callers must set them again every
            // frame; queueLand is left alone.
            isRunning = false;
            isWalking = false;
            isAirborne = false;
        }

        /// <summary>
        /// Routes every sound through WorldAudioManager as Footsteps at the current position,
        /// passing this transform along.
        /// </summary>
        private void PlaySound(AudioClip clip, UnityEngine.Audio.AudioMixerGroup mixer)
        {
            SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(clip, mixer, WorldAudioManager.AudioSourceType.Footsteps, transform.position, transform);
        }

        /// <summary>
        /// Returns the first entry whose material matches, or null when none does.
        /// </summary>
        private List<AudioClip> GetSoundByMaterial(ColliderMaterialTypes materialType, AdvancedMovementSoundData data)
        {
            for (var i = 0; i < data.sounds.Count; i++)
            {
                if (data.sounds[i].materialType == materialType)
                {
                    return data.sounds[i].audio;
                }
            }

            return null;
        }

        /// <summary>
        /// The ray starts one unit above the pivot and runs two units down, so it finds surfaces up
        /// to one unit below. Without a hit, or without TwitchColliderData on the hit collider, the
        /// result is Default.
        /// </summary>
        private ColliderMaterialTypes CheckSurfaceMaterial()
        {
            var result = ColliderMaterialTypes.Default;
            RaycastHit hitInfo;
            var ray = new Ray(transform.position + Vector3.up, Vector3.down);
            var layerMask = 5;
            if (Physics.Raycast(ray, out hitInfo, 2f, layerMask))
            {
                var component = hitInfo.collider.GetComponent<TwitchColliderData>();
                if (component != null)
                {
                    if (component.ColliderMaterials != null && component.ColliderMaterials.Count >= 1)
                    {
                        RaycastHit raycastHit;
                        var maxDistance = 2f;
                        ColliderMaterialBehaviour colliderMaterialBehaviour = null;
                        for (var j = 0; j < component.ColliderMaterials.Count; j++)
                        {
                            // Each sub-material object is switched on only for its own test and
                            // off again afterwards, so these objects stay inactive outside this
                            // check.
                            component.ColliderMaterials[j].gameObject.SetActive(true);
                            if (component.ColliderMaterials[j].materialCollider.Raycast(ray, out raycastHit, maxDistance))
                            {
                                colliderMaterialBehaviour = component.ColliderMaterials[j];
                                // Shrinking maxDistance to each hit means later tests only succeed
                                // when closer, so the nearest sub-material wins.
                                maxDistance = raycastHit.distance;
                            }

                            component.ColliderMaterials[j].gameObject.SetActive(false);
                        }

                        if (colliderMaterialBehaviour != null)
                        {
                            return colliderMaterialBehaviour.materialType;
                        }
                    }

                    // With no sub-material hit, FloorType is used, except on DarkWater floors,
                    // which report MaterialType instead.
                    if (component.FloorType == ColliderMaterialTypes.DarkWater)
                    {
                        result = component.MaterialType;
                    }
                    else
                    {
                        result = component.FloorType;
                    }

                    return result;
                }
            }

            return result;
        }
}
