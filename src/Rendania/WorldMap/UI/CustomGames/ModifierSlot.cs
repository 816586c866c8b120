/*
 * Shows one ModifierData entry as a toggle with the effect's icon, its display name, and a frame
 * colored for a positive or negative modifier. The effect model is looked up from Settings by the
 * modifier's effect id each time it is needed. Toggling writes into modifier.isPicked, which the
 * owner reads back through GetModifier. UpdateCheckbox redraws the toggle after that flag has been
 * changed elsewhere. Hovering shows an effect tooltip.
 */
using Rendania.Model;
using Rendania.View;
using Rendania.View.UI;
using Rendania.WorldMap.ConditionsCreator;
using System;
using UniRx;
using UnityEngine.UI;
using TMPro;
using UnityEngine;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class ModifierSlot : WorldMB
    {
        [SerializeField] private TooltipTrigger trigger;
        [SerializeField] private TooltipSettingsOverride tooltipSettings;
        [SerializeField] private ToggleButton toggle;
        [SerializeField] private Image icon;
        [SerializeField] private Image frame;
        [SerializeField] private TMP_Text label;

        private ModifierData modifier;

        private void Start()
        {
            trigger.OnPointerEnter.Subscribe(ShowTooltip).AddTo(this);
            trigger.OnPointerExit.Subscribe(HideTooltip).AddTo(this);
        }

        public void SetUp(ModifierData modifier)
        {
            this.modifier = modifier;
            SetUpToggle();
            SetUpIcon();
            SetUpFrame();
            SetUpName();

            SetAsLast();
            SetActive(true);
        }

        private void SetUpToggle()
        {
            toggle.SetUp(modifier.isPicked, OnUserInput);
        }

        private void SetUpIcon()
        {
            icon.sprite = GetEffect().GetIcon();
        }

        private void SetUpFrame()
        {
            frame.color = modifier.isPositive ? Settings.RewardColorCommonPositive : Settings.RewardColorCommonNegative;
        }

        private void SetUpName()
        {
            label.text = GetEffect().DisplayName;
        }

        private void OnUserInput(bool isOn)
        {
            // Only the data flag changes here; no callback reaches the owner. Anything that
            // depends on which modifiers are picked has to read them back.
            modifier.isPicked = isOn;
        }

        public ModifierData GetModifier()
        {
            return modifier;
        }

        private EffectModel GetEffect()
        {
            return Settings.GetEffect(modifier.effect);
        }

        private void ShowTooltip()
        {
            TooltipsService
                .Get<Rendania.View.HUD.EffectTooltip>()
                ?.Show(
                    RectTransform,
                    tooltipSettings.settings,
                    GetEffect(),
                    true);
        }

        private void HideTooltip()
        {
            TooltipsService
                .Get<Rendania.View.HUD.EffectTooltip>()
                ?.Hide(RectTransform);
        }

        public void UpdateCheckbox()
        {
            toggle.SetUp(modifier.isPicked, OnUserInput);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(trigger, out trigger);
            this.EnsureComponent(tooltipSettings, out tooltipSettings);
            this.EnsureComponent(toggle, out toggle, "Toggle");
            this.EnsureComponent(icon, out icon, "Icon");
            this.EnsureComponent(frame, out frame, "Frame");
            this.EnsureComponent(label, out label, "Label");
        }
    }
}
