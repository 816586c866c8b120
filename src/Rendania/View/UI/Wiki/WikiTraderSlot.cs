/*
 * Wiki list entry for one trader. SetUp stores the trader and click callback, activates the slot,
 * writes the name, refreshes the base slot and moves it last among its siblings. The icon and lock
 * state come from the trader and the meta conditions service, and a click passes this slot to the
 * callback.
 */
using System;
using Rendania.Model.Trade;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiTraderSlot : WikiSlot
    {
        public TraderModel Trader => trader;
        
        private TraderModel trader;
        private Action<WikiTraderSlot> callback;

        public void SetUp(TraderModel trader, Action<WikiTraderSlot> callback)
        {
            this.trader = trader;
            this.callback = callback;

            SetActive(true);
            SetUpText(trader.displayName.Text);
            SetUpSlot();
            SetAsLast();
        }

        protected override Sprite GetIcon() { return trader.icon; }

        protected override bool IsUnlocked() { return MB.MetaConditionsService.IsUnlocked(trader); }
        
        protected override int GetUnlockLevel() { return MB.MetaConditionsService.GetUnlockLevel(trader); }

        protected override void OnClick() { callback(this); }
    }
}
