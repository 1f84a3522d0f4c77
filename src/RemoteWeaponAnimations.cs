using UnityEngine;

public partial class RemoteWeaponAnimations : MonoBehaviour {
    #region member_vars
	[System.Serializable]
	public partial class WeaponAnimationState {
        public WeaponAnimationState() {
            // Used as the default for every state; the inspector's serialized value replaces it.
            crossFade = 0.3f;   //default animator crossFade time between blended animation clips. override in inspector
        }
    }
    #endregion
}
