/*
 * Keeps the required Animation from playing until the tutorial event fires, then plays its default
 * clip.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Tutorial/Events/Animation")]
[RequireComponent(typeof(Animation))]
public class GameplayTutorialAnimationEvent : GameplayTutorialEvent
{
        private void Awake()
        {
            GetComponent<Animation>().Stop();
        }

        protected override void OnTrigger()
        {
            GetComponent<Animation>().Play();
        }
}
