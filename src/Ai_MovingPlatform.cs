/*
 * Ties a moving platform to the bot riding it: a bot entering starts the platform and moves with
 * it, arrival releases the bot's transform link, and a platform reset forgets the bot. Awake
 * subscribes to the platform's events through Initialize.
 */
using UnityEngine;
using ZALDATEC;

public partial class Ai_MovingPlatform : MonoBehaviour {


    public bool IsActiveAndEnabled {
        get {
            return _platform.isActiveAndEnabled;
        }
    }

    private void Awake() {
        Initialize(_platform);
    }

    /// <summary>
    /// Handlers are added to the _platform field, and each call adds another subscription.
    /// </summary>
    public void Initialize(SO_MovingPlatform platform) {
        _platform.onPlatformArrived += OnPlatformArrived;
        _platform.onPlatformResetStart += OnPlatformReset;
    }

    private void OnPlatformArrived() {

        if(bot != null) {
            bot.MovedByTransform = null;
        }
    }

    private void OnPlatformReset() {

        if(bot != null) {
            bot = null;
        }

    }

    private void OnTriggerEnter(Collider coll) {

        // The tracked bot is replaced by whatever enters, and becomes null when the collider has
        // no AiBot.
        bot = coll.GetComponent<AiBot>();

        if(bot != null) {
            _platform.Trigger(50);
            bot.MovedByTransform = _platform.transform;
            bot.NavMeshAgent.CompleteOffMeshLink();
        }
    }

}
