/*
 * Menu button that continues a run when one exists and otherwise opens the world map. On start it
 * also reports the menu landing to analytics once the meta controller is ready.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Menu
{
    public class LoadGameButton : MB
    {
        [SerializeField] private Button button;

        void Start()
        {
            button.onClick.AddListener(OnClick);
            CallWhenMetaControllerReady(SendLandingAnalytics);
        }

        void OnClick()
        {
            if (HasActiveState())
            {
                LoadGame();
            }
            else
            {
                LoadWorldMap();
            }
        }

        bool HasActiveState()
        {
            // Both a stored save and the hasActiveGame flag are needed. A stored save alone still
            // leads to the world map.
            return GameSaveService.IsSaveStored() && MetaStateService.Gameplay.hasActiveGame;
        }

        void LoadGame()
        {
            // The save loading request is made before the game load starts.
            GameSaveService.RequestLoading();
            Controller.LoadGame().Forget();
        }

        void LoadWorldMap()
        {
            Controller.LoadWorldMap().Forget();
        }

        void SendLandingAnalytics()
        {
            AnalyticsService.Funnel.MenuLoaded();
        }

        void EditorSetUp()
        {
            this.EnsureComponent(button, out button);
        }
    }
}
