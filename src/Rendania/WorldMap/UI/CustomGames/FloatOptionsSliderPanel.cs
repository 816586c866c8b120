/*
 * Maps an integer slider onto an array of FloatOption entries. The slider runs from 0 to
 * options.Length - 1, and one marker per option is spread evenly along the track. The label shows
 * the current option's text, or the result of the optional label callback. Slider changes are
 * rounded to an index and stored, and owners look up the amount from that index through
 * GetPickedIndex.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Rendania.Model.Configs.CustomGame;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class FloatOptionsSliderPanel : MB
    {
        [SerializeField] private Slider slider;
        [SerializeField] private TMP_Text label;
        [SerializeField] private List<RectTransform> slots;

        private FloatOption[] options;
        private int currentIndex;
        private Func<FloatOption, string> labelCallback;

        private void Start()
        {
            PrepareForInput();
        }

        private void PrepareForInput()
        {
            slider
                .OnValueChangedAsObservable()
                .Subscribe(OnValueChanged)
                .AddTo(this);
        }

        public void SetUp(FloatOption[] options, int currentIndex, Func<FloatOption, string> labelCallback = null)
        {
            this.options = options;
            this.currentIndex = currentIndex;
            this.labelCallback = labelCallback;
            
            SetUpSlider();
            SetUpSlots();
            UpdateLabel();
        }

        private void SetUpSlots()
        {
            var index = 0;
            foreach (var option in options)
            {
                SetUpMarker(this.GetOrCreate(slots, index), index++);
            }

            this.HideRest(slots, index);
        }

        private void SetUpMarker(RectTransform marker, int index)
        {
            // Markers sit at index / (count - 1) of the parent's width. With 5 options they land
            // at 0, 0.25, 0.5, 0.75 and 1.
            marker.SetNormalizedXPosition(marker.parent.GetRectTransform(), index / (options.Length - 1f));
            marker.SetActive(true);
        }

        public void SetIndex(int reputationIndex)
        {
            // This only moves the slider. currentIndex and the label are updated by OnValueChanged
            // through the subscription made in Start.
            slider.value = reputationIndex;
        }

        private void SetUpSlider()
        {
            slider.maxValue = options.Length - 1;
            slider.value = currentIndex;
        }

        private void UpdateLabel()
        {
            label.text = labelCallback != null ? labelCallback(options[GetPickedIndex()]) : options[GetPickedIndex()].label.Text;
        }

        private void OnValueChanged(float value)
        {
            // Rounding lets a continuous slider still select whole indexes. A value that rounds to
            // the current index leaves the label as it is.
            var rounded = value.RoundToInt();
            if (rounded == currentIndex)
            {
                return;
            }

            currentIndex = rounded;
            UpdateLabel();
        }

        public int GetPickedIndex()
        {
            return currentIndex;
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(slider, out slider, "Slider");
            this.EnsureComponent(label, out label, "Label");
            this.EnsureArray(slots, out slots, "Slider/Slots");
        }
    }
}
