/*
 * Slot for a race that shows its icon and the current villager count of that race against a given
 * range, with an overload that looks the race up by name in settings. The counter is computed once
 * in SetUp and is not refreshed afterwards.
 */
using Rendania.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    public class RangeRaceSlot : GameMB
    {
        [SerializeField]
        Image icon = default;
        [SerializeField]
        TMP_Text counter = default;

        RaceModel race;
        int range;

        public void SetUp(string raceName, int range)
        {
            SetUp(Settings.GetRace(raceName), range);
        }

        public void SetUp(RaceModel race, int range)
        {
            this.race = race;
            this.range = range;
            SetUpIcon();
            SetUpCounter();
            SetActive(true);
        }

        void SetUpIcon()
        {
            icon.sprite = race.icon;
        }

        void SetUpCounter()
        {
            // The live count goes first and the passed range second.
            counter.text = RichTextService.GetRichRangeText(VillagersService.GetRaceAmount(race.Name), range);
        }

        void EditorSetUp()
        {
            this.EnsureComponent(icon, out icon, "Mask/Icon");
            this.EnsureComponent(counter, out counter, "Counter");
        }
    }
}
