/*
 * Shows an integer priority with plus and minus buttons and a text field, passing each change to a
 * subclass through ChangePriority and reading the value back through Prio. Start wires the
 * controls once, and SetUp must then be called to fill the field and the button states. Button
 * clicks and typed text both go through ChangePrio, which skips unchanged values, applies the
 * change and then shows Prio again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI
{
    public abstract class BasePriorityPanel : GameMB
    {
        /// <summary>
        /// These bounds only decide whether the buttons are interactable: minus turns off at -5 or
        /// below, plus at 5 or above.
        /// </summary>
        private const int MIN_PRIO = -5;
        private const int MAX_PRIO = 5;

        [SerializeField] private Button plusButton;
        [SerializeField] private Button minusButton;
        [SerializeField] private TMP_InputField input;

        protected abstract int Prio { get; }

        private void Start()
        {
            StartButtons();
            PrepareForInput();
        }

        private void StartButtons()
        {
            plusButton.AddCallback(OnPlusClicked);
            minusButton.AddCallback(OnMinusClicked);
        }

        private void PrepareForInput()
        {
            input.onValueChanged.AddListener(OnInputChanged);
        }

        public void SetUp()
        {
            SetUpInput(Prio);
            RefreshButtons();
        }

        protected abstract void ChangePriority(int prio);

        private void SetUpInput(int current)
        {
            input.text = current.ToString();
        }

        /// <summary>
        /// An emptied field counts as 0; text that int.TryParse rejects, such as a lone "-" typed
        /// before a negative number, is ignored.
        /// </summary>
        private void OnInputChanged(string text)
        {
            if (text.IsNone())
            {
                OnValueChanged(0);
            }
            else if (int.TryParse(text, out var value))
            {
                OnValueChanged(value);
            }
        }

        private void OnValueChanged(int amount)
        {
            ChangePrio(amount);
        }

        private void OnPlusClicked()
        {
            ChangePrio(Prio + 1);
        }

        private void OnMinusClicked()
        {
            ChangePrio(Prio - 1);
        }

        private void ChangePrio(int newValue)
        {
            // This guard ends a loop: SetUpInput writes input.text, which fires onValueChanged and
            // calls back here with the value already stored.
            if (newValue == Prio)
            {
                return;
            }

            ChangePriority(newValue);
            RefreshButtons();
            // Writes back Prio rather than newValue, so the field shows the value the subclass
            // actually stored.
            SetUpInput(Prio);
        }

        private void RefreshButtons()
        {
            minusButton.interactable = Prio > MIN_PRIO;
            plusButton.interactable = Prio < MAX_PRIO;
        }

        #region Editor

        private void EditorSetUp()
        {
            this.EnsureComponent(plusButton, out plusButton, "Plus");
            this.EnsureComponent(minusButton, out minusButton, "Minus");
            this.EnsureComponent(input, out input, "InputField");
        }

        #endregion
    }
}
