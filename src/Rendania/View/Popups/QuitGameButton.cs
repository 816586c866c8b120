/*
 * Returns to the main menu. During a tutorial it clears the active-game flag and loads the menu
 * without saving. Otherwise it may randomize the next game's conditions, then saves meta, world
 * and game state, and starts the menu load only after the game state save finishes.
 */
using Cysharp.Threading.Tasks;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.Popups
{
  public class QuitGameButton: GameMB
  {
    [SerializeField] private Button button;

    private void Start() => button.onClick.AddListener(OnClick);

    private void OnClick() => LoadMenu().Forget();

    private async UniTaskVoid LoadMenu()
    {
      if (MB.TutorialService.IsActive())
      {
        AbandonTutorial();
        return;
      }

      RandomizeNextGame();

      await Save();
      
      MB.Controller.LoadMenu().Forget();
    }

    private async UniTask Save()
    {
      MB.MetaStateService.SaveState();
      MB.WorldStateService.SaveState();
      await GameMB.StateService.SaveState();
    }

    private void AbandonTutorial()
    {
      MB.MetaStateService.Gameplay.hasActiveGame = false;
      MB.Controller.LoadMenu().Forget();
    }

    private void RandomizeNextGame()
    {
      // Randomizes only for an unfinished game in which at least one order is completed.
      if ( GameMB.StateService.GameObjectives.finished ||
           !GameMB.OrdersService.Orders.Any(o => o.completed) )
        return;

      MB.MetaStateService.RandomizeGameConditions();
    }

    #region IEditorInit

    private void EditorSetUp() => this.EnsureComponent(button, out button);

    #endregion
  }
}
