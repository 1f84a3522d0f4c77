using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public partial class AudioItem : MonoBehaviour
{
    #region Audio Item Statics

    // Lets have a list of my queued audio items
    public static Dictionary<string, List<QueuedAudioItem>> audioQueues = new Dictionary<string, List<QueuedAudioItem>>();

    // The client preference key for each volume type
    public static Dictionary<AudioItemType, string> ClientPrefNames = new Dictionary<AudioItemType, string>
    {
        { AudioItemType.Master, "GameSettings.MasterVolume" },
        { AudioItemType.Gameplay, "GameSettings.GameplayVolume" },
        { AudioItemType.Music, "GameSettings.MusicVolume" },
        { AudioItemType.VoiceOver, "GameSettings.VoiceOverVolume" }
    };

    // The volume multiplier for each volume type
    public static Dictionary<AudioItemType, float> VolumeByType = new Dictionary<AudioItemType, float>();

    // The pooled audio items for each prefab
    private static Dictionary<GameObject, List<AudioItem>> audioItemPool = new Dictionary<GameObject, List<AudioItem>>();

    // Set the volume for a type of audio
    public static void SetVolume(AudioItemType type, float volume)
    {
        // If we are changing a master volume, set the audio listener volume
        if (type == AudioItemType.Master)
        {
            // AL changed volume
            AudioListener.volume = volume;
        }
        else
        {
            // Otherwise set the static volume list for the specific volume type
            VolumeByType[type] = volume;
        }
    }

    // Gets the volume for a certain type in the ClientPrefNames
    public static float GetVolume(AudioItemType type)
    {
        // If we are in the master volume, return the AL volume
        if (type == AudioItemType.Master)
        {
            // Return AL volume
            return AudioListener.volume;
        }

        // Otherwise return the volume for said type
        return VolumeByType[type];
    }

    // Gets the volume
    public static void InitVolumes()
    {
        // Select all values of the enum to loop through
        AudioItemType[] all = ClientPrefNames.Keys.ToArray();

        // For all types, lets get and set its volume
        foreach (AudioItemType t in all)
        {
            // Set the volume of the type
            SetVolume(t, ClientPrefs.GetFloat(ClientPrefNames[t], 1f));
        }
    }

    /// <summary>
    /// Plays the clip already assigned on the prefab's AudioSource; returns null when the prefab or
    /// that clip is missing, so callers must check the result.
    /// </summary>
    public static AudioItem Create(AudioItem soundPrefab)
    {
        if (soundPrefab == null || soundPrefab.GetComponent<AudioSource>().clip == null)
        {
            return null;
        }

        return Create(soundPrefab, soundPrefab.GetComponent<AudioSource>().clip);
    }

    public static AudioItem Create(AudioItem soundPrefab, Transform transform)
    {
        if (soundPrefab == null || soundPrefab.GetComponent<AudioSource>().clip == null)
        {
            return null;
        }

        return Create(soundPrefab, soundPrefab.GetComponent<AudioSource>().clip, transform);
    }

    /// <summary>
    /// Passes attachToTransform and isPooled straight through, so the sound can be left at the
    /// transform's position instead of parented to it.
    /// </summary>
    public static AudioItem Create(AudioItem soundPrefab, Transform transform, bool attachToTransform, bool isPooled = false)
    {
        if (soundPrefab == null || soundPrefab.GetComponent<AudioSource>().clip == null)
        {
            return null;
        }

        return Create(soundPrefab, soundPrefab.GetComponent<AudioSource>().clip, transform, attachToTransform, isPooled);
    }

    /// <summary>
    /// Always attaches to the transform, then scales the source volume by volumeScalar on top of
    /// what Awake already applied.
    /// </summary>
    public static AudioItem Create(AudioItem soundPrefab, Transform transform, float volumeScalar, bool isPooled = false)
    {
        AudioItem item = Create(soundPrefab, transform, true, isPooled);

        if (item != null)
        {
            // Multiplies the already type-scaled volume, so 0.5 on a source at 0.8 gives 0.4; a
            // later UpdateVolume call replaces this value.
            item.GetComponent<AudioSource>().volume *= volumeScalar;
        }

        return item;
    }

    public static AudioItem Create(AudioItem soundPrefab, AudioClip clip, bool isPooled = false)
    {
        if (soundPrefab == null || clip == null)
        {
            return null;
        }

        return Create(soundPrefab, clip, null, true, isPooled);
    }

    // This is the basic creation of an audio item. Just pass in the prefab, the clip, and optionally the transform to attach to we will play the sound and return the AudioItem
    public static AudioItem Create(AudioItem soundPrefab, AudioClip clip, Transform transform, bool attachToTransform = true, bool isPooled = false)
    {
        if (soundPrefab == null || clip == null)
        {
            LoggingUtilities.ExternalLog("AudioItem.Create got prefab: " + soundPrefab + " clip: " + clip + "!");
            // Return nothing
            return null;
        }

        // If the default trans is null, i dunno lets put it at the Main Camera
        if (transform == null)
        {
            // Falls back first to the main camera, then to the NGUI camera currently handling
            // input, then to the UI manager's camera, so a sound with no transform is still heard
            // at the listener.
            if (Camera.main != null)
            {
                transform = Camera.main.transform;
            }

            else if (UICamera.currentCamera != null)
            {
                transform = UICamera.currentCamera.transform;
            }

            else
            {
                transform = UIManager.Instance.UICamera.transform;
            }
        }

        // Check to see if the item has a queue category to place it in
        if (!string.IsNullOrEmpty(soundPrefab.queueCategory))
        {
            // Lets create a new queued item
            QueuedAudioItem audioItem = new QueuedAudioItem();

            // Set its transform
            audioItem.transform = transform;

            // If this instantiation is intended to be pooled, lets get it from the pool
            if (isPooled)
            {
                // Get the instance from the pool
                audioItem.soundInstance = CreateAudioItem(soundPrefab, clip, transform, attachToTransform);
            }
            // Else let's just instantiate it
            else
            {
                // Lets create the item
                GameObject go = Instantiate(soundPrefab.gameObject, transform.position, Quaternion.identity);

                // Lets set the audio item to the audio item component
                audioItem.soundInstance = go.GetComponent<AudioItem>();

                // Set the game objects active
                audioItem.soundInstance.gameObject.SetActive(true);

                // Lets set the clip
                audioItem.soundInstance.audioSource.clip = clip;

                // Lets stop it so that it doesn't play
                audioItem.soundInstance.Stop();

                // Add to my parent
                if (attachToTransform)
                {
                    // Keeps world position while reparenting, then zeroes local position so the
                    // sound sits exactly on the parent.
                    audioItem.soundInstance.transform.SetParent(transform, true);
                    audioItem.soundInstance.transform.localPosition = Vector3.zero;
                }
            }

            // Get the queue
            List<QueuedAudioItem> audioQueue;
            // TryGetValue leaves the out value null on a missing key, which the check below relies
            // on.
            audioQueues.TryGetValue(soundPrefab.queueCategory, out audioQueue);

            // Create the new queue if it doesn't already exist
            if (audioQueue == null)
            {
                audioQueue = new List<QueuedAudioItem>();
                audioQueues.Add(soundPrefab.queueCategory, audioQueue);
            }

            // Check if the queue is empty which would mean we need to start the sound
            bool startSound = (audioQueue.Count == 0);

            // Start the sound if queue is empty
            if (startSound)
            {
                // Queued items are added at index 0, so the oldest item is always the last one and
                // the one playing.
                audioItem.soundInstance.Play();
            }

            // Insert at the 0 index to make it easier
            audioQueue.Insert(0, audioItem);

            // Check for expired audio
            CheckForExpiredAudio(soundPrefab.queueCategory);

            // Return the instance
            return audioItem.soundInstance;
        }

        else
        {
            // Create the audio item
            AudioItem itemInstance = CreateAudioItem(soundPrefab, clip, transform, attachToTransform);

            // Play the item
            itemInstance.Play();

            // Return the instance
            return itemInstance;
        }
    }

    // Creates an AudioItem from a prefab and plays it at a given transform
    public static AudioItem FuckItIGiveUp(AudioItem soundPrefab, Transform transform)
    {
        // Does not go through the queue logic or the null checks of Create, and plays nothing
        // itself; a null prefab throws here.
        return CreateAudioItem(soundPrefab, soundPrefab.GetComponent<AudioSource>().clip, transform);
    }

    // Create the thing
    private static AudioItem CreateAudioItem(AudioItem soundPrefab, AudioClip clip, Transform transform, bool attachToTransform = true)
    {
        // CreateAudioItem returns null here, but the non-queued branch of Create calls Play on the
        // result without a check.
        if (transform == null)
        {
            Debug.LogError("Transform is null when trying to play sound " + soundPrefab.name);
            return null;
        }

        // Check if we are recognizing an object
        if (soundPrefab.overlayMode == OverlayMode.IgnoreThis)
        {
            // IgnoreThis reuses a child with the prefab's name already on the transform instead of
            // starting a second copy; pooled instances carry the prefab name, which makes this
            // lookup work.
            Transform childAudioItem = transform.Find(soundPrefab.name);
            if (childAudioItem != null)
            {
                return childAudioItem.GetComponent<AudioItem>();
            }
        }

        // Check if we are recognizing an object
        if (soundPrefab.overlayMode == OverlayMode.StopOthers)
        {
            // StopOthers only stops the existing child by name; a new instance is still created
            // below.
            Transform childAudioItem = transform.Find(soundPrefab.name);
            if (childAudioItem != null)
            {
                childAudioItem.GetComponent<AudioSource>().Stop();
            }
        }

        // Lets set it
        AudioItem item = GetAudioItemFromPool(soundPrefab.gameObject, transform.position, Quaternion.identity);

        if (attachToTransform)
        {
            item.transform.SetParent(transform, true);
            item.transform.localPosition = Vector3.zero;
        }

        item.gameObject.SetActive(true);
        item.audioSource.clip = clip;
        item.Stop();

        // Return
        return item;
    }

    // Takes an inactive audio item for the prefab from the pool, filling the pool when needed
    private static AudioItem GetAudioItemFromPool(GameObject prefab, Vector3 positon, Quaternion identity)
    {
        // New pool entries start inactive and take the prefab name so CreateAudioItem can find
        // them by name under a parent.
        Func<AudioItem> _createNewEntry = () =>
        {
            AudioItem newAudioItem = Instantiate(prefab, positon, identity).GetComponent<AudioItem>();

            newAudioItem.name = prefab.name;

            newAudioItem.gameObject.SetActive(false);

            return newAudioItem;
        };

        List<AudioItem> pool = null;

        if (audioItemPool.TryGetValue(prefab, out pool) == false)
        {
            pool = new List<AudioItem>();

            // Each entry's return action holds this pool list, so a finished item goes back to its
            // own prefab's pool.
            Action<AudioItem> _returnToPool = (AudioItem aItem) =>
            {
                pool.Add(aItem);
            };

            while (pool.Count < 1)
            {
                AudioItem newAudioItem = _createNewEntry();
                newAudioItem.returnToPoolAction = _returnToPool;
                pool.Add(newAudioItem);
            }

            audioItemPool[prefab] = pool;
        }

        // Destroyed instances compare equal to null in Unity, so they are dropped here before one
        // is handed out.
        for (int i = pool.Count - 1; i >= 0; --i)
        {
            if (pool[i] == null)
            {
                pool.RemoveAt(i);
            }
        }

        // The pool never runs dry: an empty pool gets one fresh instance, so the pool grows by
        // demand rather than being capped.
        if (pool.Count <= 0)
        {
            Action<AudioItem> _returnToPool = (AudioItem aItem) =>
            {
                pool.Add(aItem);
            };

            AudioItem newAudioItem = _createNewEntry();
            newAudioItem.returnToPoolAction = _returnToPool;

            pool.Add(newAudioItem);
        }

        // Get the first element
        AudioItem retVal = pool[0];
        retVal.transform.position = positon;
        retVal.transform.rotation = identity;
        // Taken out of the pool while in use; ReturnToPool adds it back when it finishes.
        pool.Remove(retVal);
        return retVal;
    }

    // Update the sound queues
    public static void UpdateAudioQueues()
    {
        // Loop through all the queues
        foreach (List<QueuedAudioItem> audios in audioQueues.Values)
        {
            // If the queue has items, lets do shit
            if (audios.Count > 0)
            {
                // Grab the last item
                QueuedAudioItem item = audios[audios.Count - 1];

                // Check if the item is null or has finished and gone inactive
                if (item.soundInstance == null || !item.soundInstance.gameObject.activeSelf)
                {
                    // In some cases (swapping weapons) the item is removed from within the remove action.
                    // Therefore, we must check for null before checking if it is done playing!!!!!!!!
                    audios.Remove(item);

                    // If there are more in the queue, lets play the next one
                    if (audios.Count > 0)
                    {
                        // Grab the new last item
                        item = audios[audios.Count - 1];

                        // Play it
                        item.soundInstance.Play();
                    }
                }
            }
        }
    }

    // Get an audio queue
    public static List<QueuedAudioItem> GetAudioQueue(string queueCategory)
    {
        // Get the queue
        List<QueuedAudioItem> audioQueue;
        // Returns null when no sound has ever used the category.
        audioQueues.TryGetValue(queueCategory, out audioQueue);

        // Return the queue
        return audioQueue;
    }

    // Checks if there is audio within the queue that has expired (The second to last item)
    private static void CheckForExpiredAudio(string queueCategory)
    {
        // Get the queue
        List<QueuedAudioItem> audioQueue;
        // With items at index 0 newest, the loop sums clip lengths of the newer waiting items
        // (indexes 0 to Count-3); the item at Count-2, the next to play, is dropped when that
        // waiting time reaches its destroyIfQueuedForSeconds. Example: four items, clips of 2 s
        // and 3 s before it give 5 s, so a limit of 4 s removes it.
        audioQueues.TryGetValue(queueCategory, out audioQueue);

        // If the queue isn't null and has more than one in queue, then we can check if there are expired ones
        if (audioQueue != null && audioQueue.Count > 1)
        {
            // The total amount of time in queue
            float timeInQueue = 0;

            // Lets loop through and find all the expired audio effects
            int count = audioQueue.Count - 2;
            // Items with no instance or clip add nothing to the waiting time.
            for (int i = 0; i < count; ++i)
            {
                // Lets call the shared method to check if the audio instnce is not expired
                if (CheckQueuedAudioItemIsNotNull(audioQueue[i]))
                {
                    // This audio still has time to play so lets add it to the time in queue
                    timeInQueue += audioQueue[i].soundInstance.GetComponent<AudioSource>().clip.length;
                }
            }

            // The index of the audio item we need to remove if it is expired
            int indexOfAudioToRemove = count;

            // Check to see if the audio item exists (NO NULL REFS)
            if (indexOfAudioToRemove >= 0 && audioQueue.Count > indexOfAudioToRemove && CheckQueuedAudioItemIsNotNull(audioQueue[indexOfAudioToRemove])
                && audioQueue[indexOfAudioToRemove].soundInstance.destroyIfQueuedForSeconds <= timeInQueue)
            {
                // The audio item is indeed expired so lets remove it from the queue
                // I have a feeling that this will just cut off the sound instantly but this is so it doesnt
                // let the audio fall too far behind.
                audioQueue[indexOfAudioToRemove].soundInstance.ReturnToPool();
                audioQueue.RemoveAt(indexOfAudioToRemove);
            }
        }
    }

    // Checks if an instance of an audio isnt null
    private static bool CheckQueuedAudioItemIsNotNull(QueuedAudioItem item)
    {
        // Return if the sound is indeed null
        return !(item == null || item.soundInstance == null || item.soundInstance.GetComponent<AudioSource>() == null
            || item.soundInstance.GetComponent<AudioSource>().clip == null);
       
    }
    #endregion

    #region Audio Item

    // The class for queued audios
    public partial class QueuedAudioItem
    {
        // Empty constructor
        public QueuedAudioItem()                                                    {}
    }

    /// <summary>
    /// startingVolume is captured before any scaling so every later volume change starts from the
    /// prefab's own level.
    /// </summary>
    public void Awake()
    {
        audioSource = gameObject.GetComponent<AudioSource>();

        startingVolume = audioSource.volume;

        // Turns off pitch shift from moving sources or listeners.
        audioSource.dopplerLevel = 0;

        UpdateVolume();
    }

    public void Play()
    {
        soundWasPlaying = true;
        audioSource.Play();
    }

    public void Stop()
    {
        soundWasPlaying = false;
        audioSource.Stop();
    }

    public void Update()
    {
        // Returns to the pool only on the frame playback ends after Play; a sound that was never
        // started or was stopped through Stop is not recycled.
        if (destroyOnComplete && soundWasPlaying && !GetComponent<AudioSource>().isPlaying)
        {
            ReturnToPool();
        }

        soundWasPlaying = GetComponent<AudioSource>().isPlaying;
    }

    private void ReturnToPool()
    {
        // Detaches first so destroying the old parent does not take the pooled object with it.
        transform.SetParent(null);
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
        // Undoes per-use scaling such as the Create volumeScalar before reuse.
        UpdateVolume();

        if (returnToPoolAction != null)
        {
            returnToPoolAction(this);
        }
        else
        {
            // Instances with no return action were not made by the pool, so they are destroyed
            // instead.
            Destroy(gameObject);
        }
    }

    public void SetVolumeScale(float volumeScale)
    {
        this.volumeScale = volumeScale;
        UpdateVolume();
    }

    /// <summary>
    /// Result is startingVolume times volumeScale times the type multiplier, capped at 1; for
    /// example 0.8 × 1.5 × 1 gives 1.2, capped to 1. The master level is applied separately by
    /// AudioListener.volume.
    /// </summary>
    protected void UpdateVolume()
    {
        // Set the base volume of the audio source record.
        float volume = startingVolume * volumeScale;

        // If there is an additional volume multiplier for this AudioItem category, apply it
        if (VolumeByType.ContainsKey(Type))
        {
            volume *= VolumeByType[Type];
        }

        // Cap out at max volume
        if (volume > 1.0f)
        {
            volume = 1.0f;
        }

        audioSource.volume = volume;
    }

    #endregion
}
