/*
 * Binds one race model to a wiki list slot. It uses the race's display name and icon, takes its
 * unlock state and level from MetaConditionsService, and hands itself to the callback on click.
 */
using System;
using Rendania.Model;
using UnityEngine;

namespace Rendania.View.UI.Wiki
{
    public class WikiRaceSlot : WikiSlot
    {
        public RaceModel Race => race;

        RaceModel race;
        Action<WikiRaceSlot> callback;

        public void SetUp(RaceModel race, Action<WikiRaceSlot> callback)
        {
            this.race = race;
            this.callback = callback;

            SetActive(true);
            SetUpText(race.displayName.Text);
            SetUpSlot();
            SetAsLast();
        }

        protected override Sprite GetIcon() => race.icon;

        protected override bool IsUnlocked() => MetaConditionsService.IsUnlocked(race);

        protected override int GetUnlockLevel() => MetaConditionsService.GetUnlockLevel(race);

        /// <summary>
        /// SetUp must run first, because the callback is null before then.
        /// </summary>
        protected override void OnClick() => callback(this);
    }
}
