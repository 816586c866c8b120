/*
 * Binds one faction model to a wiki list slot. It uses the faction's display name and town icon,
 * and passes itself to the callback on click.
 */
using System;
using Rendania.WorldMap.Model;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiFactionSlot : WikiSlot
    {
        public FactionModel Faction => faction;

        FactionModel faction;
        Action<WikiFactionSlot> callback;

        public void SetUp(FactionModel faction, Action<WikiFactionSlot> callback)
        {
            this.faction = faction;
            this.callback = callback;

            SetActive(true);
            SetUpText(faction.displayName.Text);
            SetUpSlot();
            SetAsLast();
        }

        protected override Sprite GetIcon() => faction.townIcon;

        /// <summary>
        /// Factions skip MetaConditionsService: they always report unlocked, with a level of 0.
        /// </summary>
        protected override bool IsUnlocked() => true;

        protected override int GetUnlockLevel() => 0;

        protected override void OnClick() => callback(this);
    }
}
