/*
 * Forwards hover and click events to AdvancedGuiSoundManager for SoundCategory; presses make no
 * sound.
 */
using UnityEngine;

public partial class SimpleGUISound : MonoBehaviour
{
        private void OnHover(bool isOver)
        {
            // Only the change from not hovered to hovered plays, so repeated hover events stay
            // silent.
            if (isOver && !LastHoverState)
            {
                SingletonBehaviour<AdvancedGuiSoundManager>.Instance.PlayHoverSound(SoundCategory);
            }

            LastHoverState = isOver;
        }

        private void OnPress(bool isPressed)
        {
        }

        private void OnClick()
        {
            SingletonBehaviour<AdvancedGuiSoundManager>.Instance.PlayClickSound(SoundCategory);
        }
}
