/*
 * Exposes the world's year, the years left until the storm, checks on the cycle, and a forced
 * cycle end with its own subject.
 */
using UniRx;
using Rendania.Model;

namespace Rendania.Services.World
{
    public interface IWorldCalendarService : IService
    {
        Subject<Unit> OnCycleEndForced { get; }

        int Year { get; }

        int YearsToStorm { get; }

        bool IsStormAboutToCome();

        bool CanCycleBeFinished();

        void ForceCycleEnd();
    }
}
