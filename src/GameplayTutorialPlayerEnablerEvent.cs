/*
 * Hides a Player until the tutorial event fires: Awake turns off every child object, the Collider
 * and the Player component, and OnTrigger turns them back on.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Tutorial/Events/Player Enabler")]
public partial class GameplayTutorialPlayerEnablerEvent : GameplayTutorialEvent
{
        private void Awake()
        {
            // player has to be set before SetEnabled runs, because SetEnabled reads it.
            player = GetComponent<Player>();
            SetEnabled(false);
        }

        protected override void OnTrigger()
        {
            SetEnabled(true);
        }

        private void SetEnabled(bool enable)
        {
            for (var i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActiveRecursively(enable);
            }

            GetComponent<Collider>().enabled = enable;
            player.enabled = enable;
        }
}
