/*
 * Per-frame handler started once the controller is ready. In debug mode the screenshot key saves a
 * timestamped PNG, and during a game the hide-UI key, or Cancel while hidden, toggles the UI and
 * recording mode.
 */
using System;
using System.IO;
using Rendania.Tools.Runtime;
using UniRx;
using UnityEngine;

namespace Rendania.Tools
{
	public class ScreenshotMaker : GameMB
	{
		public string screenShotPrefix = "Screenshot";

		public bool ignoreInputLock;

		bool isUIOn = true;

		void Start() => CallWhenControllerReady(PrepareUpdate);

		void PrepareUpdate() => MB.RXService.EveryUpdate().Subscribe(_ => SelfUpdate()).AddTo(this);

		void SelfUpdate()
		{
			UpdateRegular();
			UpdateForGame();
		}

		// order doesn't matter
		void UpdateRegular()
		{
			if (MB.IsDebugMode)
			{
				if (MB.InputService.WasTriggered(MB.InputConfig.Screenshot, ignoreInputLock))
				{
					MakeScreenshot();
				}
			}
		}

		void UpdateForGame()
		{
			if (GameController == null)
			{
				return;
			}

			if (MB.InputService.WasTriggered(MB.InputConfig.HideUI, false))
			{
				SwitchUI();
			}

			// Cancel only restores a hidden UI. It is checked after HideUI in the same frame, so
			// pressing both together hides the UI and then shows it again.
			if (!isUIOn)
			{
				if (MB.InputService.WasTriggered(MB.InputConfig.Cancel, false))
				{
					SwitchUI();
				}
			}
		}

		void SwitchUI()
		{
			isUIOn = !isUIOn;
			// Recording is switched on while the UI is hidden and off when the UI returns.
			RecordingRuntimeTools.Rec(!isUIOn);
		}

		void MakeScreenshot()
		{
			// Saves to a relative path under a Screenshots folder, named with the prefix and a
			// timestamp down to the second.
			ScreenCapture.CaptureScreenshot(Path.Combine("Screenshots", $"{screenShotPrefix}_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}.png"));
		}

		void MakeScreenShot(int width, int height)
		{
		}
	}
}
