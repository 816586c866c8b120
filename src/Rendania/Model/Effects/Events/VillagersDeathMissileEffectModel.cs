/*
 * Villager death effect whose Kill override publishes a death-missile request instead of calling
 * the base kill. The request starts at the building that triggered the effect. DeathMissileRequest
 * carries the effect, villager and origin to subscribers of the blackboard stream.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using Rendania.Controller.Events;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Model.Effects.Events
{
    [CreateAssetMenu(menuName = "Rendania/Effects/Villagers Death Missile")]
    public class VillagersDeathMissileEffectModel : VillagersDeathEffectModel
    {
        public DeathMissile             visualEffect;
        public float                    missileSpeed      = 4;
        public float                    deadBodyDuration  = 25;

        /// <summary>
        /// Only building contexts are handled; for any other context the method returns and nothing
        /// happens. The contextId is treated as a building id, and that building's center becomes
        /// the request origin.
        /// </summary>
        protected override void Kill(Villager villager, VillagerLossType type,
            string reason, EffectContextType contextType, int contextId)
        {
            if (!IsSupportedContext(contextType, EffectContextType.Building))
            {
                return;
            }

            if (SO.BuildingsService.HasBuilding(contextId))
            {
                SO.GameBlackboardService.OnDeathMissileRequested.OnNext(
                    new(this, villager, SO.BuildingsService.GetBuilding(contextId).Center));
            }
            else
            {
                // The building may no longer exist when the effect fires; in that case the request
                // is dropped and a warning is logged.
                Log.Warning($"{this} building context no longer exist!");
            }
        }
    }

    /// <summary>
    /// Data holder whose public fields are set once by the constructor.
    /// </summary>
    public class DeathMissileRequest
    {
        public VillagersDeathMissileEffectModel effect;
        public Villager                         villager;
        public Vector3                          origin;

        public DeathMissileRequest(VillagersDeathMissileEffectModel effect, Villager villager, Vector3 origin)
        {
            this.effect   = effect;
            this.villager = villager;
            this.origin   = origin;
        }
    }
}
