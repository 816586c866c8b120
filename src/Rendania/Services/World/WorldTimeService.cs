/*
 * Adds Time.deltaTime to ElapsedTime at the end of every frame once loading starts; the
 * subscription is disposed with the service's destroy disposables.
 */
using Cysharp.Threading.Tasks;
using UniRx;
using UnityEngine;

namespace Rendania.Services.World {
public class WorldTimeService : Service, IWorldTimeService {
	public ReactiveProperty<float> ElapsedTime { get; } = new ReactiveProperty<float>();

	protected override UniTask OnLoading() {
		Serviceable.RXService
				   .EveryEndOfFrame()
				   .Subscribe(UpdateTimes)
				   .AddTo(destroyDisposables);

		return UniTask.CompletedTask;
	}

	private void UpdateTimes() {
		ElapsedTime.Value += Time.deltaTime;
	}
}
}
