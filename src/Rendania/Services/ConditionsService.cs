using Rendania.Model.State;

namespace Rendania.Services
{
    // The kind of game and the blight settings that the settlement was embarked with (the meta state's game conditions).
    public class ConditionsService : GameService, IConditionsService
    {
        private MetaConditionsState Conditions => Serviceable.MetaStateService.GameConditions;

        // a new game's conditions are there once the state is
        protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

        public bool IsChallange() => Conditions.isDailyChallange;

        public bool IsCustomGame() => Conditions.isCustomGame;

        public bool IsBlightActive() => Conditions.isBlightActive;

        public float GetBlightFootprintRate() => Conditions.blightFootprintRate;

        public float GetBlightCoruptionRate() => Conditions.blightCorruptionRate;
    }
}
