/*
 * One row of the key binding list: shows the localized action name and the input service's name
 * for its current binding, and passes its action to the owner's callback when its button is
 * clicked. SetUp can be called again to refresh both texts, while the click listener is added once
 * in Start.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Rendania.View.Popups.GameMenu
{
    public class KeyBindingSlot : MB
    {
        [SerializeField] private TMP_Text label;
        [SerializeField] private TMP_Text current;
        [SerializeField] private Button button;

        private InputAction action;
        private Action<InputAction> onClick;

        private void Start()
        {
            button.onClick.AddListener(OnClick);
        }

        public void SetUp(InputAction action, Action<InputAction> onClick)
        {
            this.action = action;
            this.onClick = onClick;
            SetUpLabel();
            SetUpCurrent();
        }

        private void SetUpLabel()
        {
            label.text = GetLabel();
        }

        private void SetUpCurrent()
        {
            current.text = MB.InputService.GetBindingName(action);
        }

        private string GetLabel()
        {
            // The localization key is the action's name after a fixed prefix, the same pattern
            // KeyBindingPrompt uses for its description.
            return GetText("MenuUI_KeyBindings_Action_" + action.name);
        }

        private void OnClick()
        {
            onClick(action);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(label, out label, "KeyLabel");
            this.EnsureComponent(button, out button, "Button");
            this.EnsureComponent(current, out current, "Button/Text");
        }
    }
}
