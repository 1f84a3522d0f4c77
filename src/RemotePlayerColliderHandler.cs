/*
 * Caches the capsule collider, transform and RemotePlayer components in Awake, sets the tracked
 * state to moving in both Awake and Start, and exposes a crouch flag.
 */
using UnityEngine;

public partial class RemotePlayerColliderHandler : MonoBehaviour {
    bool isCrouching;

    public bool IsCrouching {
        get {
            return isCrouching;
        }
        set {
            isCrouching = value;
        }
    }
    void Awake() {
        bodyColl = GetComponent<CapsuleCollider> ();
        thisTrans = GetComponent<Transform> ();
        remotePlayer = GetComponent<RemotePlayer> ();
		changed = State.moving;
        basePos = new Vector3(0f, 0f, 0f);
    }

	void Start(){
		changed = State.moving;
	}
}
