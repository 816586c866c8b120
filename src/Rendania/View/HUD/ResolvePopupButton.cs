/*
 * Button that on click pushes a Unit event onto the blackboard's resolve popup request stream. It
 * holds no state, and the subscriber decides what opens.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class ResolvePopupButton : GameMB
    {
        [SerializeField]
        Button button = default;

        void Start()
        {
            StartButton();
        }

        void StartButton()
        {
            button.onClick.AddListener(ShowPopup);
        }

        void ShowPopup()
        {
            GameBlackboardService.ResolvePopupRequested.OnNext(Unit.Default);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
        }
    }
}
