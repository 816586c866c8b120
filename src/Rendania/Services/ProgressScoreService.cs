namespace Rendania.Services
{
    // The settlement's progress as one number (the city score): a point for each villager, each reputation point,
    // each order completed and each glade discovered. Traders come by it, and a won settlement keeps it as its town's
    // score on the world map.
    public class ProgressScoreService : GameService, IProgressScoreService
    {
        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.StateService,
            Serviceable.VillagersService,
            Serviceable.ReputationService,
            Serviceable.OrdersService
        };

        public int GetScore()
            => Serviceable.VillagersService.VillagerCount
               + (int)Serviceable.ReputationService.Reputation.Value
               + Serviceable.OrdersService.CountSuccessfullyCompletedOrders()
               + Serviceable.StateService.Stats.discoveredGlades;
    }
}
