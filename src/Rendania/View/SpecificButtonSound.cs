/*
 * Plays a chosen sound each time the linked UI button is clicked, with SoundRef.GetNext deciding
 * which sound plays on each click. The checks for missing references run only when the assertion
 * debug mode is on.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Rendania.Model.Sound;

namespace Rendania.View
{
    public class SpecificButtonSound : GameMB
    {
        public Button button;
        public SoundRef sound;

        public void Start()
        {
            if (DebugModes.Assertions)
            {
                Assert.IsNotNull(button, $"{name} has no button assigned to it!");
                Assert.IsNotNull(sound, $"{name} has no sound assigned to it!");
            }

            button.onClick.AddListener(PlaySound);
        }

        void PlaySound()
        {
            MB.SoundsManager.PlaySoundEffect(sound.GetNext());
        }

        void Reset()
        {
            this.EnsureComponent(button, out button);
        }
    }
}
