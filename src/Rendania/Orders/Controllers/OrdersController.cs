/*
 * Plays a sound effect each time the orders service reports that an order started or completed.
 * Both subscriptions are tied to this component through AddTo(this), so they end when it is
 * destroyed.
 */
using Rendania.Buildings;
using Rendania.Characters.Villagers;
using UniRx;
using UnityEngine;

namespace Rendania.Orders.Controllers {
public class OrdersController : GameMB {

    void Start() {
        GameMB.OrdersService.OnOrderStarted
            .Subscribe(_ => PlayOrderStartedSound())
            .AddTo(this);

        GameMB.OrdersService.OnOrderCompleted
            .Subscribe(_ => PlayCompletedSound())
            .AddTo(this);
    }


    void PlayCompletedSound() {
        MB.SoundsManager.PlaySoundEffect(MB.Sounds.OrderCompleted);
    }

    void PlayOrderStartedSound() {
        MB.SoundsManager.PlaySoundEffect(MB.Sounds.OrderStarted);
    }

}
}
