/*
 * Intro panel that lists the seasonal effects, biome conditions and per-season duration bars at
 * the start of a new game. When the game is ready, SetUp skips the panel for loaded games and
 * tutorials. Otherwise it fills the slots and bars, waits until the game is paused and then
 * resumed, and fades the panel out. The hide and blend buttons start the same fade earlier. Simple
 * and conditional effects are merged into one list sorted by season, then split back into two slot
 * lists, so each list keeps that order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Rendania.Model;
using Rendania.View.UI;
using Rendania.Model.Configs;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

namespace Rendania.View.HUD.SeasonConditions {

    public class SeasonEffectsInitialPanel : GameMB {

        [SerializeField] GameObject content;
        [SerializeField] CanvasGroup canvasGroup;

        [SerializeField] Button hideButton;
        [SerializeField] Button blendButton;

        [SerializeField] SeasonSimpleEffectTooltip simpleTooltip;
        [SerializeField] SeasonConditionalEffectTooltip conditionalTooltip;
        [SerializeField] List<SeasonSimpleEffectSlot> simpleSlots;
        [SerializeField] List<SeasonConditionalEffectSlot> conditionalSlots;
        [SerializeField] List<DurationBar> bars;
        [SerializeField] List<InitialBiomeEffectSlot> effectsSlots;
        [Header("Bar Settings")]
        [SerializeField] DurationBarSettings barSettings;

        [Header("Animation")]
        [SerializeField] float duration = 1f;
        [SerializeField] Ease ease = Ease.InSine;

        /// <summary>
        /// Set by the first button click so that later clicks do not start another fade.
        /// </summary>
        bool isHiding;

        void Start() {
            StartButtons();
            CallWhenGameReady(SetUp);
        }

        void StartButtons() {
            hideButton.AddCallback(Hide);
            blendButton.AddCallback(Hide);
        }

        void SetUp() {
            // For a loaded save, or any tutorial in the current biome, the content stays hidden
            // and nothing is filled.
            if (GameController.WasLoaded || MB.TutorialService.IsAnyTutorial(Biome)) {
                content.SetActive(false);
                return;
            }

            content.SetActive(true);
            SetUpAsync().Forget();
        }

        async UniTaskVoid SetUpAsync() {
            SetUpSlots();
            SetUpBiomeEffects();
            SetUpBars();

            // The panel waits for a pause followed by a resume. Both waits are cancelled through
            // the destroy token if the panel is destroyed.
            await Tasks.WaitUntil(IsPaused, GetDestroyToken());
            await Tasks.WaitUntil(IsUnpaused, GetDestroyToken());

            HideAsync().Forget();
        }

        void SetUpBiomeEffects() {
            var index = 0;
            foreach (var condition in EffectsService.GetAllConditions()) {
                GetOrCreate(effectsSlots, index++).SetUp(condition, condition.isPositive);
            }
            HideRest(effectsSlots, index);
            // When no condition was listed, this hides the container of the effect slots, reached
            // through the first slot's parent.
            effectsSlots.First().SetParentActive(index > 0);
        }

        void Hide() {
            if (isHiding) {
                return;
            }
            isHiding = true;
            // Forget runs the fade without awaiting it, so the button callback returns at once.
            HideAsync().Forget();
        }

        async UniTaskVoid HideAsync() {
            HideTooltips();
            // Tooltips are force-hidden before the fade so that none stays open over the
            // disappearing panel. The object is deactivated only after the fade completes.
            await AnimateHide();
            SetActive(false);
        }

        void SetUpSlots() {
            var simpleIndex = 0;
            var conditionalIndex = 0;
            foreach (var effect in GetCurrentEffects()) {
                // Slot models are looked up by name in the settings, so every effect name must be
                // registered there.
                if (effect.isSimple) {
                    GetOrCreate(simpleSlots, simpleIndex++)
                        .SetUp(MB.Settings.GetSimpleSeasonalEffect(effect.name), simpleTooltip);
                } else {
                    GetOrCreate(conditionalSlots, conditionalIndex++)
                        .SetUp(MB.Settings.GetConditionalSeasonalEffect(effect.name), conditionalTooltip);
                }
            }

            HideRest(conditionalSlots, conditionalIndex);
            HideRest(simpleSlots, simpleIndex);
        }

        void SetUpBars() {
            var barIndex = 0;
            // GetCurrentEffects returns a deferred LINQ query, so each Count below runs the merge
            // and the sort again.
            var effects = GetCurrentEffects();
            // A bar is created only for a season that has at least one effect, in the fixed order
            // Drizzle, Clearance, Storm. For example, with Drizzle and Storm effects but none for
            // Clearance, Storm's bar goes into slot 1.
            if (CountEffectsFor(Season.Drizzle) > 0) {
                GetOrCreate(bars, barIndex++).SetUp(
                    Season.Drizzle,
                    CountPreviousEffectsFor(effects, Season.Drizzle),
                    CountNextEffectsFor(effects, Season.Drizzle),
                    barSettings);
            }
            if (CountEffectsFor(Season.Clearance) > 0) {
                GetOrCreate(bars, barIndex++).SetUp(
                    Season.Clearance,
                    CountPreviousEffectsFor(effects, Season.Clearance),
                    CountNextEffectsFor(effects, Season.Clearance),
                    barSettings);
            }
            if (CountEffectsFor(Season.Storm) > 0) {
                GetOrCreate(bars, barIndex++).SetUp(
                    Season.Storm,
                    CountPreviousEffectsFor(effects, Season.Storm),
                    CountNextEffectsFor(effects, Season.Storm),
                    barSettings);
            }
            HideRest(bars, barIndex);
        }

        int CountNextEffectsFor(IEnumerable<SeasonEffectData> effects, Season season) {
            // Compares seasons by enum order. For example, with 2, 1 and 3 effects in seasons A <
            // B < C, the bar for B gets previous 2 and next 3.
            return effects.Count(e => e.season > season);
        }

        int CountPreviousEffectsFor(IEnumerable<SeasonEffectData> effects, Season season) {
            return effects.Count(e => e.season < season);
        }

        int CountEffectsFor(Season season) {
            return HostilityService.AllSimpleEffects.Count(c => c.season == season) +
                   HostilityService.AllConditionalEffects.Count(c => c.season == season);
        }

        /// <summary>
        /// Sorted by season first and hostility level second, so slot order follows the Season enum
        /// order and, within a season, rising hostility.
        /// </summary>
        IEnumerable<SeasonEffectData> GetCurrentEffects() {
            return HostilityService.AllSimpleEffects.Select(ToSharedData)
                .Concat(HostilityService.AllConditionalEffects.Select(ToSharedData))
                .OrderBy(s => s.season)
                .ThenBy(s => s.hostilityLevel);
        }

        SeasonEffectData ToSharedData(SimpleSeasonalEffectModel effect) {
            return new SeasonEffectData() {
                name = effect.Name,
                hostilityLevel = effect.hostilityLevel,
                season = effect.season,
                isSimple = true
            };
        }

        SeasonEffectData ToSharedData(ConditionalSeasonalEffectModel effect) {
            return new SeasonEffectData() {
                name = effect.Name,
                hostilityLevel = effect.hostilityLevel,
                season = effect.season,
                isSimple = false
            };
        }

        bool IsPaused() {
            return TimeScaleService.IsPaused();
        }

        bool IsUnpaused() {
            return !TimeScaleService.IsPaused();
        }

        void HideTooltips() {
            simpleTooltip.ForceHide();
            conditionalTooltip.ForceHide();
        }

        async UniTask AnimateHide() {
            canvasGroup.interactable = false;
            // Interaction is turned off before fading so that clicks during the fade are ignored.
            // The await ends when the DOTween fade of duration seconds completes.
            await canvasGroup.DOFade(0f, duration)
                .SetEase(ease)
                .AsyncWaitForCompletion().AsUniTask();
        }

        void Show() {
            content.SetActive(true);
        }

        void EditorSetUp() {
            EnsureComponent(content, out content, "Content");
            EnsureComponent(canvasGroup, out canvasGroup);
            EnsureComponent(simpleTooltip, out simpleTooltip, "SimpleTooltip");
            EnsureComponent(conditionalTooltip, out conditionalTooltip, "ConditionalTooltip");
            EnsureComponent(hideButton, out hideButton, "Blend");
            EnsureComponent(blendButton, out blendButton, "Blend");
            EnsureArray(conditionalSlots, out conditionalSlots);
            EnsureArray(simpleSlots, out simpleSlots);
            EnsureArray(effectsSlots, out effectsSlots);
            EnsureArray(bars, out bars);

            content.SetActive(false);
        }

    }

}
