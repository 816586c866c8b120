/*
 * Hostility sources: None at zero, the rest spaced by ten from 10 to 90 with 60 unused, and the
 * two effect sources at 1000 and 1001.
 */
namespace Rendania.Model.State
{
    public enum HostilitySource
    {
        None = 0,

        Year = 10,
        Glade = 20,
        DangerousGlade = 30,
        ForbiddenGlade = 40,
        Villager = 50,
        Woodcutter = 70,
        BurningHearth = 80,
        ReputationPenalty = 90,

        EffectsNegative = 1_000,
        EffectsPositive = 1_001,
    }
}
