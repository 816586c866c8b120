/*
 * Shows one picked seasonal effect through a StaticSeasonalEffectsSlot and forwards clicks to the
 * callback given in SetUp. The effects panel uses that callback to reopen the pick popup.
 */
using Rendania.Model;
using Rendania.View;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class CustomGameSeasonalEffectsSlot : MB, ISlot
    {
        [SerializeField] private Button button;
        [SerializeField] private StaticSeasonalEffectsSlot slot;

        private SeasonalEffect effect;
        private Action onClick;

        private void Start()
        {
            // The button is wired once here. Later SetUp calls only replace the stored callback,
            // so clicks always reach the newest one.
            button.AddCallback(OnClick);
        }

        public void SetUp(SeasonalEffect effect, Action onClick)
        {
            this.effect = effect;
            this.onClick = onClick;

            SetUpMainSlot();

            SetActive(true);
        }

        private void SetUpMainSlot()
        {
            slot.SetUp(effect);
        }

        private void OnClick()
        {
            onClick.Invoke();
        }

        public SeasonalEffect GetEffect()
        {
            return effect;
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(slot, out slot);
            this.EnsureComponent(button, out button);
        }
    }
}
