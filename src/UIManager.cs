/*
 * Keeps one persistent UI manager alive across scenes and removes stray audio listeners so that
 * the UI's own listener remains.
 */
using UnityEngine;
using System;

public partial class UIManager : MonoBehaviour
{
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Instantiating the NguiRoot prefab lets its Awake set instance when the prefab
                // carries this component; otherwise null is returned.
                UnityEngine.Object.Instantiate(ResourceBundle.Load("Prefabs/UI/NguiRoot"));
            }

            return instance;
        }
    }

    private void Update()
    {
    }


    void Awake()
    {
        // Skipped in edit mode, so editor copies neither destroy each other nor become the
        // singleton.
        if (!Application.isPlaying)
            return;

        // A second copy, such as one in a reloaded scene, destroys itself at once.
        if (instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// If there is any audio listener that isn't the ui's audio listener, destroy it and the parent object
    /// </summary>
    public static void RemoveOtherAudioListeners()
    {
        var listeners = FindObjectsOfType(typeof(AudioListener));
        for (int i = 0; i < listeners.Length; i++)
        {
            var a = (AudioListener)listeners[i];
            var go = a.gameObject;
            // Reading Instance here may instantiate the UI prefab on the first call.
            if (a != Instance.UIAudioListener)
            {
                Destroy(a);
            }
            if (go.GetComponents<Component>().Length == 0 && go.transform.childCount == 0)
                Destroy(go);
        }
    }
}
