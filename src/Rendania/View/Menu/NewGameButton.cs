/*
 * Menu button that opens the world map to begin a new run. When a save is stored, it first asks
 * the player to confirm through the decision popup.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu
{
    public class NewGameButton : MB
    {
        [SerializeField] private Button button;

        void Start()
        {
            button.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            ShowWorldMap().Forget();
        }

        async UniTaskVoid ShowWorldMap()
        {
            // With no stored save, the prompt is skipped. Declining the prompt returns without
            // loading anything.
            if (HasActiveState() && !await DecidedToOverrideSave())
            {
                return;
            }

            Controller.LoadWorldMap().Forget();
        }

        async UniTask<bool> DecidedToOverrideSave()
        {
            return await GetDecisionPopup().Show(
                GetText("MenuUI_NewGameConfirmation_Header"),
                GetText("MenuUI_NewGameConfirmation_Description"));
        }

        bool HasActiveState()
        {
            // Unlike the load button, only a stored save is checked here, not the hasActiveGame
            // flag.
            return GameSaveService.IsSaveStored();
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
        }
    }
}
