/*
 * Lets the player set the seasonal effects of a custom game in one of two modes. In random mode
 * the player only sets how many effects are positive and how many negative; in manual mode the
 * player picks effects through SeasonalEffectsPickPopup. A toggle switches between the random and
 * manual content. In random mode the positive slider drives positiveAmount, and the negative count
 * is the configured maximum minus it. Manual mode shows one slot per picked effect. The pick
 * button uses the popup stored by SetUp, and the getters return null or zero for whichever mode is
 * off, so callers can tell which mode was chosen.
 */
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.View;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class CustomGameSeasonalEffectsPanel : MB
    {
        [SerializeField] private ToggleButton randomButton;
        [SerializeField] private Button pickButton;
        [SerializeField] private Slider positiveSlider;
        [SerializeField] private Slider negativeSlider;
        [SerializeField] private TMP_Text lowerText;
        [SerializeField] private GameObject randomContent;
        [SerializeField] private GameObject manualContent;
        [SerializeField] private List<CustomGameSeasonalEffectsSlot> slots;

        private SeasonalEffectsPickPopup pickPopup;
        private List<SeasonalEffect> picked = new List<SeasonalEffect>();
        private int positiveAmount;

        private Rendania.Model.Configs.CustomGame.CustomGameConfig Config => Settings.customGameConfig;

        private void Start()
        {
            StartButtons();
            StartSliders();
        }

        private void StartButtons()
        {
            pickButton.AddCallback(PickClicked);
        }

        private void StartSliders()
        {
            // Only the positive slider is subscribed. The negative slider is only written from
            // code, as the complement of the positive count.
            positiveSlider.OnValueChangedAsObservable()
                .Subscribe(OnPositiveValueChanged)
                .AddTo(this);
        }

        public void SetUp(SeasonalEffectsPickPopup pickPopup)
        {
            this.pickPopup = pickPopup;

            positiveAmount = Config.initialPositiveEffectsAmount;

            SetUpSlots();

            // Every SetUp returns the panel to random mode, starting from the configured initial
            // positive count.
            SetUpRandomToggle(true);
            SwitchContent(true);

            SetUpSliders();
            RefreshSlidersValues();
            RefreshLowerText();
        }

        private void SetUpSliders()
        {
            positiveSlider.maxValue = Config.maxSeasonalEffects;
            negativeSlider.maxValue = Config.maxSeasonalEffects;
        }

        private void RefreshSlidersValues()
        {
            positiveSlider.value = positiveAmount;
            // This value depends on the toggle. In random mode it is the complement of
            // positiveAmount; in manual mode it is zero.
            negativeSlider.value = GetNegativeAmount();
        }

        private void SetUpRandomToggle(bool isOn)
        {
            randomButton.SetUp(isOn, OnRandomClicked);
        }

        private void OnRandomClicked(bool isOn)
        {
            // The label text also depends on the toggle: it shows either the pick prompt or the
            // two slider counts.
            RefreshLowerText();

            SetUpSlots();

            SwitchContent(isOn);
        }

        private void SwitchContent(bool isRandom)
        {
            randomContent.SetActive(isRandom);
            manualContent.SetActive(!isRandom);
        }

        private void PickClicked()
        {
            PickEffects().Forget();
        }

        private async UniTask PickEffects()
        {
            var result = await pickPopup.Show(
                picked,
                Config.maxSeasonalEffects
            );

            // A null result leaves the current picks as they were. Any list, even an empty one,
            // replaces them.
            if (result == null)
            {
                return;
            }

            picked = result;

            SetUpSlots();
        }

        private void SetUpSlots()
        {
            var index = 0;
            foreach (var effect in picked)
            {
                this.GetOrCreate(slots, index++).SetUp(effect, PickClicked);
            }

            // Slots beyond the number of picks are hidden, so removing effects in the popup
            // shrinks the visible list.
            this.HideRest(slots, index);
        }

        private void OnPositiveValueChanged(float value)
        {
            // The float is rounded and compared with the stored count, so repeated events for the
            // same whole number do nothing. Writing positiveSlider.value in RefreshSlidersValues
            // raises the event again, and this check ends that loop. Example: with a maximum of 10
            // and the slider at 3.6, positiveAmount becomes 4 and the negative slider shows 6.
            var rounded = Mathf.RoundToInt(value);
            if (rounded == positiveAmount)
            {
                return;
            }

            positiveAmount = rounded;

            RefreshSlidersValues();
            RefreshLowerText();
        }

        private void RefreshLowerText()
        {
            lowerText.text = GetLowerText();
        }

        private string GetLowerText()
        {
            if (!randomButton.IsOn())
            {
                return GetText("WorldUI_CustomGames_SeasonalEffects_Pick");
            }

            return GetText("WorldUI_CustomGames_SeasonalEffects_Slider", positiveAmount, GetNegativeAmount());
        }

        public List<SeasonalEffect> GetSeasonalEffects()
        {
            // A null return tells the caller that random mode is on. In manual mode the panel's
            // own list is returned, not a copy.
            return randomButton.IsOn() ? null : picked;
        }

        public int GetPositiveAmount()
        {
            return randomButton.IsOn() ? positiveAmount : 0;
        }

        public int GetNegativeAmount()
        {
            // Example: with maxSeasonalEffects at 8 and 3 positive effects, 5 are negative.
            return randomButton.IsOn() ? Config.maxSeasonalEffects - positiveAmount : 0;
        }

        public void SetLayout(List<SeasonalEffect> picked, int positiveAmount, int negativeAmount)
        {
            // A null list means the saved layout used random mode. A non-null list is copied, so
            // later picks in the panel don't change the caller's list.
            this.picked = picked == null ? new List<SeasonalEffect>() : picked.ToList();
            this.positiveAmount = positiveAmount;
            SetUpRandomToggle(picked == null);
            SwitchContent(picked == null);
            SetUpSlots();
            RefreshSlidersValues();
            RefreshLowerText();
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(randomButton, out randomButton, "Toggle");
            this.EnsureComponent(pickButton, out pickButton, "Manual/PickButton");
            this.EnsureComponent(positiveSlider, out positiveSlider, "Random/PositiveSlider");
            this.EnsureComponent(negativeSlider, out negativeSlider, "Random/PositiveSlider/NegativeSlider");
            this.EnsureComponent(lowerText, out lowerText, "Label");
            EnsureComponent(randomContent, out randomContent, "Random");
            EnsureComponent(manualContent, out manualContent, "Manual");
            this.EnsureArray(slots, out slots);
        }
    }
}
