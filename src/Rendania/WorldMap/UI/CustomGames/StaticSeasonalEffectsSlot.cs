/*
 * Shows a seasonal effect's icon, plus a frame coloured by whether the effect is positive. On
 * hover it shows a tooltip. SetUp looks up the model by name, and the hover handlers subscribed in
 * Start read that model. The tooltip type depends on whether the effect is conditional or simple.
 */
using Rendania.Model;
using Rendania.View.HUD.SeasonConditions;
using Rendania.View.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class StaticSeasonalEffectsSlot : MB
    {
        [SerializeField] private Image icon;
        [SerializeField] private Image frame;
        [SerializeField] private TooltipTrigger tooltipTrigger;
        [SerializeField] private TooltipSettingsOverride tooltipSettings;
        
        
        /// <summary>
        /// Set by SetUp; ShowTooltip reads it, so hovering before SetUp has nothing to show.
        /// </summary>
        private ISeasonalEffectModel model;
        
        
        protected virtual void Start()
        {
            // AddTo ties the UniRx subscriptions to this component's lifetime, so they end when it
            // is destroyed.
            tooltipTrigger.OnPointerEnter.Subscribe(_ => ShowTooltip()).AddTo(this);
            tooltipTrigger.OnPointerExit.Subscribe(_ => HideTooltip()).AddTo(this);
        }
        

        public void SetUp(SeasonalEffect effect)
        {
            model = Settings.GetSeasonalEffect(effect.name);
            SetUpIcon();
            SetUpFrame();
            SetActive(true);
        }


        private void SetUpIcon()
        {
            icon.sprite = model.Icon;
        }

        private void SetUpFrame()
        {
            // Positive effects get the common positive reward colour, and all others get the
            // negative one.
            frame.color = model.IsPositive ? Settings.RewardColorCommonPositive : Settings.RewardColorCommonNegative;
        }


        private void ShowTooltip()
        {
            // Conditional effects use the conditional tooltip, and every other type falls back to
            // the simple one.
            if(model.Type == SeasonEffectType.Conditional)
                TooltipsService
                    .Get<StaticSeasonConditionalEffectTooltip>()?
                    .Show(RectTransform, Settings.GetConditionalSeasonalEffect(model.Name), tooltipSettings.settings);
            else
                TooltipsService
                    .Get<StaticSeasonSimpleEffectTooltip>()?
                    .Show(RectTransform, Settings.GetSimpleSeasonalEffect(model.Name), tooltipSettings.settings);
        }

        /// <summary>
        /// Hides both tooltip types without checking the model, so whichever one is open for this
        /// slot gets closed.
        /// </summary>
        private void HideTooltip()
        {
            TooltipsService
                .Get<StaticSeasonConditionalEffectTooltip>()?
                .Hide(RectTransform);
            TooltipsService
                .Get<StaticSeasonSimpleEffectTooltip>()?
                .Hide(RectTransform);
        }


        /// <summary>
        /// Virtual, like Start, so derived slots can extend the component setup.
        /// </summary>
        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(tooltipTrigger, out tooltipTrigger);
            this.EnsureComponent(tooltipSettings, out tooltipSettings);
            this.EnsureComponent(icon, out icon, "IconParent/Icon");
            this.EnsureComponent(frame, out frame, "IconParent/Frame");
        }
    }
}
