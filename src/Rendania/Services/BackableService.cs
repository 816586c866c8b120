/*
 * Routes the cancel input to the most recently registered back handler. Every frame it checks
 * whether cancel was triggered and the cooldown has passed. If so, only the last entry in the list
 * gets Back. The list is emptied whenever a new scene starts loading.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services {
public class BackableService : GameService, IBackableService {

    /// <summary>
    /// Used as a stack: Register appends, and only the last element is ever asked to go back.
    /// </summary>
    readonly List<IBackable> list = new();

    float lastBackClick = 0f;

    protected override UniTask OnLoading() {
        RXService.EveryUpdate()
            .Subscribe(CheckForBack)
            .AddTo(destroyDisposables);
        Serviceable.Controller.OnSceneLoadingStarted
            .Subscribe(_ => ClearBackables())
            .AddTo(destroyDisposables);

        return base.OnLoading();
    }

    void ClearBackables() {
        list.Clear();
    }

    public void Register(IBackable backable) {
        list.Add(backable);
    }

    public void Unregister(IBackable backable) {
        list.Remove(backable);
    }

    void CheckForBack(long delta) {
        if (Serviceable.InputService.WasTriggered(Serviceable.InputConfig.Cancel, true) && !BackOnCoolDown()) {
            BackPushed();
        }
    }

    bool BackOnCoolDown() {
        // Uses unscaled time, so the cooldown ignores game speed. With a cooldown of 0.3 and a
        // last press at 10.0, presses before 10.3 are ignored.
        return Time.unscaledTime < lastBackClick + Settings.backButtonCooldown;
    }

    void BackPushed() {
        if (list.Count == 0) {
            return;
        }

        Log.Info($"Back consumed by {list.Last()}");

        // The cooldown starts only when a handler consumed the press; a press with an empty list
        // leaves it untouched.
        lastBackClick = Time.unscaledTime;
        list.Last().Back();
    }

}
}
