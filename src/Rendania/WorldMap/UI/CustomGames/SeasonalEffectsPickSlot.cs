/*
 * One selectable row in the seasonal effects pick popup. It shows an effect's icon, frame and
 * name, and forwards clicks to the popup. SetUp may run again on a reused slot, and it replaces
 * the effect and callback while the button listener added in Start stays in place.
 */
using System;
using Rendania.Model;
using Rendania.View;
using Rendania.View.HUD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class SeasonalEffectsPickSlot : MB, ISlot
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private Button button;
        [SerializeField] private UIHighlight highlight;
        [SerializeField] private StaticSeasonalEffectsSlot slot;


        private SeasonalEffect effect;
        private Action<SeasonalEffectsPickSlot> onClick;


        private void Start()
        {
            // Added once; it always calls whichever callback the latest SetUp stored.
            button.AddCallback(OnClick);
        }


        public void SetUp(SeasonalEffect effect, bool isPicked, Action<SeasonalEffectsPickSlot> onClick)
        {
            this.effect = effect;
            this.onClick = onClick;
            SetUpMainSlot();
            SetUpTexts();
            SetUpHighlight(isPicked);
            SetActive(true);
        }

        private void SetUpMainSlot()
        {
            slot.SetUp(effect);
        }

        private void SetUpTexts()
        {
            nameText.text = Settings.GetSeasonalEffect(effect.name).DisplayName;
        }

        private void SetUpHighlight(bool isPicked)
        {
            // Sets the highlight to match whether the effect is already picked when the slot is
            // built.
            highlight.SwitchForceHighlight(isPicked);
        }


        private void OnClick()
        {
            // Passes itself so the popup can read the effect and toggle this slot's highlight.
            onClick(this);
        }

        public SeasonalEffect GetEffect()
        {
            return effect;
        }

        /// <summary>
        /// Called by the popup after a click, so the highlight changes without a rebuild.
        /// </summary>
        public void Pick()
        {
            highlight.Highlight();
        }

        public void Unpick()
        {
            highlight.Unhighlight();
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(slot, out slot);
            this.EnsureComponent(highlight, out highlight);
            this.EnsureComponent(nameText, out nameText, "Name");
            this.EnsureComponent(button, out button);
        }
    }
}
