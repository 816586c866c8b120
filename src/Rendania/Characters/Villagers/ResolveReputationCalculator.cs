using System.Linq;
using Rendania.Model;
using Rendania.Services;
using UnityEngine;

namespace Rendania.Characters.Villagers
{
    // Races whose resolve stays above their threshold bring reputation: the more content and the more numerous
    // they are, the faster, up to the race's maximum.
    public class ResolveReputationCalculator : Serviceable
    {
        // the game time of the last update (none yet: a loaded game's time does not count as gained)
        private float lastUpdate = -1f;

        public void Update()
        {
            // On the first call delta comes out as zero, so nothing is gained until the next
            // update.
            if (lastUpdate < 0f)
                lastUpdate = GameTime;
            var delta = GameTime - lastUpdate;
            lastUpdate = GameTime;

            if (delta <= 0f)
            {
                return;
            }

            foreach (var race in RacesService.Races)
            {
                var gain = GetReputationPerSec(race) * delta;
                // A race below its resolve threshold gets a factor under 1, possibly negative.
                // Such non-positive gains are skipped, as are gains the reputation service
                // rejects.
                if (gain <= 0f || !ReputationService.IsValidReputationGain(gain))
                {
                    continue;
                }

                StateService.Actors.racesReputationGains[race.Name] += gain;
                ReputationService.AddReputationPoints(gain, ReputationChangeSource.Resolve, race.Name);
            }
        }

        public float GetDisplayableReputationChange() => RacesService.Races.Sum(GetReputationPerMin);

        public float GetDisplayableReputationChange(string race) => GetReputationPerMin(Settings.GetRace(race));

        private float GetReputationPerMin(RaceModel race) => GetReputationPerSec(race) * 60f;

        private float GetReputationPerSec(RaceModel race)
        {
            var population = VillagersService.GetRaceAmount(race.Name);
            if (population < race.minPopulationToGainReputation || !ResolveService.IsRaceReputationSource(race.Name))
            {
                return 0f;
            }

            var resolveAbove = ResolveService.GetResolveFor(race.Name) - ResolveService.GetMinResolveForReputation(race.Name);
            // E.g. 0.01/s base, 5 resolve above the threshold at ratio 0.1, and 16 villagers at
            // exponent 0.5: 0.01 × 1.5 × 4 = 0.06/s, or 3.6 per minute.
            var rate = race.reputationPerSec
                       * (1f + resolveAbove * race.resolveToReputationRatio)
                       * Mathf.Pow(population, race.populationToReputationRatio);

            // Effects adjust the rate before the race's cap applies.
            return Mathf.Min(EffectsService.GetResolveToReputationRatio(rate), race.maxReputationFromResolvePerSec);
        }
    }
}
