/*
 * Fills the altar panel from the altar service and settings, and refills the effect and currency
 * slots whenever the service reports a pick change. Show must run first. It binds the building,
 * fills both slot lists, wires the villagers toggle to the service and writes the meta value text.
 * OnUpdate redraws that text afterwards from the service's sum of allowed meta values.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.Model;
using Rendania.View;
using TMPro;
using UniRx;
using UnityEngine;

namespace Rendania.Buildings.UI.Altar
{
    /// The altar's panel: the effects its current charge offers, each picked for the meta value of the allowed meta
    /// currencies (and villagers, while they are allowed to be paid); the currencies allowed and the villagers' switch.
    public class AltarPanel : BuildingPanel
    {
        /// <summary>
        /// Static handle to the single panel, set in Awake so other code can reach it.
        /// </summary>
        public static AltarPanel Instance;

        [SerializeField] List<AltarEffectSlot> effectsSlots;
        [SerializeField] List<AltarMetaCurrencySlot> currenciesSlots;
        [SerializeField] ToggleButton villagersToggle;
        [SerializeField] TMP_Text metaValueText;

        void Awake()
        {
            Instance = this;
        }

        protected override void Start()
        {
            base.Start();
            // AddTo ties the subscription to this component's lifetime.
            AltarService.OnPickChanged.Subscribe(_ => OnPickChanged()).AddTo(this);
        }

        public void Show(Rendania.Buildings.Altar altar)
        {
            SetUpBuilding(altar);
            SetUpEffects();
            SetUpCurrencies();
            villagersToggle.SetUp(AltarService.AreVillagersAllowed(), _ => AltarService.SwitchVillagersAllowed());
            OnUpdate();
        }

        void OnPickChanged()
        {
            SetUpEffects();
            SetUpCurrencies();
        }

        void SetUpEffects()
        {
            // With no active pick the list is empty, so no effect slot is set up.
            var effects = AltarService.HasActivePick()
                ? StateService.Altar.currentPick.Select(Settings.GetAltarEffect).ToList()
                : new List<AltarEffectModel>();
            // Each slot gets its effect, its position in the pick and AltarService.Pick as the
            // action to run on choosing it.
            for (var i = 0; i < effects.Count; i++)
                GetOrCreate(effectsSlots, i).SetUp(effects[i], i, AltarService.Pick);
            HideRest(effectsSlots, effects.Count);
        }

        void SetUpCurrencies()
        {
            // Every meta currency from settings gets a slot, not only the allowed ones.
            var currencies = Settings.metaCurrencies;
            for (var i = 0; i < currencies.Length; i++)
                GetOrCreate(currenciesSlots, i).SetUp(currencies[i]);
            HideRest(currenciesSlots, currencies.Length);
        }

        protected override void OnUpdate()
        {
            metaValueText.text = GetText("GameUI_AltarPanel_MetaValue", AltarService.SumAllowedMetaValue());
        }
    }
}
