/*
 * Shows one altar effect offer as a card with the upgraded effect's slot and name, a pick or
 * upgrade label, a price and a pick button, then animates the card in. SetUp stores the model and
 * callback, fills each part, hides the particle and starts a staggered scale tween plus a delayed
 * particle burst. Update recomputes the button state every frame. The texts are refreshed only on
 * SetUp and when the altar's villager permission changes. A click hands the stored model back
 * through the pick callback.
 */
using DG.Tweening;
using Rendania.Model;
using Rendania.View.HUD;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.Buildings.UI.Altar
{
    public class AltarEffectSlot : GameMB
    {
        /// <summary>
        /// These values time the entry animation. The slot index multiplies delay, so cards appear
        /// one after another.
        /// </summary>
        [Header("Anim")]
        [SerializeField] float initialDelay = 0.3f;
        [SerializeField] float delay = 0.3f;
        [SerializeField] float effectDelay = 0.1f;
        [SerializeField] float showSpeed = 1;
        [SerializeField] Ease easing = Ease.OutBack;

        [SerializeField] EffectSlot effectSlot;
        [SerializeField] Button button;
        [SerializeField] SimpleTooltipRemoteTrigger buttonTooltipTrigger;
        [SerializeField] TMPro.TMP_Text buttonText;
        [SerializeField] TMPro.TMP_Text nameText;
        [SerializeField] TMPro.TMP_Text priceText;
        [SerializeField] ParticleSystem particle;

        private Action<AltarEffectModel> pickCallback;
        private AltarEffectModel model;

        private void Start()
        {
            StartButtons();
            StartTooltips();
            PrepareForEvents();
        }

        private void StartTooltips()
        {
            buttonTooltipTrigger.SetUp(GetButtonTooltip);
        }

        private void StartButtons()
        {
            button.onClick.AddListener(OnClick);
        }

        /// <summary>
        /// WhenActive filters the subscription and it is disposed with this object, so a change in
        /// villager permission refreshes the price text and button only while the slot is active.
        /// </summary>
        private void PrepareForEvents()
        {
            AltarService.OnVillagersAllowedChanged
                .WhenActive(this)
                .Subscribe(_ => OnVillagersAllowedChanged())
                .AddTo(this);
        }

        public void SetUp(AltarEffectModel model, int index, Action<AltarEffectModel> pickCallback)
        {
            this.model = model;
            this.pickCallback = pickCallback;
            SetUpSlot();
            SetUpTexts();
            SetUpButton();
            HideEffect();
            Animate(index);
        }

        private void OnVillagersAllowedChanged()
        {
            SetUpTexts();
            SetUpButton();
        }

        private void SetUpSlot()
        {
            effectSlot.SetUp(model.upgradedEffect);
        }

        private void SetUpTexts()
        {
            nameText.SetText(model.upgradedEffect.DisplayName);
            buttonText.SetText(GetText(IsUpgrade() ? "GameUI_AltarPanel_PickButton_Upgrade" : "GameUI_Orders_PickButton"));
            priceText.SetText(GetPriceText());
        }

        /// <summary>
        /// Villagers appear as a second price only when they cost something and are allowed. A
        /// villager price of 0, or a disallowed altar, leaves just the meta price with its sprite
        /// tag.
        /// </summary>
        private string GetPriceText()
        {
            if (AltarService.GetVillagersPriceFor(model) == 0 || !AltarService.AreVillagersAllowed())
                return GetMetaPriceText();

            return $"{GetMetaPriceText()} + {GetVillagersPriceText()}";
        }

        private string GetMetaPriceText() => $"{AltarService.GetFullMetaPriceFor(model)}<sprite name={MB.Settings.altarConfig.metaValueTextTag}>";
        private string GetVillagersPriceText() => $"{AltarService.GetVillagersPriceFor(model)}<sprite name={MB.Settings.altarConfig.villagersTextTag}>";

        /// <summary>
        /// Polling every frame keeps the button in line with CanBuy even when no event reports a
        /// change in what the player can afford.
        /// </summary>
        private void Update()
        {
            SetUpButton();
        }

        private void SetUpButton()
        {
            button.interactable = AltarService.CanBuy(model);
        }

        private void OnClick()
        {
            pickCallback(model);
        }

        /// <summary>
        /// Example: with initialDelay 0.3, delay 0.3 and index 2, the scale tween starts at 0.9 s
        /// and runs for 1/showSpeed seconds. With effectDelay 0.1 the particle plays at 1.0 s.
        /// </summary>
        private void Animate(int index)
        {
            transform.localScale = Vector3.zero;
            transform
                .DOScale(1, 1f / showSpeed)
                .SetDelay(initialDelay + index * delay)
                .SetEase(easing);
            ShowEffectAsync(index).Forget();
        }

        private async Cysharp.Threading.Tasks.UniTaskVoid ShowEffectAsync(int index)
        {
            // The wait uses the same time-scale independence as DOTween's default, so the burst
            // stays in step with the tween. The destroy token stops it if the slot is destroyed
            // first.
            await Tasks.DelaySec(initialDelay + index * delay + effectDelay, GetDestroyToken(), ignoreTimeScale: DOTween.defaultTimeScaleIndependent);
            ShowEffect();
        }

        private void ShowEffect()
        {
            // Clearing before Play restarts the burst from empty when the slot is reused.
            particle.SetActive(true);
            particle.Clear();
            particle.Play();
            MB.SoundsManager.PlaySoundEffect(Sounds.SeasonRewardsPopupSlot);
        }

        private void HideEffect()
        {
            particle.SetActive(false);
        }

        private bool IsUpgrade()
        {
            return AltarService.IsUpgrade(model);
        }

        private string GetButtonTooltip()
        {
            return GetText(IsUpgrade() ? "GameUI_AltarPanel_PickTooltip_UpgradeDesc" : "GameUI_AltarPanel_PickTooltip_RegularDesc");
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(effectSlot, out effectSlot);
            this.EnsureComponent(button, out button, "Button");
            this.EnsureComponent(particle, out particle, "Particle");
            this.EnsureComponent(nameText, out nameText, "BG2/Header");
        }
    }
}
