/*
 * Declares checks for whether building, effect, order and relic models fit the current game, a
 * no-grass check, and adding and removing locked effect tags.
 */
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Orders;

namespace Rendania.Services
{
    public interface IFitnessService : IGameService
    {
        bool Fits(BuildingModel building);
        bool Fits(EffectModel effect);
        bool Fits(OrderModel order);
        bool Fits(RelicModel relic);
        bool NoGrassOnMap();
        void AddLockedEffectsTag(ModelTag tag);
        void RemoveLockedEffectsTag(ModelTag tag);
    }
}
