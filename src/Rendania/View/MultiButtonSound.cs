/*
 * Adds click and hover sounds to a MultiButton. Each click handler plays the button sound only
 * when the button reports more than one callback for that mouse button. Hovering plays the
 * mouseover sound and forwards the enter event to the button, but not within 0.1 seconds of
 * enabling, nor while the button is disabled or not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rendania.View
{
    public class MultiButtonSound : GameMB, IPointerEnterHandler
    {
        public MultiButton button;
        public bool playMouseoverSound;
        float lastEnabledTime;

        public void Start()
        {
            button.AddListener(PlayLeftSound);
            button.AddRightListener(PlayRightSound);
            button.AddMiddleListener(PlayMiddleSound);
        }

        void OnEnable()
        {
            // Unscaled time, so the hover grace period still counts down while the game time scale
            // is changed or zero.
            lastEnabledTime = Time.unscaledTime;
        }

        void Reset()
        {
            this.EnsureComponent(button, out button);
        }

        void PlayLeftSound()
        {
            if (button.ClickCallbacks > 1)
                MB.SoundsManager.PlayButtonSound();
        }

        void PlayRightSound()
        {
            if (button.RightClickCallbacks > 1)
                MB.SoundsManager.PlayButtonSound();
        }

        void PlayMiddleSound()
        {
            if (button.MiddleClickCallbacks > 1)
                MB.SoundsManager.PlayButtonSound();
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            // If enabled at 10.00 s, a pointer entering at 10.05 s is ignored and one entering at
            // 10.10 s plays the sound.
            if (playMouseoverSound && Time.unscaledTime >= lastEnabledTime + 0.1f)
            {
                if (!button.enabled)
                    return;

                if (!button.interactable)
                    return;

                MB.SoundsManager.PlayButtonMouseoverSound();
                // The enter event reaches the button only through this branch, so a suppressed
                // hover also skips the button's own enter handling.
                button.OnPointerEnter(eventData);
            }
        }
    }
}
