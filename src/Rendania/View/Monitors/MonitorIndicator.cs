/*
 * Plays a particle burst at one monitor location whenever the game blackboard requests an
 * indicator for that location. It stays hidden until the first request.
 */
using Rendania.Model;
using Rendania.Services;
using UniRx;
using UnityEngine;

namespace Rendania.View.Monitors
{
	public class MonitorIndicator : GameMB
	{
		private void Start()
		{
			GameBlackboardService.OnMonitorIndicatorRequested
				.Where(l => l == location)
				.Subscribe(_ => Animate())
				.AddTo(this);

			SetActive(false);
		}

		private void Animate()
		{
			SetActive(true);
			// Clearing before Play restarts the burst from empty if an earlier burst is still
			// running.
			particle.Clear();
			particle.Play();
		}

		private void Reset()
		{
			EnsureComponent(particle, out particle, "Effect");
		}

		[SerializeField] MonitorIndicatorLocation location;
		[SerializeField] ParticleSystem particle;
	}
}
