/*
 * Opens the options popup with an empty callback and passes whether the tutorial is still running,
 * meaning neither finished nor disabled.
 */
using Rendania.View.Popups.GameMenu;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu
{
    public class OptionsButton : MB
    {
        [SerializeField] private Button button;
        [SerializeField] private OptionsPopup popup;

        void Start()
        {
            button.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            popup.Show(()  => { }, !TutorialService.IsFinishedOrDisabled());
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
        }
    }
}
