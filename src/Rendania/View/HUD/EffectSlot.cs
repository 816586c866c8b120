/*
 * Shows one effect model as an icon, frame, amount text and optional description, glow and
 * interaction button, and runs the tooltip shown while the pointer is over it. Every SetUp
 * overload ends in SetUp(EffectModel), which stores the model, refreshes the visuals and closes a
 * tooltip left open for a different model. The context overloads store the context type and id
 * first, so the preview calls made from the tooltip carry them. shownOnTooltip keeps each
 * PreviewEnd paired with its PreviewStart, even after the model changes or the slot is disabled.
 */
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Effects;
using Rendania.Services;
using Rendania.View.HUD.Construction;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class EffectSlot : GameMB, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image icon;
        [SerializeField] private Image frame;
        [SerializeField] private TextPlate amountText;

        [Header("Settings")]
        [SerializeField] private bool disableTooltip;
        [SerializeField] private bool frameColorByPositive;
        [SerializeField] private bool disableFrameColoring;
        [SerializeField] private bool addTooltipFootnote;

        [Header("Optional Elements")]
        [SerializeField] private Button interactionButton;
        [SerializeField] private Image frameBG;
        [SerializeField] private Image glow;
        [SerializeField] private TMP_Text desc;

        /// <summary>
        /// Set by SetUp; the SetUp helpers and the tooltip code read it, so they assume SetUp has
        /// already run.
        /// </summary>
        protected EffectModel model;
        /// <summary>
        /// Model whose PreviewStart was called by ShowTooltip, or null when this slot has no
        /// tooltip open.
        /// </summary>
        private EffectModel shownOnTooltip;
        /// <summary>
        /// SetUp(EffectModel) alone does not reset the context, so a context stored by an earlier
        /// call stays in use.
        /// </summary>
        private EffectContextType contextType;
        private int contextId;

        private EffectSlotTooltipHelper tooltipHelper = new EffectSlotTooltipHelper();

        private void Start()
        {
            // Registered once in Start; SetUp only switches the button's visibility.
            if (interactionButton != null)
                interactionButton.AddCallback(OnInteractionClicked);
        }

        public virtual void SetUp(EffectModel model)
        {
            this.model = model;

            SetUpIcon();
            SetUpFrame();
            SetUpText(model.GetAmountText());
            SetUpDesc();
            SetUpInteractionIcon();

            // Runs after the visuals are refreshed. A tooltip opened for another model is closed
            // and that model's preview ended, but a tooltip for the same model stays open.
            TryHidingTooltip();
            SetActive(true);
        }

        public void SetUp(EffectModel model, EffectContextType contextType, int contextId)
        {
            this.contextType = contextType;
            this.contextId = contextId;

            SetUp(model);
        }

        public void SetUp(EffectModel model, bool isPositive)
        {
            SetUp(model);
            // Only the isPositive overloads set the glow, after the base SetUp; the plain overload
            // leaves the glow color unchanged.
            SetUpGlow(isPositive);
        }

        public void SetUp(EffectModel model, EffectContextType contextType, int contextId, bool isPositive)
        {
            SetUp(model, contextType, contextId);
            SetUpGlow(isPositive);
        }

        private void SetUpText(string text) { amountText.SetText(text); }

        private void SetUpIcon() { icon.sprite = model.GetIcon(); }

        private void SetUpInteractionIcon()
        {
            if (interactionButton == null) return;

            interactionButton.SetActive(model.CanInteract);
        }

        private void SetUpFrame()
        {
            // With coloring disabled, the frame and frameBG keep the state set on the prefab.
            if (disableFrameColoring) return;

            frame.color = GetFrameColor();

            // A fully transparent frame color also hides the background image.
            if (frameBG != null)
                frameBG.SetActive(frame.color.a > 0);
        }
        
        private Color GetFrameColor()
        {
            // This setting picks one of two settings colors from the model's sign; otherwise the
            // model supplies its own color.
            if (frameColorByPositive)
            {
                if (!model.isPositive)
                    return MB.Settings.RewardColorCommonNegative;
                
                return MB.Settings.RewardColorCommonPositive;
            }

            return model.GetColor();
        }
        
        private void SetUpGlow(bool isPositive)
        {
            if (glow == null) return;
            
            glow.color = isPositive
                ? MB.Prefabs.effectPositiveGlow
                : MB.Prefabs.effectNegativeGlow;
        }
        
        private void SetUpDesc()
        {
            if (desc == null) return;

            desc.SetText(GetDescription(), true);
        }

        private string GetDescription()
        {
            // The footnote is appended only when the setting is on and the model has one. For
            // example, description "A" with footnote "B" becomes "A B".
            if (!addTooltipFootnote || model.GetTooltipFootnote().IsNone())
                return model.Description;

            return model.Description + " " + model.GetTooltipFootnote();
        }

        /// <summary>
        /// Null puts back the Image's default material.
        /// </summary>
        public void SetDimmed(bool isDimmed) { icon.material = isDimmed ? MB.Prefabs.UIGreyscaleMaterial : null; }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            if (disableTooltip) return;
            
            ShowTooltip();
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            if (disableTooltip) return;

            HideTooltip();
        }

        private void OnInteractionClicked()
        {
            // CanInteract is checked again at click time, not only when SetUp set the button's
            // visibility.
            if (!model.CanInteract) return;
            
            model.Interact();
        }

        private void TryHidingTooltip()
        {
            if (shownOnTooltip != null && shownOnTooltip != model)
                HideTooltip();
        }

        private void ShowTooltip()
        {
            shownOnTooltip = model;
            model.PreviewStart(contextType, contextId);
            tooltipHelper.ShowTooltip(RectTransform, GetTooltipSettings(), model, frameColorByPositive);
        }

        private void HideTooltip()
        {
            tooltipHelper.HideTooltip(RectTransform);
            // Ends the preview on the model it was started for, which can differ from the current
            // model after a new SetUp.
            shownOnTooltip?.PreviewEnd(contextType, contextId);
            shownOnTooltip = null;
        }

        private TooltipSettings GetTooltipSettings()
        {
            // Uses the settings from a TooltipSettingsOverride on this object, if there is one.
            return GetComponent<TooltipSettingsOverride>()?.settings;
        }

        private void OnDisable()
        {
            // Closes an open tooltip and ends its preview when the slot is disabled.
            if (shownOnTooltip != null)
                HideTooltip();
        }
        
        protected virtual void EditorSetUp()
        {
            this.EnsureComponent(ref frameBG, "BG");
            this.EnsureComponent(ref icon, "Icon");
            this.EnsureComponent(ref interactionButton, "PreviewButton");
            this.EnsureComponent(ref frame, "BG");
            this.EnsureComponent(ref amountText, "Counter");
        }
        
        /// <summary>
        /// Picks either a blueprint tooltip or the generic effect tooltip and keeps the one it
        /// showed in current, so HideTooltip can close it.
        /// </summary>
        public class EffectSlotTooltipHelper : Serviceable
        {
            private Tooltip current;
            
            public void ShowTooltip(RectTransform rect, TooltipSettings settings, EffectModel effect, bool frameColorByPositive)
            {
                // Building and replace-building effects open the building's blueprint tooltip only
                // while a game is active and the effect sets showBlueprintTooltip; every other
                // case falls through to the effect tooltip.
                if (IsGameActive && effect is BuildingEffectModel buildingEffect && buildingEffect.showBlueprintTooltip)
                {
                    ShowBuilding(rect, settings, buildingEffect.building);
                    return;
                }
            
                if(IsGameActive && effect is ReplaceBuildingEffectModel replaceBuildingEffect && replaceBuildingEffect.showBlueprintTooltip)
                {
                    ShowBuilding(rect, settings, replaceBuildingEffect.building);
                    return;
                }
                
                ShowDeafult(rect, settings, effect, frameColorByPositive);
            }

            private void ShowDeafult(RectTransform rect, TooltipSettings settings, EffectModel effect, bool frameColorByPositive)
            {
                var tooltip = TooltipsService.Get<EffectTooltip>();
                tooltip.Show(rect, settings, effect, frameColorByPositive);
                current = tooltip;
            }
            
            private void ShowBuilding(RectTransform rect, TooltipSettings settings, BuildingModel building)
            {
                var buildTooltip = TooltipsService.Get<BuildButtonTooltip>();
                // The blueprint tooltip is opened as inactive and marked as coming from effects.
                buildTooltip.Show(rect, building, isActive: false, fromEffects: true, settings);
                current = buildTooltip;
            }

            public void HideTooltip(RectTransform rect)
            {
                // Hides only the last tooltip shown; current is not cleared afterwards.
                if (current != null)
                    current.Hide(rect);
            }
        }
    }
}
