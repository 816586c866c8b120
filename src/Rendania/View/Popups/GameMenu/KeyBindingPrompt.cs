/*
 * Runs one interactive rebind of an input action as a modal prompt and reports through a UniTask
 * whether a new binding was taken (true) or the rebind was cancelled (false). Show fills the
 * description, registers with the back service, starts the rebind and activates the panel. The
 * rebind's complete or cancel callback then resolves the task, and Hide disposes the operation,
 * unregisters and deactivates.
 */
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Action = System.Action;

namespace Rendania.View.Popups.GameMenu
{
    public class KeyBindingPrompt : MB, IBackable
    {
        [SerializeField] private Button cancelButton;
        [SerializeField] private TMP_Text desc;
        private InputAction action;
        private UniTaskCompletionSource<bool> completionSource;
        private InputActionRebindingExtensions.RebindingOperation rebindOperation;

        private void Start()
        {
            cancelButton.AddCallback(Cancel);
        }

        /// <summary>
        /// PrepareBinding must run before the return, since it creates the completion source whose
        /// Task is handed back.
        /// </summary>
        public UniTask<bool> Show(InputAction action)
        {
            this.action = action;
            SetUpDesc();
            Register();
            PrepareBinding();
            SetActive(true);

            return completionSource.Task;
        }

        private void SetUpDesc()
        {
            desc.text = GetText("MenuUI_KeyBindings_PopupDesc",
                GetText("MenuUI_KeyBindings_Action_" + action.name));
        }

        private void PrepareBinding()
        {
            completionSource = new UniTaskCompletionSource<bool>();
            // Mouse controls are excluded, and after a control matches, the operation waits 0.1
            // seconds for another match before completing.
            rebindOperation = action.PerformInteractiveRebinding()
                .WithControlsExcluding("Mouse")
                .OnMatchWaitForAnother(0.1f)
                .OnComplete(OnComplete)
                .OnCancel(OnCancel)
                .Start();
        }

        private void OnComplete(InputActionRebindingExtensions.RebindingOperation operation)
        {
            completionSource.TrySetResult(true);
            Hide();
        }

        private void OnCancel(InputActionRebindingExtensions.RebindingOperation operation)
        {
            completionSource.TrySetResult(false);
            Hide();
        }

        /// <summary>
        /// Cancelling the operation routes through OnCancel, which resolves the task with false and
        /// hides the prompt.
        /// </summary>
        private void Cancel()
        {
            rebindOperation.Cancel();
        }

        private void Hide()
        {
            DisposeAction();
            Unregister();
            SetActive(false);
        }

        private void DisposeAction()
        {
            rebindOperation.Dispose();
            rebindOperation = null;
        }

        private void Register()
        {
            MB.BackableService.Register(this);
        }

        private void Unregister()
        {
            MB.BackableService.Unregister(this);
        }

        public void Back()
        {
            // ignore backing
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(cancelButton, out cancelButton, "Cancel");
            this.EnsureComponent(desc, out desc, "Desc");
            SetActive(false);
        }
    }
}
