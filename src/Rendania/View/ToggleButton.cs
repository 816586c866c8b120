/*
 * Drives a checkmark toggle built from a plain Button. SetUp stores the state and callback; each
 * click flips the state, updates the checkmark and passes the new value to the callback. SetUp
 * must run before any click, since the click invokes the stored callback.
 */
using Cysharp.Threading.Tasks;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Rendania.View {

    public class ToggleButton : MB {

        [SerializeField] private Button button;
        [SerializeField] private GameObject checkmark;

        private Action<bool> onUserInput;
        private bool isOn;

        private void Start() {
            button.AddCallback(OnClick);
        }

        public void SetUp(bool isOn, Action<bool> onUserInput) {
            // Defaults to interactable.
            SetUp(isOn, true, onUserInput);
        }

        public void SetUp(bool isOn, bool isInteractable, Action<bool> onUserInput) {
            this.isOn = isOn;
            this.onUserInput = onUserInput;
            SwitchButton(isInteractable);
            AdjustCheckmark();
        }

        /// <summary>
        /// Disables input and hides the checkmark without changing the stored state or callback.
        /// </summary>
        public void SetUpIntactive() {
            SwitchButton(false);
            checkmark.SetActive(false);
        }

        void AdjustCheckmark() {
            checkmark.SetActive(isOn);
        }

        void OnClick() {
            isOn = !isOn;
            AdjustCheckmark();
            // Invoked only on clicks; SetUp never calls it.
            onUserInput.Invoke(isOn);
        }

        public bool IsOn() {
            return isOn;
        }

        public void SwitchButton(bool isInteractable) {
            button.interactable = isInteractable;
        }

        void EditorSetUp() {
            EnsureComponent(button, out button);
            EnsureComponent(checkmark, out checkmark, "Button/BG_Checkmark/Checkmark");
        }
    }
}
