/*
 * Loading overlay whose visibility follows its lock state: it spins a throbber, plays a sound on
 * each enable, and can cycle random tips on a timer. The throbber tween is built once in Awake,
 * restarted on every enable and paused on every disable, so it survives repeated showing and
 * hiding. ShowTips and HideTips do nothing until texts are loaded, and repeated calls are ignored
 * through the tipRoutine null check.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Rendania.Model;
using Rendania.View.UI;
using TMPro;
using UniRx;
using UnityEngine;

namespace Rendania.View.Loading
{
	public class LoadingScreen : LockableMB
	{
		private void Awake()
		{
			AnimateThrobber();
		}

		private void OnEnable()
		{
			PlaySound();
			foreach (Tween tween in tweens)
			{
				tween.Restart();
			}
		}

		private void AnimateThrobber()
		{
			// One full turn takes 1/throbberSpeed seconds, so a speed of 0.5 gives 2 s;
			// SetUpdate(true) keeps it spinning when the time scale is zero.
			tweens.Add(
				throbber.DORotate(new Vector3(0, 0, -360), 1.0f / throbberSpeed, RotateMode.LocalAxisAdd)
					.SetLoops(-1)
					.SetUpdate(true)
					.SetEase(throbberEasing)
			);
		}

		private void OnDisable()
		{
			foreach (Tween tween in tweens)
			{
				tween.Pause();
			}
		}

		protected override void ValidateLock()
		{
			SetActive(IsLocked());
		}

		void PlaySound()
		{
			SoundsManager.PlaySoundEffect(Sounds.LoadingSound);
		}

		public void ShowTips()
		{
			if (tipRoutine != null)
				return;

			if (!TextsService.Loaded)
				return;

			tipRoutine = RXService.Interval(Settings.tipsConfig.interval, true)
				.Subscribe(_ => ShowTip())
				.AddTo(this);

			// Shows a first tip at once instead of waiting one interval.
			ShowTip();
		}

		public void HideTips()
		{
			if (tipRoutine == null)
				return;

			if (!TextsService.Loaded)
				return;

			// Puts back the plain loading label before the timer stops, so no stale tip remains.
			tipText.text = GetText(Texts.Loading);
			tipRoutine.Dispose();
			tipRoutine = null;
		}

		private void ShowTip()
		{
			tipText.SetText(Settings.tipsConfig.tips.RandomElement());
		}

		[SerializeField] RectTransform throbber;
		[SerializeField] float throbberSpeed;
		[SerializeField] Ease throbberEasing;
		[SerializeField] TMP_Text tipText;

		IDisposable tipRoutine;
		List<Tween> tweens = new();
	}
}
