/*
 * Holds the menu button reference and defers StartButton until the game reports ready.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public partial class GameMenuButton : GameMB
    {
        [SerializeField]
        Button button = default;

        void Start()
        {
            CallWhenGameReady(StartButton);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
        }
    }
}
