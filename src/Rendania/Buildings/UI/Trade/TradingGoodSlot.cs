/*
 * Represents one clickable good in a trading list. SetUp gives it a good and two callbacks, shows
 * the good through the inner GoodSlot, and activates the object. Left and right clicks from the
 * MultiButton then pass this slot to the matching callback, and the owner can read GoodName to
 * tell which good was clicked.
 */
using Rendania.Model;
using Rendania.View.HUD;
using System;
using UnityEngine;

namespace Rendania.Buildings.UI.Trade
{

    public class TradingGoodSlot : GameMB
    {
        [SerializeField] private GoodSlot goodSlot = null;
        [SerializeField] private MultiButton multiButton = null;

        private Good good;

        private Action<TradingGoodSlot> onClick;
        private Action<TradingGoodSlot> onRightlick;

        /// <summary>
        /// Reads the name of the good given in the last SetUp.
        /// </summary>
        public string GoodName => good.name;

        private void Start()
        {
            StartButton();
        }

        private void StartButton()
        {
            multiButton.AddListener(OnClick);
            multiButton.AddRightListener(OnRightClick);
        }

        public void SetUp(Good good, Action<TradingGoodSlot> onClick, Action<TradingGoodSlot> onRightlick)
        {
            this.good = good;
            this.onClick = onClick;
            this.onRightlick = onRightlick;

            SetUpSlot();
            // Activation happens inside SetUp, so a slot becomes visible only once it has a good
            // and its callbacks.
            SetActive(true);
        }

        private void SetUpSlot()
        {
            goodSlot.SetUp(good);
        }

        private void OnClick()
        {
            // Passes the slot itself rather than the good, so one handler can serve every slot in
            // a list.
            onClick(this);
        }

        private void OnRightClick()
        {
            onRightlick(this);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(goodSlot, out goodSlot);
            this.EnsureComponent(multiButton, out multiButton);
        }
    }
}
