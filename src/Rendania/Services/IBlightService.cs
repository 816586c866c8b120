/*
 * Blight service contract over cysts and corruption. Rates come in per-second and per-minute
 * pairs, either for the whole settlement, for a given cyst count or for one building's blight.
 * Cysts are added or transferred from a source building. Activation is driven by string-keyed
 * activators and comes with events, the last activation time and the transition time left.
 */
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services
{
    public interface IBlightService : IGameService
    {
        Subject<Unit> OnCystsActivation { get; }
        Subject<Unit> OnCystsDeactivation { get; }

        void SetBlightPostLimit(int amount);
        int GetBlightPostLimit();
        int GetGlobalActiveCysts();
        int CountGlobalFreeCysts();
        float GetGlobalCorruptionPerSec();
        float GetGlobalCorruptionPerMin();
        float GetCorruptionPerSec(int cysts);
        float GetCorruptionPerMin(int cysts);
        float GetCorruptionPerSec(BuildingBlight blight);
        float GetCorruptionPerMin(BuildingBlight blight);
        bool IsCorruptionPredicted();
        float GetPredictedPercentageCorruption();
        float CalculateFrameCorruption();
        void AddCysts(Building source, int cysts);
        void TransferCysts(Building source, int cysts);
        void AddCystsActivator(string owner);
        void RemoveCystsActivator(string owner, bool deactivate);
        bool AreCystsActive();
        float GetLastActivationTime();
        bool IsActivationTransition();
        float GetTransitionTimeLeft();
    }
}
