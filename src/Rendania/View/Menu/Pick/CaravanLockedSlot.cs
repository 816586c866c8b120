/*
 * Locked caravan slot whose button only plays the failed click sound. SetUp calls SetAsLast and
 * then activates the slot.
 */
using Rendania.WorldMap;
using UnityEngine.UI;

namespace Rendania.View.Menu.Pick
{
    public class CaravanLockedSlot : WorldMB
    {
        [UnityEngine.SerializeField] private Button button;

        void Start()
        {
            button.AddCallback(PlayFailedClickSound);
        }

        public void SetUp()
        {
            SetAsLast();
            SetActive(true);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
        }
    }
}
