/*
 * Shows one mouse-button binding as a label, an optional tooltip and a four-entry dropdown, and
 * keeps the dropdown in step with a shared integer property. The dropdown index is the property
 * value plus one. A property of -1 selects entry 0, the None text, and a property of 1 selects
 * entry 2. Picking entry 3 writes 2 back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UniRx;
using Rendania.View.HUD;

namespace Rendania.View.Popups.GameMenu
{
    public class MouseBindingSlot : MB
    {
        [SerializeField] TMP_Text label;
        [SerializeField] SimpleTooltipRemoteTrigger tooltipTrigger;
        [SerializeField] TMP_Dropdown dropdown;

        string labelText;
        string tooltipText;

        ReactiveProperty<int> property;

        void Start()
        {
            dropdown.onValueChanged
                    .AsObservable()
                    .Subscribe(OnValueChanged)
                    .AddTo(this);

            // Passing the method rather than the text means the tooltip reads tooltipText each
            // time it is shown, so later SetUp calls change it without subscribing again.
            tooltipTrigger.SetUp(GetTooltipDesc);
        }

        public void SetUp(ReactiveProperty<int> property, string labelText, string tooltipText)
        {
            this.property = property;
            this.labelText = labelText;
            this.tooltipText = tooltipText;

            // Options are filled before the current value is set, so indices 0 to 3 exist when
            // SetUpCurrent picks one.
            SetUpOptions();
            SetUpTooltipTrigger();
            SetUpLabel();
            SetUpCurrent();
        }

        void SetUpTooltipTrigger()
        {
            tooltipTrigger.enabled = tooltipText.IsNotNone();
        }

        void SetUpOptions()
        {
            dropdown.options = new()
            {
                new(GetText(Texts.None)),
                new(GetText("GameUI_Common_HotkeyLMB")),
                new(GetText("GameUI_Common_HotkeyRMB")),
                new(GetText("GameUI_Common_HotkeyMMB")),
            };
        }

        void SetUpLabel()
        {
            label.text = labelText;
        }

        void SetUpCurrent()
        {
            dropdown.value = property.Value + 1;
        }

        string GetTooltipDesc()
        {
            return tooltipText;
        }

        void OnValueChanged(int value)
        {
            // The allowed range is exactly the four options built in SetUpOptions.
            Assert.IsTrue(value >= 0 && value <= 3);

            property.Value = value - 1;
        }

        void EditorSetUp()
        {
            this.EnsureComponent(label, out label, "KeyLabel");
            this.EnsureComponent(dropdown, out dropdown, "Dropdown");
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger, "KeyLabel");
        }
    }
}
