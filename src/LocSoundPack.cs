/*
 * Loads a localized sound pack in two stages: LoadSoundPack fetches an asset bundle through
 * AssetManager, then the static Update polls the asset request inside it until it finishes, stores
 * the pack's LocSoundPack as Instance and calls the success callback. The pending request and the
 * callbacks live in static fields, so only one load is tracked at a time. LocalizedSound plays one
 * random clip as a voiceover at the main camera.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public partial class LocSoundPack : MonoBehaviour
{
    [Serializable]
    public partial class LocalizedSound
    {
        public void Play()
        {
            // Flavor clips are used only when the profile enables them and the list is not empty;
            // otherwise the regular clips play.
            AudioClip[] clips = ((!ProfileManager.Profile.Settings.FlavorVoiceoversEnabled) ? RegularAudioClips : ((FlavorAudioClips.Length != 0) ? FlavorAudioClips : RegularAudioClips));
            if (clips.Length != 0)
            {
                // Range with int bounds excludes the upper one, e.g. 3 clips give an index from 0
                // to 2.
                int num = UnityEngine.Random.Range(0, clips.Length);
                AudioClip audioClip = clips[num];
                if (audioClip != null && Camera.main != null && Camera.main.transform != null)
                {
                    SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(audioClip, WorldAudioManager.AudioSourceType.VoiceOver, Camera.main.transform);
                }
            }
        }
    }

    public static void LoadSoundPack(System.Action progressCallback, System.Action successCallback, System.Action failureCallback, string pack = null)
    {
        string bundleName;
        // The stored pref falls back to the current locale; an explicit pack replaces it in the
        // bundle name.
        string locale = ClientPrefs.GetString("LocSoundPackName", LocDataManager.Locale);
        if (pack == null)
        {
            bundleName = "LocSoundPack-" + locale;
        }
        else
        {
            bundleName = "LocSoundPack-" + pack;
        }
        AssetManager.LoadAssetBundle(bundleName, 100, delegate(ProgressState bundleState, float progress)
        {
            switch (bundleState)
            {
                case ProgressState.LOADING:
                    break;
                case ProgressState.PROCESSING:
                    break;
            }

            if (progressCallback != null)
            {
                progressCallback();
            }
        }, delegate (AssetBundle assetBundle)
        {
            if (assetBundle != null)
            {
                LoggingUtilities.ExternalLog("LocSoundManager() - asset bundle ready");
                // The asset inside the bundle has the same name as the bundle; success is reported
                // later by Update, not here.
                Async = assetBundle.LoadAssetAsync(bundleName, typeof(GameObject));
                SuccessCallback = successCallback;
                ProgressCallback = progressCallback;
            }
            else
            {
                if (failureCallback != null)
                {
                    failureCallback();
                }
            }
        });
    }

    public static void Update()
    {
        if (Async != null)
        {
            if (Async.isDone)
            {
                GrabSoundPackReference();
                LoadedPercentage = 1f;
                if (SuccessCallback != null)
                {
                    SuccessCallback();
                }

                Async = null;
                return;
            }

            // The asset request fills the last tenth, e.g. progress 0.5 gives 0.95.
            LoadedPercentage = 0.9f + 0.1f * Async.progress;
            if (ProgressCallback != null)
            {
                ProgressCallback();
            }
        }
    }

    private static void GrabSoundPackReference()
    {
        GameObject gameObject = (GameObject)Async.asset;
        Instance = gameObject.GetComponent<LocSoundPack>();
    }

    /// <summary>
    /// Needs Instance to be loaded; types other than Gameplay and RoundInfo give null.
    /// </summary>
    private static AudioItem GetPrefab(PlaybackType type)
    {
        switch (type)
        {
            case PlaybackType.Gameplay:
                return Instance.GameplayAudioItem;
            case PlaybackType.RoundInfo:
                return Instance.RoundInfoAudioItem;
            default:
                return null;
        }
    }
}
