/*
 * Plays the standard button sound on every change of the linked toggle's value, whether it was
 * turned on or off.
 */
using UnityEngine.UI;

namespace Rendania.View
{
    public class ToggleSound : GameMB
    {
        public Toggle toggle;

        public void Start()
        {
            toggle.onValueChanged.AddListener(PlaySound);
        }

        void PlaySound(bool value)
        {
            MB.SoundsManager.PlayButtonSound();
        }

        void Reset()
        {
            this.EnsureComponent(toggle, out toggle);
        }
    }
}
