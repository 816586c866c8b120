/*
 * Offers newcomer groups to pick from, reports waiting and picked status, gives the time to the
 * next visit and raises arrival and pick events.
 */
using Rendania.Buildings;
using Rendania.Model.State;
using System.Collections.Generic;
using UniRx;

namespace Rendania.Services
{
    public interface INewcomersService : IGameService
    {
        /// <summary>
        /// Both are UniRx Subjects, so any holder can subscribe and also push events with OnNext.
        /// </summary>
        Subject<Unit> OnNewcomersArrival { get; }
        Subject<Unit> OnNewcomersPicked { get; }

        void PickGroup(NewcomersGroup group);
        bool AreNewcomersWaitning();
        bool AnyNewcomersPicked();
        float GetTimeToNextVisit();
        List<NewcomersGroup> GetCurrentNewcomers();
        bool CanPickOption(int index);
        void DebugNewcomersArrival();
    }
}
