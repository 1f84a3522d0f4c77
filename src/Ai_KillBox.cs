/*
 * A trigger volume that deals 500 damage to the local player or to a bot entering it, and draws
 * itself as a wire cube when selected, in a color set by InstantKill.
 */
using UnityEngine;
using Twitch;
using ZALDATEC;

public partial class Ai_KillBox : MonoBehaviour {


    public void OnDrawGizmosSelected() {
        // With the gizmo matrix set, the unit cube follows this object's position, rotation and
        // scale.
        Gizmos.matrix = transform.localToWorldMatrix;

        if(InstantKill) {
            Gizmos.color = new Color(0.6f, 0.2f, 0.0f, 1.0f);
        }
        else {
            Gizmos.color = new Color(1.0f, 0.8f, 0.0f, 1.0f);
        }

        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
    }

    private void OnTriggerEnter(Collider coll) {

        AiLocalPlayer player = coll.GetComponent<AiLocalPlayer>();

        // The damage goes to the scene manager's Player rather than to the collider's component,
        // and the early return skips the bot check.
        if(player != null) {
            ((IHealth)AiSceneManager.Instance.Player).TakeDamage(500);
            return;
        }

        AiBot bot = coll.GetComponent<AiBot>();

        if(bot != null) {
            coll.GetComponent<AiBot>().BotPlayer.ApplyDamage(
                500,
                WeaponFireFlags.None,
                null,
                string.Empty);
            return;
        }
    }
}
