using UnityEngine;
using System;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat;
using IxroNix.UtilityTG;

/// <summary>
/// Singleton that owns the anti-cheat detectors. Detector callbacks only record a pending hack, and
/// Update handles it on the main thread.
/// </summary>
public class ACTkManager : SingletonBehaviour<ACTkManager>
{

    public enum HackType
    {
        None,
        DLLInjection,
        TimeHack,
        SpeedHack,
        WallHack
    }

    InjectionDetector injectionDetector;
    TimeCheatingDetector timeHackDetector;
    SpeedHackDetector speedHackDetector;
    WallHackDetector wallHackDetector;

    HackType detectedHackType = HackType.None;
    public HackType DetectedHackType { get => detectedHackType; }

    Action<HackType> onHackDetectedEvent;
    public Action<HackType> OnHackDetectedEvent { get { return onHackDetectedEvent; } }

    LogObject log = new LogObject(Color.red, "AntiCheatManager", LogObject.Level.Debug);

    protected override void Init()
    {
        base.Init();
        // Kept across scene loads so the detector components added to this object keep running.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Detection stops first so no further callback queues another trigger while the player is
    /// disconnected, reported and listeners are notified.
    /// </summary>
    void OnHackDetected(HackType hackType)
    {
        detectedHackType = hackType;
        StopDetection();

        if (GameSession.Instance != null && GameSession.Instance.Connected &&
            GameSession.Instance.Client != null)
        {
            GameSession.Instance.Client.Disconnect(TwitchClient.DisconnectReason.HackDetected, string.Empty);
        }

        ProfileManager.ReportCheatUsed(hackType, pendingAssemblyName);

        if (onHackDetectedEvent != null)
        {
            onHackDetectedEvent(hackType);
        }
    }

    /// <summary>
    /// Each detector is added at most once. A false flag on a later call does not remove a detector
    /// that is already added.
    /// </summary>
    public void Setup(bool checkInjection = false, bool checkTimeHack = false, bool checkSpeedHack = false, bool checkWallHack = false)
    {
        log.Log("Setting up anti-cheat manager {0}{1}{2}{3}",
            checkInjection ? 1 : 0, checkTimeHack ? 1 : 0, checkSpeedHack ? 1 : 0, checkWallHack ? 1 : 0);

        if (checkInjection && injectionDetector == null) {
            injectionDetector = gameObject.AddComponent<InjectionDetector>();
            // With auto start off, detection begins only when StartDetection is called.
            injectionDetector.autoStart = false;
            injectionDetector.autoDispose = false;
            injectionDetector.keepAlive = true;
        }

        if (checkTimeHack && timeHackDetector == null) {
            timeHackDetector = gameObject.AddComponent<TimeCheatingDetector>();
            timeHackDetector.autoStart = false;
            timeHackDetector.autoDispose = false;
            timeHackDetector.keepAlive = true;
        }

        if (checkSpeedHack && speedHackDetector == null) {
            speedHackDetector = gameObject.AddComponent<SpeedHackDetector>();
            speedHackDetector.autoStart = false;
            speedHackDetector.autoDispose = false;
            speedHackDetector.keepAlive = true;
        }

        if (checkWallHack && wallHackDetector == null) {
            wallHackDetector = gameObject.AddComponent<WallHackDetector>();
            wallHackDetector.autoStart = false;
            wallHackDetector.autoDispose = false;
            wallHackDetector.keepAlive = true;
        }
    }

    void Update() {
        // Only one pending trigger is held. A callback arriving before this runs overwrites an
        // earlier one.
        if (pendingHackTrigger != HackType.None) 
        {
            // HACK: In case this sends a network packet, we want to trigger it on the main thread
            if (!string.IsNullOrEmpty(pendingAssemblyName))
            {
                Debug.LogErrorFormat("Detected DLL Injection (assembly: {0})", pendingAssemblyName);
            }
            else
            {
                Debug.LogErrorFormat("Detected cheat: {0}", pendingHackTrigger);
            }
            OnHackDetected(pendingHackTrigger);
            // Cleared only after OnHackDetected, because the report reads the assembly name.
            pendingAssemblyName = null;
            pendingHackTrigger = HackType.None;
        }
    }

    public void StartDetection() {
        log.Log("Anti-Cheat detection code on");
        // Resets earlier results so a previous detection does not carry into this session.
        detectedHackType = HackType.None;

        pendingHackTrigger = HackType.None;
        pendingAssemblyName = null;

        // Only detectors created by Setup are started, so Setup must run before this.
        if (injectionDetector != null)
        {
            InjectionDetector.StartDetection(OnInjection);
        }
        if (timeHackDetector != null)
        {
            TimeCheatingDetector.StartDetection(OnTimeHack);
        }
        if (speedHackDetector != null)
        {
            SpeedHackDetector.StartDetection(OnSpeedHack);
        }
        if (wallHackDetector != null)
        {
            WallHackDetector.StartDetection(OnWallHack, new Vector3(0, -10000.0f, 0));
        }
    }

    public void StopDetection() {
        log.Log("Anti-Cheat detection code off");
        if (injectionDetector != null)
        {
            InjectionDetector.StopDetection();
        }
        if (timeHackDetector != null)
        {
            TimeCheatingDetector.StopDetection();
        }
        if (speedHackDetector != null)
        {
            SpeedHackDetector.StopDetection();
        }
        if (wallHackDetector != null)
        {
            WallHackDetector.StopDetection();
        }
    }


    /// <summary>
    /// Written by detector callbacks and consumed and reset in Update.
    /// </summary>
    HackType pendingHackTrigger;
    string pendingAssemblyName;

    void OnInjection(string assembly) {
        // Handling the detection inside this callback causes trouble with the network layer,
        // hence set a flag, and deal with it in an Update method.
        pendingHackTrigger = HackType.DLLInjection;
        pendingAssemblyName = assembly;
    }

    void OnWallHack() {
        pendingHackTrigger = HackType.WallHack;
    }

    void OnSpeedHack() {
        pendingHackTrigger = HackType.SpeedHack;
    }

    void OnTimeHack() {
        pendingHackTrigger = HackType.TimeHack;
    }
}
