/*
 * Plays the standard button sound each time the linked charged button reports that it has finished
 * charging.
 */
using UniRx;

namespace Rendania.View
{
    public class ChargedButtonSound : MB
    {
        public ChargedButton button;

        public void Start()
        {
            button.OnCharged.Subscribe(MB.SoundsManager.PlayButtonSound).AddTo(this);
        }

        void Reset()
        {
            this.EnsureComponent(button, out button);
        }
    }
}
