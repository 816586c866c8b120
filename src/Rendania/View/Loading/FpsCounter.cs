/*
 * Displays frames per second averaged over batches of 60 frames, using unscaled time so a paused
 * or scaled time does not skew it. Its visibility follows the FPS counter client preference once
 * the meta controller is ready.
 */
using DG.Tweening;
using DG.Tweening.Core;
using Rendania.Services;
using TMPro;
using UniRx;
using UnityEngine;

namespace Rendania.View.Loading
{
	public class FpsCounter : MB
	{
		private void OnEnable()
		{
			// Resets the batch on each enable so time spent before a disable is not counted.
			count = 60;
			samples = 60;
			totalTime = 0;
		}

		private void Start()
		{
			CallWhenMetaControllerReady(SetUp);
		}

		private void SetUp()
		{
			MB.ClientPrefsService.FPSCounter.Subscribe(SetActive).AddTo(this);
		}

		private void Update()
		{
			count--;
			totalTime += Time.unscaledDeltaTime;
			if (count <= 0)
			{
				// Example: 60 frames over 0.5 s of unscaled time gives 120.
				float fps = samples / totalTime;
				counter.text = fps.RoundToInt().ToString();
				totalTime = 0;
				count = samples;
			}
		}

		#region Setup

		private void EditorSetUp()
		{
			EnsureComponent(counter, out counter, "Counter");
		}

		#endregion

		[SerializeField] TMP_Text counter;

		int count = 60;
		int samples = 60;
		float totalTime;
	}
}
