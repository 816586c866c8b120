/*
 * Tutorial variant of the death-missile effect that narrows which villagers can be picked.
 */
using Rendania.Characters.Villagers;
using UnityEngine;

namespace Rendania.Model.Effects.Events
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Tutorial Death Missile")]
    public class TutorialDeathMissileEffectModel : VillagersDeathMissileEffectModel
    {
        [Header("Tutorial")] [SerializeField] private ProfessionModel avoidProfession;
        [SerializeField] private RaceModel    avoidRace;

        /// <summary>
        /// Keeps the base rule and also rejects any villager whose profession is avoidProfession or
        /// whose race is avoidRace.
        /// </summary>
        protected override bool CanBePicked(Villager villager)
        {
            return base.CanBePicked(villager) && villager.professionModel != avoidProfession
                && villager.raceModel != avoidRace;
        }
    }
}
