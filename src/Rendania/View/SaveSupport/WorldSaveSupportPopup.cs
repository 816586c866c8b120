/*
 * Notice popup for the world save. When the saves support service publishes a non-null world
 * resolve task, it stores the completion source and shows itself. Confirm hides the popup and then
 * completes the source, so the code awaiting it can continue.
 */
using Cysharp.Threading.Tasks;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.SaveSupport
{
  public class WorldSaveSupportPopup : Popup
  {
    [SerializeField] private Button confirmButton;

    private UniTaskCompletionSource taskCompletion;

    protected override void Start()
    {
      confirmButton.AddCallback(Confirm);
      SavesSupportService.WorldResolveTask
        .Where(t => t != null)
        .Subscribe(Show)
        .AddTo(this);
    }

    private void Show(UniTaskCompletionSource taskCompletion)
    {
      this.taskCompletion = taskCompletion;
      AnimateShow();
    }

    private void Confirm()
    {
      Hide();
      // TrySetResult does not throw if the source has already completed.
      taskCompletion.TrySetResult();
    }

    protected override GameObject GetMainParent() => content.gameObject;

    #region IEditorInit

    protected override void EditorSetUp()
    {
      base.EditorSetUp();
      this.EnsureComponent(confirmButton, out confirmButton, "Content/Confirm");
    }

    #endregion
  }
}
