/*
 * Offers as trade-town candidates every city key in WorldStateService.Cities, plus each faction
 * target field other than the zero vector, with one slot for each. It tracks which candidates are
 * picked, up to Config.maxTradeTowns. The resizer is sized to the number of candidates and extra
 * slots are hidden. SetLayout restores saved picks, keeping only fields that are still cities or
 * faction targets.
 */
using Rendania.View;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rendania.WorldMap.UI.CustomGames
{
    public class CustomGameTradeTownsPanel : MB
    {
        [SerializeField] private SimpleVerticalResizer resizer;
        [SerializeField] private List<CustomGameTradeTownSlot> slots;

        private List<Vector3Int> all = new List<Vector3Int>();
        private List<Vector3Int> picked = new List<Vector3Int>();

        private Rendania.Model.Configs.CustomGame.CustomGameConfig Config => Settings.customGameConfig;

        public void SetUp()
        {
            PrepareAll();
            SetUpSlots();
        }

        private void PrepareAll()
        {
            all = GetAllFields();
        }

        private List<Vector3Int> GetAllFields()
        {
            return WorldStateService.Cities.Keys
                .Concat(
                    WorldStateService.WorldState.factions.Values
                    .Where(f => f.targetField != Vector3Int.zero)
                    .Select(f => f.targetField)
                ).ToList();
        }

        private void SetUpSlots()
        {
            var index = 0;
            foreach (var field in all)
            {
                this.GetOrCreate(slots, index++).SetUp(field, IsPicked(field), OnSlotClicked, ShouldBeInteractable);
            }
            
            resizer.Resize(index);
            this.HideRest(slots, index);
        }

        private bool IsPicked(Vector3Int field)
        {
            return picked.Contains(field);
        }

        private void OnSlotClicked(Vector3Int field)
        {
            if (IsPicked(field))
            {
                picked.Remove(field);
            }
            else
            {
                picked.Add(field);
            }
        }

        private bool ShouldBeInteractable(Vector3Int field)
        {
            // Same cap rule as the races panel: with maxTradeTowns at 2 and two picks, only the
            // two picked slots stay interactable.
            return IsPicked(field) || picked.Count < Config.maxTradeTowns;
        }

        public List<Vector3Int> GetTradeTowns()
        {
            return picked.ToList();
        }

        public void SetLayout(List<Vector3Int> tradeTowns)
        {
            // Saved fields that are no longer a city or a faction target are dropped without
            // notice, not kept as picks.
            picked = tradeTowns.Where(IsValidField).ToList();
            SetUpSlots();
        }

        private bool IsValidField(Vector3Int field)
        {
            return WorldStateService.Cities.ContainsKey(field) ||
                WorldStateService.Factions.Values.Any(f => f.targetField == field);
        }

        private void EditorSetUp()
        {
            this.EnsureComponent(resizer, out resizer);
            this.EnsureArray(slots, out slots);
        }
    }
}
