/*
 * HUD strip with one influence slot per active faction, ordered by the influence service. It waits
 * until the map is ready, then subscribes to influence changes and faction moves to rebuild the
 * slots, and to faction unlocks to redo the whole setup. It is hidden while factions are locked
 * unless hideWhenLocked is turned off.
 */
using System.Collections.Generic;
using Rendania.View.HUD;
using Rendania.View.Popups;
using TMPro;
using UniRx;
using UnityEngine;

namespace Rendania.WorldMap.UI.Influence
{
    public class InfluenceHUD : WorldMB
    {
        [SerializeField] bool hideWhenLocked = true;
        [SerializeField] private List<InfluenceHUDSlot> slots;


        private void Start()
        {
            CallWhenMapReady(PrepareForEvents);
            // Subscriptions are registered before the first setup, since both wait for the same
            // map-ready signal.
            CallWhenMapReady(SetUp);
        }

        private void SetUp()
        {
            SetUpSlots();
            SetActive(ShouldShow());
        }

        private bool ShouldShow()
        {
            // Hidden only when factions are locked and hideWhenLocked is true.
            return MB.MetaPerksService.AreFactionsEnabled() || !hideWhenLocked;
        }

        private void SetUpSlots()
        {
            int i = 0;
            foreach(var state in InfluencesService.GetOrderedStates())
            {
                // The index grows only for active factions, so the shown slots stay packed
                // together.
                if(IsFactionActive(state)) this.GetOrCreate(slots, i++).SetUp(state);
            }

            this.HideRest(slots, i);
        }

        private void PrepareForEvents()
        {
            InfluencesService.OnInfluenceChange.Subscribe(_ => SetUpSlots()).AddTo(this);
            WorldBlackboardService.FactionsMovesCompleted.Subscribe(_ => SetUpSlots()).AddTo(this);
            // An unlock also changes visibility, so this redoes SetUp and not just the slots.
            MB.MetaPerksService.OnFactionsUnlocked.Subscribe(_ => SetUp()).AddTo(this);
        }

        private bool IsFactionActive(InfluenceState state)
        {
            return InfluencesService.IsFactionActive(state);
        }

        private void EditorSetUp()
        {
            this.EnsureArray(slots, out slots);
        }
    }
}
