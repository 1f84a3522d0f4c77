/*
 * Sets the Renderer's visibility to StartEnabled at Awake and to EnableOnTrigger when the tutorial
 * event fires.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Tutorial/Events/Renderer Enabler")]
[RequireComponent(typeof(Renderer))]
public partial class GameplayTutorialRendererEnablerEvent : GameplayTutorialEvent
{
        private void Awake()
        {
            SetEnabled(StartEnabled);
        }

        protected override void OnTrigger()
        {
            SetEnabled(EnableOnTrigger);
        }

        private void SetEnabled(bool enable)
        {
            GetComponent<Renderer>().enabled = enable;
        }
}
