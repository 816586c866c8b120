/*
 * Turns completed goals that are flagged as achievements into platform achievement unlocks. Once
 * the meta services finish initialising, SetUp first replays goals that are already completed and
 * shown, then subscribes to new goal completions. Matching achievement ids are queued, and a
 * one-second interval sends the queue to the platform. Experimental and demo builds skip all of
 * it.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Rendania.Model.Goals;
using UniRx;

namespace Rendania.Services {
public class AchivsService : MetaService, IAchivsService {

    /// <summary>
    /// Queue of unlocked ids that have not been sent yet; the same id can be added more than once.
    /// </summary>
    List<string> achivsToComplete = new();

    protected override UniTask OnLoading() {
        Serviceable.MetaServices.AddInitCallback(SetUp);
        return base.OnLoading();
    }

    void SetUp() {
        if (Build.isExperimental || Build.isDemo) {
            return;
        }
        ValidateCompletedGoals();
        PrepareForEvents();
    }

    void PrepareForEvents() {
        // events only

        Serviceable.GoalsService.OnGoalCompleted
            .Subscribe(CheckForAchiv)
            .AddTo(destroyDisposables);

        RXService.Interval(1f, false)
            .Subscribe(_ => SendAchivs())
            .AddTo(destroyDisposables);
    }

    void ValidateCompletedGoals() {
        foreach (var goal in MetaStateService.Goals.goals) {
            if (goal.completed && goal.shown) {
                CheckForAchiv(goal);
            }
        }
    }

    void CheckForAchiv(GoalState goal) {
        var goalModel = Settings.GetGoal(goal.model);
        if (goalModel.isAchiv) {
            Unlock(goalModel.achivId);
        }
    }

    void Unlock(string achivId) {
        achivsToComplete.Add(achivId);
    }

    void SendAchivs() {
        // While the platform is not ready, ids stay queued and go out together on a later tick.
        // The list is cleared only after a send.
        if (achivsToComplete.Count == 0 || !PlatformService.IsReady) {
            return;
        }

        PlatformService.UnlockAchievements(achivsToComplete);
        achivsToComplete.Clear();
    }

}
}
