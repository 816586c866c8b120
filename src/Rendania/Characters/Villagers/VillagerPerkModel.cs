/*
 * A perk asset adds its speed and production chances onto the villager's perk totals, and
 * subtracts them on removal. Apply and Remove must be paired to keep those totals right. OnUpdate
 * is polled with a dynamic perk's state and calls Remove once its end time has passed.
 */
using Rendania.Model;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    // Changes how a villager moves and produces while it has the perk. A perk with a duration is dynamic:
    // it is kept among the villager's dynamic perks and removed once its time is over.
    [CreateAssetMenu(menuName = "Rendania/Actors/Villager Perk")]
    public class VillagerPerkModel : SO
    {
        public LocaText displayName;
        public LocaText description;
        [SerializeField] private Sprite icon;
        [SerializeField] private bool isPerk = true;
        public string workerSlotAnim;

        [Header("Modifiers")]
        public float speedBonus;
        public float extraProductionChance;
        public float noProductionChance;

        [Header("Dynamic")]
        public float duration;

        public string Description => description.Text;
        public Sprite Icon => icon;
        public bool IsPerk => isPerk;

        public void Apply(Villager villager)
        {
            var perks = villager.state.perks;
            perks.speedFactor += speedBonus;
            perks.chanceForExtraProduction += extraProductionChance;
            perks.chanceForNoProduction += noProductionChance;

            if (duration > 0f)
            {
                // The end time is fixed from game time at apply; applying again adds a second
                // entry with the same model name.
                perks.dynamicPerks.Add(new VillagerDynamicPerkState { model = Name, endTime = GameTime + duration });
            }
        }

        public void Remove(Villager villager)
        {
            var perks = villager.state.perks;
            perks.speedFactor -= speedBonus;
            perks.chanceForExtraProduction -= extraProductionChance;
            perks.chanceForNoProduction -= noProductionChance;

            // Only the first entry with this name is removed, so a perk applied twice needs two
            // removals.
            var dynamic = perks.dynamicPerks.Find(p => p.model == Name);
            if (dynamic != null)
            {
                perks.dynamicPerks.Remove(dynamic);
            }
        }

        public void OnUpdate(Villager villager, VillagerDynamicPerkState state)
        {
            if (GameTime >= state.endTime)
            {
                Remove(villager);
            }
        }
    }
}
