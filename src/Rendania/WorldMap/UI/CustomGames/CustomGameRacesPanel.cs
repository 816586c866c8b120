/*
 * Keeps the list of races picked for a custom game. It draws one slot for each race in
 * Settings.Races that MetaConditionsService reports as unlocked. Each slot gets callbacks into
 * this panel: a click toggles that race in the picked list, and a predicate decides whether the
 * slot can still be used, which caps picks at Settings.gameplayRaces. SetLayout rebuilds the picks
 * from race names and redraws the slots, and GetRaces returns a copy of the picks.
 */
using Rendania.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class CustomGameRacesPanel : MB
    {
        [SerializeField] private List<CustomGameRaceSlot> slots;

        private List<RaceModel> picked = new List<RaceModel>();

        public void SetUp()
        {
            ClearPicks();
            SetUpSlots();
        }

        private void ClearPicks()
        {
            picked.Clear();
        }

        private void SetUpSlots()
        {
            var index = 0;
            foreach (var race in Settings.Races)
            {
                if (MetaConditionsService.IsUnlocked(race))
                {
                    // The index advances only for unlocked races, so locked races leave no gap in
                    // the slot list.
                    this.GetOrCreate(slots, index++).SetUp(race, IsPicked(race), OnSlotClicked, ShouldBeInteractable);
                }
            }
        }

        private bool IsPicked(RaceModel race)
        {
            return picked.Contains(race);
        }

        private void OnSlotClicked(RaceModel model)
        {
            if (IsPicked(model))
            {
                picked.Remove(model);
            }
            else
            {
                picked.Add(model);
            }
        }

        private bool ShouldBeInteractable(RaceModel model)
        {
            // Once the cap is reached, only races that are already picked stay clickable. For
            // example, with a cap of 3 and three picks, every unpicked slot returns false until
            // one race is removed.
            return IsPicked(model) || picked.Count < Settings.gameplayRaces;
        }

        public List<RaceModel> GetRaces()
        {
            return picked.ToList();
        }

        public void SetLayout(List<string> races)
        {
            picked = races.Select(Settings.GetRace).ToList();
            SetUpSlots();
        }

        private void EditorSetUp()
        {
            this.EnsureArray(slots, out slots);
        }
    }
}
