using System.Linq;
using Rendania.Model.State;
using UnityEngine;

namespace Rendania.Services
{
    public partial class TradeRoutesService
    {
        // The towns the settlement can trade with are the game conditions' trade towns: cities of the world map, or
        // the towns that factions are founding.
        private void CreateState()
        {
            // One trade town per field, in the order of the game conditions.
            StateService.Trade.tradeTowns = MetaStateService.GameConditions.tradeTowns
                .Select(CreateTradeTown)
                .ToList();
        }

        private TradeTownState CreateTradeTown(Vector3Int field)
        {
            // A city on the field wins. Otherwise it is the faction targeting the field; First
            // throws if there is neither.
            if (WorldStateService.Cities.TryGetValue(field, out var city))
                return CreateTradeRoutes(city);

            return CreateTradeRoutes(WorldStateService.Factions.Values.First(f => f.targetField == field));
        }
    }
}
