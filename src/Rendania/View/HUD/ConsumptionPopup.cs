/*
 * Opens on a blackboard request and refills two slot lists each time it shows: one race slot per
 * revealed race, and one toggle per eatable good tied to its NeedsService permit. Both lists are
 * filled before the show animation starts, so the popup opens with the permits as they are at that
 * moment.
 */
using System.Collections.Generic;
using System.Linq;
using Rendania.View.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Rendania.View.HUD
{
    // Consumption control: which needs each revealed race may have met, and which raw food anyone may eat.
    public class ConsumptionPopup : Popup
    {
        [SerializeField]
        Button closeButton = default;
        [SerializeField]
        List<ConsumptionRaceSlot> racesSlots = default;
        [SerializeField]
        List<ConsumptionToggle> rawFoodToggles = default;

        protected override void Start()
        {
            base.Start();
            closeButton.AddCallback(Hide);
            // The request's bool is passed on as whether to play the show animation.
            GameBlackboardService.ConsumptionPopupRequested.Subscribe(Show).AddTo(this);
        }

        void Show(bool playAnim)
        {
            SetUpRaces();
            SetUpRawFood();
            AnimateShow(playAnim);
        }

        void SetUpRaces()
        {
            var index = 0;
            foreach (var race in RacesService.ReaveledRaces)
            {
                racesSlots.GetOrCreate(index++).SetUp(race);
            }

            // index ends as the count of filled slots; HideRest works on the slots from there on.
            racesSlots.HideRest(index);
        }

        void SetUpRawFood()
        {
            var index = 0;
            foreach (var food in Settings.Goods.Where(g => g.eatable))
            {
                // Each lambda captures its own food, so flipping one toggle changes only that
                // good's permit.
                rawFoodToggles.GetOrCreate(index++).SetUp(() => food.displayName.Text, NeedsService.IsPermited(food.Name),
                    isOn => NeedsService.SetPermision(food.Name, isOn));
            }

            rawFoodToggles.HideRest(index);
        }

        protected override GameObject GetMainParent() => content.gameObject;
    }
}
