/*
 * Binds a UI toggle to the label function and change callback from SetUp. Update re-reads the
 * label every frame, and the initial state is set without notifying, so only player clicks reach
 * the callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    // A permit of the consumption control: on, the consumption is allowed.
    public class ConsumptionToggle : GameMB
    {
        [SerializeField]
        Toggle toggle = default;
        [SerializeField]
        TMP_Text label = default;

        Func<string> getLabel;
        Action<bool> onChanged;

        void Start()
        {
            // The listener goes through the field, so one listener serves whichever callback the
            // latest SetUp stored.
            toggle.onValueChanged.AddListener(isOn => onChanged(isOn));
        }

        public void SetUp(Func<string> getLabel, bool isOn, Action<bool> onChanged)
        {
            this.getLabel = getLabel;
            this.onChanged = onChanged;
            toggle.SetIsOnWithoutNotify(isOn);
            // Called here so the label is right at once, not from the next frame on.
            Update();
        }

        void Update()
        {
            label.text = getLabel();
        }
    }
}
