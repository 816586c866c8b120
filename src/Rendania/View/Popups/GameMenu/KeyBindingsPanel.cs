/*
 * Builds the key-binding options panel by filling a reused pool of keyboard slots and mouse slots
 * in a fixed order each time the panel is enabled or the client preferences are reset. Two
 * counters track how many of each pool have been taken. ResetCounter returns them to zero before
 * every pass, so the same slot objects are refilled from index 0. A keyboard slot sends its change
 * request to OnChangeRequested, which runs the rebind prompt asynchronously with game input
 * disabled and rebuilds every slot when the prompt reports success.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UniRx;
using Cysharp.Threading.Tasks;

namespace Rendania.View.Popups.GameMenu
{
    public class KeyBindingsPanel : MB
    {
        [SerializeField] KeyBindingPrompt prompt;
        [SerializeField] List<KeyBindingSlot> slots;
        [SerializeField] List<MouseBindingSlot> mouseSlots;

        /// <summary>
        /// Index of the next keyboard slot to fill; SetUpSlot reads it and then increments it, so
        /// after a full pass it equals the number of keyboard actions listed.
        /// </summary>
        int usedSlots;
        int usedMouseSlots;

        void Start()
        {
            // AddTo(this) ties the subscription to this component's lifetime, so a preferences
            // reset refreshes the shown bindings only while the panel exists.
            ClientPrefsService.OnPrefsReset
                .Subscribe(_ => SetUpSlots())
                .AddTo(this);
        }

        void OnEnable() => SetUpSlots();

        void SetUpSlots()
        {
            // The counters must be zeroed first; otherwise a second pass would start keyboard
            // slots at index 34 instead of 0 and fill new slots past the ones already shown.
            ResetCounter();

            SetUpMouseSlot(ClientPrefsService.PickMouseButton, GetText("MenuUI_Options_MouseBinds_Pick_Label"), GetText("MenuUI_Options_MouseBinds_Pick_TooltipDesc"));
            SetUpMouseSlot(ClientPrefsService.CameraMovementMouseButton, GetText("MenuUI_Options_MouseBinds_CameraDrag_Label"), GetText("MenuUI_Options_MouseBinds_Default_TooltipDesc"));
            SetUpMouseSlot(ClientPrefsService.CameraRotationMouseButton, GetText("MenuUI_Options_MouseBinds_CameraRotation_Label"), GetText("MenuUI_Options_MouseBinds_Default_TooltipDesc"));
            SetUpMouseSlot(ClientPrefsService.CancelMouseButton, GetText("MenuUI_Options_MouseBinds_Cancel_Label"), GetText("MenuUI_Options_MouseBinds_Default_TooltipDesc"));
            SetUpSlot(InputConfig.CameraForward);
            SetUpSlot(InputConfig.CameraBackward);
            SetUpSlot(InputConfig.CameraLeft);
            SetUpSlot(InputConfig.CameraRight);
            SetUpSlot(InputConfig.CameraRotateLeft);
            SetUpSlot(InputConfig.CameraRotateRight);
            SetUpSlot(InputConfig.CameraReset);
            SetUpSlot(InputConfig.Pause);
            SetUpSlot(InputConfig.GameSpeed1);
            SetUpSlot(InputConfig.GameSpeed2);
            SetUpSlot(InputConfig.GameSpeed3);
            SetUpSlot(InputConfig.GameSpeed4);
            SetUpSlot(InputConfig.TimeFaster);
            SetUpSlot(InputConfig.TimeSlower);
            SetUpSlot(InputConfig.Cancel);
            SetUpSlot(InputConfig.RaceHighlight);
            SetUpSlot(InputConfig.HighlightResources);
            SetUpSlot(InputConfig.HighlightRecipes);
            SetUpSlot(InputConfig.RainpunkOverlay);
            SetUpSlot(InputConfig.BlightOverlay);
            SetUpSlot(InputConfig.MoveBuilding);
            SetUpSlot(InputConfig.BuildingRotation);
            SetUpSlot(InputConfig.ContinuousConstruction);
            SetUpSlot(InputConfig.MoveToNextBuilding);
            SetUpSlot(InputConfig.MoveToPrevBuilding);
            SetUpSlot(InputConfig.RemovalButton);
            SetUpSlot(InputConfig.MarkingTrees);
            SetUpSlot(InputConfig.ClearingTreesMarking);
            SetUpSlot(InputConfig.RecipesPopup);
            SetUpSlot(InputConfig.ResetRecipesPopup);
            SetUpSlot(InputConfig.OrdersPopup);
            SetUpSlot(InputConfig.TradeRoutesPopup);
            SetUpSlot(InputConfig.HideUI);
            SetUpSlot(InputConfig.SubmitReport);

            // The developer console binding is added after all the others and only in experimental
            // builds, so it takes the last keyboard slot.
            if (Build.isExperimental)
            {
                SetUpSlot(InputConfig.DevConsole);
            }
        }

        void SetUpMouseSlot(ReactiveProperty<int> property, string labelText, string tooltipText = null)
        {
            // Post-increment means the first mouse call uses index 0 and leaves the counter at 1,
            // so the four mouse bindings land in slots 0 to 3 in the listed order.
            var slot = this.GetOrCreate(mouseSlots, usedMouseSlots++);
            slot.SetUp(property, labelText, tooltipText);
        }

        void SetUpSlot(InputAction action)
        {
            var slot = this.GetOrCreate(slots, usedSlots++);
            slot.SetUp(action, OnChangeRequested);
        }

        void OnChangeRequested(InputAction action)
        {
            ShowChangePrompt(action).Forget();
        }

        /// <summary>
        /// Input stays disabled for the whole await and is turned back on once the prompt ends,
        /// whether or not a change was made; only a successful change triggers a full rebuild.
        /// </summary>
        async UniTaskVoid ShowChangePrompt(InputAction action)
        {
            DisableInput();

            var changeSucceed = await prompt.Show(action);

            if (changeSucceed)
            {
                // Rebuilding resets the counters and re-reads every action, so each slot shows the
                // binding as it now stands.
                SetUpSlots();
            }

            EnableInput();
        }

        void ResetCounter()
        {
            usedSlots = 0;
            usedMouseSlots = 0;
        }

        void EnableInput() => InputConfig.Enable();

        void DisableInput() => InputConfig.Disable();


        /// <summary>
        /// Resolves the prompt and both slot lists, then ends by calling SetActive(false).
        /// </summary>
        void EditorSetUp()
        {
            this.EnsureComponent(prompt, out prompt, "KeyBindingPrompt");
            this.EnsureArray(slots, out slots);
            this.EnsureArray(mouseSlots, out mouseSlots);

            SetActive(false);
        }
    }
}
