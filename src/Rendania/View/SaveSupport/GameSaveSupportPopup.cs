/*
 * Shows the current run's meta currency rewards when the saves support service publishes a game
 * resolve task, and completes that task when the player confirms. Null tasks on the stream are
 * ignored. The completion source is kept until Confirm hides the popup and sets its result.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.View.Popups;
using Rendania.WorldMap.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.SaveSupport
{
  public class GameSaveSupportPopup : Popup
  {
    [SerializeField] private Button confirmButton;
    [SerializeField] private List<MetaCurrencySlot> currencySlots;

    private UniTaskCompletionSource taskCompletion;

    protected override void Start()
    {
      confirmButton.AddCallback(Confirm);
      SavesSupportService.GameResolveTask
        .Where(t => t != null)
        .Subscribe(Show)
        .AddTo(this);
    }

    private void Show(UniTaskCompletionSource taskCompletion)
    {
      this.taskCompletion = taskCompletion;
      SetUpSlots();
      AnimateShow();
    }

    private void SetUpSlots()
    {
      var index = 0;
      // Fills one slot per reward, creating slots as needed, then hides the rest. For example, 3
      // rewards use slots 0 to 2 and hide every slot from index 3 on.
      foreach ( var currency in MetaStateService.SavesSupport.currentRunRewards )
        this.GetOrCreate(currencySlots, index++).SetUp(currency, false);

      this.HideRest(currencySlots, index);
    }

    private void Confirm()
    {
      Hide();
      taskCompletion.TrySetResult();
    }

    protected override GameObject GetMainParent() => content.gameObject;

    #region IEditorInit

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      this.EnsureComponent(confirmButton, out confirmButton, "Content/Confirm");
      this.EnsureArray(currencySlots, out currencySlots);
    }

    #endregion
  }
}
